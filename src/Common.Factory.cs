/// <summary>
/// The free factories' values: daily uses, waits in seconds, rewards and lottery weights.
/// </summary>
public static partial class Common
{
    public static readonly int FreeMagicStoneFactoryDailyMaxCount = 5;
    public static readonly int FreeMagicStone2FactoryDailyMaxCount = 5;
    public static readonly int FreeGambleFactoryDailyMaxCount = 5;
    public static readonly int FreeGamble2FactoryDailyMaxCount = 5;
    public static readonly int FreeGoldADDailyMaxCount = 5;
    public static readonly int FreeGold2ADDailyMaxCount = 5;
    public static readonly int FreeHammerADDailyMaxCount = 3;
    public static readonly int FreeHammer2ADDailyMaxCount = 3;

    // The countdowns show minutes and seconds only, so each wait stays under an hour.
    public static readonly int FreeMagicStoneFactoryRemainTime = 600;
    public static readonly int FreeGambleFactoryRemainTime = 600;
    public static readonly int FreeGoldADRemainTime = 300;
    public static readonly int FreeHammerADRemainTime = 600;

    public static readonly int[] FreeMagicRewardValue = { 5 };
    public static readonly long FreeGoldADRewardValue = 10000;
    public static readonly long FreeGold2ADRewardValue = 30000;

    // Entries 0-3 are normal tickets, 4-6 best tickets; each lottery has one weight per entry.
    public static readonly int[] FreeGambleRewardValue = { 1, 2, 3, 5, 1, 2, 3 };
    public static readonly int[] FreeGambleLottery = { 40, 25, 15, 5, 10, 4, 1 };
    public static readonly int[] FreeGambleVideoRewardValue = { 2, 3, 5, 10, 1, 2, 3 };
    public static readonly int[] FreeGambleVideoLottery = { 35, 25, 15, 5, 12, 6, 2 };

    // Weights of the tier 3, 4 and 5 hammers.
    public static readonly int[] FreeHammerInterstitialADPer = { 90, 9, 1 };
    public static readonly int[] FreeHammerRewardADPer = { 80, 15, 5 };
}
