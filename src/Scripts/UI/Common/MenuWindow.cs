/*
 * A keyboard-driven menu window. Each enabled window is pushed onto a shared static list, and each
 * frame only the last live one handles keys, and only while no Popup is showing. Up and down move
 * a clamped selection, left and right ask the selected UIButton for the next button, and Return
 * submits it. A window that is not on top keeps resetting its input delay, so it waits 0.15 s
 * after it becomes the top again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 키보드로 조작하는 버튼 창. 위아래로 버튼을 고르고, 좌우는 선택된 버튼에, Return은 제출로 보냅니다.
/// Escape나 otherCloseKeys는 onClose를 부릅니다. 가장 나중에 열린 창만 팝업이 없을 때 입력을 받고, 다시 맨 위가 되면 잠시 기다립니다.
/// </summary>
public class MenuWindow : MonoBehaviour
{
    private const float INPUT_DELAY = 0.15f;
    private static List<MenuWindow> openedWindows = new List<MenuWindow>();

    [Header("Window")]
    [SerializeField]
    protected UIButton[] buttons = null;
    [SerializeField]
    private UnityEvent onClose = new UnityEvent();

    protected KeyCode[] otherCloseKeys = new KeyCode[0];
    protected int firstIndex = 0;
    protected float inputDelayTime { get; private set; }
    protected bool isLockUpdate = false;
    protected UIButton lastSelected { get { return UIButton.selectedButton; } }

    private List<UIButton> activeButtons;
    private int currentIndex;

    protected void OnEnable()
    {
        // Buttons are collected once, on the first enable, from the full serialized array.
        if (activeButtons == null)
            InitButton(false);

        // Removing first keeps one entry per window, so re-enabling a window moves it to the top.
        openedWindows.Remove(this);
        openedWindows.Add(this);
        inputDelayTime = INPUT_DELAY;
        isLockUpdate = false;
        // With no buttons, Select returns at its empty-list check whatever the clamp gives.
        Select(Mathf.Clamp(firstIndex, 0, activeButtons.Count - 1));
    }

    protected virtual void InitButton(bool isActiveOnly)
    {
        activeButtons = isActiveOnly
            ? buttons.Where(button => button.gameObject.activeSelf).OrderBy(button => button.transform.GetSiblingIndex()).ToList()
            : buttons.ToList();

        foreach (UIButton button in activeButtons)
            button.Init();
    }

    protected void Update()
    {
        // Prunes destroyed or hidden windows so that a closed window does not stay on top.
        openedWindows.RemoveAll(window => window == null || !window.gameObject.activeInHierarchy);
        if (openedWindows.LastOrDefault() != this || Popup.isShowing)
        {
            inputDelayTime = INPUT_DELAY;
            return;
        }

        // Keys pressed while the delay is counting down are dropped, not queued.
        if ((inputDelayTime -= Time.deltaTime) > 0 || isLockUpdate || !Input.anyKeyDown) return;

        if (Input.GetKeyDown(KeyCode.Escape) || otherCloseKeys.Any(key => Input.GetKeyDown(key)))
        {
            // Checked before the empty-list test, so a window with no buttons can still close.
            onClose.Invoke();
        }
        else if (activeButtons.Count <= 0)
        {
            return;
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            Select(Mathf.Max(currentIndex - 1, 0));
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            Select(Mathf.Min(currentIndex + 1, activeButtons.Count - 1));
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // If the returned button is not in the list, IndexOf gives -1 and Select keeps the
            // current button.
            Select(activeButtons.IndexOf(activeButtons[currentIndex].ArrowLeft()));
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            Select(activeButtons.IndexOf(activeButtons[currentIndex].ArrowRight()));
        }
        else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            activeButtons[currentIndex].OnSubmit();
        }
    }

    private void Select(int index)
    {
        if (index < 0 || activeButtons.Count <= 0) return;

        // currentIndex carries over from the last opening, so the old selection is deselected
        // first.
        if (activeButtons[currentIndex] != null)
            activeButtons[currentIndex].OnDeselect();
        currentIndex = index;
        activeButtons[currentIndex].OnSelect();
    }

    /// <summary>
    /// 닫기 연출 없이 창을 닫습니다.
    /// </summary>
    public void OnCloseForce()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 옵션 전체가 닫히는 중에는 입력을 받지 않습니다.
    /// </summary>
    public void OnClosingAllPanel()
    {
        isLockUpdate = true;
    }
}
