/*
 * Dropdown for one top menu that closes when the mouse leaves both its header and its list, and
 * that raises onSelectedMenu with its menu type and the chosen index. TopMenuElement hides its
 * highlight image whenever it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TopMenuContent : MonoBehaviour
{
    [SerializeField]
    private TOP_MENU menu;
    [SerializeField]
    private RectTransform menuRect;
    [SerializeField]
    private RectTransform contentRect;

    public event Action<TOP_MENU, int> onSelectedMenu;


    private void Update()
    {
        // Checked every frame while the dropdown is open; the pointer being outside both rects
        // closes it.
        bool inMenu = RectTransformUtility.RectangleContainsScreenPoint(menuRect, Input.mousePosition);
        bool inContent = RectTransformUtility.RectangleContainsScreenPoint(contentRect, Input.mousePosition);
        if (inMenu == false && inContent == false)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnSelectedElement(int index)
    {
        onSelectedMenu?.Invoke(menu, index);
        gameObject.SetActive(false);
    }
}

public class TopMenuElement : MonoBehaviour
{
    [SerializeField]
    private Image selectedImage;

    private void OnDisable()
    {
        selectedImage.enabled = false;
    }
}
