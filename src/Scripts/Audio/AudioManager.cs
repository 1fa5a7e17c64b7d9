/*
 * Plays sound effects and voices through separate sources. One mute flag, set by SwitchMute and
 * passed on to Setting, silences both unless a sound effect asks to ignore it.
 */
using UnityEngine;

/// <summary>
/// 효과음과 보이스를 재생합니다.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public enum SE
    {
        SlideMove,
        SlideMove2,
        Locked,
        Block,
        Card,
        ConfirmButton,
        PlayMusic,
        OpenOption
    }

    [SerializeField]
    private AudioSource seSource = null;
    [SerializeField]
    private AudioSource voiceSource = null;
    [SerializeField]
    private AudioClip[] seClips = null;

    private bool isMute = false;

    /// <summary>
    /// 효과음을 재생합니다. 음소거 중에는 isIgnoreMute일 때만 재생합니다.
    /// </summary>
    public void PlaySe(SE se, bool isIgnoreMute = false)
    {
        if (isMute && !isIgnoreMute) return;

        // The enum value indexes seClips, so the clips must follow SE's order: Card (4) plays
        // seClips[4].
        seSource.PlayOneShot(seClips[(int)se]);
    }

    public void PlayVoice(AudioClip clip)
    {
        if (isMute) return;

        voiceSource.PlayOneShot(clip);
    }

    public void SwitchMute(bool isMute)
    {
        this.isMute = isMute;
        Setting.Instance.SwitchMute(isMute);
    }
}
