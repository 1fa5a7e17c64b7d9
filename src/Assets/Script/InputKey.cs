using UnityEngine;

/// <summary>
/// 한 줄의 입력키: 주 키와 보조 키, 각각 저장되는 PlayerPrefs 키
/// </summary>
public class InputKey
{
    public class Group
    {
        public KeyCode key;
        public string prefsKey { get; private set; }

        public Group(KeyCode key, string prefsKey)
        {
            this.key = key;
            this.prefsKey = prefsKey;
        }
    }

    public Group main;
    public Group sub;
}
