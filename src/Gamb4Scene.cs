using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

/// <summary>
/// Base of the 4-seat card tables. Seats are drawn at 0, 3, 6 and 9 o'clock and the local player
/// always sits at 6. The server numbers its seats the same way (0, 3, 6, 9); the mapping turns the
/// table so that the local player's seat lands on 6. It lays out the avatars and the action
/// buttons, handles the events every table shares (ready, chat, invite list, help, host settings)
/// and offers the seat helpers the games use.
/// </summary>
public abstract class Gamb4Scene : GambCommon
{
    public const int MY_DECK_POS = BemConstants.GAME_POS_6H;
    public const int GAME_DECK_POS = BemConstants.GAME_POS_12H;
    public const int LEFT_DECK_POS = BemConstants.GAME_POS_9H;
    public const int RIGHT_DECK_POS = BemConstants.GAME_POS_3H;

    private const int DEPTH_ACTION_PANEL = 20;
    private const int BOX_CONFIRM_QUIT = 1;

    private static readonly int[] CLIENT_POS = new int[] { GAME_DECK_POS, RIGHT_DECK_POS, MY_DECK_POS, LEFT_DECK_POS };

    protected ActionButtonGroup mActionBtnGroup;
    protected EffectPanel mEffect;
    protected bool mGamePlaying = false;
    protected bool mMePlaying = false;
    protected bool mQuickPlay = false;
    protected string mHostName = string.Empty;

    /// <summary>
    /// Seconds of a turn, and of the arranging time in mậu binh; the table's timeTurn when set.
    /// </summary>
    protected int mTimeEachTurn = 15;
    protected int mGameRoundTimeInSec = 15;

    protected Dictionary<int, int> mapServerPosToClientPos = new Dictionary<int, int>();
    protected Hashtable mapClientPosToAvatar = new Hashtable();
    protected Hashtable mapClientPosToInvite = new Hashtable();

    public Gamb4Scene() : base()
    {
    }

    public override void Start()
    {
        base.Start();
        if (StaticData.timeTurn > 0)
        {
            mTimeEachTurn = StaticData.timeTurn;
        }
        mGameRoundTimeInSec = mTimeEachTurn;
        SetupLayout();
    }

    /// <summary>
    /// Avatar0/3/6/9 and Invite0/3/9 of the scene go into the seat maps, and the action button
    /// panel is created.
    /// </summary>
    protected virtual void SetupLayout()
    {
        foreach (int clientPos in CLIENT_POS)
        {
            GameObject goAvatar = GameObject.Find("Avatar" + clientPos);
            goAvatar.GetComponent<AvatarScript>().SetCallBack(new AvatarCallback(ClickOnAvatar));
            mapClientPosToAvatar.Add(clientPos, goAvatar);
            if (clientPos != MY_DECK_POS)
            {
                mapClientPosToInvite.Add(clientPos, GameObject.Find("Invite" + clientPos));
            }
        }
        CreateActionPanel(DEPTH_ACTION_PANEL);
    }

    protected void CreateActionPanel(int depth)
    {
        GameObject goActionButton = NGUITools.AddChild(GameObject.Find("UI Root"));
        goActionButton.name = "PanelGameAction";
        UIPanel panelAction = goActionButton.AddComponent<UIPanel>();
        panelAction.depth = depth;
        mActionBtnGroup = goActionButton.AddComponent<ActionButtonGroup>();
    }

    /// <summary>
    /// Must run before any clientPos lookup. Server seat myServerPos becomes client seat 6 and the
    /// others keep their order around the table.
    /// </summary>
    protected virtual void CalculateGamePostionMapping(int myServerPos)
    {
        mapServerPosToClientPos.Clear();
        foreach (int serverPos in CLIENT_POS)
        {
            mapServerPosToClientPos[serverPos] = (serverPos - myServerPos + MY_DECK_POS + 12) % 12;
        }
    }

    /// <summary>
    /// The players at the table, for the games that keep them in StaticData.listPlayer (phỏm, tài
    /// xỉu, the sit-down tables). The other games keep their own list and override the look-ups
    /// below.
    /// </summary>
    protected ArrayList mArrPlayer;

    protected BasePlayer GetPlayer(string username)
    {
        foreach (BasePlayer player in mArrPlayer)
        {
            if (player.username == username)
            {
                return player;
            }
        }
        return null;
    }

