/*
 * Fills one row of a top-level ranking list from a User message: rank badge, truncated name,
 * gender icon, level, win and loss counts, and an add-friend button that is hidden when the
 * username appears in the scene's listUserResponse.lstUser. SetUserGameInfo resets the avatar flag
 * and calls LoadAvatarImage. LoadAvatarImage shows avatar bytes cached in UrlAvatar, or starts a
 * download that fills the cache.
 */
using System.Collections;
using rallator.proto;
using System.Collections.Generic;
using UnityEngine;
public class PlayerTopLevelInfo : MonoBehaviour 
{
	public UILabel Name;		
	public UILabel Xh;
	public UILabel Indext;
	public Texture2D mTextureAvt;
	public rallator.proto.User protoUser;
	/// <summary>
	/// Guards LoadAvatarImage so it runs once per SetUserGameInfo call. It is set before the null
	/// checks, so a row with no avatar also counts as loaded.
	/// </summary>
	public bool mIsLoadAvtImage;	
	public UISprite spriteTopVip;
	public UISprite spriteGender;
	public GameObject BtnAddFrend;
	public UILabel Labellevel;
	public UILabel numberWin;
	public UILabel numberLose;
	private TopLevelScene TopLevel;

	
	void Start ()
	{
		// SetUserGameInfo reads listUserResponse through this reference, so a TopLevelScene must
		// exist before rows are filled.
		TopLevel = FindObjectOfType<TopLevelScene>();
	}

	public void SetUserGameInfo(rallator.proto.User proto, int count)
	{
		// Cleared first so the LoadAvatarImage call below works for the new user instead of
		// returning early.
		mIsLoadAvtImage = false;
		protoUser = proto;
		LoadAvatarImage();
		int gender = proto.gender;
		string displayName = proto.screenName;
		if(displayName == null || displayName == string.Empty)
		{
			displayName = proto.username;
		}
		// A 20-character name keeps only its first 13 characters.
		if(displayName.Length > 13)
		{
			displayName = displayName.Substring(0,13);
		}
		// count is the zero-based position: 0 to 2 pick sprites top1 to top3 and hide the number
		// label, while 3 and up use top4 with the number shown, so count 3 displays 4.
		if(count < 3)
        {
			spriteTopVip.spriteName = "top" + (count+1);
			Indext.enabled = false;
        }
        else
        {
			spriteTopVip.spriteName = "top4" ;
			Indext.text = (count+1).ToString();
			Indext.enabled = true;
        }
		Xh.text = "Thứ hạng : " + (count+1);
		// Gender 0 hides the icon; 1 and every other value only set the sprite name.
		if(gender == 0)
		{
			spriteGender.gameObject.SetActive(false);
		}
		else if(gender == 1)
		{
			spriteGender.spriteName = "avt_info_boy";
		}
		else 
		{
			spriteGender.spriteName = "avt_info_girl";
		}
		Name.text = displayName;
		// Each non-matching entry turns the button on until a match turns it off and ends the
		// loop; with an empty list the button keeps its previous state.
		for(int i = 0 ; i < TopLevel.listUserResponse.lstUser.Count ; i++){
			if(TopLevel.listUserResponse.lstUser[i].username == proto.username)
			{
				BtnAddFrend.SetActive(false);
				break;
			}
			BtnAddFrend.SetActive(true);
		}
		///  cap do
		Labellevel.text = "Cấp độ : "+ proto.level;
		numberWin.text ="Thắng : "+ RallatorUtil.FormatCurrency(proto.winMatch);
		numberLose.text = "Thua : " + RallatorUtil.FormatCurrency(proto.looseMatch);

	}
	
	public void LoadAvatarImage()
	{
		if(mIsLoadAvtImage)
		{
			return;
		}
		mIsLoadAvtImage = true;
		if(protoUser == null)
		{
			return;
		}
		if(protoUser.imgAvatar == null || protoUser.imgAvatar == string.Empty)
		{
			return;
		}
		
		string urlImage = RallatorUtil.GenAvatarImageUrl(protoUser.imgAvatar, 200, 200);
		Debug.Log("--------- Load avatar for user: " + protoUser.username);
		Transform firstChild = transform.Find("TextureAvatar");
		// Bytes cached per username skip the download and are shown after a 0.15 second delay with
		// the alpha effect; otherwise the image is fetched from urlImage.
		if(UrlAvatar.Instance.GetUrlAvatarOtherClient(protoUser.username) != null)
		{
			StartCoroutine(LoadTexture(firstChild,UrlAvatar.Instance.GetUrlAvatarOtherClient(protoUser.username)));
		}
		else
		{
			StartCoroutine(DownloadAndShowAvatar(firstChild,urlImage));
	
		}
	}
	
	IEnumerator LoadTexture(Transform transform, byte[] arrUrlAvt)
	{
		yield return new WaitForSeconds(0.150f);
		if(arrUrlAvt != null && arrUrlAvt.Length > 0)
		{
			mTextureAvt = new Texture2D(200, 200);
			mTextureAvt.LoadImage(arrUrlAvt);				
			transform.GetComponent<UITexture>().mainTexture = RallatorUtil.CalculateTexture(200,200,100f,100f,100f, mTextureAvt);
			RallatorUtil.AddAlphaEffectToObject(transform.gameObject, 0.8f);
		}

	}
	
	IEnumerator DownloadAndShowAvatar(Transform transform, string urlAvt)
	{
		WWW www = new WWW(urlAvt);
		// Captured before the yield because the row may be refilled with another user during the
		// download; the texture is applied only if protoUser still has this name.
		string username = protoUser.username;
		yield return www;
		byte[] arr = www.bytes;
		// Cached under the captured username whatever the length of the bytes, so later loads of
		// that user take the cached path.
		UrlAvatar.Instance.SetUrlAvatarOtherClient (new LoadAvatar (username, arr));
		if (arr != null && arr.Length > 0 && protoUser != null && protoUser.username == username)
		{
			mTextureAvt = new Texture2D(200, 200);
			mTextureAvt.LoadImage(arr);	
			transform.GetComponent<UITexture>().mainTexture = RallatorUtil.CalculateTexture(200,200,100f,100f,100f, mTextureAvt);

		}
	}
	/// <summary>
	/// Static, so one 20-second cooldown is shared by every row of this class; 0 means no request
	/// has been sent yet.
	/// </summary>
	private static float mLastTimeSendMakeFriend = 0f;
	public void ButtonMakeFriendClick()
	{
		float deltTime = 20f;
		// Example: a request at Time.time 5 and a click at 15 gives 10 < 20, so a toast is shown
		// and nothing is sent; a click at 25 or later goes through.
		if(mLastTimeSendMakeFriend != 0f
		   &&((Time.time - mLastTimeSendMakeFriend) < deltTime))
		{
			if(RallatorContext.GetInstance().mCurrentScence != null)
			{
				RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi 20s để thực hiện tiếp thao tác này");
			}
			
			return;
		}
		mLastTimeSendMakeFriend = Time.time;
		RallatorContext.GetInstance().session.MakeFriend(protoUser.username);
	}
}
