using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests;

public class EditorTests : World
{
    static NoteData N(int index, double head, double tail = 0) => new NoteData { type = tail > 0 ? NOTE.Long : NOTE.Single, index = index, headMilliSec = head, tailMilliSec = tail };
    static void Sheet(string name, params NoteData[] notes) => new MusicSheet(new MusicSheet.SheetData { fileName = name, notes = notes }).Save("song");
    static string PathOf(string name, string ext = "txt") => Paths.GetMusicFilePath("song", name, ext);
    static MusicInfo Info => JsonUtility.FromJson<MusicInfo>(File.ReadAllText(PathOf(MusicDB.INFO_FILE)));
    static string Text(string name) => Find<TMP_Text>(name).text;
    static bool Shows(string name) => Host.Find(name).activeInHierarchy;
    static TMP_InputField Field(string name) => Find<TMP_InputField>(name);
    static EditNote[] Notes => UnityEngine.Object.FindObjectsOfType<EditNote>();

    static void Song(bool isNew = false, short bits = 16)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(PathOf("")));
        using BinaryWriter w = new BinaryWriter(File.Create(PathOf(MusicDB.AUDIO_FILE, "wav")));
        w.Write("RIFF".ToCharArray()); w.Write(6036); w.Write("WAVEfmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
        w.Write(1000); w.Write(1000 * bits / 8); w.Write((short)(bits / 8)); w.Write(bits); w.Write("data".ToCharArray()); w.Write(6000); w.Write(new byte[6000]);
        if (!isNew)
            File.WriteAllText(PathOf(MusicDB.INFO_FILE), JsonUtility.ToJson(new MusicInfo { title = "t", artist = "a", bpm = 120, version = "1" }));
        Sheet("s Messi", N(0, 250), N(1, 500), N(2, 1000, 1500), N(3, 2000));
    }

    static MusicSheet Open(params string[] answers)
    {
        Load("Edit");
        Array.ForEach(answers, FileDialog.answers.Enqueue);
        Input("File.OnSelectedElement:0");
        if (answers.Length > 1)
            Input("LeftAlt+O");
        return EditGenerator.Instance.bundle.sheet;
    }

    [Fact]
    public void SaveAsksANameForANewSheetAndTheTitleMarksChanges()
    {
        Song();
        Open("song", "s Messi", "mine");
        Input("LeftAlt+N", "LeftAlt+S", "LeftAlt+E");
        Assert.Equal((true, "song - mine *"), (new MusicSheet().Load("song", "mine"), Text("EditorTitle")));
        Input("LeftAlt+S");
        Assert.Equal("song - mine", Text("EditorTitle"));
    }

    [Fact]
    public void CutterCutsUpToOneStepBeforeEndMovesLaterNotesAndSkipsMissingSheets()
    {
        Song();
        Sheet("s Neymar", N(0, 999), N(1, 1000), N(2, 1874), N(3, 1875), N(0, 2500, 2600));
        foreach (var (name, value) in new[] { ("FOLDER", "song"), ("FILE", "s"), ("START", "1000"), ("END", "2000") })
            Environment.SetEnvironmentVariable("CUTTER_" + name, value);
        Load("Cutter");
        MusicSheet sheet = new MusicSheet();
        sheet.Load("song", "s Neymar");
        Assert.Equal(new[] { 999d, 875, 1500 }, sheet.notes.Select(n => n.headMilliSec));
        sheet.Load("song", "s Messi");
        Assert.Equal(new[] { 250d, 500, 1000 }, sheet.notes.Select(n => n.headMilliSec));
        Assert.Contains("s Mbappe", Text("SystemMessage"));
    }

    [Fact]
    public void NewSongInfoRefusesEmptyFieldsAndZeroBpmElseSavesAtOnce()
    {
        Song(true, 24);
        Open("song");
        Input("Tab", "LeftShift+Tab", "Tab");
        Assert.Equal(("기본 정보 입력: song", false, "Artist"), (Text("InfoWindow"), Shows("InfoCancel"), EventSystem.current.currentSelectedGameObject.name));

        Field("Title").text = Field("Artist").text = "가";
        Find<TMP_Dropdown>("Meter").value = 1;
        foreach (var (field, value, message) in new[] { ("Title", "", "제목을"), ("Artist", "", "가수를"), ("Bpm", "", "BPM을"), ("Version", "", "버전을"), ("Bpm", "0", "0이하") })
        {
            string old = Field(field).text;
            Field(field).text = value;
            Input("Return");
            Assert.Contains(message, Text("PopupMessage"));
            Input("Popup.OnSelect:0");
            Field(field).text = old;
        }
        Field("Bpm").text = "150";
        Input("Return");
        Assert.Equal((false, 150, "0.0", 2, BEAT_METER.BEAT3), (Shows("InfoPanel") || Shows("PopupPanel"), Info.bpm, Info.version, Info.time, Info.beatMeter));
    }

    [Fact]
    public void ChangingInfoAsksFirstAndOnlyChangeAppliesIt()
    {
        Song();
        MusicSheet sheet = Open("song", "s Messi");
        Input("LeftAlt+Q");
        Field("Title").text = "새";
        Input("Return");
        Assert.Equal(("변경", "취소"), (Text("PopupYes"), Text("PopupNo")));
        Input("RightArrow", "Return");
        Assert.Equal((false, "t", 4), (Shows("InfoPanel"), Info.title, sheet.notes.Length));
        Input("LeftAlt+Q");
        Field("Title").text = "새";
        Input("Return", "Return");
        Assert.Equal(("새", 0, "song - 새 시트"), (Info.title, sheet.notes.Length, Text("EditorTitle")));
    }

    [Fact]
    public void MenuRunsCommandsExceptWhileMusicPlaysOrAWindowShows()
    {
        Song();
        MusicSheet sheet = Open("song", "s Messi.txt", "copy", "/elsewhere/song");
        Input("Slider.OnPlayButton", "LeftAlt+E");
        Assert.True(Shows("TopBlind"));
        Input("Slider.OnStopButton");
        Popup.Instance.Show("창");
        Input("LeftAlt+E");
        Assert.Equal((4, false, "song - s Messi"), (sheet.notes.Length, Shows("TopBlind"), Text("EditorTitle")));

        Input("Popup.OnSelect:0", "LeftAlt+E", "LeftAlt+LeftShift+S");
        Assert.Equal((true, 0, "song - copy"), (File.Exists(PathOf("copy")), sheet.notes.Length, Text("EditorTitle")));
        Input("LeftAlt+W");
        Assert.Equal("song - 새 시트", Text("EditorTitle"));
    }

    [Fact]
    public void PlayPausesStopRewindsAndDragOrScrollMovesMusicAndNotes()
    {
        Song();
        Open("song", "s Messi");
        Slider slider = Find<Slider>("Slider");
        Text time = Find<Text>("Time"), play = Find<Text>("PlayButton");
        Input("Slider.OnPlayButton", "wait", "wait");
        Assert.Equal(("Pause", "00:00:200", false, 0.067f), (play.text, time.text, slider.interactable, MathF.Round(slider.value, 3)));
        Input("Slider.OnPlayButton", "wait", "Slider.OnStopButton");
        Assert.Equal(("Play", "00:00:000", true, 0f), (play.text, time.text, slider.interactable, slider.value));

        Input("Slider.OnDrag:Left");
        Assert.Equal((1500d, -750f), (Music.Instance.currentMilliSec, Host.Find("Notes").transform.localPosition.y));
        Input("Slider.ScollSlider:true");
        Assert.Equal("00:02:000", time.text);
    }

    [Fact]
    public void NotesArePlacedRemovedByRightClickAndHitAsMusicPasses()
    {
        Song();
        MusicSheet sheet = Open("song", "s Messi");
        EditNote[] notes = Notes;
        Assert.Equal((4, true, -150f, 125f), (notes.Length, notes[2] is EditLongNote, notes[0].transform.localPosition.x, notes[0].transform.localPosition.y));

        PointerEventData right = new PointerEventData(null) { button = PointerEventData.InputButton.Right };
        notes[0].OnPointerEnter(right);
        Assert.Equal(Color.yellow, notes[0].noteImage.color);
        notes[0].OnPointerExit(right);
        notes[0].OnPointerClick(right);
        Host.Idle();
        Assert.Equal((Color.white, 3, 3, "song - s Messi *"), (notes[0].noteImage.color, sheet.notes.Length, Notes.Length, Text("EditorTitle")));

        EditNote.isShowPoint = true;
        Input("Slider.OnPlayButton", "wait", "wait", "wait", "wait", "wait", "wait", "wait");
        EditNote.isShowPoint = false;
        Assert.Equal((true, false), (notes[1].isHit, notes[2].isHit));
        Assert.Single(Host.Objects, o => o.name == "NoteHitPoint(Clone)");
    }
}
