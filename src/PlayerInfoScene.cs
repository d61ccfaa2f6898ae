/*
 * Runs the player profile scene, which has three tabs: personal info, achievements and a safe box
 * holding Koin. Start wires the tab buttons, asks the session for the user record and the safe box
 * data, and caches the label objects that later server responses fill in. Responses arrive through
 * OnDispatch: the user record is kept in mUserProto and drawn on whichever tab is current, and the
 * safe box data sets the deposit and withdraw limits, the stored amount and statusMK. statusMK
 * decides whether the safe box buttons open the set-password panel or the deposit, withdraw and
 * change-password panels. A new avatar can come from an Android camera or gallery, an iOS image
 * path or a WebCamTexture snapshot, and Update keeps the live webcam preview current while a
 * camera texture is running.
 */
using System.Collections;
using System.Collections.Generic;
using rallator.proto;

using UnityEngine;

public class PlayerInfoScene : BaseScene
{
	/// <summary>
	/// Tab ids, passed as tags to each ButtonToggle and kept in mCurrentTab; OnDispatch compares
	/// mCurrentTab against the matching literals 1, 2 and 3.
	/// </summary>
	private const int BUTTON_INFO = 1;
	private const int BUTTON_ACHI = 2;
	private const int BUTTON_SAFEBOX = 3;
	/// <summary>
	/// Latest user record from ACTION_RESPONSE_SHOW_USER_INFO; null until it arrives, and tab
	/// switches skip drawing while it is null.
	/// </summary>
	private rallator.proto.User mUserProto;
	private Texture2D mTextureAvt;
	/// <summary>
	/// Id of the visible tab, set at the end of every ButtonTabClick.
	/// </summary>
	private int mCurrentTab;
	/// <summary>
	/// Created on the first ButtonChangeAvtClick2 call; while it is non-null, Update copies its
	/// frames into the avatar preview.
	/// </summary>
	private WebCamTexture mCamTexture;
	private GameObject goScreenName;
	private GameObject goId;
	private GameObject goBalance;
	private GameObject goRank;
	private GameObject goVipTitle;
	private GameObject goVip;
	private GameObject goPercent;
	private GameObject goProgress;
	private GameObject goNextVipTitle;
	private GameObject goNextVipDesc;
	private GameObject goNextVip;
	private GameObject goKoinNgoaiket;
	private GameObject goKoinTrongKet;
	private GameObject goHuongdan;
	private GameObject goCaiMatKhau;
	/// <summary>
	/// Deposit and withdraw limits, filled from ACTION_RESPONSE_SAFEBOX_INFO and used as the end
	/// points of the slider stops.
	/// </summary>
	private int minKoinGuivao;
	private int maxKoinGuivao;
	private int minKoinRutra;
	private int maxKoinRutra;
	private long moneyBox;//số tiền có trong két
	private int statusMK;// 0 = chưa có, 1 = đã có
	/// <summary>
	/// Starts true and becomes false when BemUtil.IsHideSafeBox reports the safe box should be
	/// hidden.
	/// </summary>
	private bool isShowKet;
	private const int AVT_SIZE = 200;
	/// <summary>
	/// When non-null, uploaded once on ACTION_RESPONSE_USER_IMAGE_UPLOAD and then cleared so it is
	/// not sent again.
	/// </summary>
	private byte[] mArrBytePicture;
	/// <summary>
	/// Guards that let ShowPersonalInfo and ShowArchiInfo fill their panels only once per scene
	/// instance, even when a newer user record arrives later.
	/// </summary>
	private bool isShowPersonalInfo;
	private bool isShowAchiInfo;
	/// <summary>
	/// Starts at 10 so the first camera frame passes the one-second threshold in Update and is
	/// shown at once.
	/// </summary>
	private float timeUpdateCamera = 10f;
	/// <summary>
	/// Previous preview texture, kept so Update can destroy it when a new frame replaces it.
	/// </summary>
	private Texture2D mCamPreview;

