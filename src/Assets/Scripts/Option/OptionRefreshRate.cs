/*
 * Option row that steps the refresh rate through Setting with the arrow keys and shows it as "N
 * hz" in every text. Only a change that Setting reports plays the slide sound and redraws the
 * text.
 */
using TMPro;
using UnityEngine;

public class OptionRefreshRate : UIButton
{
    [Header("Refresh Rate")]
    [SerializeField] private TMP_Text[] rateTexts = null;

    public override void Init() => UpdateRate();
    
    private void UpdateRate()
    {
        foreach (var rate in rateTexts)
            rate.text = string.Format("{0} hz", Setting.Instance.GetRefreshRate());
    }

    protected override UIButton OnArrowLeft()
    {
        if (Setting.Instance.ChangeRefreshRate(true))
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            UpdateRate();
        }

        return this;
    }

    protected override UIButton OnArrowRight()
    {
        if (Setting.Instance.ChangeRefreshRate(false))
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            UpdateRate();
        }

        return this;
    }
}
