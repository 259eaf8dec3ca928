using HDTextLanguage;
using UnityEngine;

/// <summary>
/// One of the seven recycled rows of the legend forge list: shows a forge entry's number, weapon,
/// grade and costs. The row is also the entry's LegendForgeObject, the thing the player taps.
/// </summary>
[RequireComponent(typeof(UIWidget), typeof(LegendForgeObject))]
public class LegendItemCell : MonoBehaviour
{
    public HDLabel mNameLabel;

    public HDLabel mGradeLabel;

    public HDLabel mCostLabel;

    public HDLabel mStoneLabel;

    private int mIndex = -1;

    public Transform CellTrans
    {
        get { return transform; }
    }

    /// <summary>
    /// Shows forge entry index; -1, or an index past the table's end, leaves the row empty.
    /// </summary>
    public void Init(int index)
    {
        mIndex = index >= 0 && index < DataManager.instance.mLegendForgeData.GetCount() ? index : -1;
        GetComponent<LegendForgeObject>().ObjectInit(mIndex);
        Refresh();
    }

    public void Refresh()
    {
        HDLabel[] labels = { mNameLabel, mGradeLabel, mCostLabel, mStoneLabel };
        foreach (HDLabel label in labels)
        {
            label.gameObject.SetActive(mIndex != -1);
        }
        if (mIndex == -1)
        {
            return;
        }
        DataManager DM = DataManager.instance;
        LegendForgeData data = DM.mLegendForgeData.GetData(mIndex);
        WeaponInfo info = DM.mWeaponData.GetWeaponInfo(DM.mLegendForgeInfoList[mIndex].nWeaponIndex);
        mNameLabel.text = string.Format("No.{0} {1}", mIndex + 1, TextManager.instance.GetText(info.mName));
        mGradeLabel.text = info.mGrade.ToString();
        mCostLabel.text = string.Format(Common.numberFormat, data.nCost.Value);
        mStoneLabel.text = string.Format(Common.numberFormat, data.nNeedAttributeStone);
    }
}
