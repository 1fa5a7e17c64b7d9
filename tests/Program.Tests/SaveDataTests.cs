/*
 * Checks closet persistence and rules. ClosetBundle saves encrypted into PlayerPrefs, reloads, and
 * migrates an older save file. Closet options, items and cards keep to their bounds and ownership
 * rules. NewBundle makes a fresh ScriptableObject bound to the closet key and file name, so each
 * call loads again from storage.
 */
using System.IO;
using CustomAttribute;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class SaveDataTests : World
    {
        private static ClosetBundle NewBundle()
        {
            ClosetBundle bundle = ScriptableObject.CreateInstance<ClosetBundle>();
            bundle.Init(Paths.KEY_SAVE_CLOSET, "Closet.wak");
            return bundle;
        }

        [Fact]
        public void ClosetBundleSavesEncryptedAndANewBundleLoadsTheSameValues()
        {
            Closet closet = NewBundle().value;
            closet.ChangeOption(CLOSET_OPTION.MODE, false);
            closet.BuyItem(SKIN_MEMBER.LILPA);

            // The saved string lacks a field name in plain text, which shows it is stored
            // encrypted.
            Assert.DoesNotContain("lordetraItemList", PlayerPrefs.GetString(Paths.KEY_SAVE_CLOSET));
            Closet loaded = NewBundle().value;
            Assert.Equal(GAMEMODE.PLUS, loaded.gameMode);
            Assert.True(loaded.IsHaveItem(SKIN_MEMBER.LILPA));
        }

        [Fact]
        public void AnOldSaveFileIsMovedIntoPlayerPrefsAndDeletedAndARemovedSkinIsPaidBack()
        {
            // Writes an encrypted old-format file holding a mirror pattern and a removed skin
            // item. Loading moves it into PlayerPrefs, deletes the file, drops the item and
            // records 2000 as payback.
            Closet old = new Closet { pattern = PATTERN.MIRROR };
            old.lordetraItemList.Add("skin_ELREVEL");
            string file = Path.Combine(Application.dataPath, Paths.FOLDER_SAVE_DATA, "Closet.wak");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, CryptManager.Encrypt(JsonUtility.ToJson(old)));

            Closet closet = NewBundle().value;

            Assert.False(File.Exists(file));
            Assert.Equal(PATTERN.MIRROR, closet.pattern);
            Assert.Empty(closet.lordetraItemList);
            Assert.Equal(2000, Archivement.payback);
            // A second fresh bundle shows the drop was saved, not just applied in memory.
            Assert.Empty(NewBundle().value.lordetraItemList);
        }

        [Theory]
        [InlineData(CLOSET_OPTION.MODE, "일반", "오토")]
        [InlineData(CLOSET_OPTION.PATTERN, "OFF", "랜덤")]
        [InlineData(CLOSET_OPTION.RATE, "미출력", "출력")]
        [InlineData(CLOSET_OPTION.CIRCLE_NOTE, "OFF", "ON")]
        [InlineData(CLOSET_OPTION.CHARACTER, "가리기", "보이기")]
        public void ChangeOptionStopsAtBothEnds(CLOSET_OPTION type, string leftEnd, string rightEnd)
        {
            Closet closet = new Closet();
            // Steps left until refused, since ChangeOption returns false once it cannot move.
            while (closet.ChangeOption(type, true)) { }
            Assert.Equal(leftEnd, closet.GetClosetContent(type, out bool left, out bool right));
            Assert.False(left);
            Assert.True(right);

            // From the left end the first step right must succeed; then it steps until the right
            // end.
            Assert.True(closet.ChangeOption(type, false));
            while (closet.ChangeOption(type, false)) { }
            Assert.Equal(rightEnd, closet.GetClosetContent(type, out left, out right));
            Assert.True(left);
            Assert.False(right);
        }

        [Fact]
        public void ItemsAreEquippedOnlyWhenOwnedAndNotAlreadyWornAndChangeItemClampsAtRandomAndTheLast()
        {
            Closet closet = new Closet();
            // Neither an unowned KICK nor the worn SNARE can be equipped.
            Assert.False(closet.EquipItem(SE_HIT.KICK));
            Assert.False(closet.EquipItem(SE_HIT.SNARE));
            closet.BuyItem(SE_HIT.KICK, false);
            Assert.True(closet.EquipItem(SE_HIT.KICK));
            // RANDOM is equipped with no purchase.
            Assert.True(closet.EquipItem(SE_HIT.RANDOM));

            // ChangeItem does not move left of RANDOM or right of the last item. For skins, a left
            // step from DEFAULT reaches RANDOM.
            Assert.Equal(SE_HIT.RANDOM, closet.ChangeItem(SE_HIT.RANDOM, true));
            Assert.Equal(SE_HIT.WOOD, closet.ChangeItem(SE_HIT.WOOD, false));
            Assert.Equal(SKIN_MEMBER.RANDOM, closet.ChangeItem(SKIN_MEMBER.DEFAULT, true));
            Assert.Equal(SKIN_MEMBER.WAKGOOD, closet.ChangeItem(SKIN_MEMBER.WAKGOOD, false));
        }

        [Fact]
        public void CardsAreEquippedAndUnequippedByIdAndCountOnlyInAppliedModes()
        {
            Closet closet = new Closet();
            Card card = new Card { name = "아이네", id = CARD.INE, level = 2, maxLevel = 2 };
            closet.EquipCard(card);
            Assert.True(closet.IsEquipCard(card));
            Assert.True(closet.GetHaveCard(CARD.INE).isMaxLevel);
            Assert.False(closet.IsEquipMode(MODE.Messi));
            // SwitchApplyMode takes the mode as an int.
            closet.SwitchApplyMode((int)MODE.Messi);
            Assert.True(closet.IsEquipMode(MODE.Messi));

            // The unequip is matched by id alone, so a card carrying only the id removes it.
            closet.UnEquipCard(new Card { id = CARD.INE });
            Assert.False(closet.IsEquipCard(card));
            Assert.Null(closet.GetHaveCard(CARD.INE));
        }
    }
}
