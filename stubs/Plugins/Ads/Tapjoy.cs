// Stand-in for the Tapjoy Unity SDK, namespace TapjoyUnity: the members HDAds calls.
using PluginStandIns;

namespace TapjoyUnity;

/// <summary>Connect succeeds a frame later (OnConnectSuccess); never while AdsStandIn.Available.Tapjoy is off.</summary>
public static class Tapjoy
{
    public delegate void OnConnectSuccessHandler();

    private static StandInTimer s_connecting;

    public static event OnConnectSuccessHandler OnConnectSuccess;

    internal static bool Connected { get; private set; }

    public static void Connect(string sdkKey)
    {
        if (!AdsStandIn.Available.Tapjoy || (s_connecting != null && s_connecting.Pending))
        {
            return;
        }
        s_connecting = AdsStandIn.After(AdsStandIn.LoadSeconds, delegate()
        {
            s_connecting = null;
            Connected = true;
            AdsStandIn.Say("Tapjoy connected");
            OnConnectSuccess?.Invoke();
        });
    }

    /// <summary>
    /// The user id is ignored in this stub, unlike the Tapjoy SDK, which sets it as the user's id
    /// with the Tapjoy service.
    /// </summary>
    public static void SetUserID(string userId)
    {
    }

    internal static void ResetStandIn()
    {
        s_connecting = null;
        Connected = false;
        OnConnectSuccess = null;
    }
}

/// <summary>Content is ready a frame after RequestContent; shown, it is dismissed after OfferwallSeconds.</summary>
public class TJPlacement
{
    public delegate void OnContentDismissHandler(TJPlacement placement);
    public delegate void OnVideoCompleteHandler(TJPlacement placement);

    private readonly string m_name;
    private readonly StandInLoad m_content = new StandInLoad();
    private StandInTimer m_show;

    public static event OnContentDismissHandler OnContentDismiss;
    /// <summary>Never raised, so not kept: the game's one placement is its offerwall, which plays no video.</summary>
    public static event OnVideoCompleteHandler OnVideoComplete
    {
        add { }
        remove { }
    }

    private TJPlacement(string name)
    {
        m_name = name;
    }

    public static TJPlacement CreatePlacement(string name)
    {
        return new TJPlacement(name);
    }

    public string GetName()
    {
        return m_name;
    }

    public void RequestContent()
    {
        if (Tapjoy.Connected && AdsStandIn.Available.Tapjoy)
        {
            m_content.Start(true, null);
        }
    }

    public bool IsContentReady()
    {
        return m_content.Loaded;
    }

    public void ShowContent()
    {
        if (!m_content.Loaded || (m_show != null && m_show.Pending))
        {
            return;
        }
        m_content.Loaded = false;
        AdsStandIn.Say("Tapjoy " + m_name + " shown");
        m_show = AdsStandIn.After(AdsStandIn.OfferwallSeconds, delegate()
        {
            AdsStandIn.Say("Tapjoy " + m_name + " dismissed");
            OnContentDismiss?.Invoke(this);
        });
    }

    internal static void ResetStandIn()
    {
        OnContentDismiss = null;
    }
}
