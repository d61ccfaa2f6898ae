using UnityEngine;
using rallator.proto;

/// <summary>
/// Message row: sender and title; an unread message (status 0) shows the "new" mark.
/// </summary>
public class CellMessage : MonoBehaviour
{
    public Message protoMsg = null;

    public void SetPosition(Vector2 vector)
    {
        gameObject.transform.localPosition = vector;
    }

    public void SetMessage(Message msg)
    {
        protoMsg = msg;
        string sender = msg.sender;
        if (sender.Contains("@"))
            sender = sender.Substring(0, sender.IndexOf("@"));
        transform.Find("LabelSender").GetComponent<UILabel>().text = sender;
        transform.Find("LabelTitle").GetComponent<UILabel>().text = msg.title;
        transform.Find("SpriteNew").gameObject.SetActive(msg.status == 0);
    }
}
