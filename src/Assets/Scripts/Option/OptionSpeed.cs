/*
 * Shows the user's speed every frame, formatted without a leading zero, and dims the group to 60%
 * opacity when switched off.
 */
using UnityEngine;
using TMPro;

public class OptionSpeed : Singleton<OptionSpeed>
{
    [SerializeField] private CanvasGroup group = null;
    [SerializeField] private TMP_Text speedText = null;

    private void Update() => speedText.text = User.Instance.UserSpeed.ToString("#.0");

    public void OnSwitchActive(bool isOn) => group.alpha = isOn ? 1f : 0.6f;
}
