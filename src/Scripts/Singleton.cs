using UnityEngine;

/// <summary>
/// 씬에 하나만 있는 컴포넌트. Awake에서 등록되고, 씬에 없으면 Instance는 null입니다.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected void Awake()
    {
        Instance = this as T;
    }

    protected void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