	public override void Start ()
	{
		base.Start ();
		isShowKet = true;
		if (BemUtil.IsHideSafeBox ()) {
			isShowKet = false;
		}
		// Asks the session for the privilege data before any tab is drawn.
		BemContext.GetInstance ().session.getQuyenloi ();
		var buttonInfo = transform.Find ("AnchorCenter/ButtonInfo").gameObject;
		var buttonAchi = transform.Find ("AnchorCenter/ButtonAchievement").gameObject;
		var buttonSafeBox = transform.Find ("AnchorCenter/ButtonSafeBox").gameObject;

		buttonInfo.GetComponent<ButtonToggle> ().SetSprite ("btn_canhan_hover", "btn_canhan", ButtonTabClick, BUTTON_INFO);
		buttonAchi.GetComponent<ButtonToggle> ().SetSprite ("btn_thanhtich_hover", "btn_thanhtich", ButtonTabClick, BUTTON_ACHI);
		buttonSafeBox.GetComponent<ButtonToggle> ().SetSprite ("tab_safebox_selected", "tab_safebox", ButtonTabClick, BUTTON_SAFEBOX);

		// With the safe box tab hidden, the other two buttons move 210 units right to close the
		// gap it leaves.
		if (!isShowKet) {
			buttonSafeBox.SetActive(false);
			buttonInfo.transform.localPosition = new Vector2(buttonInfo.transform.localPosition.x + 210, buttonInfo.transform.localPosition.y);
			buttonAchi.transform.localPosition = new Vector2(buttonAchi.transform.localPosition.x + 210, buttonAchi.transform.localPosition.y);
		}
		// mUserProto is still null here, so this only sets the toggles and panels and never
		// reaches the label fields looked up below.
		ButtonTabClick (BUTTON_INFO);
		// Shows the loading box while the user info request below is pending.
		ShowDelayLoadingBox (1f);
		BemContext.GetInstance ().session.RequestUserInfo (BemContext.GetInstance ().username);
        
        // These label objects are used by ShowPersonalInfo and the safe box response handler, so
        // they must be found before those responses are drawn.
        goScreenName = transform.Find ("AnchorCenter/PanelInfo/LabelScreenName").gameObject;
		goId = transform.Find ("AnchorCenter/PanelInfo/LabelId").gameObject;
		goBalance = transform.Find ("AnchorCenter/PanelInfo/LabelKoin").gameObject;
		goRank = transform.Find ("AnchorCenter/PanelInfo/LabelRank").gameObject;
		goVipTitle = transform.Find ("AnchorCenter/PanelInfo/LabelVipTitle").gameObject;
		goVip = transform.Find ("AnchorCenter/PanelInfo/SpriteCurrentVip").gameObject;
		goPercent = transform.Find ("AnchorCenter/PanelInfo/LabelPercent").gameObject;
		goProgress = transform.Find ("AnchorCenter/PanelInfo/ProgressLevel").gameObject;
		goNextVipTitle = transform.Find ("AnchorCenter/PanelInfo/LabelVipTitleNext").gameObject;
		goNextVipDesc = transform.Find ("AnchorCenter/PanelInfo/LabelVipDescNext").gameObject;
		goNextVip = transform.Find ("AnchorCenter/PanelInfo/SpriteNextVip").gameObject;
		goKoinNgoaiket = transform.Find ("AnchorCenter/PanelSafeBox/TextPwd1/Label").gameObject;
		goKoinTrongKet = transform.Find ("AnchorCenter/PanelSafeBox/TextPwd2/Label").gameObject;
		goHuongdan = transform.Find ("AnchorCenter/PanelSafeBox/Scroll View Content/LabelContentKet").gameObject;
		goCaiMatKhau = transform.Find ("AnchorCenter/PanelSafeBox/ButtonDoiMK/Label").gameObject;
		// Requests the safe box data that ACTION_RESPONSE_SAFEBOX_INFO later delivers to
		// OnDispatch.
		BemContext.GetInstance ().session.UpdateSafeBox ();
	}

	public override void OnEnable ()
	{
		base.OnEnable ();
	}

	/// <summary>
	/// Decodes the bytes held in CameraAndroid.bytesdata into a new texture and shows it on the
	/// avatar widget; w and h only size the texture before LoadImage, which resizes it to the
	/// decoded image.
	/// </summary>
	public void imageHandle(string imgdata, int w, int h) {
		Texture2D texImg = new Texture2D(w, h, TextureFormat.BGRA32, false);
		texImg.LoadImage(CameraAndroid.bytesdata);
		Texture2D texImgAv = texImg;
		
		GameObject goTextuteAvt = GameObject.Find("PanelInfo/TextureAvt");
		UITexture texture = goTextuteAvt.GetComponent<UITexture>();
		texture.mainTexture = texImgAv;
		ShowDelayLoadingBox (1f);
	}
	/// <summary>
	/// Coroutine for an Android photo path: waits one frame, passes a 0.1 scale to the plugin,
	/// loads the file as a texture and shows a rounded copy on the avatar widget.
	/// </summary>
	IEnumerator ProcessAndroidPhotoImage (string imagePath)
	{
		yield return null;
		EtceteraAndroid.scaleImageAtPath(imagePath, 0.1f);
		Texture2D texImg = EtceteraAndroid.textureFromFileAtPath2 (imagePath);
		Texture2D texImgAv = BemUtil.old_CalculateRoundTexture(texImg);
		GameObject goTextuteAvt = GameObject.Find("PanelInfo/TextureAvt");
		UITexture texture = goTextuteAvt.GetComponent<UITexture>();
		texture.mainTexture = texImgAv;
		// The PNG is encoded from the unrounded texture, so the server receives the plain square
		// image and not the rounded display copy.
		byte[] arrBytes = texImg.EncodeToPNG ();
		ShowDelayLoadingBox (1f);
		BemContext.GetInstance ().session.UploadAvatarImage (arrBytes);
	}

