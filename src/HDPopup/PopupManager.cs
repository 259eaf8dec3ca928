using System.Collections.Generic;
using UnityEngine;

namespace HDPopup
{
    /// <summary>
    /// Opens popups from their prefabs "Prefab/Popup/&lt;PopupType&gt;" and keeps them in opening
    /// order: the last opened is on top and has the highest depth. Toasts are kept apart, above the
    /// popups, and outlive CloseAllPopup.
    /// </summary>
    public class PopupManager : MonoBehaviour
    {
        private static PopupManager _instance;
        public static PopupManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(PopupManager)) as PopupManager;
                    if (_instance == null)
                    {
                        var obj = new GameObject("PopupManager");
                        DontDestroyOnLoad(obj);
                        _instance = obj.AddComponent(typeof(PopupManager)) as PopupManager;
                    }
                }
                return _instance;
            }
        }

        private const int PopupBaseDepth = 100;
        private const int PopupDepthStep = 10;
        private const int ToastBaseDepth = 1000;

        /// <summary>True while a popup's appear animation runs; the back key waits for it.</summary>
        public bool mBlockFlag;

        private readonly List<PopupBase> mPopupList = new List<PopupBase>();
        private readonly List<PopupBase> mToastList = new List<PopupBase>();

        /// <summary>
        /// Readies the manager for a newly loaded scene: nothing of the last scene stays listed.
        /// </summary>
        public void PopupSetting()
        {
            CloseAllPopup();
            foreach (PopupBase toast in mToastList.ToArray())
            {
                toast.ClosePopup();
            }
            mBlockFlag = false;
        }

        void Update()
        {
            Prune();
            mBlockFlag = mPopupList.Exists(p => p.IsOpening);
        }

        private void Prune()
        {
            mPopupList.RemoveAll(p => p == null);
            mToastList.RemoveAll(p => p == null);
        }

        public T CreatePopup<T>(HDDefine.PopupType type) where T : PopupBase
        {
            Prune();
            T popup = Open<T>(type);
            if (popup != null)
            {
                mPopupList.Add(popup);
                popup.GetComponent<UIPanel>().depth = PopupBaseDepth + mPopupList.Count * PopupDepthStep;
                popup.OpenPopup();
            }
            return popup;
        }

        private T Open<T>(HDDefine.PopupType type) where T : PopupBase
        {
            GameObject prefab = Resources.Load("Prefab/Popup/" + type, typeof(GameObject)) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("PopupManager: no prefab for " + type);
                return null;
            }
            GameObject obj = Instantiate(prefab) as GameObject;
            T popup = obj.GetComponent<T>();
            popup.ePopupType = type;
            return popup;
        }

        /// <summary>The topmost open popup of that type, or null.</summary>
        public T GetPopup<T>(HDDefine.PopupType type) where T : PopupBase
        {
            Prune();
            for (int i = mPopupList.Count - 1; i >= 0; i--)
            {
                if (mPopupList[i].ePopupType == type)
                {
                    return mPopupList[i] as T;
                }
            }
            return null;
        }

        public HDDefine.PopupType GetTopDepthPopupType()
        {
            Prune();
            return mPopupList.Count > 0 ? mPopupList[mPopupList.Count - 1].ePopupType : HDDefine.PopupType.None;
        }

        /// <summary>Closes the topmost open popup of that type.</summary>
        public void CloseSelectPopup(HDDefine.PopupType type)
        {
            PopupBase popup = GetPopup<PopupBase>(type);
            if (popup != null)
            {
                popup.ClosePopup();
            }
        }

        public void CloseAllPopup()
        {
            Prune();
            foreach (PopupBase popup in mPopupList.ToArray())
            {
                popup.ClosePopup();
            }
        }

        /// <summary>Called by PopupBase.ClosePopup.</summary>
        public void RemovePopup(PopupBase popup)
        {
            mPopupList.Remove(popup);
            mToastList.Remove(popup);
        }

        /// <summary>
        /// The back key: the top popup's NoButtonFlag button is pressed, else its DeleteDelegate runs.
        /// With neither, or no popup, nothing happens.
        /// </summary>
        public void AndroidBackKeyPopupCheck()
        {
            Prune();
            if (mPopupList.Count == 0)
            {
                return;
            }
            PopupBase top = mPopupList[mPopupList.Count - 1];
            foreach (HDButton button in top.GetComponentsInChildren<HDButton>(true))
            {
                UIButton uiButton = button.GetComponent<UIButton>();
                if (button.NoButtonFlag && uiButton != null && EventDelegate.IsValid(uiButton.onClick))
                {
                    EventDelegate.Execute(uiButton.onClick);
                    return;
                }
            }
            if (top.DeleteDelegate != null)
            {
                top.DeleteDelegate();
            }
        }

        /// <summary>
        /// A short message that closes itself. Unless stack is true it replaces the toast on screen.
        /// </summary>
        public void CreateToast(string text, bool stack = false)
        {
            Prune();
            if (!stack)
            {
                foreach (PopupBase old in mToastList.ToArray())
                {
                    old.ClosePopup();
                }
            }
            ToastPopup toast = Open<ToastPopup>(HDDefine.PopupType.ToastPopup);
            if (toast != null)
            {
                mToastList.Add(toast);
                toast.GetComponent<UIPanel>().depth = ToastBaseDepth + mToastList.Count;
                toast.Setting(text);
                toast.OpenPopup();
            }
        }

        /// <summary>
        /// A message with an OK button. Normal replaces an open text popup; Overlap opens over it.
        /// </summary>
        public void CreateTextPopup(string text, bool isError, HDDefine.PopupAddType addType)
        {
            if (addType == HDDefine.PopupAddType.Normal)
            {
                CloseSelectPopup(HDDefine.PopupType.TextPopup);
            }
            TextPopup popup = CreatePopup<TextPopup>(HDDefine.PopupType.TextPopup);
            if (popup != null)
            {
                popup.Setting(text, isError);
            }
        }
    }
}
