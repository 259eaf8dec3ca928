using LitJson;
using UnityEngine;

/// <summary>
/// One village hero's table entry. Attack is nAttackValue per level; the next level costs
/// nCost + level * nCostAcc gold.
/// </summary>
public class VillageHeroInfo
{
    public string strHeroName;
    public int nAttackValue;
    public int nCost;
    public int nCostAcc;
}

/// <summary>
/// The village hero table (Resources/Data/VillageHeroData): five heroes for each dungeon type,
/// read on first use.
/// </summary>
public class VillageHeroData
{
    private VillageHeroInfo[][] mTable;

    public VillageHeroInfo GetData(HDDefine.DungeonType type, int order)
    {
        if (mTable == null)
        {
            TextAsset asset = Resources.Load("Data/VillageHeroData") as TextAsset;
            mTable = JsonMapper.ToObject<VillageHeroInfo[][]>(asset.text);
        }
        return mTable[(int)type][order];
    }
}
