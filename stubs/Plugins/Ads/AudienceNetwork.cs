// Stand-in for the Facebook Audience Network Unity SDK, namespace AudienceNetwork: the members HDAds calls.
using System;
using PluginStandIns;
using UnityEngine;

namespace AudienceNetwork
{
    /// <summary>
    /// Delivers an ad's callbacks only while the GameObject it was registered with lives (any
    /// time, when none was registered).
    /// </summary>
    internal sealed class FacebookOwner
    {
        private GameObject m_gameObject;
        private bool m_registered;

        public void Register(GameObject gameObject)
        {
            m_gameObject = gameObject;
            m_registered = true;
        }

        public void Call(Action callback)
        {
            if (callback != null && (!m_registered || m_gameObject != null))
            {
                callback();
            }
        }

        public void Call(Action<string> callback, string error)
        {
            if (callback != null && (!m_registered || m_gameObject != null))
            {
                callback(error);
            }
        }
    }

    /// <summary>
    /// Loads a frame after LoadAd (InterstitialAdDidLoad); Show logs its impression and it closes
    /// (interstitialAdDidClose) after AdsStandIn.InterstitialSeconds of game time. Shown once, it
    /// must be loaded again.
    /// </summary>
    public class InterstitialAd
    {
        private readonly FacebookOwner m_owner = new FacebookOwner();
        private readonly StandInLoad m_load = new StandInLoad();
        private int m_shows;

        public Action InterstitialAdDidLoad { get; set; }
        public Action<string> InterstitialAdDidFailWithError { get; set; }
        public Action InterstitialAdWillLogImpression { get; set; }
        /// <summary>Never called: the stand-in's user never taps an ad.</summary>
        public Action InterstitialAdDidClick { get; set; }
        public Action interstitialAdDidClose { get; set; }

        public InterstitialAd(string placementId)
        {
        }

        public void Register(GameObject gameObject)
        {
            m_owner.Register(gameObject);
        }

        public void LoadAd()
        {
            m_load.Start(AdsStandIn.Available.Facebook, delegate(bool loaded)
            {
                if (loaded)
                {
                    m_owner.Call(InterstitialAdDidLoad);
                }
                else
                {
                    m_owner.Call(InterstitialAdDidFailWithError, "No fill");
                }
            });
        }

        /// <summary>
        /// False, showing nothing, when no ad is loaded.
        /// </summary>
        public bool Show()
        {
            if (!m_load.Loaded)
            {
                return false;
            }
            m_load.Loaded = false;
            int show = ++m_shows;
            AdsStandIn.Say("Facebook interstitial shown");
            m_owner.Call(InterstitialAdWillLogImpression);
            AdsStandIn.After(AdsStandIn.InterstitialSeconds, delegate()
            {
                if (show != m_shows)
                {
                    return;
                }
                AdsStandIn.Say("Facebook interstitial closed");
                m_owner.Call(interstitialAdDidClose);
            });
            return true;
        }

        /// <summary>
        /// Drops the loaded ad and ends a show without its callbacks. The object can load again.
        /// </summary>
        public void Dispose()
        {
            m_load.Drop();
            m_shows++;
        }
    }

    /// <summary>
    /// Loads a frame after LoadAd (RewardedVideoAdDidLoad); Show logs its impression, plays for
    /// AdsStandIn.RewardedVideoSeconds of game time, then completes (RewardedVideoAdComplete) and
    /// closes (RewardedVideoAdDidClose). Shown once, it must be loaded again; Dispose leaves it
    /// able to load.
    /// </summary>
    public class RewardedVideoAd
    {
        private readonly FacebookOwner m_owner = new FacebookOwner();
        private readonly StandInLoad m_load = new StandInLoad();
        private int m_shows;

        public Action RewardedVideoAdDidLoad { get; set; }
        public Action<string> RewardedVideoAdDidFailWithError { get; set; }
        public Action RewardedVideoAdWillLogImpression { get; set; }
        public Action RewardedVideoAdComplete { get; set; }
        /// <summary>Never called: the stand-in's user never taps an ad.</summary>
        public Action RewardedVideoAdDidClick { get; set; }
        public Action RewardedVideoAdDidClose { get; set; }

        public RewardedVideoAd(string placementId)
        {
        }

        public void Register(GameObject gameObject)
        {
            m_owner.Register(gameObject);
        }

        public void LoadAd()
        {
            m_load.Start(AdsStandIn.Available.Facebook, delegate(bool loaded)
            {
                if (loaded)
                {
                    m_owner.Call(RewardedVideoAdDidLoad);
                }
                else
                {
                    m_owner.Call(RewardedVideoAdDidFailWithError, "No fill");
                }
            });
        }

        /// <summary>
        /// False, showing nothing, when no video is loaded.
        /// </summary>
        public bool Show()
        {
            if (!m_load.Loaded)
            {
                return false;
            }
            m_load.Loaded = false;
            int show = ++m_shows;
            AdsStandIn.Say("Facebook rewarded video shown");
            m_owner.Call(RewardedVideoAdWillLogImpression);
            AdsStandIn.After(AdsStandIn.RewardedVideoSeconds, delegate()
            {
                if (show != m_shows)
                {
                    return;
                }
                AdsStandIn.Say("Facebook rewarded video complete");
                m_owner.Call(RewardedVideoAdComplete);
                if (show != m_shows)
                {
                    return;
                }
                AdsStandIn.Say("Facebook rewarded video closed");
                m_owner.Call(RewardedVideoAdDidClose);
            });
            return true;
        }

        /// <summary>
        /// Drops the loaded video and ends a show without its callbacks. The object can load
        /// again: HDAds calls LoadAd right after it.
        /// </summary>
        public void Dispose()
        {
            m_load.Drop();
            m_shows++;
        }
    }
}