	public void AndroidImageLoaded( string imagePath )
	{
		Debug.Log(@"------- Image edit path:" + imagePath);
		StartCoroutine( ProcessAndroidPhotoImage( imagePath ) );
	}

	public void IosImageLoaded( string imagePath )
	{
		StartCoroutine( ProcessIosPhotoImage( imagePath ) );
	}

	IEnumerator ProcessIosPhotoImage( string imagePath )
	{
		yield return null;
		string filePath = "file://" + imagePath;
		using (WWW www = new WWW(filePath))
		{
			yield return www;
			// An error only shows a toast; the texture check below still runs, and a null texture
			// shows the same toast again.
			if (!string.IsNullOrEmpty(www.error))
			{
				this.ShowToastMessage(@"Error loading photo");
			}
			Texture2D tex = www.texture;
			if (tex != null)
			{
				Texture2D texImgAv = BemUtil.old_CalculateRoundTexture (tex);

				GameObject goTextuteAvt = GameObject.Find("PanelInfo/TextureAvt");
				UITexture texture = goTextuteAvt.GetComponent<UITexture>();
				texture.mainTexture = texImgAv;
				
				byte[] arrBytes = tex.EncodeToPNG ();
				ShowDelayLoadingBox (1f);
				BemContext.GetInstance ().session.UploadAvatarImage (arrBytes);
			} else {
				this.ShowToastMessage(@"Error loading photo");
			}
		}
	}

	public override void OnDisable ()
	{
		base.OnDisable ();
	}

	/// <summary>
	/// Switches tabs by turning on one toggle and panel and turning off the other two, then draws
	/// the tab from mUserProto when it has arrived; an unknown tag changes no toggle or panel but
	/// is still stored as the current tab.
	/// </summary>
	public void ButtonTabClick (object tag)
	{
		var buttonInfo = transform.Find ("AnchorCenter/ButtonInfo").gameObject;
		var buttonAchi = transform.Find ("AnchorCenter/ButtonAchievement").gameObject;
		var buttonSafeBox = transform.Find ("AnchorCenter/ButtonSafeBox").gameObject;
		ButtonToggle toggleInfo = buttonInfo.GetComponent<ButtonToggle> ();
		ButtonToggle toggleAchi = buttonAchi.GetComponent<ButtonToggle> ();
		ButtonToggle toggleSafe = buttonSafeBox.GetComponent<ButtonToggle> ();

		var panelPersonalInfo = transform.Find ("AnchorCenter/PanelInfo").gameObject;
		var panelAchiInfo = transform.Find ("AnchorCenter/PanelAchievement").gameObject;
		var panelSafeInfo = transform.Find ("AnchorCenter/PanelSafeBox").gameObject;

		// The tag is the boxed int given to ButtonToggle.SetSprite in Start, so the cast matches
		// one of the three constants.
		int tabTag = (int)tag;
		switch (tabTag) {
		case BUTTON_INFO:
			toggleInfo.SetOn ();
			toggleAchi.SetOff ();
			toggleSafe.SetOff ();

			panelPersonalInfo.SetActive (true);
			panelAchiInfo.SetActive (false);
			panelSafeInfo.SetActive (false);

			if (mUserProto != null) {
				ShowPersonalInfo (mUserProto);
			}
			break;
		case BUTTON_ACHI:
			toggleInfo.SetOff ();
			toggleAchi.SetOn ();
			toggleSafe.SetOff ();

			panelPersonalInfo.SetActive (false);
			panelAchiInfo.SetActive (true);
			panelSafeInfo.SetActive (false);
			if (mUserProto != null) {
				ShowArchiInfo (mUserProto);
			}
			break;

		case BUTTON_SAFEBOX:
			toggleInfo.SetOff ();
			toggleAchi.SetOff ();
			toggleSafe.SetOn ();
		
			panelPersonalInfo.SetActive (false);
			panelAchiInfo.SetActive (false);
			panelSafeInfo.SetActive (true);
			
			if (mUserProto != null) {
				ShowSafeBoxInfo (mUserProto);
			}
			break;
		}
		mCurrentTab = tabTag;
	}

	protected override void OnKeyBack ()
	{
		ButtonBackClick ();
	}

	/// <summary>
	/// Adds the PanelQuyenLoi_2 prefab under "UI Root"; it does nothing when no root object exists.
	/// </summary>
	public void ButtonQuyenLoiClick ()
	{
		var panelRoot = GameObject.Find ("UI Root");
		if (panelRoot == null) {
			return;
		}
		var asset = Resources.Load ("PanelQuyenLoi_2", typeof(Object));
		var chiTietUuDai = NGUITools.AddChild (panelRoot, (GameObject)asset);
	}

