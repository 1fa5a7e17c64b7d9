/*
 * Shows a message for two seconds. CancelInvoke drops any pending hide, so each new message
 * restarts the full timer.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 시스템 메세지를 잠시 보여줍니다.
/// </summary>
public class SystemPopup : Singleton<SystemPopup>
{
    private const float SHOW_TIME = 2f;

    [SerializeField]
    private GameObject panel = null;
    [SerializeField]
    private TMP_Text messageText = null;

    public void Show(string message)
    {
        messageText.text = message;
        panel.SetActive(true);
        CancelInvoke();
        Invoke(nameof(Hide), SHOW_TIME);
    }

    private void Hide()
    {
        panel.SetActive(false);
    }
}
