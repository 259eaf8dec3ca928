using System.IO;
using System.Linq;
using LitJson;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Issue 4: the Game scene, the hero house and hero level-up.
    /// </summary>
    [Collection("Game")]
    public class TownTests
    {
        /// <summary>A save file with this much gold and these hero levels (30: five per dungeon type, the rest level 1).</summary>
        internal static string Save(long gold, params int[] heroLevels)
        {
            string heroes = string.Join(",", Enumerable.Range(0, 30).Select(i => "{\"nLevel\":" + (i < heroLevels.Length ? heroLevels[i] : 1) + "}"));
            return "{\"mTutorialCompleteFlag\":true,\"sGold\":" + gold + ",\"vHeroList\":[" + heroes + "]}";
        }

        /// <summary>Signs in with the save, enters the town and opens a hero's level-up (dungeon type, order 0-4).</summary>
        private static string OpenHero(string save, int type, int order)
        {
            string data = Harness.Start(Harness.Server(), save);
            Harness.EnterGame();
            Harness.Run("tap GameManager ClickHeroHouse", "tap TownCommonPopup ClickDungeon " + type, "tap TownCommonPopup ClickHero " + order, "wait 0.5");
            return data;
        }

        [Fact]
        public void LevelUpWithEnoughGoldSpendsItAndRaisesTheHero()
        {
            string data = OpenHero(Save(1000), 0, 1);
            string screen = Harness.Run("show");
            Assert.Contains("CommentLabel: Archer", screen);
            Assert.Contains("AttackBeforeLabel: 20", screen);
            Assert.Contains("AttackAfterLabel: 40", screen);
            Assert.Contains("GoldCountLabel: 300", screen);

            screen = Harness.Run("tap HeroLevelUpPopup ClickYesButton", "show");
            Assert.Null(Harness.Popup<HeroLevelUpPopup>());
            Assert.Contains("HeroLabels1: Archer Lv.2", screen);
            Assert.Contains("PartyDPSLabel: DPS 470", screen);
            Assert.Contains("DPSChangeLabel: Dungeon 1 DPS 450 -> 470", screen);

            Harness.Run("wait 10");
            JsonData saved = JsonMapper.ToObject(File.ReadAllText(Path.Combine(data, "SaveData.json")));
            Assert.Equal(700, (int)saved["sGold"]);
            Assert.Equal(2, (int)saved["vHeroList"][1]["nLevel"]);
        }

        [Fact]
        public void LevelUpWithTooLittleGoldSpendsNothing()
        {
            OpenHero(Save(299), 0, 1);
            string screen = Harness.Run("tap HeroLevelUpPopup ClickYesButton", "show");
            Assert.Contains("ToastLabel: Not enough gold.", screen);
            Assert.NotNull(Harness.Popup<HeroLevelUpPopup>());
            Assert.Equal(299, DataManager.instance.sGold.Value);
            Assert.Equal(1, DataManager.instance.vHeroList[1].nLevel);
        }

        [Fact]
        public void WorldHeroRaisesTheFirstDungeonsParty()
        {
            OpenHero(Save(5000), 5, 4);
            string screen = Harness.Run("show");
            Assert.Contains("CommentLabel: Grand Wizard", screen);
            screen = Harness.Run("tap HeroLevelUpPopup ClickYesButton", "show");
            Assert.Contains("HeroLabels4: Grand Wizard Lv.2", screen);
            Assert.Contains("DPSChangeLabel: Dungeon 1 DPS 450 -> 550", screen);
            Assert.Equal(550, DataManager.instance.mDungeonObjectList[HDDefine.DungeonType.NormalDungeon1].mLongDPS);
            Assert.Equal(3500, DataManager.instance.sGold.Value);
        }

        /// <summary>Attack is nAttackValue per level; the next level costs nCost + level * nCostAcc; a party's DPS sums its heroes.</summary>
        [Fact]
        public void CostAndAttackFollowTheLevel()
        {
            OpenHero(Save(0, 1, 1, 1, 1, 1, 1, 1, 3), 1, 2);
            VillageHeroInfo info = DataManager.instance.mVillageHeroData.GetData(HDDefine.DungeonType.NormalDungeon2, 2);
            HeroLevelUpPopup popup = Harness.Popup<HeroLevelUpPopup>();
            Assert.Equal((info.nAttackValue * 3).ToString(), popup.AttackBeforeLabel.text);
            Assert.Equal((info.nAttackValue * 4).ToString(), popup.AttackAfterLabel.text);
            Assert.Equal(string.Format("{0:#,##0}", info.nCost + 3 * info.nCostAcc), popup.GoldCountLabel.text);

            long dps = info.nAttackValue * 2;
            for (int order = 0; order < 5; order++)
            {
                dps += DataManager.instance.mVillageHeroData.GetData(HDDefine.DungeonType.NormalDungeon2, order).nAttackValue;
            }
            Assert.Equal(dps, DataManager.instance.mDungeonObjectList[HDDefine.DungeonType.NormalDungeon2].mLongDPS);
        }
    }
}
