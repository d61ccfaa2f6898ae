using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using rallator.proto;

/// <summary>
/// Base of every screen script. It receives the network events, queues them and
/// hands them to OnDispatch on the main thread, keeps the socket connected while
/// mRunCheckConnection is set, logs in, and opens the shared boxes and panels.
/// </summary>
public abstract class BaseScene : MonoBehaviour, NetEventCallback
{
    private const float TIME_RECONNECT = 5f;
    private const float TIME_TOAST = 3.7f;

    // Shared by all scenes, so events that arrive during a scene change reach the next scene.
    private static List<KEvent> mEventQueue = new List<KEvent>();
    private static float mTxTimeDatCua, mTxTimeShake, mTxTimeResult;

    [HideInInspector]
    public bool mRunCheckConnection = true;
    [HideInInspector]
    public bool mShouldShowLoadingWhenReconnect = true;
    [HideInInspector]
    public bool mShowPanelIconTxMini = true;
    [HideInInspector]
    public bool mOnChangeScene = false;
    [System.NonSerialized]
    public GameObject mGoPanelIconTaiXiu;

    // The kind of the login in progress: the one last sent, also by CommonPreference.SaveDeviceId
    // when the device-id plugin answers a quick login.
    protected int mTmpLoginType
    {
        get { return RallatorContext.GetInstance().mLastLoginType; }
        set { RallatorContext.GetInstance().mLastLoginType = value; }
    }

    private List<string> mListChat = new List<string>();
    // The invitation that the confirm box asks about (event 142).
    private CommonVectorValue mInvitation;
    private bool mConnected;
    private float mTimeLastConnect = -TIME_RECONNECT;

    public virtual void Awake()
    {
    }

    public virtual void OnEnable()
    {
        RallatorContext.GetInstance().mCurrentScence = this;
        RallatorContext.GetInstance().SetNetEventCallback(this);
    }

    public virtual void OnDisable()
    {
    }

    public virtual void Start()
    {
        mConnected = RallatorContext.GetInstance().IsSocketConnected();
        // Events kept back by the previous scene are handled here.
        lock (mEventQueue)
        {
            mEventQueue.InsertRange(0, StaticData.listUnprocessedEvent);
        }
        StaticData.listUnprocessedEvent.Clear();

        if (mShowPanelIconTxMini)
        {
            mGoPanelIconTaiXiu = AddPanel("PanelIconTaiXiuMini");
            mGoPanelIconTaiXiu.SetActive(CommonPreference.GetInstance().GetShowTxMiniSetting());
        }
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnKeyBack();
        }
        CheckConnection();
        // Parses the packets the socket received; their events come back through netEventCallback.
        RallatorContext.GetInstance().session.HandleReceivedData();

