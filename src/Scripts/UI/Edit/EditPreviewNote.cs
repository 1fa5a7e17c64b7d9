/*
 * Note preview that exposes its RectTransform and an edit index through IEditIndex.
 */
using UnityEngine;

public class EditPreviewNote : EditNote, IEditIndex
{
    public RectTransform rect { get; set; }
    public int editIndex { get; set; }

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        editIndex = 0;
    }

    /// <summary>
    /// The empty override skips EditNote's color reset and root lookup on enable.
    /// </summary>
    protected override void OnEnable()
    {
    }
}
