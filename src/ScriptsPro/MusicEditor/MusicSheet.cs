/*
 * Holds one chart for the editor: the serializable SheetData plus a dirty flag. Every property
 * setter writes into data and raises the flag. Each change of the flag notifies the editor title
 * UI when that UI exists. Save and Load move the data to and from an encrypted JSON text file, and
 * both clear the flag on success.
 */
using CustomAttribute;
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class MusicSheet
{
    [Serializable]
    public class SheetData
    {
        public string fileName;
        public string maker;
        public KEY key;
        public MODE mode;
        public int level;
        public NoteData[] notes;
    }

    private SheetData data;
    private bool isChange;

    public bool IsChange
    {
        get
        {
            return isChange;
        }
        // Runs on every assignment, including clears, so the title refresh also happens from the
        // constructors and from loads.
        private set
        {
            isChange = value;

            EditInfoUI editInfoUI = Singleton<EditInfoUI>.Instance;
            if (editInfoUI != null)
                editInfoUI.OnChangedEditorTitle();
        }
    }

    public string fileName { get { return data.fileName; } }
    public string Maker
    {
        get { return data.maker; }
        set { data.maker = value; IsChange = true; }
    }
    public KEY key
    {
        get { return data.key; }
        set { data.key = value; IsChange = true; }
    }
    public MODE mode
    {
        get { return data.mode; }
        set { data.mode = value; IsChange = true; }
    }

    public int level
    {
        get { return data.level; }
        set { data.level = value; IsChange = true; }
    }
    public NoteData[] notes
    {
        get { return data.notes; }
        set
        {
            // A null assignment becomes an empty array, so notes is not null after this setter.
            if (value == null)
                data.notes = new NoteData[0];
            else
                data.notes = value;

            IsChange = true;
        }
    }

    public MusicSheet()
    {
        data = new SheetData();
        data.notes = new NoteData[0];
        IsChange = false;
    }

    public MusicSheet(SheetData data)
    {
        this.data = data;
        IsChange = false;
    }

    public void NewSheet()
    {
        data.fileName = string.Empty;
        data.notes = new NoteData[0];

        IsChange = false;
    }

    /// <summary>
    /// Unlike the property setters, this leaves the dirty flag as it is.
    /// </summary>
    public void ChangeFileName(string fileName)
    {
        data.fileName = fileName;
    }

    public void Save(string folder)
    {
        // false means the file is overwritten. If writing throws, the flag stays as it was.
        using (StreamWriter writer = new StreamWriter(Paths.GetMusicFilePath(folder, this.data.fileName, "txt"), false))
        {
            string json = JsonUtility.ToJson(data, true);
            json = CryptManager.Encrypt(json);
            writer.Write(json);
        }
        IsChange = false;
    }

    public bool Load(string folder, string fileName)
    {
        string path = Paths.GetMusicFilePath(folder, fileName, "txt");
        // Keeps the current data so that a failed read or parse can be rolled back.
        SheetData temp = data;
        try
        {
            using (StreamReader reader = new StreamReader(path))
            {
                string json = reader.ReadToEnd().Trim();
                json = CryptManager.Decrypt(json);
                data = JsonUtility.FromJson<SheetData>(json);
                // The name passed in replaces any name stored in the file.
                data.fileName = fileName;
                IsChange = false;
            }
        }
        catch
        {
            // Any exception lands here: the user sees a popup with the path, the old data comes
            // back and the call returns false.
            Singleton<SystemPopup>.Instance.Show("시트 일기 실패!\n 경로가 잘못되었습니다. " + path);
            data = temp;
            return false;
        }
        return true;
    }

    public void OnEndLoad()
    {
        IsChange = false;
    }
}
