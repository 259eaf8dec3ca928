// Stand-in for the Google Mobile Ads (Admob) Unity plug-in, GoogleMobileAds.Api: the members HDAds calls.
using System;
using PluginStandIns;

namespace GoogleMobileAds.Api;

public static class MobileAds
{
    /// <summary>
    /// The app id is ignored and nothing is set up, unlike the plugin, which initializes the SDK
    /// with it.
    /// </summary>
    public static void Initialize(string appId)
    {
    }
}

/// <summary>The stand-in serves the same ads to every request, so a request carries nothing.</summary>
public class AdRequest
{
    private AdRequest()
    {
    }

    public class Builder
    {
        /// <summary>
        /// The device id is dropped here; in the plugin it marks that device to receive test ads.
        /// </summary>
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

    private AdSize()
    {
    }
}

public enum AdPosition
{
    Bottom,
}

public class AdFailedToLoadEventArgs : EventArgs
{
    public string Message { get; set; }
}

public class Reward : EventArgs
{
}

internal static class Admob
{
    /// <summary>Loaded a frame later, or failed when Admob is switched off; handlers are read when it ends.</summary>
    internal static void Load(StandInLoad load, object ad, Func<EventHandler<EventArgs>> loaded,
        Func<EventHandler<AdFailedToLoadEventArgs>> failed, Action beforeLoaded = null)
    {
        load.Start(AdsStandIn.Available.Admob, delegate(bool ok)
        {
            if (ok)
            {
                beforeLoaded?.Invoke();
                loaded()?.Invoke(ad, EventArgs.Empty);
            }
            else
            {
                failed()?.Invoke(ad, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        });
    }
}

/// <summary>Loads a frame after LoadAd; shown, it is used up and closes after AdsStandIn.InterstitialSeconds.</summary>
public class InterstitialAd
{
    private readonly StandInLoad m_load = new StandInLoad();
    private StandInTimer m_show;

    public event EventHandler<EventArgs> OnAdLoaded;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
    public event EventHandler<EventArgs> OnAdOpening;
    public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // never raised: the stand-in's user never leaves the app from an ad
    public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

    /// <summary>
    /// The ad unit id is ignored, while the plugin builds its interstitial for that unit.
    /// </summary>
    public InterstitialAd(string adUnitId)
    {
    }

    public void LoadAd(AdRequest request)
    {
        Admob.Load(m_load, this, () => OnAdLoaded, () => OnAdFailedToLoad);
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

/// <summary>The one shared rewarded video: shown, it rewards and closes after AdsStandIn.RewardedVideoSeconds.</summary>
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
#pragma warning disable CS0067 // never raised: the stand-in's user never leaves the app from an ad
    public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

    private RewardBasedVideoAd()
    {
    }

    public static RewardBasedVideoAd Instance
    {
        get { return s_instance ?? (s_instance = new RewardBasedVideoAd()); }
    }

    // The next Instance is a new object with no handlers.
    internal static void ResetStandIn()
    {
        s_instance?.m_load.Drop();
        s_instance = null;
    }

    /// <summary>
    /// Neither the request nor the ad unit id is used, unlike the plugin, which requests a video
    /// for that unit.
    /// </summary>
    public void LoadAd(AdRequest request, string adUnitId)
    {
        Admob.Load(m_load, this, () => OnAdLoaded, () => OnAdFailedToLoad);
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
            OnAdRewarded?.Invoke(this, new Reward());
            AdsStandIn.Say("Admob rewarded video closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        });
    }
}

/// <summary>On screen while loaded and not hidden (a new banner is not hidden); each change of that prints a line.</summary>
public class BannerView
{
    private readonly StandInLoad m_load = new StandInLoad();
    private bool m_hidden;
    private bool m_onScreen;

    public event EventHandler<EventArgs> OnAdLoaded;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning disable CS0067 // never raised: the stand-in's user never taps a banner
    public event EventHandler<EventArgs> OnAdOpening;
    public event EventHandler<EventArgs> OnAdClosed;
    public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

    /// <summary>
    /// Unit id, size and position are all ignored; the plugin places a banner of that size at that
    /// position.
    /// </summary>
    public BannerView(string adUnitId, AdSize adSize, AdPosition position)
    {
    }

    public void LoadAd(AdRequest request)
    {
        Admob.Load(m_load, this, () => OnAdLoaded, () => OnAdFailedToLoad, Refresh);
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

    private void Refresh()
    {
        bool onScreen = m_load.Loaded && !m_hidden;
        if (onScreen != m_onScreen)
        {
            m_onScreen = onScreen;
            AdsStandIn.Say(onScreen ? "Admob banner shown" : "Admob banner hidden");
        }
    }
}
