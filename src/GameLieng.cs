/*
 * Runs the client-side table scene for a three-card betting game. It builds seats, panels and
 * buttons from the player list in StaticData, then reacts to server events arriving through
 * OnDispatch and to local button clicks. Setup must run after base.Start because it maps server
 * seats to client seats first, and every later lookup uses the clientPos stored on each player.
 * mArrLiengPlayer, mBlind and minNextTo are shared state: events add or remove players, change the
 * blind and update the minimum call that the Theo and Tố buttons send back through the session. A
 * round goes from the deal event through turn and bet events to the result coroutine, which leaves
 * the end-game buttons up until the player starts a new round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

public class GameLieng : Gamb4Scene
{
    private const int DEPTH_CARD_6h = 10;
    private const int DEPTH_EFFECT = 11;
    /// <summary>
    /// Button group ids passed to mActionBtnGroup; CreateActionGroup registers buttons under these
    /// ids, and GROUP_NONE is used to show no group while another player has the turn.
    /// </summary>
    private const int GROUP_START = 0;
    private const int GROUP_READY = 1;
    private const int GROUP_NOT_READY = 2;
    private const int GROUP_END_GAME = 4;
    private const int GROUP_TO = 5;
    private const int GROUP_QUICK_TO = 6;
    private const int GROUP_NONE = -1;

    /// <summary>
    /// Button ids carried by each ActionItem and read back as ButtonBaseScript.buttonId in
    /// ButtonActionClick.
    /// </summary>
    private const int ACTION_START = 1;
    private const int ACTION_READY = 2;
    private const int ACTION_NOT_READY = 3;
    private const int ACTION_DONE_GAME = 4;
    private const int ACTION_SETTING = 5;
    private const int ACTION_TO = 7;
    private const int ACTION_UP_BO = 8;
    private const int ACTION_THEO = 9;

    private bool mTestGame = false;

    /// <summary>
    /// Players at the table, taken from StaticData.listPlayer during setup; join and leave events
    /// add and remove entries, and every username and seat lookup walks this list.
    /// </summary>
    protected ArrayList mArrLiengPlayer;
    protected BacayDeck mDeck;

    protected CardDragDropScript mCard6h;

    /// <summary>
    /// Table blind, used as the step and lower bound of the Tố range, as the starting blind set on
    /// each seat at deal and join, and in the table info text.
    /// </summary>
    private long mBlind;
    /// <summary>
    /// Multiplier for the upper end of the Tố range: max = minNextTo + mBlind * mMaxTo.
    /// </summary>
    private long mMaxTo;
    /// <summary>
    /// Current minimum amount to call. The deal event resets it to 0, and turn and bet events set
    /// it from the server values; Theo sends exactly this amount.
    /// </summary>
    private long minNextTo;

    private bool isSendEventAnalytic = false;


    public GameLieng()
    {
    }

    public override void Start()
    {
        base.Start();
        // let MonoBehavior.Start() run first
        SetupLayoutLieng();
    }

    /// <summary>
    /// Logs the screen view on the first LateUpdate only, guarded by the flag so it happens once
    /// per scene instance.
    /// </summary>
    void LateUpdate()
    {
        if (!isSendEventAnalytic)
        {
            isSendEventAnalytic = true;
            RemoteConfigDataFake.Instance.LogScreen("Screen_play_Lieng");
        }

    }

    /// <summary>
    /// Builds the whole table from StaticData. The order matters: the seat mapping must exist
    /// before client positions are assigned, and the deck and effect panels must exist before
    /// blinds, pots and effects are shown on them.
    /// </summary>
    private void SetupLayoutLieng()
    {
        this.mArrLiengPlayer = StaticData.listPlayer;
        this.mBlind = StaticData.tableBlind;
        // A missing or non-positive blind falls back to 1000, so the Tố range and seat blinds
        // never start from 0.
        if (this.mBlind <= 0)
            this.mBlind = 1000;
        this.mMaxTo = StaticData.maxTo;

        this.mTestGame = false;

        if (this.mArrLiengPlayer == null && !this.mTestGame)
            return;

        // Defaults to server seat 6 when the local username is not found in the list; the mapping
        // is computed from whichever seat is chosen here.
        int mainPlayerServerPos = 6;
        if (this.mArrLiengPlayer != null)
        {
            foreach (BasePlayer bp in this.mArrLiengPlayer)
            {
                if (bp.username == RallatorContext.GetInstance().username)
                    mainPlayerServerPos = bp.serverPos;
            }
        }

        this.CalculateGamePostionMapping(mainPlayerServerPos);
        this.mGamePlaying = false;
        this.HideAllAvatar();
        if (this.mArrLiengPlayer != null)
        {
            // Each player's clientPos is set from the mapping just computed. If any player is
            // already marked playing, the scene is treated as joining a round in progress.
            foreach (BasePlayer bp in this.mArrLiengPlayer)
            {
                if (bp.isPlaying)
                    mGamePlaying = true;

                int clientPos = this.mapServerPosToClientPos[bp.serverPos];
                bp.clientPos = clientPos;

                ShowInfoOnAvatar(bp);
                if (bp.isHost)
                    this.mHostName = bp.username;
            }
        }

        this.CheckShowInvite();
        this.CheckShowHostIcon();

        this.CreateActionGroup();

        GameObject uiRoot = GameObject.Find("UI Root");

        // Deck panel; its delegate lets the deck find each avatar's screen point when placing
        // cards and blinds.
        GameObject panelDeck = NGUITools.AddChild(uiRoot);
        panelDeck.name = "PanelDeck";
        panelDeck.AddComponent<UIPanel>();
        mDeck = panelDeck.AddComponent<BacayDeck>();
        mDeck.GetAvatarScreenPointFromClientPos = GetAvatarScreenPosition;

        // Create Panel 6h
        GameObject panel6h = NGUITools.AddChild(uiRoot);
        panel6h.name = "PanelCard6h";
        UIPanel panel = panel6h.AddComponent<UIPanel>();
        panel.depth = 0;
        mCard6h = panel6h.AddComponent<CardDragDropScript>();
        mCard6h.SetModeLieng();

        //Create Panel Effect
        GameObject panelEffect = NGUITools.AddChild(uiRoot);
        panelEffect.name = "PanelEffect";
        UIPanel panelE = panelEffect.AddComponent<UIPanel>();
        panelE.depth = DEPTH_EFFECT;
        mEffect = panelEffect.AddComponent<EffectPanel>();
        mEffect.getAvatarScreenPointFromClientPos = GetAvatarScreenPosition;

        this.UpdateTableInfo();

        //SHOW BLIND
        this.mDeck.SetupBlindPot();

        // Joining a running round hides all buttons and shows card backs for each playing seat. An
        // idle table shows Start to the host and Ready to everyone else.
        if (this.mGamePlaying)
        {
            // ngồi vào chơi
            this.mActionBtnGroup.SetActiveGroup(GROUP_NONE, true);
            foreach (BasePlayer p in this.mArrLiengPlayer)
            {
                if (p.isPlaying)
                {
                    this.mDeck.PlayerInitCards(p.clientPos);
                }
            }

            // The waiting toast is skipped when resuming, since the resume request below re-syncs
            // the round.
            if (!StaticData.isResume)
            {
                this.ShowToastMessage("Bàn đang chơi. Hãy chờ ít phút.");
            }
        }
        else if (this.AmIHost())
        {
            this.mActionBtnGroup.SetActiveGroup(GROUP_START, true);
        }
        else
        {
            this.mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY, true);
        }
       
        CheckShowBlindPot();

        // For a round in progress, each seat's current bet is restored from the player's mTo
        // value.
        if (this.mGamePlaying)
        {
            foreach (LiengPlayer p in this.mArrLiengPlayer)
            {
                Debug.Log("--- LIENG TO:" + p.mTo);
                mDeck.PlayerSetBlind(p.clientPos, p.mTo);
            }
        }

        // The resume flag is cleared before asking the session to resume, so a later scene load
        // does not resume again.
        if (StaticData.isResume)
        {
            StaticData.isResume = false;
            RallatorContext.GetInstance().session.ResumeGame();
        }

        if (this.mTestGame)
        {
            this.TestGame();
        }
    }

    private void TestGame()
    {
        // Deals placeholder ids (-1) to the local hand and card backs to the other three seats
        // without any server traffic.
        this.mCard6h.InitCard(new List<int> { -1, -1, -1 });
        this.mActionBtnGroup.SetActiveGroup(GROUP_START, true);
        this.mDeck.PlayerInitCards(GAME_DECK_POS);
        this.mDeck.PlayerInitCards(RIGHT_DECK_POS);
        this.mDeck.PlayerInitCards(LEFT_DECK_POS);
    }
    
    private void UpdateTableInfo()
    {
        // Builds the header text from the game code title, the table name and the blind, formatted
        // by RallatorUtil.
        string info = string.Format("{0}. Bàn:{1} - Cược:{2}", RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode), StaticData.tableName, RallatorUtil.FormatCurrencyAndRoundUp(this.mBlind));
        this.SetTableInfo(info);
    }

    /// <summary>
    /// Registers each button group with the same click callback; each ActionItem id is what
    /// ButtonActionClick later switches on.
    /// </summary>
    public void CreateActionGroup()
    {
        ButtonBaseCallback clickCb = new ButtonBaseCallback(ButtonActionClick);

        List<ActionItem> s = new List<ActionItem>();
        s.Add(new ActionItem(ACTION_START, "Bắt đầu"));
        s.Add(new ActionItem(ACTION_SETTING, "Cài đặt"));
        mActionBtnGroup.AddActionGroup(GROUP_START, s, clickCb, false);

        List<ActionItem> n = new List<ActionItem>();
        n.Add(new ActionItem(ACTION_NOT_READY, "Bỏ sẵn sàng"));
        mActionBtnGroup.AddActionGroup(GROUP_READY, n, clickCb, false);

        List<ActionItem> r = new List<ActionItem>();
        r.Add(new ActionItem(ACTION_READY, "Sẵn sàng"));
        mActionBtnGroup.AddActionGroup(GROUP_NOT_READY, r, clickCb, false);

        List<ActionItem> d = new List<ActionItem>();
        d.Add(new ActionItem(ACTION_DONE_GAME, "Ván mới"));
        mActionBtnGroup.AddActionGroup(GROUP_END_GAME, d, clickCb, false);

        List<ActionItem> q = new List<ActionItem>();
        q.Add(new ActionItem(ACTION_UP_BO, "Úp bỏ"));
        q.Add(new ActionItem(ACTION_THEO, "Theo"));
        q.Add(new ActionItem(ACTION_TO, "Tố"));
        mActionBtnGroup.AddActionGroup(GROUP_TO, q, clickCb, false);
    }

    /// <summary>
    /// Returns -1 when no player has that username; callers pass the result straight to the effect
    /// and deck methods.
    /// </summary>
    protected override int GetClientPositionFromUsername(string username)
    {
        foreach (BasePlayer p in this.mArrLiengPlayer)
        {
            if (username == p.username)
                return p.clientPos;
        }

        return -1;
    }

    /// <summary>
    /// Stores the ready flag on the player and, for a non-host local player only, swaps between the
    /// Ready and Unready button groups. The host's buttons are left unchanged.
    /// </summary>
    protected override void PlayerChangeReadyStatus(string username, bool ready)
    {
        base.PlayerChangeReadyStatus(username, ready);

        BasePlayer p = this.GetPlayer(username);
        p.isReady = ready;

        if (this.IsMe(username) && !this.AmIHost())
        {
            if (ready)
            {
                this.mActionBtnGroup.SetActiveGroup(GROUP_READY, true);
            }
            else
            {
                this.mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY, true);
            }
        }

    }

    /// <summary>
    /// Linear search by username; returns null when the user is not in the list.
    /// </summary>
    protected BasePlayer GetPlayer(string username)
    {
        foreach (BasePlayer p in this.mArrLiengPlayer)
        {
            if (username == p.username)
                return p;
        }

        return null;
    }

    protected override BasePlayer GetPlayer(int clientPos)
    {
        foreach (BasePlayer p in this.mArrLiengPlayer)
        {
            if (clientPos == p.clientPos)
                return p;
        }

        return null;
    }

    /// <summary>
    /// Hides the pot on all four seats first, then shows it only for players marked playing, and
    /// only while a round is running. This clears pots left over from players who have left.
    /// </summary>
    private void CheckShowBlindPot()
    {
        this.mDeck.HideBlindPot(MY_DECK_POS);
        this.mDeck.HideBlindPot(GAME_DECK_POS);
        this.mDeck.HideBlindPot(LEFT_DECK_POS);
        this.mDeck.HideBlindPot(RIGHT_DECK_POS);


        if (!this.mGamePlaying)
            return;

        foreach (BasePlayer p in this.mArrLiengPlayer)
        {
            if (p.isPlaying)
                this.mDeck.ShowBlindPot(p.clientPos);
        }
    }

    /// <summary>
    /// Puts a joining player into the seat mapped from their server position, adds them to the
    /// list, refreshes the invite and pot display, and gives the new seat the current table blind.
    /// </summary>
    private void PlayerJoin(BasePlayer bp)
    {
        int clientPos = this.mapServerPosToClientPos[bp.serverPos];
        bp.clientPos = clientPos;
        this.mArrLiengPlayer.Add(bp);
        this.ShowInfoOnAvatar(bp);
        this.CheckShowInvite();
        CheckShowBlindPot();
        this.mDeck.PlayerSetBlind(bp.clientPos, this.mBlind);
    }

    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        ButtonBaseScript btn = goBtn.GetComponent<ButtonBaseScript>();
        Debug.Log("------ button action click :" + btn.buttonId);

        switch (btn.buttonId)
        {
            // Clears both hands before toggling ready, so the next round starts with an empty
            // table; the loading box covers the wait for the server's reply.
            case ACTION_READY:
            case ACTION_NOT_READY:
                {
                    this.mDeck.ClearCard();
                    this.mCard6h.ClearCard();
                    this.ShowDelayLoadingBox(1);
                    RallatorContext.GetInstance().session.ToggleReady();
                }
                break;
            case ACTION_START:
                {
                    if (this.mTestGame)
                    {
                        this.mDeck.PlayerFlipCards(RIGHT_DECK_POS, new List<int> { 1, 2, 3 });
                        this.mDeck.PlayerFlipCards(LEFT_DECK_POS, new List<int> { 11 });
                        this.mDeck.PlayerFlipCards(GAME_DECK_POS, new List<int> { 23, 29 });
                    }
                    else
                    {
                        this.ShowDelayLoadingBox(1);
                        RallatorContext.GetInstance().session.StartGame();
                    }
                }
                break;
            case ACTION_SETTING:
                {
                    ShowHostActionMenu();
                }
                break;
            // Calls with exactly the current minimum. Right after a deal minNextTo is 0, so 0 is
            // sent.
            case ACTION_THEO:
                RallatorContext.GetInstance().session.LiengTo(this.minNextTo);
                break;
            // Range for a raise. Example: minNextTo 2000, blind 1000, mMaxTo 5 gives min 2000 and
            // max 2000 + 1000 * 5 = 7000, in steps of 1000. When minNextTo is 0 the minimum
            // becomes one blind. The chosen amount goes to the server through LiengToSelected.
            case ACTION_TO:
                long max = this.minNextTo + this.mBlind * this.mMaxTo;
                long min = this.minNextTo;
                if (min == 0)
                    min = mBlind;
                this.ShowPanelSetBlindMinMax("Tố", min, max, mBlind, LiengToSelected);
                break;
            case ACTION_UP_BO:
                RallatorContext.GetInstance().session.LiengUpBo();
                break;
            // Resets the table for a new round. Non-host players have their stored ready state
            // applied again, the host's avatar name is refreshed, and the Start or Ready buttons
            // are chosen by host status. Afterwards a non-host local player sends ToggleReady.
            case ACTION_DONE_GAME:
                {
                    mGamePlaying = false;
                    this.mDeck.ClearCard();
                    this.mCard6h.ClearCard();
                    foreach (BasePlayer p in mArrLiengPlayer)
                    {
                        if (p.isHost == false)
                        {
                            PlayerChangeReadyStatus(p.username, p.isReady);
                        }
                        else
                        {
                            this.SetNameOnAvatar(p.username);
                        }
                    }

                    if (AmIHost())
                    {
                        this.mActionBtnGroup.SetActiveGroup(GROUP_START, true);
                    }
                    else
                    {
                        this.mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY, true);
                    }

                    this.CheckShowBlindPot();

                    if (!AmIHost())
                    {
                        this.ShowDelayLoadingBox(1);
                        RallatorContext.GetInstance().session.ToggleReady();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Callback for the change-blind panel; the new blind only takes effect locally when the
    /// server's blind-change event arrives.
    /// </summary>
    private void NewBlindSet(long koin)
    {
        RallatorContext.GetInstance().session.SetBlind(koin);
    }

    private void LiengToSelected(long koin)
    {
        RallatorContext.GetInstance().session.LiengTo(koin);
    }


    /// <summary>
    /// Host menu handling: id 1 opens the blind change panel, which reports through NewBlindSet,
    /// and id 2 opens the kick dialog for the current players.
    /// </summary>
    protected override void ButtonActionHostClick(int btnId)
    {
        base.ButtonActionHostClick(btnId);
        Debug.Log("------- Button Host Click:" + btnId);
        switch (btnId)
        {
            case 1:
                {
                    List<long> koin = RallatorUtil.GetBlindFixedValue(RallatorContext.GetInstance().balance);
                    decimal d = Convert.ToDecimal(RallatorContext.GetInstance().balance / 10);
                    this.ShowPanelChangeBlind(NewBlindSet);
                }
                break;
            case 2:
                this.ShowKickDialog(this.mArrLiengPlayer);
                break;
        }
    }

    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            // Payload: the minimum call at int index 1, three card ids at int indices 2 to 4, and
            // the turn username as string 0. The round is marked running, the turn passes only if
            // a name is given, and the local hand is set from the ids.
            case 33:
                {
                    CommonVectorValue value = (CommonVectorValue)kEvent.dataObject;

                    List<long> listValue = value.lstIntValue;

                    List<string> listValueString = value.lstStringValue;

                    this.minNextTo = listValue[1];

                    string turnUsername = listValueString[0];

                    List<int> lstId = new List<int>();
                    for (int i = 0; i < 3; i++)
                    {
                        lstId.Add((int)listValue[i + 2]);
                    }

                    this.mGamePlaying = true;
                    if (turnUsername != string.Empty)
                    {
                        this.SetOnTurn(turnUsername);
                    }

                    this.mCard6h.InitCard(lstId, false);
                }
                break;

            // Payload strings are the leaving user, the new host and the next turn; int 0 equal to
            // 1 means the user was kicked. The host-change toast is checked before mHostName is
            // overwritten, so it appears only when the host moves to the local player.
            case 8:
                {
                    CommonVectorValue value = (CommonVectorValue)kEvent.dataObject;

                    List<string> serverStringValue = value.lstStringValue;
                    List<long> serverIntValue = value.lstIntValue;

                    string leaveUserName = serverStringValue[0];
                    string newHost = serverStringValue[1];
                    string turnUsername = serverStringValue[2];

                    if (this.IsMe(newHost) && !IsMe(this.mHostName))
                    {
                        ShowToastMessage("Bạn đã thành chủ bàn", 2f);
                    }

                    long kick = serverIntValue[0];
                    bool isKick = (kick == 1);
                    // When the local player is the one leaving, only a kick is handled here: the
                    // flag is set for the tables scene and that scene is loaded.
                    if (IsMe(leaveUserName))
                    {
                        if (isKick)
                        {
                            StaticData.isKicked = true;
                            Application.LoadLevel("SceneTables");
                        }
                    }
                    else
                    {
                        if (isKick)
                        {
                            string mess = string.Format("{0} đã bị kick", GetPlayer(leaveUserName).screenName);
                            ShowToastMessage(mess);
                        }

                        this.mHostName = newHost;

                        this.CheckShowHostIcon();

                        // The loop breaks right after Remove, so the list is not enumerated again
                        // after it has changed.
                        foreach (BasePlayer p in this.mArrLiengPlayer)
                        {
                            if (p.username == leaveUserName)
                            {
                                this.PlayerLeaveTable(p.clientPos);
                                this.mArrLiengPlayer.Remove(p);
                                break;
                            }
                        }

                        // Every remaining player's host flag is recomputed from newHost, so
                        // exactly the matching username, if present, ends up as host.
                        foreach (BasePlayer p in this.mArrLiengPlayer)
                        {
                            p.isHost = (p.username == newHost);
                            if (p.isHost)
                            {
                                this.SetNameOnAvatar(p.username);
                            }
                        }

                        CheckShowBlindPot();

                        // In an idle table the new host gets Start, unless the end-game buttons
                        // are showing; in a running round the turn moves on to the given username.
                        if (!this.mGamePlaying)
                        {
                            if (this.AmIHost())
                            {
                                if (this.mActionBtnGroup.mCurrentGroup != GROUP_END_GAME)
                                    this.mActionBtnGroup.SetActiveGroup(GROUP_START, true);
                            }
                        }

                        else
                        {
                            this.SetOnTurn(turnUsername);
                        }
                    }

                }
                break;

            // Only the first player parsed from the join response is added.
            case 7:
                {
                    JoinTableResponse jtr = (JoinTableResponse)kEvent.dataObject;

                    ArrayList listPlayer = TablesScene.ParseListPlayer(jtr);
                    if (listPlayer.Count > 0)
                    {
                        BasePlayer p = (BasePlayer)listPlayer[0];
                        this.PlayerJoin(p);
                    }
                }
                break;


            // Deal event. minNextTo resets to 0, every listed player is marked playing, unready
            // and charged the table blind, and the turn starts. The hand first shows three -1
            // placeholders; FlipCard then reveals the real ids from int indices 2 to 4 one second
            // later, along with the point label from int index 1.
            case 13:
                {
                    this.mGamePlaying = true;
                    this.mMePlaying = true;
                    this.minNextTo = 0;
                    this.mDeck.ClearCard();
                    CommonVectorValue value = (CommonVectorValue)kEvent.dataObject;

                    List<long> listValue = value.lstIntValue;
                    List<string> listValueString = value.lstStringValue;

                    string turnUsername = listValueString[0];

                    List<int> lstId = new List<int>();
                    for (int i = 2; i < 5; i++)
                    {
                        lstId.Add((int)listValue[i]);
                    }

                    int point = (int)listValue[1];

                    foreach (BasePlayer p in this.mArrLiengPlayer)
                    {
                        int clientPos = p.clientPos;
                        this.mDeck.PlayerInitCards(clientPos);
                        this.SetNameOnAvatar(p.username);
                        p.isPlaying = true;
                        p.isReady = false;
                        this.mDeck.PlayerSetBlind(clientPos, this.mBlind);
                    }

                    this.SetOnTurn(turnUsername);
                    SoundMng.GetInstance().PlaySoundDeal3();
                    this.mCard6h.InitCard(new List<int> { -1, -1, -1 });
                    this.StartCoroutine(FlipCard(lstId, point));
                    CheckShowBlindPot();
                }
                break;

            // Fold event: the folding user is string 0 and the next turn is string 1, and the new
            // minimum call comes from int 0.
            case 26:
                {
                    CommonVectorValue value = (CommonVectorValue)kEvent.dataObject;

                    List<string> listValueString = value.lstStringValue;
                    List<long> listValue = value.lstIntValue;

                    string storeUser = listValueString[0];
                    string turnUsername = listValueString[1];

                    this.minNextTo = listValue[0];

                    this.mEffect.AddPopStatusToPos(GetClientPositionFromUsername(storeUser), "Úp bỏ");


                    this.SetOnTurn(turnUsername);
                }
                break;

            // Bet event. The label compares the bet with the minimum before it is overwritten, so
            // the order matters. Example: minNextTo 2000 and a bet of 2000 shows Theo; a bet of
            // 5000 shows Tố 5000. The bet is added to the seat's pot, then int 0 becomes the new
            // minimum.
            case 25:
                {
                    CommonVectorValue value = (CommonVectorValue)kEvent.dataObject;

                    List<string> listValueString = value.lstStringValue;
                    List<long> listValue = value.lstIntValue;

                    string storeUser = listValueString[0];
                    string turnUsername = listValueString[1];

                    long to = listValue[1];

                    string statusText = (to == this.minNextTo) ? "Theo " : "Tố " + to;

                    int clientPos = GetClientPositionFromUsername(storeUser);
                    this.mEffect.AddPopStatusToPos(clientPos, statusText);
                    this.mDeck.PlayerAddBlind(clientPos, to);

                    this.minNextTo = listValue[0];
                    this.SetOnTurn(turnUsername);
                }
                break;

            // Result event: the turn timers stop and the reveal runs in a coroutine so it can wait
            // before showing anything.
            case 14:
                this.mMePlaying = false;
                this.StopAllAvatarRunTime();
                GambResultResponse resultMsg = (GambResultResponse)kEvent.dataObject;
                List<GambPlayerResult> lstPlayerResult = resultMsg.lstResult;
                this.StartCoroutine(ShowGameResult(lstPlayerResult));
                break;

            // Blind change: mBlind is replaced, which changes later Tố ranges, the blind given to
            // new joiners and the header text.
            case 12:
                {
                    CommonVectorValue value = (CommonVectorValue)kEvent.dataObject;

                    List<long> listValue = value.lstIntValue;
                    long blind = listValue[0];
                    this.mBlind = blind;

                    SoundMng.GetInstance().PlaySoundBlindChange();
                    ShowToastMessage("Bàn thay đổi mức cược mới: " + mBlind);
                    this.UpdateTableInfo();
                } break;
        }
    }


    /// <summary>
    /// After a 2-second pause, shows each result at its seat: coin effect, point label (skipped
    /// when point is -1), a win effect when money won is above 0, the new balance and the revealed
    /// cards. Results whose username maps to none of the four seats, such as -1 for an unknown
    /// name, are skipped. It ends with the end-game buttons; mGamePlaying stays true until New Game
    /// is pressed.
    /// </summary>
    public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult)
    {
        yield return new WaitForSeconds(2);

        SoundMng.GetInstance().PlaySoundWin();

        foreach (GambPlayerResult result in arrResult)
        {
            int point = result.point;
            long balance = result.balance;
            long moneyWin = result.money;
            List<int> lstCardId = result.lstCardId;

            int clientPos = this.GetClientPositionFromUsername(result.username);

            switch (clientPos)
            {
                case GAME_DECK_POS:
                case LEFT_DECK_POS:
                case RIGHT_DECK_POS:
                case MY_DECK_POS:

                    this.mEffect.AddKoinEffectToPos(clientPos, moneyWin);

                    if (point != -1)
                    {
                        string statusText = GetLiengPointTitle(point);
                        this.mEffect.AddPopStatusToPos(clientPos, statusText);
                        this.SetStatusOnAvatar(result.username, statusText);
                    }

                    if (moneyWin > 0)
                    {
                        this.mEffect.AddOnAvatarEffectToPos(clientPos, "stt_thang");
                    }
                    this.UpdatePlayerBalance(clientPos, balance);
                    this.mDeck.PlayerFlipCards(clientPos, lstCardId);

                    break;
            }
        }

        this.CheckShowBlindPot();

        this.mActionBtnGroup.SetActiveGroup(GROUP_END_GAME, true);
    }

    /// <summary>
    /// Waits one second after the deal so the placeholder hand is shown before the real cards are
    /// flipped.
    /// </summary>
    IEnumerator FlipCard(List<int> lstCardId, int point)
    {

        yield return new WaitForSeconds(1);
        this.mCard6h.FlipCards(lstCardId);
        this.mEffect.AddPopStatusToPos(MY_DECK_POS, GetLiengPointTitle(point));
    }

    /// <summary>
    /// Maps special point codes to fixed labels; any other value is shown as a number, for example
    /// 7 becomes "7 điểm".
    /// </summary>
    string GetLiengPointTitle(int point)
    {
        string ppointString = string.Empty;
        switch (point)
        {
            case -1:
                ppointString = "Úp bỏ";
                break;
            case 1000:
                ppointString = "Ảnh";
                break;
            case 2000:
                ppointString = "Liêng";
                break;
            case 3000:
                ppointString = "Sáp";
                break;
            default:
                ppointString = point + " điểm";
                break;
        }

        return ppointString;
    }

    /// <summary>
    /// An empty name returns before the timers are touched. An unknown name stops all timers but
    /// starts none. The local player gets the bet buttons and their own sound; anyone else's turn
    /// hides the buttons.
    /// </summary>
    public void SetOnTurn(string turn)
    {
        if (turn == string.Empty)
            return;

        this.StopAllAvatarRunTime();

        BasePlayer bp = this.GetPlayer(turn);

        if (bp == null)
            return;

        this.StartAvatarRunTime(bp.clientPos);

        if (this.IsMe(turn))
        {
            SoundMng.GetInstance().PlaySoundDanhBaiIsMe();
            this.mActionBtnGroup.SetActiveGroup(GROUP_TO, true);
        }
        else
        {
            this.mActionBtnGroup.SetActiveGroup(GROUP_NONE, true);
            SoundMng.GetInstance().PlaySoundDanhBai();
        }
    }
}
