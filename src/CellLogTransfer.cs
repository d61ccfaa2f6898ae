using UnityEngine;
using rallator.proto;

/// <summary>
/// Koin transfer log row: the other player, the amount (the message title) and the note. A
/// received transfer not yet accepted shows the accept button, which hands the message back.
/// </summary>
public class CellLogTransfer : MonoBehaviour
{
    public enum TypeCell
    {
        SEND = 1,
        RECEIVE = 2,
        RECEIVE_FROM_ME_ACCEPTED = 3,
        RECEIVE_FROM_ME_NOT_ACCEPT = 4
    }

    public delegate void DelegateReceiveTransfer(Message proto);

    public DelegateReceiveTransfer ReceiveTransferCallBack;
    public bool mIsLoadAvtImage = false;

    private Message mProto;
    private string mUsername;

    public void SetPosition(Vector2 vector)
    {
        gameObject.transform.localPosition = vector;
    }

    public void SetData(Message proto, int typeCell)
    {
        mProto = proto;
        mUsername = proto.sender.Contains("@") ? proto.sender.Substring(0, proto.sender.IndexOf("@")) : proto.sender;
        long koin = 0;
        long.TryParse(proto.title, out koin);
        transform.Find("LabelName").GetComponent<UILabel>().text = mUsername;
        transform.Find("LabelKoin").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(koin);
        transform.Find("LabelContent").GetComponent<UILabel>().text = proto.message;
        transform.Find("ButtonReceive").gameObject.SetActive(typeCell == (int)TypeCell.RECEIVE_FROM_ME_NOT_ACCEPT);
    }

    public void ButtonReceiveClick()
    {
        transform.Find("ButtonReceive").gameObject.SetActive(false);
        if (ReceiveTransferCallBack != null)
        {
            ReceiveTransferCallBack(mProto);
        }
    }

    /// <summary>
    /// Shows the avatar kept in the cache for this player, if any.
    /// </summary>
    public void LoadAvatarImage()
    {
        mIsLoadAvtImage = true;
        byte[] arr = UrlAvatar.Instance.GetUrlAvatarOtherClient(mUsername);
        if (arr != null && arr.Length > 0)
        {
            Texture2D texture = new Texture2D(200, 200);
            texture.LoadImage(arr);
            transform.Find("TextureAvatar").GetComponent<UITexture>().mainTexture = RallatorUtil.CalculateTexture(200, 200, 100f, 100f, 100f, texture);
        }
    }
}
