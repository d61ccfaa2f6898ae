/*
 * Shows one row of a level leaderboard. SetUserGameInfo fills the row's labels and sprites from a
 * user record and its zero-based rank, and LoadAvatarImage later fetches that user's avatar.
 * Avatar bytes are looked up first in the shared UrlAvatar cache by username; on a miss they are
 * downloaded, stored in that cache and drawn. Clicking a row highlights it among all rows of this
 * type in the scene and sends the user and rank to the PlayerTopLevelInfo panel.
 */
using UnityEngine;

public class CellTopLevel : MonoBehaviour
{
    /// <summary>
    /// Guards LoadAvatarImage so each assigned user triggers at most one load; SetUserGameInfo
    /// clears it when new data arrives.
    /// </summary>
    public bool mIsLoadAvtImage = false;
    public rallator.proto.User protoUser = null;
    public Texture2D mTextureAvt = null;
    public UILabel Indext;
    /// <summary>
    /// Zero-based rank saved by SetUserGameInfo and passed on to the info panel when the row is
    /// clicked.
    /// </summary>
    private int top = 0;
    public UISprite SpriteBg;

    public void SetPosition(Vector2 vector)
    {
        this .gameObject.transform.localPosition = vector;
    }

    public void OnClickShowInfor()
    {
        // Highlights the row first, then fills the panel, so protoUser and top must already have
        // been set by SetUserGameInfo.
        this .ChangeBgSelect(protoUser.username);
        FindObjectOfType<PlayerTopLevelInfo>().SetUserGameInfo(protoUser, top);
    }

    public void ChangeBgSelect(string userName)
    {

        // Every CellTopLevel in the scene is visited, so the rows whose username matches get the
        // selected frame and all others revert to the plain one.
        CellTopLevel[] list = FindObjectsOfType<CellTopLevel>();

        for (int i = 0; i < list.Length; ++i)
        {
            list[i].SpriteBg.spriteName = list[i].protoUser.username == userName ? "frame_select" : "frame";
        }
    }

    public void SetUserGameInfo(rallator.proto.User proto, int count)
    {
        mIsLoadAvtImage = false;
        protoUser = proto;
        Transform sGender = transform.Find("SpriteGender");
        Transform levelUser = transform.Find("LabelLevel");
        Transform lastCharactor = transform.Find("LabelStt");
        Transform lastSecondCharactor = transform.Find("LabelLoose");
        Transform userName = transform.Find("LabelName");
        Transform textIndex = transform.Find("LabelIndex");
        Transform onlineStatusSprite = transform.Find("SpriteOnlineStatus");
        Transform starSprite = transform.Find("SpriteStar");
        Transform vipSprite = transform.Find("SpriteTopVip");

        int gender = proto.gender;
        string screenname = proto.screenName;

        // Empty or missing screen names fall back to the login name, and longer names are cut to
        // 13 characters, e.g. a 20-character name keeps its first 13.
        if (screenname == null || screenname == string.Empty)
            screenname = proto.username;

        if (screenname.Length > 13)
            screenname = screenname.Substring(0, 13);

        int onlineStatus = proto.online;
        int godLike = proto.god;
        top = count;

        // Ranks 0 to 2 use the badge sprites "top1" to "top3" and hide the number label. From rank
        // 3 on, the "top4" sprite is shown with the one-based position, e.g. count 5 gives "6".
        if(count<3)
        {
            vipSprite.GetComponent<UISprite>().spriteName = "top" + (count + 1);
            Indext.enabled = false;
        }
        else
        {
            vipSprite.GetComponent<UISprite>().spriteName = "top4";
            Indext.text = "" + (count + 1);
        }

        // The top row selects itself so the info panel starts out showing the leader.
        if (count <= 0)
            OnClickShowInfor();

        onlineStatusSprite.GetComponent<UISprite>().spriteName = onlineStatus == 0 ? "btt-offline" : "btt-online";

        // Gender 0 hides the icon, 1 shows the boy sprite and any other value the girl sprite.
        if (gender == 0)
            sGender.gameObject.SetActive(false);
        else if (gender == 1)
            sGender.GetComponent<UISprite>().spriteName = "boy";
        else
            sGender.GetComponent<UISprite>().spriteName = "girl";

        starSprite.GetComponent<UISprite>().spriteName = RallatorUtil.GetVipImageNameFromLevel(godLike);
        userName.GetComponent<UILabel>().text = screenname;
        levelUser.GetComponent<UILabel>().text = proto.level.ToString();
        lastCharactor.GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(proto.winMatch);
        lastSecondCharactor.GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(proto.looseMatch);
    }


    public void LoadAvatarImage()
    {
        if (mIsLoadAvtImage)
            return;
        // Set before the null and empty checks, so a user without an avatar is not retried on
        // later calls.
        mIsLoadAvtImage = true;

        if (protoUser == null)
            return;
        if (protoUser.imgAvatar == null || protoUser.imgAvatar == string.Empty)
            return;

        string strUrlAvt = RallatorUtil.GenAvatarImageUrl(protoUser.imgAvatar,200,200);
        Debug.Log("--------- Load avatar for user: " + protoUser.username);
        Transform transAvtOpponent = transform.Find("TextureAvatar");
        // A non-null cache entry for this username means the bytes were fetched before, so they
        // are drawn without a new request.
        if (UrlAvatar.Instance.GetUrlAvatarOtherClient(protoUser.username) != null)
        {
            StartCoroutine(this.LoadTexture(transAvtOpponent, UrlAvatar.Instance.GetUrlAvatarOtherClient(protoUser.username)));
        }
        else
        {
            StartCoroutine(this.DownloadAndShowAvatar(transAvtOpponent, strUrlAvt));
        }
    }
    System.Collections.IEnumerator LoadTexture(Transform transform, byte[] arrUrlAvt)
    {
        // Waits 0.15 seconds before decoding; cached bytes then get the 200 by 200 crop through
        // CalculateTexture plus a 0.8 alpha effect, while null or empty bytes change nothing.
        yield return new WaitForSeconds(0.15f);
        if (arrUrlAvt != null)
        {
            if (arrUrlAvt.Length > 0)
            {
                mTextureAvt = new Texture2D(200, 200);
                mTextureAvt.LoadImage(arrUrlAvt);

                transform.GetComponent<UITexture>().mainTexture = RallatorUtil.CalculateTexture(200, 200, 100f, 100f, 100f, mTextureAvt);
                RallatorUtil.AddAlphaEffectToObject(transform.gameObject, 0.8f);
            }
        }
    }
    System.Collections.IEnumerator DownloadAndShowAvatar(Transform transform, string urlAvt)
    {        
        // The username is captured before the request so that, after the yield, the result is
        // cached under the requested user and dropped if this row has since been given another
        // user.
        string requestedUserName = protoUser.username;
        WWW www = new WWW(urlAvt);
        yield return www;
        byte[] arr = www.bytes;
        // Cached before the user check, so a later load of that user hits the cache even when this
        // row has moved on.
        UrlAvatar.Instance.SetUrlAvatarOtherClient(new LoadAvatar(requestedUserName, arr));
        if (protoUser == null || protoUser.username != requestedUserName)
            yield break;
        if (arr != null)
        {
            if (arr.Length > 0)
            {
                mTextureAvt = new Texture2D(200, 200);
                mTextureAvt.LoadImage(arr);

                transform.GetComponent<UITexture>().mainTexture = RallatorUtil.CalculateTexture(200, 200, 100f, 100f, 100f, mTextureAvt);
            }
        }
    }
}