    protected virtual BasePlayer GetPlayer(int clientPos)
    {
        foreach (BasePlayer player in mArrPlayer)
        {
            if (player.clientPos == clientPos)
            {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns -1 when the user is not at the table.
    /// </summary>
    protected virtual int GetClientPositionFromUsername(string username)
    {
        BasePlayer player = GetPlayer(username);
        return player == null ? -1 : player.clientPos;
    }

    protected bool AmIHost()
    {
        return RallatorContext.GetInstance().username == mHostName;
    }

    protected AvatarScript GetAvatar(int clientPos)
    {
        GameObject goAvatar = (GameObject)mapClientPosToAvatar[clientPos];
        if (goAvatar == null)
        {
            return null;
        }
        return goAvatar.GetComponent<AvatarScript>();
    }

    protected void HideAllAvatar()
    {
        foreach (GameObject goAvatar in mapClientPosToAvatar.Values)
        {
            goAvatar.GetComponent<AvatarScript>().StopTimeCircle();
            goAvatar.SetActive(false);
        }
    }

    protected void ShowInfoOnAvatar(BasePlayer bp)
    {
        GameObject goAvatar = (GameObject)mapClientPosToAvatar[bp.clientPos];
        if (goAvatar == null)
        {
            return;
        }
        goAvatar.SetActive(true);
        AvatarScript avatar = goAvatar.GetComponent<AvatarScript>();
        avatar.SetAvatarInfo(bp.clientPos, bp.screenName, bp.username, bp.avatarName, bp.balance, bp.vipLevel);
        avatar.SetReady(bp.isReady);
        avatar.CheckShowHostIcon(mHostName);
        HideCardLeft(bp.clientPos);
    }

    /// <summary>
    /// Shows the player's name again in place of any status.
    /// </summary>
    protected void SetNameOnAvatar(string username)
    {
        AvatarScript avatar = GetAvatar(GetClientPositionFromUsername(username));
        if (avatar != null)
        {
            avatar.SetNameOnAvatar();
        }
    }

    protected void SetStatusOnAvatar(string username, string status)
    {
        AvatarScript avatar = GetAvatar(GetClientPositionFromUsername(username));
        if (avatar != null)
        {
            avatar.SetStatus(status);
        }
    }

    /// <summary>
    /// For the local player the context balance follows as well.
    /// </summary>
    protected void UpdatePlayerBalance(int clientPos, long balance)
    {
        AvatarScript avatar = GetAvatar(clientPos);
        if (avatar != null)
        {
            avatar.SetKoin(balance);
        }
        BasePlayer player = GetPlayer(clientPos);
        if (player != null)
        {
            player.balance = balance;
            if (IsMe(player.username))
            {
                RallatorContext.GetInstance().balance = balance;
            }
        }
    }

    /// <summary>
    /// An empty seat shows its invite button in place of the hidden avatar.
    /// </summary>
    protected virtual void CheckShowInvite()
    {
        foreach (int clientPos in mapClientPosToInvite.Keys)
        {
            GameObject goAvatar = (GameObject)mapClientPosToAvatar[clientPos];
            GameObject goInvite = (GameObject)mapClientPosToInvite[clientPos];
            goInvite.SetActive(!goAvatar.activeSelf);
        }
    }

    protected virtual void CheckShowHostIcon()
    {
        foreach (GameObject goAvatar in mapClientPosToAvatar.Values)
        {
            goAvatar.GetComponent<AvatarScript>().CheckShowHostIcon(mHostName);
        }
    }

    protected void PlayerLeaveTable(int clientPos)
    {
        GameObject goAvatar = (GameObject)mapClientPosToAvatar[clientPos];
        if (goAvatar != null)
        {
            goAvatar.GetComponent<AvatarScript>().StopTimeCircle();
            goAvatar.SetActive(false);
        }
        CheckShowInvite();
    }

    public void ClickOnAvatar(int clientPos)
    {
        BasePlayer bp = GetPlayer(clientPos);
        GameObject uiRoot = GameObject.Find("UI Root");
        if (bp == null || uiRoot == null)
        {
            return;
        }
        Object prefab = Resources.Load("PanelPlayerInfo", typeof(Object));
        GameObject goPanel = NGUITools.AddChild(uiRoot, (GameObject)prefab);
        goPanel.GetComponent<PanelPlayerInfo>().SetPlayerInfo(bp, AmIHost() && !IsMe(bp.username), GetAvatar(clientPos).textureAvt);
    }

    /// <summary>
    /// Where the seat is drawn, in the coordinates of UI Root, for the deck and the effects.
    /// </summary>
    public Vector2 GetAvatarScreenPosition(int clientPos)
    {
        GameObject goAvatar = (GameObject)mapClientPosToAvatar[clientPos];
        if (goAvatar == null)
        {
            return Vector2.zero;
        }
        return transform.InverseTransformPoint(goAvatar.transform.position);
    }

    #region Turn time

    protected void StartAvatarRunTime(int clientPos)
    {
        AvatarScript avatar = GetAvatar(clientPos);
        if (avatar != null)
        {
            avatar.SetTotalTimeRun(mTimeEachTurn);
            avatar.RunTimeCicle();
        }
    }

    protected void StopAvatarRunTime(int clientPos)
    {
        AvatarScript avatar = GetAvatar(clientPos);
        if (avatar != null)
        {
            avatar.StopTimeCircle();
        }
    }

    protected void StopAllAvatarRunTime()
    {
        foreach (GameObject goAvatar in mapClientPosToAvatar.Values)
        {
            goAvatar.GetComponent<AvatarScript>().StopTimeCircle();
        }
    }

    #endregion

    #region Cards left (tiến lên)

    protected void ShowCardLeft(int clientPos, int numCard)
    {
        GameObject goAvatar = (GameObject)mapClientPosToAvatar[clientPos];
        if (goAvatar != null)
        {
            Transform cardLeft = goAvatar.transform.Find("LabelCardLeft");
            cardLeft.gameObject.SetActive(true);
            cardLeft.GetComponent<UILabel>().text = numCard + string.Empty;
        }
    }

    protected void HideCardLeft(int clientPos)
    {
        GameObject goAvatar = (GameObject)mapClientPosToAvatar[clientPos];
        if (goAvatar != null)
        {
            goAvatar.transform.Find("LabelCardLeft").gameObject.SetActive(false);
        }
    }

    #endregion

    #region Host menu

    protected void ShowHostActionMenu()
    {
        GameObject panelPopup = GameObject.Find("PanelPopup/AnchorRight");
        if (panelPopup == null)
        {
            return;
        }
        Object prefab = Resources.Load("PanelHostMenu", typeof(Object));
        GameObject goMenu = NGUITools.AddChild(panelPopup, (GameObject)prefab);
        PanelHostMenu hostMenu = goMenu.GetComponent<PanelHostMenu>();
        hostMenu.ChangeQuickPlayState(mQuickPlay);
        hostMenu.callback = ButtonActionHostClick;
    }

    /// <summary>
    /// The games handle 1 (stake) and 2 (kick); the password, the number of seats and quick play
    /// are the same at every table.
    /// </summary>
    protected virtual void ButtonActionHostClick(int btnId)
    {
        Debug.Log("----------- Button Action Host Gamb4 Click: " + btnId);
        GameObject panelRoot = GameObject.Find("UI Root");
        if (panelRoot == null)
        {
            return;
        }
        switch (btnId)
        {
            case 3:
                Object pwdOb = Resources.Load("PanelPassword", typeof(Object));
                GameObject pwdPanel = NGUITools.AddChild(panelRoot, (GameObject)pwdOb);
                PanelPassword pwdInput = pwdPanel.GetComponent<PanelPassword>();
                pwdInput.mPasswordInputDone = TablePasswordSet;
                pwdInput.SetTitle("Đặt mật khẩu");
                break;
            case 4:
                List<ActionItem> lstAction = new List<ActionItem>();
                for (int i = 2; i <= mapClientPosToAvatar.Count; i++)
                {
                    lstAction.Add(new ActionItem(-1, i + " người chơi", i));
                }
                ShowSelection("Số người chơi", lstAction, SelectionSetPlayerClick);
                break;
            case 5:
                mQuickPlay = !mQuickPlay;
                RallatorContext.GetInstance().session.SetQuickPlayMode(mQuickPlay);
                break;
        }
    }

    protected void ShowKickDialog(ArrayList lstPlayer)
    {
        if (lstPlayer == null || lstPlayer.Count == 0)
        {
            return;
        }
        List<ActionItem> lstAction = new List<ActionItem>();
        foreach (BasePlayer item in lstPlayer)
        {
            // The local player is skipped, and an empty screen name falls back to the username.
            if (IsMe(item.username))
            {
                continue;
            }
            string sName = item.screenName;
            if (sName == null || sName == string.Empty)
            {
                sName = item.username;
            }
            lstAction.Add(new ActionItem(-1, sName, item.username));
        }
        if (lstAction.Count == 0)
        {
            return;
        }
        ShowSelection("Mời chơi", lstAction, SelectionKickPlayerClick);
    }

    private void ShowSelection(string title, List<ActionItem> lstAction, PanelSelection.SelectionItemClickDelegate callback)
    {
        GameObject panelRoot = GameObject.Find("UI Root");
        if (panelRoot == null)
        {
            return;
        }
        Object actSelectionOb = Resources.Load("PanelSelection", typeof(Object));
        GameObject actPanel = NGUITools.AddChild(panelRoot, (GameObject)actSelectionOb);
        PanelSelection actSelection = actPanel.GetComponent<PanelSelection>();
        actSelection.mSelectionItemClick = callback;
        actSelection.SetListActionItem(title, lstAction);
    }

    private void TablePasswordSet(string pwd)
    {
        RallatorContext.GetInstance().session.SetTablePwd(pwd);
    }

    private void SelectionSetPlayerClick(object tag)
    {
        RallatorContext.GetInstance().session.SetNumPlayer((int)tag);
    }

    private void SelectionKickPlayerClick(object tag)
    {
        RallatorContext.GetInstance().session.KickPlayer((string)tag);
    }

    private void SelectionInviteClick(object tag)
    {
        RallatorContext.GetInstance().session.InvitePlayer((string)tag);
    }

    #endregion

    protected virtual void PlayerChangeReadyStatus(string username, bool ready)
    {
        Debug.Log("-------Gamb usrname " + username + " . Change ready status: " + ready);
        AvatarScript avatar = GetAvatar(GetClientPositionFromUsername(username));
        if (avatar != null)
        {
            avatar.SetReady(ready);
        }
    }

    /// <summary>
    /// The own chat line shows at once; the server passes it on to the others as event 16.
    /// </summary>
    public override void Player6hChat(string msg)
    {
        int clientPos = GetClientPositionFromUsername(RallatorContext.GetInstance().username);
        if (mEffect != null && clientPos != -1)
        {
            mEffect.AddChatToPos(clientPos, msg);
        }
    }

    /// <summary>
    /// Leaving during a round asks first, since a penalty applies.
    /// </summary>
    protected override void ProcessRequestLeaveTable()
    {
        if (mMePlaying)
        {
            ShowConfirmBox(BOX_CONFIRM_QUIT, new ConfirmBoxCallback(ConfirmBoxClose), "Bạn sẽ bị phạt nếu rời bàn lúc ván chơi chưa kết thúc?");
        }
        else
        {
            LeaveTable();
        }
    }

    public void ConfirmBoxClose(int boxId, bool yesClick)
    {
        if (boxId == BOX_CONFIRM_QUIT && yesClick)
        {
            LeaveTable();
        }
    }

    private void LeaveTable()
    {
        RallatorContext.GetInstance().session.LeaveTable();
        ShowLoadingBox();
        Application.LoadLevel(SceneName.SCENE_TABLES);
    }

    protected override void UpdateBalanceFromServer(long newBalance)
    {
        RallatorContext.GetInstance().balance = newBalance;
        int clientPos = GetClientPositionFromUsername(RallatorContext.GetInstance().username);
        if (clientPos != -1)
        {
            UpdatePlayerBalance(clientPos, newBalance);
        }
    }

    /// <summary>
    /// Events every table shares; the games handle their own after this.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            // Host settings done: number of seats, password.
            case 9:
            case 10:
                ShowToastMessage(((CommonString)kEvent.dataObject).value);
                break;
            // Ready states: username i pairs with status i, 1 being ready.
            case 11:
                CommonVectorValue readyData = (CommonVectorValue)kEvent.dataObject;
                for (int i = 0; i < readyData.lstIntValue.Count; i++)
                {
                    PlayerChangeReadyStatus(readyData.lstStringValue[i], readyData.lstIntValue[i] == 1);
                }
                break;
            // Chat: username, message.
            case 16:
                List<string> chatData = ((CommonVectorValue)kEvent.dataObject).lstStringValue;
                int chatClientPos = GetClientPositionFromUsername(chatData[0]);
                if (mEffect != null && chatClientPos != -1)
                {
                    mEffect.AddChatToPos(chatClientPos, chatData[1]);
                }
                break;
            // Quick play: [1 on / 0 off, seconds of a turn].
            case 29:
                List<long> quickData = ((CommonVectorValue)kEvent.dataObject).lstIntValue;
                mQuickPlay = quickData[0] == 1;
                mTimeEachTurn = (int)quickData[1];
                ShowPanelMarqueeText(string.Format("Bàn thiết lập ở chế độ chơi nhanh, thời gian chờ mỗi lượt là {0} giây", quickData[1]));
                break;
            // Players free to invite: (username, screen name) pairs with their koin; at most 10.
            case 141:
                CommonVectorValue invData = (CommonVectorValue)kEvent.dataObject;
                List<ActionItem> lstInvite = new List<ActionItem>();
                for (int i = 0; i < invData.lstIntValue.Count && i * 2 + 1 < invData.lstStringValue.Count && i < 10; i++)
                {
                    string plUsername = invData.lstStringValue[i * 2];
                    string plName = invData.lstStringValue[i * 2 + 1];
                    if (plName == null || plName == string.Empty)
                    {
                        plName = plUsername;
                    }
                    string message = string.Format("{0} - Koin: {1}", plName, RallatorUtil.FormatCurrencyAndRoundUp(invData.lstIntValue[i]));
                    lstInvite.Add(new ActionItem(-1, message, plUsername));
                }
                if (lstInvite.Count > 0)
                {
                    ShowSelection("Mời chơi", lstInvite, SelectionInviteClick);
                }
                else
                {
                    ShowToastMessage("Không có người chơi rảnh");
                }
                break;
            case 345:
                ShowGameHelpBox(((CommonString)kEvent.dataObject).value);
                break;
        }
    }
}
