// Stand-in for the Unity Ads Monetization API, namespace UnityEngine.Monetization: the members HDAds calls.
using System;
using System.Collections.Generic;
using PluginStandIns;

namespace UnityEngine.Monetization;

public enum ShowResult
{
    Finished,
    Skipped,
    Failed,
}

public delegate void ShowAdFinishedCallback(ShowResult finishState);

public class PlacementContent
{
    internal PlacementContent(string placementId)
    {
        PlacementId = placementId;
    }

    internal string PlacementId { get; }
}

/// <summary>Shown, a "reward" placement plays RewardedVideoSeconds, any other InterstitialSeconds; then Finished.</summary>
public class ShowAdPlacementContent : PlacementContent
{
    internal ShowAdPlacementContent(string placementId) : base(placementId)
    {
    }

    public void Show(ShowAdFinishedCallback callback = null)
    {
        if (!Monetization.IsReady(PlacementId))
        {
            AdsStandIn.Say("Unity " + PlacementId + " not ready");
            callback?.Invoke(ShowResult.Failed);
            return;
        }
        bool rewarded = PlacementId.IndexOf("reward", StringComparison.OrdinalIgnoreCase) >= 0;
        AdsStandIn.Say(rewarded ? "Unity rewarded video shown" : "Unity interstitial shown");
        // This stub plays a show for a fixed number of seconds based only on whether the placement
        // id contains "reward".
        Monetization.s_showing[PlacementId] = AdsStandIn.After(rewarded ? AdsStandIn.RewardedVideoSeconds : AdsStandIn.InterstitialSeconds, delegate()
        {
            Monetization.EndShow(PlacementId);
            AdsStandIn.Say(rewarded ? "Unity rewarded video finished" : "Unity interstitial closed");
            // This stub always reports Finished and never Skipped, unlike Unity Ads, where an ad
            // the player skips gives Skipped.
            callback?.Invoke(ShowResult.Finished);
        });
    }
}

/// <summary>Placements are ready a frame after Initialize, and refill a frame after a show (never while
/// AdsStandIn.Available.Unity is off; a later Initialize fills what is empty).</summary>
public static class Monetization
{
    private static bool s_initialized;
    private static StandInTimer s_initializing;
    internal static readonly Dictionary<string, StandInTimer> s_showing = new Dictionary<string, StandInTimer>();
    private static readonly Dictionary<string, StandInLoad> s_refills = new Dictionary<string, StandInLoad>();
    private static readonly Dictionary<string, ShowAdPlacementContent> s_contents = new Dictionary<string, ShowAdPlacementContent>();

    /// <summary>
    /// This stub ignores gameId and testMode, whereas Unity Ads uses gameId to find the project's
    /// placements and testMode to serve test ads.
    /// </summary>
    public static void Initialize(string gameId, bool testMode)
    {
        if (!AdsStandIn.Available.Unity)
        {
            return;
        }
        if (!s_initialized)
        {
            if (s_initializing == null || !s_initializing.Pending)
            {
                s_initializing = AdsStandIn.After(AdsStandIn.LoadSeconds, delegate()
                {
                    s_initializing = null;
                    s_initialized = true;
                });
            }
            return;
        }
        foreach (StandInLoad refill in s_refills.Values)
        {
            if (!refill.Loaded)
            {
                refill.Start(true, null);
            }
        }
    }

    public static bool IsReady(string placementId)
    {
        if (!s_initialized || placementId == null || IsShowing(placementId))
        {
            return false;
        }
        StandInLoad refill;
        return !s_refills.TryGetValue(placementId, out refill) || refill.Loaded;
    }

    public static PlacementContent GetPlacementContent(string placementId)
    {
        if (placementId == null)
        {
            return null;
        }
        ShowAdPlacementContent content;
        if (!s_contents.TryGetValue(placementId, out content))
        {
            content = new ShowAdPlacementContent(placementId);
            s_contents[placementId] = content;
        }
        return content;
    }

    private static bool IsShowing(string placementId)
    {
        StandInTimer show;
        return s_showing.TryGetValue(placementId, out show) && show.Pending;
    }

    // The shown ad is used up: the placement is empty and fetches the next one.
    internal static void EndShow(string placementId)
    {
        s_showing.Remove(placementId);
        StandInLoad refill;
        if (!s_refills.TryGetValue(placementId, out refill))
        {
            refill = new StandInLoad();
            s_refills[placementId] = refill;
        }
        refill.Loaded = false;
        if (AdsStandIn.Available.Unity)
        {
            refill.Start(true, null);
        }
    }

    internal static void ResetStandIn()
    {
        s_initialized = false;
        s_initializing = null;
        s_showing.Clear();
        s_refills.Clear();
        s_contents.Clear();
    }
}
