/*
 * Shows one row of a wealth leaderboard: rank badge, name, online and gender icons, vip star and
 * the user's koin balance. SetUserGameInfo fills the row from a user record and its zero-based
 * rank. LoadAvatarImage then draws the avatar from the shared UrlAvatar cache or, on a miss,
 * downloads it and caches the bytes under the username. Clicking a row highlights it among all
 * CellTopRich rows in the scene and hands the user and rank to the PlayerTopRickInfo panel.
 */
using UnityEngine;
using System.Collections;

public class CellTopRich : MonoBehaviour
{
    /// <summary>
    /// Limits LoadAvatarImage to one attempt per assigned user; SetUserGameInfo clears it.
    /// </summary>
    public bool mIsLoadAvtImage = false;
    public rallator.proto.User protoUser = null;
    public Texture2D mTextureAvt = null;
    public UISprite spriteAvatarBg;
    public UILabel Indext;
    public UISprite SpriteBg;
    private int top = 0;

    public void SetPosition(Vector2 vector)
    {
        this.gameObject.transform.localPosition = vector;
    }

    public void OnClickShowInfor()
    {
        // Relies on SetUserGameInfo having already set protoUser and top.
        this.ChangeBgSelect(protoUser.username);
        FindObjectOfType<PlayerTopRickInfo>().SetUserGameInfo(protoUser, top);
    }

    public void ChangeBgSelect(string userName)
    {
        // Visits every CellTopRich in the scene so that only rows with this username show
        // "frame_select".
        CellTopRich[] list = FindObjectsOfType<CellTopRich>();
        for(int i = 0; i < list.Length; ++i)
        {
            list[i].SpriteBg.spriteName = list[i].protoUser.username == userName ? "frame_select" : "frame";
        }
    }

    public void SetUserGameInfo(rallator.proto.User proto, int count)
    {
        mIsLoadAvtImage = false;
        protoUser = proto;
        Transform sGender = transform.Find("SpriteGender");
        Transform koinUser = transform.Find("LabelKoin");
        Transform userName = transform.Find("LabelName");
        Transform textIndex = transform.Find("LabelStt");
        Transform onlineStatusSprite = transform.Find("SpriteOnlineStatus");
        Transform starSprite = transform.Find("SpriteStar");
        Transform vipSprite = transform.Find("SpriteTopVip");

        int gender = proto.gender;
        long balance = proto.balance;
        string screenname = proto.screenName;

        // Falls back to the login name when no screen name is set and keeps at most 13 characters.
        if (screenname == null || screenname == string.Empty)
            screenname = proto.username;

        if(screenname.Length > 13)
            screenname = screenname.Substring(0, 13);

        int onlineStatus = proto.online;
        int godLike = proto.god;
        top = count;

        // Ranks 0 to 2 show "top1" to "top3" and hide the number. Rank 3 and later show "top4"
        // with the one-based position, e.g. count 9 gives "10".
        if (count < 3)
        {
            vipSprite.GetComponent<UISprite>().spriteName = "top" + (count + 1);
            Indext.enabled = false;
        }
        else
        {
            vipSprite.GetComponent<UISprite>().spriteName = "top4";
            Indext.text = "" + (count + 1);
        }

        // The first row selects itself, so the info panel opens on the top-ranked user.
        if (count <= 0)
            OnClickShowInfor();

        onlineStatusSprite.GetComponent<UISprite>().spriteName = onlineStatus == 0 ? "btt-offline" : "btt-online";

        // Gender 0 hides the icon and leaves the avatar background untouched. A value of 1 uses
        // the boy sprites and any other value uses the girl sprites, for both icon and background.
        if (gender == 0)
            sGender.gameObject.SetActive(false);
        else if(gender == 1)
        {
            sGender.GetComponent<UISprite>().spriteName = "boy";
            spriteAvatarBg.spriteName = "av_boy";
        }
        else
        {
            sGender.GetComponent<UISprite>().spriteName = "girl";
            spriteAvatarBg.spriteName = "av_girl";
        }

        starSprite.GetComponent<UISprite>().spriteName = RallatorUtil.GetVipImageNameFromLevel(godLike);
        userName.GetComponent<UILabel>().text = screenname;
        // The balance is read as a long and formatted by RallatorUtil.FormatCurrency.
        koinUser.GetComponent<UILabel>().text = (RallatorUtil.FormatCurrency(balance));
    }


    public void LoadAvatarImage()
    {
        if (mIsLoadAvtImage)
            return;
        mIsLoadAvtImage = true;

        if (protoUser == null)
            return;
        if(protoUser.imgAvatar == null || protoUser.imgAvatar == string.Empty)
            return;

        string strUrlAvt = RallatorUtil.GenAvatarImageUrl(protoUser.imgAvatar,200,200);
        Debug.Log("--------- Load avatar for user: " + protoUser.username);
        Transform transAvtOpponent = transform.Find("TextureAvatar");
        // Any non-null cache entry for the username is drawn directly instead of downloading
        // again.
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
        // Delays 0.15 seconds, then decodes into a texture, crops it to 200 by 200 and applies a
        // 0.8 alpha effect.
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
        // Captured before yielding so the result is cached under the requested user and dropped if
        // the row has since switched users.
        string requestedUserName = protoUser.username;
        WWW www = new WWW(urlAvt);
        yield return www;
        // A request with an error ends here, before anything is cached or drawn, so the next load
        // of this user downloads again.
        if (!string.IsNullOrEmpty(www.error))
            yield break;
        byte[] arr = www.bytes;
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
