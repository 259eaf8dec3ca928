// Stand-in only (no SDK counterpart): the switches and timings a test uses with the ad SDK stand-ins.
using System;
using PluginStandIns;

public static class AdsStandIn
{
    /// <summary>Switched off, a network fails every load (after LoadFailSeconds); a loaded ad stays loaded.</summary>
    public static class Available
    {
        public static bool Facebook = true;
        public static bool Admob = true;
        public static bool Unity = true;
        public static bool Tapjoy = true;
    }

    // Game time: a successful load (and Unity's initialization, Tapjoy's connection) ends on the next frame.
    public const float LoadSeconds = 0f;
    public const float LoadFailSeconds = 1f;
    public const float InterstitialSeconds = 3f;
    public const float RewardedVideoSeconds = 6f;
    public const float OfferwallSeconds = 3f;

    /// <summary>Every network as at start: available, pending loads and shows dropped, static state cleared.</summary>
    public static void Reset()
    {
        Available.Facebook = true;
        Available.Admob = true;
        Available.Unity = true;
        Available.Tapjoy = true;
        StandInScheduler.Clear(StandInOwner.Ads);
        GoogleMobileAds.Api.RewardBasedVideoAd.ResetStandIn();
        UnityEngine.Monetization.Monetization.ResetStandIn();
        TapjoyUnity.Tapjoy.ResetStandIn();
        TapjoyUnity.TJPlacement.ResetStandIn();
    }

    internal static void Say(string line)
    {
        Console.WriteLine("Ad: " + line);
    }

    internal static StandInTimer After(float seconds, Action action)
    {
        return StandInScheduler.After(seconds, StandInOwner.Ads, action);
    }
}
