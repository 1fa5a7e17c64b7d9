using UnityEngine;

/// <summary>
/// 업적 달성 여부와 삭제된 아이템의 환급 포인트를 PlayerPrefs에 저장합니다.
/// </summary>
public class Archivement
{
    private const string KEY_PAYBACK = "PAYBACK";
    private const string KEY_ARCHIVEMENT = "ARCHIVEMENT_";

    public static int payback
    {
        get { return PlayerPrefs.GetInt(KEY_PAYBACK, 0); }
        set { PlayerPrefs.SetInt(KEY_PAYBACK, value); }
    }

    /// <summary>
    /// 업적을 확인합니다. 처음 달성하면 저장하고 알립니다.
    /// </summary>
    public void OnCheck(ARCHIVEMENT id, bool isClear)
    {
        string key = KEY_ARCHIVEMENT + id;
        if (!isClear || PlayerPrefs.GetInt(key, 0) == 1) return;

        PlayerPrefs.SetInt(key, 1);
        Debug.Log("업적 달성 : " + id);
    }
}
