/*
 * Drives a mini Tài/Xỉu dice panel. On start it asks the session to join, and OnPanelDispatch then
 * turns each server event into UI updates, opening pop-up panels for help, top lists and logs.
 * Round flow is kept in mRoundState and changes only through ShowGameState, which moves between
 * betting, shaking and result; each change restarts the countdown that Update ticks down. Timings
 * for each state arrive packed in the join reply and are reused by the reveal, new-round and
 * result events. Other players' bets arrive in batches, are queued in mLstPendingBet and are
 * released one at a time by a CounterAction, so their fly-up labels spread over the gap between
 * batches.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using rallator.proto;
using Object = UnityEngine.Object;

public class PanelTaiXiuMini : MonoBehaviour {
    /// <summary>
    /// The info box slides between the hide and show anchor points, and mBoxInfoShow records which
    /// end it is at.
    /// </summary>
    public GameObject mGoBoxInfo;
    public GameObject mGoPointHide, mGoPointShow;

    public GameObject mGoContent;
    public GameObject mGoBowl, mGoPointOpenBowl;
    public GameObject mGoLblKoinFly, mGoPointFlyKoin;
    /// <summary>
    /// Rest position of the bowl, captured in Start and passed to every Shake call as the point to
    /// shake around.
    /// </summary>
    Vector2 mPointBowl;
    TaiXiuBowl mBowlScript;

    public GameObject[] mListGoDice;
    public GameObject[] mListDicePosition;
    public TaiXiuInfo mBoxTaiInfo;
    public TaiXiuInfo mBoxXiuInfo;

    public GameObject goPanelHistory;

    public UILabel mLblPhien;
    public UILabel mLblBalance;
    public UILabel mLblRoundState;
    public UILabel mLblTime;

    /// <summary>
    /// Starts true to match Awake, which snaps the box to the show point; the bottom-bar buttons
    /// act only while this is true.
    /// </summary>
    bool mBoxInfoShow = true;

    /// <summary>
    /// Round state codes: the join reply carries one of these, and ShowGameState and AddKoin
    /// compare mRoundState against them.
    /// </summary>
    public const int TAIXIU_SHAKING = 249;
    public const int TAIXIU_RESULT = 247;
    public const int TAIXIU_DAT_CUA = 320;

    /// <summary>
    /// Event ids that OnPanelDispatch switches on; each case casts kEvent.dataObject to the type
    /// that event carries.
    /// </summary>
    const int EVENT_REQUEST_HELP = 3451;
    const int EVENT_TX_MINI_GET_TOP_BY_DATE = 3539;
    const int EVENT_TAI_XIU_MINI_GET_TOP = 38;
    const int EVENT_TAI_XIU_MINI_GET_PLAYER_LOG = 381;
    const int EVENT_TAI_XIU_MINI_JOIN = 382;
    const int EVENT_TAI_XIU_MINI_REVEAL = 383;
    const int EVENT_TAI_XIU_MINI_NEW_ROUND = 384;
    const int EVENT_TAI_XIU_MINI_GET_RESULT = 385;
    const int EVENT_TAI_XIU_MINI_HISTORY = 386;
    const int EVENT_TAI_XIU_MINI_MONEY_CHANGE = 387;
    const int EVENT_TAI_XIU_MINI_BET_RESULT = 388;
    const int EVENT_TAI_XIU_MINI_PLAYER_LOG_DETAILED = 389;
    const int EVENT_TAI_XIU_MINI_HISTORY_REFRESH = 3891;

    /// <summary>
    /// Seconds left in the current state. The initial -1 keeps Update from touching the time label
    /// until ShowGameState sets a real value.
    /// </summary>
    float mCountTimeCurrentState = -1;
    /// <summary>
    /// Current round state code. It is -1 before the first state, so the first ShowGameState call
    /// is never skipped as a repeat.
    /// </summary>
    int mRoundState = -1;
    #region golbal Variable
    /// <summary>
    /// Durations in seconds for betting, shaking and result, unpacked from the join reply and
    /// reused when later events start those states.
    /// </summary>
    float mTimeDatCua;
    float mTimeShake;
    float mTimeResult;
    /// <summary>
    /// Koin held in the Tài/Xỉu wallet. Only UpdateTxBalance writes it, so the balance label stays
    /// in step.
    /// </summary>
    long mBalanceTaixiu;
    /// <summary>
    /// Set once the result has been shown this round, so whichever of the result or history events
    /// arrives second does not reopen the bowl; a new round clears it.
    /// </summary>
    bool mOpenBowl = false;
    #endregion

    #region HistoryBox
    public TaiXiuHistoryBox mBoxHistoryScript;
    #endregion

    /// <summary>
    /// Rest position of the won-koin label, restored before each fly animation.
    /// </summary>
    Vector2 mPointKoinStart = Vector2.zero;
    /// <summary>
    /// Releases one queued bet per tick; its interval is retuned on each bet-list refresh.
    /// </summary>
    CounterAction mCounterAddFlyKoin;
    /// <summary>
    /// First-in, first-out queue of other players' bets waiting to be animated; AddFlyKoin takes
    /// from the front.
    /// </summary>
    List<TaiXiuBetInfo> mLstPendingBet = new List<TaiXiuBetInfo>();

    private void Awake() {
        // Forces the info box to its shown position at once, with no tween, before the first
        // frame.
        SetBoxInfoVisibility(true);
    }

    // Use this for initialization
    void Start()
    {
        // Captures the bowl's rest point before anything moves it, sends the join request whose
        // reply fills the panel, and builds the two bet boxes from one loaded prefab. Both boxes
        // start hidden and get a back reference to this panel.
        mPointBowl = mGoBowl.transform.localPosition;
        mBowlScript = mGoBowl.GetComponent<TaiXiuBowl>();
        mBowlScript.mPointShake = mGoBowl.transform.localPosition;

        // The join reply arrives through OnPanelDispatch. The bet buttons hidden below stay hidden
        // until that reply or a new-round event enters the betting state.
        RallatorContext.GetInstance().session.TaixiuMiniJoin();

        mBoxTaiInfo.SetTai();
        mBoxXiuInfo.SetXiu();

        mBoxTaiInfo.HideButtonBet();
        mBoxXiuInfo.HideButtonBet();
        mPoolTaiXiuBet.SetPrefabPath("PrefabsTaiXiu/TaiXiuBet");
        mPoolKoinFly.SetPrefabPath("PrefabsTaiXiu/TaiXiuMiniFlyKoin");

        // One prefab load serves both boxes; SetTai(true/false) is what tells the two copies
        // apart.
        Object obj = Resources.Load("PrefabsTaiXiu/BoxTaiXiuBet", typeof(Object));
        mGoBoxBetTai = NGUITools.AddChild(mGoContent, (GameObject)obj);
        mGoBoxBetTai.transform.localPosition = mGoPointBoxBetTai.transform.localPosition;
        mGoBoxBetTai.GetComponent<TaiXiuBoxBet>().SetTai(true);
        mGoBoxBetTai.GetComponent<TaiXiuBoxBet>().mPanelTxMini = this;
        mGoBoxBetTai.SetActive(false);

        mGoBoxBetXiu = NGUITools.AddChild(mGoContent, (GameObject)obj);
        mGoBoxBetXiu.transform.localPosition = mGoPointBoxBetXiu.transform.localPosition;
        mGoBoxBetXiu.GetComponent<TaiXiuBoxBet>().SetTai(false);
        mGoBoxBetXiu.GetComponent<TaiXiuBoxBet>().mPanelTxMini = this;
        mGoBoxBetXiu.SetActive(false);

        mPointKoinStart = mGoLblKoinFly.transform.localPosition;
        mGoLblKoinFly.SetActive(false);
        // The label is reused for every payout, so it must not destroy itself when its animation
        // ends.
        mGoLblKoinFly.GetComponent<LabelKoinScript>().mDestroyAfterFinish = false;

        // Starts with a 0.1 second interval; the bet-list refresh handler replaces it based on how
        // many bets are queued.
        mCounterAddFlyKoin = new CounterAction(0.1f, AddFlyKoin);
        
    }

    /// <summary>
    /// Takes the oldest pending bet, starts its fly-up label and removes it from the queue. On an
    /// empty queue a tick does nothing.
    /// </summary>
    void AddFlyKoin() {
        if(mLstPendingBet.Count > 0) {
            TaiXiuBetInfo info = mLstPendingBet[0];
            AddBetFlyRandomOnScreen(info.mName, info.mKoin, info.mIsTai);
            mLstPendingBet.RemoveAt(0);
        }
    }
    void OnDestroy() {
    }

    // Update is called once per frame
    void Update()
    {
        // Advances the pending-bet counter by frame time, then ticks the state countdown.
        if(mCounterAddFlyKoin != null) {
            mCounterAddFlyKoin.Update(Time.deltaTime);
        }
        // Counts down only while positive. The clamp leaves the label at 0 and stops further
        // updates: 0.3 left minus a 0.5 frame becomes 0.
        if (mCountTimeCurrentState > 0) {
            mCountTimeCurrentState -= Time.deltaTime;
            if (mCountTimeCurrentState < 0) {
                mCountTimeCurrentState = 0;
            }
            // Shows whole seconds rounded down, so 4.7 seconds left reads as 4.
            mLblTime.text = Mathf.Floor(mCountTimeCurrentState) + "";
        }
    }

    #region Process Koin in Box
    /// <summary>
    /// Single place that sets the Tài/Xỉu wallet balance and refreshes its formatted label.
    /// </summary>
    void UpdateTxBalance(long koin) {
        mBalanceTaixiu = koin;
        mLblBalance.text = RallatorUtil.FormatCurrency(mBalanceTaixiu);
    }

    /// <summary>
    /// Adds the player's own stake to the Tài box; PlayerBetXiu does the same for Xỉu.
    /// </summary>
    public void PlayerBetTai(long koin) {
        mBoxTaiInfo.AddPrivateKoin(koin);
    }

    public void PlayerBetXiu(long koin) {
        mBoxXiuInfo.AddPrivateKoin(koin);
    }

    /// <summary>
    /// Shows another player's bet as a pooled label rising from a random point near the bottom of a
    /// 640-unit-high area. The y start is -320 plus a random value between 32 and 64. The x start
    /// is random between -384 and 384, since edge is (int)(320 * 1.2) = 384. The end point is 128
    /// to 160 units higher.
    /// </summary>
    public void AddBetFlyRandomOnScreen(string name, long koin, bool isTai) {
        GameObject goBet = mPoolTaiXiuBet.GetGameObject(mGoContent);
        goBet.SetActive(true);
        TaiXiuBet itemBet = goBet.GetComponent<TaiXiuBet>();
        itemBet.mPool = mPoolTaiXiuBet;
        itemBet.mPanelTxMini = this;
        itemBet.SetInfo(name, koin, isTai);
        itemBet.SetPosition(Vector2.zero);

        Vector2 startPos = Vector2.zero;
        int height = 640;
        startPos.y = -height / 2 + RallatorUtil.GetRandomInt(height / 20, 2 * height / 20);
        int edge = (int)(height / 2 * 1.2f);
        startPos.x = RallatorUtil.GetRandomInt(-edge, edge);

        float topup = RallatorUtil.GetRandomInt(height / 5, height / 4);
        Vector2 endPos = startPos + new Vector2(0, topup);

        itemBet.DoAnimation(startPos, endPos);
    }

    #endregion

    #region Button Click

    /// <summary>
    /// Closes the panel by destroying its whole GameObject.
    /// </summary>
    public void ButtonCloseClick() {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Moves the box instantly; the button handler below tweens it instead.
    /// </summary>
    public void SetBoxInfoVisibility(bool show) {
        mBoxInfoShow = show;
        if (show) {
            mGoBoxInfo.transform.localPosition = mGoPointShow.transform.localPosition;
        } else {
            mGoBoxInfo.transform.localPosition = mGoPointHide.transform.localPosition;
        }
    }

    /// <summary>
    /// Toggles the box with a 0.2 second linear tween and stores the new state in
    /// StaticData.mTxMiniExpandBoxInfo. The flag flips at once, before the tween ends.
    /// </summary>
    public void ButtonShowHideBoxInfoClick() {
        if (mBoxInfoShow) {// hide
            iTweenHelper.MoveGameObject(mGoBoxInfo, mGoPointHide.transform.localPosition, 0.2f, iTween.EaseType.linear);
            mBoxInfoShow = false;
            StaticData.mTxMiniExpandBoxInfo = false;
        } else {//show
            iTweenHelper.MoveGameObject(mGoBoxInfo, mGoPointShow.transform.localPosition, 0.2f, iTween.EaseType.linear);
            mBoxInfoShow = true;
            StaticData.mTxMiniExpandBoxInfo = true;
        }
        
    }

    public void ButtonBlockerKoinTransferClick() {

    }

    #endregion
    #region
    /// <summary>
    /// Anchor points: koin fly targets for each side and spawn points for the two bet boxes.
    /// </summary>
    public GameObject mGoPointKoinTai, mGoPointKoinXiu;
    public GameObject mGoPointBoxBetTai, mGoPointBoxBetXiu;
    /// <summary>
    /// Bet boxes built in Start, hidden on reveal and toggled by BetTaiClick and BetXiuClick.
    /// </summary>
    GameObject mGoBoxBetTai, mGoBoxBetXiu;
    #endregion

    #region Koin Fly UP
    public GameObjectPool mPoolTaiXiuBet, mPoolKoinFly;
    /// <summary>
    /// Takes a pooled coin and flies it from the given position to the Tài or Xỉu koin point,
    /// carrying the amount and side.
    /// </summary>
    public void AddFlyKoin(Vector2 position, long koin, bool isTai) {
        GameObject goKoinFly = mPoolKoinFly.GetGameObject(mGoContent);
        goKoinFly.SetActive(true);
        TaiXiuMiniFlyKoin itemFly = goKoinFly.GetComponent<TaiXiuMiniFlyKoin>();
        itemFly.mPool = mPoolKoinFly;
        itemFly.mPanelTxMini = this;
        itemFly.SetPosition(position);
        if (isTai) {
            itemFly.MoveToPoint(mGoPointKoinTai.transform.localPosition, koin, true);
        }else {
            itemFly.MoveToPoint(mGoPointKoinXiu.transform.localPosition, koin, false);
        }
    }

    /// <summary>
    /// Adds to a side's running total only in the betting state; calls arriving during shaking or
    /// result are dropped.
    /// </summary>
    public void AddKoin(long koinValue, bool isTai) {
        if (mRoundState == TAIXIU_DAT_CUA ) {
            if (isTai) {
                mBoxTaiInfo.AddTotalKoin(koinValue);
            }
            else {
                mBoxXiuInfo.AddTotalKoin(koinValue);
            }
        }
    }
    #endregion   

    #region Dotween Bowl, DICE, iTween

    /// <summary>
    /// Opens the deposit panel with the Tài/Xỉu wallet and the account balance. Like the other bar
    /// buttons, it does nothing while the info box is hidden.
    /// </summary>
    public void ButtonNhapKoinClick() {
        if (mBoxInfoShow) {
            GameObject UIRoot = GameObject.Find("UI Root");
            Object objResource = Resources.Load("PanelTxMiniTransferKoin", typeof(Object));
            GameObject goPanel = NGUITools.AddChild(UIRoot, (GameObject)objResource);
            goPanel.GetComponent<PanelTxMiniTransferKoin>().SetModeNhapKoin(mBalanceTaixiu, RallatorContext.GetInstance().balance);
        }
    }

    /// <summary>
    /// A withdrawal is refused with a toast when the wallet is zero or less; otherwise the same
    /// transfer panel opens in withdraw mode.
    /// </summary>
    public void ButtonRutKoinClick() {
        if (mBoxInfoShow) {
            if(mBalanceTaixiu <= 0) {
                RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Không có Koin trong tài xỉu");
            } else {
                GameObject UIRoot = GameObject.Find("UI Root");
                Object objResource = Resources.Load("PanelTxMiniTransferKoin", typeof(Object));
                GameObject goPanel = NGUITools.AddChild(UIRoot, (GameObject)objResource);
                goPanel.GetComponent<PanelTxMiniTransferKoin>().SetModeRutKoin(mBalanceTaixiu, RallatorContext.GetInstance().balance);
            }
        }
    }

    /// <summary>
    /// Requests today's top list by local date in dd-MM-yyyy form; the reply is handled by the
    /// EVENT_TX_MINI_GET_TOP_BY_DATE case.
    /// </summary>
    public void ButtonTopClick() {
        if (mBoxInfoShow) {
            var currDate = System.DateTime.Now.ToString("dd-MM-yyyy");
            RallatorContext.GetInstance().session.TaiXiuGetTopByDate(currDate);
        }
    }

    /// <summary>
    /// The reply arrives as EVENT_TAI_XIU_MINI_GET_PLAYER_LOG, which builds and opens the log
    /// panel.
    /// </summary>
    public void ButtonHistoryClick() {
        if (mBoxInfoShow) {
            RallatorContext.GetInstance().session.TaiXiuMiniGetPlayerLog();
        }
    }

    /// <summary>
    /// The reply arrives as EVENT_REQUEST_HELP, which opens the help panel with the returned text.
    /// </summary>
    public void ButtonHelpClick() {
        if (mBoxInfoShow) {
            // RequestHelp
            RallatorContext.GetInstance().session.RequestHelp("taixiusv");
        }
    }

    /// <summary>
    /// Plays a full shake-and-open sequence for a given three-dice result; an array that is null or
    /// not three long is ignored.
    /// </summary>
    public void TestShowResult(int[] result) {
        if (result == null || result.Length != 3)
            return;
        foreach (GameObject go in mListGoDice) {
            go.SetActive(false);
        }
        mBowlScript.Shake(mPointBowl, 20);
        StartCoroutine(CheckShakeDoneToOpenBowl(result));
    }

    /// <summary>
    /// Polls the bowl once per frame and, as soon as it stops shaking, runs OpenTheBowl and waits
    /// for it to finish. The first yield means the check starts on the next frame.
    /// </summary>
    IEnumerator CheckShakeDoneToOpenBowl(int[] result) {
        bool isShakeDone = false;
        while (!isShakeDone) {
            yield return null;
            if (!mBowlScript.mOnShake) {
                isShakeDone = true;
                yield return StartCoroutine(OpenTheBowl(result));
            }
        }
    }

    /// <summary>
    /// After a half-second pause, slides the bowl open, picks one of the dice layouts, highlights
    /// the winning side and places the dice. mListGoDice is expected to hold three dice, matching
    /// the three positions and three results.
    /// </summary>
    IEnumerator OpenTheBowl(int[] result) {
        yield return new WaitForSeconds(0.5f);
        SoundMng.GetInstance().PlaySoundDiceOpen();
        mBowlScript.MoveTo(mGoPointOpenBowl.transform.localPosition, 1f, iTween.EaseType.easeOutCirc);
        Vector2[] arrPosDice = new Vector2[3];
        int idx = RallatorUtil.GetRandomInt(0, mListDicePosition.Length - 1);
        GameObject mGoDicePos = mListDicePosition[idx];
        for (int i = 0; i < 3; i++) {
            // Each layout object holds children named Point1, Point2 and Point3.
            Vector2 pos = mGoDicePos.transform.Find("Point" + (i + 1)).localPosition;
            arrPosDice[i] = pos;
        }
        int index = 0;
        var totalPoint = result[0] + result[1] + result[2];
        // A sum of 11 or more is Tài, anything lower is Xỉu: 5+6+3 = 14 lights Tài, and 1+2+4 = 7
        // lights Xỉu.
        if ( totalPoint >= 11) {
            mBoxTaiInfo.BlinkGoldFrame();
            mLblRoundState.text = "Tài";
        }else {
            mBoxXiuInfo.BlinkGoldFrame();
            mLblRoundState.text = "Xỉu";
        }

        foreach (GameObject go in mListGoDice) {
            go.SetActive(true);
            go.transform.localPosition = arrPosDice[index];
            go.GetComponent<DiceMini>().SetDiceValue(result[index]);

            index++;
        }
    }
    #endregion

    #region Process Network message
    /// <summary>
    /// Central handler for server events. Each case casts dataObject to the shape that event uses
    /// and reads values by fixed positions, so the order of the server lists is part of the
    /// contract.
    /// </summary>
    public void OnPanelDispatch( KEvent kEvent) {
        switch (kEvent.eventId) {
            case EVENT_REQUEST_HELP:// co giai thich them
                CommonString returnString = (CommonString)kEvent.dataObject;
                GameObject UIRoot5 = GameObject.Find("UI Root");
                Object objResource5 = Resources.Load("PanelHelpTaiXiuMini", typeof(Object));
                var gofrogressbar = NGUITools.AddChild(UIRoot5, (GameObject)objResource5);
                var script = gofrogressbar.GetComponent<PanelHelpTaiXiuMini>();
                script.SetTextHelp(returnString.value);
                break;
            case EVENT_TX_MINI_GET_TOP_BY_DATE:
                Debug.Log("------- EVENT_TX_MINI_GET_TOP_BY_DATE -- Panel Taixiu");
                // Reuses the panel held in goPanelHistory if one exists, else creates it, then
                // forwards the raw event to it.
                if (goPanelHistory == null) {
                    GameObject UIRoot9 = GameObject.Find("UI Root");
                    Object objResource9 = Resources.Load("PanelTopTaiXiuMini", typeof(Object));
                    goPanelHistory = NGUITools.AddChild(UIRoot9, (GameObject)objResource9);
                }

                goPanelHistory.GetComponent<PanelTopTaiXiuMini>().OnPanelDispatch(kEvent);
                break;
            case EVENT_TAI_XIU_MINI_GET_TOP: {
                    CommonVectorValue vectorData = (CommonVectorValue)kEvent.dataObject;
                    List<string> vectorString = vectorData.lstStringValue;
                    List<long> vectorNumber = vectorData.lstIntValue;
                    List<PanelTopTaiXiuMini.TopPlayerTaiXiu> lstTopTaiXiu = new List<PanelTopTaiXiuMini.TopPlayerTaiXiu>();
                    // Numbers come in pairs per name, rank then amount paid, and a count mismatch
                    // drops the whole event. Three names need six numbers: rank0, paid0, rank1,
                    // paid1, rank2, paid2.
                    if (vectorNumber.Count == vectorString.Count * 2) {
                        for (int i = 0, size = vectorString.Count; i < size; i++) {
                            int top = (int)vectorNumber[2 * i];
                            long paidMoney = vectorNumber[2 * i + 1];
                            string name = vectorString[i];
                            PanelTopTaiXiuMini.TopPlayerTaiXiu topPlayerTaiXiu = new PanelTopTaiXiuMini.TopPlayerTaiXiu(top, name, paidMoney);
                            lstTopTaiXiu.Add(topPlayerTaiXiu);
                        }

                        GameObject UIRoot9 = GameObject.Find("UI Root");
                        Object objResource9 = Resources.Load("PanelTopTaiXiuMini", typeof(Object));
                        // A new top panel is created here every time, replacing the reference in
                        // goPanelHistory.
                        goPanelHistory = NGUITools.AddChild(UIRoot9, (GameObject)objResource9);
                        goPanelHistory.GetComponent<PanelTopTaiXiuMini>().ShowTop(lstTopTaiXiu);
                    }
                }
                break;
            case EVENT_TAI_XIU_MINI_GET_PLAYER_LOG: {
                    CommonVectorValue vectorData = (CommonVectorValue)kEvent.dataObject;
                    List<string> vectorString = vectorData.lstStringValue;
                    List<long> vectorNumber = vectorData.lstIntValue;
                    List<PanelLogTaiXiuMini.LogTaiXiu> lstLog = new List<PanelLogTaiXiuMini.LogTaiXiu>();
                    // Each log row uses 8 numbers and 3 strings. Numbers at positions 1, 2, 4, 5
                    // and 6 are read as round id, time, stake, amount paid and balance, and
                    // strings at positions 0 and 1 are read. The row count comes from the numbers,
                    // so 24 numbers give 3 rows.
                    for (int i = 0, size = vectorNumber.Count/8; i < size; i++) {
                        int idround = (int)vectorNumber[8 * i + 1];
                        long createtime = vectorNumber[8 * i + 2];
                        long money = vectorNumber[8 * i + 4];
                        long moneypaid = vectorNumber[8 * i + 5];
                        long balanace = vectorNumber[8 * i + 6];
                        string oldInfo = vectorString[3 * i ];
                        string newInfo = vectorString[3 * i + 1];
                        string createTimeString = string.Empty;
                        createTimeString = RallatorUtil.ConvertLongToDateTime(createtime).ToString("hh:mm \n yyyy/MM/dd");
                        PanelLogTaiXiuMini.LogTaiXiu logTaiXiu = new PanelLogTaiXiuMini.LogTaiXiu("#"+idround , createTimeString, oldInfo, newInfo, balanace , moneypaid, money);
                        lstLog.Add(logTaiXiu);
                    }

                    GameObject UIRoot9 = GameObject.Find("UI Root");
                    Object objResource9 = Resources.Load("PanelLogTaiXiuMini", typeof(Object));
                    GameObject goPanel = NGUITools.AddChild(UIRoot9, (GameObject)objResource9);
                    goPanel.GetComponent<PanelLogTaiXiuMini>().ShowLog(lstLog);


                }
                break;
            case EVENT_TAI_XIU_MINI_JOIN: {
                    CommonVectorValue vectorData = (CommonVectorValue)kEvent.dataObject;
                    List<string> vectorString = vectorData.lstStringValue;
                    List<long> vectorNumber = vectorData.lstIntValue;
                    // Join layout: 0 packed timings, 1 round, 2 and 3 totalBetTai/totalBetXiu, 4
                    // and 6 the player's stakes, 5 and 7 side koin totals, 8 state, 9 time left in
                    // milliseconds, 10 wallet balance. History pairs and a final timestamp follow.
                    long countDat = vectorNumber[0]; ;
                    int round = (int)vectorNumber[1];
                    mLblPhien.text = "Phiên: " + round;
                    int totalBetTai = (int)vectorNumber[2];
                    int totalBetXiu = (int)vectorNumber[3];
                    long playerBetTai = vectorNumber[4];
                    long playerBetXiu = vectorNumber[6];
                    long totalKoinTai = vectorNumber[5];
                    long totalKoinXiu = vectorNumber[7];
                    int stateTx = (int)vectorNumber[8];
                    float timeCurrentState = vectorNumber[9] / 1000f;
                    UpdateTxBalance(vectorNumber[10]);
                    // countDat packs three durations in decimal groups: millions for betting,
                    // thousands for shaking, units for result. For example, 50015010 gives 50, 15
                    // and 10 seconds. The divisions are done on long values, so fractions are
                    // dropped before the float store.
                    mTimeDatCua = countDat / 1000000;
                    mTimeShake = (countDat % (1000000)) / 1000;
                    mTimeResult = countDat % 1000;
                    int resultLastRound = -1;
                    long lastGameTime = 0;
                    // Past the fixed 11 entries come (round id, result) pairs and a final game
                    // time. The loop stops before the last element, so the timestamp is never read
                    // as a pair: 16 entries give pairs at 11-12 and 13-14, with 15 as the time.
                    if (vectorNumber.Count > 11) {
                        List<TaixiuResult> lstResultLastRound = new List<TaixiuResult>();
                        for (int a = 11; a < vectorNumber.Count-1; a+= 2) {
                            int idRound = (int)vectorNumber[a];
                            int result = (int)vectorNumber[a + 1];
                            lstResultLastRound.Add(new TaixiuResult(idRound, result));
                        }
                        lastGameTime = vectorNumber[vectorNumber.Count - 1];
                        // ket qua phien truoc
                        resultLastRound = lstResultLastRound[lstResultLastRound.Count - 1].mResultRound;
                        // lich su 
                        mBoxHistoryScript.ShowHistory(lstResultLastRound);
                    }
                    // State is applied before SetDataOld, so any Reset done on entering the
                    // betting state happens before the totals from the reply are set.
                    ShowGameState(stateTx, timeCurrentState, resultLastRound);
                    mBoxTaiInfo.SetDataOld(totalBetTai, playerBetTai, totalKoinTai);
                    mBoxXiuInfo.SetDataOld( totalBetXiu, playerBetXiu, totalKoinXiu);
                    // If the player already staked one side this round, the opposite side's bet
                    // button is hidden, the same rule the bet result case applies.
                    if(stateTx == TAIXIU_DAT_CUA) {
                        if (playerBetTai > 0)
                            mBoxXiuInfo.HideButtonBet();
                        if (playerBetXiu > 0)
                            mBoxTaiInfo.HideButtonBet();
                    }
                }
                break;
            case EVENT_TAI_XIU_MINI_REVEAL:
                //show game state!
                mGoBoxBetTai.SetActive(false);
                // Both bet boxes are closed before entering shaking with the join reply's shake
                // time; a repeated reveal is ignored by ShowGameState.
                mGoBoxBetXiu.SetActive(false);
                ShowGameState(TAIXIU_SHAKING, mTimeShake);
                break;

            case EVENT_TAI_XIU_MINI_NEW_ROUND:
                // A new round clears mOpenBowl so the next result can open the bowl, then shows
                // the round number and starts betting with the join reply's betting time.
                mOpenBowl = false;
                CommonVectorValue vectorData2 = (CommonVectorValue)kEvent.dataObject;
                List<long> vectorNumber2 = vectorData2.lstIntValue;
                long round2 = vectorNumber2[0];
                mLblPhien.text = "Phiên: " + round2;
                ShowGameState(TAIXIU_DAT_CUA, mTimeDatCua);
                break;
            case EVENT_TAI_XIU_MINI_GET_RESULT:
                GambPlayerResult playerResult = (GambPlayerResult)kEvent.dataObject;
                long moneyChange = playerResult.money;
                long playerBalance = playerResult.balance;
                int point = playerResult.point;
                // The payout label and new balance appear after a 2 second delay, leaving time for
                // the bowl to open.
                StartCoroutine(DelayFlyKoinUp(moneyChange, playerBalance, 2f));
                //if onpening-> show state result
                if(!mOpenBowl) {
                    // Shows the result once; the history case checks the same flag, so whichever
                    // arrives first opens the bowl.
                    ShowGameState(TAIXIU_RESULT, mTimeResult, point);
                    mOpenBowl = true;
                }
                break;
            case EVENT_TAI_XIU_MINI_HISTORY: {
                    CommonVectorValue vectorData = (CommonVectorValue)kEvent.dataObject;
                    List<string> vectorString = vectorData.lstStringValue;
                    List<long> vectorNumber = vectorData.lstIntValue;
                    // Numbers are (round id, result) pairs followed by the latest result. With 5
                    // entries the pairs are 0-1 and 2-3, and entry 4 is the result shown.
                    if (vectorNumber.Count > 1) {
                        List<TaixiuResult> lstResultLastRound = new List<TaixiuResult>();
                        for (int a = 0; a < vectorNumber.Count - 1; a += 2) {
                            int idRound = (int)vectorNumber[a];
                            int result = (int)vectorNumber[a + 1];
                            lstResultLastRound.Add(new TaixiuResult(idRound, result));
                        }
                        Debug.Log("-------- Lst log return :" + lstResultLastRound.Count);
                        mBoxHistoryScript.ShowHistory(lstResultLastRound);
                    }
                    int resultLastRound = (int)vectorNumber[vectorNumber.Count - 1];
                    if (!mOpenBowl) {
                        ShowGameState(TAIXIU_RESULT, mTimeResult, resultLastRound);
                        mOpenBowl = true;
                    }
                }
                break;
            case EVENT_TAI_XIU_MINI_MONEY_CHANGE:
                CommonVectorValue vectorData3 = (CommonVectorValue)kEvent.dataObject;
                List<long> vectorNumber3 = vectorData3.lstIntValue;
                long playerBalance3 = vectorNumber3[0];
                string nhapOrRut3 = string.Empty;
                
                // Compares against the old wallet before updating it: a larger new balance is
                // reported as a deposit, anything else as a withdrawal. The second number becomes
                // the account balance.
                if(playerBalance3 > mBalanceTaixiu) {
                    nhapOrRut3 = "Nhập Koin thành công";
                }else {
                    nhapOrRut3 = "Rút Koin thành công";
                }
                RallatorContext.GetInstance().mCurrentScence.ShowToastMessage(nhapOrRut3);
                UpdateTxBalance(playerBalance3);
                RallatorContext.GetInstance().balance = vectorNumber3[1];
                break;
            case EVENT_TAI_XIU_MINI_BET_RESULT:
                {
                    CommonVectorValue vectorData4 = (CommonVectorValue)kEvent.dataObject;
                    List<long> vectorNumber4 = vectorData4.lstIntValue; 
                    // Fields: 0 side flag, 1 stake added, 2 and 3 side koin totals, 4 and 5
                    // totalBetTai/totalBetXiu, 6 wallet balance.
                    int beforeTaiXiu = (int)(vectorNumber4[0]);
                    long koinAdd = (vectorNumber4[1]);
                    long totalKoinTai = (vectorNumber4[2]);
                    long totalKoinXiu = vectorNumber4[3];
                    int totalBetTai = (int)(vectorNumber4[4]);
                    int totalBetXiu = (int)(vectorNumber4[5]);
                    UpdateTxBalance(vectorNumber4[6]);
                    long koinAdd2 = (int)vectorNumber4[7];
                    long tai = 0;
                    long xiu = 0;
                    // A flag of 0 puts the stake on Xỉu, and any other value puts it on Tài; the
                    // other side's own stake is passed as 0.
                    if (beforeTaiXiu == 0) {
                        xiu = koinAdd;
                    }else {
                        tai = koinAdd;
                    }
                    string name = string.Empty;
                    string username = RallatorContext.GetInstance().username;
                    string screenName = RallatorContext.GetInstance().screenname;
                    // The screen name is preferred, falling back to the username when it is null
                    // or empty.
                    if( screenName != null && screenName != string.Empty) {
                        name = screenName;
                    }else {
                        name = username;
                    }
                    mBoxTaiInfo.SetDataOld(totalBetTai,  tai, totalKoinTai);
                    mBoxXiuInfo.SetDataOld(totalBetXiu , xiu, totalKoinXiu);
                    // hide tai hoac xiu , tuy thang datcua vao dau
                    if (beforeTaiXiu == 0) {
                        // Once a side is staked, the opposite side's bet button is hidden: a Xỉu
                        // bet hides Tài, and a Tài bet hides Xỉu.
                        mBoxTaiInfo.HideButtonBet();
                    }else {
                        mBoxXiuInfo.HideButtonBet();
                    }
                    SoundMng.GetInstance().PlaySoundChipStack();
                }
                break;
            case EVENT_TAI_XIU_MINI_PLAYER_LOG_DETAILED:
                {

                    CommonVectorValue vectorData5 = (CommonVectorValue)kEvent.dataObject;
                    List<string> vectorString5 = vectorData5.lstStringValue;
                    List<long> vectorNumber5 = vectorData5.lstIntValue;
                    List<PanelDetailPhienTaiXiuMini.DetailTaiXiu> lstDetailsTai = new List<PanelDetailPhienTaiXiuMini.DetailTaiXiu>();
                    List<PanelDetailPhienTaiXiuMini.DetailTaiXiu> lstDetailsXiu = new List<PanelDetailPhienTaiXiuMini.DetailTaiXiu>();
                    // Numbers hold the round id first, then Tài triples, a -1 separator, then Xỉu
                    // triples. Strings hold Tài names, "-1", then Xỉu names. Each name pairs with
                    // a (bet time, stake, balance) triple.
                    int round = (int)vectorNumber5[0];

                    // doi contain vectornumber5 ra 2 list rieng
                    List<long> aVectorTai = new List<long>();
                    List<long> aVectorXiu = new List<long>();
                    int index = 0;
                    // Finds the separator after the round id. If there is none, index stays 0, the
                    // Tài list stays empty and every number after the round goes to Xỉu.
                    for (int i = 1; i < vectorNumber5.Count; i++) {
                        if(vectorNumber5[i] == -1) {
                            index = i;
                            break;
                        }
                    }
                    for (int i = 1; i < index; i++) {
                        aVectorTai.Add(vectorNumber5[i]);
                    }
                    for (int i = index+1; i < vectorNumber5.Count; i++) {
                        aVectorXiu.Add(vectorNumber5[i]);
                    }

                    // tach List vector string thanh 2 list rieng tai xiu
                    List<string> stringtai = new List<string>();
                    List<string> stringxiu = new List<string>();
                    index = 0;
                    for (int i = 0; i < vectorString5.Count; i++) {
                        if (vectorString5[i] == "-1") {
                            index = i;
                            break;
                        }
                    }
                    for (int i = 0; i < index; i++) {
                        stringtai.Add(vectorString5[i]);
                    }
                    for (int i = index + 1; i < vectorString5.Count; i++) {
                        stringxiu.Add(vectorString5[i]);
                    }
                    // The number of names drives the loop, so each name needs its triple: name i
                    // reads numbers 3i, 3i+1 and 3i+2, and the second name uses 3, 4 and 5.
                    int countTai = stringtai.Count;
                    for (int i = 0; i < countTai; i++) {
                        long betTime = aVectorTai[i*3];
                        long money = aVectorTai[i * 3 + 1];
                        long balance = aVectorTai[i * 3 + 2];
                        string name = stringtai[i];
                        DateTime dateTime = RallatorUtil.ConvertLongToDateTime(betTime);
                        string betTimeString = dateTime.ToString("hh:mm");
                        PanelDetailPhienTaiXiuMini.DetailTaiXiu detailTaiXiu = new PanelDetailPhienTaiXiuMini.DetailTaiXiu(betTimeString, name, money, balance);
                        lstDetailsTai.Add(detailTaiXiu);
                    }
                    int countXiu = stringxiu.Count;
                    for (int i = 0; i < countXiu; i++) {
                        long betTime = aVectorXiu[i * 3];
                        long money = aVectorXiu[i * 3 + 1];
                        long balance = aVectorXiu[i * 3 + 2];
                        string name = stringxiu[i];
                        DateTime dateTime = RallatorUtil.ConvertLongToDateTime(betTime);
                        string betTimeString = dateTime.ToString("hh:mm");
                        PanelDetailPhienTaiXiuMini.DetailTaiXiu detailTaiXiu = new PanelDetailPhienTaiXiuMini.DetailTaiXiu(betTimeString, name, money, balance);
                        lstDetailsXiu.Add(detailTaiXiu);
                    }
                    GameObject UIRoot9 = GameObject.Find("UI Root");
                    Object objResource9 = Resources.Load("PanelDetailPhienTaiXiuMini", typeof(Object));
                    GameObject goPanel = NGUITools.AddChild(UIRoot9, (GameObject)objResource9);
                    goPanel.GetComponent<PanelDetailPhienTaiXiuMini>().ShowPhienDetail(round , lstDetailsTai, lstDetailsXiu);

                }
                break;
            case EVENT_TAI_XIU_MINI_HISTORY_REFRESH:
                // Measures the time since the last batch to decide how fast to release this one.
                // The first batch of a round, after ShowGameState resets mTimeLastReturnListBet to
                // 0, assumes 3 seconds; later gaps are held to at least 1 second.
                float currentTime = Time.time;
                if(mTimeLastReturnListBet != 0f) {
                    mTimeIntervalReturnListPlayerBet = currentTime - mTimeLastReturnListBet;
                    if (mTimeIntervalReturnListPlayerBet < 1)
                        mTimeIntervalReturnListPlayerBet = 1;
                    Debug.Log("------------ Time between 2 return: " + mTimeIntervalReturnListPlayerBet);
                }else {
                    mTimeIntervalReturnListPlayerBet = 3;
                }
                mTimeLastReturnListBet = currentTime;
                CommonVectorValue vectorData6 = (CommonVectorValue)kEvent.dataObject;
                List<string> info = vectorData6.lstStringValue;
                List<long> details = vectorData6.lstIntValue;
                // Names and stakes must line up one to one; a mismatch drops the batch after its
                // timing has already been recorded.
                if (info.Count != details.Count)
                    return;
                List<TaiXiuBetInfo> lstTai = new List<TaiXiuBetInfo>();
                List<TaiXiuBetInfo> lstXiu = new List<TaiXiuBetInfo>();
                int indx = -1;
                // Names before the first "-1" are Xỉu bets, and names after it are Tài bets,
                // ending at a second "-1" if present.
                for (int i = 0; i < info.Count; i++) {
                    string name = info[i];
                    if(name == "-1")
                    {
                        indx = i;
                        break;
                    }else {
                        long koin = details[i];
                        lstXiu.Add(new TaiXiuBetInfo(name, koin, false));
                    }
                }
                for (int i = indx + 1; i < info.Count; i++) {
                    string name = info[i];
                    if (name == "-1")
                        break;
                    else {
                        long koin = details[i];
                        lstTai.Add(new TaiXiuBetInfo(name, koin, true));
                    }
                }
                // Tài bets are queued ahead of Xỉu bets, behind anything still pending.
                mLstPendingBet.AddRange(lstTai);
                mLstPendingBet.AddRange(lstXiu);
                // A single pending bet is released almost at once. Otherwise the gap is spread
                // over the queue so it drains in about one batch interval: 3 seconds over 12 bets
                // gives 0.25 seconds each. An empty queue leaves the interval as it was.
                if(mLstPendingBet.Count == 1) {
                    mCounterAddFlyKoin.mInterval = 0.01f;
                }else if (mLstPendingBet.Count >= 1) {
                    float interval = mTimeIntervalReturnListPlayerBet / mLstPendingBet.Count;
                    mCounterAddFlyKoin.mInterval = interval;
                }  
                Debug.Log("----------- Interval show fly koin:" + mCounterAddFlyKoin.mInterval);

                break;
        }
    }
    /// <summary>
    /// One queued bet holding player name, stake and side, consumed by AddFlyKoin.
    /// </summary>
    public class TaiXiuBetInfo {
        public long mKoin;
        public bool mIsTai;
        public string mName = string.Empty;

        public TaiXiuBetInfo(string name, long koin, bool isTai) {
            mName = name;
            mKoin = koin;
            mIsTai = isTai;
        }
    }
    #endregion

    #region Bow Button Title
    /// <summary>
    /// {0} is filled with the current wallet balance.
    /// </summary>
    const string STR_NOT_ENOUGH_KOIN = "Koin chơi tài xỉu mini không đủ ({0} koin). Hãy rút koin từ tài khoản để chơi. Đồng ý?";
 
    /// <summary>
    /// With less than 1000 koin in the wallet, asks through confirm box 11 whether to deposit
    /// instead of betting. Otherwise toggles the Tài bet box, refreshing its balance each time it
    /// opens.
    /// </summary>
    public void BetTaiClick() {
        long threshol = 1000;
        if (mBalanceTaixiu < threshol) {
            RallatorContext.GetInstance().mCurrentScence.ShowConfirmBox(11
                , new ConfirmBoxCallback(ConfirmNhapKoinClose)
                , string.Format(STR_NOT_ENOUGH_KOIN, mBalanceTaixiu));
        }
        else {
            if (!mGoBoxBetTai.activeSelf) {
                mGoBoxBetTai.SetActive(true);
                mGoBoxBetTai.GetComponent<TaiXiuBoxBet>().SetInfo(mBalanceTaixiu);
            }
            else {
                mGoBoxBetTai.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same rule as BetTaiClick, applied to the Xỉu box.
    /// </summary>
    public void BetXiuClick() {
        long threshol = 1000;
        if (mBalanceTaixiu < threshol) {
            RallatorContext.GetInstance().mCurrentScence.ShowConfirmBox(11
                , new ConfirmBoxCallback(ConfirmNhapKoinClose)
                , string.Format(STR_NOT_ENOUGH_KOIN, mBalanceTaixiu));
        }
        else {
            if (!mGoBoxBetXiu.activeSelf) {
                mGoBoxBetXiu.SetActive(true);
                mGoBoxBetXiu.GetComponent<TaiXiuBoxBet>().SetInfo(mBalanceTaixiu);
            }
            else {
                mGoBoxBetXiu.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Confirm box callback: a yes opens the deposit panel through ButtonNhapKoinClick, which still
    /// needs the info box shown.
    /// </summary>
    public void ConfirmNhapKoinClose(int boxId, bool yesClick) {
        if (yesClick) {
            ButtonNhapKoinClick();
        }
    }
    #endregion

    #region Animation Funtion
    /// <summary>
    /// Waits, then applies the new wallet balance and replays the shared koin label from its rest
    /// point at full alpha toward the fly target.
    /// </summary>
    IEnumerator DelayFlyKoinUp(long koin, long balance, float delay) {
        yield return new WaitForSeconds(delay);// wait for all animation over
        UpdateTxBalance(balance);
        SoundMng.GetInstance().PlaySoundKoinPourOut();
        mGoLblKoinFly.transform.localPosition = mPointKoinStart;
        mGoLblKoinFly.GetComponent<UILabel>().alpha = 1;
        mGoLblKoinFly.SetActive(true);
        LabelKoinScript cs = mGoLblKoinFly.GetComponent<LabelKoinScript>();
        cs.SetKoin(koin);
        cs.MoveTo(mGoPointFlyKoin.transform.localPosition);
    }

    /// <summary>
    /// Single entry point for round changes. A call with the current state returns at once, so
    /// repeated events neither restart the countdown nor replay animations. Otherwise it stores the
    /// state and its time and runs that state's setup.
    /// </summary>
    private void ShowGameState(  int state , float countCurrentStateTime , int resultLastRound = -1  ) {
        if (mRoundState == state)
            return;
        mRoundState = state;
        mCountTimeCurrentState = countCurrentStateTime;
        //switch case show label below big title, 
        switch (mRoundState) {
            case TAIXIU_RESULT:
                // Betting closes. The packed result is split into dice values, the shake is
                // stopped, and CheckShakeDoneToOpenBowl opens the bowl once it has settled.
                mBoxTaiInfo.HideButtonBet();
                mBoxXiuInfo.HideButtonBet();
                mLblRoundState.text = "Kết quả";
                // neu server timeout round thi se k call first, luc nay goi showresult khoong bt ket qua bao nhieu
                int[] result2 = RallatorUtil.GetDiceValueFromInt(resultLastRound);
                mBowlScript.StopShaking();
                StartCoroutine(CheckShakeDoneToOpenBowl(result2));
                break;

            case TAIXIU_DAT_CUA:
                // Betting reopens both buttons, resets both boxes, clears the batch timer used by
                // the bet-list refresh and slides the bowl back to its start point.
                mBoxTaiInfo.ShowButtonBet();
                mBoxXiuInfo.ShowButtonBet();
                mBoxTaiInfo.Reset();
                mBoxXiuInfo.Reset();
                mTimeLastReturnListBet = 0;
                SoundMng.GetInstance().PlaySoundPlateSlide();
                mBowlScript.MoveToInitPoint();
                mLblRoundState.text = "Đặt cửa";

                break;

            case TAIXIU_SHAKING:
                // Shaking hides the bet buttons and the dice before the bowl starts shaking around
                // its rest point.
                mBoxTaiInfo.HideButtonBet();
                mBoxXiuInfo.HideButtonBet();
                mBoxTaiInfo.SetKoinServerBeforeShaking();
                mBoxXiuInfo.SetKoinServerBeforeShaking();
                foreach ( GameObject go in mListGoDice) {
                    go.SetActive(false);
                }
                mBowlScript.Shake(mPointBowl, -1);
                mLblRoundState.text = "Lắc";

                break;

        }
    }
    #endregion

    #region Receive Taixiu Logic
    /// <summary>
    /// A past round result packed as a three-digit number, one die per digit. For example, 563
    /// gives 5, 6 and 3, summing to 14, so mIsTai is true; 124 sums to 7, so it is false.
    /// </summary>
    public class TaixiuResult {
        public bool mIsTai = false;
        public int mIdRound = -1;
        public int mResultRound = -1;
        public TaixiuResult(int idRound, int result) {
            mIdRound = idRound;
            mResultRound = result;
            int x = result / 100;
            int y = result % 100 / 10;
            int z = result % 100 % 10;
            int sum = x + y + z;
            if ( sum >= 11) {
                mIsTai = true;
            }
            else {
                mIsTai = false;
            }
        }
    }

    /// <summary>
    /// Seconds between the last two bet-list batches, held to at least 1 and starting at 3.
    /// </summary>
    private float mTimeIntervalReturnListPlayerBet = 3;
    /// <summary>
    /// Time.time of the last batch; 0 means none has arrived yet this round.
    /// </summary>
    private float mTimeLastReturnListBet = 0;
    private float mIntervalAddFlyBet = 0.5f;

    
    #endregion
}
