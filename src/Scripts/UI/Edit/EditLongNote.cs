/*
 * A long note for the editor whose tail height grows with its duration; the file also declares
 * IEditIndex.
 */
using UnityEngine;

/// <summary>
/// 에디터의 롱노트. 꼬리의 길이가 노트의 길이를 보여줍니다.
/// </summary>
public class EditLongNote : EditNote
{
    [SerializeField]
    private RectTransform tailRect = null;

    public override void SetNote(KEY key, NoteData data, bool isEditMode = false)
    {
        base.SetNote(key, data, isEditMode);
        // The height is the duration times PIXEL_PER_MILLISEC, so 1000 ms at 0.5 gives 500 px.
        tailRect.sizeDelta = new Vector2(tailRect.sizeDelta.x, (float)(data.tailMilliSec - data.headMilliSec) * PIXEL_PER_MILLISEC);
    }
}

public interface IEditIndex
{
    RectTransform rect { get; set; }
    int editIndex { get; set; }
}
