/*
 * Drives the lobby screen shown after login. On Start it registers the device with an Android
 * notification SDK and lays out a horizontal row of game buttons, filtered by the server's
 * lstDisableGame list. It then fills in notification badges, player name, balance, avatar and VIP
 * icon, and asks the session for balance, top-up type and rankings. That same list serves two
 * roles: exact entries hide games, while entries carrying a prefix such as "notifyChat:" hold
 * badge counts. Every game button sends its click to ButtonGameClick, which either opens a
 * sub-game panel whose buttons call back into the same method, or stores a game code in
 * RallatorContext and loads a tables scene. Server replies arrive through OnDispatch, which
 * updates the context, the balance label and popup panels according to the event id.
 */
using UnityEngine;
using System;
using System.Collections;
using rallator.proto;
using System.Collections.Generic;


/// <summary>
/// Extends BaseScene, whose Start and OnDispatch run first through the base calls; helpers such as
/// AddPanel, ShowMessageBox, ShowToastMessage, ReLogin and ShowInvitation are inherited from it.
/// </summary>
public class GamesScene : BaseScene {

	#region const
	
	/// <summary>
	/// Grouped games pair a small id, which opens the sub-game panel, with variant ids formed as
	/// that id times ten plus an offset; for example TIENLEN_MN_FULL 2 goes with 20, 21 and 22. Ids
	/// only need to be distinct because ButtonGameClick switches on them, and 99 is kept for the
	/// sub-game panel's header button.
	/// </summary>
	private const int BUTTON_GAME_PHOM_FULL 			= 1;
	private const int BUTTON_GAME_PHOM 					= 10;
	private const int BUTTON_GAME_PHOM_SOLO 			= 11;

	private const int BUTTON_GAME_TIENLEN_MN_FULL 		= 2;
	private const int BUTTON_GAME_TIENLEN_MN 			= 20;
	private const int BUTTON_GAME_TIENLEN_MN_SOLO 		= 21;
	private const int BUTTON_GAME_TIENLEN_MN_NHAT_AN_TAT = 22;

	private const int BUTTON_GAME_TIENLEN_MN_DC_FULL	= 3;
	private const int BUTTON_GAME_TIENLEN_MN_DC 		= 30;
	private const int BUTTON_GAME_TIENLEN_MN_DC_SOLO 	= 31;

	private const int BUTTON_GAME_BACAY 				= 4;

	private const int BUTTON_GAME_LIENG_FULL 			= 5;
	private const int BUTTON_GAME_LIENG_4P 				= 50;
	private const int BUTTON_GAME_LIENG_9P 				= 51;

	private const int BUTTON_GAME_SAM_FULL 				= 6;
	private const int BUTTON_GAME_SAM 					= 60;
	private const int BUTTON_GAME_SAM_SOLO 				= 61;

	private const int BUTTON_GAME_MAUBINH_FULL 			= 7;
	private const int BUTTON_GAME_MAUBINH 				= 70;
	private const int BUTTON_GAME_MAUBINH_CHI_AT 		= 71;

	private const int BUTTON_GAME_BACAY_CHUONG			= 8;
	private const int BUTTON_GAME_POKER 				= 9;
	private const int BUTTON_GAME_XOCDIA 				= 100;
	private const int BUTTON_GAME_XITO					= 110;
	private const int BUTTON_GAME_BAUCUA 				= 111;
	private const int BUTTON_GAME_CATTE 				= 112;
	private const int BUTTON_GAME_TAI_XIU				= 13;
	private const int BUTTON_GAME_LOTTERY				= 14;

	private const int BUTTON_TOP_VIP 					= 120;
	private const int BUTTON_TOP_RICH 					= 121;
	private const int BUTTON_TOP_LEVEL 					= 122;

	/// <summary>
	/// HEIGHT_BUTTON sets the vertical step in AddGameButton2; the main row built by
	/// CreateScrollGame uses its own fixed step of 205.
	/// </summary>
	private const float HEIGHT_BUTTON 					= 186f;
	private const float WIDTH_BUTTON 					= 200f;
	private const float SPACING_BUTTON 					= 5f;
	#region prefab

	#endregion
	#endregion

	#region Unity classes
	/// <summary>
	/// Pairs a sprite name with a button id; AddGameButton2 takes a list of these to build a
	/// vertical column of buttons.
	/// </summary>
	public class GameId
	{
		public string mSpriteName;
		public int mButtonId;
		public GameId(string spriteName,int buttonId)
		{
			mSpriteName = spriteName;
			mButtonId = buttonId;
		}

	}

	#endregion

	#region UI variable
	private bool chatNumber;
	/// <summary>
	/// Last horizontal scroll offset reported through ScrollUpdate. ButtonGameClick adds it to a
	/// clicked button's local x so the sub-game header is drawn over that button wherever the row
	/// has been scrolled.
	/// </summary>
	private float xScroll;
	public GameObject mGoAdminChat;
	public GameObject mGoNotifyChat;
	public GameObject mGoNotifyMenu;
	public GameObject mGoNotifyMsg;
    /// <summary>
    /// Hidden by SetVip when the player's VIP level is zero or below; otherwise its sprite shows
    /// the level.
    /// </summary>
    [SerializeField] private GameObject goVip;
    /// <summary>
    /// Slid to the origin by showPanelProfile, which Start schedules 0.1 seconds after the scene
    /// starts.
    /// </summary>
    [SerializeField] private TransformScript tsProfile;
    public PanelTopNew PanelTopNew;
    public GameObject PanelViewNAPNew;
	#endregion

	#region class variable
	private bool isSendEventAnalytic = false;
	/// <summary>
	/// The open sub-game panel, kept so that a click on its header button (id 99) can destroy it;
	/// each ShowSubGame call overwrites it.
	/// </summary>
	private GameObject panelSubGame;
	[HideInInspector]
	public List<GameObject> lstGameButton = new List<GameObject>();  
	public List<GameObject> mLstTycoon = new List<GameObject>();
	/// <summary>
	/// Collects users from event 1321 until four are gathered. Once it is full, later 1321 events
	/// return at once, so the tycoon avatars are filled only the first time.
	/// </summary>
	private List<User> mLstTycoonUser = new List<User>();
	public static bool mHasParseNumberNotification = false;
	/// <summary>
	/// PlayerPrefs key under which Start saves the Facebook access token.
	/// </summary>
	private const string KEY_FB_ACCESS_TOKEN = "key_fb_access_token";
	private AndroidJavaObject mSdkNotifyAndroid;
	#endregion

	/// <summary>
	/// Creates the SDK's singleton lazily through its static getInstance call and caches it, so the
	/// Java lookup runs once per scene instance; both Start calls reuse it.
	/// </summary>
	public AndroidJavaObject getNotifySdkInstance()
	{
		if (mSdkNotifyAndroid == null)
		{
			AndroidJavaClass mSdkNotifyAndroidClass = new AndroidJavaClass("com.evvator.androidsdk_notify.MobileSdk");
			mSdkNotifyAndroid = mSdkNotifyAndroidClass.CallStatic<AndroidJavaObject>("getInstance");
		}
		return mSdkNotifyAndroid;
	}

	// Tells the server the saved "only messages from friends" setting.
	private void CheckReceiveMsg()
	{
		RallatorContext.GetInstance().session.BlockMsg(CommonPreference.GetInstance().GetOnlyFriendMessage() ? 1 : 0);
	}

