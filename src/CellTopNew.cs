/*
 * Shows one row of a ranking built from UserTop records, with rank badge, name, won koin and
 * prize. SetUserGameInfo fills the row, or shows "---" placeholders when it is given no record,
 * and moves the koin and prize labels to fixed x positions depending on the case. A row flagged
 * IsMe fills itself from RallatorContext at Start and loads the current player's avatar. Other
 * rows load theirs through LoadAvatarImage, which downloads the image without consulting any
 * cache.
 */
using UnityEngine;
using System.Collections;

public class CellTopNew : MonoBehaviour {
    public bool mIsLoadAvtImage = false;
    /// <summary>
    /// Set in the Inspector; when true, Start builds the row's record from the logged-in player
    /// instead of waiting for SetUserGameInfo.
    /// </summary>
    public bool IsMe = false;
    public UserTop protoUser = null;
    public Texture2D mTextureAvt = null;
    public UILabel Indext;
    public UILabel KoinPrize;
    public UILabel KoinWin;
    public UISprite spriteAvatarBg;
    public UISprite SpriteBg;
    private int top = 0;

    void Start()
    {
        if (IsMe)
        {
            transform.Find("LabelName").GetComponent<UILabel>().text = RallatorContext.GetInstance().screenname;
            UserTop u = new UserTop();
            u.screen_name = RallatorContext.GetInstance().username;
            u.username = RallatorContext.GetInstance().screenname;
            u.avatar = RallatorContext.GetInstance().imageAvatarName;
            // The koin value starts at zero until SetUserGameInfo supplies a record.
            u.koin = 0;
            protoUser = u;
            LoadAvatarImage();
        }
    }

    public void SetPosition(Vector2 vector)
    {
        this.gameObject.transform.localPosition = vector;
        // Rows are activated only when placed, so a row that is never positioned is not shown by
        // this method.
        this.gameObject.SetActive(true);
    }

    public void SetUserGameInfo(UserTop proto, int count, long prize, bool isUser = false)
    {
        protoUser = proto;

        Transform userName = transform.Find("LabelName");
        Transform vipSprite = transform.Find("SpriteTopVip");

        // A null record means no entry for this slot: the badge is hidden and all three labels
        // read "---" in yellow at fixed positions.
        if (proto == null)
        {
            vipSprite.gameObject.SetActive(false);
            Indext.text = "---";
            Indext.color = Color.yellow;

            KoinWin.color = Color.yellow;
            KoinWin.text = "---";
            KoinWin.transform.localPosition = new Vector3(125, 0, 0);

            KoinPrize.color = Color.yellow;
            KoinPrize.text = "---";
            KoinPrize.transform.localPosition = new Vector3(350, 0, 0);
        }else
        {
            string screenname = proto.screen_name;

            if (screenname == null || screenname == string.Empty)
                screenname = proto.username;

            if (screenname.Length > 13)
                screenname = screenname.Substring(0, 13);
            top = count;

            // Ranks 0 to 2 get the "top1" to "top3" badges with the number hidden. Later ranks get
            // "top4" plus the one-based position, e.g. count 3 shows "4".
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

            // A positive prize is formatted and placed at x 310; zero or a negative prize shows
            // "---" at x 350.
            if (prize > 0)
            {
                KoinPrize.transform.localPosition = new Vector3(310, 0, 0);
                KoinPrize.text = RallatorUtil.FormatCurrency(prize);
            }
            else
            {
                KoinPrize.transform.localPosition = new Vector3(350, 0, 0);
                KoinPrize.text = "---";
            }

            KoinWin.text = RallatorUtil.FormatCurrency(proto.koin);

            // For the player's own row, the won-koin label moves to x 65 and the prize label to x
            // 310, overriding the prize placement chosen above.
            if (isUser)
            {
                KoinWin.transform.localPosition = new Vector3(65, 0, 0);
                KoinPrize.transform.localPosition = new Vector3(310, 0, 0);
            }

            userName.GetComponent<UILabel>().text = screenname;
        }
        
    }

    public void LoadAvatarImage()
    {
        if (mIsLoadAvtImage)
            return;
        // Set before the checks, so a record without an avatar is not retried.
        mIsLoadAvtImage = true;

        if (protoUser == null)
            return;
        if (protoUser.avatar == null || protoUser.avatar == string.Empty)
            return;

        string strUrlAvt = RallatorUtil.GenAvatarImageUrl(protoUser.avatar, 200, 200);
        Debug.Log("--------- Load avatar for user: " + protoUser.username);
        Transform transAvtOpponent = transform.Find("TextureAvatar");
        StartCoroutine(this.DownloadAndShowAvatar(transAvtOpponent, strUrlAvt));
    }
    System.Collections.IEnumerator LoadTexture(Transform transform, byte[] arrUrlAvt)
    {
        // Waits one frame, then decodes the bytes, crops them to 200 by 200 through
        // CalculateTexture and adds a 0.8 alpha effect.
        yield return null;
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
        // Downloads and draws the avatar without checking whether the row was reassigned while the
        // request ran; an empty or null response leaves the current texture as it is.
        WWW www = new WWW(urlAvt);
        yield return www;
        byte[] arr = www.bytes;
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
