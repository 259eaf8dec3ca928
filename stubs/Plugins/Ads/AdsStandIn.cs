// Stand-in only (no SDK counterpart): the switches and timings a test uses with the ad SDK stand-ins.
using System;
using PluginStandIns;

/// <summary>
/// Test-side controls of the ad stand-ins (Admob, Facebook Audience Network, Unity Monetization,
/// Tapjoy). Nothing in the game calls these.
/// </summary>
public static class AdsStandIn
{
    /// <summary>
    /// Whether each network has ads to give. Switched off, a network answers every load with a
    /// failure from then on (the failed event or delegate, after LoadFailSeconds) and nothing of
    /// it becomes loaded or ready; an ad already loaded stays loaded. All default to true.
    /// </summary>
    public static class Available
    {
        public static bool Facebook = true;
        public static bool Admob = true;
        public static bool Unity = true;
        public static bool Tapjoy = true;
    }

    /// <summary>A successful load, Unity's initialization and Tapjoy's connection end on the next frame.</summary>
    public const float LoadSeconds = 0f;

    /// <summary>A failed load (network switched off) reports its failure after this much game time.</summary>
    public const float LoadFailSeconds = 1f;

    /// <summary>A shown interstitial closes after this much game time.</summary>
    public const float InterstitialSeconds = 3f;

    /// <summary>A shown rewarded video plays this long, then reports its reward and closes.</summary>
    public const float RewardedVideoSeconds = 6f;

    /// <summary>A shown Tapjoy placement (the offerwall) is dismissed after this much game time.</summary>
    public const float OfferwallSeconds = 3f;

    /// <summary>
    /// Puts every network back as at start: all available, pending loads and shows dropped, the
    /// shared Admob rewarded video and Unity's and Tapjoy's static state (their static event
    /// subscribers too) cleared.
    /// </summary>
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

namespace PluginStandIns
{
    /// <summary>
    /// One ad's load as the stand-ins run it: at most one load on its way at a time; it ends a
    /// frame later loaded, or after LoadFailSeconds failed when the network is switched off.
    /// </summary>
    internal sealed class StandInLoad
    {
        private StandInTimer m_loading;

        public bool Loaded;

        /// <summary>
        /// Starts a load unless one is already on its way; done (if any) gets whether it succeeded.
        /// </summary>
        public void Start(bool available, Action<bool> done)
        {
            if (m_loading != null && m_loading.Pending)
            {
                return;
            }
            StandInTimer timer = null;
            timer = AdsStandIn.After(available ? AdsStandIn.LoadSeconds : AdsStandIn.LoadFailSeconds, delegate()
            {
                if (m_loading != timer)
                {
                    return;
                }
                m_loading = null;
                if (available)
                {
                    Loaded = true;
                }
                done?.Invoke(available);
            });
            m_loading = timer;
        }

        /// <summary>
        /// Forgets the loaded ad and any load on its way; a later Start works as on a new ad.
        /// </summary>
        public void Drop()
        {
            m_loading = null;
            Loaded = false;
        }
    }
}
