/*
 * Runs the client side of a Tien Len–style card table (with sam and solosam variants) on top of
 * Gamb4Scene: it seats players, builds the deck, hand and effect panels, and turns server events
 * into UI changes. Start builds the layout once from StaticData, and the base-class position
 * mapping must exist before any player is seated. Button presses in ButtonActionClick send
 * requests through the session, and OnDispatch applies the server's replies by eventId. Those
 * replies update the shared player list, the turn timer, the active button group and the mEndRound
 * flag. Card ids are translated between server and render numbering in both directions by two
 * mirror switch tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

public class GameTienlen : Gamb4Scene
{
    /// <summary>
    /// Panel depths used when SetupLayoutTienlen creates its panels; the effect panel sits at 11
    /// and the deck at 14, while the hand panel is given depth 0 directly there.
    /// </summary>
    private const System.Int32 DEPTH_CARD_6h = 10;
    private const System.Int32 DEPTH_EFFECT = 11;
    private const System.Int32 DEPTH_DECK = 14;

    /// <summary>
    /// Players at this table, shared by every lookup and event handler. Entries are BasePlayer or
    /// TienlenPlayer, and clientPos must be set on an entry before GetPlayer(int) or
    /// GetClientPositionFromUsername can find it.
    /// </summary>
    protected System.Collections.ArrayList mArrTlPlayer;

    /// <summary>
    /// Ids of the action-button groups registered in CreateActionGroup; only one group is active at
    /// a time through SetActiveGroup.
    /// </summary>
    private const System.Int32 GROUP_START = 0;
    private const System.Int32 GROUP_READY = 1;
    private const System.Int32 GROUP_NOT_READY = 2;
    private const System.Int32 GROUP_END_GAME = 4;
    private const System.Int32 GROUP_DANH_SKIP = 5;
    private const System.Int32 GROUP_DANH = 6;
    private const System.Int32 GROUP_NONE = 7;
    
    /// <summary>
    /// Button ids passed to ActionItem; ButtonActionClick switches on the clicked button's buttonId
    /// against these values.
    /// </summary>
    private const System.Int32 ACTION_NONE = 0;
    private const System.Int32 ACTION_START = 1;
    private const System.Int32 ACTION_READY = 2;
    private const System.Int32 ACTION_NOT_READY = 3;
    private const System.Int32 ACTION_DONE_GAME = 4;
    private const System.Int32 ACTION_DANH = 5;
    private const System.Int32 ACTION_SKIP = 6;
    private const System.Int32 ACTION_SETTING = 7;

    /// <summary>
    /// Ids arriving in ButtonActionHostClick from the host action menu opened by the settings
    /// button.
    /// </summary>
    private const System.Int32 HOST_ACTION_CHANGEBLIND = 1;
    private const System.Int32 HOST_ACTION_KICK_PLAYER = 2;

    /// <summary>
    /// Values matched against KEvent.eventId in OnDispatch; each one decides how kEvent.dataObject
    /// is cast and read.
    /// </summary>
    private const System.Int32 EVENT_TL_PLAYER_JOIN = 7;
    private const System.Int32 EVENT_GAME_KICK_RESULT = 8;
    private const System.Int32 EVENT_GAME_CHANGE_TABLE_BLIND = 12;
    private const System.Int32 EVENT_TLMB_START_GAME = 13;
    private const System.Int32 EVENT_TLMB_GAME_END = 14;
    private const System.Int32 EVENT_TLMB_DROP_OR_SKIP = 17;
    private const System.Int32 EVENT_TLMB_DROP_RESULT = 18;
    private const System.Int32 EVENT_TLMB_START_GAME_DEAL = 33;

    /// <summary>
    /// Table area for dropped and shown cards; it is created in SetupLayoutTienlen, so it is null
    /// before Start has run.
    /// </summary>
    protected TienlenDeck mDeck;
    /// <summary>
    /// The local player's hand; it supplies the selected cards for a drop and the card info used to
    /// animate the local player's own drops.
    /// </summary>
    protected CardDragDropScript mCard6h;

    /// <summary>
    /// Current bet level shown in the table title; it is set from StaticData at setup and replaced
    /// by EVENT_GAME_CHANGE_TABLE_BLIND.
    /// </summary>
    protected System.Int64 mTableBlind;
    
    /// <summary>
    /// Switches the button handlers and setup to canned local demos instead of session calls;
    /// SetupLayoutTienlen resets it to false.
    /// </summary>
    protected Boolean mTestGame = false;

    /// <summary>
    /// True when the next player leads a fresh round. SetOnTurn then offers only the play button,
    /// without skip. It is set true at game start, false after every drop, and taken from the
    /// server flag on skips and kicks.
    /// </summary>
    protected Boolean mEndRound = true;

    /// <summary>
    /// Makes LateUpdate log the screen view once per scene instance.
    /// </summary>
    private bool isSendEventAnalytic = false;

    public GameTienlen()
    {
    }

    /// <summary>
    /// The base scene must start first, because SetupLayoutTienlen relies on base members such as
    /// mActionBtnGroup and the position mapping it fills.
    /// </summary>
    public override void Start()
    {
        base.Start();
        SetupLayoutTienlen();
    }

    /// <summary>
    /// Runs after every frame's updates, but the flag limits the screen log to the first frame.
    /// </summary>
    private void LateUpdate()
    {
        if (!isSendEventAnalytic)
        {
            isSendEventAnalytic = true;
            SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogScreen("Screen_play_TienLen");
        }
    }

    /// <summary>
    /// Builds the whole table from StaticData in a fixed order: seat mapping, avatars, button
    /// groups, then the deck, hand and effect panels, then the initial button group and an optional
    /// resume. If there is no player list, it stops before any UI is created.
    /// </summary>
    private void SetupLayoutTienlen()
    {
        
        mArrTlPlayer = StaticData.listPlayer;

        // Because of this reset, the early return below depends only on the player list, and the
        // TestGame call at the end is never reached.
        mTestGame = false;
        if (mArrTlPlayer == null && !mTestGame)
        {
            return;
        }

        // Fallback server position when the local username is not in the list; the position found
        // in the loop replaces it.
        Int32 myPos = 6;

        if (mArrTlPlayer != null)
        {
            //Tim server position cua minh
            foreach (TienlenPlayer pl in mArrTlPlayer)
            {
                if (pl.username == RallatorContext.GetInstance().username)
                {
                    myPos = pl.serverPos;
                }
            }
        }

        // This must run before the seating loop, since that loop reads mapServerPosToClientPos for
        // every player.
        CalculateGamePostionMapping(myPos);

        mGamePlaying = false;
        //Init ui avatar info
        HideAllAvatar();

        string code = RallatorContext.GetInstance().currentGameCode;
        // In sam and solosam the other players' card counters are not shown, either here or during
        // play.
        bool isKemLa = (code == "sam" || code == "solosam");

        if (mArrTlPlayer != null)
        {
            foreach (TienlenPlayer pl in mArrTlPlayer)
            {
                if (pl.isPlaying)
                {
                    mGamePlaying = true;
                }

                //Cac players
                Int32 clientPos = mapServerPosToClientPos[pl.serverPos];
                // The client position is stored on the player so that later lookups by seat or
                // username do not need the mapping again.
                pl.clientPos = clientPos;

                ShowInfoOnAvatar(pl);
                // A player with no cards left gets no counter; any positive count is drawn unless
                // the game is a sam variant.
                if (pl.numCardLeft > 0)
                {
                    if (!isKemLa)
                        ShowCardLeft(clientPos, pl.numCardLeft);
                } 
                if (pl.isHost)
                {
                    mHostName = pl.username;
                }
            }
        }
        // Invite and host icons depend on the seats filled and mHostName just set in the loop, so
        // these calls come after it.
        CheckShowInvite();
        CheckShowHostIcon();

        ///// UI
        CreateActionGroup();

        GameObject uiRoot = GameObject.Find("UI Root");


        // Each panel is its own child of "UI Root" with its own UIPanel, so the depth values
        // decide which one is drawn over the others.
        GameObject goDeck = NGUITools.AddChild(uiRoot);
        goDeck.name = "PanelDeck";
        UIPanel pnDeck = goDeck.AddComponent<UIPanel>();
        pnDeck.depth = DEPTH_DECK;
        mDeck = goDeck.AddComponent<TienlenDeck>();
        // The deck and the effect panel both receive GetAvatarScreenPosition, so they can place
        // cards and effects at a seat from its client position alone.
        mDeck.GetAvatarScreenPointFromClientPos = GetAvatarScreenPosition;


        GameObject goCard6h = NGUITools.AddChild(uiRoot);
        goCard6h.name = "PanelCard6h";
        UIPanel pnCard6h = goCard6h.AddComponent<UIPanel>();
        // The hand panel uses depth 0, below both the effect panel (11) and the deck (14).
        pnCard6h.depth = 0;
        mCard6h = goCard6h.AddComponent<CardDragDropScript>();
        mCard6h.SetModeTienlen();

        GameObject goEffect = NGUITools.AddChild(uiRoot);
        goEffect.name = "PanelEffect";
        UIPanel pnEffect = goEffect.AddComponent<UIPanel>();
        pnEffect.depth = DEPTH_EFFECT;

        mEffect = goEffect.AddComponent<EffectPanel>();
        mEffect.getAvatarScreenPointFromClientPos = GetAvatarScreenPosition;

        // The title needs the blind value, so UpdateTableInfo is called only after it is copied.
        mTableBlind = StaticData.tableBlind;

        UpdateTableInfo();
        // This choice overrides the group that CreateActionGroup activated. A running game shows
        // no buttons; otherwise the host sees Start and Settings, and everyone else sees the Ready
        // button.
        if (mGamePlaying)
        {
            mActionBtnGroup.SetActiveGroup(GROUP_NONE, true);
            if (!StaticData.isResume)
            {
                ShowToastMessage("Bàn đang chơi. Hãy chờ ít phút.");
            }
        }
        else
        {
            if (AmIHost())
            {
                mActionBtnGroup.SetActiveGroup(GROUP_START, true);                
            }
            else
            {
                mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY, true);
               
            }
        }
        // The flag is cleared before ResumeGame is requested, so a later setup in the same session
        // does not resume again, and the "table is playing" toast above is skipped for resumed
        // games.
        if (StaticData.isResume)
        {
            StaticData.isResume = false;
            RallatorContext.GetInstance().session.ResumeGame();
        }
        if (mTestGame)
        {
            TestGame();
        }
    }

    /// <summary>
    /// Puts a fixed hand of render ids into the hand panel and shows the start group, without any
    /// server contact.
    /// </summary>
    private void TestGame()
    {
        mCard6h.InitCard(new List<int>{1,2,3,4,5,6,7,45,47,49});
        mActionBtnGroup.SetActiveGroup(GROUP_START, true);
    }

    /// <summary>
    /// Title format is "&lt;game title&gt;. Bàn:&lt;table name&gt; - Cược:&lt;formatted blind&gt;";
    /// it is called again whenever the blind changes.
    /// </summary>
    private void UpdateTableInfo()
    {
        String info = String.Format("{0}. Bàn:{1} - Cược:{2}", RallatorUtil.GetGameTitleFromCode(RallatorContext.GetInstance().currentGameCode) , StaticData.tableName, RallatorUtil.FormatCurrency(mTableBlind));
        Debug.Log("------- Game code:" + RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode));
        SetTableInfo(info);
    }

    /// <summary>
    /// Registers all six button groups with the same click callback. Two groups hold the play
    /// button (ACTION_DANH): GROUP_DANH has only that button, and GROUP_DANH_SKIP also has Skip.
    /// SetOnTurn picks between them from mEndRound.
    /// </summary>
    public virtual void CreateActionGroup()
    {
        ButtonBaseCallback callback = new ButtonBaseCallback(ButtonActionClick);
        //Start Game
        List<ActionItem> startItems = new List<ActionItem>();
        startItems.Add(new ActionItem(ACTION_START, "Bắt đầu"));
        startItems.Add(new ActionItem(ACTION_SETTING, "Cài đặt"));
        mActionBtnGroup.AddActionGroup(GROUP_START, startItems, callback, false);

        //Ready Game
        List<ActionItem> readyItems = new List<ActionItem>();
        readyItems.Add(new ActionItem(ACTION_NOT_READY, "Bỏ sẵn sàng"));
        mActionBtnGroup.AddActionGroup(GROUP_READY, readyItems, callback, false);

        //Not Ready Game
        List<ActionItem> notreadyItems = new List<ActionItem>();
        notreadyItems.Add(new ActionItem(ACTION_READY, "Sẵn sàng"));
        mActionBtnGroup.AddActionGroup(GROUP_NOT_READY, notreadyItems, callback, false);

        //End Game
        List<ActionItem> endItems = new List<ActionItem>();
        endItems.Add(new ActionItem(ACTION_DONE_GAME, "Ván mới"));
        mActionBtnGroup.AddActionGroup(GROUP_END_GAME, endItems, callback, false);
        
        //Danh Game & Skip
        List<ActionItem> danhSkipItems = new List<ActionItem>();
        danhSkipItems.Add(new ActionItem(ACTION_SKIP, "Bỏ lượt"));
        danhSkipItems.Add(new ActionItem(ACTION_DANH, "Đánh bài"));
        mActionBtnGroup.AddActionGroup(GROUP_DANH_SKIP, danhSkipItems, callback, false);

        //Danh Game
        List<ActionItem> danhItems = new List<ActionItem>();
        danhItems.Add(new ActionItem(ACTION_DANH, "Đánh bài"));
        mActionBtnGroup.AddActionGroup(GROUP_DANH, danhItems, callback, false);

        // This activation is temporary; SetupLayoutTienlen sets the real starting group right
        // after this method returns.
        mActionBtnGroup.SetActiveGroup(GROUP_DANH_SKIP, true);
    }

    /// <summary>
    /// A linear search by username that returns -1 when nobody matches. After a player is removed
    /// from the list, their name resolves to -1.
    /// </summary>
    protected override int GetClientPositionFromUsername(string username)
    {
        foreach (BasePlayer pl in mArrTlPlayer)
        {
            if (username == pl.username)
            {
                return pl.clientPos;
            }
        }
        return -1;
    }

    /// <summary>
    /// After the base update, the player's ready flag is stored; only the local non-host player's
    /// button group follows the new state.
    /// </summary>
    protected override void PlayerChangeReadyStatus(string username, bool ready)
    {
        base.PlayerChangeReadyStatus(username, ready);
        BasePlayer bplayer = GetPlayer(username);
        bplayer.isReady = ready;

        // The host never toggles ready and keeps the Start group, so only a non-host's own change
        // swaps Ready and Not ready.
        if (IsMe(username) && !AmIHost())
        {
            if (ready)
            {
                mActionBtnGroup.SetActiveGroup(GROUP_READY, true);
            }
            else
            {
                mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY, true);
            }
        }

    }

    /// <summary>
    /// Returns the first player with this username, or null when none matches.
    /// </summary>
    protected BasePlayer GetPlayer(string username)
    {
        foreach (BasePlayer pl in mArrTlPlayer)
        {
            if (username == pl.username)
            {
                return pl;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first player seated at this client position, or null for an empty seat.
    /// </summary>
    protected override BasePlayer GetPlayer(int clientPos)
    {
        foreach (BasePlayer pl in mArrTlPlayer)
        {
            if (clientPos == pl.clientPos)
            {
                return pl;
            }
        }
        return null;
    }

    #region Event Handler

    /// <summary>
    /// The seat must be mapped before the player is added, because the avatar and later lookups use
    /// clientPos.
    /// </summary>
    private void PlayerJoin(TienlenPlayer bp)
    {
        Int32 clientPos = mapServerPosToClientPos[bp.serverPos];
        bp.clientPos = clientPos;
        mArrTlPlayer.Add(bp);
        ShowInfoOnAvatar(bp);
        CheckShowInvite();
    }


    /// <summary>
    /// Moves the turn timer to the named player and chooses the button group: the local player gets
    /// play-only when leading a new round, or play plus skip otherwise; everyone else sees no
    /// buttons.
    /// </summary>
    public void SetOnTurn(String turn)
    {
        // An empty username leaves the current timers and buttons untouched.
        if (turn == String.Empty)
        {
            return;
        }

        // Timers are stopped before the lookup, so an unknown username leaves no timer running and
        // the buttons unchanged.
        StopAllAvatarRunTime();

        BasePlayer pl = GetPlayer(turn);
        if (pl == null)
        {
            return;
        }

        //hienj view cho thang` o vi tri turn
        StartAvatarRunTime(pl.clientPos);

        //Button Action
        if (IsMe(turn))
        {
            // For example, after a DROP_RESULT sets mEndRound to false and hands the turn to the
            // local player, GROUP_DANH_SKIP appears; after a skip that ends the round, only
            // GROUP_DANH appears.
            if (mEndRound)
            {
                mActionBtnGroup.SetActiveGroup(GROUP_DANH, true);
            }
            else
            {
                mActionBtnGroup.SetActiveGroup(GROUP_DANH_SKIP, true);
            }
        }
        else
        {
            mActionBtnGroup.SetActiveGroup(GROUP_NONE, true);
        }
    }

    #endregion

    #region Button Action Click

    /// <summary>
    /// Handles clicks on the action buttons by buttonId. Most cases show a one-second loading box
    /// and then send one session request; the reply arrives later through OnDispatch.
    /// </summary>
    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        ButtonBaseScript btnSc = goBtn.GetComponent<ButtonBaseScript>();
        Debug.Log("------ button action click :" + btnSc.buttonId);
        switch (btnSc.buttonId)
        {
            // Ready and Not ready both send the same toggle; the server decides the new state. The
            // table and hand are cleared first, so leftovers from the last game are gone before
            // the next one.
            case ACTION_READY:
            case ACTION_NOT_READY:
                Debug.Log("ready");
                mDeck.ClearCardOnTable();
                mCard6h.ClearCard();
                ShowDelayLoadingBox(1f);
                RallatorContext.GetInstance().session.ToggleReady();
                break;
            // In test mode this only shows chat bubbles at the four seats 0, 3, 6 and 9.
            case ACTION_START:
                if (mTestGame)
                {
                    mEffect.AddChatToPos(0, "This is test message");
                    mEffect.AddChatToPos(3, "This is test message");
                    mEffect.AddChatToPos(9, "This is test message");
                    mEffect.AddChatToPos(6, "This is test message");
                }
                else
                {
                    ShowDelayLoadingBox(1f);
                    //Send to server
                    RallatorContext.GetInstance().session.StartGame();
                }
                break;
            // The test branch chains effects: each coin effect is passed the negative duration
            // returned by the first effect call.
            case ACTION_DANH:
                if (mTestGame)
                {
                    Single duration = mEffect.AddEffectToPos(3, "mb_sapbachi");
                    mEffect.AddEffectToPos(6, "mb_mauthau");
                    mEffect.AddEffectToPos(9, "mb_sanhrong");
                    mEffect.AddEffectToPos(0, "mb_tuquychigiua");

                    mEffect.AddKoinEffectToPos(3, 123456, -duration);
                    mEffect.AddKoinEffectToPos(6, -(123456 + 127), -duration);
                    mEffect.AddKoinEffectToPos(9, -4444, -duration);
                    mEffect.AddKoinEffectToPos(0, -11, -duration);
                }
                else
                {
                    //Get Card
                    List<Int32> arrRenderCard = mCard6h.GetSelectedCard(false);
                    // An empty selection sends nothing and shows a toast asking the player to
                    // choose cards.
                    if (arrRenderCard.Count > 0)
                    {
                        // The hand works in render ids, but the server expects its own ids. For
                        // example, selected render ids [10, 0] are sent as [3, 44].
                        List<Int32> arrCard = ConvertCardRenderToTienLen(arrRenderCard);
                        ShowDelayLoadingBox(1f);
                        //Send to server
                        RallatorContext.GetInstance().session.TLDropCard(arrCard);
                    }
                    else
                    {
                        ShowToastMessage("Hãy chọn quân bài để đánh");
                    }
                }
                break;
            // Skip sends only a request; the skip itself is shown when EVENT_TLMB_DROP_OR_SKIP
            // arrives.
            case ACTION_SKIP:
                ShowDelayLoadingBox(1f);
                RallatorContext.GetInstance().session.TLSkipTurn();
                break;
            // Resets the table locally after a finished game, without waiting for the server.
            // Non-hosts pass their current ready flag back through PlayerChangeReadyStatus to
            // refresh their avatar, while the host only has its name redrawn.
            case ACTION_DONE_GAME:
                mGamePlaying = false;
                mDeck.ClearCardOnTable();
                mCard6h.ClearCard();
                // Iterating the list without changing it is fine here; PlayerChangeReadyStatus
                // only changes fields.
                foreach (BasePlayer pl in mArrTlPlayer)
                {
                    if (!pl.isHost)
                    {
                        PlayerChangeReadyStatus(pl.username, pl.isReady);
                    }
                    else
                    {
                        SetNameOnAvatar(pl.username);
                    }
                }
                if (AmIHost())
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_START, true);
                }
                else
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY, true);
                }
                // A non-host's "new game" also sends a ready toggle, after the Not ready group has
                // already been set above; the server's reply then updates the buttons again.
                if (!AmIHost())
                {
                    ShowDelayLoadingBox(1f);
                    RallatorContext.GetInstance().session.ToggleReady();
                }
                break;
            case ACTION_SETTING:
                ShowHostActionMenu();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs the base handling first and then opens the matching panel. Changing the blind sends the
    /// chosen value through KoinBlindSet, and kicking offers the current player list.
    /// </summary>
    protected override void ButtonActionHostClick(Int32 btnId)
    {
        base.ButtonActionHostClick(btnId);
        Debug.Log("------- Button Host Click:" + btnId);
        switch (btnId)
        {
            case HOST_ACTION_CHANGEBLIND:
                ShowPanelChangeBlind(new PanelKoinSlider.KoinSelectDelegate(KoinBlindSet));
                break;
            case HOST_ACTION_KICK_PLAYER:
                ShowKickDialog(mArrTlPlayer);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Callback for the blind slider; it only sends the value. mTableBlind changes when the server
    /// broadcasts EVENT_GAME_CHANGE_TABLE_BLIND.
    /// </summary>
    private void KoinBlindSet(Int64 koin)
    {
        RallatorContext.GetInstance().session.SetBlind(koin);
    }
    #endregion


    /// <summary>
    /// The base class sees every event first. The cases below read positional fields of
    /// CommonVectorValue or typed responses, so an event with fewer fields than a case reads throws
    /// an index exception.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            // Used for dealing on resume or rejoin. lstIntValue holds [dealer index, own card
            // ids..., -1, table card ids...]. For example, [2, 5, 17, -1, 30, 31] gives dealer
            // index 2, hand [5, 17] and table [30, 31].
            case EVENT_TLMB_START_GAME_DEAL:
                CommonVectorValue vt = (CommonVectorValue)kEvent.dataObject;
                List<Int64> arrIntValue = vt.lstIntValue;
                // A negative dealer index means no turn is set from this event.
                Int32 dealerPos = (Int32)arrIntValue[0];
                Int32[] arrDealerPos = { 0, 9, 6, 3 };
                Int32 dealerClientPos = -1;
                // The index selects from {0, 9, 6, 3}; with index 2 this gives 6. The value is
                // then used as a server position key in mapServerPosToClientPos.
                if (dealerPos >= 0)
                {
                    dealerClientPos = arrDealerPos[dealerPos];
                }

                Int32 startCardListPos = 0;
                List<Int32> arrCardLocal = new List<Int32>();
                List<Int32> arrCardTable = new List<Int32>();
                // Own cards start at index 1 and run until the first -1.
                for (Int32 i = 1; i < arrIntValue.Count; i++)
                {
                    Int32 cardId = (Int32)arrIntValue[i];
                    if (cardId != -1)
                    {
                        arrCardLocal.Add(cardId);
                    }
                    else
                    {
                        // The table cards start just after the separator. The vector must contain
                        // a -1: without it startCardListPos stays 0, and every element, the dealer
                        // index included, is copied as a table card.
                        startCardListPos = i + 1;
                        break;
                    }
                }
                for (Int32 i = startCardListPos; i < arrIntValue.Count; i++)
                {
                    arrCardTable.Add((Int32)arrIntValue[i]);
                }

                if (dealerClientPos >= 0)
                {
                    // The mapped client position must hold a seated player, because the username
                    // is read from GetPlayer's result.
                    Int32 dealerTurnPos = mapServerPosToClientPos[dealerClientPos];
                    SetOnTurn(GetPlayer(dealerTurnPos).username);
                }

                List<Int32> arrCard = ConvertCardTienLenToRender(arrCardLocal);
                List<Int32> arrCardOnTable = ConvertCardTienLenToRender(arrCardTable);

                // Both lists are converted to render ids before they reach the hand and the deck.
                mCard6h.InitCard(arrCard, false);
                mDeck.SetCardOnTable(arrCardOnTable);
                break;
            // Only the first parsed player of the join response is seated; an empty list is
            // ignored.
            case EVENT_TL_PLAYER_JOIN:
                JoinTableResponse rsp = (JoinTableResponse)kEvent.dataObject;
                ArrayList arrUser = TablesScene.ParseListPlayer(rsp);
                if (arrUser.Count > 0)
                {
                    TienlenPlayer bp = (TienlenPlayer)arrUser[0];
                    PlayerJoin(bp);
                }
                break;
            // The first integer is the new blind. The title, a sound and a toast are all updated
            // from it.
            case EVENT_GAME_CHANGE_TABLE_BLIND:
                CommonVectorValue blindResultVt = (CommonVectorValue)kEvent.dataObject;
                List<Int64> arrBlindResultInt = blindResultVt.lstIntValue;
                mTableBlind = arrBlindResultInt[0];
                UpdateTableInfo();
                SoundMng.GetInstance().PlaySoundBlindChange();
                ShowToastMessage(String.Format("Bàn thay đổi mức cược mới : {0}", mTableBlind));
                break;
            // Strings are [leaving user, new host, user whose turn it is]; integers are [1 if
            // kicked, 1 if the round has ended]. Both flags are 1/0 checks, so any other value
            // counts as false.
            case EVENT_GAME_KICK_RESULT:
                CommonVectorValue kickResultVt = (CommonVectorValue)kEvent.dataObject;
                List<String> arrKickResultString = kickResultVt.lstStringValue;
                List<Int64> arrKickResultInt = kickResultVt.lstIntValue;
                String username = arrKickResultString[0];
                String newHostUsername = arrKickResultString[1];
                String currentUsernameTurn = arrKickResultString[2];
                Int32 iskicked = (Int32)arrKickResultInt[0];
                Boolean isKicked = (iskicked == 1);
                Int32 is_end_ref = (Int32)arrKickResultInt[1];
                mEndRound = (is_end_ref == 1);

                // This is checked before mHostName is overwritten, so the toast appears only when
                // the local player has just become host.
                if (IsMe(newHostUsername) && !IsMe(mHostName))
                {
                    ShowToastMessage("Bạn đã thành chủ bàn", 2.0f);
                }
                mHostName = newHostUsername;
                CheckShowHostIcon();
                // The local player's own kick leaves the scene for SceneTables and sets
                // StaticData.isKicked. If the local user leaves without being kicked, nothing else
                // happens in this branch.
                if (IsMe(username))
                {
                    if (isKicked)
                    {
                        StaticData.isKicked = true;
                        Application.LoadLevel("SceneTables");
                    }
                }
                else
                {
                    if (isKicked)
                    {
                        String toast = String.Format("{0} đã bị kick", GetPlayer(username).screenName);
                        ShowToastMessage(toast);
                    }
                    // Removes the leaving player's avatar and list entry.
                    foreach (BasePlayer bp in mArrTlPlayer)
                    {
                        if (bp.username == username)
                        {
                            PlayerLeaveTable(bp.clientPos);
                            mArrTlPlayer.Remove(bp);
                            // The break is needed: changing an ArrayList and then continuing its
                            // foreach would throw InvalidOperationException.
                            break;
                        }
                    }

                    // Host flags are rebuilt from the new host's name, so at most the named player
                    // stays marked as host.
                    foreach (BasePlayer bp in mArrTlPlayer)
                    {
                        bp.isHost = (bp.username == newHostUsername);
                        if (bp.isHost)
                        {
                            SetNameOnAvatar(bp.username);
                        }
                    }
                    // During a game the turn moves to the user named by the server, and the
                    // dropped cards are cleared if that also ended the round.
                    if (mGamePlaying)
                    {
                        SetOnTurn(currentUsernameTurn);
                        if (mEndRound)
                        {
                            mDeck.ClearDropCard();
                        }
                    }
                    else
                    {
                        // Between games a host is offered Start, unless the end-game "Ván mới"
                        // group is still showing.
                        if (AmIHost() && mActionBtnGroup.mCurrentGroup != GROUP_END_GAME)
                        {
                            mActionBtnGroup.SetActiveGroup(GROUP_START, true);
                        }
                    }
                }
                CheckShowInvite();
                // The lookup runs after the removal above, so it finds a seat only for the local
                // user, and that is the only case in which the result is used.
                Int32 ckClientPos = GetClientPositionFromUsername(username);
                if (IsMe(username))
                {
                    HideCardLeft(ckClientPos);
                }
                break;
            // lstIntValue is the local player's dealt hand in server ids, and for non-sam games
            // lstStringValue[0] is the first player to act.
            case EVENT_TLMB_START_GAME:
                Debug.LogError("StartGame");
                mGamePlaying = true;
                mMePlaying = true;
                // A new game opens with a fresh round, so the first player's SetOnTurn offers play
                // only.
                mEndRound = true;

                CommonVectorValue startGameVt = (CommonVectorValue)kEvent.dataObject;
                List<Int64> arrIntStartGame = startGameVt.lstIntValue;
                List<String> arrStringStartGame = startGameVt.lstStringValue;

                // Ready flags are cleared for everyone and names redrawn, so the ready marks from
                // the lobby disappear.
                List<Int32> arrCardStart = ConvertCardTienLenToRender(RallatorUtil.ConvertListLongToInt(arrIntStartGame));
                foreach (BasePlayer pl in mArrTlPlayer)
                {
                    pl.isReady = false;
                    SetNameOnAvatar(pl.username);
                }

                SoundMng.GetInstance().PlaySoundDeal13();

                mCard6h.InitCard(arrCardStart);
                // Sam variants skip the server's turn string and call TweekStartGameForSam
                // instead, which does nothing here but can be overridden.
                if (RallatorContext.GetInstance().currentGameCode != "sam" && RallatorContext.GetInstance().currentGameCode != "solosam")
                {
                    String turn = arrStringStartGame[0];


                    SetOnTurn(turn);
                }
                else
                {
                    TweekStartGameForSam();
                }


                String gameCode = RallatorContext.GetInstance().currentGameCode;
                bool isKemLa = (gameCode == "sam" || gameCode == "solosam");
                // Every other player's counter starts at a fixed 13, since only the local hand is
                // sent.
                if (!isKemLa)
                {
                    foreach (BasePlayer pl in mArrTlPlayer)
                    {
                        if (!IsMe(pl.username))
                        {
                            String myUsername = pl.username;
                            Int32 myClientPos = GetClientPositionFromUsername(myUsername);
                            ShowCardLeft(myClientPos, 13);
                        }
                    }
                }
                break;
            // Strings are [user who skipped, user to act next]; the first integer is 1 when the
            // skip ended the round.
            case EVENT_TLMB_DROP_OR_SKIP:
                CommonVectorValue dropOrSkipVt = (CommonVectorValue)kEvent.dataObject;
                List<Int64> arrIntDropOrSkip = dropOrSkipVt.lstIntValue;
                List<String> arrStringDropOrSkip = dropOrSkipVt.lstStringValue;


                // The "Bỏ lượt" status is shown at the skipper's seat, found from this name.
                String myUsernameDropOrSkip = arrStringDropOrSkip[0];

                String currUsername = arrStringDropOrSkip[1];
                Int64 isEndRound = arrIntDropOrSkip[0];
                // mEndRound must be updated before SetOnTurn below, because SetOnTurn reads it to
                // choose play-only or play-plus-skip.
                mEndRound = (isEndRound == 1);
                if (mEndRound)
                {
                    mDeck.ClearDropCard();
                }
                Int32 myClientPosDropOrSkip = GetClientPositionFromUsername(myUsernameDropOrSkip);
                mEffect.AddPopStatusToPos(myClientPosDropOrSkip, "Bỏ lượt");
                // The sound is chosen separately: a distinct sound plays when the turn passes to
                // the local user.
                SetOnTurn(currUsername);

                if (currUsername.Equals(RallatorContext.GetInstance().username))
                    SoundMng.GetInstance().PlaySoundDanhBaiIsMe();
                else
                    SoundMng.GetInstance().PlaySoundDanhBai();
                break;
            // lstIntValue holds the dropped card ids. Strings are [dropper, next player, -, kill
            // flag "1", cards remaining], followed when killing by [amount, dropper balance,
            // killer, killer balance, killer amount].
            case EVENT_TLMB_DROP_RESULT:
                CommonVectorValue dropResultVt = (CommonVectorValue)kEvent.dataObject;
                List<Int64> arrIntDropResult = dropResultVt.lstIntValue;
                List<String> arrStringDropResult = dropResultVt.lstStringValue;
                String nguoiDanh = arrStringDropResult[0];
                String nguoiCuocTepTheo = arrStringDropResult[1];
                Boolean isKill = arrStringDropResult[3] == "1";
                // Any drop means the next player answers an existing play, so skipping becomes
                // possible.
                mEndRound = false;

                String numRemainStr = arrStringDropResult[4];
                // Int32.Parse throws FormatException if this field is not numeric.
                Int32 numRemain = Int32.Parse(numRemainStr);
                List<Int32> arrFrameDropResult = ConvertCardTienLenToRender(RallatorUtil.ConvertListLongToInt(arrIntDropResult));
                String gameCodeDropResult = RallatorContext.GetInstance().currentGameCode;
                bool isKemLaDropResult = (gameCodeDropResult == "sam" || gameCodeDropResult == "solosam");

                if (nguoiCuocTepTheo.Equals(RallatorContext.GetInstance().username))
                    SoundMng.GetInstance().PlaySoundDanhBaiIsMe();
                else
                    SoundMng.GetInstance().PlaySoundDanhBai();
                
                // The local drop is animated from seat 6 using card info taken from the hand, so
                // the cards can fly from where they were. Other players' drops pass null and start
                // at their avatar seat.
                if (IsMe(nguoiDanh))
                {
                    // GetCardsInfo receives the render ids of the dropped cards.
                    List<CardInfo> arrCardInfo = mCard6h.GetCardsInfo(arrFrameDropResult, true);
                    mDeck.PlayerDropCard(6, arrFrameDropResult, arrCardInfo);
                    if (numRemain == 1 && isKemLaDropResult)
                    {
                        mEffect.AddPopStatusToPos(6, "Báo 1");
                    }
                }
                else
                {
                    // The dropper must be in the player list, because its clientPos is read
                    // directly.
                    Int32 dropUserClientPos = GetPlayer(nguoiDanh).clientPos;
                    mDeck.PlayerDropCard(dropUserClientPos, arrFrameDropResult, null);
                    if (numRemain > 0)
                    {
                        if (numRemain == 1 && isKemLaDropResult)
                        {
                            mEffect.AddPopStatusToPos(dropUserClientPos, "Báo 1");
                        }
                    }
                    else
                    {
                        // A player with zero cards left gets the "Hết bài" status on its avatar.
                        // In sam games a count of exactly 1 instead pops "Báo 1".
                        GameObject goAvatar = (GameObject)mapClientPosToAvatar[dropUserClientPos];
                        AvatarScript avsc = goAvatar.GetComponent<AvatarScript>();
                        avsc.SetStatus("Hết bài");
                    }
                }
                // Called after mEndRound was set to false, so a local next player gets
                // GROUP_DANH_SKIP.
                SetOnTurn(nguoiCuocTepTheo);
                // These fields are parsed only when the kill flag is "1", and Int64.Parse throws
                // on non-numeric text. No coin effect or balance update happens unless the amount
                // at index 5 is positive.
                if (isKill)
                {
                    String killerUsername = arrStringDropResult[7];

                    String nguoiBiGietStr = arrStringDropResult[5];
                    Int64 nguoiBiGiet = Int64.Parse(nguoiBiGietStr);

                    String thangCuocStr = arrStringDropResult[6];

                    String killerBalanceStr = arrStringDropResult[8];

                    String nguoiBiGietBalanceStr = arrStringDropResult[9];
                    Int64 nguoiBiGietBalance = Int64.Parse(nguoiBiGietBalanceStr);
                    Int64 thangCuoc = Int64.Parse(thangCuocStr);
                    Int64 killerBalance = Int64.Parse(killerBalanceStr);
                    if (nguoiBiGiet > 0)
                    {
                        Int32 killClientPos = GetPlayer(killerUsername).clientPos;
                        Int32 killedClientPos = GetPlayer(nguoiDanh).clientPos;

                        // The dropper's seat shows the value from index 9 and takes its balance
                        // from index 6. The killer's seat shows the negated amount from index 5
                        // and takes its balance from index 8.
                        mEffect.AddKoinEffectToPos(killedClientPos, nguoiBiGietBalance);
                        mEffect.AddKoinEffectToPos(killClientPos, -nguoiBiGiet);
                        UpdatePlayerBalance(killedClientPos, thangCuoc);
                        UpdatePlayerBalance(killClientPos, killerBalance);
                    }
                }

                // Other players' counters follow the remaining count in non-sam games: for
                // example, 4 shows 4, while 0 hides the counter.
                if (!IsMe(nguoiDanh) && !isKemLaDropResult)
                {
                    Int32 dropUsernameClientPos = GetClientPositionFromUsername(nguoiDanh);
                    if (numRemain > 0)
                    {
                        ShowCardLeft(dropUsernameClientPos, numRemain);
                        
                    }
                    else
                    {
                        HideCardLeft(dropUsernameClientPos);    
                    }
                }
                break;
            // Stops the turn timers at once and hands the per-player results to a coroutine, so
            // the result display runs over later frames.
            case EVENT_TLMB_GAME_END:
                mMePlaying = false;
                StopAllAvatarRunTime();
                GambResultResponse rsResult = (GambResultResponse)kEvent.dataObject;
                List<GambPlayerResult> arrResult = rsResult.lstResult;
                StartCoroutine(ShowGameResult(arrResult));
                break;
            
        }
    }

    /// <summary>
    /// Empty hook called at game start for sam variants in place of SetOnTurn.
    /// </summary>
    protected virtual void TweekStartGameForSam()
    {
    }

    /// <summary>
    /// Shows the end-of-game results. After a delay it reveals other players' cards and, for seats
    /// 0, 3, 6 and 9, plays coin, penalty-flag and big-win effects and updates balances, then hides
    /// the three opponent counters.
    /// </summary>
    public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult)
    {
        // Nothing below runs until two seconds have passed, including the switch to the "Ván mới"
        // button group.
        yield return new WaitForSeconds(2);
        SoundMng.GetInstance().PlaySoundWin();    
        mActionBtnGroup.SetActiveGroup(GROUP_END_GAME, true);
        foreach (GambPlayerResult pl in arrResult)
        {   
            String name = pl.username;
            Int64 balance = pl.balance;
            Int64 money = pl.money;
            List<Int32> arrFrames = ConvertCardTienLenToRender(pl.lstCardId);
            Int32 clientPos = GetClientPositionFromUsername(name);
            // Seat 6 is skipped, so the deck does not reveal the local player's cards.
            if (clientPos != 6)
            {
                mDeck.PlayerShowCard(clientPos, arrFrames);
            }
            
            // Here continue applies to the outer foreach. Any seat other than 0, 3, 6 or 9,
            // including -1 for an unknown user, gets no effects or balance update.
            switch (clientPos)
            {
                case 0:
                case 3:
                case 6:
                case 9:
                    break;
                default:
                    continue;
            }

            // Running negative sum of effect durations, passed to each later effect. For example,
            // with a coin effect lasting 1.5 and point 5 (bits 0x01 and 0x04) with durations 2
            // each, "stt_thoi2" receives -1.5, "stt_thoi_tuquy" receives -3.5, and the big-win
            // effect receives -5.5.
            Single totalEfDuration = 0;
            totalEfDuration -= mEffect.AddKoinEffectToPos(clientPos, money);
            UpdatePlayerBalance(clientPos, balance);
            Int32 point = pl.point;
            // Each bit of point turns on one effect on its own, so several can play in a row in
            // the fixed order 0x01, 0x02, 0x04, 0x08, 0x10.
            Int32 wang = 0x01;
            Int32 wang2 = 0x02;
            Int32 wang4 = 0x04;
            Int32 wang8 = 0x08;
            Int32 wang16 = 0x10;
            Boolean isWang = (point & wang) == wang;
            Boolean isWang2 = (point & wang2) == wang2;
            Boolean isWang4 = (point & wang4) == wang4;
            Boolean isWang8 = (point & wang8) == wang8;
            Boolean isWang16 = (point & wang16) == wang16;


            // Each active flag is passed the total so far, and then its own duration is
            // subtracted.
            Single duration = 0;
            if (isWang)
            {
                duration = mEffect.AddEffectToPos(clientPos, "stt_thoi2", totalEfDuration);
                totalEfDuration -= duration;
            }
            if (isWang2)
            {
                duration = mEffect.AddEffectToPos(clientPos, "stt_thua_cong", totalEfDuration);
                totalEfDuration -= duration;
            }
            if (isWang4)
            {
                duration = mEffect.AddEffectToPos(clientPos, "stt_thoi_tuquy", totalEfDuration);
                totalEfDuration -= duration;
            }
            if (isWang8)
            {
                duration = mEffect.AddEffectToPos(clientPos, "stt_thoi_3_doithong", totalEfDuration);
                totalEfDuration -= duration;
            }
            if (isWang16)
            {
                duration = mEffect.AddEffectToPos(clientPos, "stt_thoi_4_doithong", totalEfDuration);
                totalEfDuration -= duration;
            }
            // bigWinner values 1 through 9 each pick one effect. The order of the checks does not
            // matter, because they compare distinct values.
            Int32 level = pl.bigWinner;
            if (level == 1)
            {
                mEffect.AddEffectToPos(clientPos, "stt_tl_sanh_rong", totalEfDuration);
            }
            else if (level == 2)
            {
                mEffect.AddEffectToPos(clientPos, "stt_tl_5doi_thong", totalEfDuration);
            }
            else if (level == 3)
            {
                mEffect.AddEffectToPos(clientPos, "stt_tl_6doi", totalEfDuration);
            }
            else if (level == 4)
            {
                mEffect.AddEffectToPos(clientPos, "stt_tu_quy_2", totalEfDuration);
            }
            else if (level == 5)
            {
                mEffect.AddEffectToPos(clientPos, "stt_2_tuquy", totalEfDuration);
            }
            else if (level == 7)
            {
                mEffect.AddEffectToPos(clientPos, "stt_tl_4_samco", totalEfDuration);
            }
            else if (level == 6)
            {
                mEffect.AddEffectToPos(clientPos, "stt_tl_dongchat_12", totalEfDuration);
            }
            else if (level == 8)
            {
                mEffect.AddEffectToPos(clientPos, "stt_tl_thang_3bich", totalEfDuration);
            }
            else if (level == 9)
            {
                mEffect.AddEffectToPos(clientPos, "stt_tl_den_3bich", totalEfDuration);
            }
            //check is win
            if (money > 0)
            {
                // The generic win mark is shown only for a positive money change when no big-win
                // level from 1 to 9 has already played.
                if (level < 1 || level > 9)
                {
                    mEffect.AddOnAvatarEffectToPos(clientPos, "stt_thang");
                }
            }
            
        }
        // Seat 6 is left out; these are the three opponent counters.
        HideCardLeft(3);
        HideCardLeft(9);
        HideCardLeft(0);
    }

    /// <summary>
    /// Converts each element with MapCardRenderToTienlen, keeping order and length.
    /// </summary>
    private List<Int32> ConvertCardRenderToTienLen(List<Int32> vCardId)
    {
        List<Int32> arrCardId = new List<Int32>();
        foreach (Int32 cardRenderId in vCardId)
        {
            Int32 cardTienlenId = MapCardRenderToTienlen(cardRenderId);
            arrCardId.Add(cardTienlenId);
        }
        return arrCardId;
    }

    /// <summary>
    /// Converts each element with MapCardTienlenToRender, keeping order and length; an empty list
    /// gives an empty list.
    /// </summary>
    private List<Int32> ConvertCardTienLenToRender(List<Int32> vCardId)
    {
        List<Int32> arrCardId = new List<Int32>();
        foreach (Int32 cardTienlenId in vCardId)
        {
            Int32 cardRenderId = MapCardTienlenToRender(cardTienlenId);
            arrCardId.Add(cardRenderId);
        }
        return arrCardId;
    }

    /// <summary>
    /// A fixed one-to-one map from server ids 0–51 to render ids, the inverse of
    /// MapCardRenderToTienlen. Ids 0–43 add 8 and ids 44–51 subtract 44, and within each block of
    /// four the third and fourth entries swap: 2→11, 3→10, 44→0, 46→3.
    /// </summary>
    private Int32 MapCardTienlenToRender(Int32 cardTienlenId)
    {
        // Ids outside 0–51 fall through and return 0. That is also the real render id of server
        // card 44, so an invalid id shows up as that card.
        Int32 cartRendId = 0;
        switch (cardTienlenId)
        {
            case 0:
                cartRendId = 8;
                break;
            case 1:
                cartRendId = 9;
                break;
            case 2:
                cartRendId = 11;
                break;
            case 3:
                cartRendId = 10;
                break;
            case 4:
                cartRendId = 12;
                break;
            case 5:
                cartRendId = 13;
                break;
            case 6:
                cartRendId = 15;
                break;
            case 7:
                cartRendId = 14;
                break;
            case 8:
                cartRendId = 16;
                break;
            case 9:
                cartRendId = 17;
                break;
            case 10:
                cartRendId = 19;
                break;
            case 11:
                cartRendId = 18;
                break;
            case 12:
                cartRendId = 20;
                break;
            case 13:
                cartRendId = 21;
                break;
            case 14:
                cartRendId = 23;
                break;
            case 15:
                cartRendId = 22;
                break;
            case 16:
                cartRendId = 24;
                break;
            case 17:
                cartRendId = 25;
                break;
            case 18:
                cartRendId = 27;
                break;
            case 19:
                cartRendId = 26;
                break;
            case 20:
                cartRendId = 28;
                break;
            case 21:
                cartRendId = 29;
                break;
            case 22:
                cartRendId = 31;
                break;
            case 23:
                cartRendId = 30;
                break;
            case 24:
                cartRendId = 32;
                break;
            case 25:
                cartRendId = 33;
                break;
            case 26:
                cartRendId = 35;
                break;
            case 27:
                cartRendId = 34;
                break;
            case 28:
                cartRendId = 36;
                break;
            case 29:
                cartRendId = 37;
                break;
            case 30:
                cartRendId = 39;
                break;
            case 31:
                cartRendId = 38;
                break;
            case 32:
                cartRendId = 40;
                break;
            case 33:
                cartRendId = 41;
                break;
            case 34:
                cartRendId = 43;
                break;
            case 35:
                cartRendId = 42;
                break;
            case 36:
                cartRendId = 44;
                break;
            case 37:
                cartRendId = 45;
                break;
            case 38:
                cartRendId = 47;
                break;
            case 39:
                cartRendId = 46;
                break;
            case 40:
                cartRendId = 48;
                break;
            case 41:
                cartRendId = 49;
                break;
            case 42:
                cartRendId = 51;
                break;
            case 43:
                cartRendId = 50;
                break;
            case 44:
                cartRendId = 0;
                break;
            case 45:
                cartRendId = 1;
                break;
            case 46:
                cartRendId = 3;
                break;
            case 47:
                cartRendId = 2;
                break;
            case 48:
                cartRendId = 4;
                break;
            case 49:
                cartRendId = 5;
                break;
            case 50:
                cartRendId = 7;
                break;
            case 51:
                cartRendId = 6;
                break;
        }
        return cartRendId;
    }
    /// <summary>
    /// The inverse map: render ids 0–7 add 44 and ids 8–51 subtract 8, with the same swap of the
    /// third and fourth entries in each block of four: 10→3, 11→2, 0→44, 3→46. Applying both maps
    /// returns the starting id for every value from 0 to 51.
    /// </summary>
    private Int32 MapCardRenderToTienlen(Int32 cardRenderId)
    {
        // Input outside 0–51 returns 0, which is the same value as render id 8 maps to.
        Int32 cartRendId = 0;
        switch (cardRenderId)
        {
            case 0:
                cartRendId = 44;
                break;
            case 1:
                cartRendId = 45;
                break;
            case 3:
                cartRendId = 46;
                break;
            case 2:
                cartRendId = 47;
                break;
            case 4:
                cartRendId = 48;
                break;
            case 5:
                cartRendId = 49;
                break;
            case 7:
                cartRendId = 50;
                break;
            case 6:
                cartRendId = 51;
                break;
            case 8:
                cartRendId = 0;
                break;
            case 9:
                cartRendId = 1;
                break;
            case 10:
                cartRendId = 3;
                break;
            case 11:
                cartRendId = 2;
                break;
            case 12:
                cartRendId = 4;
                break;
            case 13:
                cartRendId = 5;
                break;
            case 15:
                cartRendId = 6;
                break;
            case 14:
                cartRendId = 7;
                break;
            case 16:
                cartRendId = 8;
                break;
            case 17:
                cartRendId = 9;
                break;
            case 18:
                cartRendId = 11;
                break;
            case 19:
                cartRendId = 10;
                break;
            case 20:
                cartRendId = 12;
                break;
            case 21:
                cartRendId = 13;
                break;
            case 23:
                cartRendId = 14;
                break;
            case 22:
                cartRendId = 15;
                break;
            case 24:
                cartRendId = 16;
                break;
            case 25:
                cartRendId = 17;
                break;
            case 27:
                cartRendId = 18;
                break;
            case 26:
                cartRendId = 19;
                break;
            case 28:
                cartRendId = 20;
                break;
            case 29:
                cartRendId = 21;
                break;
            case 31:
                cartRendId = 22;
                break;
            case 30:
                cartRendId = 23;
                break;
            case 32:
                cartRendId = 24;
                break;
            case 33:
                cartRendId = 25;
                break;
            case 35:
                cartRendId = 26;
                break;
            case 34:
                cartRendId = 27;
                break;
            case 36:
                cartRendId = 28;
                break;
            case 37:
                cartRendId = 29;
                break;
            case 39:
                cartRendId = 30;
                break;
            case 38:
                cartRendId = 31;
                break;
            case 40:
                cartRendId = 32;
                break;
            case 41:
                cartRendId = 33;
                break;
            case 43:
                cartRendId = 34;
                break;
            case 42:
                cartRendId = 35;
                break;
            case 44:
                cartRendId = 36;
                break;
            case 45:
                cartRendId = 37;
                break;
            case 47:
                cartRendId = 38;
                break;
            case 46:
                cartRendId = 39;
                break;
            case 48:
                cartRendId = 40;
                break;
            case 49:
                cartRendId = 41;
                break;
            case 51:
                cartRendId = 42;
                break;
            case 50:
                cartRendId = 43;
                break;
        }
        return cartRendId;
    }
}
