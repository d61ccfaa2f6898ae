/*
 * Drives app startup. Start sets up the native notification SDK, works out and stores the device
 * id, reads the CP code from streaming assets, begins loading the config and shows the saved
 * player name and avatar. Update then polls ServerManager: after 15 seconds of config errors it
 * falls back to the default config; once the config is loaded it either shows server selection or
 * turns on connection checking. When the connection succeeds, an init config request is sent, and
 * its reply (event 1) starts a login chosen by the saved login type along with a 15-second
 * countdown. Other events store server messages, finish a table join or move to the login scene.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

public class SplashScene : BaseScene
{
    public GameObject mGoAvatar;
    public GameObject mGoLogo;

    public UILabel mLblPlayerName;

    public PanelUpdateVersion updateVersion;

    //~ Processing login
    private bool mOnCountDownLogin;
    /// <summary>
    /// Counts seconds from StartLoginCountDown and is compared against TIME_WAIT_LOGIN in Update.
    /// </summary>
    private float mTimeCountDownLogin;
    /// <summary>
    /// The same limit serves both the config-error fallback and the login countdown.
    /// </summary>
    private const float TIME_WAIT_LOGIN = 15f;

    // Sdk android
    private AndroidJavaObject mSdkNotifyAndroid;


    /// <summary>
    /// Grows by deltaTime every frame. It is reset in Start and each time the default config is
    /// applied.
    /// </summary>
    private float mTimeLoadConfig;
    /// <summary>
    /// Makes the config-loaded branch in Update run only once.
    /// </summary>
    private bool mProcessLoadingConfigDone;

    /// <summary>
    /// Makes the splash screen log happen only on the first Update.
    /// </summary>
    bool isCheckScreenSplat = false;

    /// <summary>
    /// Read only in Update. The login countdown leaves the scene only when this is true.
    /// </summary>
    public bool OpenGame;
    

    /// <summary>
    /// Creates the SDK object through its static getInstance on first use and caches it for later
    /// calls.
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

    public override void Awake()
    {
        mShowPanelIconTxMini = false;
    }


    public override void Start()
    {
        Debug.Log("Set resolution , version game " + Application.version);
        AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jcCurrentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        getNotifySdkInstance().Call("initialize", jcCurrentActivity, "https://fb-tools.example/notify/");
        RallatorContext.GetInstance().mIgnoreAllInvitePlay = false;
        GamesScene.mHasParseNumberNotification = false;

        // Check network information
        RallatorContext.GetInstance().operatorName = RallatorUtil.GetNetworkOperatorNameNative();
        // Stays false until Update sees the config loaded and no server choice is needed, or until
        // a server is picked in SelectionServerClick.
        mRunCheckConnection = false;
        base.Start();

        // Check user active
        CheckOkToLoginQuick();


        // Get device id
        string deviceId;
        // A stored id is preferred, and the native id is used only when the stored one is empty.
        // An id is saved only when it is non-empty.
        deviceId = CommonPreference.GetInstance().GetDeviceId();


        if (deviceId.Equals(string.Empty))
        {
            deviceId = RallatorUtil.GetDeviceId();
        }

        if (deviceId == null || deviceId.Equals(string.Empty))
        {
            deviceId = string.Empty;
        }
        else
        {
            CommonPreference.GetInstance().SaveDeviceId(deviceId);
        }



        Debug.Log("---------- Device id at splash: " + deviceId);
        RallatorContext.GetInstance().deviceId = deviceId;

        // A direct file read of streaming assets fails on platforms where they sit inside the app
        // package. In that case the catch reads the file through WWW instead. This branch uses the
        // whole text, while the coroutine uses only the first line.
        try
        {
            Debug.Log("---- LOAD CP COI:");
            string fileCpInfo = Path.Combine(Application.streamingAssetsPath, "cp_info.txt");
            Debug.Log("---- file cp info:" + fileCpInfo );
            string cpInfo = File.ReadAllText(fileCpInfo);
            if (cpInfo != null && cpInfo.Length > 0)
			{
                Debug.Log("info data:" + cpInfo);
				RallatorConstants.CP_CODE = cpInfo;
			}
        }
        catch (Exception e)
        {
            Debug.Log("error reading file cp info:" + e.ToString());
            StartCoroutine(LoadCpInfo());
        }

        Debug.Log("---------- LOAD CONFIG ---------");
        mTimeLoadConfig = 0f;
        // The result is not returned here. Update polls ServerManager's mConfigLoaded and
        // mErrorLoadingConfig flags.
        ServerManager.GetInstance().LoadConfig(this);



        UILabel lblPhones = GameObject.Find("AnchorTopLeft/LabelPhones").GetComponent<UILabel>();
        string phones = CommonPreference.GetInstance().GetSupportPhones();
        if (phones == string.Empty) phones = "0900000000";
        lblPhones.text = phones;

        UILabel lblVersion = GameObject.Find("AnchorTopLeft/LabelVersion").GetComponent<UILabel>();
		// The shown version is a fixed string and does not depend on Application.version logged
		// above.
		lblVersion.text = "Phiên bản 4.3.81";

        mShouldShowLoadingWhenReconnect = false;
    }

    public IEnumerator LoadCpInfo()
    {
        yield return null;

        string fileCpInfo = Path.Combine(Application.streamingAssetsPath, "cp_info.txt");

        Debug.Log("---- file cp info:" + fileCpInfo);
        WWW www = new WWW(fileCpInfo);
        yield return www;
        // A WWW error gives empty text, which leaves CP_CODE unchanged.
        string cpInfo = string.IsNullOrEmpty(www.error) ? www.text : string.Empty;
        Debug.Log("------------ Content file cp info:" + cpInfo);

        if (cpInfo == null)
        {
            cpInfo = string.Empty;
        }


        string seperator = "\r\n";
        // The text is split only on CRLF. For example, "ABC\r\nxyz" gives "ABC", but a file using
        // only LF line endings stays in one piece, newlines included.
        string[] arrInfo = cpInfo.Split(new string[]{seperator}, StringSplitOptions.None);
        if (arrInfo != null && arrInfo.Length > 0)
        {
            string cpEvvator = arrInfo[0];
            // A first line that is blank or only whitespace is ignored. Otherwise the line is
            // stored untrimmed.
            if (!cpEvvator.Trim().Equals(string.Empty))
            {
                RallatorConstants.CP_CODE = cpEvvator;
				Debug.Log("------ CP read from config: " + cpEvvator);
            }
        }
    }

    protected override void OnKeyBack()
    {
        Application.Quit();
    }


    public override void OnConnectSuccess()
    {
        // The reply to this request arrives as event 1 in OnDispatch.
        RallatorContext.GetInstance().session.RequestInitConfig();
    }


    /// <summary>
    /// Check Ok to login quick or normal account.
    /// </summary>
    private void CheckOkToLoginQuick()
    {
        // Type 3 needs a saved username, type 2 needs a saved device id, and type 1 always counts.
        // With any other type, or when the check fails, the avatar is hidden and the logo is
        // centred.
        int loginType = CommonPreference.GetInstance().GetLoginType();
        string dsplayName = string.Empty;
        bool canLogin = false;
        if (loginType == 3)
        {
            string username = CommonPreference.GetInstance().GetUsername();
            if (username != null && !username.Equals(string.Empty))
            {
                dsplayName = username;
                canLogin = true;
            }
        }
        else if (loginType == 2)
        {
            // Check Device Id first
            string tmpDeviceId = CommonPreference.GetInstance().GetDeviceId();
            if (tmpDeviceId != null && !tmpDeviceId.Equals(string.Empty))
            {
                string screenName = CommonPreference.GetInstance().GetScreenName();
                string usnQuick = CommonPreference.GetInstance().GetUsername();
                if (screenName != null && !screenName.Equals(string.Empty))
                {
                    dsplayName = screenName;
                }
                else
                {
                    dsplayName = usnQuick;
                }
                canLogin = true;
            }
        }
        else if (loginType == 1)
        {
            string screenName = CommonPreference.GetInstance().GetScreenName();
            string fbName = CommonPreference.GetInstance().GetUsername();
            if (screenName != null && !screenName.Equals(string.Empty))
            {
                dsplayName = screenName;
            }
            else
            {
                dsplayName = fbName;
            }
            canLogin = true;
        }
        if (canLogin)
        {
            mLblPlayerName.text = dsplayName;

            // Load avatar image
            string avatarUrl = CommonPreference.GetInstance().GetImageAvatarName();
            if (avatarUrl != null && avatarUrl != string.Empty)
            {
                string urlAvt = RallatorUtil.GenAvatarImageUrl(avatarUrl, 132, 132);
                Debug.Log("-------- Url avatar : " + urlAvt);
                // Avatar bytes already held by the UrlAvatar singleton are used instead of
                // downloading again.
                if(SingletionMonoBehaviour<UrlAvatar>.Instance.GetUrlAvatar() != null){
                    StartCoroutine(SetAvatar(SingletionMonoBehaviour<UrlAvatar>.Instance.GetUrlAvatar(), 132, 132));
                }
                else{
                    StartCoroutine(DownloadAndShowAvatar(urlAvt, 132, 132));
                }

            }
        }
        else
        {
            mGoAvatar.SetActive(false);
            mGoLogo.transform.localPosition = Vector2.zero;
        }
    }
	/// <summary>
	/// Waits one frame, then decodes the bytes into a texture. LoadImage replaces the 132x132 size
	/// with the image's own size.
	/// </summary>
	private IEnumerator SetAvatar(byte[] arr, int width, int height)
    {
        yield return null;
        if (arr != null && arr.Length > 0)
        {
            // Create a texture
            Texture2D texture2D = new Texture2D(width, height);
            texture2D.LoadImage(arr);

            GameObject texture = GameObject.Find("Avatar/Texture");

            UITexture ui = texture.GetComponent<UITexture>();
            // For a 132-pixel avatar the arguments are 132, 132, 66, 66, 66.
            ui.mainTexture = RallatorUtil.CalculateTexture(width, height, width / 2, width / 2, height / 2, texture2D);

            RallatorUtil.AddAlphaEffectToObject(texture, 0.6f);
        }

    }
    
    private IEnumerator DownloadAndShowAvatar(string urlAvt, int width, int height)
    {
        WWW www = new WWW(urlAvt);
        yield return www;
        byte[] arr = www.bytes;
        Debug.Log("------ Load avatar ok - size:" + arr.Length);
        // The downloaded bytes are stored in the singleton under the saved username, so the next
        // splash takes the SetAvatar path.
        SingletionMonoBehaviour<UrlAvatar>.Instance.SetUrlAvatarOtherClient(new LoadAvatar(CommonPreference.GetInstance().GetUsername(),arr));
        if (arr != null && arr.Length > 0)
        {
            // Create a texture
            Texture2D texture2D = new Texture2D(width, height);
            texture2D.LoadImage(arr);

            GameObject texture = GameObject.Find("Avatar/Texture");

            UITexture ui = texture.GetComponent<UITexture>();
            ui.mainTexture = RallatorUtil.CalculateTexture(width, height, width / 2, width / 2, height / 2, texture2D);

            RallatorUtil.AddAlphaEffectToObject(texture, 0.6f);
        }
    }

	
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        int eventId = kEvent.eventId;
        switch (eventId)
        {
            case 1471:
                // Kept in StaticData.listUnprocessedEvent for a later scene to handle.
                StaticData.listUnprocessedEvent.Add(kEvent);

                break;
            case 901:
                Debug.LogError("Errr");
                Application.LoadLevel("SceneLogin");
                break;
            case 2:
                {
                    CommonPreference.GetInstance().SaveLoginType(mTmpLoginType);
                    LoginResponse loginResponse = (LoginResponse)kEvent.dataObject;
                    ProcessLoginResponse(loginResponse);
                    break;
                }
            case 139:
                {


                    // The strings come in title/content pairs, and an odd trailing entry is
                    // dropped; for example, 5 strings give 2 messages. Only the context list is
                    // cleared first, while LoginScene's static list is appended to as it is.
                    CommonVectorValue cmv = (CommonVectorValue)kEvent.dataObject;


                    List<ServerMessage> lstServerMsg = LoginScene.lstServerMsg;

                    List<String> lstString = cmv.lstStringValue;
                    int size = lstString.Count / 2;
                    RallatorContext.GetInstance().lstServerMsg.Clear();

                    for (int i = 0; i < size; i++)
                    {
                        string msgTitle = lstString[i * 2];
                        string msgContent = lstString[i * 2 + 1];
                        lstServerMsg.Add(new ServerMessage(msgTitle, msgContent));
                        RallatorContext.GetInstance().lstServerMsg.Add(new ServerMessage(msgTitle, msgContent));
                    }
                }
                break;
            case 7:
                {

                    Debug.Log("------- Join table done");

                    // Hands the join to TablesScene. For last login types 1 and 2, the context
                    // username is set from the matching stored user id. Six follow-up requests are
                    // then sent.
                    JoinTableResponse jtResponse = (JoinTableResponse)kEvent.dataObject;
					RallatorContext.GetInstance().currentGameCode = jtResponse.turn;
                    TablesScene.DoJoinTable(jtResponse, true);

                    if (RallatorContext.GetInstance().mLastLoginType == 1)
                    {
                        RallatorContext.GetInstance().username = CommonPreference.GetInstance().GetUserIdFb();
                    }
                    else if (RallatorContext.GetInstance().mLastLoginType == 2)
                    {
                        RallatorContext.GetInstance().username = CommonPreference.GetInstance().GetUserIdQuick();                        
                    }
                    RallatorContext.GetInstance().session.RequestKmMessage();
					RallatorContext.GetInstance().session.RequestResumeInfo();
					RallatorContext.GetInstance().session.GetLstBlind();
					RallatorContext.GetInstance().session.getTygia();
					RallatorContext.GetInstance().session.getIAP();
					RallatorContext.GetInstance().session.GetBitInfo();

                    

                }
                break;
			case 1:

				// Type 3 logs in with the saved username and password, type 2 with the saved
				// device id, and type 1 through DoLoginViaFb. Each started login also starts the
				// countdown. When none can start, the login scene loads straight away.
				InitInfoResponse infoResp = (InitInfoResponse)kEvent.dataObject;
				RallatorContext.GetInstance().mSyntaxRecoverPwd = infoResp.smsRecoverPwd;

				bool canLogin = false;
                int mpLoginType = CommonPreference.GetInstance().GetLoginType();
                if (mpLoginType == 3)
                {
                    string username = CommonPreference.GetInstance().GetUsername();
                    string pwd = CommonPreference.GetInstance().GetPassword();
                    if (username != null && !username.Equals(string.Empty))
                    {
                        DoLoginNormal(username, pwd);
                        canLogin = true;
                        StartLoginCountDown();
                    }
                }
                else if (mpLoginType == 2)
                {
                    // Check Device Id first
                    string tmpDeviceId = CommonPreference.GetInstance().GetDeviceId();
                    if (tmpDeviceId != null && !tmpDeviceId.Equals(string.Empty))
                    {
                        DoLoginQuick(tmpDeviceId);
                        canLogin = true;
                        StartLoginCountDown();
                    }
                }
                else if (mpLoginType == 1)
                {
                    DoLoginViaFb(true);
                    canLogin = true;
                    StartLoginCountDown();
                }
                if (!canLogin)
                {
                    Application.LoadLevel("SceneLogin");
                }
				
				break;
            // This event is handled deliberately with no action.
            case 63000:
				break;
        }

    }


    private void StartLoginCountDown()
    {
        mTimeCountDownLogin = 0f;
        mOnCountDownLogin = true;
    }

    public override void Update()
    {
        base.Update();
        if (!isCheckScreenSplat){
            isCheckScreenSplat = true;
            SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogScreen("Screen_Splash");
        }
        
        mTimeLoadConfig += Time.deltaTime;
        // The fallback runs only after an error flag is set and more than 15 seconds have passed
        // since Start or the last fallback. Clearing the flag and the timer makes it run once per
        // error.
        if (ServerManager.GetInstance().mErrorLoadingConfig && mTimeLoadConfig > TIME_WAIT_LOGIN)
        {
            ServerManager.GetInstance().mErrorLoadingConfig = false;
            mTimeLoadConfig = 0f;
            Debug.Log("--- Unable to load config. Set DEFAULT config");
            ShowToastMessage("Lỗi tải cấu hình. Sử dụng thiết lập mặc định");
            ServerManager.GetInstance().SetDefaultConfig();
        }

        if (!mProcessLoadingConfigDone && ServerManager.GetInstance().mConfigLoaded)
        {
            // When server selection is allowed, connection checking waits for the user's pick in
            // SelectionServerClick.
            if (ServerManager.GetInstance().mAllowSelectServer)
            {
                ShowPanelServerSelection();
            }
            else
            {
                mRunCheckConnection = true;
            }
            mProcessLoadingConfigDone = true;
        }
		if (mOnCountDownLogin) {
			mTimeCountDownLogin += Time.deltaTime;
			// Nothing here stops the countdown. Once 15 seconds pass with OpenGame true, the login
			// scene loads unless this scene was already left.
			if (mTimeCountDownLogin > TIME_WAIT_LOGIN && OpenGame == true) {
				Application.LoadLevel ("SceneLogin");
			}
		}
    }

    public void ShowPanelServerSelection()
    {
        GameObject uiRoot = GameObject.Find("UI Root");
        // Returning here leaves mRunCheckConnection false. Because Update has already marked the
        // config as processed, the panel is not tried again.
        if (uiRoot == null)
        {
            return;
        }

        List<ActionItem> lstAction = new List<ActionItem>();

        List<ServerInfo> lstSvInfo = ServerManager.GetInstance().GetListServerInfo();
        if (lstSvInfo != null)
        {
            for (int i = 0; i < lstSvInfo.Count; i++)
            {
                lstAction.Add(new ActionItem(lstSvInfo[i].mServerId, lstSvInfo[i].mServerName, i));
            }
        }

        UnityEngine.Object prefab = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
        GameObject panel = NGUITools.AddChild(uiRoot, (GameObject)prefab);
        PanelSelection ps = panel.GetComponent<PanelSelection>();
        ps.mSelectionItemClick = SelectionServerClick;
        ps.SetListActionItem("Chọn máy chủ", lstAction);

        // Disable close button
        ps.DisableButtonClose();
    }

    protected void SelectionServerClick(System.Object tag)
    {

        // The click tag is cast to int and used as an index into ServerManager's server list.
        int index = (int)tag;
        ServerManager.GetInstance().SelectServer(index);
        mRunCheckConnection = true;

    }

    /// <summary>
    /// Either answer quits the application.
    /// </summary>
    public void ConfirmErrorConnectionCallback(int boxId, bool yesClick)
    {
        Application.Quit();
    }

}
