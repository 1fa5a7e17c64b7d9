/*
 * Opens a song folder, loads it through MusicDB, gives its audio to Music and builds one note
 * object per NoteData under noteParent. Scrolling moves noteParent rather than each note, and
 * while music plays each passed note fires HitSuccess once. Seeking or stopping recomputes which
 * notes count as passed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 에디터에 노래를 열고, 시트의 노트마다 노트 오브젝트를 만들어 노래 위치에 맞춰 움직입니다.
/// </summary>
public class EditGenerator : Singleton<EditGenerator>
{
    [SerializeField]
    private EditNote notePrefab = null;
    [SerializeField]
    private EditLongNote longNotePrefab = null;
    [SerializeField]
    private Transform noteParent = null;

    public EditMusicBundle bundle { get; private set; }

    private List<EditNote> notes = new List<EditNote>();

    /// <summary>
    /// 노래 폴더를 엽니다. isOpenDialog이면 파일 창에서 고르고, 아니면 지금 폴더를 다시 엽니다.
    /// </summary>
    public void OnSelectMusic(bool isOpenDialog)
    {
        string folder = isOpenDialog ? FileDialog.OpenFolder("노래 폴더 열기") : bundle?.folder;
        if (string.IsNullOrEmpty(folder)) return;

        // Passes only the last folder name, so "Songs/Abc/" becomes "Abc", which LoadEditBundle
        // resolves under the Music folder.
        MusicDB.LoadEditBundle(System.IO.Path.GetFileName(folder.TrimEnd('/', '\\')), OnLoadBundle);
    }

    private void OnLoadBundle(EditMusicBundle bundle)
    {
        // When the audio is unreadable, the earlier bundle stays open.
        if (bundle.audioClip == null)
        {
            Singleton<SystemPopup>.Instance.Show("노래 파일을 읽을 수 없습니다.\n" + bundle.original.audioUrl);
            return;
        }

        this.bundle = bundle;
        Music.Instance.SetupMusic(bundle);
        GenerateNotes();

        // A folder without set info opens the info window in create mode.
        if (!bundle.info.IsSetInfo())
            bundle.ChangeMusicInfo(true);
    }

    /// <summary>
    /// 시트의 노트마다 노트 오브젝트를 새로 만듭니다.
    /// </summary>
    public void GenerateNotes()
    {
        foreach (EditNote note in notes)
            Destroy(note.gameObject);
        notes.Clear();

        foreach (NoteData data in bundle.sheet.notes)
        {
            EditNote note = data.type == NOTE.Long ? Instantiate(longNotePrefab, noteParent) : Instantiate(notePrefab, noteParent);
            // Instances copy the prefab's active state, so they are switched on explicitly.
            note.gameObject.SetActive(true);
            note.SetNote(bundle.sheet.key, data);
            notes.Add(note);
        }

        // Places the new notes and sets their hit flags for the current play position.
        OnChangeMusicSlide();
        if (Singleton<EditInfoUI>.Instance != null)
            Singleton<EditInfoUI>.Instance.OnChangedEditorTitle();
    }

    private void Start()
    {
        // Stopping rewinds the player, so the notes are repositioned and re-armed.
        Music.Instance.onStopMusic += OnChangeMusicSlide;
    }

    private void Update()
    {
        if (!Music.Instance.isPlaying) return;

        MoveNotes();
        // isHit makes each note fire once per pass, on the first playing frame at or after its
        // head time.
        foreach (EditNote note in notes.Where(note => !note.isHit && note.data.headMilliSec <= Music.Instance.currentMilliSec))
            note.HitSuccess();
    }

    /// <summary>
    /// 노래 위치가 바뀌면 노트를 옮기고, 아직 지나지 않은 노트는 다시 칠 수 있게 합니다.
    /// </summary>
    public void OnChangeMusicSlide()
    {
        MoveNotes();
        foreach (EditNote note in notes)
            note.isHit = note.data.headMilliSec < Music.Instance.currentMilliSec;
    }

    private void MoveNotes()
    {
        if (!Music.Instance.isSetMusic) return;

        Vector3 position = noteParent.localPosition;
        // At 4000 ms the parent moves to y -2000, which cancels the y 2000 of a note at 4000 ms,
        // so that note lands at y 0 in the space of noteParent's parent.
        position.y = -(float)Music.Instance.currentMilliSec * Note.PIXEL_PER_MILLISEC;
        noteParent.localPosition = position;
    }

    /// <summary>
    /// 노트를 시트에서 지웁니다.
    /// </summary>
    public void EraseNote(EditNote note, bool isRevert)
    {
        // Removes by reference, so only this note's data is dropped, even if another note has
        // equal values.
        bundle.sheet.notes = bundle.sheet.notes.Where(data => data != note.data).ToArray();
        notes.Remove(note);
    }

    public void ClearAllNote()
    {
        bundle.sheet.notes = new NoteData[0];
        GenerateNotes();
    }
}
