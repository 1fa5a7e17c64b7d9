using TMPro;
using UnityEngine;

/// <summary>
/// 선택 중인 노래의 정보를 보여줍니다.
/// </summary>
public class MainMusicInfo : MonoBehaviour
{
    [SerializeField] private TMP_Text titleText = null;
    [SerializeField] private TMP_Text artistText = null;
    [SerializeField] private TMP_Text bpmText = null;

    public void SetupMusicInfo(PlayMusicBundle bundle)
    {
        SetupText(bundle.info.title, bundle.info.artist, bundle.info.bpm);
    }

    public void SetupMusicInfo(MainMusicBundle bundle)
    {
        SetupText(bundle.title, bundle.artist, bundle.bpm);
    }

    private void SetupText(string title, string artist, float bpm)
    {
        titleText.text = title;
        artistText.text = artist;
        bpmText.text = "BPM " + bpm;
    }
}
