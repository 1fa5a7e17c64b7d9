using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 로딩 화면으로 넘어갈 때 덮는 가림막
/// </summary>
public class LoadingFader : Singleton<LoadingFader>
{
    [SerializeField]
    private Image fadeImage = null;

    public void Setup()
    {
        fadeImage.color = new Color(0f, 0f, 0f, 0f);
        fadeImage.gameObject.SetActive(true);
    }
}
