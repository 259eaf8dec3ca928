using HDTextLanguage;
using UnityEngine;

/// <summary>
/// A legend forge entry as the list and the detail show it (its number and weapon), and what the
/// player taps to open it: it keeps the entry index (-1 for none) that LegendForgePopup.SelectItem
/// reads, and takes the entry's number in its name.
/// </summary>
[RequireComponent(typeof(HDLabel))]
public class LegendForgeObject : MonoBehaviour
{
    public int mObjectIndex = -1;

    public void ObjectInit(int index)
    {
        mObjectIndex = index;
        name = "LegendForgeObject" + (index + 1);
        string text = string.Empty;
        if (index != -1)
        {
            DataManager DM = DataManager.instance;
            WeaponInfo info = DM.mWeaponData.GetWeaponInfo(DM.mLegendForgeInfoList[index].nWeaponIndex);
            text = string.Format("No.{0} {1}", index + 1, TextManager.instance.GetText(info.mName));
        }
        GetComponent<HDLabel>().text = text;
    }
}
