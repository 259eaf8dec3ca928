// Stand-in for the Tapjoy Unity SDK, namespace TapjoyUnity: the members HDAds calls.
using System;
using PluginStandIns;

namespace TapjoyUnity
{
    /// <summary>
    /// Connect succeeds a frame later (OnConnectSuccess). With AdsStandIn.Available.Tapjoy off
    /// it never connects.
    /// </summary>
    public static class Tapjoy
    {
        public delegate void OnConnectSuccessHandler();

        private static StandInTimer s_connecting;

        public static event OnConnectSuccessHandler OnConnectSuccess;

        internal static bool Connected { get; private set; }

        /// <summary>The user id the offerwall credits (stand-in: kept, never sent anywhere).</summary>
        internal static string UserId { get; private set; }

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

        public static void SetUserID(string userId)
        {
            UserId = userId;
        }

        /// <summary>
        /// Stand-in only (AdsStandIn.Reset): not connected, no subscribers.
        /// </summary>
        internal static void ResetStandIn()
        {
            s_connecting = null;
            Connected = false;
            UserId = null;
            OnConnectSuccess = null;
        }
    }

    /// <summary>
    /// Once connected, RequestContent makes the content ready a frame later. ShowContent shows it
    /// (it must be requested again after) and it is dismissed (OnContentDismiss) after
    /// AdsStandIn.OfferwallSeconds of game time; a placement whose name names a video plays for
    /// AdsStandIn.RewardedVideoSeconds and reports OnVideoComplete before its dismissal.
    /// </summary>
    public class TJPlacement
    {
        public delegate void OnContentDismissHandler(TJPlacement placement);
        public delegate void OnVideoCompleteHandler(TJPlacement placement);

        private readonly string m_name;
        private readonly StandInLoad m_content = new StandInLoad();
        private StandInTimer m_show;

        public static event OnContentDismissHandler OnContentDismiss;
        public static event OnVideoCompleteHandler OnVideoComplete;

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

        /// <summary>
        /// Asks for content; does nothing before Tapjoy has connected or while it is switched off.
        /// </summary>
        public void RequestContent()
        {
            if (!Tapjoy.Connected || !AdsStandIn.Available.Tapjoy)
            {
                return;
            }
            m_content.Start(true, null);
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
            bool video = m_name != null && m_name.IndexOf("video", StringComparison.OrdinalIgnoreCase) >= 0;
            AdsStandIn.Say("Tapjoy " + m_name + " shown");
            m_show = AdsStandIn.After(video ? AdsStandIn.RewardedVideoSeconds : AdsStandIn.OfferwallSeconds, delegate()
            {
                if (video)
                {
                    AdsStandIn.Say("Tapjoy " + m_name + " video complete");
                    OnVideoComplete?.Invoke(this);
                }
                AdsStandIn.Say("Tapjoy " + m_name + " dismissed");
                OnContentDismiss?.Invoke(this);
            });
        }

        /// <summary>
        /// Stand-in only (AdsStandIn.Reset): no subscribers.
        /// </summary>
        internal static void ResetStandIn()
        {
            OnContentDismiss = null;
            OnVideoComplete = null;
        }
    }
}
