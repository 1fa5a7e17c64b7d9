/*
 * One entry in the sort window: it keeps its SORTER, labels every title text with that sorter's
 * text, and raises its events after the base UIButton select and submit handling, so MainSort can
 * track and confirm the choice.
 */
using System;
using TMPro;
using UnityEngine;

public class MainSortButton : UIButton
{
    [SerializeField] private TMP_Text[] titleTexts = null;

    private SORTER type;
    public event Action<SORTER> OnSelectedEvent;
    public event Action onSubmitEvent;

    public void SetupText(SORTER type)
    {
        this.type = type;
        string text = type.ToText();

        foreach (var title in titleTexts)
            title.text = text;
    }

    public override void OnSelect()
    {
        base.OnSelect();
        OnSelectedEvent?.Invoke(type);
    }

    public override void OnSubmit()
    {
        base.OnSubmit();
        onSubmitEvent?.Invoke();
    }
}
