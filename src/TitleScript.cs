/*
 * Runs the title screen and the login flow in front of it. Initialize starts native lookups for
 * country and push token, loads local data, builds the full-screen background, aura and localized
 * logo, starts social login, ads, sound and app checks, and sets mVerificationState to UserToken.
 * From then on Process acts on that state each frame: it waits for the native callbacks and social
 * login (or a ten-second limit), registers the push token, then sends a sign request.
 * serverRegistUUIDCallback, serverLoginCallback and NetworkErrorPopupCallback move the state
 * forward, into a popup-wait state, or back to retry. An accepted sign reply reveals the title
 * button, whose click changes to the game scene.
 */
using UnityEngine;
using System.Collections;

public class TitleScript : SceneBase {

    /// <summary>
    /// Its width and height are copied into DataManager.ScreenSize in Initialize, which then sizes
    /// the title background from them.
    /// </summary>
    public UIWidget ScreenRect;
    public GameObject ScreenCheckObject;

    /// <summary>
    /// ButtonSprite and ButtonCollider are switched on by TouchSpriteAnimationStart, which then
    /// keeps rescaling ButtonSprite.
    /// </summary>
    public GameObject ButtonSprite;
    public GameObject ButtonCollider;
    public UI2DSprite TitleSprite;
    public UI2DSprite TouchSprite;

    public Transform TitleParent;

    public GameObject TitlePrefabObject;
    /// <summary>
    /// Created from Resources in Initialize and destroyed in DisableProcess.
    /// </summary>
    private GameObject TitleObject;

    /// <summary>
    /// Makes PopupSetting run once, on the first Process call rather than in Initialize.
    /// </summary>
    bool popupInit = false;
    /// <summary>
    /// TitleButton and LoadingLabel are found by name in Initialize and stay hidden until
    /// serverLoginCallback gets a sign reply that lets the player in.
    /// </summary>
    GameObject TitleButton;
    GameObject LoadingLabel;

    /// <summary>
    /// Current login step. Process acts on UserToken, RegistGuidePopupWait, SignTry and
    /// SignGuidePopupWait. RegistUUID and Signing only mark a request in flight, and a callback
    /// leaves them.
    /// </summary>
    HDDefine.VerificationState mVerificationState;
    /// <summary>
    /// Seconds the UserToken step keeps waiting. It is set to 10 in Initialize and reduced by
    /// Time.deltaTime each frame in that step.
    /// </summary>
    float waitTime;

    /// <summary>
    /// Lets BlockYes open the VocPopup only the first time it is called.
    /// </summary>
    int vocCount = 0;

