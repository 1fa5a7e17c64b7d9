/*
 * Opens the option window in each scene type and checks its menus and its display, video, key
 * binding, speed and data-deletion screens. Results are read from key input, named UI components
 * and the Screen, Setting and User singletons. The constructor clears the private static flag that
 * marks the window as open, so state left by an earlier test cannot block opening. From builds the
 * option host for a scene and settles it before input, and Open does the same for Main with Escape
 * pressed first. A chosen command ends up in the Pause label, which the assertions read after the
 * close animation.
 */
using System;
using System.Linq;
using System.Reflection;
using CustomAttribute;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    public class OptionTests : World
    {
        public OptionTests()
        {
            typeof(Option).GetField("isOpenOption", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }

        private static void From(Option.SCENE type, params string[] inputs)
        {
            Scenes.OptionHost(type);
            Example.Program.Settle();
            Input(inputs);
        }

        private static void Open(params string[] inputs) => From(Option.SCENE.Main, new[] { "Escape", "wait" }.Concat(inputs).ToArray());
        private static string Text(params string[] names) => string.Join(",", names.Select(name => Find<TMP_Text>(name).text));
        /// <summary>
        /// Joins the four lane key labels, Key0Text to Key3Text, with commas.
        /// </summary>
        private static string Keys() => Text(Enumerable.Range(0, 4).Select(i => $"Key{i}Text").ToArray());
        /// <summary>
        /// Names of the parent's direct children that are active, in hierarchy order.
        /// </summary>
        private static string Active(string parent) => string.Join(",", Host.Find(parent).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        /// <summary>
        /// Counts the console lines that exactly equal the given sound's audio line.
        /// </summary>
        private int Sounds(string se) => console.ToString().Split('\n').Count(line => line == "[audio] se_" + se);

        [Fact]
        public void EscapeOpensTheOptionsAndTheChosenCommandComesBackAfterTheCloseAnimation()
        {
            // An inactive panel on a separate Popup lets the test check that Popup.Instance still
            // points to it after the option window closes.
            GameObject panel = new GameObject();
            panel.SetActive(false);
            Popup popup = Scenes.Add<Popup>(new GameObject(), ("panel", panel));
            Open();
            Assert.Equal("옵션", Text("Pause"));
            Assert.Equal(1, Sounds("OpenOption"));
            Assert.Equal("화면,게임,키 설정,시스템,싱크 조절,타이틀로,게임 종료", Active("OptionMenu"));

            // Five Downs reach the title command. Its result appears only after Idle lets the
            // close animation finish and the window is gone.
            Input("Down", "Down", "Down", "Down", "Down", "Return");
            Host.Idle();
            Assert.Null(Host.Find("Option"));
            Assert.Equal("goTitle", Text("Pause"));
            Assert.Same(popup, Popup.Instance);
        }

        [Fact]
        public void DisplayResolutionAndRefreshRateStepWithTheArrowsAndSetTheScreen()
        {
            // Right changes the display to windowed, the resolution to 1600x900 and the refresh
            // rate to 165 Hz. Each change plays one slide sound.
            Open("Return", "wait", "Right", "Down", "Right", "Down", "Right");
            Assert.Equal("윈도우,1600x900,165 hz", Text("DisplayText", "ResolutionText", "RefreshRateText"));
            Assert.Equal((false, 1600, 165), (Screen.fullScreen, Screen.width, Application.targetFrameRate));
            Assert.Equal(3, Sounds("SlideMove"));
        }

        [Fact]
        public void VideoAndGearPositionStepAndTheGearWindowFollows()
        {
            // Brightness 4 matches the back overlay alpha of 0.6 asserted below.
            Setting.Instance.VideoBrightness = 4;
            Open("Down", "Return", "wait");
            Assert.Equal("영상", Text("VideoText"));
            Assert.Equal((true, false), (Find<RawImage>("VideoImage").enabled, Find<Image>("Thumbnail").enabled));
            Assert.Equal(0.6f, Find<Image>("BackBrightness").color.a, 3);

            // Left on video switches to the thumbnail image. Two Rights on gear position set it to
            // the right side, which mirrors the gear panel and moves the preview by the offset.
            Input("Left", "Down", "Right", "Right");
            Assert.Equal("이미지,우측", Text("VideoText", "GearPositionText"));
            Assert.Equal((false, true), (Find<RawImage>("VideoImage").enabled, Find<Image>("Thumbnail").enabled));
            Assert.Equal(-1f, Host.Find("GearPanel").transform.localScale.x);
            Assert.Equal(Setting.GEAR_POSITION_OFFSET, Host.Find("GearPreview").transform.localPosition.x);
        }

        [Fact]
        public void ChoosingAKeyBindsTheNextKeyAndItsPanelFitsTheText()
        {
            Open("Down", "Down", "Return", "wait");
            Assert.Equal("D,F,J,K", Keys());

            // Return waits for the next key. Space becomes lane 0, and the key panel is resized to
            // 75 to fit the label.
            Input("Return", "Space", "wait");
            Assert.Equal("Space,F,J,K", Keys());
            Assert.Equal((75f, 75f), (Find<RectTransform>("Key0").sizeDelta.x, Find<RectTransform>("Key0Text").sizeDelta.x));
        }

        [Fact]
        public void SpeedShowsAndDimsAndDeleteDataDeletesTheStorySaveOnlyOnYes()
        {
            User.Instance.UserSpeed = 2.5f;
            // Seeds an encrypted story save at level 3, which the deletion must clear.
            PlayerPrefs.SetString(Paths.KEY_SAVE_STORY, CryptManager.Encrypt("{\"storyLevel\":3}"));
            From(Option.SCENE.Game, "Escape", "wait");
            Assert.Equal("2.5", Text("SpeedText"));
            // Switching speed off dims it to 0.6 opacity.
            Find<OptionSpeed>("OptionSpeed").OnSwitchActive(false);
            Assert.Equal(0.6f, Find<CanvasGroup>("OptionSpeed").alpha);

            Input("Down", "Down", "Down", "Down", "Return", "wait", "Return");
            Assert.Equal("<경고>\n데이터 파일을 삭제할까요?", Text("PopupMessage"));
            // Right then Return answers no and keeps level 3. The next sequence answers yes,
            // resets the level to 0 and closes the popup.
            Input("Right", "Return");
            Assert.Equal(3, BundlePackage.storyBundle.value.storyLevel);

            Input("wait", "Return", "wait", "Return");
            Assert.Equal(0, BundlePackage.storyBundle.value.storyLevel);
            Assert.False(Host.Find("PopupPanel").activeSelf);
        }

        [Fact]
        public void EachSceneHasItsMenuAndOnlyGameShowsSpeedAndOpensOnLostFocusUnlessLocked()
        {
            From(Option.SCENE.Game);
            // While the handler is locked, losing focus does not open the window.
            OptionHandler.SwitchLock(true);
            Host.isFocused = false;
            Input("wait");
            Assert.Null(Host.Find("Option"));

            OptionHandler.SwitchLock(false);
            Input("wait");
            Host.isFocused = true;
            Assert.Equal("계속하기,게임,키 설정,화면,시스템,타이틀로", Active("OptionMenu"));
            Assert.True(Host.Find("OptionSpeed").activeSelf);
            // Show refuses while a window is already open and succeeds once that window has
            // closed.
            Assert.False(Option.Show(Option.SCENE.Editor, null));

            Input("wait", "Escape");
            Host.Idle();
            Assert.Equal("continue", Text("Pause"));
            Assert.True(Option.Show(Option.SCENE.Editor, null));
            Assert.Equal("화면,키 설정,게임 종료", Active("OptionMenu"));
            Assert.False(Host.Find("OptionSpeed").activeSelf);
        }

        [Fact]
        public void ATakenKeySwapsLanesAndWhileWaitingReturnDoesNotCountAndEscapeKeepsTheKeyAndTheWindow()
        {
            // Binding J to lane 0 swaps it with lane 2, which held J. A Return pressed while
            // waiting is not bound, and Escape ends only the waiting state, so the key window
            // stays open.
            Open("Down", "Down", "Return", "wait", "Return", "J", "wait", "Return", "Return", "Escape", "wait");
            Assert.Equal("J,F,D,K", Keys());
            Assert.True(Host.Find("KeyWindow").activeSelf);

            Input("Escape");
            Assert.False(Host.Find("KeyWindow").activeSelf);
            Assert.NotNull(Host.Find("Option"));
        }

        [Fact]
        public void AtTheirEndsTheSettingsStayWithNoSound()
        {
            // Presses that push a setting past its end leave the value unchanged and play nothing.
            // Only the five presses that changed a value produce a slide sound.
            Open("Return", "wait", "Left", "Down", "Left", "Down", "Right", "Right", "Right", "Right", "Right",
                "Escape", "wait", "Down", "Return", "wait", "Right", "Right", "Down", "Left");
            Assert.Equal("전체 화면,1920x1080,240 hz,가리기,좌측", Text("DisplayText", "ResolutionText", "RefreshRateText", "VideoText", "GearPositionText"));
            Assert.Equal(5, Sounds("SlideMove"));
        }
    }
}