	private void ratingApp()
	{
		Application.OpenURL("market://details?id=" + RallatorConstants.PACKAGE_NAME);
	}
	#region Unity callbacks 
	// Use this for initialization
	
	public override void Start () {
		// Base setup runs before anything here touches the UI or the session.
		base.Start();
		// The current Android activity, which installConnectToGooglePlay receives below together
		// with the username.
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject vc = cls.GetStatic<AndroidJavaObject>("currentActivity");
		// Passes username, balance and VIP level as strings, along with the CP code and the
		// platform name, so the SDK can tag this device.
		getNotifySdkInstance().Call("actionAddDeviceToken", RallatorContext.GetInstance().username, "" + RallatorContext.GetInstance().balance, ""+RallatorContext.GetInstance().vipLevel,RallatorConstants.CP_CODE, "android");
		getNotifySdkInstance().Call("installConnectToGooglePlay", vc, RallatorContext.GetInstance().username);
		// The profile panel slide is delayed a tenth of a second through Invoke rather than called
		// directly.
		Invoke("showPanelProfile", 0.1f);
        Debug.Log("save accesstoken roi ne");
        PlayerPrefs.SetString(KEY_FB_ACCESS_TOKEN, P31FB.Facebook.instance.accessToken);
        Application.targetFrameRate = 50;
		// Builds the game row before the badges and labels are filled in.
		CreateScrollGame();

		if ( ! mHasParseNumberNotification )
		{
			// The counts are parsed only once per process because the flag is static. Later loads
			// of this scene reuse the values stored in RallatorContext, which other scenes may
			// have decremented since.
			int numNotifyChat = GetNumberNotification("notifyChat:");
			// Each count comes from a lstDisableGame entry that starts with the given prefix; an
			// absent entry leaves the count at 0.
			int numNotifyEvent = GetNumberNotification("nhiemVu:");
			int numNotifyTransferKoin = GetNumberNotification("transferKoin:");

			Debug.Log("----- num admin chat:" + numNotifyChat);
			Debug.Log("----- num event:" + numNotifyEvent);
			Debug.Log("----- num numberTransferKoin:" + numNotifyTransferKoin);

			//store number notify
			RallatorContext.GetInstance().numberNotifyAdminChat = numNotifyChat;
			RallatorContext.GetInstance().numberNotifyEvent = numNotifyEvent;
			RallatorContext.GetInstance().numberNotifyTransfer = numNotifyTransferKoin;
			mHasParseNumberNotification = true;
		}

		// A badge with a positive count shows the number in its child "Label"; otherwise the whole
		// badge object is hidden.
		if (RallatorContext.GetInstance().numberNotifyAdminChat > 0) {
			mGoNotifyChat.transform.Find("Label").GetComponent<UILabel>().text = "" + RallatorContext.GetInstance().numberNotifyAdminChat;
		} else {
			mGoNotifyChat.SetActive (false);
		}

		// The menu badge adds transfer and event counts to the number of stored server messages;
		// for example 2 transfers, 1 event and 3 messages show 6.
		int totalNotifyMenu = RallatorContext.GetInstance().numberNotifyTransfer + RallatorContext.GetInstance().numberNotifyEvent + RallatorContext.GetInstance().lstServerMsg.Count;
		if(totalNotifyMenu > 0)
		{
			mGoNotifyMenu.transform.Find("Label").GetComponent<UILabel>().text = ""+totalNotifyMenu;
		}
		else
		{
			mGoNotifyMenu.SetActive(false);
		}

		int numNotifyMsg = RallatorContext.GetInstance().numberUnreadMsg;
		if(numNotifyMsg > 0)
		{
			mGoNotifyMsg.transform.Find("Label").GetComponent<UILabel>().text = ""+numNotifyMsg;
		}
		else 
		{
			mGoNotifyMsg.SetActive(false);
		}

		// A "vipChat" entry in the list turns the admin chat button on rather than off; without
		// that entry the button keeps the state it has in the scene.
		bool showAdminChat = IsGameDisable("vipChat");
		Debug.Log("------- Show admin chat: " + showAdminChat);
		if(showAdminChat)
		{
			mGoAdminChat.SetActive(true);
		}

		// The sale sprite is switched only when the object exists and is active; otherwise it is
		// left untouched.
		GameObject saleKm = GameObject.Find("Button Koin/SpriteKm");
		if (saleKm != null && saleKm.activeSelf)
		{
			var sprite = saleKm.GetComponent<UISprite> ();
			sprite.spriteName = RallatorContext.GetInstance ().isKoinOnSale ? "napkoin_sale" : "napkoin";
		}

        //----------Hiển thị bảng thông báo lên--------
        ShowPanelServerMessage();

        int type = CommonPreference.GetInstance().GetTopupType();

		// Asks the server to refresh the balance and the top-up type, then sends the saved
		// friend-only message setting.
		RallatorContext.GetInstance().session.UpdateBalance();
		RallatorContext.GetInstance().session.CheckTopUpType();
		CheckReceiveMsg();
        OnShowPageView();
        
        ShowPlayerInfo ();
        RallatorContext.GetInstance().session.RequestTopRich ();
        // A player who has not chosen a gender yet is asked for it (its reply is event 30).
        if (RallatorContext.GetInstance().gender == 0)
        {
            AddPanel("PanelSelectGender");
        }
	}

	void LateUpdate ()
	{
		if (!isSendEventAnalytic) {
			isSendEventAnalytic = true;
		}
	}
    

    /// <summary>
    /// Shows the IAP promo view only when the daily switch is 0 and the pack list is non-null.
    /// Event 58932 calls this again after new menu data arrives, so the check reruns with fresh
    /// data.
    /// </summary>
    void OnShowPageView()
    {
        if (SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetCheckTurnOffDaily() == 0)//nếu firsweek đang đc kích hoạt
        {
            PanelViewNAPNew.SetActive(true);
            if (SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetListPackIAPScene() == null)
            {
                Debug.LogError("data null");
                PanelViewNAPNew.SetActive(false);
            }
        }
        else
        {
            PanelViewNAPNew.SetActive(false);
        }
    }

    public void showPanelProfile()
	{
		// Moves the profile panel to the origin over 0.2 seconds.
		tsProfile.MoveTo(new Vector2(0f,0f),0.2f);
	}
    //------sự kiện shop mới-----//
    public void ShowPanelAllIAPSceneGame ()
	{
        Debug.LogError("Show Các thứ ở đây setup nữa");
    }
    //----------bảng thông báo------------
    public void ShowPanelServerMessage()
	{
		// Shows the static LoginScene.lstServerMsg in a panel and then empties it. A second call
		// shows nothing until event 139 refills the list.
		if(LoginScene.lstServerMsg != null && LoginScene.lstServerMsg.Count > 0)
		{
			GameObject goParent = GameObject.Find ("UI Root");
			// Returning here skips the Clear below, so the messages survive for a later call when
			// the UI root is missing.
			if(goParent == null)
				return;

			GameObject go = (GameObject) Resources.Load("PanelServerMessage",typeof(UnityEngine.Object));
			go = NGUITools.AddChild(goParent, go);
			PanelServerMessage panelServerMessage = go.GetComponent<PanelServerMessage>();
			if(panelServerMessage != null)
			{
				panelServerMessage.SetListServerMessage("Thông báo",LoginScene.lstServerMsg);
			}
			// Clearing the list marks the messages as shown.
			LoginScene.lstServerMsg.Clear();
		}
	}