    protected override void Initialize(){
        Debug.Log("ExampleStudio Title1");

        Application.targetFrameRate = 60;




        // Process has no case for None, so nothing in the flow runs until UserToken is set at the
        // end of Initialize.
        mVerificationState = HDDefine.VerificationState.None;
        // These native callbacks can arrive at any later time. Each stores its value and sets a
        // flag, and the UserToken step in Process polls both flags.
        HDNative.GetCountry(delegate (string locale) {
            DataManager.instance.mCountryCode = locale;
            Debug.LogFormat("C#: GetCountry {0}", locale);
            DataManager.instance.mCountryCodeFlag = true;
        });
        HDNative.GetPushToken(delegate (string token) {
            Debug.LogFormat("C#: GetPushToken : {0}", token);
            DataManager.instance.mToken = token;
            DataManager.instance.mGCMInitFlag = true;
        });

		Debug.Log("ExampleStudio Title2");

        DataManager.instance.LocalDataInitialize();
        DataManager.instance.ReadDataFile();

		Debug.Log("ExampleStudio Title3");

        // Must be set before the background is sized below, since those lines read ScreenSize
        // back.
        DataManager.instance.ScreenSize = new Vector2(ScreenRect.width,ScreenRect.height);

        ScreenCheckObject.SetActive(false);


        // The world position given here is replaced once the object is parented and localPosition
        // is zeroed. Vector2.one converts to a Vector3 with z 0, so the local scale becomes
        // (1,1,0).
        TitleObject = Instantiate(Resources.Load("Prefab/Object/TitleObject"), new Vector3(0, 0, 800),transform.rotation) as GameObject;
        TitleObject.transform.parent = TitleParent;
        TitleObject.transform.localPosition = Vector3.zero;
        TitleObject.transform.localScale = Vector2.one;

        // The background fills the screen at depth 1, below the button and label, which get depth
        // 2.
        UI2DSprite bgSprite = TitleObject.GetComponent<UI2DSprite>();
        bgSprite.depth = 1;
        bgSprite.width = (int)DataManager.instance.ScreenSize.x;
        bgSprite.height = (int)DataManager.instance.ScreenSize.y;

        // The aura goes under the same parent at local (0,-180,-5), with the same (1,1,0) scale.
        GameObject AuraObject = Instantiate(Resources.Load("Prefab/Object/SwordGloryAura"), new Vector3(0, 0, 800), transform.rotation) as GameObject;
        AuraObject.transform.parent = TitleParent;
        AuraObject.transform.localPosition = new Vector3(0,-180,-5);
        AuraObject.transform.localScale = Vector2.one;

        // GameObject.Find only returns active objects, so every name looked up here must be active
        // in the scene at this point. That is why TitleButton and LoadingLabel are found first and
        // hidden afterwards.
        GameObject SwordSprite = GameObject.Find("SwordSprite");
        SwordSprite.transform.localPosition = Vector3.zero;
        SwordSprite.transform.localScale = Vector2.one;

        

        TitleButton = GameObject.Find("TitleButton");
        // EventDelegate binds TouchNextScene by its name as a string, so renaming that method
        // breaks the click without a compile error.
        TitleButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "TouchNextScene"));
        TitleButton.GetComponent<UIWidget>().depth = 2;
        TitleButton.SetActive(false);
        LoadingLabel = GameObject.Find("LoadingLabel");
        LoadingLabel.GetComponent<UILabel>().depth = 2;
        LoadingLabel.SetActive(false);
        // Two logo objects exist and only one stays active. The Chinese one has its own art, while
        // the other swaps its sprite name.
        GameObject English = GameObject.Find("TitleSprite");
        GameObject Chinese = GameObject.Find("TitleSprite_TW");
        // For example, JP keeps the English object and sets "Logo_JP". TW or CN show the
        // TitleSprite_TW object instead. Any code without its own case gets "Logo_US".
        switch (DataManager.instance.m_eCountryCode)
        {
            case HDDefine.HDCountryCode.KR:
                Chinese.SetActive(false);
                English.SetActive(true);
                English.GetComponent<UISprite>().spriteName = "Logo_KR";
                break;
            case HDDefine.HDCountryCode.TW:
            case HDDefine.HDCountryCode.CN:
                {
                    Chinese.SetActive(true);
                    English.SetActive(false);
                }
                break;
            case HDDefine.HDCountryCode.JP:
                Chinese.SetActive(false);
                English.SetActive(true);
                English.GetComponent<UISprite>().spriteName = "Logo_JP";
                break;
            default:
                Chinese.SetActive(false);
                English.SetActive(true);
                English.GetComponent<UISprite>().spriteName = "Logo_US";
                break;
        }


        Debug.Log("ExampleStudio Title4");

        // The manager's m_bConnectCompleteFlag is one of the three conditions the UserToken step
        // waits for.
        HDSocial.SocialManager.instance.Login(HDDefine.SocialType.GooglePlay);

        Debug.Log("ExampleStudio Title5");

        HDAds.instance.Init();

        Debug.Log("ExampleStudio Title6");

        waitTime = 10f;

        HDSound.SoundManager.instance.Initialize();
        HDSound.SoundManager.instance.PlayBGM(HDSound.eSound.TitleBGM);
        // The flow starts only from here, after sound and the app check setup, so Process ignores
        // earlier frames.
        mVerificationState = HDDefine.VerificationState.UserToken;

        Model.HDAppCheck.Init();

        Debug.Log("ExampleStudio Title7");
    }
    /// <summary>
    /// Runs each frame. It sets up popups once, handles the Android back key, and then performs the
    /// step named by mVerificationState. Steps that send a request first switch the state, so the
    /// request is not sent again on the following frames.
    /// </summary>
    protected override void Process(){
        if(!popupInit){
            HDPopup.PopupManager.instance.PopupSetting();
            popupInit = true;
        }

        // The back key does nothing while any popup, touch, rebirth, tutorial or abuse block is in
        // force, or while the tutorial is not yet complete.
        if(Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape)){
            if(HDPopup.PopupManager.instance.mBlockFlag ||DataManager.instance.mTouchBlockFlag || DataManager.instance.mRebirthingFlag || DataManager.instance.mTutorialCompleteFlag == false || TutorialManager.instance.mTutorialFlag || DataManager.instance.IsAbusingUser)
                return;
            HDPopup.PopupManager.instance.AndroidBackKeyPopupCheck();
        }

        switch(mVerificationState){
        // Goes on once the push token, the country and the social login have all arrived, or once
        // waitTime reaches 0. For example, if social login never connects, the flow continues
        // after about ten seconds of frames without it.
        case HDDefine.VerificationState.UserToken:
            {
                Debug.Log("ExampleStudio Title8");
                waitTime -= Time.deltaTime;
                if(((DataManager.instance.mGCMInitFlag && DataManager.instance.mCountryCodeFlag) && HDSocial.SocialManager.instance.m_bConnectCompleteFlag) || waitTime <= 0f)
                {
                    // Touch is blocked until serverRegistUUIDCallback releases it. The state
                    // becomes RegistUUID before the request is sent, so later frames do not send
                    // it again.
                    DataManager.instance.TouchBlock(true, true);
                    mVerificationState=HDDefine.VerificationState.RegistUUID;
                    HDNetwork.NetworkManager.instance.Web_Request(new Web_RegistPushToken(serverRegistUUIDCallback));
                }
            }
            break;
        // A popup is created only when no SelectPopup exists, so repeated frames show just one.
        // Its button goes to NetworkErrorPopupCallback, which returns the flow to UserToken.
        case HDDefine.VerificationState.RegistGuidePopupWait:
            {
                    if(HDPopup.PopupManager.instance.GetPopup<SelectPopup>(HDDefine.PopupType.SelectPopup) == null)
                    {
                    SelectPopup popup =HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);
                    popup.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"),HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"),true,NetworkErrorPopupCallback);
                }
            }
            break;
            case HDDefine.VerificationState.SignTry:
            {
                // Sends the device's id, counters, currency totals, token, version, OS, app-check
                // code and logger value as query parameters to the sign endpoint.
                Debug.Log("ExampleStudio Title9");
                    DataManager.instance.TouchBlock(true, true);
                // The token and the logger value are URL-encoded, so '+', '&', '=' or spaces in
                // them reach the server as they are.
                string sign_param = string.Format("{0}?uuid={1}&action_count={2}&token={3}&appversion={4}&os={5}&playtime={6}" +
                    "&code={7}&logger={8}&nowcash={9}&getcash={10}&usedcash={11}&buycash={12}&ij={13}&sp={14}&purchase_count={15}" ,
                    Common.commonURL+"sign/", DataManager.instance.UniqueID, DataManager.instance.sActionCount.Value,
                    System.Uri.EscapeDataString(DataManager.instance.mServerConfirmToken), Common.Version, Common.DeviceOS,
                    DataManager.instance.sTotalPlayLongTime.Value,
                    Model.HDAppCheck.GetCode(), System.Uri.EscapeDataString(NativeManager.Logger),
                    DataManager.instance.sCash.Value,
                    DataManager.instance.sGetTotalMagicStone.Value ,
                    DataManager.instance.sUseTotalMagicStone.Value,
                    DataManager.instance.sBuyTotalMagicStone.Value,
                     DataManager.instance.ijCount.Value, DataManager.instance.spCount.Value,
                     DataManager.instance.pcCount.Value
                    );

                // The whole query is in the URL. The reply is handled by serverLoginCallback.
                HDNetwork.NetworkManager.instance.DirectWeb_Request(sign_param,serverLoginCallback);

                // Signing leaves Process idle until serverLoginCallback or
                // NetworkErrorPopupCallback sets a new state.
                mVerificationState = HDDefine.VerificationState.Signing;
            }
            break;
        // Works the same as the register wait, but NetworkErrorPopupCallback resumes from SignTry
        // instead of UserToken.
        case HDDefine.VerificationState.SignGuidePopupWait:
            {
                    if(HDPopup.PopupManager.instance.GetPopup<SelectPopup>(HDDefine.PopupType.SelectPopup) == null)
                    {
                    SelectPopup popup =HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);
                    popup.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"),HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"),true,NetworkErrorPopupCallback);
                }
            }
            break;
        }
    }
    protected override void LateProcess(){

    }

    /// <summary>
    /// Releases the touch block from the UserToken step. Moving on requires both a true result and
    /// a non-empty UniqueID, since the sign request sends that id. Otherwise the error popup is
    /// shown.
    /// </summary>
    void serverRegistUUIDCallback(bool result){
        DataManager.instance.TouchBlock(false, false);
        if(result && !string.IsNullOrEmpty(DataManager.instance.UniqueID))
        {
            mVerificationState= HDDefine.VerificationState.SignTry;

        }else{
            mVerificationState = HDDefine.VerificationState.RegistGuidePopupWait;
        }

    }

    /// <summary>
    /// Handles the sign reply. Poor network retries on the next frame, an unreachable network waits
    /// on a popup, and a successful call is judged by the integer in "result". Codes 0, -2, -4 and
    /// -7 let the player in: they save data, show the button and start HDAuth. Codes -1, -5, -6 and
    /// -10 hide the button and show a popup. Any other code leaves the state at Signing.
    /// </summary>
    void serverLoginCallback(HDNetwork.HDNetworkCode netCode,string strResult){
        Debug.Log("ExampleStudio Title10");

        DataManager.instance.TouchBlock(false, false);
        switch(netCode){
        case HDNetwork.HDNetworkCode.NetworkSuccess:
            {
                LitJson.JsonData retObject = LitJson.JsonMapper.ToObject(strResult);
                    if (retObject.Keys.Contains("result"))
                    {
                    // The value must parse as an int, or int.Parse throws.
                    switch (int.Parse(retObject["result"].ToString()))
                    {
                        case 0://정상 접속
                            {
                            DataManager.instance.IsAbusingUser = false;
                            // A normal entry increments the action count and reports it to the
                            // server, so the next sign request sends the new count.
                            DataManager.instance.sActionCount.Value++;
                            HDNetwork.NetworkManager.instance.Web_Request(new Web_ActionCount(),false);
                            // Falls back to "empty" when the nick entry is null.
                            DataManager.instance.mNickName = retObject["nick"] != null ? retObject["nick"].ToString() : "empty";
                            if(retObject.Keys.Contains("time")){
                                HDTime.TimeInitialize(long.Parse(retObject["time"].ToString()));
                            }
                            // A returned token replaces the one escaped into the next sign
                            // request.
                            if(retObject.Keys.Contains("token"))
                                DataManager.instance.mServerConfirmToken= retObject["token"].ToString();
                            // Saved after the nick, time and token are set, so those are part of
                            // the saved file.
                            DataManager.instance.SaveDataFile();
                            TitleButton.SetActive(true);
                            LoadingLabel.SetActive(true);

                                // Each flag is true only for the value 1. For example, "0" or "2"
                                // gives false, and a missing key keeps the previous value.
                                if (retObject.Keys.Contains("days3"))
                                {
                                    DataManager.instance.ServerUseDays3Flag = int.Parse(retObject["days3"].ToString()) == 1 ? true : false;
                                }
                                if (retObject.Keys.Contains("week"))
                                {
                                    DataManager.instance.ServerUseWeekFlag = int.Parse(retObject["week"].ToString()) == 1 ? true : false;
                                }
                                if (retObject.Keys.Contains("daily"))
                                {
                                    DataManager.instance.ServerUseDailyFlag = int.Parse(retObject["daily"].ToString()) == 1 ? true : false;
                                }
                                if (retObject.Keys.Contains("autosell"))
                                {
                                    DataManager.instance.ServerUseAutoSell = int.Parse(retObject["autosell"].ToString()) == 1 ? true : false;
                                }

                                Debug.Log("ExampleStudio Title11");

                                HDModel.HDAuth.Instance.StartRequest();

                                Debug.Log("ExampleStudio Title12");
                            }
                            break;
                        case -10:
                            {
                                // A blocked user cannot reach the button. BlockYes opens the
                                // VocPopup the first time it is pressed.
                                DataManager.instance.IsAbusingUser = true;
                                TitleButton.SetActive(false);
                                LoadingLabel.SetActive(false);
                                SelectPopup popup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);
                                popup.Setting(HDTextLanguage.TextManager.instance.GetText("BlockTitleText"),
                                    HDTextLanguage.TextManager.instance.GetText("BlockCommentText"),
                                    true, BlockYes,null);

                            }
                            break;
                        case -1:
                            {
                                // ErrorCallback only closes the popup and the state stays at
                                // Signing, so this path never returns to SignTry on its own.
                                TitleButton.SetActive(false);
                                LoadingLabel.SetActive(false);
                                SelectPopup popup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);

                                popup.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"),
                                    HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"),
                                    true, ErrorCallback);
                            }
                            break;
                        case -2:
                            {
                                // The abuse count is raised and reported. Unlike code 0, the
                                // action count is taken from the server's "action_count", no
                                // Web_ActionCount is sent, and no new token is stored.
                                DataManager.instance.sAbusingCount.Value+=1;
                                DataManager.instance.IsAbusingUser = false;

                                Model.Slack slack = new Model.Slack();
                                slack.PushAbusing(Model.Slack.Channel.Abusing);

                                DataManager.instance.sActionCount.Value = int.Parse(retObject["action_count"].ToString());
                                DataManager.instance.mNickName = retObject["nick"] != null ? retObject["nick"].ToString() : "empty";
                                if(retObject.Keys.Contains("time")){
                                    HDTime.TimeInitialize(long.Parse(retObject["time"].ToString()));
                                }
                                DataManager.instance.SaveDataFile();
                                TitleButton.SetActive(true);
                                LoadingLabel.SetActive(true);
                                SelectPopup popup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);

                                popup.Setting(HDTextLanguage.TextManager.instance.GetText("AbusingTitleText"),
                                    HDTextLanguage.TextManager.instance.GetText("AbusingCommentText"),
                                    true, AbusingCheckYes,null,true);

                                if (retObject.Keys.Contains("days3"))
                                {
                                    DataManager.instance.ServerUseDays3Flag = int.Parse(retObject["days3"].ToString()) == 1 ? true : false;
                                }
                                if (retObject.Keys.Contains("week"))
                                {
                                    DataManager.instance.ServerUseWeekFlag = int.Parse(retObject["week"].ToString()) == 1 ? true : false;
                                }
                                if (retObject.Keys.Contains("daily"))
                                {
                                    DataManager.instance.ServerUseDailyFlag = int.Parse(retObject["daily"].ToString()) == 1 ? true : false;
                                }
                                if (retObject.Keys.Contains("autosell"))
                                {
                                    DataManager.instance.ServerUseAutoSell = int.Parse(retObject["autosell"].ToString()) == 1 ? true : false;
                                }
                                HDModel.HDAuth.Instance.StartRequest();
                            }
                            break;
                        case -4:
                            {
                                // The error text overlaps the screen, but play is still allowed.
                                // The token and the server flags are left unchanged.
                                HDPopup.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("SignTokenErrorText"),false,HDDefine.PopupAddType.Overlap);
                                TitleButton.SetActive(true);
                                LoadingLabel.SetActive(true);
                                DataManager.instance.mNickName = retObject["nick"] != null ? retObject["nick"].ToString() : "empty";
                                if(retObject.Keys.Contains("time")){
                                    HDTime.TimeInitialize(long.Parse(retObject["time"].ToString()));
                                }
                                DataManager.instance.SaveDataFile();
                                HDModel.HDAuth.Instance.StartRequest();
                            }
                            break;
                        case -5:
                            {
                                    // Play is blocked. EmergencyYes may open a page and then
                                    // closes the popup.
                                    TitleButton.SetActive(false);
                                    LoadingLabel.SetActive(false);
                                    SelectPopup popup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);
                                    popup.Setting(HDTextLanguage.TextManager.instance.GetText("EmergencyCheckTitleText"), HDTextLanguage.TextManager.instance.GetText("EmergencyCheckText"),
                                        true, EmergencyYes);
                                }
                                break;
                        case -6:
                            {
                                // update need (can not play)
                                TitleButton.SetActive(false);
                                // Play is blocked. NeedUpdateYes closes the popup and opens the
                                // store page.
                                LoadingLabel.SetActive(false);
                                Debug.Log("need update force (can not play)");
                                SelectPopup popup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);
                                popup.Setting(HDTextLanguage.TextManager.instance.GetText("NeedUpdateTitleText"), HDTextLanguage.TextManager.instance.GetText("NeedUpdateCommentText"),
                                    true, NeedUpdateYes);
                            }
                            break;
                        case -7:
                            {
                                // update need (can play)
                                Debug.Log("need update (can play)");
                                // Unlike -6, this popup also gets NeedUpdateNo, so it can be
                                // dismissed. Everything after the popup repeats the code 0
                                // handling.
                                SelectPopup popup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);
                                popup.Setting(HDTextLanguage.TextManager.instance.GetText("NeedUpdateTitleText"), HDTextLanguage.TextManager.instance.GetText("NeedUpdateCommentText"),
                                    false, NeedUpdateYes,NeedUpdateNo);

                                DataManager.instance.IsAbusingUser = false;
                                DataManager.instance.sActionCount.Value++;
                                HDNetwork.NetworkManager.instance.Web_Request(new Web_ActionCount(),false);
                                DataManager.instance.mNickName = retObject["nick"] != null ? retObject["nick"].ToString() : "empty";
                                if(retObject.Keys.Contains("time")){
                                    HDTime.TimeInitialize(long.Parse(retObject["time"].ToString()));
                                }
                                if(retObject.Keys.Contains("token"))
                                    DataManager.instance.mServerConfirmToken = retObject["token"].ToString();
                                DataManager.instance.SaveDataFile();
                                TitleButton.SetActive(true);
                                LoadingLabel.SetActive(true);

                                    if (retObject.Keys.Contains("days3"))
                                    {
                                        DataManager.instance.ServerUseDays3Flag = int.Parse(retObject["days3"].ToString()) == 1 ? true : false;
                                    }
                                    if (retObject.Keys.Contains("week"))
                                    {
                                        DataManager.instance.ServerUseWeekFlag = int.Parse(retObject["week"].ToString()) == 1 ? true : false;
                                    }
                                    if (retObject.Keys.Contains("daily"))
                                    {
                                        DataManager.instance.ServerUseDailyFlag = int.Parse(retObject["daily"].ToString()) == 1 ? true : false;
                                    }
                                    if (retObject.Keys.Contains("autosell"))
                                    {
                                        DataManager.instance.ServerUseAutoSell = int.Parse(retObject["autosell"].ToString()) == 1 ? true : false;
                                    }

                                    HDModel.HDAuth.Instance.StartRequest();
                                }
                                break;
                        }
                    }else{//except
                    // A reply without "result" sends the request again on the next frame.
                    mVerificationState = HDDefine.VerificationState.SignTry;
                }
            }
            break;
        case HDNetwork.HDNetworkCode.NetworkPoor://retry
            // Retries on the next frame with no delay or retry limit.
            mVerificationState = HDDefine.VerificationState.SignTry;
            break;
        case HDNetwork.HDNetworkCode.NotReachable:
            mVerificationState = HDDefine.VerificationState.SignGuidePopupWait;
            break;
        }
    }

    /// <summary>
    /// Called from the network error popups. It closes the popup and returns to the step that
    /// failed: UserToken for registration, or SignTry for signing. In any other state it does
    /// nothing and the popup stays open.
    /// </summary>
    void NetworkErrorPopupCallback(){
        switch(mVerificationState){
                case HDDefine.VerificationState.RegistUUID:
                case HDDefine.VerificationState.RegistGuidePopupWait:
                    HDPopup.PopupManager.instance.CloseSelectPopup(HDDefine.PopupType.SelectPopup);
                    mVerificationState = HDDefine.VerificationState.UserToken;
                    break;
                case HDDefine.VerificationState.Signing:
                case HDDefine.VerificationState.SignGuidePopupWait:
                    HDPopup.PopupManager.instance.CloseSelectPopup(HDDefine.PopupType.SelectPopup);
                    mVerificationState = HDDefine.VerificationState.SignTry;
                    break;
        }
    }

    protected override void AwakeInitialize(){

    }
    protected override void EnableProcess(){

    }
    protected override void DisableProcess(){
        if(TitleObject != null)
        {
            // Only the background is held in a field. The aura instance is kept only as a local in
            // Initialize.
            Destroy(TitleObject);
        }
    }
    
    /// <summary>
    /// Pulses the button sprite without end, from (1,1.1) to (1.1,1) and back, with z 0. Each frame
    /// adds Time.fixedDeltaTime rather than the frame's own time, so a half cycle lasts 1.5 /
    /// fixedDeltaTime frames, for example 75 frames at 0.02.
    /// </summary>
    IEnumerator TouchSpriteAnimationStart()
    {
        float lateTime=0f;
        bool isActiveFlag = true;
        ButtonSprite.SetActive(false);
        ButtonCollider.SetActive(false);

        ButtonSprite.SetActive(true);
        ButtonCollider.SetActive(true);

        float percent = 0f;

        while(true)
        {
            lateTime += Time.fixedDeltaTime;
            if(isActiveFlag){
                // For example, lateTime 0.75 gives percent 0.5 and a scale of (1.05,1.05,0).
                percent = lateTime/1.5f;
                ButtonSprite.transform.localScale=new Vector3((1f+(percent*0.1f)),(1.1f-(0.1f*percent)),0);
                if(lateTime>=1.5f){
                    isActiveFlag = false;
                    lateTime=0f;
                    // Snaps to the exact end scale and restarts the timer, so any overshoot from
                    // the last step does not carry over.
                    ButtonSprite.transform.localScale=new Vector3(1.1f,1f,0);
                }
            }else{
                percent = lateTime/1.5f;
                ButtonSprite.transform.localScale=new Vector3((1.1f-(percent*0.1f)),(1f+(0.1f*percent)),0);
                if(lateTime>=1.5f){
                    isActiveFlag = true;
                    lateTime=0f;
                    ButtonSprite.transform.localScale=new Vector3(1f,1.1f,0);
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Bound to the title button's onClick in Initialize.
    /// </summary>
    public void TouchNextScene(){
        HDSceneManager.instance.SceneChange(HDDefine.SceneType.Game,true);
    }
  
    /// <summary>
    /// Repeated presses do nothing after the first, because vocCount is only ever incremented.
    /// </summary>
    void BlockYes()
    {
        if(vocCount == 0)
        {
            HDPopup.PopupManager.instance.CreatePopup<VocPopup>(HDDefine.PopupType.VocPopup);
            vocCount++;
        }
    }
    void AbusingCheckYes(){
        HDPopup.PopupManager.instance.CloseSelectPopup(HDDefine.PopupType.SelectPopup);
    }
    /// <summary>
    /// Only the KR code opens the community page. In every case the popup is closed afterwards.
    /// </summary>
    void EmergencyYes(){
        switch (DataManager.instance.m_eCountryCode)
        {
            case HDDefine.HDCountryCode.KR:
                {//if CountryCode is Korea
                    Application.OpenURL("http://community.example/swordknights/");
                }
                break;
            default:
                {//nothing
                }
                break;
        }


                HDPopup.PopupManager.instance.CloseSelectPopup(HDDefine.PopupType.SelectPopup);
    }
    /// <summary>
    /// Closes the popup before opening the store page.
    /// </summary>
    void NeedUpdateYes(){
        HDPopup.PopupManager.instance.CloseSelectPopup(HDDefine.PopupType.SelectPopup);
        Application.OpenURL("market://details?id=com.example.stealerpremium");
    }
    void NeedUpdateNo(){
        HDPopup.PopupManager.instance.CloseSelectPopup(HDDefine.PopupType.SelectPopup);
    }

    void ErrorCallback(){
        HDPopup.PopupManager.instance.CloseSelectPopup(HDDefine.PopupType.SelectPopup);
    }
    /// <summary>
    /// Only logs that an auth code arrived. The code itself is not stored.
    /// </summary>
    void GotAuthCode(string ServerAuthCode)
    {
        Debug.Log("ExampleStudio : GotAuthCode");
    }

    

}
