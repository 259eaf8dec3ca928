using System;
using System.Collections.Generic;
using HDDefine;
using HDStruct;

/// <summary>
/// The legend forge's part of DataManager: the forge and weapon tables, attribute stones, hammer
/// items and the weapon inventory.
/// </summary>
public partial class DataManager
{
    [NonSerialized] public bool mStoreBuyingFlag;

    public SecureInt sReinforceHammer1 = new SecureInt();
    public SecureInt sReinforceHammer2 = new SecureInt();
    public SecureInt sReinforceHammer6 = new SecureInt();

    /// <summary>
    /// Attribute stones held, by AttributeType.
    /// </summary>
    public int[] sAttributeStone = new int[4];

    public List<UniversalObject> mInventoryList = new List<UniversalObject>();

    private LegendForgeDataTable mLegendForgeDataTable;
    private WeaponData mWeaponDataTable;

    /// <summary>
    /// The legend forge table, read on first use.
    /// </summary>
    public LegendForgeDataTable mLegendForgeData
    {
        get { return mLegendForgeDataTable ?? (mLegendForgeDataTable = new LegendForgeDataTable()); }
    }

    /// <summary>
    /// The weapon each forge entry sells, by entry.
    /// </summary>
    public List<LegendForgeInfo> mLegendForgeInfoList
    {
        get { return mLegendForgeData.mInfoList; }
    }

    /// <summary>
    /// The weapon table, read on first use.
    /// </summary>
    public WeaponData mWeaponData
    {
        get { return mWeaponDataTable ?? (mWeaponDataTable = new WeaponData()); }
    }

    partial void LocalDataInitializeForge()
    {
        sReinforceHammer1 = new SecureInt();
        sReinforceHammer2 = new SecureInt();
        sReinforceHammer6 = new SecureInt();
        sAttributeStone = new int[4];
        mInventoryList = new List<UniversalObject>();
    }

    /// <summary>
    /// Stone is the only attribute goods kind: the count held for that attribute.
    /// </summary>
    public int getAttributeGoods(AttributeGoodsType type, AttributeType attribute)
    {
        return sAttributeStone[(int)attribute];
    }

    public void useAttributeGoods(AttributeGoodsType type, AttributeType attribute, int count)
    {
        sAttributeStone[(int)attribute] -= count;
    }

    /// <summary>
    /// True, with a toast, when the inventory has no room for one item plus extraCount more.
    /// </summary>
    public bool isInventoryFullAndAdvice(int extraCount)
    {
        if (mInventoryList.Count + extraCount < Common.InventoryMaxCount)
        {
            return false;
        }
        HDPopup.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_InventoryFull"), false);
        return true;
    }

    /// <summary>
    /// Grants shop item index: the hammer items of tiers 1 to 6 start at Common.ReinforceItemStartIndex.
    /// </summary>
    public void BuyItemSelect(int index)
    {
        SecureInt[] hammers = { sReinforceHammer1, sReinforceHammer2, sReinforceHammer3, sReinforceHammer4, sReinforceHammer5, sReinforceHammer6 };
        hammers[index - Common.ReinforceItemStartIndex].Value++;
    }

    /// <summary>
    /// A new weapon bought from the legend forge, not yet in the inventory: its star grade starts
    /// at its weapon grade, reinforce level 0.
    /// </summary>
    public UniversalObject BuyNetworkLegendItem(int weaponIndex)
    {
        UniversalObject uo = new UniversalObject();
        uo.mWeaponIndex = weaponIndex;
        uo.mGrade = (Grade)(int)mWeaponData.GetWeaponInfo(weaponIndex).mGrade;
        return uo;
    }

    /// <summary>
    /// Puts uo in the inventory and returns its inventory index.
    /// </summary>
    public int AddGambleItem(UniversalObject uo)
    {
        mInventoryList.Add(uo);
        return mInventoryList.Count - 1;
    }

    /// <summary>
    /// The player's progress on a forge condition: how many of the weapon are owned (GetCount), or
    /// the best reinforce level among them (Reinforce).
    /// </summary>
    public int GetLegendForgeItemNow(int weaponIndex, LegendForgeOpenType openType)
    {
        int count = 0;
        int bestReinforce = 0;
        foreach (UniversalObject uo in mInventoryList)
        {
            if (uo.mWeaponIndex == weaponIndex)
            {
                count++;
                bestReinforce = Math.Max(bestReinforce, uo.mReinforceLevel);
            }
        }
        return openType == LegendForgeOpenType.Reinforce ? bestReinforce : count;
    }

    /// <summary>
    /// How many inventory weapons have the star grade.
    /// </summary>
    public int GetWeaponCountFormGrade(Grade grade)
    {
        return mInventoryList.FindAll(uo => uo.mGrade == grade).Count;
    }

    /// <summary>
    /// Reports a rare item got to the team's item hook.
    /// </summary>
    public void sendGetSuperItem(string name, string type, int index, string itemName, int cost)
    {
        new Model.Slack().PushGetItem(Model.Slack.Channel.Log, name, type, index, itemName, cost);
    }
}
