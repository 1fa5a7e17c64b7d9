using System.IO;
using UnityEngine;

/// <summary>
/// 에디터에서 편집 중인 노래 폴더와 시트
/// </summary>
public class EditMusicBundle : MusicBundle
{
    public EditMusicBundle(string folder, MusicInfo info)
        : base(folder, folder, new MusicPack(string.Empty, Paths.GetMusicFilePath(folder, MusicDB.AUDIO_FILE, "wav")), info)
    {
        sheet = new MusicSheet();
    }

    public void CreateNewSheet()
    {
        sheet.NewSheet();
        EditGenerator.Instance.GenerateNotes();
    }

    /// <summary>
    /// 파일 창에서 고른 시트를 불러옵니다.
    /// </summary>
    public void LoadSheet()
    {
        string path = FileDialog.OpenFile("시트 열기", Path.GetDirectoryName(Paths.GetMusicFilePath(folder, string.Empty, "txt")), "txt");
        if (string.IsNullOrEmpty(path)) return;

        if (sheet.Load(folder, Path.GetFileNameWithoutExtension(path)))
            EditGenerator.Instance.GenerateNotes();
    }

    /// <summary>
    /// 시트를 저장합니다. 이름이 없으면 새 이름을 묻습니다.
    /// </summary>
    public void SaveSheet()
    {
        if (string.IsNullOrEmpty(sheet.fileName))
        {
            AnotherSaveSheet();
            return;
        }

        sheet.Save(folder);
    }

    public void AnotherSaveSheet()
    {
        string fileName = FileDialog.SaveFile("다른 이름으로 저장", sheet.fileName);
        if (string.IsNullOrEmpty(fileName)) return;

        sheet.ChangeFileName(fileName);
        sheet.Save(folder);
    }

    /// <summary>
    /// 기본 정보 창을 엽니다. 적용하면 정보를 저장하고, 기존 노래였다면 시트를 초기화합니다.
    /// </summary>
    public void ChangeMusicInfo(bool isCreateNew)
    {
        EditMusicInfo.Instance.Show(isCreateNew, this, isApply =>
        {
            if (!isApply) return;

            File.WriteAllText(Paths.GetMusicFilePath(folder, MusicDB.INFO_FILE, "txt"), JsonUtility.ToJson(info, true));
            Music.Instance.SetupMusic(this);
            if (!isCreateNew)
                CreateNewSheet();
        });
    }
}
