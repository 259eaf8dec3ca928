using UnityEngine;

/// <summary>
/// A question with a yes and a no button. A button whose delegate is null closes the popup.
/// </summary>
public class SelectPopup : HDPopup.PopupBase
{
    public delegate void ButtonDelegate();

    public HDLabel TitleLabel;
    public HDLabel CommentLabel;
    public HDButton YesButton;
    public HDButton NoButton;

    private ButtonDelegate mYesDelegate;
    private ButtonDelegate mNoDelegate;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;
        SetAppearAnimationType(HDDefine.PopupAnimationType.Scale2);
        EventDelegate.Add(YesButton.GetComponent<UIButton>().onClick, ClickYes);
        EventDelegate.Add(NoButton.GetComponent<UIButton>().onClick, ClickNo);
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

    /// <summary>
    /// isPlayCancel: a notice with the yes button only (the no button is hidden). backKeyNo: the
    /// back key presses the no button.
    /// </summary>
    public void Setting(string title, string comment, bool isPlayCancel, ButtonDelegate yes, ButtonDelegate no = null, bool backKeyNo = false)
    {
        TitleLabel.SetText(title);
        CommentLabel.SetText(comment);
        mYesDelegate = yes;
        mNoDelegate = no;
        NoButton.gameObject.SetActive(!isPlayCancel);
        NoButton.NoButtonFlag = backKeyNo;
    }

    public void ClickYes()
    {
        if (mYesDelegate != null)
        {
            mYesDelegate();
        }
        else
        {
            ClosePopup();
        }
    }

    public void ClickNo()
    {
        if (mNoDelegate != null)
        {
            mNoDelegate();
        }
        else
        {
            ClosePopup();
        }
    }
}
