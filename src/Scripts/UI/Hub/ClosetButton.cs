/*
 * Hub button that steps one closet option left or right and shows the option's text and arrows. A
 * press plays the locked sound if the button is locked; otherwise it asks BundlePackage.closet to
 * change the option and, on success, plays a slide sound, refreshes the display and, for the
 * circle note and character options, fires onMoveArow.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class ClosetButton : UIButton
{
    [Header("Closet")]
    [SerializeField]
    private CLOSET_OPTION type;
    [SerializeField]
    private TMP_Text optionText;
    [SerializeField]
    private Image leftArrow;
    [SerializeField]
    private Image rightArrow;

    [Header("Event")]
    [SerializeField]
    private UnityEvent onMoveArow;


    public override void Init()
    {
        UpdateCloset();
    }

    protected override UIButton OnArrowLeft()
    {
        if (isLocked)
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.Locked);
        }
        else if (BundlePackage.closet.ChangeOption(type, true))
        {
            // Reached only when ChangeOption reports a change; true requests the left direction.
            AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            UpdateCloset();

            if (type == CLOSET_OPTION.CIRCLE_NOTE || type == CLOSET_OPTION.CHARACTER)
            {
                onMoveArow?.Invoke();
            }
        }

        return this;
    }

    protected override UIButton OnArrowRight()
    {
        if (isLocked)
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.Locked);
        }
        else if (BundlePackage.closet.ChangeOption(type, false))
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
            UpdateCloset();
            
            if (type == CLOSET_OPTION.CIRCLE_NOTE || type == CLOSET_OPTION.CHARACTER)
            {
                onMoveArow?.Invoke();
            }
        }

        return this;
    }

    private void UpdateCloset()
    {
        bool left;
        bool right;
        // Each arrow image shows only where the closet reports a further option in that direction.
        optionText.text = BundlePackage.closet.GetClosetContent(type, out left, out right);
        leftArrow.enabled = left;
        rightArrow.enabled = right;
    }
}
