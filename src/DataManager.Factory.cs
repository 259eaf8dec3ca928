using System;
using UnityEngine;
using HDStruct;

/// <summary>
/// The free factories: uses left today, waits, the hammer gauge, gamble tickets and the ad tallies.
/// </summary>
public partial class DataManager
{
    public SecureInt sFreeMagicStoneFactoryTodayCount = new SecureInt();
    public SecureInt sFreeMagicStone2FactoryTodayCount = new SecureInt();
    public SecureInt sFreeGambleFactoryTodayCount = new SecureInt();
    public SecureInt sFreeGamble2FactoryTodayCount = new SecureInt();
    public SecureInt sFreeGoldADTodayCount = new SecureInt();
    public SecureInt sFreeGold2ADTodayCount = new SecureInt();
    public SecureInt sFreeHammerADTodayCount = new SecureInt();
    public SecureInt sFreeHammer2ADTodayCount = new SecureInt();

    // A slot can be claimed once HDTime reaches its wait date.
    public DateTime FreeMagicStoneFactoryWaitDate;
    public DateTime FreeMagicStone2FactoryWaitDate;
    public DateTime FreeGambleFactoryWaitDate;
    public DateTime FreeGamble2FactoryWaitDate;
    public DateTime FreeGoldADWaitDate;
    public DateTime FreeGold2ADWaitDate;
    public DateTime FreeHammerADWaitDate;
    public DateTime FreeHammer2ADWaitDate;

    /// <summary>
    /// The day the today-counts were last refilled; MinValue until the first check.
    /// </summary>
    public DateTime FreeFactoryRefillDate;

    public SecureInt sFreeHammerADFinishCount = new SecureInt();

    // Claims of the left (interstitial) and right (video) slots, and the cash ads gave.
    public int FreeMagicStoneICount;
    public int FreeMagicStoneVCount;
    public int FreeGambleICount;
    public int FreeGambleVCount;
    public int FreeGoldICount;
    public int FreeGoldVCount;
    public int FreeHammerICount;
    public int FreeHammerVCount;
    public int GetADCash;

    /// <summary>
    /// Gamble tickets held, indexed by ItemGambleType.
    /// </summary>
    public int[] sGambleTicket = new int[3];

    /// <summary>
    /// Set by a paid purchase; hides the banner for good.
    /// </summary>
    public bool mPurchaseFlag;

    /// <summary>
    /// Time.realtimeSinceStartup when the last rewarded ad was started.
    /// </summary>
    [NonSerialized] public float mAdPlayTime;

    partial void LocalDataInitializeFactory()
    {
        FreeFactoryRefill();
        FreeMagicStoneFactoryWaitDate = DateTime.MinValue;
        FreeMagicStone2FactoryWaitDate = DateTime.MinValue;
        FreeGambleFactoryWaitDate = DateTime.MinValue;
        FreeGamble2FactoryWaitDate = DateTime.MinValue;
        FreeGoldADWaitDate = DateTime.MinValue;
        FreeGold2ADWaitDate = DateTime.MinValue;
        FreeHammerADWaitDate = DateTime.MinValue;
        FreeHammer2ADWaitDate = DateTime.MinValue;
        FreeFactoryRefillDate = DateTime.MinValue;
        sFreeHammerADFinishCount = new SecureInt();
        FreeMagicStoneICount = FreeMagicStoneVCount = FreeGambleICount = FreeGambleVCount = 0;
        FreeGoldICount = FreeGoldVCount = FreeHammerICount = FreeHammerVCount = 0;
        GetADCash = 0;
        sGambleTicket = new int[3];
        mPurchaseFlag = false;
    }

    private void FreeFactoryRefill()
    {
        sFreeMagicStoneFactoryTodayCount = new SecureInt(Common.FreeMagicStoneFactoryDailyMaxCount);
        sFreeMagicStone2FactoryTodayCount = new SecureInt(Common.FreeMagicStone2FactoryDailyMaxCount);
        sFreeGambleFactoryTodayCount = new SecureInt(Common.FreeGambleFactoryDailyMaxCount);
        sFreeGamble2FactoryTodayCount = new SecureInt(Common.FreeGamble2FactoryDailyMaxCount);
        sFreeGoldADTodayCount = new SecureInt(Common.FreeGoldADDailyMaxCount);
        sFreeGold2ADTodayCount = new SecureInt(Common.FreeGold2ADDailyMaxCount);
        sFreeHammerADTodayCount = new SecureInt(Common.FreeHammerADDailyMaxCount);
        sFreeHammer2ADTodayCount = new SecureInt(Common.FreeHammer2ADDailyMaxCount);
    }

    /// <summary>
    /// Run each frame in the Game scene (HDTime holds the server's time by then): when HDTime's
    /// day is later than the last refill, the today-counts go back to their daily maxima. The first
    /// check only records the day, as the counts then are a new player's or the save file's.
    /// </summary>
    private void FreeFactoryDayCheck()
    {
        if (GM == null || HDTime.Time.Date <= FreeFactoryRefillDate)
        {
            return;
        }
        if (FreeFactoryRefillDate != DateTime.MinValue)
        {
            FreeFactoryRefill();
        }
        FreeFactoryRefillDate = HDTime.Time.Date;
        SaveDataFile();
    }

    public void addGambleTicket(HDDefine.ItemGambleType type, int count)
    {
        sGambleTicket[(int)type] += count;
    }

    /// <summary>
    /// A random index into weights, each index as likely as its weight.
    /// </summary>
    public int GetLottery(int[] weights)
    {
        int total = 0;
        foreach (int weight in weights)
        {
            total += weight;
        }
        int pick = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Length; i++)
        {
            if (pick < weights[i])
            {
                return i;
            }
            pick -= weights[i];
        }
        return -1;
    }
}
