/*
 * Wraps three ad networks (Unity Ads, AdMob and Facebook Audience Network) behind one persistent
 * component that shows interstitial and rewarded video ads, plus a Tapjoy offerwall whose rewards
 * are fetched from a game server. Init must run before any show call, because it creates every ad
 * object and requests the first loads. The two show coroutines try one network per frame in a
 * fixed rotation and give up after three switches. Rewarded results from any network are written
 * into ADFinishedType, and LateUpdate later hands that value to the caller's callback and releases
 * the DataManager touch block. After each dismissal, the ad objects are reloaded so that the next
 * request finds content ready.
 */
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.Events;
using AudienceNetwork;
using System.Collections;
using HDPopup;
using System;
using LitJson;
using HDTextLanguage;
using TapjoyUnity;

public class HDAds : MonoBehaviour
{
    /// <summary>
    /// Result passed to an AdsResultCallback. None means that no result is pending, so LateUpdate
    /// does nothing while the field holds it.
    /// </summary>
    public enum HDRewardAdResultType
    {
        None = 0,
        Finished,
        Failed,
        Skipped,
        Max,
    }
    /// <summary>
    /// The rotation code steps through these values by adding one and wraps Unity back to 0, so the
    /// order Facebook=0, Google=1, Unity=2 fixes the order in which networks are tried. Max is not
    /// reached by that arithmetic.
    /// </summary>
    public enum HDAdsType
    {
        Facebook = 0,
        Google,
        Unity,
        Max
    }

    /// <summary>
    /// Invoked once from LateUpdate with Finished, Failed or Skipped after a ShowRewardAD call
    /// resolves.
    /// </summary>
    public delegate void AdsResultCallback(HDRewardAdResultType result);

    [Header("UnityAds")]
    private static readonly string UnityGameID = "YOUR_UNITY_GAME_ID";
    private static readonly string UnityInterstitialPID = "interstitial";
    private static readonly string UnityRewardPID = "rewardedVideo";

    [Header("AdmobAds")]
    private static readonly string MobileAdsInitKey = "YOUR_ADMOB_APP_ID";

    /// <summary>
    /// One AdMob interstitial object is created per entry, and interstitialType indexes into this
    /// array, wrapping at its length.
    /// </summary>
    public static readonly string[] InterstitialAdKey = { "YOUR_ADMOB_INTERSTITIAL_ID_1",
                                                        "YOUR_ADMOB_INTERSTITIAL_ID_2",
                                                        "YOUR_ADMOB_INTERSTITIAL_ID_3",
                                                        "YOUR_ADMOB_INTERSTITIAL_ID_4"};

    private static readonly string AdmobRewardID = "YOUR_ADMOB_REWARD_ID";

    private static readonly string AdmobBannerID = "YOUR_ADMOB_BANNER_ID";

    [Header("FacebookAds")]
    private static readonly string FacebookInterstitialKey = "YOUR_FACEBOOK_INTERSTITIAL_PLACEMENT_ID";
    private static readonly string FacebookRewardVideoKey = "YOUR_FACEBOOK_REWARD_VIDEO_PLACEMENT_ID";

    public static bool PermissionCompleteFlag = false;


