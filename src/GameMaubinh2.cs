/*
 * Runs one table of the Maubinh card game scene. Start and SetupLayoutBinh build the seats from
 * StaticData and add three NGUI panels under "UI Root": the opponents' deck, the local 13-card
 * hand and the effects layer. These panels must exist before OnDispatch starts using them.
 * OnDispatch turns session events, keyed by event id, into changes to seats, timers and
 * action-button groups. The local player's arrangement goes back through the session from
 * ButtonActionClick. The ShowGameResult coroutine parses the packed result list and plays it out
 * with timed animations. The flags mGamePlaying, mMePlaying and mShowingGameResult are shared by
 * the handlers and reset when the result sequence ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

public class GameMaubinh2 : Gamb4Scene2
{
    /// <summary>
    /// Card views for every player except the local one, addressed by client seat position; the
    /// code calls mDeck whenever IsMe is false and mCard6h otherwise.
    /// </summary>
    protected MaubinhDeck2 mDeck;

    /// <summary>
    /// The local player's own 13-card hand, used for arranging, submitting and revealing chi by
    /// chi.
    /// </summary>
    protected CardMaubinh6h mCard6h;

    /// <summary>
    /// Table stake taken from StaticData and forced to 1000 when not positive; every coin amount
    /// parsed from the result list is a multiplier of this value.
    /// </summary>
    protected long mTableBlind;

    /// <summary>
    /// When true, the arrange button only toggles the hand between edit and done mode locally, and
    /// TestGame deals a fixed hand; SetupLayoutBinh sets it to false.
    /// </summary>
    private bool mTestGame;

    /// <summary>
    /// Action-button group ids. The code passes them as literals: SetActiveGroup(1), (5) and (6)
    /// match GROUP_START, GROUP_ARRANGE_DONE and GROUP_ARRANGE, and -1 hides every group.
    /// </summary>
    private const int GROUP_NONE = -1;

    private const int GROUP_START = 1;

    private const int GROUP_ARRANGE_DONE = 5;

    private const int GROUP_ARRANGE = 6;

    private const int GROUP_COMPARE_CHI = 7;

    /// <summary>
    /// Button ids registered in CreateActionGroup and switched on in ButtonActionClick.
    /// </summary>
    private const int ACTION_SETTING = 5;

    private const int ACTION_DONE_ARRANGE = 7;

    private const int ACTION_START_ARRANGE = 8;

    /// <summary>
    /// True from the result event until the end of ShowGameResult; while it is set, a player who
    /// leaves keeps their cards on the deck so the reveal can finish.
    /// </summary>
    private bool mShowingGameResult;

    /// <summary>
    /// Ensures the screen analytics event is sent once per scene instance.
    /// </summary>
    private bool isSendEventAnalytic;

    private int testChiIdx;

    /// <summary>
    /// Holds one player's parsed result. Chi 1 and chi 2 hold five cards each and chi 3 holds
    /// three. The type fields keep -1 until they are filled from the result list.
    /// </summary>
    public class Maubinh2Result
    {
        public string mUsername;

        public int mClientPos;

        public List<int> lstCardIdChi1 = new List<int>();

        public List<int> lstCardIdChi2 = new List<int>();

        public List<int> lstCardIdChi3 = new List<int>();

        public List<int> lstAllCardId = new List<int>();

        public int typeChi1 = -1;

        public int typeChi2 = -1;

        public int typeChi3 = -1;

        /// <summary>
        /// Whole-hand status code from the result list, looked up as a sprite name when the player
        /// flips all 13 cards.
        /// </summary>
        public long allChiStatus = -1L;

        public long koinChi1;

        public long koinChi2;

        public long koinChi3;

        public bool latTat;

        public bool chiAtOn;

        public int numChiAtWinLose;

        public long newBalance;

        public int numChiWinLose;

        public long totalKoinWinLose;

        /// <summary>
        /// Pairs of (server position, coin amount) read before and after the -1 separator in the
        /// result list.
        /// </summary>
        public List<GameMaubinh2.SpecialWinStatus> lstAnSap = new List<GameMaubinh2.SpecialWinStatus>();

        public List<GameMaubinh2.SpecialWinStatus> lstThangTrang = new List<GameMaubinh2.SpecialWinStatus>();
    }

    /// <summary>
    /// A single entry in a player's special-win list: whose server seat is affected and the coin
    /// amount, already multiplied by mTableBlind.
    /// </summary>
    public class SpecialWinStatus
    {
        public int serverPosThua;

        public long koinThua;

        public SpecialWinStatus(int serverPosThua, long koinThua)
        {
            this.serverPosThua = serverPosThua;
            this.koinThua = koinThua;
        }
    }

    /// <summary>
    /// The help button is loaded from Resources and placed 80 units below the existing menu button.
    /// For example, a menu at (-300, 200) puts help at (-300, 120).
    /// </summary>
    public override void Start()
    {
        base.Start();
        SetupLayoutBinh();
        GameObject gameObject = GameObject.Find("AnchorTopLeft/ButtonMenu");
        GameObject goAnchorTopLeft = GameObject.Find("AnchorTopLeft");
        UnityEngine.Object prefab = Resources.Load("ButtonHelp", typeof(UnityEngine.Object));
        GameObject goButtonHelp = NGUITools.AddChild(goAnchorTopLeft, (GameObject)prefab);
        ButtonBaseScript btnHelp = goButtonHelp.GetComponent<ButtonBaseScript>();
        Vector2 menuPos = gameObject.transform.localPosition;
        btnHelp.SetPostion(new Vector2(menuPos.x, menuPos.y - 80f));
        btnHelp.callback = new ButtonBaseCallback(ButtonHelpClick);
    }

    /// <summary>
    /// Logs the screen view on the first LateUpdate after the scene starts, then never again.
    /// </summary>
    private void LateUpdate()
    {
        if (!isSendEventAnalytic)
        {
            isSendEventAnalytic = true;
            SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogScreen("Screen_play_MauBinh2");
        }
    }

    /// <summary>
    /// Does nothing when the popup anchor isn't in the scene; otherwise adds a new help panel under
    /// it on each click.
    /// </summary>
    public void ButtonHelpClick(GameObject go)
    {
        GameObject gameObject = GameObject.Find("PanelPopup/AnchorLeft");
        if (gameObject == null)
        {
            return;
        }
        UnityEngine.Object prefab = Resources.Load("PanelHelpMb", typeof(UnityEngine.Object));
        GameObject goPanelHelp = NGUITools.AddChild(gameObject, (GameObject)prefab);
        PanelHelpMb panelHelpMb = goPanelHelp.GetComponent<PanelHelpMb>();
        panelHelpMb.SetTextHelp("- Hướng dẫn:\nKhi cuối ván sẽ so sánh thêm cây Át trong bài, với mỗi cây Át hơn sẽ được tính ăn 1 chi");
    }

    /// <summary>
    /// Reads the player list and blind, seats the local player, restores per-player state, then
    /// creates the deck, hand and effect panels at depths 3, 4 and 5. In NGUI a higher depth draws
    /// on top, so effects cover the hand and the hand covers the deck. Returns early, creating no
    /// panels, when StaticData has no player list.
    /// </summary>
    private void SetupLayoutBinh()
    {
        mArrPlayer = StaticData.listPlayer;
        mTableBlind = StaticData.tableBlind;
        if (mTableBlind <= 0L)
        {
            mTableBlind = 1000L;
        }
        mTestGame = false;
        if (mArrPlayer == null && !mTestGame)
        {
            return;
        }
        // Stays -1 when the local username is absent from the list. If the name appears more than
        // once, the last match wins.
        int serverPos = -1;
        if (mArrPlayer != null)
        {
            foreach (BasePlayer player in mArrPlayer)
            {
                if (player.username == RallatorContext.GetInstance().username)
                {
                    serverPos = player.serverPos;
                }
            }
        }
        Debug.Log("======== Server pos player:" + serverPos);
        mSitOnTable = false;
        SetStandUpVisibility(false);
        // Runs before mDeck and mCard6h are created, which is why the TakeASeat override below
        // checks both for null.
        TakeASeat(serverPos, false);
        mGamePlaying = false;
        if (mArrPlayer != null)
        {
            // A single player with isPlaying set marks the whole table as in play, which later
            // decides whether DelayInitGame shows opponents' card backs or the host's start group.
            foreach (BasePlayer player in mArrPlayer)
            {
                if (player.isPlaying)
                {
                    mGamePlaying = true;
                }
                if (IsMe(player.username))
                {
                    mSitOnTable = true;
                    SetStandUpVisibility(true);
                }
                ShowInfoOnAvatar(player);
                if (player.isHost)
                {
                    mHostName = player.username;
                }
            }
        }
        // A nonzero saved time resumes the table countdown, with the ready button hidden.
        if (StaticData.mb2TimeStartOrEndGame != 0)
        {
            mRoundEndGame.SetTime(StaticData.mb2TimeStartOrEndGame, false);
            mRoundEndGame.ShowRunCircle();
        }
        CheckShowInviteAndSitDown();
        CheckShowHostIcon();
        CreateActionGroup();
        GameObject prefabDeck = (UnityEngine.Resources.Load("PanelMb2Deck") as GameObject);
        GameObject gameObject = NGUITools.AddChild(GameObject.Find("UI Root"), prefabDeck);
        UIPanel panelDeck = gameObject.GetComponent<UIPanel>();
        panelDeck.depth = 3;
        mDeck = gameObject.GetComponent<MaubinhDeck2>();
        mDeck.ShowDimBackground(false);
        // Both the deck and the effect panel map client positions to screen points through this
        // scene's avatar layout.
        mDeck.GetAvatarScreenPointFromClientPos = new GambDeck.GetAvatarScreenPositionDelegate(GetAvatarPositionFromClientPos);
        UnityEngine.Object prefabCard6h = Resources.Load("PanelCardMb6h", typeof(UnityEngine.Object));
        GameObject goCard6h = NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject)prefabCard6h);
        UIPanel panelCard6h = goCard6h.GetComponent<UIPanel>();
        panelCard6h.depth = 4;
        mCard6h = goCard6h.GetComponent<CardMaubinh6h>();
        GameObject goEffect = NGUITools.AddChild(GameObject.Find("UI Root"));
        goEffect.name = "PanelEffect";
        UIPanel panelEffect = goEffect.AddComponent<UIPanel>();
        panelEffect.depth = 5;
        mEffect = goEffect.AddComponent<MaubinhEffectPanel>();
        mEffect.getAvatarScreenPointFromClientPos = new EffectPanel.GetAvatarScreenPositionDelegate(GetAvatarPositionFromClientPos);
        UpdateTableInfo();
        if (!mSitOnTable)
        {
            ShowToastMessage("Bạn đang ở chế độ xem");
        }
        // DelayInitGame runs about 0.1 s later, after every panel above already exists.
        StartCoroutine(DelayInitGame());
        if (mTestGame)
        {
            StartCoroutine(TestGame());
        }
    }

    /// <summary>
    /// For a game already in progress it hides the buttons and shows card backs for the other
    /// playing seats; otherwise the host gets the start group. A pending resume flag is cleared
    /// before ResumeGame is sent, so the request goes out only once.
    /// </summary>
    private System.Collections.IEnumerator DelayInitGame()
    {
        yield return new WaitForSeconds(0.1f);
        if (mGamePlaying)
        {
            mActionBtnGroup.SetActiveGroup(-1, true);
            foreach (BasePlayer player in mArrPlayer)
            {
                if (player.isPlaying && !IsMe(player.username))
                {
                    mDeck.InitCardView(player.clientPos);
                }
            }
            if (!StaticData.isResume)
            {
                ShowToastMessage("Bàn đang chơi. Hãy chờ ít phút.");
            }
        }
        else if (AmIHost())
        {
            mActionBtnGroup.SetActiveGroup(1, true);
        }
        if (StaticData.isResume)
        {
            Debug.Log("--------- SEND RESUME GAME MAUBINH");
            StaticData.isResume = false;
            RallatorContext.GetInstance().session.ResumeGame();
        }
    }

    /// <summary>
    /// Deals a fixed 13-card hand to the local view after 2 seconds, with the arrange group shown,
    /// and contacts no server.
    /// </summary>
    public System.Collections.IEnumerator TestGame()
    {
        yield return new WaitForSeconds(2f);
        this.mActionBtnGroup.SetActiveGroup(6, true);
        List<int> tmpCardId = new List<int>();
        tmpCardId.AddRange(new int[]
        {
            0,
            4,
            8,
            12,
            17,
            9,
            13,
            18,
            21,
            25,
            22,
            26,
            31
        });
        this.mCard6h.InitCard(tmpCardId);
    }

    /// <summary>
    /// Builds the header line from the game's short title, the table name and the blind formatted
    /// as currency.
    /// </summary>
    private void UpdateTableInfo()
    {
        string tableInfo = string.Format("{0}. Bàn:{1} - Cược:{2}", new object[]
        {
            RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode),
            StaticData.tableName,
            RallatorUtil.FormatCurrencyAndRoundUp(mTableBlind)
        });
        SetTableInfo(tableInfo);
    }

    /// <summary>
    /// Registers three one-button groups that share the ButtonActionClick callback: group 1 holds
    /// button 5, group 6 holds button 7 and group 5 holds button 8.
    /// </summary>
    public void CreateActionGroup()
    {
        ButtonBaseCallback callback = new ButtonBaseCallback(ButtonActionClick);
        List<ActionItem> lstGroupStart = new List<ActionItem>();
        lstGroupStart.Add(new ActionItem(5, "Cài đặt"));
        mActionBtnGroup.AddActionGroup(1, lstGroupStart, callback, false);
        List<ActionItem> lstGroupArrange = new List<ActionItem>();
        lstGroupArrange.Add(new ActionItem(7, "Xếp xong"));
        mActionBtnGroup.AddActionGroup(6, lstGroupArrange, callback, false);
        List<ActionItem> lstGroupArrangeDone = new List<ActionItem>();
        lstGroupArrangeDone.Add(new ActionItem(8, "Xếp lại"));
        mActionBtnGroup.AddActionGroup(5, lstGroupArrangeDone, callback, false);
    }

    /// <summary>
    /// Clears both card areas only when no game is running, so a countdown ending mid-game leaves
    /// the cards in place.
    /// </summary>
    public override void TimerNextRoundReachZero()
    {
        Debug.Log("------------ Call timer next round zero");
        if (!mGamePlaying)
        {
            Debug.Log("------------ Call timer next round zero 2");
            mDeck.Reset();
            mCard6h.Reset();
        }
    }

    /// <summary>
    /// After the base seating, any cards shown from the previous seat layout are cleared.
    /// </summary>
    public override void TakeASeat(int serverPos, bool moveAvatarAround = true)
    {
        base.TakeASeat(serverPos, moveAvatarAround);
        if (mDeck != null)
        {
            mDeck.Reset();
        }
        if (mCard6h != null)
        {
            mCard6h.Reset();
        }
    }

    /// <summary>
    /// Button 5 opens the host menu. Buttons 7 and 8 both send the current arrangement from
    /// GetListCardIdBinh2, with one flag prepended: 1 for finished and 0 for arranging again. For
    /// example, [c1..c13] is sent as [1, c1..c13].
    /// </summary>
    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        ButtonBaseScript btnScript = goBtn.GetComponent<ButtonBaseScript>();
        switch (btnScript.buttonId)
        {
            case 5:
                ShowHostActionMenu();
                break;
            case 7:
                if (mTestGame)
                {
                    if (mCard6h.mInEditMode)
                    {
                        mCard6h.SetDoneMode();
                    }
                    else
                    {
                        mCard6h.SetArrangeMode();
                    }
                }
                else 
                {
                    // Shows a loading box for one second while the request is sent.
                    ShowDelayLoadingBox(1f);
                    List<int> listCardIdBinh = mCard6h.GetListCardIdBinh2();
                    Debug.Log("---------- List card id sent:  ");
                    RallatorUtil.PrintListInt(listCardIdBinh);
                    listCardIdBinh.Insert(0, 1);
                    RallatorContext.GetInstance().session.BinhArrangeCardDone(listCardIdBinh);
                }
                break;
            case 8:
                ShowDelayLoadingBox(1f);
                List<int> listCardIdBinh2 = mCard6h.GetListCardIdBinh2();
                listCardIdBinh2.Insert(0, 0);
                RallatorContext.GetInstance().session.BinhArrangeCardDone(listCardIdBinh2);
                break;
        }
    }

    /// <summary>
    /// The base class handles each event first; this switch then adjusts the Maubinh-specific
    /// views. Event ids not listed here are left to the base class.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            // Starts the table countdown from maxTo only when no game is running. The ready button
            // keeps whatever visibility it already had.
            case 7:
            case 268:
                {
                    JoinTableResponse joinTableResponse = (JoinTableResponse)kEvent.dataObject;
                    int maxTo = (int)joinTableResponse.maxTo;
                    if (maxTo > 0 && !mGamePlaying)
                    {
                        bool visibleBtnReady = false;
                        if (mRoundEndGame.IsButtonReadyVisible())
                        {
                            visibleBtnReady = true;
                        }
                        mRoundEndGame.SetTime(maxTo, visibleBtnReady);
                        mRoundEndGame.ShowRunCircle();
                    }
                    if (!mGamePlaying && AmIHost())
                    {
                        mActionBtnGroup.SetActiveGroup(1, true);
                    }
                    CheckShowHostIcon();
                    break;
                }
            // With at most one player left, the round countdown is hidden. Outside a game, the
            // host sees the start group and everyone else sees no buttons.
            case 267:
                if (mArrPlayer.Count <= 1)
                {
                    mRoundEndGame.HideContent();
                }
                if (!mGamePlaying)
                {
                    if (AmIHost())
                    {
                        mActionBtnGroup.SetActiveGroup(1, true);
                    }
                    else
                    {
                        mActionBtnGroup.SetActiveGroup(-1, true);
                    }
                }
                CheckShowHostIcon();
                break;
            // Receives a card list; a non-empty list replaces the local hand and shows the arrange
            // group, and an empty list changes nothing.
            case 33:
                {
                    CommonVectorValue commonVectorValue = (CommonVectorValue)kEvent.dataObject;
                    List<long> lstIntValue = commonVectorValue.lstIntValue;
                    List<int> lstCardId = RallatorUtil.ConvertListLongToInt(lstIntValue);
                    if (lstCardId.Count > 0)
                    {
                        mCard6h.InitCard(lstCardId);
                        mActionBtnGroup.SetActiveGroup(6, true);
                    }
                    break;
                }
            // Reads the departing username and new host from lstStringValue[0..1] and the kick
            // flag from lstIntValue[0]. If the local player was kicked, the table list scene
            // loads. For another player who is known, the player stands up, the host is updated
            // and a toast shows if the local player just became host.
            case 8:
                {
                    CommonVectorValue commonVectorValue = (CommonVectorValue)kEvent.dataObject;
                    var lstStringValue = commonVectorValue.lstStringValue;
                    var lstIntValue = commonVectorValue.lstIntValue;
                    string username = lstStringValue[0];
                    string displayName = username;
                    string hostPlayer = lstStringValue[1];
                    int isKick = (int)lstIntValue[0];
                    bool kicked = isKick == 1;
                    // Captured before mHostName changes, so the comparison below can tell when the
                    // local player became host through this event.
                    bool wasHost = AmIHost();
                    if (IsMe(username))
                    {
                        if (kicked)
                        {
                            StaticData.isKicked = true;
                            Application.LoadLevel("SceneTables");
                        }
                    }
                    else
                    {
                        BasePlayer player = GetPlayer(username);
                        if (player != null)
                        {
                            PlayerStandUp(username);
                            CheckShowHostIcon();
                            if (mArrPlayer.Count <= 1)
                            {
                                mRoundEndGame.HideContent();
                            }
                            if (kicked)
                            {
                                ShowToastMessage(displayName + " đã bị kick");
                            }
                            mHostName = hostPlayer;
                            CheckShowHostIcon();
                            if (!wasHost && AmIHost())
                            {
                                ShowToastMessage("Bạn đã thành chủ bàn", 2f);
                            }
                            // During the result reveal, the departing player's cards stay on the
                            // deck.
                            if (!mShowingGameResult)
                            {
                                int clientPos = player.clientPos;
                                mDeck.ClearCard(clientPos);
                            }
                            if (!mGamePlaying && AmIHost())
                            {
                                mActionBtnGroup.SetActiveGroup(1, true);
                            }
                        }
                    }
                    break;
                }
            // Starts a round: every seated player is marked playing and not ready, card backs
            // appear for the others, and the countdown restarts at mTimeEachTurn.
            case 13:
                {
                    mGamePlaying = true;
                    mShowingGameResult = false;
                    mRoundEndGame.HideContent();
                    mDeck.ShowDimBackground(false);
                    CommonVectorValue commonVectorValue = (CommonVectorValue)kEvent.dataObject;
                    List<long> lstIntValue = commonVectorValue.lstIntValue;
                    List<int> lstCardId = RallatorUtil.ConvertListLongToInt(lstIntValue);
                    mDeck.Reset();
                    mCard6h.Reset();
                    mRoundEndGame.SetTime(mTimeEachTurn, false);
                    mRoundEndGame.ShowRunCircle();
                    foreach (BasePlayer player in mArrPlayer)
                    {
                        SetNameOnAvatar(player.username);
                        player.isPlaying = true;
                        player.isReady = false;
                        if (!IsMe(player.username))
                        {
                            mDeck.InitCardView(player.clientPos);
                        }
                    }
                    // Receiving exactly 13 cards means the local player was dealt in. Any other
                    // count leaves them watching without a hand or buttons.
                    if (lstCardId.Count == 13)
                    {
                        mMePlaying = true;
                        mNeedToRegisterLeaveTable = true;
                        SoundMng.GetInstance().PlaySoundDeal13();
                        mCard6h.InitCard(lstCardId, true);
                        mCard6h.SetRunTime(mTimeEachTurn, 0f);
                        mActionBtnGroup.SetActiveGroup(6, true);
                    }
                    break;
                }
            // Applies one player's arrange state from lstIntValue[0] (1 means done) and
            // lstStringValue[0]. For the local player this switches the hand mode and the button
            // group. Arranging again restarts the hand timer from the table countdown's total and
            // elapsed time. For others it toggles their deck marker and avatar timer.
            case 261:
                {
                    CommonVectorValue commonVectorValue = (CommonVectorValue)kEvent.dataObject;
                    List<long> lstIntValue = commonVectorValue.lstIntValue;
                    List<string> lstStringValue = commonVectorValue.lstStringValue;
                    int isDone = (int)lstIntValue[0];
                    bool arrangeDone = isDone == 1;
                    string username = lstStringValue[0];
                    if (IsMe(username))
                    {
                        if (arrangeDone)
                        {
                            mCard6h.SetDoneMode();
                            mActionBtnGroup.SetActiveGroup(5, true);
                            VisibleTime(username, false);
                        }
                        else
                        {
                            mCard6h.SetArrangeMode();
                            mCard6h.SetRunTime(mRoundEndGame.mTotalTimeInit, mRoundEndGame.mElapsedTime);
                            mActionBtnGroup.SetActiveGroup(6, true);
                            VisibleTime(username, true);
                        }
                    }
                    else
                    {
                        int clientPos = GetPlayer(username).clientPos;
                        if (arrangeDone)
                        {
                            VisibleTime(username, false);
                            mDeck.SetArrangeDone(clientPos, true);
                        }
                        else
                        {
                            VisibleTime(username, true);
                            mDeck.SetArrangeDone(clientPos, false);
                        }
                    }
                    // A local player still in the game whose buttons show neither group 5 nor
                    // group 6 gets the arrange group back.
                    if (mMePlaying && mActionBtnGroup.mCurrentGroup != 5 && mActionBtnGroup.mCurrentGroup != 6)
                    {
                        mActionBtnGroup.SetActiveGroup(6, true);
                    }
                    break;
                }
            // Starts the result sequence. hostPlayer is read as "winner@seconds"; for example,
            // "p1@15" gives winner p1 and a 15-second countdown. Any string that doesn't split
            // into exactly two parts keeps an empty winner and 30 seconds. int.Parse throws when
            // the seconds part isn't numeric.
            case 14:
                {
                    GambResultResponse gambResultResponse = (GambResultResponse)kEvent.dataObject;
                    mShowingGameResult = true;
                    string hostPlayer = gambResultResponse.hostPlayer;
                    string[] hostParts = hostPlayer.Split(new char[]
                    {
                        '@'
                    });
                    string winnerName = string.Empty;
                    string timeNextRound = "30";
                    if (hostParts.Length == 2)
                    {
                        winnerName = hostParts[0];
                        timeNextRound = hostParts[1];
                        Debug.Log("================== player win: " + winnerName);
                        Debug.Log("================== time to next round: " + timeNextRound);
                    }
                    int timeServer = int.Parse(timeNextRound);
                    // Only the winner named in that string sees the ready button.
                    bool visibleBtnReady = IsMe(winnerName);
                    mRoundEndGame.SetTime(timeServer, visibleBtnReady);
                    mCard6h.ClearBlackLayoutForCards();
                    mActionBtnGroup.SetActiveGroup(-1, true);
                    StartCoroutine(ShowGameResult(gambResultResponse));
                    break;
                }
        }
    }

    /// <summary>
    /// Each player's lstCardId holds cards 0–2 for chi 3, 3–7 for chi 2 and 8–12 for chi 1. Then
    /// come eleven values from index 13: type and coin multiplier for chi 1, 2 and 3, then the
    /// ace-chi flag, ace-chi count, whole-hand status, chi count and flip-all flag. After these
    /// come (server pos, multiplier) pairs up to a -1, and further pairs after it.
    /// </summary>
    private System.Collections.IEnumerator ShowGameResult(GambResultResponse proto)
    {
        List<Maubinh2Result> lstMbResult = new List<GameMaubinh2.Maubinh2Result>();
        List<Maubinh2Result> lstMbResult2 = new List<GameMaubinh2.Maubinh2Result>();
        foreach (GambPlayerResult playerResult in proto.lstResult)
        {
            int point = playerResult.point;
            string username = playerResult.username;
            List<int> lstCardId = playerResult.lstCardId;
            Debug.Log("------- SIZE LIST INT CARD ID:" + lstCardId.Count);
            RallatorUtil.PrintListInt(lstCardId);
            List<int> cardsChi3 = new List<int>();
            int endChi3 = 0;
            for (int i = 0; i <= 2; i++)
            {
                cardsChi3.Add(lstCardId[i]);
                endChi3 = i + 1;
            }
            List<int> cardsChi2 = new List<int>();
            for (int j = endChi3; j <= endChi3 + 4; j++)
            {
                cardsChi2.Add(lstCardId[j]);
            }
            // endChi3 is 3 after the loop, so endChi2 is 8 and indexSurplus below is 13.
            int endChi2 = endChi3 + 5;
            List<int> cardsChi1 = new List<int>();
            for (int k = endChi2; k <= endChi2 + 4; k++)
            {
                cardsChi1.Add(lstCardId[k]);
            }
            int indexSurplus = endChi2 + 4 + 1;
            if (IsMe(username))
            {
                Debug.Log("----- Chi 3:");
                RallatorUtil.PrintListInt(cardsChi3);
                Debug.Log("----- Chi 2:");
                RallatorUtil.PrintListInt(cardsChi2);
                Debug.Log("----- Chi 1:");
                RallatorUtil.PrintListInt(cardsChi1);
            }
            int typeChi = lstCardId[indexSurplus];
            // Multipliers are scaled by the blind; for example, a value of -2 at index 14 with a
            // blind of 1000 gives koinChi1 = -2000.
            long koinChi1 = lstCardId[indexSurplus + 1] * mTableBlind;
            int typeChi2 = lstCardId[indexSurplus + 2];
            long koinChi2 = lstCardId[indexSurplus + 3] * mTableBlind;
            int typeChi3 = lstCardId[indexSurplus + 4];
            long koinChi3 = lstCardId[indexSurplus + 5] * mTableBlind;
            int chiAtOn = lstCardId[indexSurplus + 6];
            int numChiAtWinLose = lstCardId[indexSurplus + 7];
            int allChiStatus = lstCardId[indexSurplus + 8];
            int numChiWinLose = lstCardId[indexSurplus + 9];
            int latTat = lstCardId[indexSurplus + 10];
            // The search for the -1 separator starts after the eleven fixed values, at index 24
            // for a 13-card hand.
            int indexSeparator = -1;
            for (int l = indexSurplus + 11; l < lstCardId.Count; l++)
            {
                if (lstCardId[l] == -1)
                {
                    indexSeparator = l;
                    break;
                }
            }
            // A list without a separator stops the whole parsing loop, so that player and every
            // player after them are dropped from the results.
            if (indexSeparator < 0)
            {
                break;
            }
            // Counts the pairs between index 24 and the separator. For example, a -1 at index 28
            // gives (28 - 24) / 2 = 2 pairs, read from 24/25 and 26/27. An odd leftover value is
            // ignored.
            var numAnSap = (indexSeparator - (indexSurplus + 11)) / 2;
            List<SpecialWinStatus> lstAnSap = new List<SpecialWinStatus>();
            for (int m = 0; m < numAnSap; m++)
            {
                int serverPosThua = lstCardId[indexSurplus + 11 + m * 2];
                long koinThua = lstCardId[indexSurplus + 11 + (m * 2 + 1)] * mTableBlind;
                Debug.Log("--------- ======================================================== -------------");
                Debug.Log(string.Concat(new object[]
                {
                    "------------ server pos: ",
                    (this.GetPlayer(playerResult.username) != null ? this.GetPlayer(playerResult.username).serverPos : -1),
                    "  an sap:   ",
                    serverPosThua
                }));
                lstAnSap.Add(new SpecialWinStatus(serverPosThua, koinThua));
            }
            // Pairs after the separator run to the end of the list. With the separator at 28 and
            // 33 values, (33 - 29) / 2 = 2 pairs at 29/30 and 31/32.
            int indexThangTrang = indexSeparator + 1;
            int numThangTrang = (lstCardId.Count - indexThangTrang) / 2;
            List<SpecialWinStatus> lstThangTrang = new List<SpecialWinStatus>();
            for (int n = 0; n < numThangTrang; n++)
            {
                int serverPosThua = lstCardId[indexThangTrang + n * 2];
                long koinThua = lstCardId[indexThangTrang + (n * 2 + 1)] * mTableBlind;
                Debug.Log("--------- ======================================================== -------------");
                Debug.Log(string.Concat(new object[]
                {
                    "------------ server pos: ",
                    (this.GetPlayer(playerResult.username) != null ? this.GetPlayer(playerResult.username).serverPos : -1),
                    "  thang trang:   ",
                    serverPosThua
                }));
                lstThangTrang.Add(new SpecialWinStatus(serverPosThua, koinThua));
            }
            Maubinh2Result mbResult = new Maubinh2Result();
            mbResult.mUsername = playerResult.username;
            BasePlayer player = GetPlayer(playerResult.username);
            // A username no longer seated is skipped after parsing and gets no animation and no
            // balance update.
            if (player == null)
            {
                continue;
            }
            mbResult.mClientPos = player.clientPos;
            mbResult.lstCardIdChi1 = cardsChi1;
            mbResult.lstCardIdChi2 = cardsChi2;
            mbResult.lstCardIdChi3 = cardsChi3;
            mbResult.lstAllCardId.AddRange(cardsChi3);
            mbResult.lstAllCardId.AddRange(cardsChi2);
            mbResult.lstAllCardId.AddRange(cardsChi1);
            mbResult.typeChi1 = typeChi;
            mbResult.typeChi2 = typeChi2;
            mbResult.typeChi3 = typeChi3;
            mbResult.koinChi1 = koinChi1;
            mbResult.koinChi2 = koinChi2;
            mbResult.koinChi3 = koinChi3;
            mbResult.chiAtOn = (chiAtOn == 1);
            mbResult.numChiAtWinLose = numChiAtWinLose;
            mbResult.allChiStatus = allChiStatus;
            mbResult.numChiWinLose = numChiWinLose;
            mbResult.latTat = (latTat == 1);
            mbResult.lstAnSap = lstAnSap;
            mbResult.lstThangTrang = lstThangTrang;
            if (mbResult.latTat)
            {
                Debug.Log("=========================================================================================");
                Debug.Log("=========================================================================================");
                Debug.Log(" -- Lat tat " + mbResult.mUsername + " type chi: " + mbResult.allChiStatus);
            }
            mbResult.totalKoinWinLose = playerResult.money;
            mbResult.newBalance = playerResult.balance;
            // Both lists get each result. lstMbResult loses flip-all players as they are shown,
            // while lstMbResult2 keeps every player for the final payouts.
            lstMbResult.Add(mbResult);
            lstMbResult2.Add(mbResult);
            if (!IsMe(playerResult.username))
            {
                mDeck.SetArrangeDone(player.clientPos, true);
            }
        }
        // Once every result is parsed, the local hand flips face down and the table is dimmed
        // before any reveal.
        mCard6h.FlipDownToCompareChi();
        mDeck.ShowDimBackground(true);
        bool hasFlipAll = false;
        foreach (Maubinh2Result cur in lstMbResult)
        {
            if (cur.latTat)
            {
                hasFlipAll = true;
            }
        }
        // The flip-all phase waits 1 s, then walks the list backwards so that RemoveAt(i) cannot
        // shift a player who hasn't been visited yet. Each flip-all player shows all 13 cards,
        // subtracts each listed amount at the affected seat and credits the sum to their own seat.
        // After players with any such entries, it waits 2.5 s.
        if (hasFlipAll)
        {
            yield return new WaitForSeconds(1f);
            int i = lstMbResult.Count - 1;
            while (i >= 0)
            {
                Maubinh2Result mbResult = lstMbResult[i];
                if (mbResult.latTat)
                {
                    long koinThangTrangTotal = 0L;
                    foreach (SpecialWinStatus sap in mbResult.lstThangTrang)
                    {
                        koinThangTrangTotal += sap.koinThua;
                        int clientPosSap = GetClientPosFromServerPos(sap.serverPosThua);
                        this.mEffect.AddKoinEffectToPos(clientPosSap, -sap.koinThua);
                    }
                    if (IsMe(mbResult.mUsername))
                    {
                        mCard6h.ShowCard(mbResult.lstAllCardId);
                    }
                    else
                    {
                        mDeck.ShowAllCard(mbResult.mClientPos, mbResult.lstAllCardId);
                    }
                    // The whole-hand badge appears only when at least two results were parsed, and
                    // only for a non-empty sprite name.
                    if (lstMbResult2.Count >= 2)
                    {
                        string binhSpriteName = MaubinhChiChecker.getBinhSpriteName((int)mbResult.allChiStatus);
                        if (binhSpriteName != string.Empty)
                        {
                            mEffect.AddOnAvatarEffectToPos(mbResult.mClientPos, binhSpriteName);
                        }
                    }
                    if (koinThangTrangTotal > 0L)
                    {
                        mEffect.AddKoinEffectToPos(mbResult.mClientPos, koinThangTrangTotal);
                    }
                    lstMbResult.RemoveAt(i);
                    if (mbResult.lstThangTrang.Count > 0)
                    {
                        yield return new WaitForSeconds(2.5f);
                    }
                }
                i--;
            }
        }
        // Remaining players are compared chi by chi, 1 to 3, with a 3 s pause between chi and none
        // after the third. The initial wait is 3.5 s after a flip-all phase and 2 s otherwise. For
        // each player this reveals that chi, shows its type badge and adds its coin effect.
        if (lstMbResult.Count > 0)
        {
            if (hasFlipAll)
            {
                yield return new WaitForSeconds(3.5f);
            }
            else
            {
                yield return new WaitForSeconds(2f);
            }
            int chi = 1;
            while (chi <= 3)
            {
                foreach (Maubinh2Result cur2 in lstMbResult)
                {
                    long koinChi;
                    List<int> lstCardIdChi;
                    int typeChi;
                    if (chi == 1)
                    {
                        lstCardIdChi = cur2.lstCardIdChi1;
                        typeChi = cur2.typeChi1;
                        koinChi = cur2.koinChi1;
                    }
                    else if (chi == 2)
                    {
                        lstCardIdChi = cur2.lstCardIdChi2;
                        typeChi = cur2.typeChi2;
                        koinChi = cur2.koinChi2;
                    }
                    else
                    {
                        lstCardIdChi = cur2.lstCardIdChi3;
                        typeChi = cur2.typeChi3;
                        koinChi = cur2.koinChi3;
                    }
                    if (IsMe(cur2.mUsername))
                    {
                        mCard6h.ShowCard(lstCardIdChi, chi);
                    }
                    else
                    {
                        mDeck.FlipChiCard(cur2.mClientPos, chi, lstCardIdChi);
                    }
                    string binhSpriteName = MaubinhChiChecker.getBinhSpriteName(typeChi);
                    mEffect.AddOnAvatarEffectToPos(cur2.mClientPos, binhSpriteName);
                    mEffect.AddKoinEffectToPos(cur2.mClientPos, koinChi);
                }
                SoundMng.GetInstance().PlaySoundFlipCard();
                if (chi < 3)
                {
                    yield return new WaitForSeconds(3f);
                }
                chi++;
            }
            yield return new WaitForSeconds(1f);
            mDeck.ClearBlackLayoutCards();
            mCard6h.ClearBlackLayoutForCards();
            // The ace-chi win animations play only if at least one remaining player has the
            // ace-chi flag and a non-empty win list. When that holds, each entry of every
            // remaining player's list plays after its own 3 s wait, whatever that player's flag.
            bool hasSap3Chi = false;
            foreach (Maubinh2Result mbResult3 in lstMbResult)
            {
                if (mbResult3.chiAtOn && mbResult3.lstAnSap.Count > 0)
                {
                    hasSap3Chi = true;
                    break;
                }
            }
            if (hasSap3Chi)
            {
                foreach (Maubinh2Result mbResult2 in lstMbResult)
                {
                    if (mbResult2.lstAnSap.Count > 0)
                    {
                        foreach (SpecialWinStatus sapStt in mbResult2.lstAnSap)
                        {
                            yield return new WaitForSeconds(3f);
                            int clientPosSap = GetClientPosFromServerPos(sapStt.serverPosThua);
                            int clientPosAnSap = mbResult2.mClientPos;
              
                            Debug.Log("-------==========================================================================------");
                            Debug.Log(string.Concat(new object[]
                            {
                                "---- pos an sap, bi sap: ",
                                clientPosAnSap,
                                "/",
                                clientPosSap
                            }));
                            ((MaubinhEffectPanel)mEffect).AddSapBaChiEffect(clientPosAnSap, clientPosSap, sapStt.koinThua);
                        }
                    }
                }
            }
            // Ace-chi totals play after 3.5 s, but only for players with the flag set and a
            // nonzero count. The sign of the count carries into the coins; for example, -1 with a
            // blind of 1000 shows -1000.
            bool hasWinChiAt = false;
            foreach (Maubinh2Result mbResult4 in lstMbResult)
            {
                if (mbResult4.chiAtOn && mbResult4.numChiAtWinLose != 0)
                {
                    hasWinChiAt = true;
                    break;
                }
            }
            if (hasWinChiAt)
            {
                yield return new WaitForSeconds(3.5f);
                foreach (Maubinh2Result mbResult5 in lstMbResult)
                {
                    if (mbResult5.chiAtOn && mbResult5.numChiAtWinLose != 0)
                    {
                        long koinChiAt = mbResult5.numChiAtWinLose * mTableBlind;
                        ((MaubinhEffectPanel)mEffect).AddChiAtEffect(mbResult5.mClientPos, mbResult5.numChiAtWinLose, koinChiAt);
                    }
                }
            }
        }
        // This closing part runs even when every player flipped all their cards or parsing stopped
        // early. It lifts the dim, shows each parsed player's total and sets their new balance
        // from the server values.
        yield return new WaitForSeconds(2f);
        mDeck.ShowDimBackground(false);
        yield return new WaitForSeconds(1.5f);
        SoundMng.GetInstance().PlaySoundWin();
        foreach (Maubinh2Result mbResult6 in lstMbResult2)
        {
            mEffect.AddKoinEffectToPos(mbResult6.mClientPos, mbResult6.totalKoinWinLose);
            UpdatePlayerBalance(mbResult6.mUsername, mbResult6.newBalance);
        }
        yield return new WaitForSeconds(1f);
        // Round flags are cleared before a pending leave request is processed. The countdown
        // circle and the host's start group return 1.5 s later.
        mMePlaying = false;
        mGamePlaying = false;
        mNeedToRegisterLeaveTable = false;
        mShowingGameResult = false;
        if (mRegToLeaveTable)
        {
            ProcessRequestLeaveTable();
        }
        yield return new WaitForSeconds(1.5f);
        mRoundEndGame.ShowRunCircle();
        if (AmIHost())
        {
            mActionBtnGroup.SetActiveGroup(1, true);
        }
    }

    /// <summary>
    /// Shows or hides the turn timer on a player's avatar; an unknown username is ignored.
    /// </summary>
    public void VisibleTime(string usrname, bool visible)
    {
        AvatarScript avatarScript = GetAvatarScript(usrname);
        if (avatarScript != null)
        {
            if (visible)
            {
                avatarScript.VisibleTime();
            }
            else
            {
                avatarScript.InvisibleTime();
            }
        }
    }
}
