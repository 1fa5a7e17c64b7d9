/*
 * A modal dialog with one or two choices, answered by index, where 0 is the first choice. Show
 * registers the panel with Windows and sets the static showing reference, which MenuWindow reads
 * to block its own input.
 */
using System;
using TMPro;
using UnityEngine;

/// <summary>
/// 메세지와 선택지를 보여주는 창. 좌우로 고르고 Return으로 답합니다. 0번이 예입니다.
/// </summary>
public class Popup : Singleton<Popup>
{
    [SerializeField]
    private GameObject panel = null;
    [SerializeField]
    private TMP_Text messageText = null;
    [SerializeField]
    private TMP_Text yesText = null;
    [SerializeField]
    private TMP_Text noText = null;

    private static Popup showing;
    /// <summary>
    /// 팝업이 떠 있는 동안(닫힌 프레임까지) 다른 창은 입력을 받지 않습니다.
    /// </summary>
    public static bool isShowing => showing != null && (showing.panel.activeSelf || showing.closeFrame == Time.frameCount);

    private Action<int> onAnswer;
    private int selected;
    private int showFrame;
    /// <summary>
    /// closeFrame keeps isShowing true for the rest of the frame in which the popup closes, so the
    /// Return that answered is not also taken by a MenuWindow.
    /// </summary>
    private int closeFrame;

    public void Show(string message)
    {
        Show(message, "확인", null, null);
    }

    public void Show(string message, string yes, string no, Action<int> onAnswer)
    {
        this.onAnswer = onAnswer;
        messageText.text = message;
        yesText.text = yes;
        noText.text = no;
        noText.gameObject.SetActive(no != null);
        selected = 0;
        showFrame = Time.frameCount;
        showing = this;

        panel.SetActive(true);
        Windows.OpenWindow(panel);
    }

    private void Update()
    {
        // Input in the frame that Show ran is ignored, so the key that opened the popup is not
        // read as an answer.
        if (!panel.activeSelf || showFrame == Time.frameCount) return;

        // Escape picks the second choice when it is shown, otherwise the first.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
            selected = 0;
        else if (Input.GetKeyDown(KeyCode.RightArrow) && noText.gameObject.activeSelf)
            selected = 1;
        else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            OnSelect(selected);
        else if (Input.GetKeyDown(KeyCode.Escape))
            OnSelect(noText.gameObject.activeSelf ? 1 : 0);
    }

    /// <summary>
    /// 선택지를 고르고 창을 닫습니다.
    /// </summary>
    public void OnSelect(int index)
    {
        closeFrame = Time.frameCount;
        panel.SetActive(false);
        Windows.CloseWindow(panel);

        // onAnswer is cleared before the call, so a callback that calls Show again keeps its new
        // handler.
        Action<int> answer = onAnswer;
        onAnswer = null;
        answer?.Invoke(index);
    }
}
