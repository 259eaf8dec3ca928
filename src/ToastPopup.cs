/*
 * Shows one line of text and adds each frame's game time until ShowTime is reached, then closes
 * itself.
 */
using UnityEngine;

/// <summary>
/// A short message that closes itself after ShowTime seconds of game time.
/// </summary>
public class ToastPopup : HDPopup.PopupBase
{
    private const float ShowTime = 2f;

    public HDLabel ToastLabel;

    private float mShownTime;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;
    }

    protected override void StartPopup()
    {
    }

    protected override void EnablePopup()
    {
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
        // Time.deltaTime is scaled by Time.timeScale, so with timeScale 0 the toast stays open; at
        // 60 frames per second it closes after about 120 frames.
        mShownTime += Time.deltaTime;
        if (mShownTime >= ShowTime)
        {
            ClosePopup();
        }
    }

    protected override void LateUpdatePopup()
    {
    }

    public void Setting(string text)
    {
        ToastLabel.SetText(text);
        // Resetting the count here restarts the full two seconds when a toast that is already
        // showing gets new text.
        mShownTime = 0f;
    }
}