	public void ButtonBackClick ()
	{
		Application.LoadLevel ("SceneGames");
	}

	public void ButtonChangePwdClick ()
	{
		var panelRoot = GameObject.Find ("UI Root");
		if (panelRoot == null) {
			return;
		}
		var asset = Resources.Load ("PanelChangePwd", typeof(Object));
		NGUITools.AddChild (panelRoot, (GameObject)asset);
	}

	/// <summary>
	/// Sets static fields on RegisterScene before loading it, since statics keep their values
	/// across the level load.
	/// </summary>
	public void ButtonLinkAccountClick ()
	{
		RegisterScene.mLinkToQuickAccount = true;
		RegisterScene.mNavigateFrom = RegisterScene.NAVIGATE_FROM_PLAYER_INFO;
		Application.LoadLevel ("SceneRegister");
	}

	public void OpenAndroidCamera ()
	{
		CameraAndroid.openCamera ();
	}

	public void OpenAndroidGallery ()
	{
		CameraAndroid.openGallery ();
	}
	
	/// <summary>
	/// Opens the avatar source chooser; its two callbacks send the choice to the Android camera or
	/// gallery.
	/// </summary>
	public void ButtonChangeAvtClick ()
	{
		var panelRoot = GameObject.Find ("UI Root");
		if (panelRoot == null) {
			return;
		}
		var asset = Resources.Load ("PanelChooseChangeAva", typeof(Object));
		var panelChoose = NGUITools.AddChild (panelRoot, (GameObject)asset);
		PanelChooseChangeAva panel = panelChoose.GetComponent<PanelChooseChangeAva> ();

		panel.callbackChangeAva = () => {
			OpenAndroidCamera();
		};

		panel.callbackChooseAva = () => {
			OpenAndroidGallery();
		};
		StartCoroutine(CheckLoginLoop());
	}

	IEnumerator CheckLoginLoop()
	{
		var yieldInstruction = new WaitForSeconds(0.1f);
		yield return yieldInstruction;
	}

	/// <summary>
	/// On reconnect the scene logs in again through the base scene's ReLogin with argument 2.
	/// </summary>
	public override void OnConnectSuccess (){
		Debug.Log("----- PlayerInfo - Connect to server success");
		ReLogin (2);
	}

	/// <summary>
	/// Two-step webcam capture: the first call asks for permission, creates a texture on the first
	/// device at 200x200 and 6 fps, and starts it; the next call, with the camera playing, takes a
	/// snapshot, shows it, uploads it as PNG and stops the camera.
	/// </summary>
	public void ButtonChangeAvtClick2 ()
	{
		if (mCamTexture == null) {
			Application.RequestUserAuthorization (UserAuthorization.WebCam | UserAuthorization.Microphone);
			// Permission is checked right after the request; when it is not granted yet,
			// mCamTexture stays null and a toast is shown.
			if (Application.HasUserAuthorization (UserAuthorization.WebCam | UserAuthorization.Microphone)) {
				WebCamDevice[] devices = WebCamTexture.devices;
				if (devices.Length > 0) {
					string deviceName = devices [0].name;
						mCamTexture = new WebCamTexture (deviceName, AVT_SIZE, AVT_SIZE, 6);
				} else {
					ShowToastMessage ("Thiết bị không hỗ trợ");
				}
			} else {
				ShowToastMessage ("Not authorized");
			}
		}
		if (mCamTexture != null) {
			if (mCamTexture.isPlaying) {
				Texture2D photo = new Texture2D (mCamTexture.width, mCamTexture.height);
				photo.SetPixels (mCamTexture.GetPixels ());
				photo.Apply ();
				byte[] bytes = photo.EncodeToPNG ();
				
				GameObject goTextuteAvt = GameObject.Find("TextureAvt");
				UITexture texture = goTextuteAvt.GetComponent<UITexture>();
				texture.mainTexture = photo;
				BemContext.GetInstance ().session.UploadAvatarImage (bytes);
				mCamTexture.Stop ();
			} else {
				mCamTexture.Play ();
			}
		}
	}

