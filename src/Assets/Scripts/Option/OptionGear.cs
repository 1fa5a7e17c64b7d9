/*
 * Preview page for the gear and background settings. On enable it rebuilds the gear preview and
 * then applies the current video, brightness and position settings. Its public OnUpdate methods
 * let option rows refresh one part of the preview at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionGear : MenuWindow
{
    [SerializeField] private Image backImage = null;
    [SerializeField] private RawImage videoImage = null;
    [SerializeField] private Image backBrightnessImage = null;
    [SerializeField] private GearPreview gearPreview = null;
    [SerializeField] private Transform optionPanel = null;

    protected void OnEnable()
    {
        backImage.enabled = false;
        gearPreview.SetupGear();
        base.OnEnable();

        OnUpdateVideoShow();
        OnUpdateVideoBrightness();
        OnUpdateGearPosition();
    }

    public void OnUpdateCharacterShow() => gearPreview.OnUpdateCharacterShow();

    public void OnUpdateVideoShow()
    {
        backImage.enabled = Setting.Instance.VideoShow == VIDEO_SHOW.THUMNAIL;
        videoImage.enabled = Setting.Instance.VideoShow == VIDEO_SHOW.VIDEO;
    }

    public void OnUpdateVideoBrightness()
    {
        // Draws a black overlay whose alpha falls as brightness rises. Brightness 7 gives an alpha
        // of 0.3, and brightness 10 makes the overlay fully clear.
        backBrightnessImage.color = new Color(0, 0, 0, (10 - Setting.Instance.VideoBrightness) / 10f);
    }

    public void OnUpdateGearPosition() 
    {
        int side = Setting.Instance.GetGearPosition(out float _);
        // The option panel is mirrored only when the gear is on the right, index 2.
        CustomMethod.FlipLocalX(optionPanel, side == 2);
        gearPreview.OnUpdatePreviewPosition();
    }

    public void OnUpdateGearBrightness() => gearPreview.OnUpdateGearBrightness();
}
