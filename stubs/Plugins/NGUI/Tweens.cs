// Stand-in for the NGUI plug-in: tweens (UITweener, TweenPosition, TweenRotation, TweenScale, TweenAlpha) lerp over game time.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Plays once, forward or in reverse, over duration seconds of unscaled time after delay; then runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;

    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [SerializeField]
    private float mFactor;

    [SerializeField]
    private int mDirection = 1;

    private bool mPlaying;
    private float mDelayLeft;

    public void PlayForward()
    {
        Play(true);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        mPlaying = true;
        mDelayLeft = delay;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mFactor = mDirection < 0 ? 1f : 0f;
        mDelayLeft = delay;
        OnUpdate(mFactor);
    }

    protected void Update()
    {
        if (!mPlaying)
        {
            return;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= Time.unscaledDeltaTime;
            return;
        }
        // The factor is used as it stands, a straight line; NGUI's UITweener first shapes it with
        // its animationCurve and method, and also offers Loop and PingPong styles, which this stub
        // never repeats.
        mFactor += (duration > 0f ? Time.unscaledDeltaTime / duration : 1f) * mDirection;
        bool finished = mDirection > 0 ? mFactor >= 1f - 1e-5f : mFactor <= 1e-5f;
        if (finished)
        {
            mFactor = mDirection > 0 ? 1f : 0f;
        }
        OnUpdate(Mathf.Clamp01(mFactor));
        if (finished)
        {
            mPlaying = false;
            enabled = false;
            UITweener previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onFinished);
            }
            finally
            {
                current = previous;
            }
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.LerpUnclamped(from, to, factor);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, factor));
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.LerpUnclamped(from, to, factor);
    }
}

/// <summary>Fades the object's UIWidget, else its UIPanel.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        float value = Mathf.LerpUnclamped(from, to, factor);
        UIWidget widget = GetComponent<UIWidget>();
        UIPanel panel = GetComponent<UIPanel>();
        if (widget != null)
        {
            widget.alpha = value;
        }
        else if (panel != null)
        {
            panel.alpha = value;
        }
    }
}
