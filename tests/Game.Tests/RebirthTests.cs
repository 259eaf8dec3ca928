/*
 * Checks the rebirth house. It covers how rebirth points come from dungeon stages, village points,
 * the RebirthLab level and seven-star weapons, and that the dungeons pause while the house is
 * open. It also tests that rebirth resets stages and pays, that it is refused below stage 100, the
 * paid double rebirth, and the macro question that must be answered first. Save builds each test's
 * JSON from a stage array, and Open signs in, enters the game and returns the screen text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rebirth house, rebirth, the paid double rebirth and the macro check.
    /// </summary>
    [Collection("Game")]
    public class RebirthTests
    {
        private static DataManager DM
        {
            get { return DataManager.instance; }
        }

        /// <summary>
        /// A save with the five normal dungeons at these stages (negative: locked at that stage),
        /// 250 village points (2.5%), RebirthLab level 4 (3%), one seven-star weapon and these extra pairs.
        /// </summary>
        private static string Save(int[] stages, string extra = "")
        {
            // A sixth dungeon at -1 is appended, so it is locked at stage 1. A positive stage is
            // unlocked, and the absolute value is the level: 150 gives
            // {"sDungeonLevel":150,"mUnlockFlag":true}.
            string dungeons = string.Join(",", stages.Concat(new[] { -1 }).Select(s => "{\"sDungeonLevel\":" + System.Math.Abs(s) + ",\"mUnlockFlag\":" + (s > 0 ? "true" : "false") + "}"));
            // vBuildingExpList index 2 starts at 3500, which the rebirth test reads back as
            // RebirthLab experience.
            return "{\"mTutorialCompleteFlag\":true,\"sRebirthPoint64\":100,\"sVillagePoint\":250,\"vBuildingExpList\":[0,0,3500],"
                + "\"mInventoryList\":[{\"mWeaponIndex\":0,\"mGrade\":6,\"mReinforceLevel\":0}],\"vDungeonDataList\":[" + dungeons + "]" + extra + "}";
        }

        private static string Open(string save)
        {
            Harness.Start(Harness.Server(), save);
            Harness.EnterGame();
            return Harness.Run("tap GameManager ClickRebirthHouse", "wait 0.5", "show");
        }

        /// <summary>
        /// Dungeons 150 (1 point per 10 stages: 10 x (1 + ... + 14) + 15 = 1065) and 60 (per 15: 94), the third
        /// locked at 500 (0);
        /// village 2.5% and building 3% of 1159; 500 for the seven-star weapon: 1721.
        /// </summary>
        private static readonly int[] Stages = { 150, 60, -500, -1, -1 };

        [Fact]
        public void HouseShowsThePointsAndPausesTheDungeons()
        {
            string screen = Open(Save(Stages));
            Assert.Contains("mDungeonStageLabels0: 150 Stage", screen);
            Assert.Contains("mDungeonRebirthPoints0: 1065", screen);
            Assert.Contains("mDungeonRebirthPoints1: 94", screen);
            Assert.Contains("mDungeonRebirthPoints2: 0", screen);
            // The percentages are cut to whole numbers: 2.5% of 1,159 is 28.975, shown as 28, and
            // 3% is 34.77, shown as 34. The total is 1,159 + 28 + 34 + 500 = 1,721.
            Assert.Contains("mVillageBonusLabel: 28", screen);
            Assert.Contains("mRebirthBonusLabel: 34", screen);
            Assert.Contains("mWeapon7GradeCountLabel: 1", screen);
            Assert.Contains("mWeaponRebirthPointLabel: 500", screen);
            Assert.Contains("mTotalLabel: 1,721", screen);

            // The first dungeon's party deals no damage while the house is open, and resumes when it closes.
            DungeonObject dungeon = DM.mDungeonObjectList[HDDefine.DungeonType.NormalDungeon1];
            float damage = dungeon.mStageDamage;
            Harness.Run("wait 1");
            Assert.Equal(damage, dungeon.mStageDamage);
            Harness.Run("back", "wait 1");
            Assert.True(dungeon.mStageDamage > damage);
        }

        [Fact]
        public void RebirthResetsStagesAndAddsThePoints()
        {
            Open(Save(Stages));
            Harness.Run("tap RebirthHousePopup ClickRebirth", "wait 3");
            // Three seconds in, the points are not yet added; they arrive within the next second
            // together with the toast.
            Assert.Equal(100, DM.sRebirthPoint64.Value);
            string screen = Harness.Run("wait 1", "show");
            Assert.Contains("ToastLabel: Rebirth complete! You received 1721 rebirth points.", screen);
            Assert.Contains("Dungeon1StageLabel: Stage 1", screen);
            Assert.True(DM.vDungeonDataList.All(d => d.sDungeonLevel.Value == 1));
            Assert.Equal(1821, DM.sRebirthPoint64.Value);
            // RebirthLab experience grows by ten times the points paid: 17,210 for 1,721.
            Assert.Equal(3500 + 17210, DM.vBuildingExpList[(int)HDDefine.BuildingType.RebirthLab]);
            Assert.Null(Harness.Popup<RebirthHousePopup>());
            // mRebirthingFlag is clear again once the rebirth is over.
            Assert.False(DM.mRebirthingFlag);
            // The dungeons run on after the rebirth.
            Harness.Run("wait 10");
            Assert.True(DM.vDungeonDataList[HDDefine.DungeonType.NormalDungeon1].sDungeonLevel.Value > 1);
        }

        [Fact]
        public void RebirthBelowTheMinimumStageIsRefused()
        {
            // Stage 99 is one short, so the first dungeon keeps its stage.
            Open(Save(new[] { 99, 1, 1, 1, 1 }));
            string screen = Harness.Run("tap RebirthHousePopup ClickRebirth", "show", "wait 4");
            Assert.Contains("ToastLabel: Reach stage 100 to rebirth.", screen);
            Assert.Equal(99, DM.vDungeonDataList[HDDefine.DungeonType.NormalDungeon1].sDungeonLevel.Value);
        }

        [Fact]
        public void DoubleRebirthTakesTheCostAndGivesTwice()
        {
            Open(Save(Stages, ",\"sCash\":1000"));
            Harness.Run("tap RebirthHousePopup Click2xRebirth", "wait 4");
            // Common.RebirthCost is taken once and the points come twice: 100 + 3,442 = 3,542.
            Assert.Equal(1000 - Common.RebirthCost, DM.sCash.Value);
            Assert.Equal(100 + 2 * 1721, DM.sRebirthPoint64.Value);

            // With 299 cash the double rebirth opens a SelectPopup and changes nothing: cash stays
            // 299 and the first dungeon stays at 150.
            Open(Save(Stages, ",\"sCash\":299"));
            Harness.Run("tap RebirthHousePopup Click2xRebirth", "wait 4");
            Assert.NotNull(Harness.Popup<SelectPopup>());
            Assert.Equal(299, DM.sCash.Value);
            Assert.Equal(150, DM.vDungeonDataList[HDDefine.DungeonType.NormalDungeon1].sDungeonLevel.Value);
        }

        [Fact]
        public void MacroCheckComesFirstAndItsGoldIsGranted()
        {
            // Setting sMacroCheckCount to Common.RebirthMacroRewardCount makes the rebirth ask the
            // macro question first.
            Open(Save(Stages, ",\"sGold\":5,\"sMacroCheckCount\":" + Common.RebirthMacroRewardCount));
            Harness.Run("tap RebirthHousePopup ClickRebirth", "wait 4");
            UnMacroPopup check = Harness.Popup<UnMacroPopup>();
            Assert.Equal(150, DM.vDungeonDataList[HDDefine.DungeonType.NormalDungeon1].sDungeonLevel.Value);

            // A wrong answer of 0 grants no gold, and the same input is typed into again below.
            Harness.Run("type AnswerInput 0", "tap UnMacroPopup ClickConfirm");
            Assert.Equal(5, DM.sGold.Value);
            // The first number in the question text is used as the answer.
            string answer = Regex.Match(check.QuestionLabel.text, @"\d+").Value;
            string screen = Harness.Run("type AnswerInput " + answer, "tap UnMacroPopup ClickConfirm", "wait 4", "show");
            Assert.Equal(5 + Common.RebirthMacroRewardGold, DM.sGold.Value);
            Assert.Contains("rebirth points and " + Common.RebirthMacroRewardGold + " Gold.", screen);
            Assert.Equal(0, DM.sMacroCheckCount.Value);
            // After the right answer the rebirth completes, giving 100 + 1,721 = 1,821 points, and
            // the check count goes back to 0.
            Assert.Equal(1821, DM.sRebirthPoint64.Value);
        }
    }
}
