/*
 * Exercises the Main scene's random-level range window, sort window, option commands, record rank
 * display and mode toggle. It also covers the music bundle's BPM and hidden-song choice, and the
 * Loading scene's picture and tip rotation. Tests send input names, including "Name.OnSubmit" to
 * submit a named button and "wait" to let a step finish. Results are read from named UI
 * components, the active scene, PlayerPrefs, the Setting and closet singletons, and console lines
 * pulled out by Log. Restart between steps checks what survived only through saved data.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    public class MainPageTests : World
    {
        /// <summary>
        /// Returns the first capture group of every regex match in the console output, in order.
        /// </summary>
        private string[] Log(string pattern) => Regex.Matches(console.ToString(), pattern).Select(m => m.Groups[1].Value).ToArray();
        private static string Text(string name) => Find<TMP_Text>(name).text;

        [Fact]
        public void RandomRangeStaysIn1To20RefusesNarrowingAndIsSaved()
        {
            Load("Main");
            Input("RandomLevelButton.OnSubmit", "wait", "Left", "Down");
            Assert.Equal((true, false), (Find<Toggle>("Level15").isOn, Find<Toggle>("Level16").isOn));

            // The further moves try to narrow the range below its minimum width. Each refused step
            // shows a message and plays se_Locked, two refusals in all.
            Input(Enumerable.Repeat("Right", 6).Append("Up").Concat(Enumerable.Repeat("Right", 17)).ToArray());
            Assert.Contains("구간은 3이하로", Text("SystemMessage"));
            Input("Down", "Left");
            Assert.Contains("구간은 3아래로", Text("SystemMessage"));
            Assert.Equal(2, Log("(se_Locked)").Length);

            // Return confirms the range. After Restart the saved closet holds 17 to 20, the top of
            // the allowed 1 to 20 span.
            Input("Return");
            Restart();
            Assert.Equal((17, 20), (BundlePackage.closet.randomLevelMin, BundlePackage.closet.randomLevelMax));
        }

        [Fact]
        public void SortAppliesANewTypeAndOrderAndClosingRestoresThem()
        {
            Load("Main");
            Input("SortButton.OnSubmit", "wait");
            Assert.Equal("오름차순 (A to Z) 제목 가수 레벨", string.Join(" ", new[] { "SortOrder", "SortTitleText", "SortArtistText", "SortLevelText" }.Select(Text)));

            // LeftShift flips the order on the focused row, shown by the highlighted descending
            // label.
            Input("Down", "LeftShift");
            Assert.Contains(">내림차순 (Z to A)<", Text("SortOrder"));
            // Return applies artist order reversed. The loop then reopens the window three times
            // and closes it in three different ways, and the applied setting must stay unchanged
            // each time.
            Input("Return");
            Host.Idle();
            foreach (string close in new[] { "Up LeftShift Escape", "LeftShift LeftShift Return", "F4" })
            {
                Input(("SortButton.OnSubmit wait " + close).Split(' '));
                Host.Idle();
                Assert.False(Host.Find("Sort").activeSelf);
                Assert.Equal((SORTER.ArtistReverse, false), (Setting.Instance.SortType, Setting.Instance.SortOrder));
            }
            // One apply line is logged per opening. It reads True only for the first opening,
            // where Return applied; each of the three later closes logs False.
            Assert.Equal(new[] { "True", "False", "False", "False" }, Log(@"적용 (\w+)"));
        }

        [Fact]
        public void OptionCommandsQuitAskForTimmingAndGoToTitle()
        {
            Load("Main");
            // Calls the handler that receives the option window's chosen command.
            void Command(string command) => Find<MusicSelectRoot>("MusicSelect").OnCloseOption(command);
            string Scene() => SceneManager.GetActiveScene().name;
            AudioManager.Instance.SwitchMute(true);
            Find<MusicSelectRoot>("MusicSelect").OnEndFadeIn();
            AudioManager.Instance.PlaySe(AudioManager.SE.Block);
            Assert.Single(Log("(se_Block)"));
            Command("exitGame");
            Assert.True(Host.quitRequested);

            // The first timing prompt is declined with Right then Return, so the scene stays Main.
            // The second is accepted, and the Timming scene records Main as the scene to return
            // to.
            Command("timming");
            Assert.Equal("싱크 조절 룸으로 입장할까요?", Text("PopupMessage"));
            Input("wait", "Right", "Return");
            Assert.Equal("Main", Scene());
            Command("timming");
            Input("wait", "Return");
            Host.Idle();
            Assert.Equal(("Timming", "Main"), (Scene(), TimmingGuide.beforeScene));

            Load("Main");
            Command("goTitle");
            Host.Idle();
            Assert.Equal("Title", Scene());
        }

        [Fact]
        public void RankShowsItsSpriteOrEmptyAndModeToggleItsSprites()
        {
            Load("Main");
            Image rank = Find<Image>("Rank"), on = Find<Image>("ModeOn");
            // Applies a rank and full-combo flag, then returns the empty marker's state, the rank
            // image's state, its sprite name and the full-combo state as one string.
            string Shown((RANK value, bool full) set)
            {
                Find<MainRecordRank>("RecordRank").SetupRank(set.value, set.full);
                return $"{Find<Image>("RankEmpty").enabled} {rank.enabled} {rank.sprite.name} {Find<Image>("FullCombo").enabled}";
            }
            // Mark shows the rank_Kagae sprite, as Kagae does. None hides the rank image, shows
            // the empty marker and hides full combo even when the flag is true, and the sprite
            // keeps its previous value.
            Assert.Equal(new[] { "False True rank_S True", "False True rank_Kagae False", "False True rank_Kagae True", "True False rank_Kagae False" },
                new[] { (RANK.S, true), (RANK.Mark, false), (RANK.Kagae, false), (RANK.None, true) }.Select(Shown));

            // ChangeSprite puts plusOn on the image when its flag is true and normalOn otherwise.
            var sprites = new ResourceBundle.ModeSprite { plusOn = new Sprite(), normalOn = new Sprite() };
            Find<ModeToggle>("ModeToggle").ChangeSprite(sprites, true);
            Assert.Same(sprites.plusOn, on.sprite);
            Find<ModeToggle>("ModeToggle").ChangeSprite(sprites, false);
            Assert.Same(sprites.normalOn, on.sprite);
        }

        [Fact]
        public void BpmHalvesOver230AndHiddenSongsComeByChanceNotInStory()
        {
            MusicBundle.MusicPack Pack(int i)
            {
                // Writes the fixed bytes decoded from the base64 string to a{i}.wav in the test
                // data folder and pairs the file with video v{i}.
                string path = Path.Combine(data, $"a{i}.wav");
                File.WriteAllBytes(path, System.Convert.FromBase64String("UklGRigAAABXQVZFZm10IBAAAAABAAEAQB8AAIA+AAACABAAZGF0YQQAAAAAAAAA"));
                return new MusicBundle.MusicPack("v" + i, path);
            }
            PlayMusicBundle bundle = new PlayMusicBundle("song", "song", Pack(0), new MusicInfo { bpm = 231 }, new[] { Pack(1) }, null, null,
                new[] { new MusicSheet(new MusicSheet.SheetData()) });
            // BPM above 230 is halved, so 231 gives 115.5, while exactly 230 is kept.
            Assert.Equal(115.5f, new MainMusicBundle(bundle).bpm);
            bundle.info.bpm = 230;
            Assert.Equal(230, new MainMusicBundle(bundle).bpm);

            (int, string, string) Choose(int seed, bool story)
            {
                // Seeds UnityEngine.Random and runs UpdateMusic with the story flag set, then
                // clears the flag. It reports the hidden index, the video and the clip name that
                // were picked.
                User.Instance.isStoryMode = story;
                Random.InitState(seed);
                string clip = null;
                bundle.UpdateMusic(() => clip = bundle.audioClip.name);
                User.Instance.isStoryMode = false;
                return (bundle.hiddenIndex, bundle.videoUrl, clip);
            }
            // This check is skipped on the single calendar day the condition excludes.
            if (System.DateTime.Now.Month != 4 || System.DateTime.Now.Day != 1)
                Assert.Equal((-1, "v0", "a0"), Choose(0, false));
            // In story mode seed 9 still picks the main track and writes no achievement key.
            // Outside story mode the same seed picks hidden pack 0 and writes the key.
            Assert.Equal((-1, "v0", "a0"), Choose(9, true));
            Assert.False(PlayerPrefs.HasKey("ARCHIVEMENT_HideOnLordetra"));
            Assert.Equal((0, "v1", "a1"), Choose(9, false));
            Assert.True(PlayerPrefs.HasKey("ARCHIVEMENT_HideOnLordetra"));
        }

        [Fact]
        public void LoadingShowsEachPictureAndTipBeforeRepeating()
        {
            // A fixed seed makes the rotation order repeatable.
            Random.InitState(1);
            Load("Loading");
            Image front = Find<Image>("ImageFront"), back = Find<Image>("ImageBack");
            var shown = new[] { front.sprite.name, back.sprite.name, Text("TipFront"), Text("TipBack") }.ToList();
            // Over 130 frames, whenever the back image changes while the front takes the old back
            // sprite, the new back is recorded; tips are tracked the same way.
            for (int i = 0; i < 130; i++)
            {
                string sprite = back.sprite.name, tip = Text("TipBack");
                Host.Frame();
                if (back.sprite.name != sprite && front.sprite.name == sprite) shown.Add(back.sprite.name);
                if (Text("TipBack") != tip && Text("TipFront") == tip) shown.Add(Text("TipBack"));
            }
            // Eight entries in all, none repeated, show that nothing came back before every
            // picture and tip had been used.
            Assert.Equal((8, 8), (shown.Count, shown.Distinct().Count()));
        }
    }
}
