/*
 * Fills one row of a rich-player ranking from a User message. The row shows a rank badge, a
 * truncated name, a gender icon, the balance, and an add-friend button that is hidden when the
 * username is in the scene's listUserResponse.lstUser. Avatars come from UrlAvatar's per-username
 * byte cache or from a download that then fills that cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PlayerTopRickInfo : MonoBehaviour 
{
	public UILabel Name;		
	public UILabel Xh;
	public UILabel Indext;
	public Texture2D mTextureAvt;
	public rallator.proto.User protoUser;
	/// <summary>
	/// Set by LoadAvatarImage before its null checks and cleared by SetUserGameInfo, so each fill
	/// of the row tries to load the avatar once.
	/// </summary>
	public bool mIsLoadAvtImage;	
	public UISprite spriteTopVip;
	public UISprite spriteGender;
	public GameObject BtnAddFrend;
	public UILabel labelKoin;
	
	private TopRichScene TopRick;

	
	void Start ()
	{
		// SetUserGameInfo reads listUserResponse through this reference, so a TopRichScene must
		// exist before rows are filled.
		TopRick = FindObjectOfType<TopRichScene>();
	}
	
	public void SetUserGameInfo(rallator.proto.User proto, int count)
	{
		mIsLoadAvtImage = false;
		protoUser = proto;
		LoadAvatarImage();
		int gender = proto.gender;
		string displayName = proto.screenName;
		if(displayName == null || displayName == string.Empty)
		{
			displayName = proto.username;
		}
		// A name over 13 characters is cut to its first 13.
		if(displayName.Length > 13)
		{
			displayName = displayName.Substring(0,13);
		}
		// count is zero-based: 0 to 2 use sprites top1 to top3 with the number hidden, and count 5
		// uses top4 with the label showing 6.
		if(count < 3)
        {
			spriteTopVip.spriteName = "top" + (count+1);
			Indext.enabled = false;
        }
        else
        {
			spriteTopVip.spriteName = "top4";
			Indext.text = (count + 1).ToString();
			Indext.enabled = true;
        }
		Xh.text = "Thứ hạng : " + (count+1);
		// Gender 0 hides the icon; any other value only sets the sprite name.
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
		labelKoin.text ="Koins : " + RallatorUtil.FormatCurrency(proto.balance);



		// Non-matching entries turn the button on until a matching username turns it off and stops
		// the loop; an empty list leaves the button as it was.
		for(int i = 0 ; i < TopRick.listUserResponse.lstUser.Count ; i++){
			if(TopRick.listUserResponse.lstUser[i].username == proto.username)
			{
				BtnAddFrend.SetActive(false);
				break;
			}
			BtnAddFrend.SetActive(true);
		}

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
		// Cached bytes are shown after a 0.15 second delay with the alpha effect; without them the
		// avatar is downloaded into the child named TextureAvatar.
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
		// The User object is captured before the yield, and the texture is applied only if
		// protoUser is still that same object, so a row refilled during the download is left
		// alone.
		rallator.proto.User user = protoUser;
		WWW www = new WWW(urlAvt);
		yield return www;
		byte[] arr = www.bytes;
		// The bytes are cached under the captured username before the check, even when empty.
		UrlAvatar.Instance.SetUrlAvatarOtherClient (new LoadAvatar (user.username, arr));
		if (arr != null && arr.Length > 0 && protoUser == user)
		{
			mTextureAvt = new Texture2D(200, 200);
			mTextureAvt.LoadImage(arr);	
			transform.GetComponent<UITexture>().mainTexture = RallatorUtil.CalculateTexture(200,200,100f,100f,100f, mTextureAvt);
			
		}
	}

	/// <summary>
	/// Static, so the 20-second cooldown applies across all rows; 0 lets the first click through.
	/// </summary>
	private static float mLastTimeSendMakeFriend = 0f;
	public void ButtonMakeFriendClick()
	{
		float deltTime = 20f;
		// A click 12 seconds after the last request shows a toast and returns; at 20 seconds or
		// more the request is sent and the time recorded.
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