	/// <summary>
	/// Handles server responses for this scene after the base class has seen them; each case casts
	/// dataObject to the type that event carries.
	/// </summary>
	public override void OnDispatch(KEvent kEvent)
	{
		base.OnDispatch(kEvent);
		switch (kEvent.eventId)
		{
		case KeventId.ACTION_RESPONSE_CHECK_USER_SAVEBOX:
			CommonVectorValue mobj = (CommonVectorValue)kEvent.dataObject;
			List<long> mListLongReceived = mobj.lstIntValue;
			int status = 0;
			// Only the first long is read as the password status; a null list leaves status at 0,
			// which shows the set-password label.
			if(mListLongReceived!=null) status = (int)mListLongReceived[0];
			if(status == 1){
				this.statusMK = 1;
			}
			if(status == 0){
				goCaiMatKhau.GetComponent<UILabel>().text = "Đặt mật khẩu";
			}else {
				goCaiMatKhau.GetComponent<UILabel>().text = "Đổi mật khẩu";
			}
			break;
		case KeventId.ACTION_RESPONSE_REGET_SAFEBOX_INFO:
			BemContext.GetInstance().session.UpdateSafeBox();
			break;
		case KeventId.ACTION_RESPONSE_SAFEBOX_INFO:
			// Reads the long list as [0] Koin in the box, [1] password status, [2] and [3] deposit
			// min and max, [4] and [5] withdraw min and max, and takes the guide text from the
			// second string.
			CommonVectorValue mobj2 = (CommonVectorValue)kEvent.dataObject;
			List<long> mListLongServer = mobj2.lstIntValue;
			List<string> mListStringServer = mobj2.lstStringValue;
			string message = mListStringServer[1];
			long moneyTmp = mListLongServer[0];
			// This local shadows the field, so the field is written explicitly through
			// this.statusMK below.
			int statusMK = (int)mListLongServer[1];
			minKoinGuivao = (int)mListLongServer[2];
			maxKoinGuivao = (int)mListLongServer[3];
			minKoinRutra = (int)mListLongServer[4];
			maxKoinRutra = (int)mListLongServer[5];
			moneyBox = moneyTmp;
			this.statusMK = statusMK;
			
			// The amount outside the box is the session balance from BemContext, not a value from
			// this response.
			long moneyNgoaiKet = BemContext.GetInstance().balance;
			goKoinNgoaiket.GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyNgoaiKet) + " Koin";
			goKoinTrongKet.GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyTmp) + " Koin";
			goHuongdan.GetComponent<UILabel>().text = message;
			
			if(statusMK == 0){
				goCaiMatKhau.GetComponent<UILabel>().text = "Đặt mật khẩu";
			}else {
				goCaiMatKhau.GetComponent<UILabel>().text = "Đổi mật khẩu";
			}
			break;
		case KeventId.ACTION_RESPONSE_USER_IMAGE_UPLOAD:
			if(mArrBytePicture != null){
				ShowDelayLoadingBox(1f);
				BemContext.GetInstance().session.UploadAvatarImage(mArrBytePicture);
				mArrBytePicture = null;
			}
			break;
		case KeventId.ACTION_RESPONSE_SHOW_USER_INFO:
			// Stores the record and starts an avatar load; bytes already cached in the UrlAvatar
			// singleton are used in place of a new download.
			rallator.proto.User mUser = (rallator.proto.User)kEvent.dataObject;
			mUserProto = mUser;

			string imgid = mUser.imgAvatar;
			if(imgid!=null && imgid!= string.Empty){
				string url = BemUtil.GenAvatarImageUrl(imgid, AVT_SIZE, AVT_SIZE);
				if(SingletionMonoBehaviour<UrlAvatar>.Instance.GetUrlAvatar()!=null)
				{
					StartCoroutine (LoadAvatarCache (SingletionMonoBehaviour<UrlAvatar>.Instance.GetUrlAvatar()));
				}
				else{
					StartCoroutine( DownloadAvatar( url ) );
				}
			}
			
