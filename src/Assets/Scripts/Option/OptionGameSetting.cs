/*
 * Option row that cycles either how the background video is shown or where the gear sits, through
 * Setting. A left or right press calls a Setting method that reports whether anything changed.
 * Only a real change plays the slide sound and refreshes the label. Every refresh, including the
 * one from Init, also fires onChangeSettings so linked views can follow.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class OptionGameSetting : UIButton
{
    public enum GAME_SETTING
    {
        Video,
        GearPosition
    }

    [Header("GameSetting")]
    [SerializeField] private GAME_SETTING type = GAME_SETTING.Video;
    [SerializeField] private TMP_Text[] settingTexts = null;
    [SerializeField] private UnityEvent onChangeSettings = null;

    public override void Init() => UpdateSetting();

    private void UpdateSetting()
    {
        string text = string.Empty;

        switch (type)
        {
            case GAME_SETTING.Video:

                switch (Setting.Instance.VideoShow)
                {
                    case VIDEO_SHOW.THUMNAIL:
                        text = "이미지";
                        break;

                    case VIDEO_SHOW.VIDEO:
                        text = "영상";
                        break;

                    // Any value other than THUMNAIL or VIDEO gets the third label.
                    default:
                        text = "가리기";
                        break;
                }

                break;

            case GAME_SETTING.GearPosition:

                // Only the returned index is used; the float out value is discarded.
                int position = Setting.Instance.GetGearPosition(out float _);
                // Indices 0, 1 and 2 are left, centre and right, and any other index gets the left
                // label.
                switch (position)
                {
                    case 0:
                        text = "좌측";
                        break;

                    case 1:
                        text = "중앙";
                        break;

                    case 2:
                        text = "우측";
                        break;

                    default:
                        text = "좌측";
                        break;
                }

                break;
        }

        foreach(var setting in settingTexts)
            setting.text = text;

        onChangeSettings?.Invoke();
    }

    protected override UIButton OnArrowLeft()
    {
        bool isChange = false;

        switch (type)
        {
            // Left passes true and right passes false to the same Setting method.
            case GAME_SETTING.Video: isChange = Setting.Instance.ChangeVideoShowing(true); break;
            case GAME_SETTING.GearPosition: isChange = Setting.Instance.ChangeGearPosition(true); break;
        }

        if (isChange)
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            UpdateSetting();
        }

        return this;
    }

    protected override UIButton OnArrowRight()
    {
        bool isChange = false;

        switch (type)
        {
            case GAME_SETTING.Video: isChange = Setting.Instance.ChangeVideoShowing(false); break;
            case GAME_SETTING.GearPosition: isChange = Setting.Instance.ChangeGearPosition(false); break;
        }

        if (isChange)
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            UpdateSetting();
        }

        return this;
    }
}
