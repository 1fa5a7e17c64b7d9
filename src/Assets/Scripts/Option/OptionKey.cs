/*
 * Key-binding row that shows a key's name and widens its panel and text rectangles to the text's
 * preferred width plus 25 units of padding.
 */
using TMPro;
using UnityEngine;

public class OptionKey : UIButton
{
    [Header("Key")]
    [SerializeField] private RectTransform keyPanelRect = null;
    [SerializeField] private RectTransform keyTextRect = null;
    [SerializeField] private TMP_Text keyText = null;

    public void UpdateKey(KeyCode key)
    {
        keyText.text = key.ToString();
        keyPanelRect.sizeDelta = new(keyText.preferredWidth + 25f, keyPanelRect.sizeDelta.y);
        keyTextRect.sizeDelta = new(keyText.preferredWidth + 25f, keyTextRect.sizeDelta.y);
    }
}
