/*
 * Shows one row of a vip leaderboard: rank badge, name, online and gender icons, and a row of five
 * vip sprites whose visible count falls with rank. SetUserGameInfo fills the row from a user
 * record and its zero-based rank. LoadAvatarImage draws the avatar from the shared UrlAvatar cache
 * at once, or downloads, caches and then draws it. Clicking a row highlights it among all
 * CellTopVip rows and sends the user and rank to the PlayerTopVipInfo panel.
 */
using UnityEngine;

public class CellTopVip : MonoBehaviour
{
    /// <summary>
    /// Allows one avatar load per assigned user; SetUserGameInfo resets it.
    /// </summary>
    public bool mIsLoadAvtImage = false;
    public rallator.proto.User protoUser = null;
    public Texture2D mTextureAvt = null;    
    public UILabel Indext;
    public UISprite spriteAvatarBg;
    public UISprite SpriteBg;
    private int top = 0;

    public void SetPosition(Vector2 vector)
    {
        this.gameObject.transform.localPosition = vector;
    }

    public void ChangeBgSelect(string userName)
    {
        // Every CellTopVip in the scene is updated, so only rows whose username matches show the
        // selected frame.
        CellTopVip[] list = FindObjectsOfType<CellTopVip>();
        for (int i = 0; i < list.Length; ++i)
        {
            list[i].SpriteBg.spriteName = list[i].protoUser.username == userName ? "frame_select" : "frame";
        }
    }


    public void OnClickShowInfor()
    {
        // Highlights the row, then fills the panel with the record and rank stored by
        // SetUserGameInfo.
        this.ChangeBgSelect(protoUser.username);
        FindObjectOfType<PlayerTopVipInfo>().SetUserGameInfo(protoUser, top);
    }

    public void SetUserGameInfo(rallator.proto.User proto, int count)
    {
        mIsLoadAvtImage = false;
        protoUser = proto;
        Transform sGender = transform.Find("SpriteGender");
        Transform userName = transform.Find("LabelName");
        Transform textIndex = transform.Find("LabelIndex");
        Transform onlineStatusSprite = transform.Find("SpriteOnlineStatus");
        Transform starSprite = transform.Find("SpriteStar");
        Transform vipSprite = transform.Find("SpriteTopVip");
        int gender = proto.gender;
        string screenname = proto.screenName;

        // Missing or empty screen names fall back to the login name, and the result is cut to 13
        // characters.
        if (screenname == null || screenname == string.Empty)
            screenname = proto.username;

        if (screenname.Length > 13)
            screenname = screenname.Substring(0, 13);

        int onlineStatus = proto.online;
        int godLike = proto.god;
        top = count;

        // Ranks 0 to 2 show "top1" to "top3" and hide the number; later ranks show "top4" and the
        // one-based position.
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

        // The top row selects itself so the panel starts on the leader.
        if (count <= 0)
            OnClickShowInfor();

        onlineStatusSprite.GetComponent<UISprite>().spriteName = onlineStatus == 0 ? "btt-offline" : "btt-online";

        // Gender 0 hides the icon, 1 sets the boy icon and avatar background, and any other value
        // sets the girl ones.
        if (gender == 0)
            sGender.gameObject.SetActive(false);
        else if (gender == 1)
        {
            sGender.GetComponent<UISprite>().spriteName = "boy";
            spriteAvatarBg.spriteName = "av_boy";
        }
        else
        {
            sGender.GetComponent<UISprite>().spriteName = "girl";
            spriteAvatarBg.spriteName = "av_girl";
        }

        // The star sprite is blanked in this list, and rank is shown by the vip sprites below
        // instead.
        starSprite.GetComponent<UISprite>().spriteName = "";
        userName.GetComponent<UILabel>().text = screenname;

        // All five children must exist under the row, since .gameObject is read from each Find
        // result.
        GameObject[] vipObjList = new GameObject[]
        {
            transform.Find("SpriteVip1").gameObject,
            transform.Find("SpriteVip2").gameObject,
            transform.Find("SpriteVip3").gameObject,
            transform.Find("SpriteVip4").gameObject,
            transform.Find("SpriteVip5").gameObject,
        };

        // The first 5 minus count sprites are shown and the rest hidden: count 0 shows all five,
        // count 2 shows three, and count 5 or more shows none.
        int vipCout = vipObjList.Length-count;

        for(int i = 0; i < vipObjList.Length; i++)
        {
            if (vipCout > 0)
                vipObjList[i].SetActive(true);
            else
                vipObjList[i].SetActive(false);

            vipCout--;
        }
        
    }


    public void LoadAvatarImage()
    {
        if (mIsLoadAvtImage)
            return;
        mIsLoadAvtImage = true;

        if (protoUser == null)
            return;
        if (protoUser.imgAvatar == null || protoUser.imgAvatar == string.Empty)
            return;

        string strUrlAvt = RallatorUtil.GenAvatarImageUrl(protoUser.imgAvatar,200,200);
        Debug.Log("--------- Load avatar for user: " + protoUser.username);
        Transform transAvtOpponent = transform.Find("TextureAvatar");
        // A cached entry is drawn at once through the synchronous LoadTexture; only a miss starts
        // a download.
        if (UrlAvatar.Instance.GetUrlAvatarOtherClient(protoUser.username) != null)
        {
            this.LoadTexture(transAvtOpponent, UrlAvatar.Instance.GetUrlAvatarOtherClient(protoUser.username));
        }
        else
        {
            StartCoroutine(this.DownloadAndShowAvatar(transAvtOpponent, strUrlAvt));
        }
    }
    /// <summary>
    /// Runs immediately rather than as a coroutine: it decodes the bytes, crops them to 200 by 200
    /// and applies a 0.8 alpha effect. Null or empty bytes change nothing.
    /// </summary>
    void LoadTexture(Transform transform, byte[] arrUrlAvt)
    {        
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
        // Captured before yielding so the bytes are cached under the requested user and not drawn
        // if the row now shows someone else.
        string requestedUserName = protoUser.username;
        WWW www = new WWW(urlAvt);
        yield return www;
        byte[] arr = www.bytes;
        // Cached before the user check, so the bytes serve later loads of this user even if this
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