			// Draws the record on the current tab; the literals match BUTTON_INFO, BUTTON_ACHI and
			// BUTTON_SAFEBOX.
			if(mCurrentTab == 1){
				ShowPersonalInfo(mUserProto);
			}else if(mCurrentTab == 2){
				ShowArchiInfo(mUserProto);
			}else if(mCurrentTab == 3){
				ShowSafeBoxInfo(mUserProto);
			}
			break;
		case KeventId.ACTION_RESPONSE_SET_AVATAR:
			// The returned name becomes the avatar on the session and in BemContext, and then the
			// image is shown from the camera bytes.
			CommonString cs = (CommonString)kEvent.dataObject;
			BemContext.GetInstance ().session.SetAvatar (cs.value);
			BemContext.GetInstance().imageAvatarName = cs.value;
			imageHandle(cs.value, 500, 500);
			break;
		}
	}

	/// <summary>
	/// Fills the personal info panel once, chooses which action buttons appear and stacks the
	/// visible ones downward from the avatar button's height.
	/// </summary>
	private void ShowPersonalInfo (User proto)
	{
		
		if(isShowPersonalInfo){
			return;
		}
		isShowPersonalInfo = true;
		string relationship = proto.relationship;
		var buttonChangePwd = transform.Find ("AnchorCenter/PanelInfo/ButtonChangePwd").gameObject;
		var buttonChangeAvt = transform.Find ("AnchorCenter/PanelInfo/ButtonChangeAvt").gameObject;
		var buttonLinkAcc = transform.Find ("AnchorCenter/PanelInfo/ButtonLinkAcc").gameObject;
		List<GameObject> listButtons = new List<GameObject>();

		// Quick-login accounts cannot change their avatar, so that button is hidden and left out
		// of the stack.
		if (BemContext.GetInstance ().mLastLoginType == BemConstants.LOGIN_QUICK) {
			buttonChangeAvt.SetActive (false);
		} else {
			listButtons.Add(buttonChangeAvt);
		}

		string displayAccName = proto.username;
		// relationship "0" shows neither extra button, "1" shows change password, "2" shows link
		// account, and any other value shows change password.
		if (relationship == "0") {
			buttonChangePwd.SetActive (false);
			buttonLinkAcc.SetActive (false);
		} else if (relationship == "1") {
			buttonChangePwd.SetActive (true);
			buttonLinkAcc.SetActive (false);
			listButtons.Add(buttonChangePwd);
		} else if (relationship == "2") {
			buttonChangePwd.SetActive (false);
			buttonLinkAcc.SetActive (true);
			listButtons.Add(buttonLinkAcc);
		} else {
			displayAccName = relationship;
			buttonChangePwd.SetActive (true);
			buttonLinkAcc.SetActive (false);
			listButtons.Add(buttonChangePwd);
		}

		// The stack starts at the avatar button's y even when that button is hidden, so the first
		// visible button takes its slot; each next one is 63 lower, for example 0, -63, -126.
		var offsetY = buttonChangeAvt.transform.localPosition.y;

		var offsetH = 58;
		var offsetD = 5;
		foreach (GameObject go in listButtons) {
			var vec2 = (Vector2)go.transform.localPosition;
			vec2.y = offsetY;
			go.transform.localPosition = vec2;
			offsetY = offsetY - offsetH - offsetD;
		}

		string userName = proto.username;
		// A non-empty screen name replaces the username as the shown name; the ID label always
		// shows the username.
		if (proto.screenName != null && proto.screenName != string.Empty) {
			userName = proto.screenName;
		}
		string gameSession = proto.session;
		// The rank text and the VIP level are also copied into the RemoteConfigDataFake singleton.
		SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.Rank = gameSession;
		string balance = BemUtil.FormatCurrencyAndRoundUp(proto.balance, 10000000000);
		int levelIndex = proto.god;
		SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.VipLevel = levelIndex;
		Debug.LogError ("Level ___" +levelIndex);

		string vipTitle = BemUtil.GetVipTittleFromLevel (levelIndex);
		string vipImageName = BemUtil.GetVipImageNameFromLevel (levelIndex);

		
		goScreenName.GetComponent<UILabel> ().text = userName;
		goId.GetComponent<UILabel>().text = "ID: " +proto.username;
		goBalance.GetComponent<UILabel>().text = balance;
		goRank.GetComponent<UILabel>().text = "Xếp hạng: " +gameSession;
		goVipTitle.GetComponent<UILabel>().text = vipTitle;
		if (!vipImageName.Equals (string.Empty)) {
			goVip.GetComponent<UISprite>().spriteName = vipImageName;
		}
		// Below level 10 the next-level progress is shown; at level 10 all next-level widgets are
		// hidden.
		if(levelIndex != 10) {
			string vipImageNameNext = BemUtil.GetVipImageNameFromLevel (BemUtil.GetNextVipLevel(levelIndex));
			// experience is parsed as a whole percent, and a value that fails to parse leaves 30;
			// for example "45" shows "45%" and sets the bar to 0.45.
			int intPercent = 30;
			try {
				intPercent = int.Parse(proto.experience);
			} catch (System.Exception) {
				
			}
			float percentFloat = intPercent*1f/100;
			string vipTitleNext = BemUtil.GetVipTittleFromLevel (BemUtil.GetNextVipLevel(levelIndex));
			goPercent.GetComponent<UILabel>().text = intPercent +"%";
			goProgress.GetComponent<UIProgressBar>().value = percentFloat;
			goNextVipTitle.GetComponent<UILabel>().text = "Cấp độ tiếp:" +vipTitleNext;
			goNextVip.GetComponent<UISprite>().spriteName = vipImageNameNext;
			goNextVipDesc.GetComponent<UILabel>().text = proto.addtionInfor;
		} else {
			goPercent.SetActive(false);
			goProgress.SetActive(false);
			goNextVip.SetActive(false);
			goNextVipTitle.SetActive(false);
			goNextVipDesc.SetActive(false);
		}
	}

	private void ShowSafeBoxInfo (User proto)
	{
	}
	
	/// <summary>
	/// Refuses with a toast when the balance is below the deposit minimum; otherwise opens the
	/// deposit panel with ten fixed slider stops.
	/// </summary>
	public void showGuiKoinKet(){
		if (BemContext.GetInstance ().balance < minKoinGuivao) {
			ShowToastMessage("Không đủ tiền gửi vào két!");
		} else {
			var asset = Resources.Load ("PanelGuiKoin2", typeof(Object));
			var panelRoot = GameObject.Find ("UI Root");
			if (panelRoot == null) {
				return;
			}
			var obj = NGUITools.AddChild (panelRoot, (GameObject)asset);
			PanelGuiKoinKet panel = obj.GetComponent<PanelGuiKoinKet>();
			Debug.Log("=================> koin gui vao: " +minKoinGuivao +" | " +maxKoinGuivao);
			
			long currentMoney = BemContext.GetInstance().balance;
			// A minimum above the maximum makes every stop equal to the minimum.
			if(minKoinGuivao > maxKoinGuivao){
				maxKoinGuivao = minKoinGuivao;
			}
			
			// Ten stops spaced by one ninth of the range in long arithmetic; with min 0 and max
			// 100 they are 0, 11, 22, 33, 44, 55, 66, 77, 88, 100.
			List<long> mListValue = new List<long> (new long[] {
				minKoinGuivao, 
				minKoinGuivao+(maxKoinGuivao-minKoinGuivao)/9, 
				minKoinGuivao+2L*(maxKoinGuivao-minKoinGuivao)/9,
				minKoinGuivao+3L*(maxKoinGuivao-minKoinGuivao)/9, 
				minKoinGuivao+4L*(maxKoinGuivao-minKoinGuivao)/9,
				minKoinGuivao+5L*(maxKoinGuivao-minKoinGuivao)/9, 
				minKoinGuivao+6L*(maxKoinGuivao-minKoinGuivao)/9,
				minKoinGuivao+7L*(maxKoinGuivao-minKoinGuivao)/9, 
				minKoinGuivao+8L*(maxKoinGuivao-minKoinGuivao)/9,
				maxKoinGuivao});
			List<long> fixedValues = mListValue;
			panel.SetSliderFixedValue(fixedValues);
		}
	}
	/// <summary>
	/// Refuses with a toast when the box holds nothing; otherwise opens the withdraw panel with ten
	/// stops built the same way from the withdraw limits.
	/// </summary>
	public void showRutKoinKet(){
		if (this.moneyBox <= 0) {
			this.ShowToastMessage("Tiền trong két không đủ để rút!");
		}else {
			var asset = Resources.Load("PanelRutKoin2", typeof(Object));
			var panelRoot = GameObject.Find ("UI Root");
			if(panelRoot == null){
				return;
			}
			var obj = NGUITools.AddChild (panelRoot, (GameObject) asset);
			PanelRutKoinKet panel = obj.GetComponent<PanelRutKoinKet>();
			List<long> mListValue = new List<long>(new long[]{minKoinRutra, 
				minKoinRutra+(maxKoinRutra-minKoinRutra)/9, 
				minKoinRutra+2*(maxKoinRutra-minKoinRutra)/9,
				minKoinRutra+3*(maxKoinRutra-minKoinRutra)/9, 
				minKoinRutra+4*(maxKoinRutra-minKoinRutra)/9,
				minKoinRutra+5*(maxKoinRutra-minKoinRutra)/9, 
				minKoinRutra+6*(maxKoinRutra-minKoinRutra)/9,
				minKoinRutra+7*(maxKoinRutra-minKoinRutra)/9, 
				minKoinRutra+8*(maxKoinRutra-minKoinRutra)/9,
				maxKoinRutra});
			List<long> fixedValues = mListValue;
			panel.SetSliderFixedValue(fixedValues);
		}
	}
	public void showSetPwdKet(){
		var asset = Resources.Load("PanelDatMKKet", typeof(Object));
		var panelRoot = GameObject.Find ("UI Root");
		if(panelRoot == null){
			return;
		}
		var obj = NGUITools.AddChild (panelRoot, (GameObject) asset);
	}
	public void showChangePwdKet(){
		var asset = Resources.Load("PanelDoiMKKet", typeof(Object));
		var panelRoot = GameObject.Find ("UI Root");
		if(panelRoot == null){
			return;
		}
		var obj = NGUITools.AddChild (panelRoot, (GameObject) asset);
	}

	/// <summary>
	/// Withdraw, change password and deposit all open the set-password panel first while statusMK
	/// is 0.
	/// </summary>
	public void RutKoinOnClick(){
		if (statusMK == 0) {
			showSetPwdKet ();
		} else {
			showRutKoinKet ();
		}
	}
	public void DoiMatKhauOnClick(){
		if (statusMK == 0) {
			showSetPwdKet ();
		} else {
			showChangePwdKet ();
		}
	}
	public void GuiKoinOnClick(){
		if (statusMK == 0) {
			showSetPwdKet ();
		} else {
			showGuiKoinKet();
		}
	}

	/// <summary>
	/// Fills the achievement list once, adding one CellPlayerGameInfo per entry in proto.exp,
	/// placed top-down 100 units apart.
	/// </summary>
	private void ShowArchiInfo (User proto)
	{
		
		if(isShowAchiInfo){
			return;
		}
		isShowAchiInfo = true;
		var scrollGO = GameObject.Find ("Scroll View");
		var panelGO = scrollGO.GetComponent<UIPanel>();
		// panelSizeX holds the view height; with a height of 400 the first cell sits at 200 - 50 -
		// 76 = 74, then 74 - 100 = -26, and so on.
		var panelSizeX = panelGO.GetViewSize().y;
		float firstItemOffsetY = -76;
		float itemHeight = 100;
		float beginY = (panelSizeX/2f - itemHeight/2f) + firstItemOffsetY;
		float currentY = beginY;
		float currentX = 0;
		foreach (ExperienceInfo archi in proto.exp) {
			var achiPrefab = Resources.Load ("CellPlayerGameInfo", typeof(Object));
			var go = NGUITools.AddChild (scrollGO, (GameObject)achiPrefab);
			var achi = go.GetComponent<CellPlayerGameInfo> ();
			achi.SetGameInfo (archi);
			achi.SetPosition (new Vector2 (currentX, currentY));
			currentY -= itemHeight;
		}
	}

	/// <summary>
	/// Shows cached avatar bytes on the avatar widget; urlAvt holds image bytes, and null or empty
	/// input leaves the widget unchanged.
	/// </summary>
	private IEnumerator LoadAvatarCache (byte[] urlAvt)
	{
		yield return null;

		if (urlAvt != null && urlAvt.Length > 0) {
			mTextureAvt = new Texture2D( AVT_SIZE, AVT_SIZE);
			mTextureAvt.LoadImage ( urlAvt );
			GameObject goTextuteAvt = GameObject.Find("TextureAvt");
			UITexture texture = goTextuteAvt.GetComponent<UITexture>();
			texture.mainTexture = BemUtil.CalculateTexture(AVT_SIZE, AVT_SIZE, 100, 100, 100, mTextureAvt);
			BemUtil.AddAlphaEffectToObject( this.transform.gameObject, 0.8f );
		}
	}

	/// <summary>
	/// Downloads the avatar and stores the bytes in the UrlAvatar singleton under the saved
	/// username before checking them, so later visits can use the cache.
	/// </summary>
	private IEnumerator DownloadAvatar (string urlAvt)
	{
		WWW www = new WWW (urlAvt);
		yield return www;
		byte[] arr = www.bytes;
		SingletionMonoBehaviour<UrlAvatar>.Instance.SetUrlAvatarOtherClient(new LoadAvatar (CommonPreference.GetInstance().GetUsername(), arr));
		if (arr != null && arr.Length > 0) {
			mTextureAvt = new Texture2D( AVT_SIZE, AVT_SIZE);
			mTextureAvt.LoadImage ( arr );
			// The downloaded image is drawn only while the info tab is current; on other tabs it
			// is decoded but not shown.
			if(this.mCurrentTab == BUTTON_INFO){
				GameObject goTextuteAvt = GameObject.Find("TextureAvt");
				UITexture texture = goTextuteAvt.GetComponent<UITexture>();
				texture.mainTexture = BemUtil.CalculateTexture(AVT_SIZE, AVT_SIZE, 100, 100, 100, mTextureAvt);
			}
		}
	}
		
	/// <summary>
	/// Refreshes the avatar widget from the webcam about once a second; time only builds up on
	/// frames where the camera delivered a new image.
	/// </summary>
	public override void Update ()
	{
		base.Update ();
		if (mCamTexture != null && mCamTexture.didUpdateThisFrame) {
			timeUpdateCamera += Time.deltaTime;
			if (timeUpdateCamera < 1f) {
				return;
			}
			timeUpdateCamera = 0f;
			Texture2D photo = new Texture2D (mCamTexture.width, mCamTexture.height);
			photo.SetPixels (mCamTexture.GetPixels ());
			photo.Apply ();
			
			GameObject goTextuteAvt = GameObject.Find("TextureAvt");
			UITexture texture = goTextuteAvt.GetComponent<UITexture>();
			texture.mainTexture = photo;
			// Destroys the previous preview texture so each refresh does not leave another texture
			// behind.
			if (mCamPreview != null) {
				Destroy (mCamPreview);
			}
			mCamPreview = photo;
		}
	}
}
