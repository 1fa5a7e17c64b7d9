/*
 * Window for picking the sort type. Open saves the current sort type and order so they can be
 * restored. Moving over a MainSortButton updates selectedType, and Shift flips the order. Submit
 * either applies a changed type or falls through to Close, which restores both saved values. Both
 * paths report to onEndClose, passing true only when a new type was applied, and play the close
 * animation, after which OnEndCloseAnim hides the window. Open must run before any submit, because
 * onEndClose is invoked without a null check.
 */
using System;
using TMPro;
using UnityEngine;

public class MainSort : MenuWindow
{
    [SerializeField] private TMP_Text orderText = null;
    [SerializeField] private Animation anim = null;

    private Action<bool> onEndClose;
    private SORTER originType;
    private bool originOrder;
    private SORTER selectedType;

    protected void Start() => otherCloseKeys = new KeyCode[] { KeyCode.F4 };

    protected void OnEnable()
    {
        // Sort types past the button count encode the descending variants, and the modulo maps
        // them back onto a button. For example, with 3 buttons, type 4 highlights button 1.
        firstIndex = (int)Setting.Instance.SortType % buttons.Length;
        selectedType = Setting.Instance.SortType;

        AudioManager.Instance.PlaySe(AudioManager.SE.Card);
        base.OnEnable();
    }

    protected void Update()
    {
        base.Update();
        if (inputDelayTime > 0) return;
        if (isLockUpdate || !Input.anyKey) return;

        if (Input.GetKeyDown(KeyCode.RightShift) || Input.GetKeyDown(KeyCode.LeftShift))
        {
            bool order = Setting.Instance.SortOrder;
            order = !order;
            Setting.Instance.SortOrder = order;

            orderText.text = order ? "<color=#FFCC00>오름차순 (A to Z)</color>" : "<color=#0EA800>내림차순 (Z to A)</color>";

            // Selecting the current button again makes OnSelected recompute selectedType with the
            // new order.
            lastSelected.OnSelect();
            AudioManager.Instance.PlaySe(AudioManager.SE.ConfirmButton);
        }
    }

    protected override void InitButton(bool isActiveOnly)
    {
        // Passes false whatever the caller asked for, so every button is set up.
        base.InitButton(false);
        
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] is MainSortButton sortButton)
            {
                sortButton.OnSelectedEvent += OnSelected;
                sortButton.onSubmitEvent += OnSubmit;
                // Button i is labelled with the sort type whose value is i, the ascending one.
                sortButton.SetupText((SORTER)i);
            }
        }
    }

    public void Open(Action<bool> onEndClose)
    {
        originType = Setting.Instance.SortType;
        originOrder = Setting.Instance.SortOrder;

        orderText.text = originOrder ? "오름차순 (A to Z)" : "내림차순 (Z to A)";
        this.onEndClose = onEndClose;
        Windows.OpenWindow(gameObject);
        gameObject.SetActive(true);
    }

    private void OnSubmit()
    {
        // Changing only the order also counts as a change, because the order shifts selectedType
        // by the button count.
        if(originType != selectedType) 
        {
            Setting.Instance.SortType = selectedType;
            onEndClose.Invoke(true);

            AudioManager.Instance.PlaySe(AudioManager.SE.Card);
            anim.Play("CloseSortPanel");
            return;
        }
        
        Close();
    }

    public void Close() 
    {
        // Restores both values saved by Open, which undoes any Shift toggles made while the window
        // was open.
        Setting.Instance.SortType = originType;
        Setting.Instance.SortOrder = originOrder;
        onEndClose.Invoke(false);

        AudioManager.Instance.PlaySe(AudioManager.SE.Card);
        anim.Play("CloseSortPanel");
    }

    public void OnEndCloseAnim()
    {
        Windows.CloseWindow(gameObject);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Descending selections are offset by the button count. For example, with 3 buttons, button 1
    /// in descending order gives type 4.
    /// </summary>
    private void OnSelected(SORTER type) => this.selectedType = type + (Setting.Instance.SortOrder ? 0 : buttons.Length);
}
