/*
 * Option row that cycles either the display mode or the screen resolution through Setting when an
 * arrow key is pressed. Each Change method reports whether the value really changed. Only then
 * does the row play a slide sound and rewrite all its texts, so presses at a limit make no sound.
 */
using UnityEngine;
using TMPro;

public class OptionDisplay : UIButton
{
    public enum DISPLAY_SETTING
    {
        Display,
        Resolution
    }

    [Header("DisplaySetting")]
    [SerializeField] private DISPLAY_SETTING type = DISPLAY_SETTING.Display;
    [SerializeField] private TMP_Text[] displayTexts = null;
    
    public override void Init() => UpdateDisplay();
    
    private void UpdateDisplay()
    {
        string text = string.Empty;

        switch (type)
        {
            case DISPLAY_SETTING.Display:

                // Display modes other than these two leave the label empty.
                switch (Setting.Instance.DisplayMode)
                {
                    case DISPLAY_MODE.FullScreen:
                        text = "전체 화면";
                        break;

                    case DISPLAY_MODE.Window:
                        text = "윈도우";
                        break;
                }

                break;

            case DISPLAY_SETTING.Resolution:

                Resolution resolution = Setting.Instance.GetResolution();
                // For example, a 1920 by 1080 resolution reads "1920x1080".
                text = string.Format("{0}x{1}", resolution.width, resolution.height);

                break;
        }

        foreach(var display in displayTexts)
            display.text = text;
    }

    protected override UIButton OnArrowLeft()
    {
        bool isNext = false;

        switch (type)
        {
            // Left passes true and right passes false to the same Setting method.
            case DISPLAY_SETTING.Display: isNext = Setting.Instance.ChangeDisplayMode(true); break;
            case DISPLAY_SETTING.Resolution: isNext = Setting.Instance.ChangeResolution(true); break;
        }

        if(isNext)
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            UpdateDisplay();
        }

        return this;
    }

    protected override UIButton OnArrowRight()
    {
        bool isNext = false;

        switch (type)
        {
            case DISPLAY_SETTING.Display: isNext = Setting.Instance.ChangeDisplayMode(false); break;
            case DISPLAY_SETTING.Resolution: isNext = Setting.Instance.ChangeResolution(false); break;
        }

        if(isNext)
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            UpdateDisplay();
        }

        return this;
    }
}
