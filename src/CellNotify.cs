using UnityEngine;

/// <summary>
/// Notice row: the title of a server message or forum entry, with a "new" mark.
/// </summary>
public class CellNotify : MonoBehaviour
{
    public ServerMessage protoMsg = null;

    public void SetPosition(Vector2 vector)
    {
        gameObject.transform.localPosition = vector;
    }

    public void SetMessage(ServerMessage msg)
    {
        protoMsg = msg;
        transform.Find("LabelTitle").GetComponent<UILabel>().text = msg.title;
    }

    public void setHideNew()
    {
        transform.Find("SpriteNew").gameObject.SetActive(false);
    }
}
