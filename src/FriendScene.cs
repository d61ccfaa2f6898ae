/*
 * Runs the friends screen. On start it asks the session for messages and friends, and each reply
 * reaches OnDispatch as an event. Friend and message cells are appended to two scroll views, or
 * held in pending lists while another tab is open and drawn when that tab is chosen through
 * ButtonTabClick. Clicking a friend cell calls ShowPlayerInfo, which sets mCurrentFriendProto; the
 * send-message, delete, transfer and play-together buttons all act on that friend. Friend requests
 * open in a native Android form whose callbacks send accept and reject calls back to the session.
 * Play-together joins the friend's table directly, or first asks to check the friend's server and
 * switches when a COMMON_INT reply of 1 arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using rallator.proto;
using System.Linq;

public class FriendScene : BaseScene
{
    /// <summary>
    /// Tab ids, passed as the tag to ButtonTabClick and stored in mCurrentTab; LIST_USER and
    /// LIST_MESSAGE compare against them to decide whether to draw a batch now or hold it.
    /// </summary>
    private const int BUTTON_REQUEST = 0;
    private const int BUTTON_FRIEND = 1;
    private const int BUTTON_MESSAGE = 2;
    /// <summary>
    /// Starts at 0, which equals BUTTON_REQUEST, until Start calls ButtonTabClick(BUTTON_FRIEND).
    /// </summary>
    private int mCurrentTab;

    private GameObject goScreenName;
    private GameObject goOnlineStatus;
    private GameObject goGender;
    private GameObject goPlaying;
    private GameObject goBtnPlayTogether;

    private GameObject goTextureAvt;

    /// <summary>
    /// Friends whose cells have been drawn, in cell order; ShowMoreFriend uses its Count to place
    /// new cells below the ones already drawn, and LIST_ONLINE updates only these entries.
    /// </summary>
    private List<User> mLstFriend = new List<User>();
    private List<User> mLstFriendFake = new List<User>();
    /// <summary>
    /// Messages whose cells have been drawn; ShowMoreMessage uses its Count as the row offset, and
    /// ButtonDeleteAllMess sends one delete for each entry.
    /// </summary>
    private List<Message> mLstMessage = new List<Message>();
    private List<User> mLstFriendSearch = new List<User>();
    /// <summary>
    /// Collects every friend received in LIST_USER and is not cleared by a search;
    /// getLstFriendSearch filters from it.
    /// </summary>
    private List<User> mLstFriendConst = new List<User>();

    /// <summary>
    /// Row heights in panel units. Cells step down by these amounts, and the scroll callbacks use
    /// them to work out where each row lies.
    /// </summary>
    private const float H_CELL_FRIEND = 112;
    private const float H_CELL_MESSAGE = 130;
    /// <summary>
    /// Cell objects in drawing order. The scroll callbacks and the delete methods assume that the
    /// cell at index i sits i rows below the first.
    /// </summary>
    List<GameObject> mLstGoCellFriend = new List<GameObject>();
    List<GameObject> mLstGoCellMessage = new List<GameObject>();

    /// <summary>
    /// Set once the first friend has been shown in the info panel, so later batches do not replace
    /// the selection.
    /// </summary>
    private bool isLoadInfo = false;

    /// <summary>
    /// Batches that arrive while the other tab is open; ShowFriend and ShowMessage draw them and
    /// then empty the lists.
    /// </summary>
    private List<User> mLstFriendPending = new List<User>();
    private List<Message> mLstMessagePending = new List<Message>();

    /// <summary>
    /// The friend shown in the info panel. Most action buttons return without doing anything while
    /// it is null.
    /// </summary>
    private User mCurrentFriendProto;

    public GameObject noMessage;
    public GameObject btnDelAllMess;
    public GameObject mGoNotifyMessage;

    private AndroidJavaObject mSdkCyronex;

    /// <summary>
    /// Index into the server list, set by ButtonPlayTogether and read by the COMMON_INT handler
    /// when the server confirms the switch; -1 means none has been found.
    /// </summary>
    int indexOfServer = -1;
    /// <summary>
    /// Username and texture from the last ShowPlayerInfo call, so LIST_ONLINE can redraw that
    /// friend's panel with the same avatar.
    /// </summary>
    string currentUser = string.Empty;
    private Texture2D currentTextture;

    /// <summary>
    /// Tracks whether the action buttons are shown, so LIST_USER calls ShowUIPlayerInfo only once.
    /// </summary>
    bool isShowUIPlayerInfo = false;

    /// <summary>
    /// Fetches the plugin singleton through its static "instance" method on first use and caches it
    /// in mSdkCyronex; later calls return the cached object.
    /// </summary>
    public AndroidJavaObject getSdkCyronexInstance()
    {
        if (mSdkCyronex == null)
        {
            AndroidJavaClass cls = new AndroidJavaClass("com.sdkweme.SDKPluginManager");
            mSdkCyronex = cls.CallStatic<AndroidJavaObject>("instance");
        }
        return mSdkCyronex;
    }

    List<string> listRequestName;
    List<long> listRequestID;
    /// <summary>
    /// True from the request sent in Start until the REQUEST_FRIEND reply; while it is set,
    /// ShowRequest only shows a toast.
    /// </summary>
    bool isLoadingRequestFriend = false;

    public override void Start()
    {
        base.Start();
        // Hides the transfer button when "transferKoin" is in the disabled list; ShowUIPlayerInfo
        // checks the same list before showing it again.
        if (RallatorContext.GetInstance().lstDisableGame.Contains("transferKoin"))
        {
            GameObject go = transform.Find("AnchorCenter/PanelFriend/ButtonKoinTransfer").gameObject;
            go.SetActive(false);
        }
        GameObject goBtnRequest = transform.Find("AnchorCenter/ButtonRequest").gameObject;
        GameObject goBtnFriend = transform.Find("AnchorCenter/ButtonFriend").gameObject;
        GameObject goBtnMessage = transform.Find("AnchorCenter/ButtonMessage").gameObject;

        goBtnPlayTogether = GameObject.Find("BtnPlayTogether");
        goBtnPlayTogether.SetActive(false);
        // Each toggle gets its hover and normal sprite names and calls ButtonTabClick with its own
        // tab id as the tag.
        goBtnRequest.GetComponent<ButtonToggle>().SetSprite("btn_yeucau_hover", "btn_yeucau",
                ButtonTabClick, BUTTON_REQUEST);
        goBtnFriend.GetComponent<ButtonToggle>().SetSprite("btn_banbe_hover", "btn_banbe",
                                                          ButtonTabClick, BUTTON_FRIEND);
        goBtnMessage.GetComponent<ButtonToggle>().SetSprite("btn_tinnhan_hover", "btn_tinnhan",
                                                              ButtonTabClick, BUTTON_MESSAGE);

        //set panel friend
        goScreenName = transform.Find("AnchorCenter/PanelFriend/LabelScreenName").gameObject;
        goOnlineStatus = transform.Find("AnchorCenter/PanelFriend/LabelOnlineStt").gameObject;
        goGender = transform.Find("AnchorCenter/PanelFriend/SpriteGender").gameObject;
        goGender.SetActive(false);
        goPlaying = transform.Find("AnchorCenter/PanelFriend/LabelPlaying").gameObject;

        goTextureAvt = transform.Find("AnchorCenter/PanelFriend/TextureAvt").gameObject;

        //scrollview friend
        GameObject mGoFriendScroll = GameObject.Find("ScrollViewFriend");
        UIScrollView mFriendScroll = mGoFriendScroll.GetComponent<UIScrollView>();
        // Row visibility is recalculated on every scroll movement. Avatars load only once
        // scrolling stops, so images are fetched just for the rows that ended up visible.
        mFriendScroll.mUpdateScrollCallback = ScrollFriendUpdate;
        mFriendScroll.mScrollStopCallback = ScrollFriendStop;

        //scroll view message
        GameObject mGoMessageScroll = GameObject.Find("ScrollViewMessage");
        UIScrollView mMessageScroll = mGoMessageScroll.GetComponent<UIScrollView>();
        mMessageScroll.mUpdateScrollCallback = ScrollMsgUpdate;
        // The message list has no stop callback, because message cells load no images here.
        mMessageScroll.mScrollStopCallback = null;

        //notify number message
        if (mGoNotifyMessage != null)
        {
            // The badge shows the unread count held in the context. The count is then set to zero
            // because the user has now opened the screen.
            int numUnreadMsg = RallatorContext.GetInstance().numberUnreadMsg;
            if (numUnreadMsg > 0)
            {
                mGoNotifyMessage.transform.Find("Label").GetComponent<UILabel>().text = "" + numUnreadMsg;
            }
            else
            {
                mGoNotifyMessage.SetActive(false);
            }
            RallatorContext.GetInstance().numberUnreadMsg = 0;
        }

        // The info panel starts hidden; LIST_USER reveals it when the first non-empty friend batch
        // arrives.
        HideUIPlayerInfo();

        // The requests go out before the friend tab is selected. Their replies arrive later
        // through OnDispatch, so ButtonTabClick here only sets the tab state and draws any pending
        // data.
        ShowDelayLoadingBox(1.0f);
        RallatorContext.GetInstance().session.RequestListMessage();
        RallatorContext.GetInstance().session.RequestListFriend2(RallatorContext.GetInstance().username);
        ButtonTabClick(BUTTON_FRIEND);

        // The request list is fetched only when the context marks it as changed; otherwise
        // ShowRequest reuses the cached JSON.
        if (RallatorContext.GetInstance().listRequestHasChanged)
        {
            isLoadingRequestFriend = true;
            RallatorContext.GetInstance().session.getAllRequestFriend();
        }
    }

    /// <summary>
    /// Loads avatars for rows that are active and have not loaded one yet; hidden rows wait for a
    /// later stop. Runs when scrolling stops and, through DelayFirstLoadAvatar, after a batch is
    /// drawn.
    /// </summary>
    public void ScrollFriendStop()
    {
        foreach (GameObject goItem in mLstGoCellFriend)
        {
            if (goItem.activeSelf)
            {
                CellFriend cell = goItem.GetComponent<CellFriend>();
                if (cell.mIsLoadAvtImage == false)
                {
                    cell.LoadAvatarImage();
                }
            }
        }
    }

    /// <summary>
    /// Row i spans from curMax = i*112 to curMax+112, measured against the scroll offset y. A row
    /// is hidden when its lower edge is more than 100 above the top, or its upper edge is below the
    /// 640-high view. Example with y=500: row 3 has curMax 336, so min = 336+112-500 = -52 and max
    /// = -164, and it stays visible. Row 1 has min -276, so it is hidden. The first and last rows
    /// are never switched.
    /// </summary>
    public void ScrollFriendUpdate(float xScroll, float yScroll)
    {
        float heightView = 640;
        float hCell = H_CELL_FRIEND;
        float curMax = 0;
        int index = 0;
        float y = yScroll;
        foreach (GameObject goItem in mLstGoCellFriend)
        {
            if (index != 0 && index != mLstGoCellFriend.Count - 1)
            {
                float minViewItem = (curMax + hCell - y);
                float maxViewItem = (curMax - y);
                // >0 =  trong camera
                if ((minViewItem < -100) || (maxViewItem > heightView))
                {
                    goItem.SetActive(false);
                }
                else
                {
                    goItem.SetActive(true);
                }
            }
            curMax += hCell;
            index++;
        }
    }

    /// <summary>
    /// Uses the same windowing as ScrollFriendUpdate, with 130-unit rows. Example with y=0: row 4
    /// has curMax 520 and stays visible, while row 5 has max 650 &gt; 640 and is hidden.
    /// </summary>
    public void ScrollMsgUpdate(float xScroll, float yScroll)
    {
        float heightView = 640;
        float hCell = H_CELL_MESSAGE;
        float curMax = 0;
        int index = 0;
        float y = yScroll;
        foreach (GameObject goItem in mLstGoCellMessage)
        {
            if (index != 0 && index != mLstGoCellMessage.Count - 1)
            {
                float minViewItem = (curMax + hCell - y);
                float maxViewItem = (curMax - y);
                // <0  = Nam qua Main camera
                if ((minViewItem < -100) || (maxViewItem > heightView))
                {
                    goItem.SetActive(false);
                }
                else
                {
                    goItem.SetActive(true);
                }
            }
            curMax += hCell;
            index++;
        }
    }

    /// <summary>
    /// Looks up the toggles and panels on each call. The friend and message tabs swap sprites and
    /// panels and then draw any pending data. The request tab leaves tabs and panels as they are
    /// and only opens the request form. mCurrentTab is still set to the request tab, so while it is
    /// current, new friend and message batches are held as pending.
    /// </summary>
    public void ButtonTabClick(object tag)
    {
        GameObject mGoBtnRequest = transform.Find("AnchorCenter/ButtonRequest").gameObject;
        GameObject mGoBtnFriend = transform.Find("AnchorCenter/ButtonFriend").gameObject;
        GameObject mGoButtonMessage = transform.Find("AnchorCenter/ButtonMessage").gameObject;

        ButtonToggle tgRequest = mGoBtnRequest.GetComponent<ButtonToggle>();
        ButtonToggle tgFriend = mGoBtnFriend.GetComponent<ButtonToggle>();
        ButtonToggle tgMessage = mGoButtonMessage.GetComponent<ButtonToggle>();

        GameObject mGoPanelFriend = transform.Find("AnchorCenter/PanelFriend").gameObject;
        GameObject mGoPanelMessage = transform.Find("AnchorCenter/PanelMessage").gameObject;

        // The tag must be a boxed int, because unboxing any other type throws.
        int tabId = (int)tag;
        if (tabId == BUTTON_FRIEND)
        {
            tgFriend.SetOn();
            tgRequest.SetOff();
            tgMessage.SetOff();
            mGoPanelFriend.SetActive(true);
            mGoPanelMessage.SetActive(false);
            //Load du lieu cho show
            ShowFriend();
        }
        else if (tabId == BUTTON_MESSAGE)
        {
            tgFriend.SetOff();
            tgRequest.SetOff();
            tgMessage.SetOn();
            mGoPanelFriend.SetActive(false);
            mGoPanelMessage.SetActive(true);
            //Load du lieu cho show
            ShowMessage();
        }
        else if (tabId == BUTTON_REQUEST)
        {
            ShowRequest();
        }
        mCurrentTab = tabId;
    }

    /// <summary>
    /// Relies on the JSON cached in the context. An empty string means nothing is cached and
    /// nothing is shown. "[]" gives the no-requests toast. Any other value goes to the plugin form,
    /// together with the current Android activity and a callback proxy.
    /// </summary>
    private void ShowRequest()
    {
        if (isLoadingRequestFriend)
        {
            ShowToastMessage("Đang lấy dữ liệu...");
        }
        else
        {
            if (RallatorContext.GetInstance().requestFriendJson != string.Empty)
            {
                if (RallatorContext.GetInstance().requestFriendJson == "[]")
                {
                    ShowToastMessage("Bạn đang không có yêu cầu kết bạn nào");
                }
                else
                {
                    AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = player.GetStatic<AndroidJavaObject>("currentActivity");

                    getSdkCyronexInstance().Call("showFriendRequestForm", jo, RallatorContext.GetInstance().requestFriendJson, new AndroidPluginCallback());
                }//else
            }//if
        }
    }

    /// <summary>
    /// Proxy for a Java interface. Java calls these methods by name, so renaming one breaks the
    /// link. Each callback marks the request list as changed, so the next Start fetches it again,
    /// and then forwards the action to the session.
    /// </summary>
    private class AndroidPluginCallback : AndroidJavaProxy
    {
        public AndroidPluginCallback() : base("com.sdkweme.friend_request.IActionRequestFriend") { }

        public void onAcceptOne(string screen_name, long user_id)
        {
            RallatorContext.GetInstance().listRequestHasChanged = true;
            RallatorContext.GetInstance().session.acceptOneFriendRequest(user_id);
        }

        public void onRejectOne(string screen_name, long user_id)
        {
            RallatorContext.GetInstance().listRequestHasChanged = true;
            RallatorContext.GetInstance().session.rejectOneFriendRequest(user_id);
        }

        public void onAcceptAll()
        {
            RallatorContext.GetInstance().listRequestHasChanged = true;
            RallatorContext.GetInstance().session.acceptAllFriendRequest();
        }

        public void onRejectALl()
        {
            RallatorContext.GetInstance().listRequestHasChanged = true;
            RallatorContext.GetInstance().session.rejectAllFriendRequest();
        }
    }

    /// <summary>
    /// Draws friends held while another tab was open. If none are pending, the cells already drawn
    /// stay unchanged.
    /// </summary>
    private void ShowFriend()
    {
        //Hien thi danh sach friend
        if (mLstFriendPending.Count == 0)
            return;
        ShowMoreFriend(mLstFriendPending, false);
        mLstFriendPending.Clear();
    }

    private void ShowMessage()
    {
        // The empty-state label shows only when no message cell exists and nothing is pending, and
        // the delete-all button is hidden in that case. Otherwise the pending messages are drawn
        // and the pending list is emptied.
        if (mLstGoCellMessage.Count == 0 && mLstMessagePending.Count == 0)
        {
            noMessage.SetActive(true);
            btnDelAllMess.SetActive(false);
            return;
        }
        else
        {
            noMessage.SetActive(false);
        }

        Debug.Log("---- Show more msg: " + mLstMessagePending.Count);
        ShowMoreMessage(mLstMessagePending);
        mLstMessagePending.Clear();
    }


    protected override void OnKeyBack()
    {
        ButtonBackClick();
    }

    public void ButtonBackClick()
    {
        UnityEngine.Application.LoadLevel("SceneGames");
    }

    #region implemented abstract members of BaseScene
    /// <summary>
    /// The base class handles each event first; this switch then handles the events specific to
    /// this screen.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            // Reply to getAllRequestFriend. It clears the loading flag and the changed flag,
            // caches the first string of the reply as the request JSON, and then makes the same
            // toast-or-form choice as ShowRequest. The reply must hold at least one string, or the
            // index throws.
            case KEventID.REQUEST_FRIEND:
            {
                    ClearAllLoadingBox();
                    isLoadingRequestFriend = false;
                    RallatorContext.GetInstance().listRequestHasChanged = false;
                    CommonVectorValue listStringValue = (CommonVectorValue)kEvent.dataObject;
                    listRequestName = listStringValue.lstStringValue;
                    listRequestID = listStringValue.lstIntValue;
                    RallatorContext.GetInstance().requestFriendJson = listStringValue.lstStringValue[0];

                    if (RallatorContext.GetInstance().requestFriendJson == "[]")
                    {
                        ShowToastMessage("Bạn đang không có yêu cầu kết bạn nào!!");
                    }
                    else
                    {
                        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        AndroidJavaObject jo = player.GetStatic<AndroidJavaObject>("currentActivity");
                        getSdkCyronexInstance().Call("showFriendRequestForm", jo, RallatorContext.GetInstance().requestFriendJson, new AndroidPluginCallback());
                    }
                }
                break;
			// The server confirms the delete asked for by ButtonDeleteFriendClick; the friend is
			// removed from the local lists only here.
			case KEventID.DELETE_FRIEND:
			{
				DeleteFriend();
			}
			break;
            case KEventID.JOIN_TABLE_WITH_PASS:
            {
                // Joins the current friend's table, passing level > 0 as the password flag, so a
                // positive level opens the password prompt.
                JoinTable(mCurrentFriendProto.tableId, mCurrentFriendProto.roomId, mCurrentFriendProto.level>0);
            }
            break;
            // Reply to the checkServerInfor call from ButtonPlayTogether. A value of 1 selects the
            // stored server index and drops the socket, and OnConnectSuccess logs in again once a
            // connection is made.
            case KEventID.COMMON_INT:
            {
                long intValue = 0;
                CommonInt commonInt = (CommonInt)kEvent.dataObject;
                intValue = commonInt.value;
                if (intValue == 1)
                {
                    //switch to another server
                    ServerManager.GetInstance().SelectServer(indexOfServer);
                    RallatorContext.GetInstance().session.DisconnectSocket();
                }
            }
            break;
            case KEventID.LIST_USER:
            {
                Debug.LogError("nhận lst frend");
                // The first non-empty batch shows the action buttons. A batch drawn now also
                // starts a delayed avatar load so its visible rows get images.
                ListUserResponse response = (ListUserResponse)kEvent.dataObject;
                if(response.lstUser.Count > 0)
                {
                    if(!isShowUIPlayerInfo)
                    {
                        ShowUIPlayerInfo();
                    }
                }

                // mLstFriendConst keeps every friend received, so a search with an empty query
                // can restore the full list after mLstFriend has been cleared. Friends that arrive
                // while another tab is open are held in mLstFriendPending and drawn when the
                // friend tab opens.
                mLstFriendConst.AddRange(response.lstUser);
                if (mCurrentTab == BUTTON_FRIEND)
                {
                    ShowMoreFriend(response.lstUser, false);
                    StartCoroutine(DelayFirstLoadAvatar());
                }
                else
                {
                    mLstFriendPending.AddRange(response.lstUser);
                }
            }
            break;
            case KEventID.LIST_MESSAGE:
            {
                // Messages follow the same rule as friends: drawn now on the message tab,
                // otherwise held until that tab opens.
                ListMessageResponse response = (ListMessageResponse)kEvent.dataObject;
                Debug.Log("------ Num message : " + response.lstMessage.Count);
                Debug.LogError("Data message  : " +response.ToString());
                if (mCurrentTab == BUTTON_MESSAGE)
                {
                    ShowMoreMessage(response.lstMessage);
                }
                else
                {
                    mLstMessagePending.AddRange(response.lstMessage);
                }
            }//case
            break;
            //Cap nhat thong tin friend
            case KEventID.LIST_ONLINE:
            {
                // Each string is "name" or "name|game". lstIntValue holds four numbers per string,
                // in this order: chips, table id, room id and level. String number count therefore
                // reads indices count*4 to count*4+3; for example the third string reads indices 8
                // to 11.
                CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
                List<string> lstUsername = cvv.lstStringValue;
                List<long> lstInfo = cvv.lstIntValue;
                int count = 0;
                for (int i = 0; i < lstUsername.Count; i++)
                {
                    string userNameItem = lstUsername[i];

                    string[] tmp = userNameItem.Split('|');
                    string uName = tmp[0];
                    string gameName = string.Empty;
                    if (tmp.Length > 1)
                    {
                        gameName = tmp[1];
                    }

                    // Every drawn friend with a matching username is updated in place. If it is
                    // the friend on show, the panel is redrawn with the cached texture. Friends
                    // still pending are not touched.
                    for (int j = 0; j < mLstFriend.Count; j++)
                    {
                        if (mLstFriend[j].username.Equals(uName))
                        {
                            long bchips = lstInfo[count * 4];
                            long bTableId = lstInfo[count * 4 + 1];
                            long broomId = lstInfo[count * 4 + 2];
                            long blevel = lstInfo[count * 4 + 3];
                            mLstFriend[j].gameName = gameName;
                            mLstFriend[j].roomId = (int)broomId;
                            mLstFriend[j].tableId = (int)bTableId;
                            mLstFriend[j].balance = bchips;
                            mLstFriend[j].level = (int)blevel;

                            if (uName.Equals(currentUser))
                            {
                                ShowPlayerInfo(mLstFriend[j], currentTextture);
                            }
                        }
                    }
                    count++;
                }//for
            }//case
            break;

            case KEventID.COMMON_STRING: {
                // Shows text sent by the server as a toast.
                CommonString msgServer = (CommonString)kEvent.dataObject;
                ShowToastMessage(msgServer.value);
                }
                break;
            case KEventID.JOIN_TABLE_RESPONSE: {
                    // Hands the join result to the table scene for the current game code;
                    // ButtonPlayTogether sets that code before joining.
                    JoinTableResponse response = (JoinTableResponse)kEvent.dataObject;
                    if (RallatorContext.GetInstance().currentGameCode.Equals("poker"))
                    {
                        TablesPokerScene.DoJoinTable(response, false);
                    }
                    else
                    {
                        TablesScene.DoJoinTable(response, false);
                    }
                }
                break;
            case BemConstants.EVENT_INVITE_RECEIVED:
                // Invitations are passed to ShowInvitation with their vector payload.
                ShowInvitation((CommonVectorValue)kEvent.dataObject);
                break;
        }//switch
    }//onDispatch

    public void ShowPanelInputPwd()
    {


        // Opens the password prompt under UI Root and wires its result to TablePasswordInput. Does
        // nothing when the root is not found.
        GameObject mUi_root = GameObject.Find("UI Root");
        if (mUi_root == null)
            return;
        Object prefabPassword = Resources.Load("PanelPassword", typeof(UnityEngine.Object));
        GameObject mPanelPassword = NGUITools.AddChild(mUi_root, (GameObject)prefabPassword);
        PanelPassword scriptPanelPwd = mPanelPassword.GetComponent<PanelPassword>();
        scriptPanelPwd.mPasswordInputDone = TablePasswordInput;
        //Đặt tiêu đề
        scriptPanelPwd.SetTitle("Nhập mật khẩu");
    }
    protected void TablePasswordInput(string pwd)
    {
        Debug.Log("---pwd =" + pwd);
        ShowDelayLoadingBox(1f);
        // Joins the current friend's table with the typed password. The session call takes the
        // room id first, then the table id.
        RallatorContext.GetInstance().session.JoinTable(mCurrentFriendProto.roomId, mCurrentFriendProto.tableId, pwd);
    }
    private void showListRequest(List<string> listScreenName,List<long> listId)
    {
    }
    #endregion
    private void ShowMoreFriend(List<User> lstFriend, bool isSearch)
    {
        // Appends cells for lstFriend below those already drawn. The first row sits at y =
        // viewHeight/2 - 56 - 44, and each later row is 112 lower, shifted by the number of drawn
        // friends. Example: view height 500 with 3 friends drawn gives startY 150 and posY 150 -
        // 336 = -186. Null users get no cell but are still appended to mLstFriend.
        if (lstFriend != null)
        {
            GameObject mGoFriendScroll = GameObject.Find("ScrollViewFriend");
            UIPanel mGoFriendPanel = mGoFriendScroll.GetComponent<UIPanel>();
            float viewHeight = mGoFriendPanel.GetViewSize().y;
            float viewWidth = mGoFriendPanel.GetViewSize().x;
            // For a search, the panel is moved back to its top position (y -44, clip offset 0) so
            // the results start at the first row.
            if (isSearch)
            {
                Vector3 panelPos = mGoFriendPanel.transform.localPosition;
                panelPos.y = -44;
                mGoFriendPanel.transform.localPosition = panelPos;
                Vector2 clipOffset = mGoFriendPanel.clipOffset;
                clipOffset.y = 0;
                mGoFriendPanel.clipOffset = clipOffset;
            }
            float offSetHeight = -44;

            float startY = (viewHeight / 2) - 56 + offSetHeight;
            float posY = (startY) - (mLstFriend.Count * H_CELL_FRIEND) ;
            float posX = 240;
            //Mac dinh
            Object prefabItem = Resources.Load("CellFriend1", typeof(UnityEngine.Object));
            foreach (User u in lstFriend)
            {
                if (u != null)
                {
                    GameObject curGO = null;
                    curGO = NGUITools.AddChild(mGoFriendScroll, (GameObject)prefabItem);
                    CellFriend cell = curGO.GetComponent<CellFriend>();
                    cell.SetUserGameInfo(u);
                    cell.SetPosition(new Vector2(posX, posY));
                    //Dua can event
                    ButtonBaseScript btnBase = curGO.GetComponent<ButtonBaseScript>();
                    btnBase.callback = new ButtonBaseCallback(TableCellFriendClick);
                    //Dich vi tri
                    posY -= H_CELL_FRIEND;
                    //Add list
                    mLstGoCellFriend.Add(curGO);
                }
            }
            //Tao danh sach chua toan bo friend da hien thi
            mLstFriend.AddRange(lstFriend);

            //Hien thi info cua cai dau tien
            if (!isLoadInfo && mLstFriend.Count > 0)
            {
                // Only the first friend ever drawn is selected automatically. isLoadInfo stays
                // true afterwards, so later batches and searches keep the current selection.
                isLoadInfo = true;
                ShowPlayerInfo(mLstFriend[0], null);
            }
        }
    }

    IEnumerator DelayFirstLoadAvatar()
    {
        // Waits half a second so the new cells are placed and active before their avatars load.
        yield return new WaitForSeconds(0.5f);
        ScrollFriendStop();
    }

    private void ShowMoreMessage(List<Message> lstMessage)
    {
        // Uses the same layout as ShowMoreFriend with 130-unit rows, starting at viewHeight/2 - 65
        // - 44 with x fixed at 0. It does not check the list or its items for null.
        GameObject mGoMessageScroll = GameObject.Find("ScrollViewMessage");
        UIPanel sizeMsgScroll = mGoMessageScroll.GetComponent<UIPanel>();
        float viewHeight = sizeMsgScroll.GetViewSize().y;
        float offsetHeight = -44;
        float startY = (viewHeight / 2) - 65 + offsetHeight;
        float posY = (startY) - (mLstMessage.Count * H_CELL_MESSAGE);
        float posX = 0;
        Object prefabItem = Resources.Load("CellMessage", typeof(UnityEngine.Object));

        Debug.LogError("So luong mess la : "+lstMessage.Count);
        foreach (Message m in lstMessage)
        {
            GameObject curGO = null;
            curGO = NGUITools.AddChild(mGoMessageScroll, (GameObject)prefabItem);
            CellMessage cell = curGO.GetComponent<CellMessage>();
            cell.SetMessage(m);
            cell.SetPosition(new Vector2(posX, posY));
            //Dua can event
            ButtonBaseScript btnBase = curGO.GetComponent<ButtonBaseScript>();
            btnBase.callback = new ButtonBaseCallback(TableCellMessageClick);
            //Dich vi tri
            posY -= H_CELL_MESSAGE;
            //Add list
            mLstGoCellMessage.Add(curGO);
        }
        //Tao danh sach chua toan bo message da hien thi
        mLstMessage.AddRange(lstMessage);
    }

    public void TableCellFriendClick(GameObject go)
    {
        Debug.Log("------- Click on friend");
        // Shows the clicked friend with the avatar already loaded in the cell, which can still be
        // null.
        CellFriend cell = go.GetComponent<CellFriend>();
        User fInfo = cell.protoUser;
        Texture2D textureAvt = cell.textureAvt;
        ShowPlayerInfo(fInfo, textureAvt);
    }

    Message mCurrentMsg;
    public void TableCellMessageClick(GameObject go)
    {
        Debug.Log("------- Click on message");
        CellMessage cell = go.GetComponent<CellMessage>();
        Message mInfo = cell.protoMsg;
        mCurrentMsg = mInfo;
        //Hien thi form ra
        GameObject mUi_root = GameObject.Find("UI Root");
        if (mUi_root == null)
            return;

        Object prefabReadMessage = Resources.Load("PanelReadMessage", typeof(UnityEngine.Object));
        GameObject mPanelDeleteMsg = NGUITools.AddChild(mUi_root, (GameObject)prefabReadMessage);
        PanelReadMessage scriptRMsgPanel = mPanelDeleteMsg.GetComponent<PanelReadMessage>();
        EventDelegate deleteMessageEvent = new EventDelegate(DeleteCurrentMessage);
        scriptRMsgPanel.SetInfo(mInfo, deleteMessageEvent);
        RallatorContext.GetInstance().session.readMessage(mInfo.id);
    }

    public void DeleteCurrentMessage()
    {
        // Sends the delete, then walks the cells in order. Every cell after the matching id moves
        // up one row to close the gap, and the matching cell is destroyed and removed. mLstMessage
        // is not changed here, so the next ShowMoreMessage offset still counts the deleted
        // message.
        if (mCurrentMsg != null)
        {
            RallatorContext.GetInstance().session.DeleteMessage(mCurrentMsg.id);
            GameObject goNeedRemove = null;
            bool isSet = false;
            foreach (GameObject goItem in mLstGoCellMessage)
            {
                CellMessage cellItem = goItem.GetComponent<CellMessage>();
                if (isSet)
                {
                    //Dich vi tri sau 1 cell
                    Vector3 curPoz = goItem.transform.localPosition;
                    curPoz.y += H_CELL_MESSAGE;
                    cellItem.SetPosition(curPoz);
                }
                else
                {
                    Message protoM = cellItem.protoMsg;
                    if (mCurrentMsg.id == protoM.id)
                    {
                        isSet = true;
                        goNeedRemove = goItem;
                    }
                }
            }
            //Remove goItem khoi danh sach
            if (goNeedRemove != null)
            {
                UnityEngine.Object.Destroy(goNeedRemove);
                mLstGoCellMessage.Remove(goNeedRemove);
            }
        }//if(mCurrentMsg != null)
    }


    public void SearchFriendToId()
    {
        // Returns without a change if the input field is not found. Otherwise it destroys all
        // friend cells and empties mLstFriend, so the filtered results are laid out again from row
        // 0.
        GameObject num = GameObject.Find("UI Root/AnchorCenter/PanelFriend/PanelSearchId/TextChat");
        if (num == null)
        {
            return;
        }

        UIInput txt = num.GetComponent<UIInput>();
        string info = txt.value.Trim();
        GameObject delGO = null;
        foreach (GameObject goItem in mLstGoCellFriend)
        {
            if (goItem != null)
            {
                delGO = goItem;
                UnityEngine.Object.Destroy(delGO);
            }
        }
        mLstGoCellFriend.Clear();
        mLstFriendSearch = getLstFriendSearch(info);
        mLstFriend.Clear();
        ShowMoreFriend(mLstFriendSearch, true);
        StartCoroutine(DelayFirstLoadAvatar());
    }
    /// <summary>
    /// An empty query returns a copy of every friend ever received. Otherwise the match ignores
    /// case and finds the text anywhere in the username; for example "ab" matches "xAbc". If
    /// mLstFriend is null, the result is empty.
    /// </summary>
    public List<User> getLstFriendSearch(string Id)
    {
        List<User> lstMsgFriend = new List<User>();
        if (mLstFriend != null)
        {
            if(Id.Equals(string.Empty) && mLstFriendConst != null)
            {
                lstMsgFriend.AddRange(mLstFriendConst);
                return lstMsgFriend;
            }
            string lowerId = Id.ToLower();
            for (int i = 0; i < mLstFriendConst.Count; i++)
            {
                if (mLstFriendConst[i].username.ToLower().Contains(lowerId))
                {
                    lstMsgFriend.Add(mLstFriendConst[i]);
                }
            }
        }
        return lstMsgFriend;
    }

	public void DeleteFriend()
	{
		// Only acts when a friend is selected. Later cells move up 112 to close the gap and the
		// friend's cell is destroyed. The friend is then filtered out of the drawn, full and
		// pending lists, where a user's username or screen name equal to its username counts as a
		// match. mCurrentFriendProto keeps pointing at the removed friend.
		if(mCurrentFriendProto != null)
		{
			string curUsername = mCurrentFriendProto.username;
			GameObject delGameObject = null;
			bool isSet = false;
			foreach(GameObject goItem in mLstGoCellFriend)
			{
				CellFriend cellItem = goItem.GetComponent<CellFriend>();
				if (isSet)
				{
					//Dich vi tri sau 1 cell
					Vector3 curPoz = goItem.transform.localPosition;
					curPoz.y += H_CELL_FRIEND;
					cellItem.SetPosition(curPoz);
				}
				else
				{
					User u = cellItem.protoUser;
					if (curUsername == u.username)
					{
						isSet = true;
						delGameObject = goItem;
					}
				}
			}
			//Remove goItem khoi danh sach
			if (delGameObject != null)
			{
				UnityEngine.Object.Destroy(delGameObject);
				mLstGoCellFriend.Remove(delGameObject);
			}

			//remove from list
            List<User> objTempList = new List<User>();
            foreach (User obj in mLstFriend)
            {
                if (!obj.username.Equals(curUsername) && !obj.screenName.Equals(curUsername))
                {
                    objTempList.Add(obj);
                }
            }

            mLstFriend.Clear();
            mLstFriend.AddRange(objTempList);

            List<User> objTempListConst = new List<User>();
            foreach (User obj in mLstFriendConst)
            {
                if (!obj.username.Equals(curUsername) && !obj.screenName.Equals(curUsername))
                {
                    objTempListConst.Add(obj);
                }
            }

            mLstFriendConst.Clear();
            mLstFriendConst.AddRange(objTempListConst);

            List<User> objTempListPending = new List<User>();
            foreach (User obj in mLstFriendPending)
            {
                if (!obj.username.Equals(curUsername) && !obj.screenName.Equals(curUsername))
                {
                    objTempListPending.Add(obj);
                }
            }

            mLstFriendPending.Clear();
            mLstFriendPending.AddRange(objTempListPending);

			
		}//if (mCurrentFriendProto != null)
	}//DeleteFriend().

    public void ButtonDeleteAllMess()
    {
        // Destroys every message cell and sends a server delete for each message in mLstMessage,
        // then clears that list. Messages still in mLstMessagePending are not deleted.
        if (mLstMessage == null)
        {
            return;
        }
        foreach (GameObject goItem in mLstGoCellMessage)
        {
            if (goItem != null)
            {
                UnityEngine.Object.Destroy(goItem);
            }
        }
        mLstGoCellMessage.Clear();
        foreach (Message m in mLstMessage)
        {
            if (m != null)
            {
                // A delete request goes out for each message loaded into this screen. Cell objects
                // are destroyed and mLstGoCellMessage is cleared.
                RallatorContext.GetInstance().session.DeleteMessage(m.id);
            }
        }

        mLstMessage.Clear();
    }

    public void ButtonAddFriendClick()
    {
        // Opens the add-friend form only when a friend is selected, although the form is not given
        // that friend.
        if (mCurrentFriendProto == null)
            return;

        GameObject mUi_root = GameObject.Find("UI Root");
        if (mUi_root == null)
            return;

        Object prefabAddFriendForm = Resources.Load("PanelAddFriendId", typeof(UnityEngine.Object));
        GameObject mPanelAddFriend = NGUITools.AddChild(mUi_root, (GameObject)prefabAddFriendForm);
        PanelAddFriendId scriptAFriend = mPanelAddFriend.GetComponent<PanelAddFriendId>();
    }

    public void ButtonDeleteFriendClick()
    {
        // Only asks the server; the friend is removed from the local lists when the DELETE_FRIEND
        // event arrives.
        if (mCurrentFriendProto != null)
        {
            string screenNameToDel = mCurrentFriendProto.username;
            RallatorContext.GetInstance().session.DeleteFriend(screenNameToDel);
        }//if
    }

    public void ButtonKoinTransferClick()
    {
        // Hands the friend's username and a previous-scene code of 2 to the transfer scene through
        // static fields, then loads that scene.
        if (mCurrentFriendProto != null)
        {
            string screenNameToDel = mCurrentFriendProto.username;
            TransferKoinScene.mUsernameTransfer = screenNameToDel;
            TransferKoinScene.mPrevScene = 2;
            UnityEngine.Application.LoadLevel("SceneKoinTransfer");
        }//if
    }

    public void ButtonSendMsgClick()
    {
        if (mCurrentFriendProto == null)
            return;

        GameObject mUi_root = GameObject.Find("UI Root");
        if (mUi_root == null)
            return;

        Object prefabSendMsgForm = Resources.Load("PanelSendMessage", typeof(UnityEngine.Object));
        GameObject mPanelSendMsg = NGUITools.AddChild(mUi_root, (GameObject)prefabSendMsgForm);

        PanelSendMessage scriptSendMsg = mPanelSendMsg.GetComponent<PanelSendMessage>();
        scriptSendMsg.SetInfo("Nhắn tin:" + mCurrentFriendProto.username, mCurrentFriendProto.username);
    }

    public void ButtonPlayTogether()
    {
        // The friend's online field is compared with the server id; ShowPlayerInfo treats 0 as
        // offline. If the ids match, the table is joined directly. Otherwise the loop looks for a
        // server with that id, keeps the index, host and port of the last match, and sends
        // checkServerInfor; the COMMON_INT reply completes the switch.
        Debug.Log("current user = " + mCurrentFriendProto.username + "|" + mCurrentFriendProto.online);

        int curServerId = ServerManager.GetInstance().GetServerInfo().mServerId;
        Debug.Log("current server id =" + curServerId);
        if (curServerId == mCurrentFriendProto.online)
        {
            RallatorContext.GetInstance().currentGameCode = mCurrentFriendProto.gameName;
            JoinTable(mCurrentFriendProto.tableId, mCurrentFriendProto.roomId, mCurrentFriendProto.level > 0);
        }
        else
        {
            RallatorContext.GetInstance().currentGameCode = mCurrentFriendProto.gameName;
            List<ServerInfo> mLstServerInfo = ServerManager.GetInstance().GetListServerInfo();
            if (mLstServerInfo == null || mLstServerInfo.Count == 0)
            {
                return;
            }
            string host = string.Empty;
            string port = string.Empty;
            for (int i = 0; i < mLstServerInfo.Count; i++)
            {
                if (mLstServerInfo[i].mServerId == mCurrentFriendProto.online)
                {
                    indexOfServer = i;
                    host = mLstServerInfo[i].mHost;
                    port = mLstServerInfo[i].mPort.ToString();
                }
            }
            if (indexOfServer != -1)
            {
                RallatorContext.GetInstance().session.checkServerInfor(host, port);
            }
        }
    }

    protected void JoinTable(int tblId, int roomId, bool hasPwd)
    {
        // With a password flag it opens the prompt, and TablePasswordInput joins later. Without
        // one it joins at once; the session call takes the room id first.
        if (hasPwd)
        {
            ShowPanelInputPwd();
        }
        else
        {
            RallatorContext.GetInstance().session.JoinTable(roomId, tblId);
        }
    }

    public override void OnConnectSuccess()
    {
        Debug.Log("OnConnectSuccess");
        ShowLoadingBox();
        // Logs in again after a reconnect, for example after a server switch. Type 2 uses quick
        // login with the device id, type 3 uses the stored username and password, and any other
        // type only shows the loading box.
        if (RallatorContext.GetInstance().mLastLoginType == 2)
        {
            string androidId = RallatorContext.GetInstance().deviceId;
            //LoginQuick
            RallatorContext.GetInstance().session.LoginQuick(androidId);
        }
        else if (RallatorContext.GetInstance().mLastLoginType == 3)
        {
            string userName = CommonPreference.GetInstance().GetUsername();
            string password = CommonPreference.GetInstance().GetPassword();
            //LoginNormal
            RallatorContext.GetInstance().session.LoginNormal(userName, password);
        }
    }

    private void HideUIPlayerInfo()
    {
        // Clears the flag and hides the gender, playing label and the three action buttons, so
        // LIST_USER can show them again later.
        isShowUIPlayerInfo = false;
        goGender.SetActive(false);
        goPlaying.SetActive(false);
        GameObject btnSendMessage = transform.Find("AnchorCenter/PanelFriend/ButtonSendMessage").gameObject;
        GameObject btnDeleteFriend = transform.Find("AnchorCenter/PanelFriend/ButtonDeleteFriend").gameObject;
        GameObject goButtonKoinTransfer = transform.Find("AnchorCenter/PanelFriend/ButtonKoinTransfer").gameObject;
        btnSendMessage.SetActive(false);
        btnDeleteFriend.SetActive(false);
        goButtonKoinTransfer.SetActive(false);

    }
    private void ShowUIPlayerInfo()
    {
        // Shows an empty playing label and the send and delete buttons; the transfer button
        // appears only when its feature is not disabled.
        isShowUIPlayerInfo = true;
        goPlaying.SetActive(true);
        goPlaying.GetComponent<UILabel>().text = string.Empty;
        GameObject btnSendMessage = transform.Find("AnchorCenter/PanelFriend/ButtonSendMessage").gameObject;
        GameObject btnDeleteFriend = transform.Find("AnchorCenter/PanelFriend/ButtonDeleteFriend").gameObject;
        GameObject goButtonKoinTransfer = transform.Find("AnchorCenter/PanelFriend/ButtonKoinTransfer").gameObject;
        btnSendMessage.SetActive(true);
        btnDeleteFriend.SetActive(true);

        if(!RallatorContext.GetInstance().lstDisableGame.Contains("transferKoin"))
        {
            goButtonKoinTransfer.SetActive(true);
        }

    }

    private void ShowPlayerInfo(User userProto, Texture2D textureAvt)
    {
        // Ignores null. Stores the user as current, both for the action buttons and for the
        // LIST_ONLINE refresh. The screen name is preferred over the username, online 0 shows
        // offline, and gender 1 picks the boy sprite, with any other value picking the girl
        // sprite. The avatar is cropped through CalculateTexture, or cleared when no texture is
        // given.
        if (userProto == null)
            return;

        currentUser = userProto.username;
        currentTextture = textureAvt;

        mCurrentFriendProto = userProto;

        string username = userProto.username;
        if (userProto.screenName != null && userProto.screenName != string.Empty)
        {
            username = userProto.screenName;
        }
        goScreenName.GetComponent<UILabel>().text = username;
        goOnlineStatus.GetComponent<UILabel>().text = userProto.online == 0 ? "Offline" : "Online";
        goGender.SetActive(true);
        goGender.GetComponent<UISprite>().spriteName = userProto.gender == 1 ? "tag_boy" : "tag_girl";
        if (textureAvt != null)
        {
            goTextureAvt.GetComponent<UITexture>().mainTexture = RallatorUtil.CalculateTexture(200, 200, 100, 100, 100, textureAvt);
        }
        else
        {
            goTextureAvt.GetComponent<UITexture>().mainTexture = null;
        }
        string playingStr = string.Empty;
        string gameCode = userProto.gameName;
        Debug.Log(userProto.gameName + " Playing = " + gameCode);
        // Only these game codes show the playing label and the play-together button. Any other
        // code, including an empty one, clears the label and hides the button. gameName must not
        // be null here, because Equals is called on it.
        if (gameCode.Equals("sam") || gameCode.Equals("solosam")
            || gameCode.Equals("tienlenmb") || gameCode.Equals("tienlenmn") || gameCode.Equals("tienlenmndc") || gameCode.Equals("solotienlenmndc") || gameCode.Equals("tienlenmnnhatantat")
            || gameCode.Equals("solotienlenmn")
            || gameCode.Equals("bacay") || gameCode.Equals("bacaychuong")
            || gameCode.Equals("lieng") || gameCode.Equals("lieng9p") || gameCode.Equals("sololieng")
            || gameCode.Equals("bing") || gameCode.Equals("phom") || gameCode.Equals("solophom")
            || gameCode.Equals("poker"))
        {
            if (gameCode != null && !gameCode.Equals(string.Empty))
            {
                playingStr = "Đang chơi " + RallatorUtil.GetShortGameTitleFromCode(gameCode);
                if (goBtnPlayTogether != null)
                    goBtnPlayTogether.SetActive(true);
            }
            else
            {
                if (goBtnPlayTogether != null)
                    goBtnPlayTogether.SetActive(false);
            }
            goPlaying.GetComponent<UILabel>().text = playingStr;
        }
        else
        {
            goBtnPlayTogether.SetActive(false);
            goPlaying.GetComponent<UILabel>().text = string.Empty;
        }
    }
}