        // One event a frame: an event that loads another scene leaves the next ones to that scene.
        KEvent kEvent = null;
        lock (mEventQueue)
        {
            if (mEventQueue.Count > 0 && !mOnChangeScene && RallatorContext.GetInstance().mCurrentScence == this)
            {
                kEvent = mEventQueue[0];
                mEventQueue.RemoveAt(0);
            }
        }
        if (kEvent != null)
        {
            OnDispatch(kEvent);
        }
    }

    /// <summary>
    /// Called by the session, from any thread.
    /// </summary>
    public void netEventCallback(KEvent kEvent)
    {
        lock (mEventQueue)
        {
            mEventQueue.Add(kEvent);
        }
    }

    private void CheckConnection()
    {
        BemContext ctx = RallatorContext.GetInstance();
        if (ctx.IsSocketConnected())
        {
            if (!mConnected)
            {
                mConnected = true;
                Debug.Log("------- Connected to server");
                ClearAllLoadingBox();
                OnConnectSuccess();
            }
            return;
        }
        if (mConnected)
        {
            mConnected = false;
            Debug.Log("------- Lost connection");
            if (!mRunCheckConnection)
            {
                StaticData.ReLoginBecauseOfLostConnection = true;
                Application.LoadLevel("SceneLogin");
                return;
            }
        }
        if (!mRunCheckConnection || Time.time - mTimeLastConnect < TIME_RECONNECT)
            return;
        mTimeLastConnect = Time.time;
        if (mShouldShowLoadingWhenReconnect)
        {
            ShowDelayLoadingBox(TIME_RECONNECT);
        }
        ctx.ConnectSocket();
    }

    protected virtual void OnKeyBack()
    {
    }

    /// <summary>
    /// Called when the socket comes up in this scene, also after a reconnect; logs in again.
    /// </summary>
    public virtual void OnConnectSuccess()
    {
        ReLogin(2f);
    }

    public virtual void OnDispatch(KEvent kEvent)
    {
        switch (kEvent.eventId)
        {
            case 901:
            case 902:
            case 905:
                ClearAllLoadingBox();
                ShowMessageBox(((CommonString)kEvent.dataObject).value);
                break;
            case 904:
                ShowPanelMarqueeText(((CommonString)kEvent.dataObject).value);
                break;
            // The balance (reply to UpdateBalance, sent again after it changes) is kept for every
            // scene; the safe box shows it as the koin outside the box.
            case 32:
                RallatorContext.GetInstance().balance = ((CommonInt)kEvent.dataObject).value;
                break;
            // The shop's config (reply to SendToTakeDataConfigShop): kept, then the shop opens.
            case 3380:
                ClearAllLoadingBox();
                RemoteConfigDataFake.Instance.DataConfigShop = (CommonVectorValue)kEvent.dataObject;
                AddPanel("PanelShopNew");
                break;
            case 38:
            case 381: case 382: case 383: case 384: case 385: case 386: case 387: case 388: case 389:
            case 3451:
            case 3539:
            case 3891:
                DispatchTaiXiuMini(kEvent);
                break;
        }
    }

    /// <summary>
    /// Event 142: strings inviter, game code, table name; ints room, table id. Yes joins that
    /// table; the join reply (event 7) opens the game, so only the scenes that handle it call this.
    /// </summary>
    protected void ShowInvitation(CommonVectorValue invitation)
    {
        if (RallatorContext.GetInstance().mIgnoreAllInvitePlay)
            return;
        mInvitation = invitation;
        List<string> lstStr = invitation.lstStringValue;
        ShowConfirmBox(BemConstants.EVENT_INVITE_RECEIVED, new ConfirmBoxCallback(InvitationResult),
            lstStr[0] + " mời bạn chơi " + RallatorUtil.GetGameTitleFromCode(lstStr[1]) + ", " + lstStr[2]);
    }

    private void InvitationResult(int boxId, bool yesClick)
    {
        if (!yesClick)
            return;
        RallatorContext.GetInstance().currentGameCode = mInvitation.lstStringValue[1];
        RallatorContext.GetInstance().session.JoinTable((int)mInvitation.lstIntValue[0], (int)mInvitation.lstIntValue[1]);
    }

    private void DispatchTaiXiuMini(KEvent kEvent)
    {
        PanelTaiXiuMini panel = FindObjectOfType<PanelTaiXiuMini>();
        if (panel != null)
        {
            panel.OnPanelDispatch(kEvent);
        }
        if (!mShowPanelIconTxMini)
            return;
        PanelIconTaiXiuMini icon = mGoPanelIconTaiXiu.GetComponent<PanelIconTaiXiuMini>();
        switch (kEvent.eventId)
        {
            case 382:
                // As PanelTaiXiuMini reads it: field 0 packs the betting, shaking and result
                // times, 8 is the state and 9 the time left in it.
                List<long> lstInt = ((CommonVectorValue)kEvent.dataObject).lstIntValue;
                mTxTimeDatCua = lstInt[0] / 1000000;
                mTxTimeShake = lstInt[0] % 1000000 / 1000;
                mTxTimeResult = lstInt[0] % 1000;
                icon.ShowGameState((int)lstInt[8], lstInt[9] / 1000f);
                break;
            case 383:
                icon.ShowGameState(PanelIconTaiXiuMini.TAIXIU_SHAKING, mTxTimeShake);
                break;
            case 384:
                icon.ShowGameState(PanelIconTaiXiuMini.TAIXIU_DAT_CUA, mTxTimeDatCua);
                break;
            case 385:
                icon.ShowGameState(PanelIconTaiXiuMini.TAIXIU_RESULT, mTxTimeResult, ((GambPlayerResult)kEvent.dataObject).point);
                break;
        }
    }

    //-------------- Login -------------

    public void DoLoginNormal(string usn, string pwd)
    {
        mTmpLoginType = 3;
        RallatorContext.GetInstance().mLastLoginType = 3;
        RallatorContext.GetInstance().session.LoginNormal(usn, pwd);
    }

    public void DoLoginQuick(string deviceId)
    {
        mTmpLoginType = 2;
        RallatorContext.GetInstance().mLastLoginType = 2;
        RallatorContext.GetInstance().session.LoginQuick(deviceId);
    }

    public void DoLoginViaFb(bool showLoading)
    {
        mTmpLoginType = 1;
        RallatorContext.GetInstance().mLastLoginType = 1;
        if (showLoading)
        {
            ShowLoadingBox();
        }
        Facebook.Unity.FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, FbLoginCallback);
    }

    private void FbLoginCallback(Facebook.Unity.ILoginResult result)
    {
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            Debug.Log("------- Facebook login failed");
            ClearAllLoadingBox();
            return;
        }
        Facebook.Unity.AccessToken token = Facebook.Unity.AccessToken.CurrentAccessToken;
        RallatorContext.GetInstance().fbId = token.UserId;
        RallatorContext.GetInstance().fbTokenAccess = token.TokenString;
        RallatorContext.GetInstance().session.LoginByFaceBook(token.UserId, token.TokenString, 0, CommonPreference.GetInstance().GetPassFb(), string.Empty, string.Empty);
    }

    /// <summary>
    /// Logs in again after delay seconds with the last login type.
    /// </summary>
    public void ReLogin(float delay)
    {
        StartCoroutine(DelayReLogin(delay));
    }

    private IEnumerator DelayReLogin(float delay)
    {
        yield return new WaitForSeconds(delay);
        int loginType = RallatorContext.GetInstance().mLastLoginType;
        if (loginType == 3)
            DoLoginNormal(CommonPreference.GetInstance().GetUsername(), CommonPreference.GetInstance().GetPassword());
        else if (loginType == 2)
            DoLoginQuick(RallatorContext.GetInstance().deviceId);
        else if (loginType == 1)
            DoLoginViaFb(false);
    }

    /// <summary>
    /// Event 2: keeps the player's data, then enters the lobby, or waits for the table reply
    /// (event 7) when the player is still seated at a table.
    /// </summary>
    public void ProcessLoginResponse(LoginResponse res)
    {
        BemContext ctx = RallatorContext.GetInstance();
        CommonPreference pref = CommonPreference.GetInstance();
        if (mTmpLoginType == 3)
        {
            pref.SaveUsername(ctx.username);
            pref.SavePassword(ctx.password);
        }
        ctx.username = res.username;
        ctx.screenname = res.screenName;
        ctx.imageAvatarName = res.imgAvatar;
        ctx.balance = res.balance;
        ctx.vipLevel = res.god;
        ctx.gender = res.gender;
        ctx.userSessionId = res.session;
        if (mTmpLoginType == 2)
            pref.SaveUserIdQuick(res.username);
        else if (mTmpLoginType == 1)
            pref.SaveUserIdFb(res.username);
        if (mTmpLoginType != 3)
            pref.SaveUsername(res.username);
        pref.SaveScreenName(res.screenName);
        pref.SaveImageAvatarName(res.imgAvatar);
        ServerInfo sv = ServerManager.GetInstance().GetServerInfo();
        if (sv != null)
            pref.SaveLastConnectedServer(sv.mHost + ":" + sv.mPort);

        // Still seated at a table: the server follows with event 7, which the scene handles.
        if (res.tableId > 0)
            return;
        ctx.session.RequestKmMessage();
        ctx.session.RequestResumeInfo();
        ctx.session.GetLstBlind();
        ctx.session.getTygia();
        ctx.session.getIAP();
        ctx.session.GetBitInfo();
        Application.LoadLevel("SceneGames");
    }

    //-------------- Boxes and panels -------------

    protected GameObject AddPanel(string prefabName)
    {
        Object prefab = Resources.Load(prefabName, typeof(Object));
        return NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject)prefab);
    }

    public void ShowToastMessage(string msg)
    {
        ShowToastMessage(msg, TIME_TOAST);
    }

    public void ShowToastMessage(string msg, float seconds)
    {
        GameObject go = AddPanel("PanelToast");
        go.GetComponent<ToastBoxScript>().SetMessage(msg);
        Destroy(go, seconds);
    }

    public void ShowLoadingBox()
    {
        ShowLoadingBox(string.Empty);
    }

    public void ShowLoadingBox(string msg)
    {
        AddPanel("PanelLoadingBox").GetComponent<LoadingBoxScript>().SetMessage(msg);
    }

    /// <summary>
    /// A loading box that closes itself after the given seconds.
    /// </summary>
    public void ShowDelayLoadingBox(float seconds)
    {
        LoadingBoxScript box = AddPanel("PanelLoadingBox").GetComponent<LoadingBoxScript>();
        box.SetMessage(string.Empty);
        box.Show(seconds);
    }

    public void ClearAllLoadingBox()
    {
        foreach (LoadingBoxScript box in FindObjectsOfType<LoadingBoxScript>())
        {
            box.CloseLoadingBox();
        }
    }

    public void ShowMessageBox(string msg)
    {
        AddPanel("PanelMsgBox").GetComponent<MsgBoxScript>().SetMessage(msg);
    }

    public void ShowConfirmBox(int boxId, ConfirmBoxCallback callback, string msg)
    {
        AddPanel("PanelConfirmBox").GetComponent<ConfirmBoxScript>().SetBoxContent(boxId, callback, msg);
    }

    public void ShowConfirmBox(int boxId, ConfirmBoxCallback callback, string msg, string title)
    {
        AddPanel("PanelConfirmBox").GetComponent<ConfirmBoxScript>().SetBoxContent(boxId, callback, msg, title);
    }

    public void ShowGameHelpBox(string helpText)
    {
        AddPanel("PanelMsgHelpBox").GetComponent<MsgHelpBoxScript>().SetMessage(helpText);
    }

    public void ShowMessageHelpIAP()
    {
        AddPanel("HelpIAPTelco");
    }

    public void ShowSetting()
    {
        AddPanel("PanelSetting");
    }

    public void ShowPanelMarqueeText(string text)
    {
        AddPanel("PanelMarqueeText").GetComponent<PanelMarqueeText>().SetText(text);
    }

    public void AddTopMessage(string msg)
    {
        AddPanel("PanelTopMessage").GetComponent<MarqueeMessageScript>().SetText(msg);
    }

    //-------------- Chat history -------------

    public void AddListChat(string chat)
    {
        mListChat.Add(chat);
    }

    public List<string> GetListChat()
    {
        return mListChat;
    }
}
