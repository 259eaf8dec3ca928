/*
 * Collects a support message, turns down a blank one with a toast, and otherwise sends it together
 * with the save data as JSON. InitializePopup wires SendButton to ClickSend, which starts the
 * WaitSend coroutine. WaitSend polls the WWW each frame, then reports success and closes, or shows
 * a network error and stays open.
 */
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's message to support: sent with the save data to the VOC service.
/// </summary>
public class VocPopup : HDPopup.PopupBase
{
    public HDLabel TitleLabel;
    public HDLabel CommentLabel;
    public UIInput MessageInput;
    public HDButton SendButton;
    public HDButton CloseButton;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;
        SetAppearAnimationType(HDDefine.PopupAnimationType.Scale2);
        TitleLabel.SetText(HDTextLanguage.TextManager.instance.GetText("VocTitleText"));
        CommentLabel.SetText(HDTextLanguage.TextManager.instance.GetText("VocCommentText"));
        CloseButton.NoButtonFlag = true;
        EventDelegate.Add(SendButton.GetComponent<UIButton>().onClick, ClickSend);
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
    /// Sends the typed message; on success a toast and the popup closes, else it stays for a retry.
    /// </summary>
    public void ClickSend()
    {
        // Trim makes a message of only spaces or line breaks count as empty, so it gets the
        // VocEmptyText toast and nothing is sent.
        string message = MessageInput.value.Trim();
        if (message.Length == 0)
        {
            HDPopup.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("VocEmptyText"));
            return;
        }
        // The whole save, serialized to JSON text, is sent as UTF-8 bytes along with the message.
        byte[] data = Encoding.UTF8.GetBytes(DataManager.instance.SaveDataJson());
        // The coroutine runs on this MonoBehaviour, so it stops if the popup's GameObject is
        // deactivated or destroyed before the request ends.
        StartCoroutine(WaitSend(new Model.Slack().PushVoc(Model.Slack.Channel.VOC, message, data)));
    }

    private IEnumerator WaitSend(WWW www)
    {
        // Yielding null resumes once per frame, so the result is checked in the first frame after
        // isDone turns true.
        while (!www.isDone)
        {
            yield return null;
        }
        // A null or empty error counts as success. Any error shows Common_NetworkError and leaves
        // the popup and its typed message in place for another try.
        if (string.IsNullOrEmpty(www.error))
        {
            HDPopup.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("VocSendCompleteText"));
            ClosePopup();
        }
        else
        {
            HDPopup.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_NetworkError"));
        }
    }
}
