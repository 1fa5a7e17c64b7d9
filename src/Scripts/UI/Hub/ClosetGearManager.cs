/*
 * Base for horizontally scrolling gear lists: subclasses set current in InitType, and the base
 * marks the equipped slot, scrolls the icon row so that current stays inside the visible rect, and
 * shows an arrow when slots lie outside it in that direction. SkinCustom.IsInside tests one
 * RectTransform's position against another rect on screen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static class SkinCustom
{
    public static bool IsInside(this RectTransform target, RectTransform inRect)
    {
        // Passes the target's world position as a screen point with no camera, so only its pivot
        // is tested.
        return RectTransformUtility.RectangleContainsScreenPoint(inRect, target.position);
    }
}

public abstract class ClosetGearManager : UIButton
{
    [Header("Content")]
    [SerializeField]
    private GameObject cursorPanel;
    [SerializeField]
    private Image leftArrow;
    [SerializeField]
    private Image rightArrow;
    [SerializeField]
    protected ClosetGearButton[] buttons;

    [Header("Rect")]
    [SerializeField]
    private RectTransform myRect;
    [SerializeField]
    private RectTransform iconRect;
    [SerializeField]
    private HorizontalLayoutGroup iconGroup;

    protected ClosetGearButton current;

    protected abstract void InitType();

    /// <summary>
    /// InitType must run first, because the lines after it use current.
    /// </summary>
    public override void Init()
    {
        InitType();
        current.OnSwitchEquip(true);
        UpdateEquip();
        UpdateArrow();
        Invoke(nameof(UpdatePosition), 0.1f);
    }

    public override void OnSelect()
    {
        selectedButton = this;
        cursorPanel.SetActive(true);
        current.OnSwitchSelected(true);
        UpdatePosition();
        UpdateArrow();
    }

    public override void OnDeselect()
    {
        cursorPanel.SetActive(false);
        for (int i = 0; i < this.buttons.Length; i++)
        {
            buttons[i].OnSwitchSelected(false);
        }
        leftArrow.enabled = false;
        rightArrow.enabled = false;
    }

    protected virtual void OnMovedContent()
    {
        for (int i = 0; i < this.buttons.Length; i++)
        {
            buttons[i].OnSwitchSelected(false);
        }

        current.OnSwitchSelected(true);
        UpdatePosition();
        UpdateArrow();
    }

    private void UpdatePosition()
    {
        // Scrolls only when current is outside the view; add counts the slots between current and
        // the visible range, e.g. visible slots 2 to 5 with current 7 give add 2, and with width
        // 100 and spacing 20 the row moves 240 to the left.
        if (!current.Rect.IsInside(myRect))
        {
            var inSight = buttons.Where(b=>b.Rect.IsInside(myRect));
            int start = System.Array.IndexOf(buttons, inSight.First());
            int end = System.Array.IndexOf(buttons, inSight.Last());
            int index = System.Array.IndexOf(buttons, current);

            int add = 0;
            if (index < start)
            {
                add = index - start;
            }
            else
            {
                add = index - end;
            }

            // Every step uses the current slot's width plus the layout spacing.
            float value = current.Rect.sizeDelta.x + iconGroup.spacing;
            Vector3 pos = iconRect.localPosition;
            pos.x += -value * add;
            iconRect.localPosition = pos;
        }
    }

    private void UpdateArrow()
    {
        var inSight = buttons.Where(b=>b.Rect.IsInside(myRect));
        int start = System.Array.IndexOf(buttons, inSight.First());
        int end = System.Array.IndexOf(buttons, inSight.Last());

        // The left arrow shows unless slot 0 is visible, and the right arrow shows unless the
        // final slot is visible.
        leftArrow.enabled = start > 0;
        rightArrow.enabled = end < buttons.Length - 1;
    }

    /// <summary>
    /// Clears every equipped mark and sets the mark on current, so callers must first point current
    /// at the equipped item.
    /// </summary>
    protected void UpdateEquip()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].OnSwitchEquip(false);
        }

        current.OnSwitchEquip(true);
    }
}
