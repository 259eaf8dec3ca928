// Stand-in for the Google Mobile Ads (Admob) Unity plug-in, GoogleMobileAds.Api: the members HDAds calls.
using System;
using PluginStandIns;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// The stand-in needs no app id: its ads load whether or not this ran.
        /// </summary>
        public static void Initialize(string appId)
        {
        }
    }

    /// <summary>
    /// The stand-in serves the same ads to every request, so a request carries nothing.
    /// </summary>
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public sealed class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize()
        {
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom,
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>
    /// Loads a frame after LoadAd; Show opens it (IsLoaded turns false) and it closes after
    /// AdsStandIn.InterstitialSeconds of game time.
    /// </summary>
    public class InterstitialAd
    {
        private readonly StandInLoad m_load = new StandInLoad();
        private StandInTimer m_show;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // never raised: the stand-in's user never taps an ad or leaves the app from one
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            m_load.Start(AdsStandIn.Available.Admob, delegate(bool loaded)
            {
                if (loaded)
                {
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                }
            });
        }

        public bool IsLoaded()
        {
            return m_load.Loaded;
        }

        public void Show()
        {
            if (!m_load.Loaded || (m_show != null && m_show.Pending))
            {
                return;
            }
            m_load.Loaded = false;
            AdsStandIn.Say("Admob interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            m_show = AdsStandIn.After(AdsStandIn.InterstitialSeconds, delegate()
            {
                AdsStandIn.Say("Admob interstitial closed");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    /// <summary>
    /// The one shared rewarded video. Loads a frame after LoadAd; Show opens and starts it, and
    /// after AdsStandIn.RewardedVideoSeconds of game time it rewards, then closes.
    /// </summary>
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd s_instance;

        private readonly StandInLoad m_load = new StandInLoad();
        private StandInTimer m_show;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // never raised: the stand-in's user never taps an ad or leaves the app from one
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new RewardBasedVideoAd();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Stand-in only (AdsStandIn.Reset): the next Instance is a new object with no handlers.
        /// </summary>
        internal static void ResetStandIn()
        {
            if (s_instance != null)
            {
                s_instance.m_load.Drop();
            }
            s_instance = null;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_load.Start(AdsStandIn.Available.Admob, delegate(bool loaded)
            {
                if (loaded)
                {
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                }
            });
        }

        public bool IsLoaded()
        {
            return m_load.Loaded;
        }

        public void Show()
        {
            if (!m_load.Loaded || (m_show != null && m_show.Pending))
            {
                return;
            }
            m_load.Loaded = false;
            AdsStandIn.Say("Admob rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            m_show = AdsStandIn.After(AdsStandIn.RewardedVideoSeconds, delegate()
            {
                AdsStandIn.Say("Admob rewarded video rewarded");
                OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
                AdsStandIn.Say("Admob rewarded video closed");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    /// <summary>
    /// A banner is on screen while it is loaded, not hidden and not destroyed; it starts unhidden,
    /// as a new banner view does. Each change of that prints a line.
    /// </summary>
    public class BannerView
    {
        private readonly StandInLoad m_load = new StandInLoad();
        private bool m_hidden;
        private bool m_destroyed;
        private bool m_onScreen;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning disable CS0067 // never raised: the stand-in's user never taps a banner, which would open, close or leave the app
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (m_destroyed)
            {
                return;
            }
            m_load.Start(AdsStandIn.Available.Admob, delegate(bool loaded)
            {
                if (loaded)
                {
                    Refresh();
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                }
            });
        }

        public void Show()
        {
            m_hidden = false;
            Refresh();
        }

        public void Hide()
        {
            m_hidden = true;
            Refresh();
        }

        public void Destroy()
        {
            m_destroyed = true;
            m_load.Drop();
            Refresh();
        }

        private void Refresh()
        {
            bool onScreen = m_load.Loaded && !m_hidden && !m_destroyed;
            if (onScreen != m_onScreen)
            {
                m_onScreen = onScreen;
                AdsStandIn.Say(onScreen ? "Admob banner shown" : "Admob banner hidden");
            }
        }
    }
}
