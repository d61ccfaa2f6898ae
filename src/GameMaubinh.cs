/*
 * Runs the client side of a Maubinh card table. Setup takes the player list and stake from
 * StaticData, maps each server seat to a client seat, and loads the deck, own-hand, round-timer
 * and effect panels plus the action button groups. Server events arrive through OnDispatch by
 * event id and move the table through dealing, arranging, chi-by-chi comparison and the final
 * result. mCurrentChi counts comparison events; it is reset at the deal and at the result. Button
 * clicks send requests to the session and leave most screen changes to the events that follow.
 * Client position 6 is the seat whose cards go through mCard6h instead of mDeck.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using rallator.proto;
using UnityEngine;

public class GameMaubinh : Gamb4Scene {
    private const int DEPTH_DECK = 10;
    private const int DEPTH_CARD_6h = 14;
    /// <summary>
    /// Sorting depth of the effect panel, set well above the deck panel (3) and own-hand panel (4)
    /// so coin and type effects draw over the cards.
    /// </summary>
    private const int DEPTH_EFFECT = 50;
    /// <summary>
    /// Always set to false in SetupLayoutBinh; when true, setup continues without a player list and
    /// TestGame runs.
    /// </summary>
    private bool mTestGame;

    /// <summary>
    /// Holds the same ArrayList object as StaticData.listPlayer, so adding or removing players here
    /// also changes that list.
    /// </summary>
    protected ArrayList mArrMbPlayer;
    protected MaubinhDeck mDeck;
    protected CardMaubinh6h mCard6h;
    /// <summary>
    /// Table stake shown in the table info; falls back to 1000 when StaticData gives zero or less,
    /// and is replaced by event 12.
    /// </summary>
    protected long mTableBlind;

    /// <summary>
    /// Number of chi comparison events (262) received this round; 0 after the deal (13) and the
    /// result (14). Reaching 1 switches the screen into comparison mode, and ShowResultCompareChi
    /// uses the value to pick which chi row to reveal.
    /// </summary>
    private int mCurrentChi;
    /// <summary>
    /// Set by the super-win event (263); makes ShowGameResult show each player's money instead of
    /// 0.
    /// </summary>
    private bool mIsSuperWin;

    /// <summary>
    /// Ids passed to mActionBtnGroup.SetActiveGroup; CreateActionGroup registers buttons for every
    /// id except GROUP_NONE and GROUP_COMPARE_CHI.
    /// </summary>
    private const int GROUP_START          = 0;
    private const int GROUP_READY          = 1;
    private const int GROUP_NOT_READY      = 2;
    private const int GROUP_END_GAME       = 4;
    private const int GROUP_NONE           = -1;
    private const int GROUP_ARRANGE_DONE   = 5;
    private const int GROUP_ARRANGE        = 6;
    private const int GROUP_COMPARE_CHI    = 7;

    /// <summary>
    /// Each action id becomes the buttonId that ButtonActionClick switches on.
    /// </summary>
    private const int ACTION_START           = 1;
    private const int ACTION_READY           = 2;
    private const int ACTION_NOT_READY       = 3;
    private const int ACTION_DONE_GAME       = 4;
    private const int ACTION_SETTING         = 5;
    private const int ACTION_DONE_ARRANGE    = 7;
    private const int ACTION_START_ARRANGE   = 8;

    /// <summary>
    /// Shared countdown shown while players arrange; hidden on the first comparison, on a super win
    /// and on the result.
    /// </summary>
    private GameObject mGoRoundTime;

    private bool isSendEventAnalytic;
    private void LateUpdate()
    {
        // The flag limits the screen log to the first LateUpdate after the scene loads.
        if (!isSendEventAnalytic)
        {
            isSendEventAnalytic = true;
            RemoteConfigDataFake.Instance.LogScreen("Screen_play_MauBinh");
        }
    }
    public override void Start() {
        base.Start();
        // Layout must run after base.Start so the inherited seat mapping, avatars and button group
        // exist before they are filled.
        this.SetupLayoutBinh();
        // create help button below the menu button
        GameObject goButtonMenu  = GameObject.Find("AnchorTopLeft/ButtonMenu");
        GameObject goAnchorTopLeft = GameObject.Find("AnchorTopLeft");
        UnityEngine.Object objectMenu = Resources.Load("ButtonHelp", typeof(UnityEngine.Object));
        GameObject goButtonHelp = NGUITools.AddChild(goAnchorTopLeft, (GameObject)objectMenu);
        ButtonBaseScript buttonScript = goButtonHelp.GetComponent<ButtonBaseScript>();
        Vector2 v = goButtonMenu.transform.localPosition;
        // Places the help button 80 units below the menu button, in the same parent space.
        buttonScript.SetPostion(new Vector2(v.x, v.y - 80));
        buttonScript.callback = new ButtonBaseCallback(ButtonHelpClick);
    }
    public void ButtonHelpClick(GameObject go)
    {
        GameObject goAnchorleft = GameObject.Find("PanelPopup/AnchorLeft");
        // Returns without a help panel when the popup anchor is missing; otherwise every click
        // adds another panel instance.
        if (goAnchorleft == null)
        {
            return;
        }
        UnityEngine.Object panelHelp = Resources.Load("PanelHelpMb", typeof(UnityEngine.Object));
        NGUITools.AddChild(goAnchorleft, (GameObject)panelHelp);
    }

    private void SetupLayoutBinh() {
        this.mArrMbPlayer = StaticData.listPlayer;
        this.mTableBlind = StaticData.tableBlind;
        // A stake of zero or less falls back to 1000 so the info line never shows a non-positive
        // stake.
        if (this.mTableBlind <= 0) {
            this.mTableBlind = 1000;
        }
      
        this.mTestGame = false;

        // Without a player list, setup stops here, so no deck, own-hand panel, timer or effect
        // panel is created.
        if (mArrMbPlayer == null && !mTestGame)
        {
            return;
        }

        // Defaults to seat 6 when the local username is absent; with duplicate names, the last
        // match wins because the loop does not break.
        int myServerPos = 6;
        if (this.mArrMbPlayer != null)
        {
            foreach (BasePlayer p in this.mArrMbPlayer)
            {
                if (p.username == RallatorContext.GetInstance().username)
                {
                    myServerPos = p.serverPos;
                }
            }
            
        }

        // The mapping has to be built before the loop below reads mapServerPosToClientPos for each
        // player.
        this.CalculateGamePostionMapping(myServerPos);
        this.mGamePlaying = false;
        this.HideAllAvatar();

        // Decode object to UI
        if (this.mArrMbPlayer != null) {
            foreach (BasePlayer mbPlayer in this.mArrMbPlayer) {
                if (mbPlayer.isPlaying) {
                    this.mGamePlaying = true;
                }
                // clientPos set here is the key that GetPlayer, the deck, the effects and the
                // avatars use for this player from now on.
                int clientPos = this.mapServerPosToClientPos[mbPlayer.serverPos];
                mbPlayer.clientPos = clientPos;
                this.ShowInfoOnAvatar(mbPlayer);

                if (mbPlayer.isHost) {
                    this.mHostName = mbPlayer.username;
                }
            }
        }
        
        this.CheckShowInvite();
        this.CheckShowHostIcon();

        this.CreateActionGroup();

        GameObject goUIRoot = GameObject.Find("UI Root");
        
        // Add Deck maubinh
        GameObject objDeckMb = Resources.Load("PanelMbDeck") as GameObject;
        var addGo = NGUITools.AddChild(goUIRoot, objDeckMb);
        UIPanel panelMb = addGo.GetComponent<UIPanel>();
        panelMb.depth = 3;
        this.mDeck = addGo.GetComponent<MaubinhDeck>();
        this.mDeck.ShowDimBackground(false);
        // The deck and the effect panel both get the avatar-position callback so their animations
        // can start or end at a seat.
        this.mDeck.GetAvatarScreenPointFromClientPos = this.GetAvatarScreenPosition;
        
        // Add card 6h
        GameObject objCard6h = Resources.Load("PanelCardMb6h") as GameObject;
        GameObject addGo1 = NGUITools.AddChild(goUIRoot, objCard6h);
        UIPanel panelMb1 = addGo1.GetComponent<UIPanel>();
        panelMb1.depth = 4;
        this.mCard6h = addGo1.GetComponent<CardMaubinh6h>();

        // run time of player
        GameObject objRoundTimePrefab = Resources.Load("RoundRunTime") as GameObject;
        this.mGoRoundTime = NGUITools.AddChild(goUIRoot, objRoundTimePrefab);
        mGoRoundTime.transform.localPosition = Vector3.zero;
        this.mGoRoundTime.SetActive(false);
        this.mGoRoundTime.GetComponent<RoundTimeScript>().SetColorMode(2);

        GameObject goEffectPanel = NGUITools.AddChild(goUIRoot);
        goEffectPanel.name = "PanelEffect";
        UIPanel panelEffect = goEffectPanel.AddComponent<UIPanel>();
        panelEffect.depth = DEPTH_EFFECT;
        this.mEffect = goEffectPanel.AddComponent<EffectPanel>();
        this.mEffect.getAvatarScreenPointFromClientPos = this.GetAvatarScreenPosition;

        this.UpdateTableInfo();

        // Joining a table mid-round hides all buttons and shows a card view only at the seats of
        // players already playing; the toast is skipped on a resume.
        if (this.mGamePlaying) {
            this.mActionBtnGroup.SetActiveGroup(GROUP_NONE);
            foreach (BasePlayer mbPlayer in this.mArrMbPlayer) {
                if (mbPlayer.isPlaying) {
                    this.mDeck.InitCardView(mbPlayer.clientPos);
                }
            }
            if (!StaticData.isResume)
            {
                ShowToastMessage("Bàn đang chơi. Hãy chờ ít phút.");
            }
        } else {
            if (this.AmIHost()) {
                this.mActionBtnGroup.SetActiveGroup(GROUP_START);
            } else {
                this.mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
            }
        }
        // isResume is cleared before the resume request so a later layout of this scene does not
        // resume again.
        if (StaticData.isResume)
        {
            StaticData.isResume = false;
            RallatorContext.GetInstance().session.ResumeGame();
        }

        //test game
        if (this.mTestGame)
        {
            StartCoroutine(TestGame());
        }
    }

    /// <summary>
    /// After one second, shows the host start buttons and card views at client seats 0, 3 and 9
    /// without any server data.
    /// </summary>
    IEnumerator TestGame()
    {
        yield return new WaitForSeconds(1f);

        this.mActionBtnGroup.SetActiveGroup(GROUP_START);
        this.mDeck.InitCardView(0);
        this.mDeck.InitCardView(3);
        this.mDeck.InitCardView(9);

    }

    /// <summary>
    /// Uses the seat mapping built during setup, then adds the player to the shared list before
    /// drawing the avatar and updating the invite slot.
    /// </summary>
    public void PlayerJoin(BasePlayer bp) {
        int clientPos = this.mapServerPosToClientPos[bp.serverPos];
        bp.clientPos = clientPos;
        this.mArrMbPlayer.Add(bp);
        
        this.ShowInfoOnAvatar(bp);
        this.CheckShowInvite();
    }

    private void UpdateTableInfo() {
        // Builds a line such as "<short title>. Bàn:<table> - Cược:<formatted stake>" from the
        // current game code, the table name and mTableBlind.
        string txt = string.Format("{0}. Bàn:{1} - Cược:{2}", RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode),
            StaticData.tableName, RallatorUtil.FormatCurrencyAndRoundUp(this.mTableBlind));
        this.SetTableInfo(txt);
    }

    /// <summary>
    /// Registers one labelled button list per group id, all sharing ButtonActionClick; GROUP_START
    /// holds start and setting, and each other group holds one button.
    /// </summary>
    public void CreateActionGroup() {
        ButtonBaseCallback callback = new ButtonBaseCallback(this.ButtonActionClick);

        List<ActionItem> listActionStart = new List<ActionItem>();
        listActionStart.Add(new ActionItem(GameMaubinh.ACTION_START, "Bắt đầu"));
        listActionStart.Add(new ActionItem(GameMaubinh.ACTION_SETTING, "Cài đặt"));
        this.mActionBtnGroup.AddActionGroup(GameMaubinh.GROUP_START, listActionStart, callback, false);

        List<ActionItem> listActionReady = new List<ActionItem>();
        listActionReady.Add(new ActionItem(GameMaubinh.ACTION_NOT_READY, "Bỏ sẵn sàng"));
        this.mActionBtnGroup.AddActionGroup(GameMaubinh.GROUP_READY, listActionReady, callback, false);

        List<ActionItem> listActionNotReady = new List<ActionItem>();
        listActionNotReady.Add(new ActionItem(GameMaubinh.ACTION_READY, "Sẵn sàng"));
        this.mActionBtnGroup.AddActionGroup(GameMaubinh.GROUP_NOT_READY, listActionNotReady, callback, false);

        List<ActionItem> listActionEndGame = new List<ActionItem>();
        listActionEndGame.Add(new ActionItem(GameMaubinh.ACTION_DONE_GAME, "Ván mới"));
        this.mActionBtnGroup.AddActionGroup(GameMaubinh.GROUP_END_GAME, listActionEndGame, callback, false);

        List<ActionItem> listActionArrange = new List<ActionItem>();
        listActionArrange.Add(new ActionItem(GameMaubinh.ACTION_DONE_ARRANGE, "Xếp xong"));
        this.mActionBtnGroup.AddActionGroup(GameMaubinh.GROUP_ARRANGE, listActionArrange, callback, false);

        List<ActionItem> listActionArrangeDone = new List<ActionItem>();
        listActionArrangeDone.Add(new ActionItem(GameMaubinh.ACTION_START_ARRANGE, "Xếp lại"));
        this.mActionBtnGroup.AddActionGroup(GameMaubinh.GROUP_ARRANGE_DONE, listActionArrangeDone, callback, false);
    }

    protected virtual void ButtonActionClick(GameObject goBtn) {
        ButtonBaseScript script = goBtn.GetComponent<ButtonBaseScript>();
        switch (script.buttonId) {
            case GameMaubinh.ACTION_READY:
            case GameMaubinh.ACTION_NOT_READY:
                // Clears cards left from the last round before the ready toggle is sent, since the
                // next deal redraws them.
                this.mDeck.Reset();
                this.mCard6h.Reset();
                this.ShowDelayLoadingBox(1f);
        
                RallatorContext.GetInstance().session.ToggleReady();
                break;
            case GameMaubinh.ACTION_START:
                this.ShowDelayLoadingBox(1f);
                RallatorContext.GetInstance().session.StartGame();
                break;
            case GameMaubinh.ACTION_SETTING:
                this.ShowHostActionMenu();
                break;
            // Sends the hand with a leading flag: 0 for re-arranging, 1 for done. For example, ids
            // [a..m] become [0, a..m] here and [1, a..m] below; event 261 echoes lstInt[0] == 1 as
            // done.
            case GameMaubinh.ACTION_START_ARRANGE:
                this.ShowDelayLoadingBox(1f);
                List<int> lstBinh = this.mCard6h.GetListCardIdBinh();
                lstBinh.Insert(0, 0);
                RallatorContext.GetInstance().session.BinhArrangeCardDone(lstBinh);
                break;
            case GameMaubinh.ACTION_DONE_ARRANGE:
                this.ShowDelayLoadingBox(1f);
                List<int> lstBinh2 = this.mCard6h.GetListCardIdBinh();
                lstBinh2.Insert(0,1);
                RallatorContext.GetInstance().session.BinhArrangeCardDone(lstBinh2);
                break;
            // Returns the table to pre-game state: clears the cards, redraws each non-host's ready
            // mark, shows the host's plain name, and picks the start or ready buttons.
            case GameMaubinh.ACTION_DONE_GAME:
                this.mGamePlaying = false;
                this.mDeck.Reset();
                this.mCard6h.Reset();

                foreach (BasePlayer mbPlayer in this.mArrMbPlayer) {
                    if (!mbPlayer.isHost) {
                        this.PlayerChangeReadyStatus(mbPlayer.username, mbPlayer.isReady);
                    } else {
                        this.SetNameOnAvatar(mbPlayer.username);
                    }
                }

                // This choice overrides any group that PlayerChangeReadyStatus set for the local
                // player inside the loop above.
                if (this.AmIHost()) {
                    this.mActionBtnGroup.SetActiveGroup(GameMaubinh.GROUP_START);
                } else {
                    this.mActionBtnGroup.SetActiveGroup(GameMaubinh.GROUP_NOT_READY);
                }

                // A non-host pressing new game also sends a ready toggle at once.
                if (!this.AmIHost()) {
                    this.ShowDelayLoadingBox(1f);
                    RallatorContext.GetInstance().session.ToggleReady();
                }
                break;
        }
    }

    /// <summary>
    /// Linear search by client seat; returns the first match, or null when the seat is empty.
    /// </summary>
    protected override BasePlayer GetPlayer(int clientPos) {
        foreach (BasePlayer mbPlayer in this.mArrMbPlayer) {
            if (clientPos == mbPlayer.clientPos) {
                return mbPlayer;
            }
        }
        return null;
    }

    /// <summary>
    /// Linear search by username; returns the first match, or null when nobody has that name.
    /// </summary>
    protected BasePlayer GetPlayer(string username) {
        foreach (BasePlayer mbPlayer in this.mArrMbPlayer) {
            if (username == mbPlayer.username) {
                return mbPlayer;
            }
        }
        return null;
    }

    /// <summary>
    /// Stores the ready flag on the model; the button group changes only for the local non-host
    /// player, so the host keeps the start buttons.
    /// </summary>
    protected override void PlayerChangeReadyStatus(string username, bool ready) {
        base.PlayerChangeReadyStatus(username, ready);

        BasePlayer mbPlayer = this.GetPlayer(username);
        mbPlayer.isReady = ready;

        if (this.IsMe(username) && !this.AmIHost()) {
            if (ready) {
                this.mActionBtnGroup.SetActiveGroup(GameMaubinh.GROUP_READY);
            } else {
                this.mActionBtnGroup.SetActiveGroup(GameMaubinh.GROUP_NOT_READY);
            }
        }
    }

    /// <summary>
    /// Returns -1 when the username is not at the table.
    /// </summary>
    protected override int GetClientPositionFromUsername(string username) {
        foreach (BasePlayer mbPlayer in this.mArrMbPlayer) {
            if (username == mbPlayer.username) {
                return mbPlayer.clientPos;
            }
        }
        return -1;
    }

    /// <summary>
    /// Callback for the change-blind panel; it only sends the request, and mTableBlind changes when
    /// event 12 comes back.
    /// </summary>
    private void NewBlindSet(long koin) {
        RallatorContext.GetInstance().session.SetBlind(koin);
    }

    /// <summary>
    /// Host menu ids: 1 opens the stake panel with NewBlindSet as its callback, 2 opens the kick
    /// dialog over the whole player list.
    /// </summary>
    protected override void ButtonActionHostClick(int btnId) {
        base.ButtonActionHostClick(btnId);

        Debug.Log("------- Button Host Click:" + btnId);
        switch (btnId) {
            // change blind
            case 1:
                this.ShowPanelChangeBlind(this.NewBlindSet);
                break;
            // kick
            case 2:
                this.ShowKickDialog(this.mArrMbPlayer);
                break;
        }
    }

    public override void OnDispatch(KEvent kEvent) {
        // The base class handles the event first; the switch then adds table-specific handling by
        // event id.
        base.OnDispatch(kEvent);

        switch (kEvent.eventId) {
            // Server gửi Card Player maubinh
            case 33: {
                var customObject = kEvent.dataObject as CommonVectorValue;
                List<long> lisCards = customObject.lstIntValue;
                List<string> lstString = customObject.lstStringValue;

                List<int> lstCards = new List<int>();
                // Card ids arrive as longs and are narrowed to int one by one.
                for (int i = 0; i < lisCards.Count; i++) {
                    lstCards.Add((int) lisCards[i]);
                }
                
                mGamePlaying = true;
                RallatorUtil.PrintListInt(lstCards);
                // Only a full 13-card hand starts arranging for the local player; any other count
                // just marks the game as playing.
                if (lstCards.Count == 13) {
                    this.mMePlaying = true;
                    this.mActionBtnGroup.SetActiveGroup(GameMaubinh.GROUP_ARRANGE);
                    
                    // show roundtime thứ tự
                    this.mGoRoundTime.SetActive(true);
                    RoundTimeScript rttss1 = this.mGoRoundTime.GetComponent<RoundTimeScript>();
                    // Fixed 25-second arranging time here, whereas the deal event (13) uses
                    // mGameRoundTimeInSec.
                    int runtime = 25;
                    rttss1.SetTimeRunInfo(string.Empty, runtime);
                    rttss1.RunTimeCicle(0);
                    
                    this.mCard6h.InitCard(lstCards, false);
                    this.mCard6h.SetRunTime(runtime, 0);
                }

                break;
            }

            // Host changed or player kicked
            case 8: {
                var customObject = kEvent.dataObject as CommonVectorValue;
                var lstString = customObject.lstStringValue;
                var lstInt = customObject.lstIntValue;
                
                // lstString[0] is the player leaving or kicked, lstString[1] the new host, and
                // lstInt[0] == 1 marks a kick rather than a leave.
                string kickUsername = lstString[0];
                string kickUsername2 = kickUsername;
                string newHostName = lstString[1];
                int isKickAction = (int) lstInt[0];
                bool isKicked = isKickAction == 1;
                // Read before mHostName changes, so the "became host" toast shows only when the
                // host role moves to the local player.
                bool wasHost = this.AmIHost();
                
                // When the named player is the local one, only a kick has an effect: the kicked
                // flag is set and the table-list scene loads.
                if (this.IsMe(kickUsername)) {
                    if (isKicked) {
                        StaticData.isKicked = true;
                        Application.LoadLevel("SceneTables");
                    }
                } else {
                    // Removes the first matching player; the break is required because changing an
                    // ArrayList during foreach makes the next step of the enumerator throw.
                    foreach (BasePlayer bp in this.mArrMbPlayer) {
                        if (bp.username == kickUsername) {
                            this.PlayerLeaveTable(bp.clientPos);
                            this.mArrMbPlayer.Remove(bp);
                            break;
                        }
                    }
                    
                    if (isKicked) {
                        this.ShowToastMessage(kickUsername2 + " đã bị kick");
                    }
    
                    this.mHostName = newHostName;
                    this.CheckShowHostIcon();
                    if (!wasHost && this.AmIHost()) {
                        ShowToastMessage("Bạn đã thành chủ bàn", 2);
                    }
    
                    // Recomputes isHost for every remaining player from the new host name and
                    // redraws the host's avatar name.
                    foreach (BasePlayer mbPlayer in this.mArrMbPlayer) {
                        mbPlayer.isHost = mbPlayer.username == newHostName;
                        if (mbPlayer.isHost) {
                            this.SetNameOnAvatar(mbPlayer.username);
                        }
                    }
                    
                    // The start buttons appear for a new host only between rounds.
                    if (!this.mGamePlaying && this.AmIHost()) {
                        this.mActionBtnGroup.SetActiveGroup(GameMaubinh.GROUP_START);
                    }
                }
                break;
            }
            
            // Player join table
            case 7: {
                JoinTableResponse proto = kEvent.dataObject as JoinTableResponse;
                ArrayList lstPlayer = TablesScene.ParseListPlayer(proto);
                // Only the first parsed player from the join response is added.
                if (lstPlayer.Count > 0) {
                    BasePlayer bp = (BasePlayer) lstPlayer[0];
                    this.PlayerJoin(bp);
                }
                break;
            }

            // Server thông báo đổi giá tiền bàn chơi
            case 12: {
                var customObject = kEvent.dataObject as CommonVectorValue;
                var lstInt = customObject.lstIntValue;
                // lstInt[0] carries the new stake; it replaces mTableBlind and refreshes the info
                // line.
                long newBlind = lstInt[0];
                this.mTableBlind = newBlind;
                SoundMng.GetInstance().PlaySoundBlindChange();
                this.ShowToastMessage("Bàn thay đổi mức cược mới: " + newBlind);
                this.UpdateTableInfo();

                break;
            }
            
            // Server bắt đầu game
            case 13: {
                // Deal: resets the chi counter, marks every listed player as playing and not
                // ready, and shows face-down card views at their seats.
                mGamePlaying = true;
                mMePlaying = true;
                this.mCurrentChi = 0;
                this.mDeck.ShowDimBackground(false);

                var customObject = kEvent.dataObject as CommonVectorValue;
                var lstInt = customObject.lstIntValue;
                // lstInt holds the local player's dealt card ids, which go to the own-hand panel.
                List<int> lstBinh = RallatorUtil.ConvertListLongToInt(lstInt);

                foreach (BasePlayer mbPlayer in this.mArrMbPlayer) {
                    this.SetNameOnAvatar(mbPlayer.username);
                    // show roundtime thứ tự
                    this.mGoRoundTime.SetActive(true);
                    RoundTimeScript rttss1 = this.mGoRoundTime.GetComponent<RoundTimeScript>();
                    // Timer and own-hand countdown both use mGameRoundTimeInSec starting from zero
                    // elapsed time.
                    rttss1.SetTimeRunInfo(string.Empty, this.mGameRoundTimeInSec);
                    rttss1.RunTimeCicle(0);
                    
                    mbPlayer.isPlaying = true;
                    mbPlayer.isReady = false;
                    
                    this.mDeck.InitCardView(mbPlayer.clientPos);
                }
                SoundMng.GetInstance().PlaySoundDeal13();
                this.mCard6h.InitCard(lstBinh, true);
                this.mCard6h.SetRunTime(this.mGameRoundTimeInSec, 0);
                this.mActionBtnGroup.SetActiveGroup(GameMaubinh.GROUP_ARRANGE);
                break;
            }
            
            // Player arranged card
            case 261: {
                var customObject = kEvent.dataObject as CommonVectorValue;
                var lstInt = customObject.lstIntValue;
                var lstString = customObject.lstStringValue;

                // lstInt[0] == 1 means the player finished arranging; any other value means they
                // went back to arranging; lstString[0] names the player.
                int isDone = (int) lstInt[0];
                bool arrangeDone = isDone == 1;
                
                
                string username = lstString[0];
                BasePlayer mbPlayer = this.GetPlayer(username);
                int clientPos = mbPlayer.clientPos;
  
                if (arrangeDone) {
                    SoundMng.GetInstance().PlaySoundTing();
                    this.mDeck.SetArrangeDone(clientPos, true);
                } else {
                    this.mDeck.SetArrangeDone(clientPos, false);
                }
                
                // Seat 6 is the local hand: done locks it and shows the re-arrange button; undone
                // reopens it and passes the timer's RUN_TIME and mElapsedTime so the hand's
                // countdown continues rather than restarting.
                if (clientPos == 6) {
                    if (arrangeDone) {
                        this.mCard6h.SetDoneMode();
                        this.mActionBtnGroup.SetActiveGroup(GameMaubinh.GROUP_ARRANGE_DONE);
                    } else {
                        this.mCard6h.SetArrangeMode();

                        RoundTimeScript rts = this.mGoRoundTime.GetComponent<RoundTimeScript>();
                        this.mCard6h.SetRunTime(rts.RUN_TIME, rts.mElapsedTime);
                        this.mActionBtnGroup.SetActiveGroup(GameMaubinh.GROUP_ARRANGE);
                    }
                }

                break;
            }

            // Server result compare chi
            case 262: {
                var customObject = kEvent.dataObject as CommonVectorValue;
                var lstInt = customObject.lstIntValue;
                var lstString = customObject.lstStringValue;
                
                // lstInt holds every player's cards for this chi back to back, in the same player
                // order as the string groups.
                List<int> lstCardId = RallatorUtil.ConvertListLongToInt(lstInt);
                
                // decode
                // username1, typeChi, diffKoin, balace, +.....
                this.mCurrentChi ++;
                List<MaubinhChiResult> arrChiResult = new List<MaubinhChiResult>();

                // tim so luong card trong moi chi
                int countPlayer = 0;
                int countCard = 0;
                int countCardChi = lstCardId.Count;
                // Chi size comes from the total count: a multiple of 5 means 5 cards each,
                // otherwise 3. For example, 10 ids give 2 players of 5, 6 ids give 2 players of 3,
                // and 0 ids decode no players.
                if (countCardChi % 5 == 0) {
                    countPlayer = countCardChi / 5;
                    countCard = 5;
                } else {
                    countPlayer = countCardChi / 3;
                    countCard = 3;
                }
                // decode
                for (int i = 0; i < countPlayer; i++) {
                    List<int> lst = new List<int>();
                    for (int j = 0; j < countCard; j++) {
                        lst.Add(lstCardId[i*countCard + j]);
                    }
                    // Strings come in groups of four per player: index 0 the username, 1 the chi
                    // type, 3 the coin change; index 2 is not read.
                    string username = lstString[i*4];
                    int typeChi = short.Parse(lstString[i*4 + 1]);
                    long diffKoin = long.Parse(lstString[i*4 + 3]);
                    MaubinhChiResult chiResult = new MaubinhChiResult(username, typeChi, diffKoin);
                    chiResult.mLstCardId = lst;
                    arrChiResult.Add(chiResult);
                }

                // The first comparison of the round hides the timer, turns the local hand face
                // down, dims the deck, switches to the comparison group and redraws names.
                if (mCurrentChi == 1) {
                    this.mGoRoundTime.SetActive(false);
                    this.mCard6h.FlipDownToCompareChi();
                    this.mDeck.ShowDimBackground(true);
                    this.mActionBtnGroup.SetActiveGroup(GameMaubinh.GROUP_COMPARE_CHI);
                    foreach (BasePlayer mbPlayer in this.mArrMbPlayer) {
                        this.SetNameOnAvatar(mbPlayer.username);
                    }
                }
                
                // The coroutine runs synchronously up to its first yield, so it captures the
                // current chi number before the next event can change it.
                this.StartCoroutine(this.ShowResultCompareChi(arrChiResult));
                break;
            }

            case 14: {
                mMePlaying = false;
                // Result: the chi counter resets so the next round starts comparisons at chi 1
                // again.
                this.mCurrentChi = 0;

                GambResultResponse proto = kEvent.dataObject as GambResultResponse;
                
                this.mGoRoundTime.SetActive(false);
                // Removes the dark overlays from both card views and the deck dim before the
                // result effects run.
                this.mCard6h.ClearBlackLayoutForCards();
                this.mDeck.ClearBlackLayoutForCards();
                this.mDeck.ShowDimBackground(false);
                this.StartCoroutine(this.ShowGameResult(proto));
                break;
            }

            case 263: {
                // Super win: lstString[0] names the player, lstString[1] the hand type (0 if it
                // does not parse), and lstInt the cards to reveal.
                this.mGoRoundTime.SetActive(false);
                this.mIsSuperWin = true;
                var customObject = kEvent.dataObject as CommonVectorValue;
                var lstString = customObject.lstStringValue;
                var lstInt = customObject.lstIntValue;
                List<int> lstCardId = RallatorUtil.ConvertListLongToInt(lstInt);

                // decode
                // username1, typeBinh
                string username = lstString[0];
                int typeBinh;
                int.TryParse(lstString[1], out typeBinh);
                int clientPos = this.GetPlayer(username).clientPos;

                // Effect Binh
                string spriteEffectName = MaubinhChiChecker.getBinhSpriteName(typeBinh);
                this.mEffect.AddOnAvatarEffectToPos(clientPos, spriteEffectName);

                // show card
                
                if (clientPos == 6) {
                    this.mCard6h.ShowCard(lstCardId);
                } else {
                    this.mDeck.ShowCard(lstCardId, clientPos);
                }
                
                this.mDeck.ShowDimBackground(false);
                break;
            }
        }
    }
    
    IEnumerator ShowResultCompareChi(List<MaubinhChiResult> arrChiResult)
    {
        // Copied before the wait so a later comparison event cannot change which chi row this call
        // reveals.
        int chi = this.mCurrentChi;
        yield return new WaitForSeconds(1f);
        SoundMng.GetInstance().PlaySoundFlipCard();

        // For each player, shows the chi type effect on the avatar, reveals that chi's cards at
        // the seat, then floats the coin change.
        foreach (MaubinhChiResult chiResult in arrChiResult) {
            int clientPos = this.GetPlayer(chiResult.mUsername).clientPos;
            string spriteEffectName = MaubinhChiChecker.getBinhSpriteName(chiResult.mTypeChi);
            this.mEffect.AddOnAvatarEffectToPos(clientPos, spriteEffectName);
            if (clientPos == 6) {
                this.mCard6h.ShowCard(chiResult.mLstCardId, chi);
            } else {
                this.mDeck.ShowCard(chiResult.mLstCardId, chi, clientPos);
            }

            this.mEffect.AddKoinEffectToPos(clientPos, chiResult.mDiffKoin);
        }
    }

    IEnumerator ShowGameResult(GambResultResponse proto)
    {
        // Waits two seconds so the last comparison effects can play before the result.
        yield return new WaitForSeconds(2f);
        SoundMng.GetInstance().PlaySoundWin();
        bool needShowEndMoney = false;
        // First pass: one result with point 22 or 23 is enough to show money for every player in
        // the second pass.
        foreach (GambPlayerResult result in proto.lstResult) {
            int pointType = result.point;
            if (pointType == 22 || pointType == 23) {
                needShowEndMoney = true;
            }
        }

        Debug.Log("----- RESULT COUNT = " + proto.lstResult.Count);
        // Decode
        foreach (GambPlayerResult result in proto.lstResult) {
            Debug.Log("----- RESULT = " + result.username + "||" + result.money);
            string username = result.username;
            // Results for players no longer at the table are skipped.
            BasePlayer mbPlayer = this.GetPlayer(username);
            if (mbPlayer != null) {
                int pointType = result.point;
                long balance = result.balance;
                // Stays 0, so no coin amount is shown, unless one of the three conditions below
                // applies. For example, points 5, 22 and 7 set needShowEndMoney, and all three
                // players show result.money.
                long diffKoin = 0;
                int clientPos = mbPlayer.clientPos;
            
                // bogie or mauthau show fx + show money end game
                if (pointType == 22) {
                    string spriteEffectName = MaubinhChiChecker.getBinhSpriteName(22);
                    this.mEffect.AddOnAvatarEffectToPos(clientPos, spriteEffectName);
                } else if (pointType == 23) {
                    string spriteEffectName2 = MaubinhChiChecker.getBinhSpriteName(23);
                    this.mEffect.AddOnAvatarEffectToPos(clientPos, spriteEffectName2);
                }
                
                // A binh lủng or mậu thầu, a super win or position 0 each show the player's money.
                if (needShowEndMoney) {
                    diffKoin = result.money;
                }

                if (this.mIsSuperWin) {
                    diffKoin = result.money;
                }

                if (result.position == 0)
                {
                    diffKoin = result.money;
                }
                Debug.Log("----- RESULT  " + result.username + "||" + diffKoin);
                this.mEffect.AddKoinEffectToPos(clientPos, diffKoin);
                // The balance is updated for every player found, whether or not a coin amount is
                // shown.
                this.UpdatePlayerBalance(clientPos, balance);
            }
        }
        // The new-round button appears only after all result effects are queued.
        this.mActionBtnGroup.SetActiveGroup(GameMaubinh.GROUP_END_GAME);
    }

    /// <summary>
    /// Shows or hides the timer on the avatar at the player's seat; a username not found looks up
    /// seat -1, and a missing avatar returns without change.
    /// </summary>
    public void VisibleTime(string usrname, bool visible)
    {
        int clientPos = this.GetClientPositionFromUsername(usrname);
            GameObject avatarGo = (GameObject) this.mapClientPosToAvatar[clientPos];
            if (avatarGo == null) {
                return;
            }

            AvatarScript avatarGs = avatarGo.GetComponent<AvatarScript>();

            if (visible) {
                avatarGs.VisibleTime();
            } else {
                avatarGs.InvisibleTime();
            }
    }

}
