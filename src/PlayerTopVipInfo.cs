/*
 * Row for one top VIP player. SetUserGameInfo fills in the name, rank badge, gender icon,
 * rank-based armorial icons and add-friend button, then starts avatar loading. Avatars are taken
 * from the shared UrlAvatar cache, or downloaded and then stored in it. ButtonMakeFriendClick
 * allows one friend request per 20 seconds across all rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

public class PlayerTopVipInfo : MonoBehaviour {
	public UILabel Name;
	public UILabel Xh;
	public UILabel Indext;
	public Texture2D mTextureAvt;
	/// <summary>
	/// Static, so the cooldown is shared by every row, not kept per row.
	/// </summary>
	private static float mLastTimeSendMakeFriend = 0;
	public User protoUser;
	public bool mIsLoadAvtImage;
	public UISprite spriteTopVip;
	public UISprite spriteGender;
	public List<GameObject> LstArmorial;
	public UnityEngine.GameObject BtnAddFrend;
	TopVipScene TopVip;
	// Use this for initialization
	void Start () {
		// TopVip is assigned only here. SetUserGameInfo reads its user list, so Start must run
		// first.
		TopVip = FindObjectOfType (typeof(TopVipScene)) as TopVipScene;
	}

	/// <summary>
	/// count is the zero-based rank: 0 is first place.
	/// </summary>
	public void SetUserGameInfo(rallator.proto.User proto,int count) {
		// Clearing the flag lets the avatar load again for the new user.
		mIsLoadAvtImage = false;
		protoUser = proto;
		LoadAvatarImage ();
		int gender = proto.gender;
		string screenName = proto.screenName;
		if (screenName == null || screenName == string.Empty) {
			screenName = proto.username;
		}
		// Names longer than 13 characters are cut to their first 13.
		if (screenName.Length > 13) {
			screenName = screenName.Substring (0, 13);
		}
			
		// Ranks 1 to 3 get the badges top1 to top3 with the number hidden. Later ranks share top4
		// and show the rank number.
		if (count < 3) {
			spriteTopVip.spriteName = "top" + (count+1).ToString();
			Indext.enabled = false;

		} else {
			spriteTopVip.spriteName = "top4";
			Indext.text = (count+1).ToString ();
			Indext.enabled = true;
		}
		Xh.text = "Thứ hạng : " + (count+1).ToString ();
		// Gender 0 hides the icon. No other branch reactivates it.
		if (gender == 0) {
			spriteGender.gameObject.SetActive (false);
		} else if (gender == 1) {
			spriteGender.spriteName = "avt_info_boy";
		} else {
			spriteGender.spriteName = "avt_info_girl";
		}
		Name.text = screenName;

		// The number of active armorials shrinks as rank falls. With 5 armorials and count 2,
		// index is 3, so the first 3 are on and the last 2 are off.
		int index = LstArmorial.Count - count;

		// The add-friend button is hidden when this user is already in TopVip's user list. If that
		// list is empty, the button keeps its previous state.
		for (int y = 0; y < TopVip.listUserResponse.lstUser.Count; y++) {
			if (TopVip.listUserResponse.lstUser [y].username == proto.username) {
				BtnAddFrend.SetActive (false);
				break;
			} else {
				BtnAddFrend.SetActive (true);
			}
		}

		for (int i = 0; i < LstArmorial.Count; i++) {

			if (index > 0) {
				LstArmorial [i].SetActive (true);
			} else if (index <= 0) {
				LstArmorial [i].SetActive (false);
			}
			index--;
		}
	}

	public void LoadAvatarImage() {
		if (mIsLoadAvtImage) {
			return;
		}
		mIsLoadAvtImage = true;

		if (protoUser == null) {
			return;
		}

		if (protoUser.imgAvatar == null || protoUser.imgAvatar == string.Empty) {
			return;
		}

		string urlAvt = BemUtil.GenAvatarImageUrl(protoUser.imgAvatar, 200, 200);

		Debug.Log ("--------- Load avatar for user: " + protoUser.username);

		Transform tranAvt = transform.Find("TextureAvatar");
		// Bytes already cached for this username are used without downloading again.
		if (SingletionMonoBehaviour<UrlAvatar>.Instance.GetUrlAvatarOtherClient(protoUser.username) !=null)
		{ 
			LoadTexture (tranAvt, SingletionMonoBehaviour<UrlAvatar>.Instance.GetUrlAvatarOtherClient(protoUser.username));
		}else {
			StartCoroutine (DownloadAndShowAvatar (tranAvt, urlAvt));
		}
	}

	private void LoadTexture(Transform transform, byte[] arrUrlAvt) {
		if (arrUrlAvt != null && arrUrlAvt.Length > 0) {
			mTextureAvt = new Texture2D(200, 200);
			mTextureAvt.LoadImage(arrUrlAvt);
			transform.GetComponent<UITexture>().mainTexture = BemUtil.CalculateTexture (200, 200, 100f, 100f, 100f, mTextureAvt);
			BemUtil.AddAlphaEffectToObject (transform.gameObject, 0.8f);
		}
	}

	/// <summary>
	/// Keeps the username, so a download that finishes after the row shows a different user is
	/// cached but not displayed.
	/// </summary>
	private IEnumerator DownloadAndShowAvatar(Transform transform, string urlAvt) {
		string username = protoUser.username;
		WWW www = new WWW(urlAvt);
		yield return www;
		byte[] arr = www.bytes;
		// The downloaded bytes are cached under the username whether or not they are displayed.
		SingletionMonoBehaviour<UrlAvatar>.Instance.SetUrlAvatarOtherClient (new LoadAvatar (username, arr));
		if (arr != null && arr.Length > 0 && protoUser != null && protoUser.username == username) {
			mTextureAvt = new Texture2D(200, 200);
			mTextureAvt.LoadImage(arr);
			transform.GetComponent<UITexture>().mainTexture = BemUtil.CalculateTexture (200, 200, 100f, 100f, 100f, mTextureAvt);
		}
	}

	public void ButtonMakeFriendClick() {
		float time = 20;
		if (mLastTimeSendMakeFriend != 0 && Time.time - mLastTimeSendMakeFriend < time) {
			if (BemContext.GetInstance().mCurrentScence != null) {
				BemContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi "+time.ToString()+"s để thực hiện tiếp thao tác này");
			}
			return;
		}

		// luu lai thoi gian
		mLastTimeSendMakeFriend = Time.time;

		BemContext.GetInstance().session.MakeFriend(protoUser.username);
	}
}
