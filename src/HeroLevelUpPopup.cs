/*
 * Confirms a village hero level-up and charges its gold cost. Setting looks up the hero's table
 * data and live level, shows attack before and after, and stores the cost that ClickYesButton
 * later checks against the player's gold. On success the level rises, and hero abilities and the
 * dungeon's equip info are refreshed. The DPS change is then shown before the popup closes.
 */
using System;
using System.Text;
using UnityEngine;
using HDStruct;
using HDModel;
using HDModel.Util;

public class HeroLevelUpPopup : HDPopup.PopupBase
{
    public HDLabel TitleLabel;
    public HDLabel CommentLabel;
    public HDLabel AbilityLabel;
    public HDLabel ButtonLabel;

    public HDLabel GoldCountLabel;

    public HDLabel AttackBeforeLabel;
    public HDLabel AttackAfterLabel;

    StringBuilder sb;

    int gold;

    HDDefine.DungeonType mDungeonType;

    VillageHeroInfo mVHI;
    HeroInfo mHeroInfo;

    private DataManager DM;

    public HDButton CloseButton;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();

        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        SetAppearAnimationType(HDDefine.PopupAnimationType.Scale2);

        DM = DataManager.instance;

        if (CloseButton != null)
        {
            CloseButton.NoButtonFlag = true;
        }
    }

    protected override void StartPopup()
    {
    }

    protected override void EnablePopup()
    {
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
    }

    protected override void LateUpdatePopup()
    {
    }

    /// <summary>
    /// Heroes are stored five per dungeon type, so type 2 with order 3 reads vHeroList[13]. Attack
    /// is the per-level value times the level; for example, a value of 40 at level 3 shows 120
    /// before and 160 after.
    /// </summary>
    public void Setting(HDDefine.DungeonType type, int order)
    {
        mDungeonType = type;
        mVHI = DataManager.instance.mVillageHeroData.GetData(type, order);
        mHeroInfo = DataManager.instance.vHeroList[(int)type * 5 + order];

        CommentLabel.SetText(HDTextLanguage.TextManager.instance.GetText(mVHI.strHeroName));

        AttackBeforeLabel.text = String.Format(Common.numberFormat, mVHI.nAttackValue * mHeroInfo.nLevel);
        AttackAfterLabel.text = String.Format(Common.numberFormat, mVHI.nAttackValue * (mHeroInfo.nLevel+1));

        // Cost grows linearly with level: nCost 100 and nCostAcc 50 at level 3 give 250. It is
        // kept in gold so ClickYesButton charges exactly the shown amount.
        gold = mVHI.nCost + mHeroInfo.nLevel * mVHI.nCostAcc;
        GoldCountLabel.text = String.Format(Common.numberFormat, gold);
    }


    public void ClickYesButton()
    {

        // Gold equal to the cost is enough.
        if (gold <= DataManager.instance.sGold.Value)
        {
            DataManager.instance.useGold(gold);
            mHeroInfo.nLevel++;
            DataManager.instance.AddGuideCount(HDDefine.GuideMissionType.HeroHouseUpgrade, DataManager.instance.GetBuildingAbilityUpgradeCount(HDDefine.BuildingType.HeroHouse));
            DataManager.instance.HeroAbilityRefresh();

            // For the world dungeon, DPS is read from and refreshed on NormalDungeon1's dungeon
            // object.
            if (mDungeonType == HDDefine.DungeonType.WorldDungeon)
            {
                mDungeonType = HDDefine.DungeonType.NormalDungeon1;
            }

            // The old DPS is read before DungeonEquipInfoRefresh recomputes mLongDPS, so
            // ShowDPSChange receives the actual before and after pair.
            long beforeDPS = DM.mDungeonObjectList[mDungeonType].mLongDPS;
            DM.mDungeonObjectList[mDungeonType].DungeonEquipInfoRefresh(false, false, false);
            long afterDPS = DM.mDungeonObjectList[mDungeonType].mLongDPS;
            DM.GM.PartyDPSLabel.text = DM.mDungeonObjectList[mDungeonType].mDPSLabel.text;
            DM.GM.ShowDPSChange(beforeDPS, afterDPS, mDungeonType);

            HDPopup.PopupManager.instance.GetPopup<TownCommonPopup>(HDDefine.PopupType.TownCommonPopup).Refresh();

            ClosePopup();
            HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.HeroHouseLevelUp);
        }
        else
        {
            HDPopup.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_GoldLack"), false);
        }
    }

    private void DeleteMethod()
    {
        ClosePopup();
    }
}
