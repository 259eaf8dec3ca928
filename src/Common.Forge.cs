/// <summary>
/// Values of the legend forge and the inventory.
/// </summary>
public static partial class Common
{
    /// <summary>
    /// Cash price of each of the six hammer items sold in the legend forge (tiers 1 to 6).
    /// </summary>
    public static readonly int[] BuyReinforceItem = { 10, 20, 40, 80, 150, 300 };

    /// <summary>
    /// Item number of the tier 1 hammer; the other five follow it (DataManager.BuyItemSelect).
    /// </summary>
    public static readonly int ReinforceItemStartIndex = 0;

    /// <summary>
    /// LegendLab experience for a forged weapon, by weapon grade minus 3 (Legendary to Global);
    /// a hammer item gives the first value.
    /// </summary>
    public static readonly int[] LegendForgeHouseAccPointForGrade = { 100, 200, 400, 800 };

    /// <summary>
    /// LegendLab experience for any legend forge purchase.
    /// </summary>
    public static readonly int LegendLabPoint_Gamble3 = 50;

    /// <summary>
    /// A weapon's maximum level, by weapon grade minus 1 (Rare to Global).
    /// </summary>
    public static readonly int[] MaxLevel = { 20, 30, 40, 50, 60, 70 };

    public static readonly int InventoryMaxCount = 100;
}
