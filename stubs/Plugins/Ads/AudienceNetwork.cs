// Stand-in for the Facebook Audience Network Unity SDK, namespace AudienceNetwork: the members HDAds calls.
using System;
using PluginStandIns;
using UnityEngine;

namespace AudienceNetwork;

/// <summary>Both ad kinds' load and show; callbacks run only while the registered GameObject (if any) lives.</summary>
internal sealed class FacebookAd
{
    private readonly StandInLoad m_load = new StandInLoad();
    private readonly string m_kind;
    private GameObject m_gameObject;
    private bool m_registered;
    private int m_shows;

    internal FacebookAd(string kind)
    {
        m_kind = kind;
    }

    private bool Alive
    {
        get { return !m_registered || m_gameObject != null; }
    }

    internal void Register(GameObject gameObject)
    {
        m_gameObject = gameObject;
        m_registered = true;
    }

    internal void Call(Action callback)
    {
        if (callback != null && Alive)
        {
            callback();
        }
    }

    // The callbacks are read when the load ends.
    internal void Load(Func<Action> loaded, Func<Action<string>> failed)
    {
        m_load.Start(AdsStandIn.Available.Facebook, delegate(bool ok)
        {
            Action<string> fail = ok ? null : failed();
            if (ok)
            {
                Call(loaded());
            }
            else if (fail != null && Alive)
            {
                fail("No fill");
            }
        });
    }

    /// <summary>False when no ad is loaded; the endings run after seconds of game time unless Dispose came first.</summary>
    internal bool Show(float seconds, Action impression, params Func<Action>[] endings)
    {
        if (!m_load.Loaded)
        {
            return false;
        }
        m_load.Loaded = false;
        int show = ++m_shows;
        AdsStandIn.Say("Facebook " + m_kind + " shown");
        Call(impression);
        AdsStandIn.After(seconds, delegate()
        {
            foreach (Func<Action> ending in endings)
            {
                if (show != m_shows)
                {
                    return;
                }
                Call(ending());
            }
        });
        return true;
    }

    /// <summary>Prints the ad's line and gives back the callback to run.</summary>
    internal Action Say(string what, Action callback)
    {
        AdsStandIn.Say("Facebook " + m_kind + " " + what);
        return callback;
    }

    /// <summary>Drops the loaded ad and ends a show without its callbacks; the ad can load again.</summary>
    internal void Dispose()
    {
        m_load.Drop();
        m_shows++;
    }
}

/// <summary>Loads a frame after LoadAd; shown once, it closes after AdsStandIn.InterstitialSeconds.</summary>
public class InterstitialAd
{
    private readonly FacebookAd m_ad = new FacebookAd("interstitial");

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
        m_ad.Register(gameObject);
    }

    public void LoadAd()
    {
        m_ad.Load(() => InterstitialAdDidLoad, () => InterstitialAdDidFailWithError);
    }

    public bool Show()
    {
        return m_ad.Show(AdsStandIn.InterstitialSeconds, InterstitialAdWillLogImpression,
            () => m_ad.Say("closed", interstitialAdDidClose));
    }
}

/// <summary>Loads a frame after LoadAd; shown once, it plays RewardedVideoSeconds, then completes and closes.</summary>
public class RewardedVideoAd
{
    private readonly FacebookAd m_ad = new FacebookAd("rewarded video");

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
        m_ad.Register(gameObject);
    }

    public void LoadAd()
    {
        m_ad.Load(() => RewardedVideoAdDidLoad, () => RewardedVideoAdDidFailWithError);
    }

    public bool Show()
    {
        return m_ad.Show(AdsStandIn.RewardedVideoSeconds, RewardedVideoAdWillLogImpression,
            () => m_ad.Say("complete", RewardedVideoAdComplete), () => m_ad.Say("closed", RewardedVideoAdDidClose));
    }

    public void Dispose()
    {
        m_ad.Dispose();
    }
}
