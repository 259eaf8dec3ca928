using System;
using System.Collections.Generic;
using HDDefine;
using HDStruct;

/// <summary>
/// One entry of the legend forge: its price in rebirth points and attribute stones, and up to
/// three unlock conditions. An unused slot holds value -1 and target 0.
/// </summary>
public class LegendForgeData
{
    public SecureInt nCost = new SecureInt();
    public int nNeedAttributeStone;
    public LegendForgeOpenType eOpenType1;
    public LegendForgeOpenType eOpenType2;
    public LegendForgeOpenType eOpenType3;
    public int nConditionValue1;
    public int nConditionValue2;
    public int nConditionValue3;
    public int nTarget1;
    public int nTarget2;
    public int nTarget3;
}

/// <summary>
/// The weapon that a legend forge entry sells.
/// </summary>
public class LegendForgeInfo
{
    public int nWeaponIndex;
}

/// <summary>
/// The legend forge table (Resources/Data/LegendForgeTable): per line the weapon index, cost,
/// stones, then three condition slots of open type, value and target weapon.
/// </summary>
public class LegendForgeDataTable
{
    private readonly List<LegendForgeData> mDataList = new List<LegendForgeData>();

    public readonly List<LegendForgeInfo> mInfoList = new List<LegendForgeInfo>();

    public LegendForgeDataTable()
    {
        foreach (string[] row in TableReader.Read("Data/LegendForgeTable"))
        {
            mInfoList.Add(new LegendForgeInfo { nWeaponIndex = int.Parse(row[0]) });
            LegendForgeData data = new LegendForgeData();
            data.nCost.Value = int.Parse(row[1]);
            data.nNeedAttributeStone = int.Parse(row[2]);
            data.eOpenType1 = (LegendForgeOpenType)Enum.Parse(typeof(LegendForgeOpenType), row[3]);
            data.nConditionValue1 = int.Parse(row[4]);
            data.nTarget1 = int.Parse(row[5]);
            data.eOpenType2 = (LegendForgeOpenType)Enum.Parse(typeof(LegendForgeOpenType), row[6]);
            data.nConditionValue2 = int.Parse(row[7]);
            data.nTarget2 = int.Parse(row[8]);
            data.eOpenType3 = (LegendForgeOpenType)Enum.Parse(typeof(LegendForgeOpenType), row[9]);
            data.nConditionValue3 = int.Parse(row[10]);
            data.nTarget3 = int.Parse(row[11]);
            mDataList.Add(data);
        }
    }

    public int GetCount()
    {
        return mDataList.Count;
    }

    public LegendForgeData GetData(int index)
    {
        return mDataList[index];
    }

    /// <summary>
    /// The one-based number of the entry that sells weaponIndex, as the list shows it; 0 when no
    /// entry sells it.
    /// </summary>
    public int GetWeaponNo(int weaponIndex)
    {
        return mInfoList.FindIndex(info => info.nWeaponIndex == weaponIndex) + 1;
    }
}
