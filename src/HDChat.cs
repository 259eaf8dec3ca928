/*
 * Sends chat messages to the chat server from a single component that lasts across scenes. CanChat
 * tells whether the player may chat. Send does not call it, so callers check it first. Send builds
 * a JSON body with the player's id, token and nickname, posts it through WWW, and a coroutine on
 * this component waits for the answer and logs any error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game chat: sends the player's messages (and item announcements) to the chat server.
/// </summary>
public class HDChat : MonoBehaviour
{
    private static HDChat _instance;
    public static HDChat instance
    {
        get
        {
            // The same find-or-create pattern as DataManager: an existing HDChat is reused;
            // otherwise a new one is made and kept across scene loads.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(HDChat)) as HDChat;
                if (_instance == null)
                {
                    var obj = new GameObject("HDChat");
                    DontDestroyOnLoad(obj);
                    _instance = obj.AddComponent(typeof(HDChat)) as HDChat;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// A signed-in player with a nickname who is not blocked may chat.
    /// </summary>
    public bool CanChat()
    {
        DataManager DM = DataManager.instance;
        // All three must hold: a non-empty UniqueID, a non-empty nickname, and not being marked
        // abusing.
        return !string.IsNullOrEmpty(DM.UniqueID) && !string.IsNullOrEmpty(DM.mNickName) && !DM.IsAbusingUser;
    }

    /// <summary>
    /// Posts message to the chat; a whisper goes to receiver only.
    /// </summary>
    public void Send(string message, bool whisper, string receiver)
    {
        StringBuilder sb = new StringBuilder();
        LitJson.JsonWriter writer = new LitJson.JsonWriter(sb);
        // The body is a single JSON object with uuid, token, nick, message, whisper and receiver,
        // in that order. The token and id come from DataManager's saved sign-in data.
        writer.WriteObjectStart();
        writer.WritePropertyName("uuid");
        writer.Write(DataManager.instance.UniqueID);
        writer.WritePropertyName("token");
        writer.Write(DataManager.instance.mServerConfirmToken);
        writer.WritePropertyName("nick");
        writer.Write(DataManager.instance.mNickName);
        writer.WritePropertyName("message");
        writer.Write(message);
        writer.WritePropertyName("whisper");
        writer.Write(whisper);
        writer.WritePropertyName("receiver");
        writer.Write(receiver);
        writer.WriteObjectEnd();
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json; charset=utf-8");
        // The coroutine runs on this component, so the wait ends if the HDChat object is
        // destroyed.
        StartCoroutine(WaitSend(new WWW(Common.commonURL + "chat/send", Encoding.UTF8.GetBytes(sb.ToString()), headers)));
    }

    private IEnumerator WaitSend(WWW www)
    {
        // Checks once per frame until the request finishes.
        while (!www.isDone)
        {
            yield return null;
        }
        // A failed send is only logged. Nothing is retried, and nothing reports back to the
        // caller.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Chat send failed: " + www.error);
        }
    }
}