	/// <summary>
	/// Returns the integer after the first entry that starts with prefix; for example
	/// "notifyChat:5" with prefix "notifyChat:" gives 5. A non-numeric suffix gives 0 because
	/// TryParse leaves num at 0 on failure, and no match also gives 0. This method expects
	/// lstDisableGame to be non-null.
	/// </summary>
	private int GetNumberNotification(string prefix)
	{
		List<string> lstDisableGame = RallatorContext.GetInstance ().lstDisableGame;
		for (int i = 0; i < lstDisableGame.Count; i++) 
		{
			string disableGame = lstDisableGame [i];
			if(disableGame.StartsWith(prefix))
			{
				string sNum = disableGame.Substring(prefix.Length);
				int num = 0;
				Int32.TryParse(sNum , out num);

				return num;
			}
		}
		return 0;
	}

	/// <summary>
	/// Exact, case-sensitive match of whole entries, so a prefixed count entry such as
	/// "notifyChat:5" never equals a game name. A null list means nothing is disabled, and debug
	/// logs each comparison.
	/// </summary>
	protected bool IsGameDisable(string game, bool debug = false)
	{
		if(RallatorContext.GetInstance().lstDisableGame == null)
			return false;

		for (int i = 0; i < RallatorContext.GetInstance().lstDisableGame.Count; i++) 
		{
			string disableGame = RallatorContext.GetInstance().lstDisableGame[i];
			if(debug)
			{
				Debug.Log("----disable  game ="+disableGame+"keke");
				Debug.Log("----- is " + game + " = " + disableGame + " : " + disableGame.Equals(game));
			}
			if(disableGame.Equals(game))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is contain in stupid list the specified game debug.
	/// </summary>
	/// <returns><c>true</c> if this instance is contain in stupid list the specified game debug; otherwise, <c>false</c>.</returns>
	/// <param name="game">Game.</param>
	/// <param name="debug">If set to <c>true</c> debug.</param>
	protected bool IsContainInStupidList(string game, bool debug = false)
	{
		// Matches on substrings rather than whole entries, so "tienlenmn" also matches
		// "tienlenmndc" and "tienlenmnnhatantat". The loop scans the whole list instead of
		// stopping at the first hit, and an empty or null list gives false.
		List<string> lstOfDisableString = RallatorContext.GetInstance().lstDisableGame;
		if(lstOfDisableString == null || lstOfDisableString.Count == 0)
		{
			if(debug) Debug.Log("----- Null lst disable game");
			return false;
		}
		bool rs = false;
		for (int i = 0; i < lstOfDisableString.Count; i++) {
			string disableGame = lstOfDisableString[i];
			if(debug)
			{
				Debug.Log("---- DISABLE game =  __" + disableGame + "__");
			}
			if(disableGame.Contains(game))
			{
				rs = true;
			}
		}
		return rs;

	}
	#endregion 
	#region class method
	/// <summary>
	/// Places buttons from left to right at y -30, starting 100 units in from the left edge of a
	/// view 640 units tall, each one 205 further right. x moves only when a button is added, so
	/// hidden games leave no gap. At aspect 16/9 the width is about 1137.8, so the first button
	/// sits near -468.9 and the second near -263.9.
	/// </summary>
	private void CreateScrollGame()
	{
		GameObject scrollView = GameObject.Find("Scroll View");
		//get width from camera
		float widthScrollView = 640f * UICamera.mainCamera.aspect;
		Debug.LogError("--- width scroll :" + widthScrollView);
		float y= -30;
		float x = -widthScrollView/2 + 100;
		UIScrollView scroll = scrollView.GetComponent<UIScrollView>();
		// Lets the scroll view report its offset into xScroll, which the sub-game header position
		// needs.
		scroll.mUpdateScrollCallback = ScrollUpdate;

		// Starts a fresh list of button references for this layout pass.
		lstGameButton.Clear();

		if(!IsGameDisable("xoso"))
		{
			AddGameButton("game_lottery", BUTTON_GAME_LOTTERY, x, y);
			x += 205;
		}	

		if(!IsGameDisable("tienlenmndc"))
		{
			AddGameButton("game_tldl_full", BUTTON_GAME_TIENLEN_MN_DC_FULL, x, y);
			x += 205;
		}

		if(!IsGameDisable("xito"))
		{
			AddGameButton("game_xito", BUTTON_GAME_XITO, x, y);
			x += 205;
		}

		if(!IsGameDisable("poker"))
		{
			AddGameButton("game_poker", BUTTON_GAME_POKER, x, y);
			x += 205;
		}

		if(!IsGameDisable("tienlenmn"))
		{
			AddGameButton("game_tlmn_full", BUTTON_GAME_TIENLEN_MN_FULL, x, y);
			x += 205;
		}

		// The "nhat an tat" variant needs both the base game and its own name to be absent from
		// the disabled list.
		if(!IsGameDisable("tienlenmn") && !IsGameDisable("tienlenmnnhatantat"))
		{
			AddGameButton("game_tlmn_nhat_antat", BUTTON_GAME_TIENLEN_MN_NHAT_AN_TAT, x, y);
			x += 205;
		}

		if(!IsGameDisable("phom"))
		{
			AddGameButton("game_phom_full", BUTTON_GAME_PHOM_FULL, x, y);
			x += 205;
		}

		if(!IsGameDisable("sam"))
		{
			AddGameButton("game_xam_full", BUTTON_GAME_SAM_FULL, x, y);
			x += 205;
		}

		if(!IsGameDisable("lieng"))
		{
			AddGameButton("game_lieng", BUTTON_GAME_LIENG_FULL, x, y);
			x += 205;
		}

		// The Mau Binh button is shown if at least one of its two variants is enabled;
		// ButtonGameClick then lists only the enabled variants in the sub-game panel.
		bool disableBing = IsGameDisable("bing");
		bool disableBingNew = IsGameDisable("bingnew");
		if(!disableBing || !disableBingNew)
		{
			AddGameButton("game_maubinh_full", BUTTON_GAME_MAUBINH_FULL, x, y);
			x += 205;
		}

		if(!IsGameDisable("bacay"))
		{
			AddGameButton("game_3cay", BUTTON_GAME_BACAY, x, y);
			x += 205;
		}

		if(!IsGameDisable("bacaychuong"))
		{
			AddGameButton("game_3cay_chuong", BUTTON_GAME_BACAY_CHUONG, x, y);
			x += 205;
		}

		// Bau Cua, Xoc Dia, Tai Xiu and the three ranking buttons have no disable check, so they
		// are always added.
		AddGameButton("game_baucua", BUTTON_GAME_BAUCUA, x, y);
		x += 205;

		AddGameButton("game_xocdia", BUTTON_GAME_XOCDIA, x, y);
		x += 205;
		if(!IsGameDisable("catte"))
		{
			AddGameButton("game_catte", BUTTON_GAME_CATTE, x, y);
			x += 205;
		}

		AddGameButton("game_taixiu", BUTTON_GAME_TAI_XIU, x, y);
		x += 205;

		AddGameButton("icon_caothu", BUTTON_TOP_LEVEL, x, y);
		x += 205;
		AddGameButton("icon_daigia", BUTTON_TOP_RICH, x, y);
		x += 205;
		AddGameButton("icon_vip", BUTTON_TOP_VIP, x, y);
		x += 205;
	}
	/// <summary>
	/// Scrolls the update.
	/// </summary>
	/// <param name="xScroll">X scroll.</param>
	/// <param name="yScroll">Y scroll.</param>
	public void ScrollUpdate(float xScroll, float yScroll)
	{
		// Only the horizontal offset is kept, because the row scrolls sideways.
		this.xScroll = xScroll;
	}

	/// <summary>
	/// Each label is found by its path and skipped when missing. The avatar download starts only
	/// when an avatar name is set, and the VIP icon is updated last.
	/// </summary>
	private void ShowPlayerInfo()
	{
		GameObject goBtnInfo = GameObject.Find("Button Info/Label");
		if(goBtnInfo != null)
		{
			UILabel lblName = goBtnInfo.GetComponent<UILabel>();
			lblName.text = RallatorUtil.FormatUsername(RallatorContext.GetInstance().screenname);
		}

		GameObject goBtnKoin = GameObject.Find("Button Koin/Label");
		if(goBtnKoin != null)
		{
			UILabel lblKoin = goBtnKoin.GetComponent<UILabel>();
			lblKoin.text = RallatorUtil.FormatCurrencyAndRoundUp(RallatorContext.GetInstance().balance);
		}

		string urlAvt =  RallatorContext.GetInstance().imageAvatarName;
		if(urlAvt != null && urlAvt != string.Empty)
		{
			// Turns the stored avatar name into a URL for a 200 by 200 image, which also serves as
			// the cache key in DownloadAndShowAvatar.
			urlAvt = RallatorUtil.GenAvatarImageUrl (RallatorContext.GetInstance().imageAvatarName, 200, 200);
			StartCoroutine (DownloadAndShowAvatar (urlAvt));
		}

		int vipLevel = RallatorContext.GetInstance().vipLevel;
		SetVip(vipLevel);
	}

	/// <summary>
	/// A level above zero selects the matching VIP sprite; zero or a negative level hides the VIP
	/// object.
	/// </summary>
	public void SetVip(int god){
        Debug.Log("------set vip ="+god);
		// gán vip
		if(god > 0){
			UISprite spVip = goVip.GetComponent<UISprite>();
			spVip.spriteName = RallatorUtil.GetVipImageNameFromLevel(god);
		}
		else{
			goVip.SetActive (false);
		}
	}
	/// <summary>
	/// Waits one frame, then decodes the given bytes into a texture, applies it to the avatar
	/// through CalculateTexture and adds the 0.6 alpha effect. Empty or null bytes change nothing.
	/// </summary>
	private IEnumerator LoadAvatarCache(byte[] urlAvt)
	{
		yield return null;
		if (urlAvt != null && urlAvt.Length > 0) {
			Texture2D textureAvt = new Texture2D(200, 200);
			textureAvt.LoadImage(urlAvt );
			GameObject goAvt = GameObject.Find("Button Info/TextureAvt");
			UITexture uit = goAvt.GetComponent<UITexture>();
			uit.mainTexture = RallatorUtil.CalculateTexture (200, 200, 100, 100, 100, textureAvt);
			RallatorUtil.AddAlphaEffectToObject(goAvt, 0.6f);
		}

	}
	/// <summary>
	/// Looks in AvatarMng's cache by URL first. On a miss it downloads with WWW, hands the bytes
	/// and the saved username to UrlAvatar, and caches the decoded texture. Either path ends by
	/// applying the texture to the avatar widget.
	/// </summary>
	private IEnumerator DownloadAndShowAvatar(string urlAvt)
	{
		Texture2D textureAvt = null;
		textureAvt = AvatarMng.GetInstance().GetAvatarTexture (urlAvt);
		if (textureAvt == null) {
            Debug.Log ("-------- Url player avatar : " + urlAvt);
			WWW www = new WWW (urlAvt);
			yield return www;
			byte[] arr = www.bytes;
            Debug.Log("------ Load avatar ok - size:" + arr.Length);
            //gửi thôgn báo load xong
            SingletionMonoBehaviour<UrlAvatar>.Instance.SetUrlAvatarOtherClient(new LoadAvatar(CommonPreference.GetInstance().GetUsername(),arr));
            if (arr != null && arr.Length > 0) {
				textureAvt = new Texture2D (200, 200);
				textureAvt.LoadImage (arr);
				AvatarMng.GetInstance().AddTexute(urlAvt, textureAvt);
			}
		}
		if (textureAvt != null) {
			GameObject goAvt = GameObject.Find ("Button Info/TextureAvt");
			UITexture uit = goAvt.GetComponent<UITexture> ();
			uit.mainTexture = RallatorUtil.CalculateTexture (200, 200, 100, 100, 100, textureAvt);
			RallatorUtil.AddAlphaEffectToObject(goAvt, 0.6f);
		}

	}

	/// <summary>
	/// Builds a vertical column at a fixed x. The first y is 186 + 10 - 93 = 103 and each next
	/// button is 206 lower, so y runs 103, -103, -309 and so on.
	/// </summary>
	public void AddGameButton2(List<GameId> lstGameId, float xBtn)
	{
		int widthButton 					= 400;
		int spacingButton 					= 20;
		GameObject scrollView = GameObject.Find("Scroll View");
		float yBtn = HEIGHT_BUTTON + spacingButton/2 - 93; 
		int count = 0;
		foreach(GameId spName in lstGameId)
		{
			//create Object
			UnityEngine.Object pb = Resources.Load ("ButtonGame", typeof(UnityEngine.Object));
			GameObject go = null;
			ButtonBaseScript button = null;

			//----> New sprite button
			{
				go = NGUITools.AddChild (scrollView, (GameObject)pb);
				button = go.GetComponent<ButtonBaseScript>();
				button.SetSprite(spName.mSpriteName);
				button.buttonId = spName.mButtonId;
				button.callback = new ButtonBaseCallback(ButtonGameClick);
				button.SetPostion(new Vector2(xBtn,yBtn));
				lstGameButton.Add(go);
				count ++;
				yBtn -= (HEIGHT_BUTTON + spacingButton);
			}
		}
	}

	/// <summary>
	/// Loads the ButtonGame prefab, parents a copy under the scroll view, binds its click to
	/// ButtonGameClick and records it in lstGameButton.
	/// </summary>
	public void AddGameButton(string spriteName,int btnId, float xBtn,float yBtn)
	{
		//create Object
		UnityEngine.Object pb = Resources.Load ("ButtonGame", typeof(UnityEngine.Object));
		GameObject go = null;
		ButtonBaseScript button = null;
		//----> New sprite button
		{
			GameObject scrollView = GameObject.Find("Scroll View");
			go = NGUITools.AddChild (scrollView, (GameObject)pb);
			button = go.GetComponent<ButtonBaseScript>();
			button.SetSprite(spriteName);
			button.buttonId = btnId;
			button.callback = new ButtonBaseCallback(ButtonGameClick);
			button.SetPostion(new Vector2(xBtn,yBtn));
			lstGameButton.Add(go);
		}
	}
	/// <summary>
	/// Opens the BXH.
	/// </summary>
	public void OpenBxhNew()
	{
		// ShowLoading yields one frame first, so the loading box appears just after the ranking
		// request is sent.
		StartCoroutine(ShowLoading());
		RallatorContext.GetInstance().session.ResquestTopNew();
	}
	/// <summary>
	/// Adds a loading box under the UI root, sets its message and runs its Start at once.
	/// </summary>
	private IEnumerator ShowLoading()
	{
		yield return null;
		UnityEngine.Object objLoading = Resources.Load ("PanelLoadingBox", typeof(UnityEngine.Object));
		GameObject goPanelTop = GameObject.Find("UI Root");
		GameObject go = NGUITools.AddChild (goPanelTop, (GameObject) objLoading);
		LoadingBoxScript script = go.GetComponent<LoadingBoxScript>();
		script.SetMessage("Đang tải...");
		script.Start ();
	}
	/// <summary>
	/// Opens the home menu 360 units below the top-right anchor, with its item clicks going to
	/// ButtonHomeMenuClick. Item 0 is hidden when koin transfer is hidden, and nothing opens if the
	/// anchor is missing.
	/// </summary>
	public void ButtonMenuClick()
	{
		GameObject panelTopRight = GameObject.Find("AnchorTopRight");
		if(panelTopRight == null)
			return;
		UnityEngine.Object panelHomeMenu = Resources.Load ("PanelHomeMenu", typeof(UnityEngine.Object));
		GameObject goHomeMenu = NGUITools.AddChild(panelTopRight, (GameObject) panelHomeMenu);
		goHomeMenu.transform.localPosition = new Vector3(0f, -360f, 0);
		PanelHomeMenu homeMenu = goHomeMenu.GetComponent<PanelHomeMenu>();
		homeMenu.callback = new PanelHomeMenu.HomeMenuClickDelegate(ButtonHomeMenuClick);

		if(RallatorUtil.IsHideKoinTransfer())
		{
			MenuController menu = goHomeMenu.GetComponent<MenuController>();
			menu.HideMenuItem(0);
		}
	}
	public void ButtonRateApp() {
		SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogEvent("Click_RatingApp");
		ratingApp();
	}

	public void ButtonTransferKoin()
	{
		// Sets the transfer scene's static fields before loading it, with the same values that
		// ButtonHomeMenuClick case 6 uses.
		TransferKoinScene.mUsernameTransfer = string.Empty;
		TransferKoinScene.mPrevScene = 1;
		SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogEvent("Click_TranferKoin");
		Application.LoadLevel("SceneKoinTransfer");
	}

	public void ButtonActiveMobileClick()
	{
		SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogEvent("Click_ACtiveMobie");
		// The form type is stored by event 3030. Types 1 and 2 open one of two panels under the UI
		// root, 3 shows a message with the stored number, and any other value does nothing.
		if (RallatorContext.GetInstance().showFormActiveType == 1)
		{
			UnityEngine.Object panelFacebookFirst = Resources.Load ("PanelMobileFirst", typeof(UnityEngine.Object));
			GameObject panelTop = GameObject.Find ("UI Root");
			if(panelTop == null)
				return;

			GameObject go = NGUITools.AddChild(panelTop, (GameObject) panelFacebookFirst);
		} else if (RallatorContext.GetInstance().showFormActiveType == 2)
		{
			UnityEngine.Object panelFacebookSecond = Resources.Load ("PanelMobileSecond", typeof(UnityEngine.Object));
			GameObject panelTop = GameObject.Find ("UI Root");
			if(panelTop == null)
				return;

			GameObject go = NGUITools.AddChild(panelTop, (GameObject) panelFacebookSecond);
		} else if (RallatorContext.GetInstance().showFormActiveType == 3)
		{
			ShowMessageBox("Tài khoản của bạn đã được kích hoạt bởi SĐT " + RallatorContext.GetInstance().showFormActiveNumber);
		}

	}

	public void ButtonHoidapClick(){
		SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogEvent("Click_Hoi_Dap");
		Application.LoadLevel("SceneHoiDapAM");
	}
	/// <summary>
	/// Maps home menu item ids to actions. Id 1 and any id not listed do nothing.
	/// </summary>
	private void ButtonHomeMenuClick(int btnId)
	{
		switch (btnId)
		{
		case 3:
			GameObject goPanelTop = GameObject.Find ("UI Root");
			if (goPanelTop == null)
				return;
			
			UnityEngine.Object feedBack = Resources.Load ("PanelFeedback", typeof(UnityEngine.Object));
			NGUITools.AddChild (goPanelTop, (GameObject)feedBack);
			break;
		case 4:
			ShowDelayLoadingBox (1f);
			RallatorContext.GetInstance ().session.RequestMissionStatus ();
			break;
		case 2:
			Application.LoadLevel("SceneHelp");
			break;
		//Chuyen KOIN
		case 6:
			TransferKoinScene.mUsernameTransfer = string.Empty;
			TransferKoinScene.mPrevScene = 1;
			Application.LoadLevel("SceneKoinTransfer");
			break;
		case 1:
			break;
		//ghi chú: sự kiện thông báo ở menu game
		case 5:
			Application.LoadLevel("SceneNotify");
			break;
		}
	}

	protected override void OnKeyBack ()
	{
		ButtonBackClick();
	}

	public void ButtonBackClick()
	{
		// Clears the register flag and logs out. It also resets both daily switches to 0, so the
		// next visit's ShowPanelFirtsWeek and ShowPanelIAPDay calls do not return early.
		RallatorContext.GetInstance().register = false;
		RallatorContext.GetInstance().session.Logout();
        SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.SetCheckTurnOffDaily(0);
        SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.SetCheckTurnOffDailyDay(0);
        Application.LoadLevel("SceneLogin");
	}

	//ghi chú: sự kiện giftcode sau khi login
	public void ButtonGitfCode()
	{
		GameObject panelTop = GameObject.Find ("UI Root");
		if (panelTop == null)
			return;

		UnityEngine.Object obGift = Resources.Load ("PanelGiftCode", typeof(UnityEngine.Object));
		GameObject goPanelGiftCode = NGUITools.AddChild (panelTop,(GameObject)obGift);
	}

	public void ButtonSettingClick()
	{
		ShowSetting();
	}

	public void ButtonFriendClick()
	{
		Application.LoadLevel("SceneFriend");
	}

	/// <summary>
	/// Shows a loading box and asks the server for the shop configuration.
	/// </summary>
	public void ButtonKoinClick()
	{
        Debug.LogError("Show Shop new ở đây");
        ShowLoadingBox("");
        RallatorContext.GetInstance().session.SendToTakeDataConfigShop();
    }

    //ghi chú: hien thi thong tin user
    public void ButtonInfoClick()
	{
		Application.LoadLevel("ScenePlayerInfo");
	}
    // bắt đầu chơi game
    public void ButtonGameClick(GameObject go)
	{
		// Only objects carrying ButtonBaseScript are handled.
		ButtonBaseScript button = go.GetComponent<ButtonBaseScript>();
		if(button == null)
			return;
		// Id 99 closes an open sub-game panel. With no panel open, 99 matches no case and the
		// click does nothing.
		if(button.buttonId == 99 && panelSubGame != null)
		{
			Destroy(panelSubGame);
            panelSubGame = null;
			return;
		}
		// A game code stays null for grouped games, the lottery and the rankings, so only direct
		// games reach the scene load at the end.
		string strGameCode = null;
		ArrayList lstSp = new ArrayList();
		ArrayList lstId = new ArrayList();
		switch (button.buttonId) 
		{
		case BUTTON_GAME_BAUCUA:
			strGameCode = "baucua";
			break;
		case BUTTON_GAME_XOCDIA:
			strGameCode = "xocdia";
			break;
		case BUTTON_GAME_XITO:
			strGameCode = "xito";
			break;
		case BUTTON_GAME_POKER:
			strGameCode = "poker";
			break;
		case BUTTON_GAME_PHOM_FULL:
			lstSp = new ArrayList();
			lstSp.Add("game_phom");
			lstSp.Add("game_phomsolo");
			lstId = new ArrayList();
			lstId.Add(BUTTON_GAME_PHOM);
			lstId.Add(BUTTON_GAME_PHOM_SOLO);
			// The header goes at the clicked button's local x plus the scroll offset. For example,
			// a button at local x 300 with xScroll -120 puts the header at x 180.
			ShowSubGame("game_phom_full",99,new Vector2(go.transform.localPosition.x+xScroll,go.transform.localPosition.y),lstSp,lstId);
			break;
		case BUTTON_GAME_PHOM:
			strGameCode = "phom";
			break;
		case BUTTON_GAME_PHOM_SOLO:
			strGameCode = "solophom";
			break;
		case BUTTON_GAME_TIENLEN_MN_FULL:
			lstSp = new ArrayList();
			lstSp.Add("game_tlmn");
			lstSp.Add("game_tlmn_solo");
			lstId = new ArrayList();
			lstId.Add(BUTTON_GAME_TIENLEN_MN);
			lstId.Add(BUTTON_GAME_TIENLEN_MN_SOLO);
			ShowSubGame("game_tlmn_full",99,new Vector2(go.transform.localPosition.x+xScroll,go.transform.localPosition.y),lstSp,lstId);
			break;
		case BUTTON_GAME_TIENLEN_MN:
			strGameCode = "tienlenmn";
			break;
		case BUTTON_GAME_TIENLEN_MN_SOLO:
			strGameCode = "solotienlenmn";
			break;
		case BUTTON_GAME_TIENLEN_MN_NHAT_AN_TAT:
			strGameCode = "tienlenmnnhatantat";
			break;
		case BUTTON_GAME_TIENLEN_MN_DC_FULL:
			lstSp = new ArrayList();
			lstSp.Add("game_tldl");
			lstSp.Add("game_tldl_solo");
			lstId = new ArrayList();
			lstId.Add(BUTTON_GAME_TIENLEN_MN_DC);
			lstId.Add(BUTTON_GAME_TIENLEN_MN_DC_SOLO);
			ShowSubGame("game_tldl_full",99,new Vector2(go.transform.localPosition.x+xScroll,go.transform.localPosition.y),lstSp,lstId);
			break;
		case BUTTON_GAME_TIENLEN_MN_DC:
			strGameCode = "tienlenmndc";
			break;
		case BUTTON_GAME_TIENLEN_MN_DC_SOLO:
			strGameCode = "solotienlenmndc";
			break;
		case BUTTON_GAME_LIENG_FULL:
			lstSp = new ArrayList();
			lstSp.Add("game_lieng_4p");
			lstSp.Add("game_lieng_9p");
			lstId = new ArrayList();
			lstId.Add(BUTTON_GAME_LIENG_4P);
			lstId.Add(BUTTON_GAME_LIENG_9P);
			ShowSubGame("game_lieng",99,new Vector2(go.transform.localPosition.x+xScroll,go.transform.localPosition.y),lstSp,lstId);
			break;
		case BUTTON_GAME_LIENG_4P:
			strGameCode = "lieng";
			break;
		case BUTTON_GAME_LIENG_9P:
			strGameCode = "lieng9p";
			break;
		case BUTTON_GAME_BACAY:
			strGameCode = "bacay";
			break;
		case BUTTON_GAME_SAM_FULL:
			lstSp = new ArrayList();
			lstSp.Add("game_xam");
			lstSp.Add("game_xam_solo");
			lstId = new ArrayList();
			lstId.Add(BUTTON_GAME_SAM);
			lstId.Add(BUTTON_GAME_SAM_SOLO);
			ShowSubGame("game_xam_full",99,new Vector2(go.transform.localPosition.x+xScroll,go.transform.localPosition.y),lstSp,lstId);
			break;
		case BUTTON_GAME_SAM:
			strGameCode = "sam";
			break;
		case BUTTON_GAME_SAM_SOLO:
			strGameCode = "solosam";
			break;
		case BUTTON_GAME_MAUBINH_FULL:
			lstSp = new ArrayList();
			lstId = new ArrayList();
			// Only enabled variants are listed, matching the visibility rule in CreateScrollGame.
			if(!IsGameDisable("bing"))
			{
				lstSp.Add("game_maubinh");
				lstId.Add(BUTTON_GAME_MAUBINH);
			}
			
			if(!IsGameDisable("bingnew"))
			{
				lstSp.Add("game_maubinh_chi_at");
				lstId.Add(BUTTON_GAME_MAUBINH_CHI_AT);
			}
			
			ShowSubGame("game_maubinh_full",99,new Vector2(go.transform.localPosition.x+xScroll,go.transform.localPosition.y),lstSp,lstId);
			break;
		case BUTTON_GAME_MAUBINH:
			strGameCode = "bing";
			break;
		case BUTTON_GAME_MAUBINH_CHI_AT:
			strGameCode = "bingnew";
			break;

		case BUTTON_GAME_BACAY_CHUONG:
			strGameCode = "bacaychuong";
			break;

		case BUTTON_GAME_CATTE:
			strGameCode = "catte";
			break;
		//ghi chu them TAI_XIU
		case BUTTON_GAME_TAI_XIU:
			strGameCode = "taixiu";
			break;

		// The lottery and ranking buttons load their own scenes directly and leave the game code
		// null.
		case BUTTON_GAME_LOTTERY:
			Application.LoadLevel("SceneGameLottery");
			break;

		case BUTTON_TOP_RICH:
			Application.LoadLevel("SceneTopRich");
			break;
		case BUTTON_TOP_LEVEL:
			Application.LoadLevel("SceneTopLevel");
			break;
		case BUTTON_TOP_VIP:
			Application.LoadLevel("SceneTopVip");
			break;
		}
		// The chosen code is stored in RallatorContext before the tables scene loads. Poker and
		// xito use the poker tables scene, and every other code uses SceneTables.
		if (strGameCode != null) 
		{
			RallatorContext.GetInstance().currentGameCode = strGameCode;
			Debug.Log ("------------ gameCode "+ strGameCode);
			if (strGameCode.Equals ("poker") || strGameCode.Equals("xito")) 
			{
				Application.LoadLevel ("ScenePokerTables");
				Debug.Log ("---load scene poker");
			} 
			else 
			{
				Application.LoadLevel ("SceneTables");
			}
		}
	}
	#endregion

	#region EventDispatcher

	///<summary>
	/// Oneconnectsuccess CALLBACK method
	/// </summary>
	public override void OnConnectSuccess ()
	{
		Debug.Log ("----- GamesScene - Connect to server success") ;
		// if need to connect to âm server,force login

		ReLogin(2f);
	}
	/// <summary>
	/// Adds a PanelSubGame under the UI root with a header button at pos carrying btnId, and moves
	/// ArrowUp's x to pos.x. The variant buttons go in a row at y 0 under "SubGame", 179 apart;
	/// this expects both ArrowUp and SubGame to exist.
	/// </summary>
	protected void ShowSubGame(string spriteName,int btnId,Vector2 pos,ArrayList sprites,ArrayList ids)
	{
		UnityEngine.Object panelSubGame = Resources.Load ("PanelSubGame",typeof(UnityEngine.Object));
		GameObject panelTop = GameObject.Find ("UI Root");
		if(panelTop == null)
			return;
		this.panelSubGame = NGUITools.AddChild (panelTop, (GameObject)panelSubGame);

		UnityEngine.Object pb2 = Resources.Load ("ButtonGame",typeof(UnityEngine.Object));
		GameObject goSub2 = null;
		ButtonBaseScript button = null;
		goSub2 = NGUITools.AddChild(this.panelSubGame, (GameObject) pb2);
		button = goSub2.GetComponent<ButtonBaseScript>();
		button.SetSprite(spriteName);
		button.SetDepth(5);
		button.buttonId = btnId;
		button.callback = new ButtonBaseCallback(ButtonGameClick);
		button.SetPostion(pos);
		
		//---->Show arrow icon
		GameObject goArrow = GameObject.Find("ArrowUp");
		Vector2 newPosArrow = new Vector2 (pos.x, goArrow.transform.localPosition.y);
		goArrow.transform.localPosition = newPosArrow;
		float widthSubGame = 640f*UICamera.mainCamera.aspect;
		float heightSubGame = 640f;
		int widthButton = 159;
		int heightButton = 150;

		GameObject goPanel = GameObject.Find ("SubGame");
		float spacingX = 20f;
		float spacingY = goPanel.transform.localPosition.y;

		// With two sprites at aspect 16/9 the row term is 2*159 + (20*2-1) = 357, so startX =
		// (1137.78 - 357)/2 - 568.89 + 100 = -78.5. The buttons then sit at -78.5 and 100.5.
		float startX = (widthSubGame - (sprites.Count*widthButton + (spacingX*sprites.Count-1)))/2 - widthSubGame/2+100;

		for(int i = 0; i < sprites.Count; i++)
		{
			UnityEngine.Object pb = Resources.Load ("ButtonSubGame",typeof(UnityEngine.Object));
			GameObject goSub = null;
			ButtonBaseScript bs = null;
			goSub = NGUITools.AddChild(goPanel, (GameObject) pb);
			bs = goSub.GetComponent<ButtonBaseScript>();
			bs.SetSprite((string) sprites[i]);
			bs.SetDepth(5);
			// sprites and ids are read at the same index, so both lists must be the same length.
			bs.buttonId = (int) ids[i];
			bs.callback = new ButtonBaseCallback(ButtonGameClick);
			Vector2 posSubButton = new Vector2(startX, 0 );
			bs.SetPostion (posSubButton);
			startX +=  widthButton + spacingX;
		}
	}
	public override void  OnDispatch(KEvent kEvent)
	{
		// The base handler runs first, then this scene reacts by event id. Ids not listed are
		// ignored here.
		base.OnDispatch (kEvent);
		switch(kEvent.eventId)
		{
		//dispatch sự kiện top mới
		case 3624:
			// Stores the ranking configuration and opens the new rankings panel on its day tab.
			CommonVectorValue cmsaa = (CommonVectorValue)kEvent.dataObject;
            SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetDataConfigBXHNew(cmsaa);
			PanelTopNew.OnShowTop(BXHType.Day,true);
			break;
		case 63335:
			//ghi chú:- chỗ này thông báo có con game bị reset
			CommonVectorValue maintenantance = (CommonVectorValue)kEvent.dataObject;
			// Wraps the strings in a Notifi of type 0 and queues it as JSON on the marquee; event
			// 63334 does the same with type 1.
			Notifi notifiMaintenantance = new Notifi(maintenantance.lstStringValue, 0);
			string jsonMaintenantance = JsonUtility.ToJson (notifiMaintenantance);
			FindObjectOfType<PanelMarqueeTextNotification> ().AddQueue (jsonMaintenantance);
			break;
		case 63334:
			CommonVectorValue changeBalance = (CommonVectorValue)kEvent.dataObject;
			Notifi notifiChangeBalance = new Notifi(changeBalance.lstStringValue, 1);
			string strJsonChangeBalance = JsonUtility.ToJson (notifiChangeBalance);
			FindObjectOfType<PanelMarqueeTextNotification> ().AddQueue (strJsonChangeBalance);
			break;
			
		//----------ghi chú: sự kiện bắt đăng ký tk FB rồi mới được nhận giftcode vip---------------------------
		case 1471:
			// Expects at least four strings: resource, button name, title and message, in that
			// order.
			CommonVectorValue vectorCommonValue = (CommonVectorValue)kEvent.dataObject;
			List<string> lstContent = vectorCommonValue.lstStringValue;
			//get object
			string resource = lstContent [0];
			string buttonName = lstContent[1];
			string linkTitle = lstContent[2];
			string linkMessage = lstContent[3];
			GameObject goPanelTop = GameObject.Find("UI Root"); 
			UnityEngine.Object panelLinkAccount = Resources.Load("PanelLinkAccount",typeof(UnityEngine.Object)); //ghi chú:goi prefap
			GameObject goPanelLinkAccount = NGUITools.AddChild(goPanelTop,(GameObject) panelLinkAccount);
			PanelLinkAccount panelScript = goPanelLinkAccount.GetComponent<PanelLinkAccount>(); //ghi chú:- gọi script
			panelScript.SetContent(resource, buttonName, linkTitle, linkMessage);//ghi chú: lưu giá trị
			break;
		//------------------------------------------
		#region  UPDATE DATA FROM ROOM SCENE
		case 30:
			ShowToastMessage(
				"Chọn giới tính thành công"
				);
			break;
		// The phone number's activation state (after login, and the reply to updateMobileNumber):
		// the form the activate button opens, the number, the SMS syntax and its short number.
		case 3030:
			// Stores the form type, number, syntax and short number that ButtonActiveMobileClick
			// reads. If haveToShowFormActive2 is set, the form opens immediately.
			CommonVectorValue activeSdt = (CommonVectorValue)kEvent.dataObject;
			RallatorContext.GetInstance().showFormActiveType = (int)activeSdt.lstIntValue[0];
			RallatorContext.GetInstance().showFormActiveNumber = activeSdt.lstStringValue[0];
			RallatorContext.GetInstance().showFormActiveSyntax = activeSdt.lstStringValue[1];
			RallatorContext.GetInstance().showFormActiveTongDai = activeSdt.lstStringValue[2];
			if (RallatorContext.GetInstance().haveToShowFormActive2)
			{
				ButtonActiveMobileClick();
			}
			break;
		case 32:
			CommonInt cmd4 = (CommonInt)kEvent.dataObject;
			long mybalance = cmd4.value;
			// The context balance is updated before the label, so later reads of RallatorContext
			// see the new value even when the label is absent.
			RallatorContext.GetInstance().balance = mybalance;
			GameObject goBtnKoin = GameObject.Find("Button Koin/Label");
			if(goBtnKoin != null)
			{
				UILabel lblKoin = goBtnKoin.GetComponent<UILabel>();
				lblKoin.text = RallatorUtil.FormatCurrencyAndRoundUp(RallatorContext.GetInstance().balance);
			}
			break;
		//ghi chú: máy chủ trả danh sách server message về. Tạo 1 bảng thông báo.
		case 31:
			CommonVectorValue resultServerMessage = (CommonVectorValue)kEvent.dataObject;
			List<string> lstServerMessage = resultServerMessage.lstStringValue;
			// The strings come in triples of username, title and content, and integer division
			// drops any extra strings; for example 7 strings give 2 messages.
			int numberMsg = lstServerMessage.Count/3;
			if(numberMsg > 0)
			{
				List<ServerMessage> lst = new List<ServerMessage>();
				for(int i=0; i<numberMsg; i++)
				{
					string invitingUsername = lstServerMessage[i*3];
					string title = lstServerMessage[i*3+1];
					string content = lstServerMessage[i*3+2];
					string message = string.Format("- {0} \n\n- {1}", title,content);
					ServerMessage mess = new ServerMessage(invitingUsername, message);
					lst.Add(mess);
				}

				GameObject goParent = GameObject.Find ("UI Root");
				if(goParent == null)
					return;
				UnityEngine.Object objLoading1 = Resources.Load("PanelServerMessage",typeof(UnityEngine.Object));
				GameObject go = NGUITools.AddChild(goParent, (GameObject) objLoading1);
				PanelServerMessage panelServerMessage = go.GetComponent<PanelServerMessage>();
				panelServerMessage.SetListServerMessage ("Sự kiện",lst);
			}
			break;


		#region Added new
		case 139:
			CommonVectorValue commonVectorValue = (CommonVectorValue)kEvent.dataObject;
			// Appends to the static LoginScene list, which ShowPanelServerMessage shows and then
			// clears, while the context list is rebuilt from scratch to back the menu badge.
			List<ServerMessage> lstServerm = LoginScene.lstServerMsg;
			List<string> temp = commonVectorValue.lstStringValue;
			// Strings come in pairs of title and content; for example 5 strings give 2 messages
			// and the last string is dropped.
			int numberM = temp.Count/2;
			RallatorContext.GetInstance().lstServerMsg.Clear();
			for(int i=0; i<numberM; i++)
			{
				string title 	= temp[i*2];
				string content 	= temp[i*2 + 1];
				Debug.Log(title + "  :   " + content);
				lstServerm.Add(new ServerMessage(title, content));
				RallatorContext.GetInstance().lstServerMsg.Add(new ServerMessage(title, content));
			}
			ShowPanelServerMessage();
			break;
			#endregion

		#region tycoon
		case 1321:
			// Users are collected across events until four exist. For example, an event with 3
			// users stores them; a next event with 2 users reaches four on its first user, fills
			// min(4, mLstTycoon.Count) avatars and leaves the foreach, dropping the second user.
			int NUM_TYCOON = 4;
			if(mLstTycoonUser.Count >= NUM_TYCOON)
				return;
			GameTopUser responseTop = (GameTopUser) kEvent.dataObject;
			foreach (User user in responseTop.lstUser) 
			{
				mLstTycoonUser.Add(user);
				if(mLstTycoonUser.Count >= NUM_TYCOON)
				{
					int numDisplay = NUM_TYCOON;
					if(numDisplay > mLstTycoon.Count)
					{
						numDisplay = mLstTycoon.Count;
					}
					Debug.Log("-------- NUM DISPLAY 2 = ");
					for(int i=0; i<numDisplay; i++)
					{
						GameObject objTycoon = mLstTycoon[i];
						TycoonAvatar tycoonScript = objTycoon.GetComponent<TycoonAvatar>();
						tycoonScript.SetInfo(mLstTycoonUser[i]);
					}
					// This break leaves only the foreach loop; the case then ends with the break
					// that follows it.
					break;
				}
			}
			break;
		#endregion


		#endregion
		case 58007:
			CommonVectorValue valueAn = (CommonVectorValue)kEvent.dataObject;
			// Keeps the whole reply on RemoteConfigDataFake. A first int of 0 hides the daily
			// quest panel, which must exist in the scene.
			SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.VectorValue = valueAn;
			List<long> valueAnRessult = valueAn.lstIntValue; 
			if(valueAnRessult[0] == 0)
			{
				//ẩn panel
				 FindObjectOfType<PanelDailyQuestIAP>().OnHide();
			}
			break;

		case 58931:
			//ẩn panel
			FindObjectOfType<PanelNapCardDay>().OnHide();
			break;

		// The daily pack's data and the lobby's packs, kept for the promotion panels.
		case 58930:
			SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.ValueDailiIAPDay = (CommonVectorValue)kEvent.dataObject;
			break;
		case 58932:
			SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.SetDataGameMenu((CommonVectorValue)kEvent.dataObject);
			OnShowPageView();
			break;
		// The join reply of a table joined from the lobby (an invitation, another player's table).
		case 7:
			// Joins the table from the reply through the tables scene's static helper, passing
			// false.
			TablesScene.DoJoinTable((JoinTableResponse)kEvent.dataObject, false);
			break;
		case BemConstants.EVENT_INVITE_RECEIVED:
			ShowInvitation((CommonVectorValue)kEvent.dataObject);
			break;

		}//end switch
	}
	#endregion
	#region ActiveCard IAP
	/// <summary>
	/// show panel gói nạp ngày
	/// </summary>
	public void ShowPanelIAPDay()
	{
        // Does nothing while the daily-day switch is 1. An empty list also does nothing, and a
        // first value of 1 opens the day IAP panel.
        if (SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetCheckTurnOffDailyDay() == 1)
            return;

        List<long> result =  SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetListIntValueIPADay();
        if(result.Count <= 0)
			return;
		long value = result[0];
		switch(value)
		{
		case 0:
			break;
		case 1:
            OnShowPaneldailyIAPDay("PanelDailyIAPDAY");
			break;
		}
	}
	/// <summary>
	/// ghi chú: sự kiện panel gói nhiệm vụ first week
	/// </summary>
	public void ShowPanelFirtsWeek()
	{
        // Does nothing while the daily switch is 1 or the data is missing. A first value of 1
        // opens the quest panel and needs at least seven ints for the log line; 3 opens the weekly
        // IAP panel, and any other value does nothing.
        if (SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetCheckTurnOffDaily() == 1)
            return;

        CommonVectorValue commonFirstWeek = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetValuedailyFirstWeek();
        if(commonFirstWeek == null) return;

        List<long> result = commonFirstWeek.lstIntValue;
        if(result.Count <= 0) return;

        long value = result[0];
		switch(value)
		{
		case 0:
			break;
		case 1:
            //panel mission
            ShowPaneldailyFirstWeek(result, "PanelDailyQuest");
            Debug.LogError("koin gốc : " + result[4]+ "Koin nhan được : " + result[6]);
            break;
		case 3:
            //panel iap
            ShowPaneldailyFirstWeek(result, "PanelDailyIAPWeek");
			break;
		}
	}
    public void OnShowPaneldailyIAPDay(string panel)
    {
        // Loads the named prefab and adds it under the UI root; nothing happens when the root is
        // missing.
        GameObject panelTop = GameObject.Find("UI Root");
        if (panelTop == null)
            return;
        UnityEngine.Object showPanelIAPDay = Resources.Load(panel, typeof(UnityEngine.Object));
        GameObject goPanelDailyQuest = NGUITools.AddChild(panelTop, (GameObject)showPanelIAPDay);
    }
    /// <summary>
    /// show panel giftcode week
    /// </summary>
    /// <param name="value"></param>
    public void ShowPaneldailyFirstWeek(List<long> value,string panel)
	{
		// Adds the named panel prefab under the UI root; the value list is passed in but not read
		// here.
		GameObject panelTop = GameObject.Find ("UI Root");
		if (panelTop == null)
			return;	
		UnityEngine.Object showPanelDailyQuest = Resources.Load (panel, typeof(UnityEngine.Object));
		GameObject goPanelDailyQuest = NGUITools.AddChild (panelTop, (GameObject)showPanelDailyQuest);
	}

	#endregion


	public void ButtonFreeKoinClick()
	{
		// Opens the free koin scene directly.
		Application.LoadLevel("SceneFreeKoin");
	}

}
