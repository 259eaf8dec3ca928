using UnityEngine;
using HDTextLanguage;

/// <summary>
/// The hero house: the viewed dungeon's five village heroes with their levels. A hero opens
/// HeroLevelUpPopup; ClickDungeon views another dungeon's heroes.
/// </summary>
public class TownCommonPopup : HDPopup.PopupBase
{
    public HDLabel TitleLabel;
    public HDLabel[] HeroLabels = new HDLabel[5];

    private DataManager DM;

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
        DeleteDelegate = DeleteMethod;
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

    public void Setting()
    {
        Refresh();
    }

    /// <summary>
    /// Rewrites the title and each hero's name and level.
    /// </summary>
    public void Refresh()
    {
        HDDefine.DungeonType type = DM.mNowViewDungeon;
        TitleLabel.SetText(TextManager.instance.GetText("DungeonName" + (int)type));
        for (int order = 0; order < 5; order++)
        {
            VillageHeroInfo info = DM.mVillageHeroData.GetData(type, order);
            HeroLabels[order].SetText(string.Format(TextManager.instance.GetText("HeroLevelText"), TextManager.instance.GetText(info.strHeroName), DM.vHeroList[(int)type * 5 + order].nLevel));
        }
    }

    /// <summary>
    /// Opens the level-up of the viewed dungeon's hero at order (0 to 4).
    /// </summary>
    public void ClickHero(int order)
    {
        HDPopup.PopupManager.instance.CreatePopup<HeroLevelUpPopup>(HDDefine.PopupType.HeroLevelUpPopup).Setting(DM.mNowViewDungeon, order);
    }

    /// <summary>
    /// Views the heroes of another dungeon (a DungeonType number; 5 is the World dungeon).
    /// </summary>
    public void ClickDungeon(int type)
    {
        DM.mNowViewDungeon = (HDDefine.DungeonType)type;
        Refresh();
        GameManager GM = DM.GM;
        GM.PartyDPSLabel.text = GM.ViewDungeon.mDPSLabel.text;
    }

    private void DeleteMethod()
    {
        ClosePopup();
    }
}
