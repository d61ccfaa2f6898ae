/*
 * Runs one table of the Bacay card game on an NGUI screen: it builds the seat layout from the
 * player list in StaticData, answers the table's buttons and applies server events to the views.
 * SetupLayoutBacay runs once from Start. It builds three panels: mDeck draws the other seats'
 * cards, blind pots and blinds; mCard6h draws the local player's draggable hand; mEffect plays
 * coin and status pop-ups. OnDispatch then drives the round: start data, flips, blinds, joins,
 * kicks and the final result. The state it shares is mArrBcPlayer, mGamePlaying and the queue
 * mLstCardIdToFlip, which the flip-all button and the GetCardToFlip callback both drain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene controller for a Bacay table, built on Gamb4Scene, which supplies the avatars, action
/// button group, toasts, host name and server-to-client seat mapping used here.
/// </summary>
public class GameBacay : Gamb4Scene
{
    /// <summary>
    /// Panel depth constants; DEPTH_EFFECT is the depth given to the effect panel.
    /// </summary>
    const int DEPTH_CARD_6h = 10;
    const int DEPTH_EFFECT = 11;
	/// <summary>
	/// Ids of the button groups registered in CreateActionGroup; at most one group is active at a
	/// time through mActionBtnGroup.SetActiveGroup, and GROUP_NONE is passed when no buttons should
	/// be offered.
	/// </summary>
	const int GROUP_START = 0;
    const int GROUP_READY = 1;
    const int GROUP_NOT_READY = 2;
    const int GROUP_END_GAME = 4;
    const int GROUP_NONE = -1;
    const int GROUP_FLIP_ALL = 5;
    /// <summary>
    /// Button ids compared in ButtonActionClick; ready, not-ready, setting and blind reuse the ids
    /// declared on ActionItem.
    /// </summary>
    const int ACTION_START = 1;
    const int ACTION_READY = ActionItem.ACTION_READY; //2;
    const int ACTION_NOT_READY = ActionItem.ACTION_NOT_READY; //3;
    const int ACTION_DONE_GAME = 4;
    const int ACTION_FLIP_ALL = 7;
    const int ACTION_SETTING = ActionItem.ACTION_SETTING;
    const int ACTION_BLIND = ActionItem.ACTION_BLIND;
    
    
    /// <summary>
    /// Enables the local test branches in TestGame and the ACTION_START case; SetupLayoutBacay sets
    /// it back to false before checking it.
    /// </summary>
    bool mTestGame = false;

    /// <summary>
    /// Players at the table, taken from StaticData.listPlayer and holding BacayPlayer items; joins
    /// add to it and kicks remove from it.
    /// </summary>
    protected ArrayList mArrBcPlayer;

    /// <summary>
    /// Draws the other seats' cards, blind pots and blinds, and is keyed by client position.
    /// </summary>
    protected BacayDeck mDeck;
    /// <summary>
    /// The local player's own three cards; it asks GetCardToFlip for each card id it turns over.
    /// </summary>
    protected CardDragDropScript mCard6h;
    /// <summary>
    /// Lower bound of the blind dialogs; it starts from the table blind, falls back to 1000 when
    /// that is zero or negative, and is then replaced by the blind of the player at client position
    /// 6.
    /// </summary>
    private long mMinBlind = 0;
    private long mMaxBlind = 0;
    /// <summary>
    /// Server card ids of the local hand that have not been turned yet, in flip order; entries are
    /// taken from the front and removed as they are flipped.
    /// </summary>
    private List<int> mLstCardIdToFlip = null;

	public GameBacay():base()
	{
	}

    /// <summary>
    /// Keeps the screen log in LateUpdate to a single call per scene instance.
    /// </summary>
    private bool isSendEventAnalytic = false;

    /// <summary>
    /// The base scene must start before the layout is built, because the layout uses the avatars,
    /// seat mapping and button group it provides.
    /// </summary>
    public override void Start()
    {
        base.Start();
        SetupLayoutBacay();
    }

    /// <summary>
    /// Logs the play screen on the first LateUpdate only; the flag stops every later frame from
    /// sending it again.
    /// </summary>
    void LateUpdate()
    {
        if (!isSendEventAnalytic)
        {
            isSendEventAnalytic = true;
            RemoteConfigDataFake.Instance.LogScreen("Screen_play_Bacay");
        }

    }


    /// <summary>
    /// Builds the whole table from StaticData, so it must run before any event reaches OnDispatch.
    /// Steps: find the local seat, map seats, fill avatars, register button groups, create the
    /// three panels, restore a game already in progress, pick the button group, show pots and
    /// blinds, and finally ask the server to resume if requested.
    /// </summary>
    void SetupLayoutBacay()
    {
        // A null list returns early, unless test mode is set, before any panel is created.
        mArrBcPlayer = StaticData.listPlayer;
        mMinBlind = StaticData.tableBlind;
        if (mMinBlind <= 0)
        {
            mMinBlind = 1000;
        }
        mMaxBlind = StaticData.maxBlind;

        mTestGame = false;

        if (mArrBcPlayer == null && mTestGame == false)
        {
            return;
        }

        // Server seat of the local player, found by username; 6 is used if the name is not in the
        // list.
        int mePos = 6;
        if (mArrBcPlayer != null)
        {
            foreach (BacayPlayer bp in mArrBcPlayer)
            {
                if (bp.username == RallatorContext.GetInstance().username)
                {
                    mePos = bp.serverPos;
                }
            }
        }

        // Builds mapServerPosToClientPos around the local seat; every clientPos assigned below is
        // read from this mapping.
        CalculateGamePostionMapping(mePos);
        mGamePlaying = false;
        HideAllAvatar();
        if (mArrBcPlayer != null)
        {
            foreach (BacayPlayer bp in mArrBcPlayer)
            {
                if (bp.isPlaying)
                {
                    mGamePlaying = true;
                }
                // Stores the mapped client position on the player so that later lookups by seat
                // (GetPlayer, mDeck, mEffect) all use the same number.
                int clientPos = mapServerPosToClientPos[bp.serverPos];
                bp.clientPos = clientPos;

                ShowInfoOnAvatar(bp);
                if (bp.isHost)
                {
                    mHostName = bp.username;
                }

            }
        }

        CheckShowInvite();
        CheckShowHostIcon();

        // Groups must be registered before any SetActiveGroup call further down.
        CreateActionGroup();

        //PanelDeck
        GameObject panel = GameObject.Find("UI Root");
        // Each view gets its own UIPanel child of "UI Root" so that its drawing depth can be set
        // apart from the others.
        GameObject goPanelDeck = NGUITools.AddChild(panel);
        goPanelDeck.name = "PanelDeck";
        goPanelDeck.AddComponent<UIPanel>();
        mDeck = goPanelDeck.AddComponent<BacayDeck>();
        // The deck and effect panels place cards and coins using the avatar screen position of a
        // client seat.
        mDeck.GetAvatarScreenPointFromClientPos = GetAvatarScreenPosition;
        //End PanelDeck

        //PanelCard6h
        GameObject goPanelCard6h = NGUITools.AddChild(panel);
        goPanelCard6h.name = "PanelCard6h";
        UIPanel panelCard6h = goPanelCard6h.AddComponent<UIPanel>();
        panelCard6h.depth = 0;

        // The local hand is a drag-and-drop card view; each card it flips pulls its id from
        // GetCardToFlip.
        mCard6h = goPanelCard6h.AddComponent<CardDragDropScript>();
        mCard6h.SetModeBacay();
        mCard6h.GetCardToFlipCallback = GetCardToFlip;
        //End PanelCard6h

        //PanelEffect
        GameObject goPanelEffect = NGUITools.AddChild(panel);
        goPanelEffect.name = "PanelEffect";
        UIPanel panelEffect = goPanelEffect.AddComponent<UIPanel>();
        panelEffect.depth = DEPTH_EFFECT;
        mEffect = goPanelEffect.AddComponent<EffectPanel>();
        mEffect.getAvatarScreenPointFromClientPos = GetAvatarScreenPosition;
        //End PanelEffect

        UpdateTableInfo();

        mDeck.SetupBlindPot();
        // When joining or resuming a running game, no buttons are shown, and every playing seat
        // gets face-down cards with its already shown cards (lstShowCardId) turned up.
        if (mGamePlaying)
        {
            mActionBtnGroup.SetActiveGroup(GROUP_NONE);
            foreach (BacayPlayer bp in mArrBcPlayer)
            {
                if (bp.isPlaying)
                {
                    mDeck.PlayerInitCards(bp.clientPos);
                    mDeck.PlayerFlipCards(bp.clientPos, bp.lstShowCardId);
                }
            }
            // The waiting toast is only for a fresh join; a resumed game is rebuilt by the
            // server's resume call below.
            if (!StaticData.isResume)
            {
                ShowToastMessage("Bàn đang chơi. Hãy chờ ít phút.");
            }
		}
		else if (AmIHost ())
        {
            mActionBtnGroup.SetActiveGroup(GROUP_START);
		} else
        {
			mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
		}

        // Pots are shown only after mGamePlaying is known, because CheckShowBlindPot skips
        // non-playing seats while a game runs.
        CheckShowBlindPot();

        // Pushes every player's current blind to the deck, and takes the client-position-6
        // player's blind as the dialog minimum.
        foreach (BacayPlayer bp in mArrBcPlayer)
        {
            mDeck.PlayerSetBlind(bp.clientPos, bp.blind);
            if (bp.clientPos == 6)
            {
                mMinBlind = bp.blind;
            }
            Debug.Log("------- Player blind : " + bp.clientPos + ":" + bp.blind);
        }

        // The flag is cleared before asking the server to resume, so a later setup of this scene
        // does not resume again.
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
    /// Deals face-down cards to the local hand and to seats 0, 9 and 3 without a server, and offers
    /// the start button.
    /// </summary>
    void TestGame()
    {
        mCard6h.InitCard(new List<int> { -1, -1, -1 });
        mActionBtnGroup.SetActiveGroup(GROUP_START);
        mDeck.PlayerInitCards(0);
        mDeck.PlayerInitCards(9);
        mDeck.PlayerInitCards(3);
    }

    /// <summary>
    /// Header text made of the short title of the current game code and StaticData.tableName.
    /// </summary>
    void UpdateTableInfo()
    {
       string tableInfo = string.Format("{0}. Bàn:{1}",
                RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode),
                StaticData.tableName);
        SetTableInfo(tableInfo);
    }


    /// <summary>
    /// Registers the five button groups, all sharing ButtonActionClick as their listener. The host
    /// waits with start and settings; a non-host is offered ready and blind until ready, then only
    /// not-ready; end of round offers a new round; during play the group offers flip-all.
    /// </summary>
    public void CreateActionGroup()
    {
        ButtonBaseCallback btnListener = new ButtonBaseCallback(ButtonActionClick);

        List<ActionItem> lstActionIdStart = new List<ActionItem>();
        lstActionIdStart.Add(new ActionItem(ACTION_START, "Bắt đầu"));
        lstActionIdStart.Add(new ActionItem(ACTION_SETTING, "Cài đặt"));
        mActionBtnGroup.AddActionGroup(GROUP_START, lstActionIdStart, btnListener, false);

        List<ActionItem> lstActionIdReady = new List<ActionItem>();
        lstActionIdReady.Add(new ActionItem(ACTION_NOT_READY, "Bỏ sẵn sàng"));
        mActionBtnGroup.AddActionGroup(GROUP_READY, lstActionIdReady, btnListener, false);

        List<ActionItem> lstActionIdNotReady = new List<ActionItem>();
        lstActionIdNotReady.Add(new ActionItem(ACTION_READY, "Sẵn sàng"));
        lstActionIdNotReady.Add(new ActionItem(ACTION_BLIND, "Đặt cược"));
        mActionBtnGroup.AddActionGroup(GROUP_NOT_READY, lstActionIdNotReady, btnListener, false);

        List<ActionItem> lstActionIdGameEnd = new List<ActionItem>();
        lstActionIdGameEnd.Add(new ActionItem(ACTION_DONE_GAME, "Ván mới"));
        mActionBtnGroup.AddActionGroup(GROUP_END_GAME, lstActionIdGameEnd, btnListener, false);

        List<ActionItem> lstFlipAll = new List<ActionItem>();
        lstFlipAll.Add(new ActionItem(ACTION_FLIP_ALL, "Lật tất"));
        mActionBtnGroup.AddActionGroup(GROUP_FLIP_ALL, lstFlipAll, btnListener, false);

    }


    /// <summary>
    /// Linear search of mArrBcPlayer; returns -1 when the name is not seated, for example after a
    /// player has been removed.
    /// </summary>
    protected override int GetClientPositionFromUsername(string username)
    {
        foreach (BacayPlayer bp in mArrBcPlayer)
        {
            if (username == bp.username)
            {
                return bp.clientPos;
            }
        }
        return -1;
    }

    /// <summary>
    /// Besides updating the base avatar and the stored isReady flag, it swaps the local non-host
    /// player's buttons between the ready and not-ready groups; the host's group is not touched.
    /// </summary>
    protected override void PlayerChangeReadyStatus(string username, bool ready)
    {
        base.PlayerChangeReadyStatus(username, ready);

        BasePlayer bp = GetPlayer(username);
        bp.isReady = ready;

        if (IsMe(username))
        {
            if (!AmIHost())
            {
                if (ready)
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_READY);
                }
                else
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
                }
            }
        }
    }


    /// <summary>
    /// Finds a player by username; returns null when the name is absent.
    /// </summary>
    protected BasePlayer GetPlayer(string username)
    {
        foreach (BasePlayer bp in mArrBcPlayer)
        {
            if (username == bp.username)
            {
                return bp;
            }
        }
        return null;
    }

    /// <summary>
    /// Finds a player by client position; returns null for an empty seat.
    /// </summary>
    protected override BasePlayer GetPlayer(int clientPos)
    {
        foreach (BasePlayer bp in mArrBcPlayer)
        {
            if (clientPos == bp.clientPos)
            {
                return bp;
            }
        }
        return null;
    }


    /// <summary>
    /// Starts from all four seats (6, 0, 3, 9) hidden, then shows a pot for every non-host player.
    /// While a game runs, players who are not in it get no pot.
    /// </summary>
    void CheckShowBlindPot()
    {
        mDeck.HideBlindPot(6);
        mDeck.HideBlindPot(0);
        mDeck.HideBlindPot(3);
        mDeck.HideBlindPot(9);
        foreach (BacayPlayer bp in mArrBcPlayer)
        {
            if (bp.isHost)
            {
                continue;
            }
            if (!bp.isPlaying && mGamePlaying)
            {
                continue;
            }
            mDeck.ShowBlindPot(bp.clientPos);
        }
    }


    /// <summary>
    /// Adds a newly joined player: maps its server seat, stores it in the list, then refreshes the
    /// avatar, the invite button, the pots and its blind on the deck.
    /// </summary>
    void PlayerJoin(BacayPlayer bp)
    {
        int clientPos = mapServerPosToClientPos[bp.serverPos];
        bp.clientPos = clientPos;
        mArrBcPlayer.Add(bp);
        ShowInfoOnAvatar(bp);
        CheckShowInvite();
        CheckShowBlindPot();

        mDeck.PlayerSetBlind(bp.clientPos, bp.blind);
    }


    /// <summary>
    /// Handles the table buttons; the id comes from the ButtonBaseScript on the clicked object.
    /// </summary>
    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        ButtonBaseScript btn = goBtn.GetComponent<ButtonBaseScript>();
        Debug.Log("------ button action click :" + btn.buttonId);

        switch (btn.buttonId)
        {
            // Ready and not-ready share one path: both clear the cards left from the last round
            // and send a toggle. The button group changes later, when the server's ready status
            // reaches PlayerChangeReadyStatus.
            case ACTION_NOT_READY:
            case ACTION_READY:
                //Clear card
                mDeck.ClearCard();
                mCard6h.ClearCard();
                ShowDelayLoadingBox(1);

                RallatorContext.GetInstance().session.ToggleReady();
                break;
            // Outside test mode it only sends the start request; dealing happens when
            // EVENT_BACAY_NOTIFY_START_GAME arrives.
            case ACTION_START:
                if (mTestGame)
                {
                    mDeck.PlayerFlipCards(9, new List<int> { 1, 2, 3 });
                    mDeck.PlayerFlipCards(3, new List<int> { 11 });
                    mDeck.PlayerFlipCards(0, new List<int> { 23, 29 });
                }
                else
                {
                    ShowDelayLoadingBox(1);
                    RallatorContext.GetInstance().session.StartGame();
                }
                break;
            case ACTION_SETTING:
                ShowHostActionMenu();
                break;
            case ACTION_BLIND:
                // Upper bound is the table maximum capped by the balance; for example a maximum of
                // 50000 with a balance of 20000 gives a range from mMinBlind to 20000, starting at
                // mMinBlind.
                long max = mMaxBlind;

                if (RallatorContext.GetInstance().balance < max)
                {
                    max = RallatorContext.GetInstance().balance;
                }

                ShowPanelSetBlindMinMax("Đặt cược", mMinBlind, max, mMinBlind, NewBlindSet);
                break;

            // Returns the screen to the pre-game state after a result: cards are cleared, host and
            // non-host avatars are reset, and the host gets the start group while others get the
            // not-ready group.
            case ACTION_DONE_GAME:
                mGamePlaying = false;
                mDeck.ClearCard();
                mCard6h.ClearCard();
                foreach (BasePlayer bp in mArrBcPlayer)
                {
                    if (bp.isHost)
                    {
                        SetNameOnAvatar(bp.username);
                    }
                    else
                    {
                        // For the local non-host player this call also sets the ready or not-ready
                        // group, which is then overwritten by the group chosen just below.
                        PlayerChangeReadyStatus(bp.username, bp.isReady);
                    }
                }
                if (AmIHost())
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_START);
                }
                else
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
                }
                CheckShowBlindPot();
                break;

            // Turns every remaining local card at once and sends the same remaining list to the
            // server in one request.
            case ACTION_FLIP_ALL:
                ShowDelayLoadingBox(1f);
                mCard6h.FlipCards(mLstCardIdToFlip);
                RallatorContext.GetInstance().session.BacayFlipCard(mLstCardIdToFlip);
                break;

	            default:
                    break;
        }
    }

    /// <summary>
    /// Only sends the chosen amount; the deck shows it when EVENT_BACAY_NOTIFY_SET_BLIND comes
    /// back.
    /// </summary>
    void NewBlindSet(long koin)
    {
        RallatorContext.GetInstance().session.SetBlind(koin);
    }

    /// <summary>
    /// Host menu entries: 1 opens the blind dialog and 2 opens the kick dialog over the current
    /// players.
    /// </summary>
    protected override void ButtonActionHostClick(int btnId)
    {
        base.ButtonActionHostClick(btnId);
        Debug.Log("------- Button Host Click:" + btnId);
        switch (btnId)
        {
            case 1:
                long max = mMaxBlind;
                if (RallatorContext.GetInstance().balance < max)
                {
                    max = RallatorContext.GetInstance().balance;
                }
                
                
                // The host has no blind to set and gets a toast instead. Others get an upper bound
                // of a tenth of the balance, rounded down; for example a balance of 25005 gives
                // 2500.
                if(!AmIHost())
                {
                    decimal maxBlind = (RallatorContext.GetInstance().balance) / 10;
                    ShowPanelSetBlindMinMax("Đặt Cược", mMinBlind, System.Convert.ToInt64(System.Math.Floor(maxBlind)), mMinBlind, NewBlindSet);
                }
                else
                {
                    ShowToastMessage("Bạn đang là chủ bàn");
                }
                
                break;
            case 2:
                ShowKickDialog(mArrBcPlayer);
                break;

        }
    }

    /// <summary>
    /// Callback for mCard6h: it takes the next queued card id off the front, tells the server that
    /// card was flipped, and returns it. It returns -1 when the queue is null or empty, and in that
    /// case sends nothing.
    /// </summary>
    public int GetCardToFlip()
    {
        if (mLstCardIdToFlip == null || mLstCardIdToFlip.Count == 0)
        {
            return -1;
        }

        int cardId = mLstCardIdToFlip[0];
        mLstCardIdToFlip.RemoveAt(0);

        // Every card turned by hand is reported one by one; the result comes back as
        // EVENT_BACAY_GET_FLIP_CARD_RESULT.
        RallatorContext.GetInstance().session.BacayFlipCard(cardId);
        return cardId;
    }

    /// <summary>
    /// The base scene handles the event first, then the Bacay cases below update the players and
    /// views.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            // Game data received while joining or resuming: int values 1 to 3 are the local card
            // ids and value 4 is how many of them were already flipped. For example [x, 12, 30, 7,
            // 1] queues 12, 30, 7, shows the flip-all group, turns 12 at once and leaves 30 and 7
            // to flip.
            case BasicEventCode.EVENT_BACAY_GET_START_GAME_DATA:
                rallator.proto.CommonVectorValue vectorData = (rallator.proto.CommonVectorValue)kEvent.dataObject;
                List<long> lstIntValue = vectorData.lstIntValue;
                mLstCardIdToFlip = new List<int>();
                for (int i = 0; i < 3; i++)
                {
                    mLstCardIdToFlip.Add((int)lstIntValue[i + 1]);
                }
                mGamePlaying = true;

                int numCardToFlip = (int)lstIntValue[4];
                mCard6h.InitCard(new List<int> { -1, -1, -1 }, false); //khong animate card 6h
                // Fewer than three already flipped means the player still has a turn, so the timer
                // runs and flip-all is offered.
                if (numCardToFlip < 3)
                {
                    StartAvatarRunTime(BacayPanel.CLIENT_POS_6h);
                    mActionBtnGroup.SetActiveGroup(GROUP_FLIP_ALL);
                }
                else
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                }

                // The already flipped cards are taken off the front of the queue so only the
                // unflipped ones remain for GetCardToFlip and flip-all.
                if (numCardToFlip <= mLstCardIdToFlip.Count)
                {
                    List<int> lstCardToFlip = new List<int>();
                    for (int i = 0; i < numCardToFlip; i++)
                    {
                        int cardId = mLstCardIdToFlip[0];
                        lstCardToFlip.Add(cardId);
                        mLstCardIdToFlip.RemoveAt(0);
                    }
                    mCard6h.FlipCards(lstCardToFlip);
                }
                break;
            // Only the first player parsed from the join response is added.
            case BasicEventCode.EVENT_NOTIFY_JOIN_TABLE:
                rallator.proto.JoinTableResponse res = (rallator.proto.JoinTableResponse)kEvent.dataObject;
                ArrayList arrBp = TablesScene.ParseListPlayer(res);
                if (arrBp.Count > 0)
                {
                    BacayPlayer bp = (BacayPlayer)arrBp[0];
                    PlayerJoin(bp);
                }
                break;
        

            // String values are the kicked player and the new host; int value 0 is 1 when the kick
            // took place. The host is updated even when no kick happened, and a kick of the local
            // player sends it back to the tables scene.
            case BasicEventCode.EVENT_NOTIFY_KICK_PLAYER_RESULT:
                rallator.proto.CommonVectorValue proto = (rallator.proto.CommonVectorValue)kEvent.dataObject;
                List<string> lstKick = proto.lstStringValue;
                List<long> lstKickI = proto.lstIntValue;
                string kickedPlayer = lstKick[0];
                string hostName = lstKick[1];
                int isKick = (int)lstKickI[0];
                bool kickStatus = (isKick == 1) ? true : false;

                // The toast shows only when the local player becomes host and was not host before.
                if (IsMe(hostName) && !IsMe(mHostName))
                {
                    ShowToastMessage("Bạn đã thành chủ bàn", 2);
                }

                mHostName = hostName;
                CheckShowHostIcon();

                if (IsMe(kickedPlayer))
                {
                    if (kickStatus)
                    {
                        StaticData.isKicked = true;
                        Application.LoadLevel(SceneName.SCENE_TABLES);
                    }
                }

                else
                {
                    if (kickStatus)
                    {
                        if (!string.IsNullOrEmpty(kickedPlayer))
                        {
                            string message = string.Format("{0} đã bị kick", GetPlayer(kickedPlayer).screenName);
                            ShowToastMessage(message);
                        }

                    }

                    // Removes the kicked player's avatar and list entry; the loop stops at once
                    // because the list was just changed.
                    foreach (BasePlayer bp in mArrBcPlayer)
                    {
                        if (bp.username == kickedPlayer)
                        {
                            PlayerLeaveTable(bp.clientPos);
                            mArrBcPlayer.Remove(bp);
                            break;
                        }
                    }

                    //set host icon
                    foreach (BasePlayer bp in mArrBcPlayer)
                    {
                        // isHost is set again on every remaining player, so exactly the players
                        // whose name matches hostName are hosts.
                        bp.isHost = bp.username == hostName;
                        if (bp.isHost)
                        {
                            SetNameOnAvatar(bp.username);
                        }
                    }
    					
                    CheckShowBlindPot();
    					
                    // A new host gets the start buttons only between rounds and when the result
                    // screen is not showing.
                    if (AmIHost())
                    {
                        if (mActionBtnGroup.mCurrentGroup != GROUP_END_GAME && !mGamePlaying)
                        {

                            mActionBtnGroup.SetActiveGroup(GROUP_START);
                        }
                    }
                }

                CheckShowInvite();
                break;

	            // String value 0 is the player, int value 0 the new blind; only that seat's amount
	            // on the deck changes.
	            case BasicEventCode.EVENT_BACAY_NOTIFY_SET_BLIND:
                    rallator.proto.CommonVectorValue boardData = (rallator.proto.CommonVectorValue)kEvent.dataObject;
                    List<string> lstStrValue = boardData.lstStringValue;
                    List<long> lstIntValue2 = boardData.lstIntValue;
                    string username = lstStrValue[0];
                    long newBlind = lstIntValue2[0];
                    SoundMng.GetInstance().PlaySoundBlindChange();
                    int clientPos = GetPlayer(username).clientPos;
                    mDeck.PlayerSetBlind(clientPos, newBlind);
                    break;


	            // Round start: every seated player is marked playing and not ready, gets a timer
	            // and face-down cards, and their avatar name is reset. The int values are the
	            // local hand's card ids, queued for flipping while the local cards are dealt
	            // face-down.
	            case BasicEventCode.EVENT_BACAY_NOTIFY_START_GAME:
                    mGamePlaying = true;
                    mMePlaying = true;
                    rallator.proto.CommonVectorValue startGameData = (rallator.proto.CommonVectorValue)kEvent.dataObject;
                    List<long> lstIntValue3 = startGameData.lstIntValue;

                    foreach (BasePlayer bp in mArrBcPlayer)
                    {
                        int clientPos3 = bp.clientPos;
                        StartAvatarRunTime(clientPos3);
                        mDeck.PlayerInitCards(clientPos3);
                        bp.isPlaying = true;
                        bp.isReady = false;
                        SetNameOnAvatar(bp.username);
                    }
                    mLstCardIdToFlip = RallatorUtil.ConvertListLongToInt(lstIntValue3);
                    SoundMng.GetInstance().PlaySoundDeal3();
                    mCard6h.InitCard(new List<int> { -1, -1, -1 });
                    mActionBtnGroup.SetActiveGroup(GROUP_FLIP_ALL);
                    break;
	            
                // String value 0 names who flipped and the int values are that player's card ids.
                // Other seats are redrawn from these ids, while the local hand was already turned
                // by mCard6h before sending. The seat's timer stops once all three of its cards
                // are shown.
                case BasicEventCode.EVENT_BACAY_GET_FLIP_CARD_RESULT:
                    rallator.proto.CommonVectorValue vectorValue = (rallator.proto.CommonVectorValue)kEvent.dataObject;
                    List<string> lstStr = vectorValue.lstStringValue;
                    List<long> lstInt = vectorValue.lstIntValue;
                    string userNameFlipCard = lstStr[0];
                    int clientPosFlipCard = GetClientPositionFromUsername(userNameFlipCard);
                    if (clientPosFlipCard != BacayPanel.CLIENT_POS_6h)
                    {
                        mDeck.PlayerFlipCards(clientPosFlipCard, RallatorUtil.ConvertListLongToInt(lstInt));
                    }
                    SoundMng.GetInstance().PlaySoundFlipCard();
                    bool flipAllCard3 = false;
                    if (clientPosFlipCard == BacayPanel.CLIENT_POS_6h)
                    {
                        flipAllCard3 = mCard6h.IsPlayerFlipAll3Cards();
                    }
                    else
                    {
                        flipAllCard3 = mDeck.IsPlayerFlipAll3Cards(clientPosFlipCard);
                    }

                    // When the local seat (6) has shown all three cards, the flip-all group is
                    // replaced by no buttons.
                    if (flipAllCard3)
                    {
                        StopAvatarRunTime(clientPosFlipCard);
                        if (clientPosFlipCard == 6)
                        {
                            mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                        }
                    }


                    break;


	            // End of round: timers stop and the result is shown by a coroutine so it can wait
	            // before the reveal.
	            case BasicEventCode.EVENT_BACAY_BIG_WINNER:
                    mMePlaying = false;
                    StopAllAvatarRunTime();
                    rallator.proto.GambResultResponse bacayResult = (rallator.proto.GambResultResponse)kEvent.dataObject;
                    List<rallator.proto.GambPlayerResult> lstResult = bacayResult.lstResult;
                    StartCoroutine(ShowGameResult(lstResult));
                    break;

	            default:
                    break;
        }
    }

    /// <summary>
    /// After a two second pause, it shows for each result the money gained or lost, the points as
    /// avatar status, the new balance and the revealed cards. Seat 6 is revealed through mCard6h
    /// and the others through the deck. It then shows the end-game group, whose new-round button
    /// leads to ACTION_DONE_GAME.
    /// </summary>
    public IEnumerator ShowGameResult(List<rallator.proto.GambPlayerResult> arrResult)
    {
        yield return new WaitForSeconds(2);
        SoundMng.GetInstance().PlaySoundWin();
        foreach (rallator.proto.GambPlayerResult playerResult in arrResult)
        {
            int point = playerResult.point;
            string userName = playerResult.username;
            long tmpBalance = playerResult.balance;
            long money = playerResult.money;
            List<int> lstCard = playerResult.lstCardId;
            int clientPos = GetClientPositionFromUsername(userName);

            //show effect
            mEffect.AddKoinEffectToPos(clientPos, money);
            string status = string.Format("{0} điểm", point);
            mEffect.AddPopStatusToPos(clientPos, status);
            SetStatusOnAvatar(userName, status);
            UpdatePlayerBalance(clientPos, tmpBalance);
            //flip card deck
            if (clientPos != 6)
            {
                mDeck.PlayerFlipCards(clientPos, lstCard);
            }
            else
            {
                mCard6h.FlipCards(lstCard);
            }

            
        }

        // Pots are refreshed while mGamePlaying is still true, so only the seats that played keep
        // one.
        CheckShowBlindPot();
        mActionBtnGroup.SetActiveGroup(GROUP_END_GAME);
    }


}
