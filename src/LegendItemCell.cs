using UnityEngine;

/// <summary>
/// One of the seven recycled rows of the legend forge list: four forge entries side by side, each
/// a LegendForgeObject that the player taps.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class LegendItemCell : MonoBehaviour
{
    public LegendForgeObject[] vLegendForgeObject;

    public Transform CellTrans
    {
        get { return transform; }
    }

    /// <summary>
    /// Shows entries 4 * row to 4 * row + 3; those past the table's end are left empty (-1).
    /// </summary>
    public void Init(int row)
    {
        int count = DataManager.instance.mLegendForgeData.GetCount();
        for (int i = 0; i < vLegendForgeObject.Length; i++)
        {
            int index = row * vLegendForgeObject.Length + i;
            vLegendForgeObject[i].ObjectInit(index >= 0 && index < count ? index : -1);
        }
    }

    public void Refresh()
    {
        foreach (LegendForgeObject item in vLegendForgeObject)
        {
            item.ObjectInit(item.mObjectIndex);
        }
    }
}
