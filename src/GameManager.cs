using UnityEngine;
using HDDefine;
using HDPopup;
using HDTextLanguage;

/// <summary>
/// The Game scene: makes the five normal dungeons, shows the party's DPS, runs the town menu the
/// player taps, and saves now and then.
/// </summary>
public class GameManager : MonoBehaviour
{
    public UILabel PartyDPSLabel;
    public UILabel DPSChangeLabel;

    /// <summary>The town quick menu's notice marks; index 8 marks the rebirth house.</summary>
    public GameObject[] TownQuickMenuNotiObjects = new GameObject[9];

    public GameObject RebirthHouseBackground;

    /// <summary>Set by the rebirth house while its rebirth animation plays.</summary>
    public bool ReborningFlag;
    public float ReborningTime;

    private const float AutoSaveSeconds = 10f;
    private float mAutoSaveTime;

    private DataManager DM;

    /// <summary>The dungeon object of the viewed dungeon; the World dungeon's party is the first's.</summary>
    public DungeonObject ViewDungeon
    {
        get
        {
            DungeonType type = DM.mNowViewDungeon == DungeonType.WorldDungeon ? DungeonType.NormalDungeon1 : DM.mNowViewDungeon;
            DungeonObject dungeon;
            return DM.mDungeonObjectList.TryGetValue(type, out dungeon) ? dungeon : null;
        }
    }

    void Awake()
    {
        DM = DataManager.instance;
        DM.GM = this;
        DM.mDungeonObjectList.Clear();
        DM.HeroAbilityRefresh();
        for (int i = 0; i < 5; i++)
        {
            DM.mDungeonObjectList[(DungeonType)i] = DungeonObject.Create(transform, (DungeonType)i);
        }
        foreach (DungeonObject dungeon in DM.mDungeonObjectList.Values)
        {
            dungeon.DungeonEquipInfoRefresh(false, false, false);
        }
        DPSChangeLabel.gameObject.SetActive(false);
        RebirthHouseBackground.SetActive(false);
    }

    void Start()
    {
        HDAds.instance.ChangeBottomBannerState(true);
    }

    void Update()
    {
        // The rebirth house's mark shows while the first dungeon is at the rebirth stage or past it.
        bool canRebirth = DM.vDungeonDataList[DungeonType.NormalDungeon1].sDungeonLevel.Value >= Common.RebirthStageMinValue;
        if (TownQuickMenuNotiObjects[8].activeSelf != canRebirth)
        {
            TownQuickMenuNotiObjects[8].SetActive(canRebirth);
        }
        if (RebirthHouseBackground.activeSelf && PopupManager.instance.GetPopup<RebirthHousePopup>(PopupType.RebirthHousePopup) == null)
        {
            RebirthHouseBackground.SetActive(false);
        }
        if (Input.GetKeyUp(KeyCode.Escape) && !DM.mTouchBlockFlag && !DM.mRebirthingFlag)
        {
            PopupManager.instance.AndroidBackKeyPopupCheck();
        }
        mAutoSaveTime += Time.deltaTime;
        if (mAutoSaveTime >= AutoSaveSeconds)
        {
            mAutoSaveTime = 0f;
            DM.SaveDataFile();
        }
    }

    /// <summary>
    /// Shows a dungeon party's DPS before and after a change, e.g. "Dungeon 1 DPS 150 → 160".
    /// </summary>
    public void ShowDPSChange(long before, long after, DungeonType type)
    {
        DPSChangeLabel.text = string.Format(TextManager.instance.GetText("DPSChangeText"), TextManager.instance.GetText("DungeonName" + (int)type), before, after);
        DPSChangeLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Ends the rebirth the rebirth house started: the dungeons start again from their reset
    /// stages and the town's labels are rewritten.
    /// </summary>
    public void RebirthPlay()
    {
        ReborningFlag = false;
        foreach (DungeonObject dungeon in DM.mDungeonObjectList.Values)
        {
            dungeon.mStageDamage = 0f;
            dungeon.DungeonEquipInfoRefresh(false, false, false);
        }
    }

    public void ClickHeroHouse()
    {
        PopupManager.instance.CreatePopup<TownCommonPopup>(PopupType.TownCommonPopup).Setting();
    }

    public void ClickOfferwall()
    {
        PopupManager.instance.CreatePopup<OfferwallPopup2>(PopupType.OfferwallPopup2).Setting();
    }

    public void ClickFreeHammerFactory()
    {
        PopupManager.instance.CreatePopup<FreeHammerFactoryPopup>(PopupType.FreeHammerFactoryPopup).Setting();
    }

    public void ClickLegendForge()
    {
        PopupManager.instance.CreatePopup<LegendForgePopup>(PopupType.LegendForgePopup).Setting();
    }

    public void ClickRebirthHouse()
    {
        RebirthHouseBackground.SetActive(true);
        PopupManager.instance.CreatePopup<RebirthHousePopup>(PopupType.RebirthHousePopup).Setting();
    }
}
