using System;
using System.Collections.Generic;
using HDDefine;
using HDStruct;

/// <summary>
/// The town's part of DataManager: dungeons, village heroes, buildings, missions and rebirth.
/// </summary>
public partial class DataManager
{
    [NonSerialized] public GameManager GM;
    [NonSerialized] public Dictionary<DungeonType, DungeonObject> mDungeonObjectList = new Dictionary<DungeonType, DungeonObject>();
    [NonSerialized] public DungeonType mNowViewDungeon = DungeonType.NormalDungeon1;
    [NonSerialized] public VillageHeroData mVillageHeroData = new VillageHeroData();

    /// <summary>
    /// Each hero's attack (level times its table value), index type * 5 + order, as of the last
    /// HeroAbilityRefresh.
    /// </summary>
    [NonSerialized] public long[] mHeroAttack = new long[HeroCount];

    /// <summary>Set after a rebirth, so the daily mission board knows to refresh.</summary>
    [NonSerialized] public bool mDailyMissionStageUpFlag;

    public DungeonDataList vDungeonDataList = new DungeonDataList();
    public List<HeroInfo> vHeroList = new List<HeroInfo>();
    public List<long> vBuildingExpList = new List<long>();
    public List<int> vGuideCountList = new List<int>();
    public List<int> vAchievementCountList = new List<int>();
    public List<int> vDailyMissionCountList = new List<int>();
    public SecureInt sVillagePoint = new SecureInt();
    public SecureInt sMacroCheckCount = new SecureInt();
    public SecureInt sRebirthCount = new SecureInt();

    private const int HeroCount = 30;

    /// <summary>
    /// A new player: the first dungeon open at stage 1, every hero at level 1, nothing counted.
    /// </summary>
    partial void LocalDataInitializeTown()
    {
        vDungeonDataList = new DungeonDataList();
        foreach (DungeonType type in Enum.GetValues(typeof(DungeonType)))
        {
            vDungeonDataList.Add(new DungeonData { mUnlockFlag = type == DungeonType.NormalDungeon1 });
        }
        vHeroList = new List<HeroInfo>();
        for (int i = 0; i < HeroCount; i++)
        {
            vHeroList.Add(new HeroInfo());
        }
        vBuildingExpList = new List<long>(new long[Enum.GetValues(typeof(BuildingType)).Length]);
        vGuideCountList = new List<int>(new int[Enum.GetValues(typeof(GuideMissionType)).Length]);
        vAchievementCountList = new List<int>(new int[Enum.GetValues(typeof(AchievementType)).Length]);
        vDailyMissionCountList = new List<int>(new int[Enum.GetValues(typeof(DailyMissionType)).Length]);
        sVillagePoint = new SecureInt();
        sMacroCheckCount = new SecureInt();
        sRebirthCount = new SecureInt();
        mNowViewDungeon = DungeonType.NormalDungeon1;
    }

    /// <summary>
    /// Recomputes every hero's attack from its level; the dungeons read it in DungeonEquipInfoRefresh.
    /// </summary>
    public void HeroAbilityRefresh()
    {
        for (int i = 0; i < HeroCount; i++)
        {
            VillageHeroInfo info = mVillageHeroData.GetData((DungeonType)(i / 5), i % 5);
            mHeroAttack[i] = (long)info.nAttackValue * vHeroList[i].nLevel;
        }
    }

    public void AddGuideCount(GuideMissionType type, int count = 1)
    {
        vGuideCountList[(int)type] += count;
    }

    public void AddAchievementCount(AchievementType type, int count = 1)
    {
        vAchievementCountList[(int)type] += count;
    }

    public void addDailyMission(DailyMissionType type, int count)
    {
        vDailyMissionCountList[(int)type] += count;
    }

    /// <summary>
    /// The building's level: 1, plus one for every Common.BuildingLevelExp of experience.
    /// </summary>
    public int GetBuildingAbilityUpgradeCount(BuildingType type)
    {
        return 1 + (int)(vBuildingExpList[(int)type] / Common.BuildingLevelExp);
    }

    /// <summary>
    /// The ability's value in percent. RebirthReinforce, the only ability, grows with the
    /// RebirthLab's levels past the first.
    /// </summary>
    public float GetBuildingAbilityValue(VillageAbilityType type)
    {
        return (GetBuildingAbilityUpgradeCount(BuildingType.RebirthLab) - 1) * Common.RebirthReinforcePercent;
    }

    public void BuidingExpUp(BuildingType type, long exp)
    {
        vBuildingExpList[(int)type] += exp;
    }

    /// <summary>
    /// Resets stage progress: every dungeon back to stage 1. Rebirth points, heroes and unlocks stay.
    /// </summary>
    public void Rebirth()
    {
        foreach (DungeonData data in vDungeonDataList)
        {
            data.sDungeonLevel.Value = 1;
        }
    }

    /// <summary>
    /// Counts the finished rebirth and saves, so the reset and the new points are kept.
    /// </summary>
    public void RebirthNewRecord()
    {
        sRebirthCount.Value++;
        SaveDataFile();
    }
}
