/*
 * Base behaviour for music-selection screens. Derived classes call its protected helpers to fill
 * the info panel, play a preview video, change the user's speed and start a song. Input is locked
 * from Awake until OnEndFadeIn. It is locked again whenever the option menu starts a scene change
 * or a quit. sceneName is passed to the timing scene as the scene that opened it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using TMPro;

public class MusicSelectRoot : MonoBehaviour
{
    [Header("Select")]
    [SerializeField] protected MainMusicInfo musicInfo = null;
    [SerializeField] protected VideoPlayer previewVideo = null;
    [SerializeField] private Animation screenMaskAnim = null;

    [Header("Content")]
    [SerializeField] private TMP_Text speedText = null;

    protected string sceneName;
    protected bool isLockInput;

    private void Awake()
    {
        isLockInput = true;
    }

    protected void SetupMusicInfo(PlayMusicBundle bundle) => musicInfo.SetupMusicInfo(bundle);
    protected void SetupMusicInfo(MainMusicBundle bundle) => musicInfo.SetupMusicInfo(bundle);

    protected void PlayVideo(string previewUrl)
    {
        previewVideo.url = previewUrl;
        // Restarts from the beginning even when the same clip is set again.
        previewVideo.time = 0f;
        previewVideo.Play();
    }

    protected void OnChangeSpeed(float rate)
    {
        // Each call moves the speed by 0.1 times rate, so a rate of -1 or 1 steps once down or up.
        User.Instance.UserSpeed += 0.1f * rate;
        // The "#.0" format drops a leading zero, so a speed of 0.5 shows as ".5".
        speedText.text = "현재 배속 : X" + User.Instance.UserSpeed.ToString("#.0");
        AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
    }

    protected void PlayMusic(PlayMusicBundle bundle)
    {
        User.Instance.selectedBundle = bundle;
        Singleton<OptionHandler>.Instance.gameObject.SetActive(false);
        Singleton<MainLoading>.Instance.Setup();
        Singleton<LoadingFader>.Instance.Setup();
        AudioManager.Instance.PlaySe(AudioManager.SE.PlayMusic);
        previewVideo.Pause();
        screenMaskAnim.Play();
    }

    #region GAME_PLAY

    public void OnEndFadeIn()
    {
        isLockInput = false;
        AudioManager.Instance.SwitchMute(false);
    }

    /// <summary>
    /// Acts on the command string the option menu reports when it closes; any other command is
    /// ignored here.
    /// </summary>
    public void OnCloseOption(string command)
    {
        switch (command)
        {
            case "goTitle":
                isLockInput = true;
                Singleton<Fader>.Instance.FadeOut(() => SceneManager.LoadScene("Title"));
                break;

            case "timming":
                Singleton<Popup>.Instance.Show("싱크 조절 룸으로 입장할까요?", "예", "아니오", (index) =>
                {
                    // Index 0 is the first button, the confirming choice.
                    if (index != 0) return;

                    isLockInput = true;
                    Singleton<Fader>.Instance.FadeOut(() =>
                    {
                        // Set inside the fade callback, just before the timing scene loads.
                        TimmingGuide.beforeScene = sceneName;
                        SceneManager.LoadScene("Timming");
                    });
                });
                break;

            case "exitGame":
                isLockInput = true;
                Application.Quit();
                break;

            default:
                break;
        }
    }

    private void OnLoading() => Singleton<MainLoading>.Instance.StartLoading();
    #endregion
}
