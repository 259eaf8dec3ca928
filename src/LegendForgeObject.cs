using UnityEngine;

/// <summary>
/// The weapon picture of a legend forge entry, and what the player taps to open it: it keeps the
/// entry index (-1 for none) that LegendForgePopup.SelectItem reads.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class LegendForgeObject : MonoBehaviour
{
    public int mObjectIndex = -1;

    public void ObjectInit(int index)
    {
        mObjectIndex = index;
        UISprite icon = GetComponent<UISprite>();
        icon.enabled = index != -1;
        if (index != -1)
        {
            icon.spriteName = "weapon_" + DataManager.instance.mLegendForgeInfoList[index].nWeaponIndex;
        }
    }
}
