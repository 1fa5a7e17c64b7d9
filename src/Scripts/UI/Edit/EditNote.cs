/*
 * Chart-editor note that turns yellow on hover and is removed by right-click while music is
 * stopped, and that can spawn a randomly colored hit marker on each successful hit. Removal goes
 * through EditGenerator.EraseNote and plays an animation, and OnDestroyNote destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EditNote : Note, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [SerializeField]
    private CanvasGroup group;
    [SerializeField]
    private Animation anim;
    [SerializeField]
    private Image hitPointPrefab;

    /// <summary>
    /// Static, so a single switch turns hit markers on or off for every EditNote.
    /// </summary>
    public static bool isShowPoint = false;

    private bool isSet = false;
    private Transform rootParent;


    protected virtual void OnEnable()
    {
        noteImage.color = Color.white;
        // Walks up to the topmost ancestor; hit markers are parented there, so they are not
        // children of the note.
        rootParent = transform.parent;
        while (rootParent.parent != null)
        {
            rootParent = rootParent.parent;
        }
    }

    protected virtual void OnDisable()
    {
        // Restores scale 1 so that a re-enabled note does not keep whatever scale an animation
        // left on it.
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public override void SetNote(KEY key, NoteData data, bool isEditMode = false)
    {
        base.SetNote(key, data, isEditMode);

        if (isEditMode)
        {
            anim.Play("Note_Set");
        }

        // The pointer handlers ignore the note until SetNote has run.
        isSet = true;
    }

    public override void HitSuccess()
    {
        base.HitSuccess();
        if (isShowPoint)
        {
            Image image = Instantiate(hitPointPrefab, transform.position, transform.rotation, rootParent);
            image.color = new Color(Random.value, Random.value, Random.value);
        }
    }

    #region 마우스 이벤트 처리 부분

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isSet || Music.Instance.isPlaying)  return;

        noteImage.color = Color.yellow;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isSet) return;

        // Exit resets the color even during playback, so a highlight never stays on.
        noteImage.color = Color.white;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isSet || Music.Instance.isPlaying || eventData.button != PointerEventData.InputButton.Right) return;

        OnRemoveNote(false);
    }

    public void OnRemoveNote(bool isRevert)
    {
        EditGenerator.Instance.EraseNote(this, isRevert);

        // Blocks further pointer events on this note while the removal animation plays.
        group.blocksRaycasts = false;
        anim.Play("Note_Remove");
    }

    public void OnDestroyNote()
    {
        GameObject.Destroy(gameObject);
    }

    #endregion
}
