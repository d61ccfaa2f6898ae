/*
 * SetUserGameInfo fills the labels and clears the load flag; LoadAvatarImage then starts at most
 * one download per fill, and the coroutine crops the downloaded image into the avatar texture.
 */
using UnityEngine;
using System.Collections;
using rallator.proto;

/// <summary>
/// Friend row: name, koin, online state and avatar. The avatar is loaded on demand by the scroll
/// list (LoadAvatarImage), once per user.
/// </summary>
public class CellFriend : MonoBehaviour
{
    public bool mIsLoadAvtImage = false;
    public User protoUser = null;
    public Texture2D textureAvt = null;

    public void SetPosition(Vector2 vector)
    {
        gameObject.transform.localPosition = vector;
    }

    public void SetUserGameInfo(User proto)
    {
        mIsLoadAvtImage = false;
        protoUser = proto;
        string screenname = proto.screenName;
        if (screenname == null || screenname == string.Empty)
            screenname = proto.username;
        transform.Find("LabelName").GetComponent<UILabel>().text = screenname;
        transform.Find("LabelKoin").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(proto.balance);
        // Any online value other than 0 shows the online sprite.
        transform.Find("SpriteOnlineStatus").GetComponent<UISprite>().spriteName = proto.online == 0 ? "btt-offline" : "btt-online";
    }

    public void LoadAvatarImage()
    {
        if (mIsLoadAvtImage)
            return;
        // The flag is set before the empty-avatar check, so a user without an image is not checked
        // again until the next SetUserGameInfo.
        mIsLoadAvtImage = true;
        if (protoUser == null || protoUser.imgAvatar == null || protoUser.imgAvatar == string.Empty)
            return;
        // Asks for the avatar at 200 by 200 pixels.
        StartCoroutine(DownloadAndShowAvatar(RallatorUtil.GenAvatarImageUrl(protoUser.imgAvatar, 200, 200)));
    }

    IEnumerator DownloadAndShowAvatar(string urlAvt)
    {
        WWW www = new WWW(urlAvt);
        yield return www;
        byte[] arr = www.bytes;
        // An empty response leaves the avatar texture as it was.
        if (arr != null && arr.Length > 0)
        {
            textureAvt = new Texture2D(200, 200);
            textureAvt.LoadImage(arr);
            transform.Find("TextureAvatar").GetComponent<UITexture>().mainTexture = RallatorUtil.CalculateTexture(200, 200, 100f, 100f, 100f, textureAvt);
        }
    }
}
