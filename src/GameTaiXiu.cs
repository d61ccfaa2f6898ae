/*
 * Runs a tài xỉu round on a 9-seat table from server events. Setup finds the scene parts, maps
 * seats and registers the bet buttons, which stay disabled until a round opens. The gate and chip
 * buttons send bet requests only while enableBet is set, and the server answers with events that
 * OnDispatch passes to UpdateBets for totals, stakes and balances. The countdown and result events
 * close the bets. The result coroutine shows the dice, adds them to mLstLog and pays out, then
 * runs a queued leave request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

/// <summary>
/// Tài xỉu at a 9-seat table (SceneGame9), the flow of bầu cua: a round opens (201) and the
/// players bet on tài (11-17) or xỉu (4-10) until the countdown (356) closes the bets; the
/// result (14) brings the three dice and each player's winnings. Scene parts: the gates
/// "BetTai" / "BetXiu" (labels "SumMoney", "MyMoney"), "BoardKoin" (the local balance),
/// "LabelResult", the timer "Dia", and the panels "PanelLogTaiXiu" (past dice) and
/// "PanelPlayerTaiXiu" (players).
/// </summary>
public class GameTaiXiu : Gamb9Scene
{
    /// <summary>One past round: its number and its three dice.</summary>
    public class TaiXiuLog
    {
        /// <summary>
        /// index is the round's number within mLstLog, and diceValue holds the three dice.
        /// </summary>
        public int index;
        public IList<int> diceValue;

        public TaiXiuLog(int index, IList<int> diceValue)
        {
            this.index = index;
            this.diceValue = diceValue;
        }
    }

    private const int DEPTH_EFFECT = 11;
    /// <summary>
    /// One button group holds all three bet buttons, which are enabled and disabled together.
    /// </summary>
    private const int GROUP_PLAY = 0;
    private const int ACTION_CANCEL_BET = 1;
    private const int ACTION_RETRY_BET = 2;
    private const int ACTION_DOUBLE_BET = 3;

    /// <summary>
    /// Gate ids sent with a bet and used to index arrGoGate: 0 is tài and 1 is xỉu.
    /// </summary>
    private const int GATE_TAI = 0;
    private const int GATE_XIU = 1;

    private const int EVENT_JOIN = 7;
    private const int EVENT_LEAVE = 8;
    private const int EVENT_RESULT = 14;
    private const int EVENT_DOUBLE_BET = 197;
    private const int EVENT_RETRY_BET = 198;
    private const int EVENT_CANCEL_BET = 199;
    private const int EVENT_START = 201;
    private const int EVENT_BET = 202;
    private const int EVENT_HISTORY = 209;
    private const int EVENT_COUNTDOWN = 356;

    protected long mTableBlind;
    /// <summary>
    /// Defaults to 28 seconds and is replaced from StaticData.time at setup.
    /// </summary>
    private int TIME_BET = 28;
    /// <summary>
    /// The chip multiplier, set by the X1, X5, X10 and X50 buttons and applied in BetOn.
    /// </summary>
    private int mCurrentDefaultKoin = 1;
    /// <summary>
    /// Mirrors the enabled state of the buttons, and BetOn refuses bets while it is false.
    /// </summary>
    private bool enableBet;
    /// <summary>
    /// 0 means Đặt lại has not been pressed yet.
    /// </summary>
    private float mLastRetryTime;
    /// <summary>Past rounds, the newest first.</summary>
    private List<TaiXiuLog> mLstLog = new List<TaiXiuLog>();

    private GameObject[] arrGoGate;
    private UILabel mLblResult;
    private UILabel mLblBoardKoin;
    private DiaView mDia;
    private PanelLogTaiXiu mPanelLog;
    private PanelPlayerTaiXiu mPanelPlayer;

    public override void Start()
    {
        // The base setup runs first, then the tài xỉu layout.
        base.Start();
        SetupLayoutTaiXiu();
    }

    private void SetupLayoutTaiXiu()
    {
        // The order matters: index 0 must be tài and index 1 must be xỉu, to match GATE_TAI and
        // GATE_XIU.
        arrGoGate = new GameObject[] { GameObject.Find("BetTai"), GameObject.Find("BetXiu") };
        mLblResult = GameObject.Find("LabelResult").GetComponent<UILabel>();
        mLblBoardKoin = GameObject.Find("BoardKoin/Label").GetComponent<UILabel>();
        mPanelLog = GameObject.Find("PanelLogTaiXiu").GetComponent<PanelLogTaiXiu>();
        mPanelPlayer = GameObject.Find("PanelPlayerTaiXiu").GetComponent<PanelPlayerTaiXiu>();
        mDia = GameObject.Find("Dia").GetComponent<DiaView>();

        mArrPlayer = StaticData.listPlayer;
        // StaticData.time packs the timers as decimal digit pairs; the middle pair is the betting
        // time (281508 gives 15 s).
        TIME_BET = (int)((StaticData.time / 100) % 100);
        // The scene parts and the betting time are set before this check, so they exist even
        // without a player list.
        if (mArrPlayer == null)
        {
            return;
        }
        // Falls back to server seat 0 when the local user is missing. The mapping then puts seat
        // myServerPos at client 0. Example: with myServerPos 4, server seat 2 maps to (2 - 4 + 9)
        // % 9 = 7.
        int myServerPos = 0;
        foreach (BasePlayer bp in mArrPlayer)
        {
            if (IsMe(bp.username))
            {
                myServerPos = bp.serverPos;
            }
        }
        CalculateGamePostionMapping(myServerPos);
        mGamePlaying = false;
        HideAllAvatar();
        foreach (BasePlayer bp in mArrPlayer)
        {
            if (bp.isPlaying)
            {
                mGamePlaying = true;
            }
            bp.clientPos = mapServerPosToClientPos[bp.serverPos];
            ShowInfoOnAvatar(bp);
            if (IsMe(bp.username))
            {
                // The local balance goes on the board label. Other players' balances come through
                // ShowInfoOnAvatar.
                mLblBoardKoin.text = RallatorUtil.FormatCurrency(bp.balance);
            }
            if (bp.isHost)
            {
                mHostName = bp.username;
            }
        }
        // The buttons are created disabled and stay so until EVENT_START.
        CreateActionGroup();
        CheckShowInvite();

        GameObject goEffect = NGUITools.AddChild(GameObject.Find("UI Root"));
        goEffect.name = "PanelEffect";
        goEffect.AddComponent<UIPanel>().depth = DEPTH_EFFECT;
        mEffect = goEffect.AddComponent<EffectPanel>();
        mEffect.getAvatarScreenPointFromClientPos = GetAvatarScreenPosition;

        mTableBlind = StaticData.tableBlind;
        SetTableInfo(string.Format("{0}. Bàn:{1} - Cược:{2}", RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode), StaticData.tableName, RallatorUtil.FormatCurrency(mTableBlind)));
        // Unlike phỏm, the bet bar here stays in place whether or not a round is running.
        if (mGamePlaying && !StaticData.isResume)
        {
            ShowToastMessage("Bàn đang chơi. Hãy chờ ít phút.");
        }
        if (StaticData.isResume)
        {
            StaticData.isResume = false;
            // The flag is cleared before requesting the resume, so the resume happens once.
            RallatorContext.GetInstance().session.ResumeGame();
        }
    }

    private void CreateActionGroup()
    {
        List<ActionItem> lstActions = new List<ActionItem>();
        lstActions.Add(new ActionItem(ACTION_CANCEL_BET, "Hủy cược"));
        lstActions.Add(new ActionItem(ACTION_RETRY_BET, "Đặt lại"));
        lstActions.Add(new ActionItem(ACTION_DOUBLE_BET, "Đặt gấp đôi"));
        mActionBtnGroup.AddActionGroup(GROUP_PLAY, lstActions, new ButtonBaseCallback(ButtonActionClick), false);
        mActionBtnGroup.SetActiveGroup(GROUP_PLAY, true);
        EnableButtons(false);
    }

    /// <summary>
    /// Sets the flag and the three buttons together, so the gate buttons and the action bar stay in
    /// step.
    /// </summary>
    private void EnableButtons(bool enable)
    {
        enableBet = enable;
        mActionBtnGroup.EnbaleButton(GROUP_PLAY, ACTION_CANCEL_BET, enable);
        mActionBtnGroup.EnbaleButton(GROUP_PLAY, ACTION_RETRY_BET, enable);
        mActionBtnGroup.EnbaleButton(GROUP_PLAY, ACTION_DOUBLE_BET, enable);
    }

    private BasePlayer GetPlayerByServerPos(int serverPos)
    {
        // Linear search over the current players. It returns null for a seat nobody holds, and
        // callers check for that.
        foreach (BasePlayer bp in mArrPlayer)
        {
            if (serverPos == bp.serverPos)
            {
                return bp;
            }
        }
        return null;
    }

    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        switch (goBtn.GetComponent<ButtonBaseScript>().buttonId)
        {
            case ACTION_CANCEL_BET:
                RallatorContext.GetInstance().session.TaiXiuCancelBet();
                break;
            // Re-placing the last bets waits 3 s between two presses.
            case ACTION_RETRY_BET:
                // Example: a press at 10.0 s followed by one at 11.5 s gives a gap of 1.5, below
                // 3, so only a toast shows. A press at 13.2 s is sent, and the time is stored
                // again.
                if (mLastRetryTime != 0 && Time.time - mLastRetryTime < 3f)
                {
                    ShowToastMessage("Bạn phải đợi 3s để thực hiện tiếp thao tác này");
                    return;
                }
                mLastRetryTime = Time.time;
                RallatorContext.GetInstance().session.TaiXiuReBet();
                break;
            case ACTION_DOUBLE_BET:
                RallatorContext.GetInstance().session.TaiXiuDoubleBet();
                break;
        }
    }

    public void ButtonTaiClick()
    {
        BetOn(GATE_TAI);
    }

    public void ButtonXiuClick()
    {
        BetOn(GATE_XIU);
    }

    /// <summary>
    /// A bet of the chosen chip (1, 5, 10 or 50 times the table's stake), only while betting is
    /// open.
    /// </summary>
    private void BetOn(int gate)
    {
        // Presses on a gate before a round opens, or after the countdown, send nothing.
        if (!enableBet)
        {
            return;
        }
        // Example: a stake of 1000 with the X10 chip bets 10000.
        RallatorContext.GetInstance().session.TaiXiuDatCua(gate, mTableBlind * mCurrentDefaultKoin);
    }

    public void ButtonKoinX1Click()
    {
        mCurrentDefaultKoin = 1;
    }

    public void ButtonKoinX5Click()
    {
        mCurrentDefaultKoin = 5;
    }

    public void ButtonKoinX10Click()
    {
        mCurrentDefaultKoin = 10;
    }

    public void ButtonKoinX50Click()
    {
        mCurrentDefaultKoin = 50;
    }

    public void ButtonHistoryClick()
    {
        // The panel is handed the list itself, newest round first.
        mPanelLog.ShowLog(mLstLog);
        mPanelLog.ShowPanel();
    }

    public void ButtonPlayerListClick()
    {
        // The players are copied into a new list, so the panel's list is separate from mArrPlayer
        // when players later join or leave.
        List<BasePlayer> lstPlayer = new List<BasePlayer>();
        foreach (BasePlayer bp in mArrPlayer)
        {
            lstPlayer.Add(bp);
        }
        mPanelPlayer.ShowLog(lstPlayer);
        mPanelPlayer.ShowPanel();
    }

    /// <summary>
    /// Payload: [0..1] the totals on tài and xỉu, [2..3] the player's stakes, [4] their server
    /// seat, then for a bet [5] the gate, [6] the amount, [7] the balance; otherwise [5] the
    /// balance.
    /// </summary>
    private void UpdateBets(List<long> lstArr, bool isBet)
    {
        // A seat with no known player still updates the gate totals below, but nothing else.
        BasePlayer bp = GetPlayerByServerPos((int)lstArr[4]);
        long balance = lstArr[isBet ? 7 : 5];
        // Example bet payload: [500, 200, 100, 0, 3, 0, 100, 900]. Tài shows 500 and xỉu 200; if
        // seat 3 is local, their stakes read 100 and 0. Seat 3's balance becomes 900, and a "Tài
        // 100" pop appears.
        for (int gate = GATE_TAI; gate <= GATE_XIU; gate++)
        {
            arrGoGate[gate].transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstArr[gate]);
            if (bp != null && IsMe(bp.username))
            {
                arrGoGate[gate].transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstArr[2 + gate]);
            }
        }
        if (bp == null)
        {
            return;
        }
        // The local balance goes on the board label. Other players' balances go on their avatars.
        if (IsMe(bp.username))
        {
            mLblBoardKoin.text = RallatorUtil.FormatCurrency(balance);
        }
        else
        {
            setMoneyAvatar(bp.clientPos, balance);
        }
        if (isBet)
        {
            mEffect.AddPopStatusToPos(bp.clientPos, (lstArr[5] == GATE_TAI ? "Tài " : "Xỉu ") + RallatorUtil.FormatCurrency(lstArr[6]));
        }
    }

    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        CommonVectorValue vt = kEvent.dataObject as CommonVectorValue;
        switch (kEvent.eventId)
        {
            // A new round: the bets open and the last round's stakes are cleared.
            case EVENT_START:
                // mNeedToRegisterLeaveTable stays true from the round's start until EVENT_RESULT.
                mNeedToRegisterLeaveTable = true;
                mGamePlaying = true;
                mMePlaying = true;
                EnableButtons(true);
                // Both gates' totals and own stakes are reset to 0 at each round start.
                foreach (GameObject goGate in arrGoGate)
                {
                    goGate.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
                    goGate.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
                }
                mLblResult.text = string.Empty;
                mDia.SetTotalTimeRun(TIME_BET);
                mDia.RunTimeCicle();
                // Integer division: the default 28 gives 9.
                mEffect.AddOnEffectState("xd_choncua", TIME_BET / 3);
                break;
            case EVENT_BET:
                UpdateBets(vt.lstIntValue, true);
                break;
            case EVENT_CANCEL_BET:
            case EVENT_RETRY_BET:
            case EVENT_DOUBLE_BET:
                // The cancel, retry and double payloads have no gate or amount, so the balance is
                // read at index 5 and no pop is shown.
                UpdateBets(vt.lstIntValue, false);
                break;
            // The bets close while the bowl is shaken.
            case EVENT_COUNTDOWN:
                // Only the local buttons close. No request is sent.
                EnableButtons(false);
                SoundMng.GetInstance().PlaySoundPlateSlide();
                break;
            // Past rounds, three dice each, the oldest first.
            case EVENT_HISTORY:
                // The log is rebuilt from scratch. A trailing group of fewer than three values is
                // dropped, so 7 values give 2 rounds. Inserting at the front puts the newest
                // first, while index i / 3 numbers the oldest 0.
                mLstLog.Clear();
                for (int i = 0; i + 2 < vt.lstIntValue.Count; i += 3)
                {
                    mLstLog.Insert(0, new TaiXiuLog(i / 3, RallatorUtil.ConvertListLongToInt(vt.lstIntValue.GetRange(i, 3))));
                }
                break;
            case EVENT_JOIN:
                ArrayList arr = TablesScene.ParseListPlayer((JoinTableResponse)kEvent.dataObject);
                if (arr.Count > 0)
                {
                    BasePlayer newPlayer = (BasePlayer)arr[0];
                    // Only the first parsed player is added, placed through the mapping built at
                    // setup.
                    newPlayer.clientPos = mapServerPosToClientPos[newPlayer.serverPos];
                    mArrPlayer.Add(newPlayer);
                    ShowInfoOnAvatar(newPlayer);
                    CheckShowInvite();
                }
                break;
            // Ints: [1 kicked / 0 left, the leaving player's server seat, the host's seat or -1].
            case EVENT_LEAVE:
            {
                BasePlayer leaver = GetPlayerByServerPos((int)vt.lstIntValue[1]);
                // A seat of -1 matches no player, so hostName becomes the empty string.
                BasePlayer host = GetPlayerByServerPos((int)vt.lstIntValue[2]);
                string hostName = host != null ? host.username : string.Empty;
                bool isKick = vt.lstIntValue[0] == 1;
                if (IsMe(hostName) && !IsMe(mHostName))
                {
                    ShowToastMessage("Bạn đã thành chủ bàn", 2);
                }
                mHostName = hostName;
                // Host icons update even when the leaving seat matches no known player.
                CheckShowHostIcon();
                if (leaver == null)
                {
                    break;
                }
                // Only a kicked local player leaves the screen. A voluntary leave by the local
                // player changes nothing more here.
                if (IsMe(leaver.username))
                {
                    if (isKick)
                    {
                        StaticData.isKicked = true;
                        Application.LoadLevel(SceneName.SCENE_TABLES);
                    }
                    break;
                }
                if (isKick)
                {
                    ShowToastMessage(string.Format("{0} đã bị kick", leaver.screenName));
                }
                PlayerLeaveTable(leaver.clientPos);
                mArrPlayer.Remove(leaver);
                break;
            }
            case EVENT_RESULT:
                // The result event ends the round's leave flag before the payout runs.
                mNeedToRegisterLeaveTable = false;
                StartCoroutine(ShowGameResult(((GambResultResponse)kEvent.dataObject).lstResult));
                break;
        }
    }

    /// <summary>
    /// The dice are the decimal digits of point (352: 3, 5 and 2); 3 and 18 are neither tài nor
    /// xỉu. Winnings and balances follow after the dice have been seen.
    /// </summary>
    public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult)
    {
        // The bets close here as well, in case the countdown event did not arrive.
        EnableButtons(false);
        mMePlaying = false;
        // The dice come from the first result only. With no results, point is 0, giving dice 0, 0,
        // 0, a sum of 0 and no tài or xỉu name.
        int point = arrResult.Count > 0 ? arrResult[0].point : 0;
        List<int> dice = new List<int> { point / 100, point / 10 % 10, point % 10 };
        // Example: point 352 gives a sum of 10, which is Xỉu.
        int sum = dice[0] + dice[1] + dice[2];
        string name = sum >= 11 && sum <= 17 ? "Tài" : (sum >= 4 && sum <= 10 ? "Xỉu" : string.Empty);
        mLblResult.text = string.Format("{0} - {1} - {2} = {3} {4}", dice[0], dice[1], dice[2], sum, name);
        // The round is numbered after the rounds already in the log. Two history rounds make this
        // one 2, placed first.
        mLstLog.Insert(0, new TaiXiuLog(mLstLog.Count, dice));
        SoundMng.GetInstance().PlaySoundDiceOpen();

        // The dice stay on screen for 2 seconds before the winnings and balances are shown.
        yield return new WaitForSeconds(2f);
        SoundMng.GetInstance().PlaySoundWin();
        foreach (GambPlayerResult rs in arrResult)
        {
            int clientPos = GetClientPositionFromUsername(rs.username);
            if (clientPos == -1)
            {
                continue;
            }
            if (IsMe(rs.username))
            {
                mLblBoardKoin.text = RallatorUtil.FormatCurrency(rs.balance);
            }
            mEffect.AddKoinEffectToPos(clientPos, rs.money);
            UpdatePlayerBalance(clientPos, rs.balance);
        }
        // A leave queued during the round runs only after the payout has been shown.
        if (mRegToLeaveTable)
        {
            ProcessRequestLeaveTable();
        }
    }
}
