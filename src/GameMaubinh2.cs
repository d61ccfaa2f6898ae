using System;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

public class GameMaubinh2 : Gamb4Scene2
{
    protected MaubinhDeck2 mDeck;

    protected CardMaubinh6h mCard6h;

    protected long mTableBlind;

    private bool mTestGame;

    private const int GROUP_NONE = -1;

    private const int GROUP_START = 1;

    private const int GROUP_ARRANGE_DONE = 5;

    private const int GROUP_ARRANGE = 6;

    private const int GROUP_COMPARE_CHI = 7;

    private const int ACTION_SETTING = 5;

    private const int ACTION_DONE_ARRANGE = 7;

    private const int ACTION_START_ARRANGE = 8;

    private bool mShowingGameResult;

    private bool isSendEventAnalytic;

    private int testChiIdx;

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

        public List<GameMaubinh2.SpecialWinStatus> lstAnSap = new List<GameMaubinh2.SpecialWinStatus>();

        public List<GameMaubinh2.SpecialWinStatus> lstThangTrang = new List<GameMaubinh2.SpecialWinStatus>();
    }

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

    public override void Start()
    {
        base.Start();
        SetupLayoutBinh();
        GameObject gameObject = GameObject.Find("AnchorTopLeft/ButtonMenu");
        GameObject gameObject2 = GameObject.Find("AnchorTopLeft");
        UnityEngine.Object original = Resources.Load("ButtonHelp", typeof(UnityEngine.Object));
        GameObject gameObject3 = NGUITools.AddChild(gameObject2, (GameObject)original);
        ButtonBaseScript component = gameObject3.GetComponent<ButtonBaseScript>();
        Vector2 vector = gameObject.transform.localPosition;
        component.SetPostion(new Vector2(vector.x, vector.y - 80f));
        component.callback = new ButtonBaseCallback(ButtonHelpClick);
    }

    private void LateUpdate()
    {
        if (!isSendEventAnalytic)
        {
            isSendEventAnalytic = true;
            SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogScreen("Screen_play_MauBinh2");
        }
    }

    public void ButtonHelpClick(GameObject go)
    {
        GameObject gameObject = GameObject.Find("PanelPopup/AnchorLeft");
        if (gameObject == null)
        {
            return;
        }
        UnityEngine.Object original = Resources.Load("PanelHelpMb", typeof(UnityEngine.Object));
        GameObject gameObject2 = NGUITools.AddChild(gameObject, (GameObject)original);
        PanelHelpMb component = gameObject2.GetComponent<PanelHelpMb>();
        component.SetTextHelp("- Hướng dẫn:\nKhi cuối ván sẽ so sánh thêm cây Át trong bài, với mỗi cây Át hơn sẽ được tính ăn 1 chi");
    }

    private void SetupLayoutBinh()
    {
        mArrPlayer = StaticData.listPlayer;
        mTableBlind = StaticData.tableBlind;
        // A blind of zero or less falls back to 1000, since payouts shown during the result
        // multiply by this value.
        if (mTableBlind <= 0L)
        {
            mTableBlind = 1000L;
        }
        mTestGame = false;
        if (mArrPlayer == null && !mTestGame)
        {
            return;
        }
        // Stays -1 when the local user is not in the list, and TakeASeat receives that value.
        int serverPos = -1;
        if (mArrPlayer != null)
        {
            foreach (BasePlayer current in mArrPlayer)
            {
                if (current.username == RallatorContext.GetInstance().username)
                {
                    serverPos = current.serverPos;
                }
            }
        }
        Debug.Log("======== Server pos player:" + serverPos);
        mSitOnTable = false;
        SetStandUpVisibility(false);
        TakeASeat(serverPos, false);
        mGamePlaying = false;
        if (mArrPlayer != null)
        {
            foreach (BasePlayer current2 in mArrPlayer)
            {
                if (current2.isPlaying)
                {
                    mGamePlaying = true;
                }
                if (IsMe(current2.username))
                {
                    mSitOnTable = true;
                    SetStandUpVisibility(true);
                }
                ShowInfoOnAvatar(current2);
                if (current2.isHost)
                {
                    mHostName = current2.username;
                }
            }
        }
        if (StaticData.mb2TimeStartOrEndGame != 0)
        {
            mRoundEndGame.SetTime(StaticData.mb2TimeStartOrEndGame, false);
            mRoundEndGame.ShowRunCircle();
        }
        CheckShowInviteAndSitDown();
        CheckShowHostIcon();
        CreateActionGroup();
        // Panels stack by depth: deck at 3, own cards at 4, effects at 5 on top.
        GameObject original = (UnityEngine.Resources.Load("PanelMb2Deck") as GameObject);
        GameObject gameObject = NGUITools.AddChild(GameObject.Find("UI Root"), original);
        UIPanel component = gameObject.GetComponent<UIPanel>();
        component.depth = 3;
        mDeck = gameObject.GetComponent<MaubinhDeck2>();
        mDeck.ShowDimBackground(false);
        mDeck.GetAvatarScreenPointFromClientPos = new GambDeck.GetAvatarScreenPositionDelegate(GetAvatarPositionFromClientPos);
        UnityEngine.Object original2 = Resources.Load("PanelCardMb6h", typeof(UnityEngine.Object));
        GameObject gameObject2 = NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject)original2);
        UIPanel component2 = gameObject2.GetComponent<UIPanel>();
        component2.depth = 4;
        mCard6h = gameObject2.GetComponent<CardMaubinh6h>();
        GameObject gameObject3 = NGUITools.AddChild(GameObject.Find("UI Root"));
        gameObject3.name = "PanelEffect";
        UIPanel uIPanel = gameObject3.AddComponent<UIPanel>();
        uIPanel.depth = 5;
        mEffect = gameObject3.AddComponent<MaubinhEffectPanel>();
        mEffect.getAvatarScreenPointFromClientPos = new EffectPanel.GetAvatarScreenPositionDelegate(GetAvatarPositionFromClientPos);
        UpdateTableInfo();
        if (!mSitOnTable)
        {
            ShowToastMessage("Bạn đang ở chế độ xem");
        }
        StartCoroutine(DelayInitGame());
        if (mTestGame)
        {
            StartCoroutine(TestGame());
        }
    }

    private System.Collections.IEnumerator DelayInitGame()
    {
        // The short delay lets the start of this frame's setup settle before group and card views
        // change.
        yield return new WaitForSeconds(0.1f);
        if (mGamePlaying)
        {
            mActionBtnGroup.SetActiveGroup(-1, true);
            foreach (BasePlayer current in mArrPlayer)
            {
                if (current.isPlaying && !IsMe(current.username))
                {
                    mDeck.InitCardView(current.clientPos);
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
        // The resume request goes out once; the flag is cleared first so a later scene load does
        // not resend it.
        if (StaticData.isResume)
        {
            Debug.Log("--------- SEND RESUME GAME MAUBINH");
            StaticData.isResume = false;
            RallatorContext.GetInstance().session.ResumeGame();
        }
    }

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

    public void CreateActionGroup()
    {
        ButtonBaseCallback callback = new ButtonBaseCallback(ButtonActionClick);
        List<ActionItem> list = new List<ActionItem>();
        list.Add(new ActionItem(5, "Cài đặt"));
        mActionBtnGroup.AddActionGroup(1, list, callback, false);
        List<ActionItem> list2 = new List<ActionItem>();
        list2.Add(new ActionItem(7, "Xếp xong"));
        mActionBtnGroup.AddActionGroup(6, list2, callback, false);
        List<ActionItem> list3 = new List<ActionItem>();
        list3.Add(new ActionItem(8, "Xếp lại"));
        mActionBtnGroup.AddActionGroup(5, list3, callback, false);
    }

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

    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        ButtonBaseScript component = goBtn.GetComponent<ButtonBaseScript>();
        switch (component.buttonId)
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
                    ShowDelayLoadingBox(1f);
                    List<int> listCardIdBinh = mCard6h.GetListCardIdBinh2();
                    Debug.Log("---------- List card id sent:  ");
                    RallatorUtil.PrintListInt(listCardIdBinh);
                    // A leading 1 marks the hand as done; the rearrange button sends the same
                    // cards with a leading 0.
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

    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            case 7:
            case 268:
                {
                    JoinTableResponse joinTableResponse = (JoinTableResponse)kEvent.dataObject;
                    // The countdown restarts only between rounds and keeps the Ready button
                    // visible if it already was.
                    int maxTo = (int)joinTableResponse.maxTo;
                    if (maxTo > 0 && !mGamePlaying)
                    {
                        bool flag = false;
                        if (mRoundEndGame.IsButtonReadyVisible())
                        {
                            flag = true;
                        }
                        mRoundEndGame.SetTime(maxTo, flag);
                        mRoundEndGame.ShowRunCircle();
                    }
                    if (!mGamePlaying && AmIHost())
                    {
                        mActionBtnGroup.SetActiveGroup(1, true);
                    }
                    CheckShowHostIcon();
                    break;
                }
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
            case 33:
                {
                    CommonVectorValue commonVectorValue = (CommonVectorValue)kEvent.dataObject;
                    List<long> lstIntValue = commonVectorValue.lstIntValue;
                    List<int> list = RallatorUtil.ConvertListLongToInt(lstIntValue);
                    if (list.Count > 0)
                    {
                        mCard6h.InitCard(list);
                        mActionBtnGroup.SetActiveGroup(6, true);
                    }
                    break;
                }
            case 8:
                {
                    CommonVectorValue commonVectorValue2 = (CommonVectorValue)kEvent.dataObject;
                    var lstStringValue = commonVectorValue2.lstStringValue;
                    var lstIntValue2 = commonVectorValue2.lstIntValue;
                    string text = lstStringValue[0];
                    string text2 = text;
                    string hostPlayer = lstStringValue[1];
                    int num = (int)lstIntValue2[0];
                    // A flag of 1 marks a kick rather than a voluntary leave.
                    bool flag2 = num == 1;
                    // Host status is read before mHostName changes, to detect when this user just
                    // became host.
                    bool flag3 = AmIHost();
                    if (IsMe(text))
                    {
                        if (flag2)
                        {
                            StaticData.isKicked = true;
                            Application.LoadLevel("SceneTables");
                        }
                    }
                    else
                    {
                        BasePlayer player = GetPlayer(text);
                        if (player != null)
                        {
                            PlayerStandUp(text);
                            CheckShowHostIcon();
                            if (mArrPlayer.Count <= 1)
                            {
                                mRoundEndGame.HideContent();
                            }
                            if (flag2)
                            {
                                ShowToastMessage(text2 + " đã bị kick");
                            }
                            mHostName = hostPlayer;
                            CheckShowHostIcon();
                            if (!flag3 && AmIHost())
                            {
                                ShowToastMessage("Bạn đã thành chủ bàn", 2f);
                            }
                            // Cards of a leaving player stay shown while the result animation
                            // runs.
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
            case 13:
                {
                    mGamePlaying = true;
                    mShowingGameResult = false;
                    mRoundEndGame.HideContent();
                    mDeck.ShowDimBackground(false);
                    CommonVectorValue commonVectorValue3 = (CommonVectorValue)kEvent.dataObject;
                    List<long> lstIntValue3 = commonVectorValue3.lstIntValue;
                    List<int> list2 = RallatorUtil.ConvertListLongToInt(lstIntValue3);
                    mDeck.Reset();
                    mCard6h.Reset();
                    mRoundEndGame.SetTime(mTimeEachTurn, false);
                    mRoundEndGame.ShowRunCircle();
                    foreach (BasePlayer current in mArrPlayer)
                    {
                        SetNameOnAvatar(current.username);
                        current.isPlaying = true;
                        current.isReady = false;
                        if (!IsMe(current.username))
                        {
                            mDeck.InitCardView(current.clientPos);
                        }
                    }
                    // Only a seated player gets 13 cards; spectators get an empty list and only
                    // see others' card backs.
                    if (list2.Count == 13)
                    {
                        mMePlaying = true;
                        mNeedToRegisterLeaveTable = true;
                        SoundMng.GetInstance().PlaySoundDeal13();
                        mCard6h.InitCard(list2, true);
                        mCard6h.SetRunTime(mTimeEachTurn, 0f);
                        mActionBtnGroup.SetActiveGroup(6, true);
                    }
                    break;
                }
            case 261:
                {
                    CommonVectorValue commonVectorValue4 = (CommonVectorValue)kEvent.dataObject;
                    List<long> lstIntValue4 = commonVectorValue4.lstIntValue;
                    List<string> lstStringValue2 = commonVectorValue4.lstStringValue;
                    int isDone = (int)lstIntValue4[0];
                    bool flag4 = isDone == 1;
                    string username = lstStringValue2[0];
                    if (IsMe(username))
                    {
                        if (flag4)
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
                        // Assumes the user is still at the table; GetPlayer returning null would
                        // throw here.
                        int num2 = GetPlayer(username).clientPos;
                        if (flag4)
                        {
                            VisibleTime(username, false);
                            mDeck.SetArrangeDone(num2, true);
                        }
                        else
                        {
                            VisibleTime(username, true);
                            mDeck.SetArrangeDone(num2, false);
                        }
                    }
                    // Brings back the arrange button group for a playing user if another group was
                    // showing.
                    if (mMePlaying && mActionBtnGroup.mCurrentGroup != 5 && mActionBtnGroup.mCurrentGroup != 6)
                    {
                        mActionBtnGroup.SetActiveGroup(6, true);
                    }
                    break;
                }
            case 14:
                {
                    GambResultResponse gambResultResponse = (GambResultResponse)kEvent.dataObject;
                    mShowingGameResult = true;
                    string hostPlayer2 = gambResultResponse.hostPlayer;
                    string[] array = hostPlayer2.Split(new char[]
                    {
                        '@'
                    });
                    string text2 = string.Empty;
                    // Without a "winner@seconds" host string, no winner is assumed and the next
                    // round is 30 s away.
                    string text3 = "30";
                    if (array.Length == 2)
                    {
                        text2 = array[0];
                        text3 = array[1];
                        Debug.Log("================== player win: " + text2);
                        Debug.Log("================== time to next round: " + text3);
                    }
                    // Throws if the part after '@' is not an integer.
                    int timeServer = int.Parse(text3);
                    bool visibleBtnReady = IsMe(text2);
                    mRoundEndGame.SetTime(timeServer, visibleBtnReady);
                    mCard6h.ClearBlackLayoutForCards();
                    mActionBtnGroup.SetActiveGroup(-1, true);
                    StartCoroutine(ShowGameResult(gambResultResponse));
                    break;
                }
        }
    }

    private System.Collections.IEnumerator ShowGameResult(GambResultResponse proto)
    {
        List<Maubinh2Result> lstMbResult = new List<GameMaubinh2.Maubinh2Result>();
        List<Maubinh2Result> lstMbResult2 = new List<GameMaubinh2.Maubinh2Result>();
        // Each result's lstCardId is a flat list: 3 cards of chi 3, 5 of chi 2, 5 of chi 1, then
        // 11 fixed fields, then (serverPos, amount) pairs for an sap, a -1 separator, then
        // (serverPos, amount) pairs for thang trang.
        foreach (GambPlayerResult current in proto.lstResult)
        {
            int num = current.point;
            string username = current.username;
            List<int> lstCardId = current.lstCardId;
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
            int endChi2 = endChi3 + 5;
            List<int> cardsChi1 = new List<int>();
            for (int k = endChi2; k <= endChi2 + 4; k++)
            {
                cardsChi1.Add(lstCardId[k]);
            }
            // Index 13 here: 3 + 5 + 5 cards precede the first fixed field.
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
            // Amounts arrive as multiples of the table blind, so a 2 with a blind of 1000 becomes
            // 2000 coins.
            long num2 = (long)lstCardId[indexSurplus + 1] * mTableBlind;
            int typeChi2 = lstCardId[indexSurplus + 2];
            long num3 = (long)lstCardId[indexSurplus + 3] * mTableBlind;
            int typeChi3 = lstCardId[indexSurplus + 4];
            long num4 = (long)lstCardId[indexSurplus + 5] * mTableBlind;
            int num5 = lstCardId[indexSurplus + 6];
            int num6 = lstCardId[indexSurplus + 7];
            int num7 = lstCardId[indexSurplus + 8];
            int num8 = lstCardId[indexSurplus + 9];
            int num9 = lstCardId[indexSurplus + 10];
            int num10 = -1;
            for (int l = indexSurplus + 11; l < lstCardId.Count; l++)
            {
                if (lstCardId[l] == -1)
                {
                    num10 = l;
                    break;
                }
            }
            // With no -1 separator the list cannot be split, and this leaves the parse loop, so
            // players after this one get no result entry.
            if (num10 < 0)
            {
                break;
            }
            // Pairs between the fixed fields and the separator; with the separator at index 28
            // that is (28 - 24) / 2 = 2 an sap entries.
            var num11 = (num10 - (indexSurplus + 11)) / 2;
            List<SpecialWinStatus> list = new List<SpecialWinStatus>();
            for (int m = 0; m < num11; m++)
            {
                int num12 = lstCardId[indexSurplus + 11 + m * 2];
                long num13 = lstCardId[indexSurplus + 11 + (m * 2 + 1)] * mTableBlind;
                Debug.Log("--------- ======================================================== -------------");
                Debug.Log(string.Concat(new object[]
                {
                    "------------ server pos: ",
                    (this.GetPlayer(current.username) != null ? this.GetPlayer(current.username).serverPos : -1),
                    "  an sap:   ",
                    num12
                }));
                list.Add(new SpecialWinStatus(num12, num13));
            }
            int num14 = num10 + 1;
            // Everything after the separator is thang trang pairs; an odd trailing value is
            // dropped by the integer division.
            int num15 = (lstCardId.Count - num14) / 2;
            List<SpecialWinStatus> list2 = new List<SpecialWinStatus>();
            for (int n = 0; n < num15; n++)
            {
                int num16 = lstCardId[num14 + n * 2];
                long num17 = (long)lstCardId[num14 + (n * 2 + 1)] * mTableBlind;
                Debug.Log("--------- ======================================================== -------------");
                Debug.Log(string.Concat(new object[]
                {
                    "------------ server pos: ",
                    (this.GetPlayer(current.username) != null ? this.GetPlayer(current.username).serverPos : -1),
                    "  thang trang:   ",
                    num16
                }));
                list2.Add(new SpecialWinStatus(num16, num17));
            }
            Maubinh2Result item = new Maubinh2Result();
            item.mUsername = current.username;
            BasePlayer player = GetPlayer(current.username);
            // A result for a user no longer at the table is skipped after parsing, so it never
            // shows in the animation or the payout.
            if (player == null)
            {
                continue;
            }
            item.mClientPos = player.clientPos;
            item.lstCardIdChi1 = cardsChi1;
            item.lstCardIdChi2 = cardsChi2;
            item.lstCardIdChi3 = cardsChi3;
            // Card order matches the wire order, chi 3 first, which is the order ShowCard and
            // ShowAllCard receive.
            item.lstAllCardId.AddRange(cardsChi3);
            item.lstAllCardId.AddRange(cardsChi2);
            item.lstAllCardId.AddRange(cardsChi1);
            item.typeChi1 = typeChi;
            item.typeChi2 = typeChi2;
            item.typeChi3 = typeChi3;
            item.koinChi1 = num2;
            item.koinChi2 = num3;
            item.koinChi3 = num4;
            item.chiAtOn = (num5 == 1);
            item.numChiAtWinLose = num6;
            item.allChiStatus = num7;
            item.numChiWinLose = num8;
            item.latTat = (num9 == 1);
            item.lstAnSap = list;
            item.lstThangTrang = list2;
            if (item.latTat)
            {
                Debug.Log("=========================================================================================");
                Debug.Log("=========================================================================================");
                Debug.Log(" -- Lat tat " + item.mUsername + " type chi: " + item.allChiStatus);
            }
            item.totalKoinWinLose = current.money;
            item.newBalance = current.balance;
            lstMbResult.Add(item);
            // lstMbResult loses the lat tat players below, while lstMbResult2 keeps every player
            // for the final payout and the player count check.
            lstMbResult2.Add(item);
            if (!IsMe(current.username))
            {
                mDeck.SetArrangeDone(player.clientPos, true);
            }
        }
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
        if (hasFlipAll)
        {
            yield return new WaitForSeconds(1f);
            // Walks backwards because matching entries are removed from the list inside the loop.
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
                    // The whole-hand sprite shows only when at least two results were parsed.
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
                        // Pauses only when this player has thang trang payouts to animate.
                        yield return new WaitForSeconds(2.5f);
                    }
                }
                i--;
            }
        }
        // Skipped entirely when every player flipped all cards, so no chi comparison runs.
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
            // Chi 1 to 3 are revealed in turn for all remaining players, 3 s apart, with no wait
            // after the last one.
            while (chi <= 3)
            {
                foreach (Maubinh2Result cur2 in lstMbResult)
                {
                    long num18;
                    List<int> array;
                    int typeChi;
                    if (chi == 1)
                    {
                        array = cur2.lstCardIdChi1;
                        typeChi = cur2.typeChi1;
                        num18 = cur2.koinChi1;
                    }
                    else if (chi == 2)
                    {
                        array = cur2.lstCardIdChi2;
                        typeChi = cur2.typeChi2;
                        num18 = cur2.koinChi2;
                    }
                    else
                    {
                        array = cur2.lstCardIdChi3;
                        typeChi = cur2.typeChi3;
                        num18 = cur2.koinChi3;
                    }
                    if (IsMe(cur2.mUsername))
                    {
                        mCard6h.ShowCard(array, chi);
                    }
                    else
                    {
                        mDeck.FlipChiCard(cur2.mClientPos, chi, array);
                    }
                    string binhSpriteName2 = MaubinhChiChecker.getBinhSpriteName(typeChi);
                    mEffect.AddOnAvatarEffectToPos(cur2.mClientPos, binhSpriteName2);
                    mEffect.AddKoinEffectToPos(cur2.mClientPos, num18);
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
            bool hasSap3Chi = false;
            foreach (Maubinh2Result mbResult3 in lstMbResult)
            {
                // The an sap effects run only if some player has chi At on and at least one an sap
                // entry; after that, every player's entries are shown.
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
                            // Each an sap effect waits 3 s first, so they play one after another.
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
                        // Coins for the At comparison equal the win or loss count times the blind,
                        // so -2 at blind 1000 shows -2000.
                        long koinChiAt = (long)mbResult5.numChiAtWinLose * mTableBlind;
                        ((MaubinhEffectPanel)mEffect).AddChiAtEffect(mbResult5.mClientPos, mbResult5.numChiAtWinLose, koinChiAt);
                    }
                }
            }
        }
        yield return new WaitForSeconds(2f);
        mDeck.ShowDimBackground(false);
        yield return new WaitForSeconds(1.5f);
        SoundMng.GetInstance().PlaySoundWin();
        // Final coins and balances go to every parsed player, including those removed during lat
        // tat.
        foreach (Maubinh2Result mbResult6 in lstMbResult2)
        {
            mEffect.AddKoinEffectToPos(mbResult6.mClientPos, mbResult6.totalKoinWinLose);
            UpdatePlayerBalance(mbResult6.mUsername, mbResult6.newBalance);
        }
        yield return new WaitForSeconds(1f);
        // Round flags are cleared before a queued leave request is handled, so leaving is not
        // blocked by an ongoing game.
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
