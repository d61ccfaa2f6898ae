/*
 * Runs the login screen. Start resets the session state held in RallatorContext and in static
 * flags, fills the support phone and version labels, prefills the saved credentials, and shows any
 * pending register, server-change or reconnect follow-up. Buttons start normal, quick or Facebook
 * login, open registration or password recovery, or dial support through an Android plugin.
 * OnDispatch handles the server replies: login (2) goes to ProcessLoginResponse, join table (7)
 * enters the table and sends follow-up requests, server messages (139) fill the message lists, and
 * pings (1471) are queued.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

public class LoginScene : BaseScene
{
    public GameObject mWebMessage;
    /// <summary>
    /// Static, so it outlives the scene. Start clears it, and event 139 appends to it alongside the
    /// list in RallatorContext.
    /// </summary>
    public static List<ServerMessage> lstServerMsg = new List<ServerMessage>();
    private bool mFbInit = false;

    private bool isSendEventAnalytic;

    private const float INTERVAL_BACK_TO_QUIT = 1.5f;
    /// <summary>
    /// Starts far in the past, so the first back press is always more than INTERVAL_BACK_TO_QUIT
    /// after it and only shows the toast.
    /// </summary>
    private float mTimeQuit = -100f;

    public override void Awake()
    {
        mShowPanelIconTxMini = false;
    }

    override public void Start()
    {

        base.Start();
        RallatorContext.GetInstance().fbId = String.Empty;
        RallatorContext.GetInstance().fbTokenAccess = String.Empty;
        // Clearing these means a new login starts without the earlier Facebook id and token,
        // server messages, invite setting or parsed notification state.
        RallatorContext.GetInstance().lstServerMsg.Clear();
        RallatorContext.GetInstance().mIgnoreAllInvitePlay = false;
        GamesScene.mHasParseNumberNotification = false;

        UILabel labelComponent = GameObject.Find("AnchorLeft/LabelPhones").GetComponent<UILabel>();
        string strPhone = CommonPreference.GetInstance().GetSupportPhones();
        // Falls back to a fixed number when no support phone is stored.
        if (strPhone == string.Empty)
        {
            strPhone = "0900000000";
        }
        labelComponent.text = strPhone;


        UILabel lbVersion = GameObject.Find("AnchorLeft/LabelVersion").GetComponent<UILabel>();
        lbVersion.text = "Phiên bản 4.3.81";

        UIInput inputUsn = GameObject.Find("TextFieldUsername").GetComponent<UIInput>();
        UIInput inputPwd = GameObject.Find("TextFieldPassword").GetComponent<UIInput>();

        string uksn = CommonPreference.GetInstance().GetUsername();
        string pwd = CommonPreference.GetInstance().GetPassword();
        Debug.Log("--------- Save user name:" + uksn);
        inputUsn.value = uksn;
        inputPwd.value = pwd;
        // The placeholder labels are set only when neither a username nor a password was saved.
        if (uksn == string.Empty && pwd == string.Empty)
        {
            GameObject.Find("TextFieldUsername/Label").GetComponent<UILabel>().text = "Tên đăng nhập";
            GameObject.Find("TextFieldPassword/Label").GetComponent<UILabel>().text = "Mật khẩu";
        }

        //hiện thông báo của thông tin tài khoản sau khi regist xong
        if (RegisterScene.mRegisterMsg != string.Empty)
        {
            ShowMessageBox(RegisterScene.mRegisterMsg);
            // Cleared right after being shown, so the message appears only once.
            RegisterScene.mRegisterMsg = string.Empty;
        }

        //clear list serverMsg
        lstServerMsg.Clear();

        if (!StaticData.changeServerMsg.Equals(string.Empty))
        {
            ShowToastMessage(StaticData.changeServerMsg);
            StaticData.changeServerMsg = string.Empty;
        }
        // The flag is cleared before ReLogin, so the automatic relogin runs once for each time the
        // flag is set.
        if (StaticData.ReLoginBecauseOfLostConnection)
        {
            StaticData.ReLoginBecauseOfLostConnection = false;
            ReLogin(2);
        }
    }
    //-------------FACEBOOK---------------------
    private void InitFB()
    {
        Debug.Log("init facebook!");
        Facebook.Unity.FB.Init(OnInitComplete, OnHideUnity);
    }

    private void OnHideUnity(bool isGameShown)
    {
    }

    void OnInitComplete()
    {
        Debug.Log("----- Init facebook completed");
    }

    void LateUpdate()
    {
        if (!isSendEventAnalytic)
        {
            // Logs the screen view once, on the first LateUpdate after the scene loads.
            isSendEventAnalytic = true;
            SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogScreen("Screen_Login");
        }
    }
    private void FBInitDone()
    {
        mFbInit = true;
        Debug.Log("---------------- Init Facebook okie");
    }

    private void FBOnHideUnity(bool isGameShown)
    {
        Debug.Log("---------------- FBOnHideUnity");
        if (!isGameShown)
        {
            // pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // start the game back up - we're getting focus again
            Time.timeScale = 1;
        }
    }

    //------------BUTTONS------------------
    public void ButtonLoginClick() 
	{
		ShowLoadingBox ();
        UIInput inputUsn = GameObject.Find("TextFieldUsername").GetComponent<UIInput>();
        UIInput inputPwd = GameObject.Find("TextFieldPassword").GetComponent<UIInput>();
        string uksn = inputUsn.value;
        string pwd = inputPwd.value;
        Debug.Log("---------- Login with usn: " + uksn);
        // An empty username or password stops here with a toast, and no login request is sent.
        if (uksn == string.Empty || pwd == string.Empty)
        {
            ShowToastMessage("Hãy nhập tên tài khoản và mật khẩu");
            return;
        }

        // These fixed username and password pairs show a diagnostic value in a toast instead of
        // logging in: the app code, the operator or the device id.
        if (uksn == "aa" && pwd == "dd")
        {
            ShowToastMessage("Mã ứng dụng: " + RallatorConstants.CP_CODE);
            return;
        }

        if (uksn == "aa" && pwd == "cc")
        {
            ShowToastMessage("Operator: " + RallatorContext.GetInstance().operatorName);
            return;
        }

        if (uksn == "aa" && pwd == "bb")
        {
            ShowToastMessage("DeviceId: " + RallatorContext.GetInstance().deviceId);
            return;
        }
        ShowDelayLoadingBox(1f);
        DoLoginNormal(uksn, pwd);
    }

    public void ButtonRegisterClick()
    {
        ShowLoadingBox();
        // The static fields tell RegisterScene how it was reached, so they are set before the
        // scene is loaded.
        RegisterScene.mLinkToQuickAccount = false;
        RegisterScene.mNavigateFrom = 1;
        Application.LoadLevel("SceneRegister");
    }

    public void ButtonLoginQuickClick() 
	{
        ShowLoadingBox ();
        string deviceId = RallatorContext.GetInstance().deviceId;
        // Without a device id, quick login cannot start. The phone-state permission is requested
        // instead, and this click sends no login.
        if (deviceId == null || deviceId.Equals(string.Empty))
        {
            Debug.Log("------- Call request permission");
            BrarenixAndroidLib.RequestReadPhoneStatePermission();
        }
        else
        {
            Debug.Log("------- Call login quick");
            DoLoginQuick(deviceId);
        }
	}

    public void ButtonForgetPwdClick()
    
    {
        GameObject goUIRoot = GameObject.Find("UI Root");
        if (goUIRoot == null)
        {
            return;
        }

        UnityEngine.Object objPopup = Resources.Load("PanelRecoverPwd", typeof(UnityEngine.Object));

        // The recover-password panel is added as a child of UI Root, and nothing happens if UI
        // Root is missing.
        NGUITools.AddChild(goUIRoot, (GameObject)objPopup);
    }

    public void ButtonErrorLoginFbClick()
    {
        Application.OpenURL(CommonPreference.GetInstance().GetUrlFbError());
    }

	public void ButtonPrivacyClick() 
	{
        Application.OpenURL("https://privacy.example/home");
	}
	
	/// <summary>
	/// Java plugin object, created on first use by getSdkCyronexInstance through the class's static
	/// instance method and reused after that.
	/// </summary>
	AndroidJavaObject mSdkCyronex = null;
	//This handles the calling of the singleton classes "instance" 
	public AndroidJavaObject getSdkCyronexInstance()
	{
		if (mSdkCyronex == null)
		{
			AndroidJavaClass jc= new AndroidJavaClass("com.sdkweme.SDKPluginManager");
			mSdkCyronex = jc.CallStatic<AndroidJavaObject>("instance"); 
		}
		return mSdkCyronex;
	}
	public void ButtonPhoneCallClick() 
	{
        string hotLine = CommonPreference.GetInstance().GetSupportPhones();
        if (hotLine == string.Empty)
        {
            hotLine = "0900000000";
        }
		// AndroidJavaClass works only on Android. The current Activity is passed together with the
		// number to the plugin's openPhoneDial.
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		getSdkCyronexInstance().Call("openPhoneDial", new object[] { obj, hotLine});
	}

    void OnGUI()
    {
       
    }

	public void ButtonLoginFbClick() 
	{
		ShowToastMessage ("Đăng nhập qua Facebook ...");
		DoLoginViaFb (true);
    }

    public void btnTestClick()
    {
        TestFacebook();
    }

    private void TestFacebook()
    {
        InitFB();
    }
	override protected void OnKeyBack() 
	{
		float timeNow = Time.time;
		// Presses at 10.0 s and 11.2 s: the first sets mTimeQuit to 10.0 and shows the toast. The
		// second comes 1.2 s later, which is not above 1.5, so the app quits. A second press at
		// 12.0 s instead would show the toast again.
		if (timeNow - mTimeQuit > INTERVAL_BACK_TO_QUIT) 
		{
			mTimeQuit = timeNow;
			ShowToastMessage ("Ấn quay lại lần nữa để thoát");
		} 
		else 
		{
			Debug.Log ("-- QUIT BRARENIX");
			Application.Quit();
		}
	}
	
	//-------------Component callbacks------------
	
	public void ConfirmBoxTest(int boxId, bool yesClick)
	{
		print ("--------- YES CLICK : "+yesClick);
	}
	
	//-------------- Dispatch Events -------------
	public override void OnConnectSuccess()
	{
       
    }
	
	override public void OnDispatch(KEvent kEvent)
	{
		base.OnDispatch(kEvent);
		
		switch (kEvent.eventId) {
        case 1471: // ping
            {
                // Ping events are not handled here and are only added to
                // StaticData.listUnprocessedEvent.
                StaticData.listUnprocessedEvent.Add(kEvent);
            }
            break;
        case 2: // login
			{
				Debug.LogError ("login process");

                //khi đăng nhập thành công => đã kiểm tra
                CommonPreference.GetInstance().SaveLoginType(mTmpLoginType);

                LoginResponse res = (LoginResponse)kEvent.dataObject;
			
				ProcessLoginResponse(res);
                
			}
			
			break;
			
			
		case 7: // join table
        {
                JoinTableResponse res = (JoinTableResponse)kEvent.dataObject;

                // The table's game code is taken from res.turn. After joining, the username is
                // replaced by the saved Facebook user id when mLastLoginType is 1, or by the saved
                // quick-login id when it is 2; any other type keeps it. The requests below then
                // fetch the session's follow-up data.
                RallatorContext.GetInstance().currentGameCode = res.turn;
                TablesScene.DoJoinTable(res, true);
                if (RallatorContext.GetInstance().mLastLoginType == 1)
                    RallatorContext.GetInstance().username = CommonPreference.GetInstance().GetUserIdFb();
                else if (RallatorContext.GetInstance().mLastLoginType == 2)
                    RallatorContext.GetInstance().username = CommonPreference.GetInstance().GetUserIdQuick();
                RallatorContext.GetInstance().session.RequestKmMessage();
                RallatorContext.GetInstance().session.RequestResumeInfo();
                RallatorContext.GetInstance().session.GetLstBlind();
                RallatorContext.GetInstance().session.getTygia();
                RallatorContext.GetInstance().session.getIAP();
                RallatorContext.GetInstance().session.GetBitInfo();

              }
			break;
		case 139: // server messages
			Debug.Log ("-------------------------------------------- PROCESSS EVENT RECEIVED LOGIN SCENE:"+mOnChangeScene);

            rallator.proto.CommonVectorValue valueTable = (rallator.proto.CommonVectorValue)kEvent.dataObject;
                List<string> values = valueTable.lstStringValue;  
			// Strings come as title, content pairs, and Count / 2 drops an unpaired last entry.
			// For example, 5 strings give 2 messages.
			int length = values.Count / 2;

            //clear list serverMsg
            RallatorContext.GetInstance().lstServerMsg.Clear();
			for (int i = 0; i < length; i++) {				
				string title = values [i*2];
				string content = values [i*2 + 1];
				// Each message goes to both the static list and the RallatorContext list. Only the
				// context list is cleared here; the static list is cleared only in Start.
				lstServerMsg.Add(new ServerMessage(title, content));
                RallatorContext.GetInstance().lstServerMsg.Add(new ServerMessage(title, content));

            }
			
			break;
		
		}
		
	}
}
