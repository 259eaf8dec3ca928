// Plain stand-in for the platform's sign-in service: every attempt ends, signed in, a frame later.
using System.Collections;
using UnityEngine;

namespace HDSocial
{
    /// <summary>
    /// Sign-in to the platform's game service. m_bConnectCompleteFlag is set when the attempt ends,
    /// whether or not it signed in.
    /// </summary>
    public class SocialManager : MonoBehaviour
    {
        private static SocialManager _instance;
        public static SocialManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(SocialManager)) as SocialManager;
                    if (_instance == null)
                    {
                        var obj = new GameObject("SocialManager");
                        DontDestroyOnLoad(obj);
                        _instance = obj.AddComponent(typeof(SocialManager)) as SocialManager;
                    }
                }
                return _instance;
            }
        }

        public bool m_bConnectCompleteFlag;

        public void Login(HDDefine.SocialType type)
        {
            m_bConnectCompleteFlag = false;
            StartCoroutine(Connect(type));
        }

        private IEnumerator Connect(HDDefine.SocialType type)
        {
            // The service answers a frame later.
            yield return null;
            m_bConnectCompleteFlag = true;
            Debug.Log("SocialManager: signed in to " + type);
        }
    }
}
