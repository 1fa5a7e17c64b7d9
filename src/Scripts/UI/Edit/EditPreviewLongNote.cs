/*
 * Long-note preview that caches its RectTransform and starts with edit index 0 for IEditIndex.
 */
using UnityEngine;

public class EditPreviewLongNote : EditLongNote, IEditIndex
{
    public RectTransform rect { get; set; }
    public int editIndex { get; set; }

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        editIndex = 0;
    }
}