    private static HDAds _instance;
    /// <summary>
    /// Lazily resolves the singleton: it uses an HDAds already in the scene if there is one,
    /// otherwise it creates a GameObject that survives scene loads and adds the component to it.
    /// </summary>
    public static HDAds instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(HDAds)) as HDAds;
                if (_instance == null)
                {
                    var obj = new GameObject("HDAds");
                    DontDestroyOnLoad(obj);
                    _instance = obj.AddComponent(typeof(HDAds)) as HDAds;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Network to try first for the next interstitial. It is advanced after each show so that
    /// consecutive calls start from different networks.
    /// </summary>
    private HDAdsType mAdsType = HDAdsType.Facebook;
    /// <summary>
    /// Rotation state for rewarded video, kept apart from the interstitial rotation.
    /// </summary>
    private HDAdsType mRewardAdType = HDAdsType.Facebook;
    /// <summary>
    /// Callback from the latest ShowRewardAD call. A later call replaces it.
    /// </summary>
    private AdsResultCallback mCurrentCallback = null;

    //Facebook
    private bool mFacebookInterstitialisLoaded = false;
    /// <summary>
    /// Set by the Facebook load delegates and cleared when the ad is shown, so each loaded Facebook
    /// ad is shown at most once.
    /// </summary>
    private bool mFacebookRewardVideoisLoaded = false;
    private AudienceNetwork.InterstitialAd mFacebookInterstitial = null;
    private RewardedVideoAd mFacebookRewardedVideo = null;

    //Admob
    private GoogleMobileAds.Api.InterstitialAd[] mAdmobInterstitials = null;
    private RewardBasedVideoAd mAdmobRewardVideo = null;
    private BannerView mAdmobBannerView = null;

    //Tapjoy
    private static string ServerURL
    {
        get
        {
            return "https://offerwall-api.example/prod";
        }
    }

    /// <summary>
    /// Endpoint that requestRewards calls after the offerwall closes, built by appending the Tapjoy
    /// offerwall path to ServerURL.
    /// </summary>
    private static string TapjoyURL
    {
        get
        {
            return string.Format("{0}/offerwall/tapjoy", ServerURL);
        }
    }

    private TJPlacement mTapjoyOfferwall = null;
    private TJPlacement mTapjoyInterstitial = null;
    private TJPlacement mTapjoyRewardVideo = null;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Index of the AdMob interstitial that is shown or reloaded next. The AdMob failure and close
    /// handlers advance it through NextinterstitialType.
    /// </summary>
    int interstitialType = 0;
    public void Init()
    {
        // 광고 초기화.
        Monetization.Initialize(UnityGameID, false);

        // 어드민 광고 기본
        MobileAds.Initialize(MobileAdsInitKey);
        // 전면 광고
        mAdmobInterstitials = new GoogleMobileAds.Api.InterstitialAd[InterstitialAdKey.Length];

        // All interstitial slots share the same handlers, so the handlers act on the slot at
        // interstitialType rather than on the sender.
        for (int i = 0; i < InterstitialAdKey.Length; i++)
        {
            mAdmobInterstitials[i] = new GoogleMobileAds.Api.InterstitialAd(InterstitialAdKey[i]);
            mAdmobInterstitials[i].OnAdLoaded += HandleOnAdLoaded;
            mAdmobInterstitials[i].OnAdFailedToLoad += HandleOnAdFailedToLoad;
            mAdmobInterstitials[i].OnAdOpening += HandleOnAdOpened;
            mAdmobInterstitials[i].OnAdClosed += HandleOnAdClosed;
            mAdmobInterstitials[i].OnAdLeavingApplication += HandleOnAdLeavingApplication;

            AdRequest request = new AdRequest.Builder().Build();
            mAdmobInterstitials[i].LoadAd(request);
        }

        interstitialType = 0;

        // Bottom banner, hidden until the Game scene shows it with ChangeBottomBannerState.
        mAdmobBannerView = new BannerView(AdmobBannerID, AdSize.Banner, AdPosition.Bottom);
        mAdmobBannerView.OnAdLoaded += HandleBannerOnAdLoaded;
        mAdmobBannerView.OnAdFailedToLoad += HandleBannerOnAdFailedToLoad;
        mAdmobBannerView.OnAdOpening += HandleBannerOnAdOpened;
        mAdmobBannerView.OnAdClosed += HandleBannerOnAdClosed;
        mAdmobBannerView.OnAdLeavingApplication += HandleBannerOnAdLeavingApplication;
        // The banner is hidden before its first load, so it stays out of view until
        // ChangeBottomBannerState shows it.
        mAdmobBannerView.Hide();
        mAdmobBannerView.LoadAd(new AdRequest.Builder().Build());

        // 보상형 비디오 어드민
        mAdmobRewardVideo = RewardBasedVideoAd.Instance;

        mAdmobRewardVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        mAdmobRewardVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        mAdmobRewardVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        mAdmobRewardVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        mAdmobRewardVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        mAdmobRewardVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        mAdmobRewardVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // Load an video ad.
        AdRequest videorequest = new AdRequest.Builder().Build();
        mAdmobRewardVideo.LoadAd(videorequest, AdmobRewardID);

        //////////

        mFacebookInterstitial = new AudienceNetwork.InterstitialAd(FacebookInterstitialKey);
        mFacebookInterstitial.Register(this.gameObject);

        // 광고가 로드 되었습니다. 광고를 표시 할 준비가되었습니다.
        mFacebookInterstitial.InterstitialAdDidLoad = (delegate()
        {
            mFacebookInterstitialisLoaded = true;

            Debug.Log("TelviNo mFacebookInterstitialisLoaded");
        });

        // 광고가 로드 할 수 없었다고. 오류 개체에는 자세한 정보가 포함되어 있습니다.
        mFacebookInterstitial.InterstitialAdDidFailWithError = (delegate(string error)
        {
            Debug.Log("TelviNo InterstitialAdDidFailWithError : " + error);
        });

        // 광고가 표시 될 때 호출됩니다.
        mFacebookInterstitial.InterstitialAdWillLogImpression = (delegate()
        {
            Debug.Log("TelviNo InterstitialAdWillLogImpression");
        });

        // 광고는 애플리케이션에서 분리되는 경우가 호출됩니다.
        // 예) 응용 프로그램 스토어로 리디렉션.
        mFacebookInterstitial.InterstitialAdDidClick = (delegate()
        {
            Debug.Log("TelviNo InterstitialAdDidClick");
        });

        // 광고 클릭 후 풀 스크린 경험 복귀시 호출됩니다.
        mFacebookInterstitial.interstitialAdDidClose = (delegate()
        {
            // Reloads as soon as the ad is dismissed, so a later InterstitialShow can find
            // mFacebookInterstitialisLoaded set again.
            mFacebookInterstitial.LoadAd();
            Debug.Log("TelviNo interstitialAdDidClose");
        });

        // 광고로드를 요청합니다.
        mFacebookInterstitial.LoadAd();


        //////

        mFacebookRewardedVideo = new RewardedVideoAd(FacebookRewardVideoKey);
        mFacebookRewardedVideo.Register(this.gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.

        mFacebookRewardedVideo.RewardedVideoAdDidLoad = (delegate()
        {
            mFacebookRewardVideoisLoaded = true;

            Debug.Log("TelviNo FacebookRewardedVideoAdDidLoad");
        });

        // 광고가 로드되지 않은 경우트리거.
        mFacebookRewardedVideo.RewardedVideoAdDidFailWithError = (delegate(string error)
        {
            Debug.Log("TelviNo FacebookRewardedVideoAdDidFailWithError : " + error);
        });

        // 광고가 표시 될 때 호출됩니다.
        mFacebookRewardedVideo.RewardedVideoAdWillLogImpression = (delegate()
        {
            Debug.Log("TelviNo RewardedVideoAdWillLogImpression");
        });

        // 광고가 완성되면 트리거 (플레이어는 리워드를받을 수 있어야 함).
        mFacebookRewardedVideo.RewardedVideoAdComplete = (delegate()
        {
            Debug.Log("TelviNo RewardedVideoAdComplete");
            DataManager.instance.TouchBlock(false);
            // Completion counts as a finished reward. LateUpdate picks this up and calls the
            // stored callback.
            ADFinishedType = HDRewardAdResultType.Finished;
        });

        // 광고 클릭에 트리거.
        mFacebookRewardedVideo.RewardedVideoAdDidClick = (delegate()
        {
            Debug.Log("TelviNo RewardedVideoAdDidClick");
        });

        // 광고가 끝나면 트리거 비디오에 대한 컨트롤을 사용하는 응용 프로그램을 다시 제공.
        mFacebookRewardedVideo.RewardedVideoAdDidClose = (delegate()
        {
            Debug.Log("TelviNo RewardedVideoAdDidClose");

            if (mFacebookRewardedVideo != null)
            {
                mFacebookRewardedVideo.Dispose();
            }
            mFacebookRewardedVideo.LoadAd();
        });

        // 광고로드를 요청합니다.
        mFacebookRewardedVideo.LoadAd();


        // tapjoy
        Debug.Log("C#: Try Tapjoy Connection");

        TJPlacement.OnContentDismiss += OnTapjoyPlacementContentDismiss;
        TJPlacement.OnVideoComplete += OnVideoComplete;
        Tapjoy.OnConnectSuccess += OnTapjoyConnectSuccess;

        // Connection is asynchronous. The offerwall placement is only created once
        // OnTapjoyConnectSuccess fires.
        Tapjoy.Connect("YOUR_TAPJOY_SDK_KEY");

        mRewardAdType = HDAdsType.Facebook;
        mAdsType = HDAdsType.Facebook;
    }

    /// <summary>
    /// Sets the network to try first, then starts the same search as the overload without
    /// arguments.
    /// </summary>
    public void InterstitialShow(HDAdsType adsType)
    {
        mAdsType = adsType;
        StartCoroutine(ShowInterstitialAdWhenReady());
    }

    public void InterstitialShow()
    {
        StartCoroutine(ShowInterstitialAdWhenReady());
    }

    /// <summary>
    /// Searches for a ready interstitial. Each frame it tests the current network; a network that
    /// is not ready sets waitTime past one second, so the next frame moves to the next network.
    /// Trace starting at Facebook with nothing loaded: frame 1 tries Facebook, frame 2 switches to
    /// Google (fcount 1), frame 3 switches to Unity (fcount 2), and frame 4 switches back to
    /// Facebook (fcount 3) and stops without showing anything.
    /// </summary>
    private IEnumerator ShowInterstitialAdWhenReady()
    {
        float waitTime = 0;
        int fcount = 0;
        while (true)
        {
            waitTime += Time.deltaTime;
            if (waitTime >= 1.0f)
            {
                // Unity is the last value, so it wraps to Facebook. Facebook and Google move to
                // the next value.
                mAdsType = mAdsType == HDAdsType.Unity ? 0 : mAdsType + 1;
                Debug.Log("TelviNo InterstitialAd mAdsType : " + mAdsType);
                waitTime = 0.0f;
                // The third switch ends the search before the new network is tested, so each
                // network gets one try per call.
                fcount++;
                if (fcount == 3)
                {
                    Debug.Log("TelviNo InterstitialAd No");
                    break;
                }
            }

            switch(mAdsType)
            {
                case HDAdsType.Facebook:
                    if (mFacebookInterstitialisLoaded)
                    {
                        Debug.Log("TelviNo InterstitialAd Show : " + mAdsType);
                        // Advances the starting network before showing. With this expression
                        // Facebook moves to Google.
                        mAdsType = mAdsType == HDAdsType.Google ? 0 : mAdsType + 1;

                        if (mFacebookInterstitial != null)
                        {
                            mFacebookInterstitial.Show();
                        }
                        // Cleared because a shown ad cannot be shown again. The close delegate
                        // reloads it.
                        mFacebookInterstitialisLoaded = false;
                        yield break;
                    }
                    else
                    {
                        if (mFacebookInterstitial != null)
                        {
                            // Asks for a new load so a later attempt may succeed.
                            mFacebookInterstitial.LoadAd();
                        }

                        Debug.Log("TelviNo InterstitialAd No Ready : " + mAdsType);
                        // Forces a switch to the next network on the next frame instead of waiting
                        // out the second.
                        waitTime = 2.0f;
                    }
                    break;
                case HDAdsType.Google:
                    // Only the slot at interstitialType is checked. Other slots that have loaded
                    // are not considered here.
                    if (this.mAdmobInterstitials[interstitialType].IsLoaded())
                    {
                        Debug.Log("TelviNo InterstitialAd Show : " + mAdsType);
                        // Google wraps to Facebook, so the next interstitial starts with Facebook.
                        mAdsType = mAdsType == HDAdsType.Google ? 0 : mAdsType + 1;
                        this.mAdmobInterstitials[interstitialType].Show();

                        yield break;
                    }
                    else
                    {
                        AdRequest request = new AdRequest.Builder().Build();
                        this.mAdmobInterstitials[interstitialType].LoadAd(request);

                        Debug.Log("TelviNo InterstitialAd No Ready : " + mAdsType);
                        waitTime = 2.0f;
                    }
                    break;
                case HDAdsType.Unity:
                    if (Monetization.IsReady(UnityInterstitialPID))
                    {
                        ShowAdPlacementContent ad = Monetization.GetPlacementContent(UnityInterstitialPID) as ShowAdPlacementContent;

                        if (ad != null)
                        {
                            Debug.Log("TelviNo InterstitialAd Show : " + mAdsType);
                            mAdsType = mAdsType == HDAdsType.Unity ? 0 : mAdsType + 1;
                            ad.Show();
                        }

                        // Ends the search once the Unity placement reports ready, whether or not
                        // its content is a ShowAdPlacementContent.
                        yield break;
                    }
                    else
                    {
                        Debug.Log("TelviNo InterstitialAd No Ready : " + mAdsType);
                        waitTime = 2.0f;
                    }

                    break;
            }


            yield return null;
        }
    }

    /// <summary>
    /// Completion handler for Unity rewarded ads. It converts the Unity ShowResult into an
    /// HDRewardAdResultType for LateUpdate, but only when a callback is waiting; otherwise no
    /// result is recorded. The touch block is released in either case.
    /// </summary>
    private void OnResultCallBack(UnityEngine.Monetization.ShowResult result)
    {
        Debug.Log("TelviNo Ads Result : " + result);

        if (mCurrentCallback != null)
        {
            switch (result)
            {
                case UnityEngine.Monetization.ShowResult.Finished:
                    ADFinishedType = HDRewardAdResultType.Finished;
                    break;
                case UnityEngine.Monetization.ShowResult.Failed:
                    ADFinishedType = HDRewardAdResultType.Failed;
                    break;
                case UnityEngine.Monetization.ShowResult.Skipped:
                    ADFinishedType = HDRewardAdResultType.Skipped;
                    break;
            }
        }

        DataManager.instance.TouchBlock(false);

        // Initialization is repeated when the reward placement is not ready, so a later request
        // can find content.
        if (!UnityEngine.Monetization.Monetization.IsReady(UnityRewardPID))
        {
            UnityEngine.Monetization.Monetization.Initialize(UnityGameID, false);
        }
    }

    /// <summary>
    /// Pending rewarded result, shared between the network callbacks, the ShowRewardAD coroutine
    /// and LateUpdate. Anything other than None is delivered once and then reset.
    /// </summary>
    private HDRewardAdResultType ADFinishedType;

    /// <summary>
    /// Entry point for rewarded ads. Touches stay blocked until a result is delivered or a close
    /// handler releases them.
    /// </summary>
    public void ShowRewardAD(AdsResultCallback callback = null)
    {
        mCurrentCallback = callback;

        DataManager.instance.TouchBlock(true, true);

        // Cleared so that a result left from an earlier ad is not delivered to the new callback.
        ADFinishedType = HDRewardAdResultType.None;

        StartCoroutine(ShowRewardAD());
    }

    /// <summary>
    /// Same rotation as the interstitial search: three switches end it. A waitTime of 5 on a
    /// network that is not ready forces the switch on the next frame.
    /// </summary>
    private IEnumerator ShowRewardAD()
    {
        float waitTime = 0;
        int fcount = 0;
        while (true)
        {
            waitTime += Time.deltaTime;
            if (waitTime >= 1.0f)
            {
                mRewardAdType = mRewardAdType == HDAdsType.Unity ? 0 : mRewardAdType + 1;
                waitTime = 0.0f;
                fcount++;
                if (fcount == 3)
                {
                    break;
                }
            }

            // Restores the touch block on each frame of the search in case something released it
            // meanwhile.
            if (!DataManager.instance.mTouchBlockFlag)
            {
                DataManager.instance.TouchBlock(true, true);
            }

            switch (mRewardAdType)
            {
                case HDAdsType.Facebook:
                    if (mFacebookRewardVideoisLoaded)
                    {
                        // After a Facebook show the next reward starts at Google. Google and Unity
                        // wrap to Facebook.
                        mRewardAdType = mRewardAdType == HDAdsType.Google ? 0 : mRewardAdType + 1;

                        mFacebookRewardedVideo.Show();
                        // The Facebook completion delegate sets the result later, while the ad
                        // plays, not here.
                        mFacebookRewardVideoisLoaded = false;

                        yield break;
                    }
                    else
                    {
                        mFacebookRewardedVideo.LoadAd();
                        waitTime = 5.0f;
                    }
                    break;
                case HDAdsType.Google:
                    if (this.mAdmobRewardVideo.IsLoaded())
                    {
                        mRewardAdType = mRewardAdType == HDAdsType.Google ? 0 : mRewardAdType + 1;

                        this.mAdmobRewardVideo.Show();

                        yield break;
                    }
                    else
                    {
                        AdRequest videorequest = new AdRequest.Builder().Build();
                        this.mAdmobRewardVideo.LoadAd(videorequest, AdmobRewardID);
                        waitTime = 5.0f;
                    }
                    break;
                case HDAdsType.Unity:
                    if (Monetization.IsReady(UnityRewardPID))
                    {
                        ShowAdPlacementContent ad = Monetization.GetPlacementContent(UnityRewardPID) as ShowAdPlacementContent;

                        if (ad != null)
                        {
                            mRewardAdType = mRewardAdType == HDAdsType.Unity ? 0 : mRewardAdType + 1;
                            // Passing OnResultCallBack means the Unity result arrives through that
                            // method rather than through ADFinishedType directly.
                            ad.Show(OnResultCallBack);
                            yield break;
                        }
                    }
                    else
                    {
                        // For initial run, fetch ad from server upon reward ad request
                        Monetization.Initialize(UnityGameID, false);
                        waitTime = 5.0f;
                    }
                    break;
            }

            yield return null;
        }

        // Reached only when all three switches pass without a show, so the caller receives Failed
        // on the next LateUpdate.
        ADFinishedType = HDRewardAdResultType.Failed;
    }

    void Update()
    {

    }

    /// <summary>
    /// Delivers a pending rewarded result once per frame, on the main thread: it invokes the
    /// callback, resets the result to None and releases the touch block. With no callback stored,
    /// the result is still cleared.
    /// </summary>
    void LateUpdate()
    {
        if (ADFinishedType != HDRewardAdResultType.None)
        {
            if (mCurrentCallback != null)
            {
                mCurrentCallback.Invoke(ADFinishedType);
            }

            ADFinishedType = HDRewardAdResultType.None;
            DataManager.instance.TouchBlock(false);
        }
    }

    /// <summary>
    /// Moves to the next AdMob interstitial slot, wrapping past the end. With four keys the index
    /// goes 0, 1, 2, 3, 0.
    /// </summary>
    public void NextinterstitialType()
    {
        interstitialType++;
        if (interstitialType >= InterstitialAdKey.Length)
        {
            interstitialType = 0;
        }
    }

    #region Admob 전면AD
    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        print("TelviNo HandleAdLoaded event received");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // A failed load reloads the current slot and then moves the index on, so the next show
        // checks a different slot.
        print("TelviNo HandleFailedToReceiveAd event received with message: " + args.Message);

        // Handle the ad failed to load event.

        AdRequest request = new AdRequest.Builder().Build();
        mAdmobInterstitials[interstitialType].LoadAd(request);

        NextinterstitialType();
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        print("TelviNo HandleAdOpened event received");
    }

    /// <summary>
    /// The slot at interstitialType is the one just shown, so it is reloaded before the index moves
    /// on.
    /// </summary>
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        print("TelviNo HandleAdClosed event received");

        AdRequest request = new AdRequest.Builder().Build();
        mAdmobInterstitials[interstitialType].LoadAd(request);

        NextinterstitialType();
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        print("TelviNo HandleAdLeavingApplication event received");
    }

    #endregion

    #region Admob 보상형 비디오AD

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("TelviNo HandleRewardBasedVideoLoaded");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("TelviNo VideoFailedToLoad : " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Debug.Log("TelviNo BasedVideoOpened");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("TelviNo BasedVideoStarted");
    }

    /// <summary>
    /// The only AdMob path that records a reward. The touch block is released here as well as on
    /// close.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        DataManager.instance.TouchBlock(false);
        ADFinishedType = HDRewardAdResultType.Finished;
    }

    /// <summary>
    /// Closing releases touches but sets no result. If no reward event fired, LateUpdate has
    /// nothing to deliver.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        DataManager.instance.TouchBlock(false);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }
    #endregion

    #region Tapjoy

    /// <summary>
    /// Runs after Tapjoy.Connect succeeds. It ties Tapjoy to the game's unique ID, then creates and
    /// preloads the offerwall placement that ShowOfferwall uses.
    /// </summary>
    private void OnTapjoyConnectSuccess()
    {
        Debug.Log("TelviNo Tapjoy Connection Success");
        Tapjoy.SetUserID(DataManager.instance.UniqueID);

        mTapjoyOfferwall = TJPlacement.CreatePlacement("Offerwall");
        mTapjoyOfferwall.RequestContent();
    }

    /// <summary>
    /// Shared by every Tapjoy placement. It re-requests content for whichever placement closed, and
    /// only the offerwall triggers a reward query. The handler is static, so the coroutine runs on
    /// DataManager.instance.
    /// </summary>
    private static void OnTapjoyPlacementContentDismiss(TJPlacement placement)
    {
        Debug.Log("TelviNo Tapjoy OnTapjoyPlacementContentDismiss : " + placement.GetName());
        placement.RequestContent();
        if (placement.GetName().Equals("Offerwall"))
        {
            DataManager.instance.StartCoroutine(
               requestRewards(TapjoyURL)
           );
        }
    }

    private void OnVideoComplete(TJPlacement placement)
    {
        Debug.Log("TelviNo Tapjoy OnVideoComplete : " + placement.GetName());
        // Tapjoy video completion feeds the same pending result as the other networks.
        ADFinishedType = HDRewardAdResultType.Finished;
    }

    /// <summary>
    /// Shows the offerwall if its content is ready; otherwise it requests content, and the user
    /// must call again. Before the Tapjoy connection succeeds, mTapjoyOfferwall is null and the
    /// call does nothing.
    /// </summary>
    public void ShowOfferwall()
    {
        if (mTapjoyOfferwall != null)
        {
            if (mTapjoyOfferwall.IsContentReady())
            {
                mTapjoyOfferwall.ShowContent();
            }
            else
            {
                mTapjoyOfferwall.RequestContent();
            }
        }
    }

    /// <summary>
    /// Static flag that marks a reward query in progress. It is shared by every coroutine started
    /// through requestRewards.
    /// </summary>
    private static bool m_bIsRequesting = false;
    /// <summary>
    /// Queries the server for offerwall rewards, by POST through HDPostParameter by default or by
    /// GET with the cloud access ID as uuid. A reply such as result 0, rewards 50 adds 50 cash and
    /// shows the localized offerwall text formatted with 50.
    /// </summary>
    private static IEnumerator requestRewards(string URL, bool isPost = true)
    {
        Debug.Log("TelviNo requestRewards");
        if (m_bIsRequesting)
        {
            m_bIsRequesting = false;
            yield break;
        }
        m_bIsRequesting = true;

        WWW req = null;
        if (isPost)
        {
            var param = new HDPostParameter();
            req = param.MakeRequest(URL);
        }
        else
        {
            req = new WWW(string.Format("{0}?uuid={1}", URL, HDModel.CloudSaveManager.GetAccessId()));
        }

        float st = Time.realtimeSinceStartup;

        // Polls each frame for at most five real-time seconds. realtimeSinceStartup keeps counting
        // when Time.timeScale is zero. An answer not done by then is not read.
        while (!req.isDone && (Time.realtimeSinceStartup - st) < 5.0f)
        {
            yield return null;
        }

        // A request that timed out or failed is ignored, and no cash is added.
        if (req.isDone && req.error == null)
        {
            HDModel.HDJson json = HDModel.HDJson.ParseJson(req.text);
            Debug.Log("TelviNo result : " + req.text);

            // A missing result key or a non-zero result means no reward. A rewards value of zero
            // or less is also skipped.
            if (json.HasKey("result") && json.GetInt32("result") == 0)
            {
                int rewards = json.GetInt32("rewards");
                if (rewards > 0)
                {
                    DataManager.instance.addCash(rewards);
                    var comment = string.Format(HDTextLanguage.TextManager.instance.GetText("OfferwalRewardText"), rewards);
                    PopupManager.instance.CreateTextPopup(comment, false, HDDefine.PopupAddType.Overlap);
                }
            }
        }

        m_bIsRequesting = false;
    }

    #endregion

    /// <summary>
    /// Shows or hides the bottom banner. Before the tutorial is done it is always hidden, and with
    /// mPurchaseFlag set it is hidden and never reloaded. Otherwise hiding also requests a new
    /// banner, so the next show displays fresh content.
    /// </summary>
    public void ChangeBottomBannerState(bool isShow)
    {
        if (mAdmobBannerView != null)
        {
            if (!DataManager.instance.mTutorialCompleteFlag)
            {
                mAdmobBannerView.Hide();
            }
            else
            {
                if (DataManager.instance.mPurchaseFlag)
                {
                    mAdmobBannerView.Hide();
                    return;
                }

                if (isShow)
                {
                    mAdmobBannerView.Show();
                }
                else
                {
                    mAdmobBannerView.Hide();
                    AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
                    mAdmobBannerView.LoadAd(request);
                }
            }
        }
    }

    public void HandleBannerOnAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    public void HandleBannerOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
        // Handle the ad failed to load event.
    }

    public void HandleBannerOnAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void HandleBannerOnAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleBannerOnAdLeavingApplication(object sender, EventArgs args)
    {
        print("HandleAdLeavingApplication event received");
    }
}
