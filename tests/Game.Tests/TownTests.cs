/*
 * Tests the town's hero house: level-up cost, gold spending, hero levels, party DPS labels and the
 * saved result. Save builds a save file from gold and hero levels, and OpenHero signs in with it,
 * enters the town and opens one hero's level-up popup by dungeon type and order. Each test then
 * taps yes or back and checks the labels, the DataManager and, where it matters, the save on disk.
 */
using System.IO;
using System.Linq;
using LitJson;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Game scene, the hero house and hero level-up.
    /// </summary>
    [Collection("Game")]
    public class TownTests
    {
        /// <summary>A save file with this much gold and these hero levels (30: five per dungeon type, the rest level 1).</summary>
        internal static string Save(long gold, params int[] heroLevels)
        {
            // Heroes with no level given default to 1; e.g. Save(1000, 1, 2) gives hero 0 level 1,
            // hero 1 level 2 and the other 28 level 1.
            string heroes = string.Join(",", Enumerable.Range(0, 30).Select(i => "{\"nLevel\":" + (i < heroLevels.Length ? heroLevels[i] : 1) + "}"));
            return "{\"mTutorialCompleteFlag\":true,\"sGold\":" + gold + ",\"vHeroList\":[" + heroes + "]}";
        }

        /// <summary>Signs in with the save, enters the town and opens a hero's level-up (dungeon type, order 0-4).</summary>
        private static string OpenHero(string save, int type, int order)
        {
            string data = Harness.Start(Harness.Server(), save);
            Harness.EnterGame();
            // Picks the dungeon tab and then a hero within it; e.g. type 0 order 1 opens the
            // second hero, the one Save's second level sets.
            Harness.Run("tap GameManager ClickHeroHouse", "tap TownCommonPopup ClickDungeon " + type, "tap TownCommonPopup ClickHero " + order, "wait 0.5");
            return data;
        }

        [Fact]
        public void LevelUpWithEnoughGoldSpendsItAndRaisesTheHero()
        {
            // A level 2 archer: 20 attack a level; the next level costs 200 + 2 x 100.
            string data = OpenHero(Save(1000, 1, 2), 0, 1);
            string screen = Harness.Run("show");
            Assert.Contains("CommentLabel: Archer", screen);
            Assert.Contains("AttackBeforeLabel: 40", screen);
            Assert.Contains("AttackAfterLabel: 60", screen);
            Assert.Contains("GoldCountLabel: 400", screen);

            screen = Harness.Run("tap HeroLevelUpPopup ClickYesButton", "show");
            Assert.Null(Harness.Popup<HeroLevelUpPopup>());
            Assert.Contains("HeroLabels1: Archer Lv.3", screen);
            // With every other hero at level 1, dungeon 1 starts at 470 with this level 2 archer;
            // one more level adds its 20 to give 490.
            Assert.Contains("PartyDPSLabel: DPS 490", screen);
            Assert.Contains("DPSChangeLabel: Dungeon 1 DPS 470 -> 490", screen);

            Harness.Run("wait 10");
            JsonData saved = JsonMapper.ToObject(File.ReadAllText(Path.Combine(data, "SaveData.json")));
            // Read only after a ten-second wait, so the checked values are the ones on disk: 1000
            // - 400 = 600 gold and level 3.
            Assert.Equal(600, (int)saved["sGold"]);
            Assert.Equal(3, (int)saved["vHeroList"][1]["nLevel"]);
        }

        [Fact]
        public void LevelUpShowsAPartyDPSPastTheIntRange()
        {
            // A level 50,000,000 mage gives the first dungeon 2,500,000,400 DPS.
            OpenHero(Save(1000, 1, 1, 1, 1, 50000000), 0, 0);
            string screen = Harness.Run("tap HeroLevelUpPopup ClickYesButton", "show");
            // Both values are above int.MaxValue (2,147,483,647), so the DPS must be carried past
            // int; leveling hero 0 from 1 to 2 adds 10.
            Assert.Contains("DPSChangeLabel: Dungeon 1 DPS 2,500,000,400 -> 2,500,000,410", screen);
        }

        [Fact]
        public void LevelUpWithTooLittleGoldSpendsNothing()
        {
            // A level 1 archer's next level costs 200 + 1 x 100 = 300, so 299 gold is one short.
            OpenHero(Save(299), 0, 1);
            string screen = Harness.Run("tap HeroLevelUpPopup ClickYesButton", "show");
            Assert.Contains("ToastLabel: Not enough gold.", screen);
            Assert.NotNull(Harness.Popup<HeroLevelUpPopup>());
            // A failed level-up changes neither gold nor the hero's level, and the popup stays
            // open.
            Assert.Equal(299, DataManager.instance.sGold.Value);
            Assert.Equal(1, DataManager.instance.vHeroList[1].nLevel);
        }

        /// <summary>The prefab wires each popup's CloseButton, which back presses.</summary>
        [Fact]
        public void BackClosesTheHeroLevelUpAndTheLegendForge()
        {
            // Back closes only the top popup, so the hero house underneath stays open; gold does
            // not matter since nothing is bought.
            OpenHero(Save(0), 0, 1);
            Harness.Run("back", "wait 0.1");
            Assert.Null(Harness.Popup<HeroLevelUpPopup>());
            Assert.NotNull(Harness.Popup<TownCommonPopup>());
            Harness.Run("tap GameManager ClickLegendForge", "wait 0.5", "back", "wait 0.1");
            Assert.Null(Harness.Popup<LegendForgePopup>());
        }

        [Fact]
        public void WorldHeroRaisesTheFirstDungeonsParty()
        {
            // Type 5 order 4 is the last hero of the last group; with every hero at level 1,
            // dungeon 1 starts at 450.
            OpenHero(Save(5000), 5, 4);
            string screen = Harness.Run("show");
            Assert.Contains("CommentLabel: Grand Wizard", screen);
            screen = Harness.Run("tap HeroLevelUpPopup ClickYesButton", "show");
            Assert.Contains("HeroLabels4: Grand Wizard Lv.2", screen);
            Assert.Contains("DPSChangeLabel: Dungeon 1 DPS 450 -> 550", screen);
            // The stored dungeon DPS must match the label, not only the text shown.
            Assert.Equal(550, DataManager.instance.mDungeonObjectList[HDDefine.DungeonType.NormalDungeon1].mLongDPS);
            // This level cost 1500 gold: 5000 - 1500 = 3500.
            Assert.Equal(3500, DataManager.instance.sGold.Value);
        }
    }
}
