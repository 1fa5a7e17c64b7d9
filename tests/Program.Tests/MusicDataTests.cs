/*
 * Checks sheet saving and loading, combo counting for long notes, mode switching and level lookup
 * in a play bundle, story text parsing, and the Korean names of categories. SheetOf builds sheets
 * in memory. The first test builds a SystemPopup from named children so that a failed load has a
 * message target. Long-note counts depend on the BPM set on the Music singleton.
 */
using System.IO;
using Example;
using TMPro;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class MusicDataTests : World
    {
        private static MusicSheet SheetOf(MODE mode, int level, params NoteData[] notes)
        {
            MusicSheet sheet = new MusicSheet(new MusicSheet.SheetData { mode = mode, level = level });
            sheet.notes = notes;
            return sheet;
        }

        [Fact]
        public void ASavedSheetLoadsIntoANewSheetWithTheSameNotesAndAMissingOneKeepsTheSheetAndShowsThePopup()
        {
            GameObject popup = Scenes.Make("SystemPopup");
            // The popup's panel becomes child 0 and its message label child 1, which the later
            // asserts read by index.
            Scenes.Add<SystemPopup>(popup, ("panel", Scenes.Make("Panel", popup.transform)), ("messageText", Scenes.Label("Message", popup.transform)));
            Directory.CreateDirectory(Path.GetDirectoryName(Paths.GetMusicFilePath("song", "x", "txt")));

            MusicSheet sheet = SheetOf(MODE.Neymar, 7, new NoteData { type = NOTE.Long, index = 2, headMilliSec = 100, tailMilliSec = 900 });
            sheet.ChangeFileName("hard");
            sheet.Maker = "lordetra";
            Assert.True(sheet.IsChange);
            // Saving into a folder that does not exist throws, and the sheet stays marked as
            // changed.
            Assert.ThrowsAny<IOException>(() => sheet.Save("missing"));
            Assert.True(sheet.IsChange);
            sheet.Save("song");
            Assert.False(sheet.IsChange);
            // The maker name does not appear as plain text in the saved file, yet it loads back
            // below.
            Assert.DoesNotContain("lordetra", File.ReadAllText(Paths.GetMusicFilePath("song", "hard", "txt")));

            MusicSheet loaded = new MusicSheet();
            Assert.True(loaded.Load("song", "hard"));
            Assert.Equal(("hard", "lordetra", MODE.Neymar, 7), (loaded.fileName, loaded.Maker, loaded.mode, loaded.level));
            Assert.True(loaded.notes[0] == sheet.notes[0]);

            // A failed load keeps the earlier file name and shows the popup with the load-failure
            // text.
            Assert.False(loaded.Load("song", "missing"));
            Assert.Equal("hard", loaded.fileName);
            Assert.Contains("시트 일기 실패", popup.transform.GetChild(1).GetComponent<TMP_Text>().text);
            Assert.True(popup.transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void ALongNoteCountsOneComboAndOneMorePerBeat()
        {
            GameObject music = Scenes.Make("Music");
            Scenes.Add<Music>(music, ("source", music.AddComponent<AudioSource>()));
            // At 120 BPM one beat is 500 ms, which sets the long-note step checked below.
            Music.Instance.SetupMusic(new EditMusicBundle("song", new MusicInfo { bpm = 120 }));

            Assert.Equal(1, new NoteData { type = NOTE.Single }.ComboCount());
            // A 1000 ms hold counts the head plus two beats, giving 3. One more millisecond starts
            // another beat, giving 4.
            Assert.Equal(3, new NoteData { type = NOTE.Long, headMilliSec = 0, tailMilliSec = 1000 }.ComboCount());
            Assert.Equal(4, new NoteData { type = NOTE.Long, headMilliSec = 0, tailMilliSec = 1001 }.ComboCount());
        }

        [Fact]
        public void APlayBundleChangesModeWithinItsSheetsAndFindsALevelInRange()
        {
            PlayMusicBundle bundle = new PlayMusicBundle("song", "song", new MusicBundle.MusicPack("v", "a"), new MusicInfo(), null, null, null,
                new[] { SheetOf(MODE.Messi, 3), SheetOf(MODE.Neymar, 12) });

            // Only Messi at level 3 and Neymar at level 12 have sheets. One direction fails, the
            // other moves to Neymar and can then go no further, and Ronaldo has no sheet at all.
            Assert.False(bundle.ChangeMode(true));
            Assert.True(bundle.ChangeMode(false));
            Assert.Equal(MODE.Neymar, bundle.mode);
            Assert.False(bundle.ChangeMode(false));
            Assert.False(bundle.ChangeMode(MODE.Ronaldo));
            Assert.True(bundle.ChangeMode(MODE.Messi));
            Assert.Equal(MODE.Messi, bundle.mode);

            // The range 10 to 12 contains level 12, while 4 to 11 contains neither 3 nor 12.
            Assert.True(bundle.ContainsLevel(10, 12));
            Assert.False(bundle.ContainsLevel(4, 11));
        }

        [Fact]
        public void AStoryIsSplitIntoRowsByTheStateThatStartsThem()
        {
            // The first line is the title, and each later row puts its state in the first column.
            // An empty state continues the previous one, @ becomes a newline, and R sets the right
            // side while a blank side reads as left.
            Story story = new Story("제목\nIntro,아이네,안녕@하세요,L,a,b,bg,v\n,징버거,반가워,R,c,d,bg,v\nClear,릴파,끝,,e,f,bg,v\n");

            Assert.Empty(story.storyRows[STORY_STATE.None]);
            Assert.Equal(2, story.storyRows[STORY_STATE.Intro].Length);
            Assert.Equal("안녕\n하세요", story.storyRows[STORY_STATE.Intro][0].talk);
            Assert.False(story.storyRows[STORY_STATE.Intro][1].isLeft);
            Assert.True(story.storyRows[STORY_STATE.Clear][0].isLeft);
        }

        [Fact]
        public void MembersAreNamedInKoreanAndTheHiddenOnesSaySo()
        {
            Assert.Equal("아이네", STORY_CATEGORY.INE.ToKorea());
            Assert.Equal("등장하지 않음", STORY_CATEGORY.DontShow.ToKorea());
            Assert.Equal("쇼츠", MUSIC_CATEGORY.SHORTS.ToKorea());
            Assert.Equal("알 수 없음", MUSIC_CATEGORY.None.ToKorea());
        }
    }
}
