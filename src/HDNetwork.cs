using System;
using System.Collections;
using UnityEngine;
using HDModel;

namespace HDNetwork
{
    public enum HDNetworkCode
    {
        NetworkSuccess = 0,
        NetworkPoor,
        NotReachable,
    }

    /// <summary>
    /// A request sent with NetworkManager.Web_Request: it makes its WWW and reads the answer.
    /// </summary>
    public abstract class WebRequestBase
    {
        public abstract WWW MakeRequest();
        public abstract void Answer(HDNetworkCode netCode, string strResult);
    }

    /// <summary>
    /// Sends the game's web requests. Each answer is handed to its callback on a later frame, with
    /// NetworkSuccess and the text, NotReachable when no answer came (no connection), or
    /// NetworkPoor and the error for an error answer.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        private static NetworkManager _instance;
        public static NetworkManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
                    if (_instance == null)
                    {
                        var obj = new GameObject("NetworkManager");
                        DontDestroyOnLoad(obj);
                        _instance = obj.AddComponent(typeof(NetworkManager)) as NetworkManager;
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// showProgress blocks touches, with the progress indicator, until the answer.
        /// </summary>
        public void Web_Request(WebRequestBase request, bool showProgress = true)
        {
            if (showProgress)
            {
                DataManager.instance.TouchBlock(true, true);
            }
            StartCoroutine(SendRequest(request, showProgress));
        }

        /// <summary>
        /// The request is made on the next frame, so it carries what the caller stores after sending.
        /// </summary>
        private IEnumerator SendRequest(WebRequestBase request, bool showProgress)
        {
            yield return null;
            yield return Send(request.MakeRequest(), delegate (HDNetworkCode netCode, string strResult)
            {
                if (showProgress)
                {
                    DataManager.instance.TouchBlock(false);
                }
                request.Answer(netCode, strResult);
            });
        }

        public void DirectWeb_Request(string url, Action<HDNetworkCode, string> callback)
        {
            StartCoroutine(Send(new WWW(url), callback));
        }

        private IEnumerator Send(WWW www, Action<HDNetworkCode, string> callback)
        {
            while (!www.isDone)
            {
                yield return null;
            }
            yield return null;
            HDNetworkCode netCode = GetCode(www);
            Debug.LogFormat("NetworkManager: {0} {1}", www.url, netCode);
            if (callback != null)
            {
                callback(netCode, netCode == HDNetworkCode.NetworkSuccess ? www.text : www.error);
            }
        }

        private static HDNetworkCode GetCode(WWW www)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                return HDNetworkCode.NetworkSuccess;
            }
            // An error answer carries its status line; without one the server was never reached.
            if (Application.internetReachability == NetworkReachability.NotReachable || !www.responseHeaders.ContainsKey("STATUS"))
            {
                return HDNetworkCode.NotReachable;
            }
            return HDNetworkCode.NetworkPoor;
        }
    }
}

/// <summary>
/// Registers the device's push token and country; the server answers with the player's uuid, which
/// is stored and saved. The callback gets true on result 0.
/// </summary>
public class Web_RegistPushToken : HDNetwork.WebRequestBase
{
    private readonly Action<bool> mCallback;

    public Web_RegistPushToken(Action<bool> callback)
    {
        mCallback = callback;
    }

    public override WWW MakeRequest()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", DataManager.instance.mToken ?? string.Empty);
        form.AddField("country", DataManager.instance.mCountryCode ?? string.Empty);
        form.AddField("uuid", DataManager.instance.UniqueID);
        form.AddField("os", Common.DeviceOS);
        form.AddField("appversion", Common.Version);
        return new WWW(Common.commonURL + "users/regist", form);
    }

    public override void Answer(HDNetwork.HDNetworkCode netCode, string strResult)
    {
        bool success = false;
        if (netCode == HDNetwork.HDNetworkCode.NetworkSuccess)
        {
            HDJson json = HDJson.ParseJson(strResult);
            if (json.HasKey("result") && json.GetInt32("result") == 0)
            {
                if (json.HasKey("uuid"))
                {
                    DataManager.instance.UniqueID = json.GetString("uuid");
                    DataManager.instance.SaveDataFile();
                }
                success = true;
            }
        }
        if (mCallback != null)
        {
            mCallback(success);
        }
    }
}

/// <summary>
/// Reports the player's action count to the server. The callback, when given, gets true on result 0.
/// </summary>
public class Web_ActionCount : HDNetwork.WebRequestBase
{
    private readonly Action<bool> mCallback;

    public Web_ActionCount(Action<bool> callback = null)
    {
        mCallback = callback;
    }

    public override WWW MakeRequest()
    {
        WWWForm form = new WWWForm();
        form.AddField("uuid", DataManager.instance.UniqueID);
        form.AddField("action_count", DataManager.instance.sActionCount.Value);
        form.AddField("token", DataManager.instance.mServerConfirmToken);
        return new WWW(Common.commonURL + "users/action_count", form);
    }

    public override void Answer(HDNetwork.HDNetworkCode netCode, string strResult)
    {
        HDJson json = HDJson.ParseJson(netCode == HDNetwork.HDNetworkCode.NetworkSuccess ? strResult : null);
        if (mCallback != null)
        {
            mCallback(json.HasKey("result") && json.GetInt32("result") == 0);
        }
    }
}
