/*
 * Slot in a gear list with three overlay panels that are toggled independently for the selected,
 * locked and equipped states.
 */
using UnityEngine;

public class ClosetGearButton : MonoBehaviour
{
    [SerializeField]
    private GameObject selectedPanel;
    [SerializeField]
    private GameObject lockedPanel;
    [SerializeField]
    private GameObject equipPanel;

    private RectTransform rect;
    /// <summary>
    /// Fetches the RectTransform on first access and reuses it afterwards.
    /// </summary>
    public RectTransform Rect
    {
        get
        {
            if (rect == null)
            {
                rect = GetComponent<RectTransform>();
            }
            return rect;
        }
    }

    public void OnSwitchSelected(bool isOn)
    {
        selectedPanel.SetActive(isOn);
    }

    public void OnSwitchLock(bool isLock)
    {
        lockedPanel.SetActive(isLock);
    }

    public void OnSwitchEquip(bool isEquip)
    {
        equipPanel.SetActive(isEquip);
    }
}
