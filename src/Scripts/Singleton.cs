using UnityEngine;

/// <summary>
/// 씬에 하나만 있는 컴포넌트. Awake에서 등록되고(이미 있으면 먼저 있던 것), 씬에 없으면 Instance는 null입니다.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected void Awake()
    {
        if (Instance == null)
            Instance = this as T;
    }

    protected void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
