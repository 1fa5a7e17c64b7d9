using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class SettingTests : World
    {
        /// <summary>
        /// Nulls Setting's private static instance field by reflection, so the next
        /// Setting.Instance read cannot return the cached object.
        /// </summary>
        private static void Reload() => typeof(Setting).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);

        [Fact]
        public void SetKeySwapsAKeyAnotherLaneHasAndTheSwapLastsInPlayerPrefs()
        {
            Assert.Equal(KeyCode.D, Setting.Instance.GetKey(KEY.Key4, 0, true));
            Setting.Instance.SetKey(KEY.Key4, 0, KeyCode.J, true);

            Reload();
            Assert.Equal(KeyCode.J, Setting.Instance.GetKey(KEY.Key4, 0, true));
            // Lane 2 held J before, so it receives D: the binding is swapped rather than
            // duplicated.
            Assert.Equal(KeyCode.D, Setting.Instance.GetKey(KEY.Key4, 2, true));
            Assert.Equal(KeyCode.F, Setting.Instance.GetKey(KEY.Key4, 1, true));
        }

        [Fact]
        public void RefreshRateStepsFrom60To240AndStopsAtItsEnds()
        {
            // Each call returns true while it moved, so looping until false reaches that end.
            while (Setting.Instance.ChangeRefreshRate(true)) { }
            Assert.Equal(60, Setting.Instance.GetRefreshRate());
            Assert.Equal(60, Application.targetFrameRate);
            while (Setting.Instance.ChangeRefreshRate(false)) { }
            Assert.Equal(240, Setting.Instance.GetRefreshRate());
            Assert.False(Setting.Instance.ChangeRefreshRate(false));
        }

        [Fact]
        public void ResolutionAndDisplayModeStopAtTheirEndsAndSetTheScreen()
        {
            // The duplicate 1920x1080 entry checks that equal sizes are not separate steps: one
            // step down reaches 1280 and the next fails.
            Host.resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 }, new Resolution { width = 1920, height = 1080 } };
            Assert.Equal(1920, Setting.Instance.GetResolution().width);
            Assert.False(Setting.Instance.ChangeResolution(true));
            Assert.True(Setting.Instance.ChangeResolution(false));
            Assert.False(Setting.Instance.ChangeResolution(false));
            Assert.Equal(720, Screen.height);
            Assert.True(Screen.fullScreen);

            Assert.False(Setting.Instance.ChangeDisplayMode(true));
            Assert.True(Setting.Instance.ChangeDisplayMode(false));
            Assert.False(Screen.fullScreen);
            Assert.False(Setting.Instance.ChangeDisplayMode(false));
            // Both the window mode and 1280 width must survive the reload.
            Reload();
            Assert.Equal(DISPLAY_MODE.Window, Setting.Instance.DisplayMode);
            Assert.Equal(1280, Setting.Instance.GetResolution().width);
        }
    }
}
