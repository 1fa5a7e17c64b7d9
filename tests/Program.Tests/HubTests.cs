/*
 * Drives the Hub scene through simulated key input and checks the closet option buttons, the
 * hit-sound and skin selectors, and saving. It reads UI components found by name and the audio
 * lines that the World base captures in its console. Each test loads the scene, sends a sequence
 * of key names through Input, and then compares texts, enabled flags and the ordered list of
 * sounds played. BundlePackage.closet is the shared state: items are bought into it before
 * loading, and the assertions read it back.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    public class HubTests : World
    {
        /// <summary>
        /// Collects every name printed after "[audio] " in the captured console, in play order, so
        /// assertions compare the whole sound sequence; a sound played twice appears twice.
        /// </summary>
        private string[] Sounds() => Regex.Matches(console.ToString(), @"\[audio\] (\S+)").Select(match => match.Groups[1].Value).ToArray();
        private static bool Shown(string name) => Host.Find(name).activeSelf;

        [Fact]
        public void OptionButtonsChangeTheirTextAndArrowsAndStopAtTheEndsWithoutSound()
        {
            Load("Hub");
            // Down focuses the pattern button. Three Rights try to step past its last value, and
            // the two expected sounds show that the third press met the end silently.
            Input("Down", "Right", "Right", "Right");

            Assert.Equal("랜덤", Find<TMP_Text>("PatternText").text);
            Assert.True(Find<Image>("PatternLeft").enabled);
            Assert.False(Find<Image>("PatternRight").enabled);
            Assert.Equal(new[] { "se_SlideMove", "se_SlideMove" }, Sounds());
        }

        [Fact]
        public void ALockedButtonPlaysTheLockedSoundAndTheCharacterButtonUpdatesThePreview()
        {
            Load("Hub");
            // Sets the mode button's locked field through the scene helper, so pressing it plays
            // se_Locked and leaves the mode text unchanged.
            Scenes_Set("Mode", "locked", true);
            Input("Right", "Down", "Down", "Down", "Down", "Left");

            Assert.Equal("일반", Find<TMP_Text>("ModeText").text);
            Assert.Equal("가리기", Find<TMP_Text>("CharacterText").text);
            Assert.False(Find<Image>("Character").enabled);
            Assert.Equal(new[] { "se_Locked", "se_SlideMove" }, Sounds());
        }

        private static void Scenes_Set(string name, string field, object value) => Example.Scenes.Set(Find<UIButton>(name), field, value);

        [Fact]
        public void TheHitSelectorLocksWhatIsNotOwnedMovesToRandomAtTheLeftAndScrollsTheRowToTheRightEnd()
        {
            Load("Hub");
            // KICK shows its lock overlay before any input because it is not owned, while SNARE
            // shows none.
            Assert.True(Shown("Hit_KICKLocked"));
            Assert.False(Shown("Hit_SNARELocked"));
            // Two Lefts reach RANDOM at the left end. That hides the left arrow, and the second
            // Left is blocked.
            Input("Down", "Down", "Down", "Down", "Down", "Left", "Left");
            Assert.True(Shown("Hit_RANDOMSelected"));
            Assert.False(Find<Image>("HitLeft").enabled);

            // Six Rights walk from RANDOM to WOOD. The expected sounds below count one preview for
            // the first Left, none for the blocked second Left and one for each Right, seven in
            // all.
            Input(Enumerable.Repeat("Right", 6).ToArray());
            Assert.True(Shown("Hit_WOODSelected"));
            // Reaching the last item scrolls the row so that WOOD sits at or left of x = 250.
            Assert.True(Host.Find("Hit_WOOD").transform.position.x <= 250f);
            Assert.False(Find<Image>("HitRight").enabled);
            Assert.True(Find<Image>("HitLeft").enabled);
            Assert.Equal(new[] { "hit_SNARE", "hit_SNARE", "hit_KICK", "hit_CLAP", "hit_HIHAT", "hit_TAMBOURINE", "hit_WOOD" }, Sounds());
        }

        [Fact]
        public void ReturnEquipsAnOwnedHitSoundAndPlaysItAtMostOncePerHold()
        {
            // Buying KICK before the load makes the selector treat it as owned.
            BundlePackage.closet.BuyItem(SE_HIT.KICK);
            Load("Hub");
            // Two Returns with no wait between them form one hold and add only one KICK sound. On
            // the unowned CLAP, Return plays the preview again but does not equip it, so hitType
            // stays KICK.
            Input("Down", "Down", "Down", "Down", "Down", "Right", "wait", "Return", "Return", "wait", "Right", "wait", "Return");

            Assert.Equal(SE_HIT.KICK, BundlePackage.closet.hitType);
            Assert.True(Shown("Hit_KICKEquip"));
            Assert.False(Shown("Hit_CLAPEquip"));
            Assert.Equal(new[] { "hit_KICK", "hit_KICK", "hit_CLAP", "hit_CLAP" }, Sounds());
        }

        [Fact]
        public void TheSkinSelectorPreviewsAlternatesSlideSoundsAndEquipsOnlyWhatIsOwnedAndNotWorn()
        {
            BundlePackage.closet.BuyItem(SKIN_MEMBER.LILPA);
            Load("Hub");
            // Return on the worn starting skin plays se_Block, and Return on an unowned skin plays
            // se_Locked. Consecutive moves alternate between two slide clips. Four Lefts end on
            // RANDOM, and its Return equips it and voices the skin it resolved to.
            Input("Down", "Down", "Down", "Down", "Down", "Down", "Return", "Right", "Return", "Right", "Right", "Return", "Left", "Left", "Left", "Left", "Return");

            string[] sounds = Sounds();
            Assert.Equal(new[] { "se_Block", "se_SlideMove", "se_Locked", "se_SlideMove2", "se_SlideMove", "voice_LILPA" }, sounds.Take(6));
            Assert.Equal(SKIN_MEMBER.RANDOM, BundlePackage.closet.skinID);
            // RANDOM resolves only to an owned skin: the default or the one bought above.
            Assert.Contains(Closet.randomSkinID, new[] { SKIN_MEMBER.DEFAULT, SKIN_MEMBER.LILPA });
            Assert.Equal("voice_" + Closet.randomSkinID, sounds.Last());
            Assert.Equal("gear_" + Closet.randomSkinID, Find<Image>("Gear").sprite.name);
        }

        [Fact]
        public void EscapeSavesTheClosetAndTheNextRunShowsTheChoicesKept()
        {
            Load("Hub");
            // Down and Right move the pattern to its next value. Escape closes the closet window
            // and saves the change.
            Input("Down", "Right", "Escape");
            Assert.False(Shown("ClosetWindow"));

            // Restart drops in-memory state, so the next Load shows only what was saved.
            Restart();
            Load("Hub");
            Assert.Equal("미러", Find<TMP_Text>("PatternText").text);
        }

        [Fact]
        public void LoadReReadsTheSaveClampsTheModeAndSetsTheHitSound()
        {
            Load("Hub");
            Closet closet = BundlePackage.closet;
            closet.BuyItem(SE_HIT.CLAP, false);
            closet.EquipItem(SE_HIT.CLAP);
            // 7 is outside the GAMEMODE values. After Save and Load it comes back clamped to AUTO.
            closet.gameMode = (GAMEMODE)7;
            closet.Save();
            // Changing hitType after the save proves that Load overwrites memory with the saved
            // CLAP.
            closet.hitType = SE_HIT.SNARE;

            closet.Load();
            // Playing after Load shows that DirectWav was switched to the loaded hit sound.
            DirectWav.Instance.Play();
            Assert.Equal(SE_HIT.CLAP, closet.hitType);
            Assert.Equal(GAMEMODE.AUTO, closet.gameMode);
            Assert.Equal("hit_CLAP", Sounds().Last());
        }
    }
}
