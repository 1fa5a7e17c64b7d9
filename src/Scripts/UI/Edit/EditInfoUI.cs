/*
 * Sets the editor title from the open bundle, for example "MySong - hard *" when a sheet named
 * hard has unsaved changes.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 에디터 제목: 노래 폴더, 시트 이름, 저장하지 않은 변경이 있으면 *
/// </summary>
public class EditInfoUI : Singleton<EditInfoUI>
{
    [SerializeField]
    private TMP_Text titleText = null;

    public void OnChangedEditorTitle()
    {
        // Guards against a missing EditGenerator in the scene as well as against no loaded bundle.
        EditMusicBundle bundle = EditGenerator.Instance == null ? null : EditGenerator.Instance.bundle;
        if (bundle == null || bundle.sheet == null)
        {
            titleText.text = "노래를 열어주세요.";
            return;
        }

        string fileName = string.IsNullOrEmpty(bundle.sheet.fileName) ? "새 시트" : bundle.sheet.fileName;
        titleText.text = $"{bundle.folder} - {fileName}{(bundle.sheet.IsChange ? " *" : string.Empty)}";
    }
}
