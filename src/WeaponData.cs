using System;
using System.Collections.Generic;
using System.Globalization;
using HDDefine;

/// <summary>
/// A whole-number stat range of a weapon.
/// </summary>
public struct MinMaxInt
{
    public int Min;
    public int Max;
}

/// <summary>
/// A fractional stat range of a weapon (attack speed).
/// </summary>
public struct MinMaxFloat
{
    public float Min;
    public float Max;
}

/// <summary>
/// One weapon of the weapon table. mName is a text key.
/// </summary>
public class WeaponInfo
{
    public int mIndex;
    public string mName;
    public WeaponGrade mGrade;
    public AttributeType mAttributeType;
    public MinMaxInt mAtt;
    public MinMaxFloat mAttSpeed;
    public MinMaxInt mCriticalPercent;
    public MinMaxInt mCritical;
}

/// <summary>
/// The weapon table (Resources/Data/WeaponTable), looked up by weapon index.
/// </summary>
public class WeaponData
{
    private readonly Dictionary<int, WeaponInfo> mWeaponInfos = new Dictionary<int, WeaponInfo>();

    public WeaponData()
    {
        foreach (string[] row in TableReader.Read("Data/WeaponTable"))
        {
            WeaponInfo info = new WeaponInfo();
            info.mIndex = int.Parse(row[0]);
            info.mName = row[1];
            info.mGrade = (WeaponGrade)Enum.Parse(typeof(WeaponGrade), row[2]);
            info.mAttributeType = (AttributeType)Enum.Parse(typeof(AttributeType), row[3]);
            info.mAtt = new MinMaxInt { Min = int.Parse(row[4]), Max = int.Parse(row[5]) };
            info.mAttSpeed = new MinMaxFloat { Min = float.Parse(row[6], CultureInfo.InvariantCulture), Max = float.Parse(row[7], CultureInfo.InvariantCulture) };
            info.mCriticalPercent = new MinMaxInt { Min = int.Parse(row[8]), Max = int.Parse(row[9]) };
            info.mCritical = new MinMaxInt { Min = int.Parse(row[10]), Max = int.Parse(row[11]) };
            mWeaponInfos[info.mIndex] = info;
        }
    }

    public WeaponInfo GetWeaponInfo(int index)
    {
        return mWeaponInfos[index];
    }
}
