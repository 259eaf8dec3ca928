/*
 * Shows a caller's message under an error or notice title, and closes when OkButton's UIButton is
 * clicked.
 */
using UnityEngine;

/// <summary>
/// A message with an OK button that closes it; the back key presses OK.
/// </summary>
public class TextPopup : HDPopup.PopupBase
{
    public HDLabel TitleLabel;
    public HDLabel CommentLabel;
    public HDButton OkButton;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_Panel = GetComponent<UIPanel>();
        // The prefab needs a child named BackgroundPanel, or reading .gameObject on the null that
        // Find returns throws.
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;
        SetAppearAnimationType(HDDefine.PopupAnimationType.Scale2);
        OkButton.NoButtonFlag = true;
        EventDelegate.Add(OkButton.GetComponent<UIButton>().onClick, ClosePopup);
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
    }

    protected override void LateUpdatePopup()
    {
    }

    public void Setting(string text, bool isError)
    {
        // When isError is true, the text key Common_ErrorTitle is used, otherwise
        // Common_NoticeTitle; the message itself is shown as given, with no lookup.
        TitleLabel.SetText(HDTextLanguage.TextManager.instance.GetText(isError ? "Common_ErrorTitle" : "Common_NoticeTitle"));
        CommentLabel.SetText(text);
    }
}
