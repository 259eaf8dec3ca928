using System;
using System.Collections;
using UnityEngine;

namespace HDPopup
{
    /// <summary>
    /// Base of every popup. PopupManager creates it from its prefab, gives it its depth and opens it;
    /// the engine's lifecycle calls are passed on to the popup's own steps.
    /// </summary>
    [RequireComponent(typeof(UIPanel))]
    public abstract class PopupBase : MonoBehaviour
    {
        public delegate void CloseDelegate();

        private const float AppearTime = 0.2f;

        protected GameObject m_MeObject;
        protected TweenPosition m_TweenPosition;
        protected TweenRotation m_TweenRotation;
        protected TweenScale m_TweenScale;
        protected TweenAlpha m_TweenAlpha;
        protected TweenAlpha m_BackTweenAlpha;
        protected UIPanel m_Panel;
        protected GameObject BackgroundObject;

        public UISprite MainBackgroundSprite;
        public UISprite BackgroundSprite;

        [NonSerialized] public HDDefine.PopupType ePopupType;
        /// <summary>Runs when the back key closes the popup and it has no NoButtonFlag button.</summary>
        [NonSerialized] public CloseDelegate DeleteDelegate;
        /// <summary>Runs once the appear animation has ended.</summary>
        [NonSerialized] public CloseDelegate OpenAfterDelegate;

        private HDDefine.PopupAnimationType mAppearType = HDDefine.PopupAnimationType.None;

        /// <summary>True while the appear animation runs.</summary>
        public bool IsOpening { get; private set; }

        protected abstract void InitializePopup();
        protected abstract void StartPopup();
        protected abstract void EnablePopup();
        protected abstract void DisablePopup();
        protected abstract void UpdatePopup();
        protected abstract void LateUpdatePopup();

        void Awake()
        {
            InitializePopup();
        }

        void Start()
        {
            StartPopup();
        }

        void OnEnable()
        {
            EnablePopup();
        }

        void OnDisable()
        {
            DisablePopup();
        }

        void Update()
        {
            UpdatePopup();
        }

        void LateUpdate()
        {
            LateUpdatePopup();
        }

        public void SetAppearAnimationType(HDDefine.PopupAnimationType type)
        {
            mAppearType = type;
        }

        /// <summary>
        /// The open path PopupManager runs: the appear animation, then OpenAfterDelegate.
        /// </summary>
        public void OpenPopup()
        {
            IsOpening = true;
            StartCoroutine(Appear());
        }

        private IEnumerator Appear()
        {
            if (mAppearType == HDDefine.PopupAnimationType.Scale2)
            {
                // Grows from half size to full size.
                for (float t = 0f; t < AppearTime; t += Time.deltaTime)
                {
                    float scale = Mathf.Lerp(0.5f, 1f, t / AppearTime);
                    transform.localScale = new Vector3(scale, scale, 1f);
                    yield return null;
                }
                transform.localScale = Vector3.one;
            }
            IsOpening = false;
            if (OpenAfterDelegate != null)
            {
                OpenAfterDelegate();
            }
        }

        /// <summary>
        /// Takes the popup off PopupManager, stops it and destroys it, so none of its steps runs
        /// after the close (the engine destroys it only at the frame's end).
        /// </summary>
        public void ClosePopup()
        {
            PopupManager.instance.RemovePopup(this);
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
