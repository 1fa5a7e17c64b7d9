using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 게임 시작 전 고른 노래를 보여주고, 화면이 가려지면 로딩 씬으로 넘어갑니다.
/// </summary>
public class MainLoading : Singleton<MainLoading>
{
    [SerializeField]
    private GameObject loadingPanel = null;
    [SerializeField]
    private TMP_Text titleText = null;

    public void Setup()
    {
        titleText.text = User.Instance.selectedBundle.info.title;
        loadingPanel.SetActive(true);
    }

    public void StartLoading()
    {
        SceneManager.LoadScene("Loading");
    }
}
