/*
 * Drives the client side of a six-box dice betting table in a Unity NGUI scene. SetupLayoutXocdia
 * reads the shared StaticData (players, packed timings, blind), maps server seats to screen seats,
 * and builds the action buttons and the effect panel. Server events arrive through OnDispatch and
 * move each round along. BAU_START clears the table and opens betting; the bet, cancel and double
 * updates refresh labels and spawn chips; BAU_COUNTDOWN closes betting; BAU_RESULT sends losing
 * chips to the plate and pays and returns the winning ones. lstPlayerPot and lstMoney, both
 * indexed by server seat 0–8 and box 0–5, hold the chips and amounts that every step shares.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using rallator.proto;

/// <summary>
/// Holds one table's view state for the whole scene. A round runs from BAU_START to BAU_RESULT, and
/// the same instance resets its chip and amount state at each start.
/// </summary>
public class GameBaucua : Gamb9Scene
{
    private const int DEPTH_CARD_6h = 10;

    /// <summary>
    /// Depth of the effect panel created in SetupLayoutXocdia. This places it above the action
    /// panel, which SetupLayout gives depth 1.
    /// </summary>
    private const int DEPTH_EFFECT = 11;

    private const int DEPTH_DECK = 14;

    /// <summary>
    /// Players at the table, taken from StaticData.listPlayer. Entries are read as BasePlayer, and
    /// several loops cast them to XocdiaPlayer, so every element must be an XocdiaPlayer.
    /// </summary>
    protected System.Collections.ArrayList mArrXdPlayer;
    /// <summary>
    /// Base stake of the table. A value above 1 switches betting to the fixed amounts
    /// 5K/100K/1M/5M. A value of 1 or less makes every stake a multiple of the blind.
    /// </summary>
    protected long mTableBlind;

    protected bool mTestGame = false;

    protected bool mEndRound = true;
    /// <summary>
    /// Betting time handed to the dial timer in RunTime. SetupLayoutXocdia replaces this
    /// initializer with a value unpacked from StaticData.time, and does the same for the two fields
    /// below.
    /// </summary>
    private int TIME_BET = 28000;
    private int TIME_PLAY = 15000;
    private int TIME_CAIHO = 8000;
    private const int GROUP_PLAY = 0;

    private const int ACTION_NONE = 0;

    private const int ACTION_CANCEL_BET = 1;

    private const int ACTION_RETRY_BET = 2;

    private const int ACTION_DOUBLE_BET = 3;


    /// <summary>
    /// Chip multipliers 1, 5, 10 and 50. They pick the chip sprites and, at tables with a blind of
    /// 1 or less, multiply the blind.
    /// </summary>
    private const int DEFAULT_X1 = 1;

    private const int DEFAULT_X5 = 5;

    private const int DEFAULT_X10 = 10;

    private const int DEFAULT_X50 = 50;

    /// <summary>
    /// Codes sent by the Chan/Le style buttons. They share the values 0–5 with the box codes below.
    /// </summary>
    private const int TYPE_CHAN = 0;

    private const int TYPE_LE = 1;

    private const int TYPE_4CHAN = 2;

    private const int TYPE_1LE3CHAN = 4;

    private const int TYPE_3LE1CHAN = 5;

    private const int TYPE_4LE = 3;

    /// <summary>
    /// Selected chip multiplier (1, 5, 10 or 50). The chip buttons also use it to ignore a click on
    /// the chip that is already selected.
    /// </summary>
    private int mCurrentDefaultKoin = 1;

    [Header("pot X1")]
    public GameObject mPotX1;
    [Header("pot X5")]
    public GameObject mPotX5;
    [Header("pot X10")]
    public GameObject mPotX10;
    [Header("pot X50")]
    public GameObject mPotX50;

    /// <summary>
    /// Box codes 0–5. They index the second dimension of lstPlayerPot and lstMoney, and box code k
    /// pays when a die shows face k + 1.
    /// </summary>
    private const int TYPE_HUOU = 0;

    private const int TYPE_BAU = 1;

    private const int TYPE_GA = 2;

    private const int TYPE_CA = 3;

    private const int TYPE_CUA = 4;

    private const int TYPE_TOM = 5;

    /// <summary>
    /// Its child Label shows the local player's balance.
    /// </summary>
    public GameObject boardKoin;

    /// <summary>
    /// Box widgets. Each has a SumMoney label for the table total and a MyMoney label for the
    /// player's own total, and its local position is where chips land.
    /// </summary>
    public GameObject betHuou;

    public GameObject betBau;

    public GameObject betGa;

    public GameObject betTom;

    public GameObject betCua;

    public GameObject betCa;

    /// <summary>
    /// Highlights that twinkleWin fades in and out for each rolled face.
    /// </summary>
    public GameObject winBau;

    public GameObject winHuou;

    public GameObject winGa;

    public GameObject winTom;

    public GameObject winCua;

    public GameObject winCa;

    private GameObject avatarHost;

    /// <summary>
    /// Parent under which every chip prefab is spawned.
    /// </summary>
    public GameObject gameplay;

    /// <summary>
    /// Cover animated through BauCuaView. The bat and dia positions are also the start and end
    /// points of chip flights.
    /// </summary>
    public GameObject bat;

    public GameObject dia;

    /// <summary>
    /// Status image whose sprite showChoncua and showChoVanMoi swap between the round-start image
    /// and the wait-for-next-round image.
    /// </summary>
    public GameObject spriteHo;

    private List<KoinBet> PlayerBetKoin = new List<KoinBet>();

    /// <summary>
    /// Time.time of the last accepted retry-bet click, or 0 before the first one. It drives the
    /// 3-second throttle in ButtonActionClick.
    /// </summary>
    private float mLastInviteTime;

    /// <summary>
    /// True from BAU_START until BAU_COUNTDOWN. The six box buttons do nothing while it is false.
    /// </summary>
    private bool enableBet;

    /// <summary>
    /// Pairs a position with a list of chip objects. PlayerBetKoin is rebuilt as an empty list of
    /// these at each BAU_START.
    /// </summary>
    public class KoinBet
    {
        public int pos;
        public List<GameObject> money = new List<GameObject>();
        public KoinBet(int pos)
        {
            this.pos = pos;
        }


        public void AddKoin(GameObject go)
        {
            money.Add(go);
        }
    }

    /// <summary>
    /// Chip objects on the table, indexed [server seat 0–8][box 0–5]. SetupLayoutXocdia creates the
    /// inner lists, so it must run before any chip is spawned or cleared.
    /// </summary>
    private List<GameObject>[][] lstPlayerPot = new List<GameObject>[9][];

    /// <summary>
    /// Bet amount per [server seat, box], as reported by the server. It is read at result time to
    /// work out how many payout chips each seat gets.
    /// </summary>
    private int[,] lstMoney = new int[9, 6];

    /// <summary>
    /// Latest per-box totals for the local player and for the table, rebuilt from each bet, cancel
    /// or double update.
    /// </summary>
    private List<long> listTotalKoinMeX = new List<long>();

    private List<long> listTotalKoinX = new List<long>();

    /// <summary>
    /// Dice history from BAU_MOVE_DICE, passed to the history panel.
    /// </summary>
    private List<long> arrHistory = new List<long>();
    public GameBaucua()
    {

    }

    /// <summary>
    /// Makes LateUpdate log the screen view only once per scene instance.
    /// </summary>
    private bool isSendEventAnalytic = false;
    /// <summary>
    /// Absolute stake sent by the box buttons when the blind is above 1. It starts at 5000 and the
    /// chip buttons change it.
    /// </summary>
    private float CurrentKoinClick;

    public override void Start()
    {
        base.Start();
        SetupLayoutXocdia();
    }

    void LateUpdate()
    {
        // LateUpdate runs every frame, so this flag turns the screen log into a one-time event.
        if (isSendEventAnalytic == false)
        {
            isSendEventAnalytic = true;
            RemoteConfigDataFake.Instance.LogScreen("Screen_play_BauCua");
        }
    }

    private void SetupLayoutXocdia()
    {
        // Allocates 9 × 6 empty chip lists, one per server seat and box, before anything can add
        // chips.
        for (int i = 0; i < 9; i++)
        {
            lstPlayerPot[i] = new List<GameObject>[6];
            for (int j = 0; j < 6; j++)
            {
                lstPlayerPot[i][j] = new List<GameObject>();
            }
        }


        mArrXdPlayer = StaticData.listPlayer;
        long test = StaticData.time;
        // StaticData.time packs three timings as decimal digits. For 152808: TIME_CAIHO = 152808 %
        // 100 = 8, TIME_BET = (152808 / 100) % 100 = 28, and TIME_PLAY = 152808 / 10000 = 15.
        TIME_CAIHO = (int)(test % 100);
        TIME_PLAY = (int)(test / 10000);
        TIME_BET = (int)((test / 100) % 100);
        Debug.Log("player size = " + (mArrXdPlayer == null ? 0 : mArrXdPlayer.Count));
        mTestGame = false;
        // mTestGame was just cleared, so a null player list always ends setup here. The buttons,
        // effect panel and chip labels are then left unbuilt.
        if (mArrXdPlayer == null && !mTestGame)
        {
            return;
        }
        mGamePlaying = false;
        HideAllAvatar();
        int myUserServerPos = 0;
        // Finds the local player's server seat, which stays 0 if no entry matches the logged-in
        // username. The second loop repeats the search with an XocdiaPlayer cast, which requires
        // every entry to be of that type.
        if (mArrXdPlayer != null)
            foreach (BasePlayer bp in mArrXdPlayer)
            {
                if (bp.username == RallatorContext.GetInstance().username)
                {
                    myUserServerPos = bp.serverPos;
                }
            }
        if (mArrXdPlayer != null)
            foreach (XocdiaPlayer bp in mArrXdPlayer)
            {
                if (bp.username == RallatorContext.GetInstance().username)
                {
                    myUserServerPos = bp.serverPos;
                }
            }
        CalculateGamePostionMapping(myUserServerPos); // tinh toan vi tri: myclient ------- serverpos
        mGamePlaying = false;
        HideAllAvatar();

        // Places every player on its client seat. mGamePlaying becomes true if anyone is
        // mid-round, and that later triggers the wait toast.
        if (mArrXdPlayer != null)
            foreach (XocdiaPlayer bp in mArrXdPlayer)
            {
                if (bp.isPlaying)
                {
                    mGamePlaying = true;
                }

                // The seat mapping must cover every server seat present in the list, or this
                // lookup fails.
                int clientPos = mapServerPosToClientPos[bp.serverPos];
                bp.clientPos = clientPos;
                ShowInfoOnAvatar(bp);
                if (bp.username.Equals(RallatorContext.GetInstance().username))
                {

                    // Only the local player's balance goes to boardKoin. Other players' balances
                    // appear on their avatars through ShowInfoOnAvatar.
                    boardKoin.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(bp.balance);
                }

            }

        CreateActionGroup();
        CheckShowInvite();
        GameObject RootUI = GameObject.Find("UI Root");
        // Creates the effect panel at runtime under UI Root and hands it GetAvatarScreenPosition,
        // so payout effects can locate each seat.
        GameObject goEffect = NGUITools.AddChild(RootUI);
        goEffect.name = "PanelEffect";
        UIPanel panelEffect = goEffect.AddComponent<UIPanel>();
        panelEffect.depth = DEPTH_EFFECT;
        mEffect = goEffect.AddComponent<EffectPanel>();
        mEffect.getAvatarScreenPointFromClientPos = GetAvatarScreenPosition;

        mTableBlind = StaticData.tableBlind;
        // The default absolute stake matches the 5K chip, which is the highlighted one while
        // mCurrentDefaultKoin is 1.
        CurrentKoinClick = 5000;
        // Above 1, the chips show fixed amounts equal to the CurrentKoinClick values that the chip
        // buttons set. Otherwise they show blind × 1, 5, 10 and 50; a blind of 1 gives 1, 5, 10
        // and 50.
        if (mTableBlind > 1)
        {
            mPotX1.transform.Find("Label").GetComponent<UILabel>().text = "5K";
            mPotX5.transform.Find("Label").GetComponent<UILabel>().text = "100K";
            mPotX10.transform.Find("Label").GetComponent<UILabel>().text = "1M";
            mPotX50.transform.Find("Label").GetComponent<UILabel>().text = "5M";
        }
        else
        {

            mPotX1.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(mTableBlind);
            mPotX5.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(mTableBlind * 5);
            mPotX10.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(mTableBlind * 10);
            mPotX50.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(mTableBlind * 50);
        }
        UpdateTableInfo();
        // The wait toast is skipped on resume, which goes straight to the session's ResumeGame
        // call below.
        if (mGamePlaying)
        {
            if (!StaticData.isResume)
            {
                ShowToastMessage("Bàn đang chơi. Hãy chờ ít phút.");
            }

        }

        if (StaticData.isResume)
        {
            // Cleared before resuming, so a later entry into this scene does not resume again.
            StaticData.isResume = false;
            RallatorContext.GetInstance().session.ResumeGame();
        }

        if (mTestGame)
        {
            TestGame();
        }
    }


    /// <summary>
    /// Returns a seat's position in the gameplay space. Seats 0 and 3–6 use the avatar's own local
    /// position, and seats 1–2 and 7–8 add the local position of the right or left anchor. A
    /// missing avatar or an unknown seat gives (0, 0), and z is dropped by the Vector2 conversion.
    /// FlyKoinKhach, FlyKoinCuaToUserIE and the effect panel all use it.
    /// </summary>
    public Vector2 GetAvatarScreenPosition(int clientPos)
    {
        if (clientPos == 0 || clientPos == 3 || clientPos == 4 || clientPos == 5 || clientPos == 6)
        {
            GameObject avatar = (GameObject)mapClientPosToAvatar[clientPos];
            if (avatar == null)
            {
                return new Vector2(0, 0);
            }
            else
            {
                return avatar.transform.localPosition;
            }
        }
        else if (clientPos == 2 || clientPos == 1)
        {
            UIAnchor anchor = transform.Find("PanelAvatar/AnchorRight").GetComponent<UIAnchor>();
            GameObject avatar = (GameObject)mapClientPosToAvatar[clientPos];
            if (avatar == null)
            {
                return new Vector2(0, 0);
            }
            else
            {
                return avatar.transform.localPosition + anchor.transform.localPosition;
            }
        }
        else if (clientPos == 8 || clientPos == 7)
        {
            UIAnchor anchor = transform.Find("PanelAvatar/AnchorLeft").GetComponent<UIAnchor>();

            GameObject avatar = (GameObject)mapClientPosToAvatar[clientPos];
            if (avatar == null)
            {
                return new Vector2(0, 0);
            }
            else
            {
                return avatar.transform.localPosition + anchor.transform.localPosition;
            }
        }
        else
        {
            return new Vector2(0, 0);
        }
    }


    private void TestGame()
    {

    }

    /// <summary>
    /// Builds the header text from the short game title, the table name and the formatted blind,
    /// then hands it to SetTableInfo.
    /// </summary>
    private void UpdateTableInfo()
    {
        string tableInfo = string.Format("{0}. Bàn:{1} - Cược:{2}",
                                                RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode),
                                                StaticData.tableName,
                                                RallatorUtil.FormatCurrency(mTableBlind));
        Debug.Log("------- Game code:" + RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode));
        SetTableInfo(tableInfo);
    }

    /// <summary>
    /// Registers the three actions under GROUP_PLAY with ButtonActionClick as their shared
    /// callback, then makes the group active.
    /// </summary>
    public virtual void CreateActionGroup()
    {

        ButtonBaseCallback buttonCallback = new ButtonBaseCallback(ButtonActionClick);

        List<ActionItem> lstActions = new List<ActionItem>();
        lstActions.Add(new ActionItem(ACTION_CANCEL_BET, "Hủy cược"));
        lstActions.Add(new ActionItem(ACTION_RETRY_BET, "Đặt lại"));
        lstActions.Add(new ActionItem(ACTION_DOUBLE_BET, "Đặt gấp đôi"));
        mActionBtnGroup.AddActionGroup(GROUP_PLAY, lstActions, buttonCallback, false);
        mActionBtnGroup.SetActiveGroup(GROUP_PLAY, true);
    }

    /// <summary>
    /// Called at BAU_START. DisableButton is its counterpart at BAU_COUNTDOWN.
    /// </summary>
    public void EnbaleButton()
    {
        mActionBtnGroup.EnbaleButton(GROUP_PLAY, ACTION_CANCEL_BET, true);
        mActionBtnGroup.EnbaleButton(GROUP_PLAY, ACTION_RETRY_BET, true);
        mActionBtnGroup.EnbaleButton(GROUP_PLAY, ACTION_DOUBLE_BET, true);
    }

    public void DisableButton()
    {
        mActionBtnGroup.EnbaleButton(GROUP_PLAY, ACTION_CANCEL_BET, false);
        mActionBtnGroup.EnbaleButton(GROUP_PLAY, ACTION_RETRY_BET, false);
        mActionBtnGroup.EnbaleButton(GROUP_PLAY, ACTION_DOUBLE_BET, false);
    }

    /// <summary>
    /// Linear search by username. It returns -1 when the name is not seated, and callers pass that
    /// value straight on as a seat.
    /// </summary>
    protected override int GetClientPositionFromUsername(string username)
    {
        foreach (BasePlayer bp in mArrXdPlayer)
        {
            if (username == bp.username)
            {
                return bp.clientPos;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns an empty string when no player holds the seat. The later username comparisons then
    /// treat the update as belonging to another player.
    /// </summary>
    protected string getUsernameFromSvPos(int svPos)
    {
        foreach (BasePlayer bp in mArrXdPlayer)
        {
            if (svPos == bp.serverPos)
            {
                return bp.username;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns null when the username is not found.
    /// </summary>
    protected BasePlayer GetPlayer(string username)
    {
        foreach (BasePlayer bp in mArrXdPlayer)
        {
            if (username == bp.username)
            {
                return bp;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when no player sits at that client seat.
    /// </summary>
    protected override BasePlayer GetPlayer(int clientPos)
    {
        foreach (BasePlayer bp in mArrXdPlayer)
        {
            if (clientPos == bp.clientPos)
            {
                return bp;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps the newcomer's server seat to a client seat before adding them, so later lookups by
    /// clientPos find them. It then refreshes the invite slots.
    /// </summary>
    private void PlayerJoin(XocdiaPlayer bp)
    {

        int clientPos = mapServerPosToClientPos[bp.serverPos];
        bp.clientPos = clientPos;
        mArrXdPlayer.Add(bp);
        ShowInfoOnAvatar(bp);
        CheckShowInvite();
    }

    /// <summary>
    /// Routes the three action buttons to session requests. Only the retry action is rate-limited.
    /// </summary>
    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        ButtonBaseScript btnScript = goBtn.GetComponent<ButtonBaseScript>();
        Debug.Log("------ button action click :" + btnScript.buttonId);
        switch (btnScript.buttonId)
        {
            case ACTION_CANCEL_BET:
                RallatorContext.GetInstance().session.huycuoc();
                break;
            case ACTION_RETRY_BET:
                float TIME_WAIT = 3;//3s
                // Rejects a retry within 3 seconds of the last accepted one; an mLastInviteTime of
                // 0 means there has been none yet. Example: after an accepted click at 10.0 s, a
                // click at 12.5 s is refused and one at 13.1 s goes through.
                if (mLastInviteTime != 0 && Time.time - mLastInviteTime < TIME_WAIT)
                {
                    if (RallatorContext.GetInstance().mCurrentScence != null)
                    {
                        RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi " + TIME_WAIT + "s để thực hiện tiếp thao tác này");
                    }
                    return;
                }
                mLastInviteTime = Time.time;
                RallatorContext.GetInstance().session.datlai();
                break;
            case ACTION_DOUBLE_BET:
                RallatorContext.GetInstance().session.gapdoi();
                break;
        }
    }

    /// <summary>
    /// Sends a new blind value to the session.
    /// </summary>
    private void KoinBlindSet(long koin)
    {
        RallatorContext.GetInstance().session.SetBlind(koin);
    }

    /// <summary>
    /// Looks up the plate object by name rather than through the dia field. It then starts the
    /// plate's countdown dial with TIME_BET as the total.
    /// </summary>
    private void RunTime()
    {


        Debug.Log("RunTime = " + TIME_BET);
        GameObject dia = GameObject.Find("Dia");
        DiaView dv = dia.GetComponent<DiaView>();
        dv.SetTotalTimeRun(TIME_BET);
        dv.RunTimeCicle();
    }

    /// <summary>
    /// Stops the dial that RunTime started.
    /// </summary>
    private void StopRunTime()
    {
        GameObject dia = GameObject.Find("Dia");
        DiaView dv = dia.GetComponent<DiaView>();
        dv.StopTimeCircle();
    }

    /// <summary>
    /// Each bat helper resets BauCuaView's move flag and target to zero before starting its
    /// animation.
    /// </summary>
    private void ShakeBat()
    {
        GameObject bat = GameObject.Find("Bat");
        BauCuaView bcv = bat.GetComponent<BauCuaView>();
        bcv.mOnMove = false;
        bcv.nextTo = new Vector2(0, 0);
        bcv.Shake();
    }

    private void OpenBat()
    {
        GameObject bat = GameObject.Find("Bat");
        BauCuaView bcv = bat.GetComponent<BauCuaView>();
        bcv.mOnMove = false;
        bcv.nextTo = new Vector2(0, 0);
        bcv.Open();
    }

    private void CloseBat()
    {
        GameObject bat = GameObject.Find("Bat");
        BauCuaView bcv = bat.GetComponent<BauCuaView>();
        bcv.mOnMove = false;
        bcv.nextTo = new Vector2(0, 0);
        bcv.Close();
    }

    /// <summary>
    /// Base handling runs first. The cases below then advance this table's round from the server
    /// events.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            // Starts a round. It records that a leave must be registered, opens betting, clears
            // chips, amounts and labels, resets the bat, and starts the bet timer.
            case KEventID.BAU_START:
                mNeedToRegisterLeaveTable = true;
                EnbaleButton();
                enableBet = true;
                // The position is captured before HideViBC and Close and reapplied after them, so
                // the bat ends the reset where it stood.
                Vector2 poss = (Vector2)bat.transform.localPosition;
                removeAllKoin();
                resetMoneyPot();
                bat.GetComponent<BauCuaView>().HideViBC();
                bat.GetComponent<BauCuaView>().Close();
                bat.GetComponent<BauCuaView>().setPosition(poss);
                RunTime();
                PlayerBetKoin = new List<KoinBet>();
                StartCoroutine(showChoncua());
                break;

            // Bet, cancel and double updates carry per-box totals in lstIntValue. See Bet, Gapdoi
            // and HuyCuoc for each layout.
            case KEventID.BAU_BET_INFO:
                CommonVectorValue betAllInfo = (CommonVectorValue)kEvent.dataObject;
                Bet(betAllInfo);
                break;
            case KEventID.BAU_CANCEL_BET_INFO:
                CommonVectorValue betCancelAllInfo = (CommonVectorValue)kEvent.dataObject;
                HuyCuoc(betCancelAllInfo);
                break;

            case KEventID.BAU_RETRY_BET_INFO:

                break;

            case KEventID.BAU_DOUBLE_BET_INFO:
                CommonVectorValue gapdoi = (CommonVectorValue)kEvent.dataObject;
                Gapdoi(gapdoi);
                break;
            // Closes betting. The action buttons and box buttons stop responding, and the bat
            // shakes.
            case KEventID.BAU_COUNTDOWN:
                DisableButton();
                enableBet = false;
                bat.GetComponent<BauCuaView>().Shake();
                break;
            // Keeps the received dice list for the history panel. The list object itself is
            // stored, not a copy.
            case KEventID.BAU_MOVE_DICE:
                CommonVectorValue history = (CommonVectorValue)kEvent.dataObject;
                List<long> lstDice = history.lstIntValue;
                arrHistory = lstDice;
                break;
            case KEventID.JOIN_TABLE_RESPONSE:
                JoinTableResponse joinResp = (JoinTableResponse)kEvent.dataObject;
                System.Collections.ArrayList arr = TablesScene.ParseListPlayer(joinResp);
                // Only the first parsed player is added.
                if (arr.Count > 0)
                {
                    XocdiaPlayer xdp = (XocdiaPlayer)arr[0];
                    PlayerJoin(xdp);
                }

                break;

            // lstIntValue layout: [0] is 1 if the player was kicked, [1] is the leaver's server
            // seat, and [2] is the new host's server seat, or a negative value for none.
            case KEventID.BAU_PLAYER_LEAVE_TABLE:
                CommonVectorValue leaveTable = (CommonVectorValue)kEvent.dataObject;
                List<string> lstMsg = leaveTable.lstStringValue;
                List<long> lstIntValue = leaveTable.lstIntValue;
                string leaveUsername = getUsernameFromSvPos((int)lstIntValue[1]);
                // Clears the leaver's amounts so that result payouts skip that seat.
                for (int i = 0; i < 6; i++)
                {
                    lstMoney[(int)lstIntValue[1], i] = 0;
                }
                long cua0 = 0;
                long cua1 = 0;
                long cua2 = 0;
                long cua3 = 0;
                long cua4 = 0;
                long cua5 = 0;
                for (int i = 0; i < 9; i++)
                {
                    cua0 += lstMoney[i, 0];
                    cua1 += lstMoney[i, 1];
                    cua2 += lstMoney[i, 2];
                    cua3 += lstMoney[i, 3];
                    cua4 += lstMoney[i, 4];
                    cua5 += lstMoney[i, 5];
                }

                // Destroys the leaver's chips on every box.
                removeKoinToSvpos((int)lstIntValue[1]);
                string hostname = string.Empty;
                if ((int)lstIntValue[2] >= 0)
                {
                    hostname = getUsernameFromSvPos((int)lstIntValue[2]);
                }
                bool isKick = ((int)lstIntValue[0] == 1);
                mEndRound = (int)lstIntValue[1] == 1;
                // Toasts only when the local player changes into host, not when they were already
                // host.
                if (IsMe(hostname) && !IsMe(mHostName))
                {
                    ShowToastMessage("Bạn đã thành chủ bàn", 2);
                }

                mHostName = hostname;
                CheckShowHostIcon();



                // Only a kicked local player is sent back to the table list. This handler loads no
                // scene when the local player leaves without a kick.
                if (IsMe(leaveUsername))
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
                        string info = string.Format("{0} đã bị kick", GetPlayer(leaveUsername).screenName);
                        ShowToastMessage(info);
                    }

                    // Breaks right after Remove, because continuing to enumerate the ArrayList
                    // after changing it would throw.
                    foreach (BasePlayer bp in mArrXdPlayer)
                    {

                        if (bp.username == leaveUsername)
                        {
                            PlayerLeaveTable(bp.clientPos);
                            mArrXdPlayer.Remove(bp);
                            break;
                        }
                    }

                    // Updates every remaining player's host flag to match the new host.
                    foreach (BasePlayer bp in mArrXdPlayer)
                    {

                        bp.isHost = (bp.username == hostname);

                        if (bp.isHost)
                        {
                            SetNameOnAvatar(bp.username);
                        }
                    }
                }

                CheckShowInvite();
                int clientPos = GetClientPositionFromUsername(leaveUsername);
                break;

            // mNeedToRegisterLeaveTable is set at BAU_START and cleared here once the result
            // arrives.
            case KEventID.BAU_RESULT:
                XocdiaTinhdiem((GambResultResponse)kEvent.dataObject);
                mNeedToRegisterLeaveTable = false;
                break;
        }
    }

    protected virtual void TweekStartGameForSam()
    {

    }

    /// <summary>
    /// Maps Avatar1–Avatar9 to client seats 0–8 and Invite2–Invite9 to seats 1–8. Seat 0 has no
    /// invite slot, which matches the seats CheckShowInvite walks.
    /// </summary>
    protected override void SetupLayout()
    {
        for (int i = 0; i <= 8; i++)
        {

            GameObject avatarObj = GameObject.Find("Avatar" + (i + 1));
            avatarObj.GetComponent<AvatarScript>().SetCallBack(new AvatarCallback(ClickOnAvatar));
            mapClientPosToAvatar.Add(i, avatarObj);

        }

        for (int i = 1; i <= 8; i++)
        {

            GameObject inviteObj = GameObject.Find("Invite" + (i + 1));
            mapClientPosToInvite.Add(i, inviteObj);

        }

        // Creates the action panel at depth 1 under UI Root. CreateActionGroup later fills its
        // ActionButtonGroup.
        GameObject RootUI = GameObject.Find("UI Root");
        GameObject goActionButton = NGUITools.AddChild(RootUI);
        goActionButton.name = "PanelGameAction";
        UIPanel panelAction = goActionButton.AddComponent<UIPanel>();
        panelAction.depth = 1;

        mActionBtnGroup = goActionButton.AddComponent<ActionButtonGroup>();
        float TIME_EACH_TURN = 15f;
        if (RallatorContext.GetInstance().currentGameCode.Equals("lieng9p"))
        {
            TIME_EACH_TURN = 20f;
        }
        Debug.Log("------ set time:" + TIME_EACH_TURN);



        // setup time point
        if (StaticData.kEventTimePlay != null)
        {
            // Replays the timing event kept in StaticData through OnDispatch, as if it had just
            // arrived.
            OnDispatch(StaticData.kEventTimePlay);
        }
    }

    // show invite for a player
    protected override void CheckShowInvite()
    {
        // An invite shows exactly where the seat's avatar is inactive.
        foreach (int clientPos in new int[] { 1, 2, 3, 4, 5, 6, 7, 8 })
        {
            GameObject goAvatar = (GameObject)mapClientPosToAvatar[clientPos];
            GameObject goInvite = (GameObject)mapClientPosToInvite[clientPos];
            goInvite.SetActive(!goAvatar.activeSelf);
        }
    }
    protected virtual void HideAllAvatar()
    {
        base.HideAllAvatar();
    }

    /// <summary>
    /// Ignored outside the betting window. Above a blind of 1, the absolute chip amount is sent,
    /// for example 100000 after picking the 100K chip. Otherwise blind × multiplier is sent, so a
    /// blind of 1 with the x10 chip sends 10. The other five box buttons follow the same rule with
    /// their own codes.
    /// </summary>
    public void ButtonHuouClick()
    {


        Debug.Log("Huou Click____");
        if (!enableBet)
            return;
        if (mTableBlind > 1)
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_HUOU, (long)CurrentKoinClick);
        else
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_HUOU, mTableBlind * mCurrentDefaultKoin);

    }

    public void ButtonBauClick()
    {
        Debug.Log("Bau Click____");
        if (!enableBet)
            return;
        if (mTableBlind > 1)
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_BAU, (long)CurrentKoinClick);
        else
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_BAU, mTableBlind * mCurrentDefaultKoin);

    }


    public void ButtonGaClick() // Gà
    {
        Debug.Log("Ga Click___");
        if (!enableBet)
            return;
        if (mTableBlind > 1)
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_GA, (long)CurrentKoinClick);
        else
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_GA, mTableBlind * mCurrentDefaultKoin);

    }

    public void ButtonTomClick()
    {
        Debug.Log("Tom Click____");
        if (!enableBet)
            return;
        if (mTableBlind > 1)
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_TOM, (long)CurrentKoinClick);
        else
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_TOM, mTableBlind * mCurrentDefaultKoin);

    }

    public void ButtonCuaClick()
    {
        Debug.Log("Cua Click");
        if (!enableBet)
            return;
        if (mTableBlind > 1)
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_CUA, (long)CurrentKoinClick);
        else
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_CUA, mTableBlind * mCurrentDefaultKoin);
    }


    public void ButtonCaClick()
    {
        Debug.Log("Ca Click");
        if (!enableBet)
            return;
        if (mTableBlind > 1)
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_CA, (long)CurrentKoinClick);
        else
            RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_CA, mTableBlind * mCurrentDefaultKoin);
    }

    /// <summary>
    /// The Chan/Le buttons skip the enableBet check and always send blind × multiplier, whatever
    /// the blind.
    /// </summary>
    public void ButtonChanClick()
    {
        RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_CHAN, mTableBlind * mCurrentDefaultKoin);
    }

    public void ButtonLeClick()
    {
        Debug.Log("Le Click");
        RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_LE, mTableBlind * mCurrentDefaultKoin);
    }

    public void Button4ChanClick()
    {
        RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_4CHAN, mTableBlind * mCurrentDefaultKoin);
    }

    public void Button4LeClick()
    {
        Debug.Log("4 Le Click");
        RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_4LE, mTableBlind * mCurrentDefaultKoin);
    }

    public void Button1Le3ChanClick()
    {
        RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_1LE3CHAN, mTableBlind * mCurrentDefaultKoin);
    }

    public void Button3Le1ChanClick()
    {
        RallatorContext.GetInstance().session.setXocdiaDeposit(TYPE_3LE1CHAN, mTableBlind * mCurrentDefaultKoin);
    }


    protected void XocdiaKetqua(CommonVectorValue proto)
    {

        List<int> lstPos = new List<int>();
        List<long> lstIntValue = proto.lstIntValue;

        int userPot1 = 0;
        int userPot2 = 0;

        for (int i = 2; i < lstIntValue.Count; i++)
        {
            long pot1 = lstIntValue[0];
            long pot2 = lstIntValue[1];
            userPot1 = (int)pot1;
            userPot2 = (int)pot2;
            lstPos.Add((int)lstIntValue[i]);
        }



    }

    /// <summary>
    /// Shows the round-start sprite, then hides the image after 4 seconds. showChoVanMoi makes the
    /// image visible again.
    /// </summary>
    public IEnumerator showChoncua()
    {
        string strSprite1 = "Baucua/xd_choncua";
        spriteHo.GetComponent<UI2DSprite>().sprite2D = (Sprite)Resources.Load(strSprite1, typeof(Sprite));
        yield return new WaitForSeconds(4f);

        spriteHo.SetActive(false);

    }

    /// <summary>
    /// Runs at result time. After 4 seconds it reactivates the image with the wait-for-next-round
    /// sprite, which stays until the next round's showChoncua.
    /// </summary>
    public IEnumerator showChoVanMoi()
    {
        yield return new WaitForSeconds(4f);
        string strSprite1 = "Baucua/xd_chovanmoi";
        spriteHo.SetActive(true);
        spriteHo.GetComponent<UI2DSprite>().sprite2D = (Sprite)Resources.Load(strSprite1, typeof(Sprite));
    }

    /// <summary>
    /// After 2 seconds, plays the win sound and handles each result in turn. For each one it
    /// updates the local balance label, plays a money effect at the player's seat and sets their
    /// balance. A registered leave request is processed inside the loop, once per entry while the
    /// flag is set.
    /// </summary>
    public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult)
    {
        yield return new WaitForSeconds(2f);
        SoundMng.GetInstance().PlaySoundWin();
        foreach (GambPlayerResult rs in arrResult)
        {
            int cardCount = rs.point;
            string username = rs.username;
            long koinResult = rs.balance;
            long betOff = rs.money;
            List<int> lstCardId = rs.lstCardId;
            if (username.Equals(RallatorContext.GetInstance().username))
            {
                boardKoin.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(koinResult);
            }
            int clientPos = GetClientPositionFromUsername(username);
            mEffect.AddKoinEffectToPos(clientPos, betOff);
            UpdatePlayerBalance(clientPos, koinResult);
            if (mRegToLeaveTable)
            {
                ProcessRequestLeaveTable();
            }
        }
    }

    /// <summary>
    /// Only the first result's point is used for the dice. The method starts the status and result
    /// coroutines, then lays out the dice outcome on the table.
    /// </summary>
    protected void XocdiaTinhdiem(GambResultResponse proto)
    {
        List<GambPlayerResult> arrResult = proto.lstResult;

        int point = arrResult[0].point;



        StartCoroutine(showChoVanMoi());
        StartCoroutine(ShowGameResult(arrResult));
        KetQuaChanLe(point);




    }

    /// <summary>
    /// Destroys every seat's chips on one box and empties those lists.
    /// </summary>
    protected void removeKoinToCua(int type)
    {
        for (int j = 0; j < 9; j++)
        {
            foreach (GameObject go in lstPlayerPot[j][type])
            {
                Destroy(go);
            }
            lstPlayerPot[j][type].Clear();
        }
    }

    /// <summary>
    /// point packs the three dice as decimal digits, each a face from 1 to 6. Example 315: the
    /// faces are 3, 1 and 5, so the unrolled faces 2, 4 and 6 give losing boxes 1, 3 and 5, whose
    /// chips fly to the plate. For each rolled face, every seat gets payout chips worth its stake
    /// on box face − 1. After 2 seconds the whole box flies to the seat avatars.
    /// </summary>
    protected void KetQuaChanLe(int point)
    {
        Vector2 bat_pos = (Vector2)bat.transform.localPosition;
        Vector2 dia_pos = (Vector2)dia.transform.localPosition;
        bat.GetComponent<BauCuaView>().setPosition(bat_pos);
        bat.GetComponent<BauCuaView>().ShowViBC(point);

        bat.GetComponent<BauCuaView>().setScale();

        int soThu1 = point / 100;
        int soThu2 = (point % 100) / 10;
        int soThu3 = (point % 100) % 10;

        List<int> lstKetqua = new List<int>();
        List<int> lstKetquaSai = new List<int>();
        lstKetqua.Add(soThu1);
        lstKetqua.Add(soThu2);
        lstKetqua.Add(soThu3);

        // Boxes whose face did not appear lose. Indices are face − 1 so they match the box codes.
        for (int i = 1; i <= 6; i++)
        {
            if (!lstKetqua.Contains(i))
            {
                lstKetquaSai.Add(i - 1);
            }
        }

        for (int i = 0; i < lstKetquaSai.Count; i++)
        {

            FlyKoinCuaToHost(lstKetquaSai[i], dia_pos);
        }

        //KQ dung
        for (int i = 0; i < lstKetqua.Count; i++)
        {
            // A face rolled twice is processed twice. Its box then receives two sets of payout
            // chips and two return animations.
            for (int j = 0; j < 9; j++)
            {
                // Splits the stake into 50-, 10-, 5- and 1-blind chips, greedily from the largest.
                // Blind 1000, stake 67000: one x50 (50000), one x10 (10000), one x5 (5000), then
                // 2000 / 1000 = two x1.
                int money = lstMoney[j, lstKetqua[i] - 1];
                long numberbox50 = 0;
                long numberbox10 = 0;
                long numberbox5 = 0;
                long numberbox1 = 0;
                numberbox50 = money / (50 * mTableBlind);
                numberbox10 = (money - (numberbox50 * 50 * mTableBlind)) / (10 * mTableBlind);
                numberbox5 = (money - (numberbox50 * 50 * mTableBlind) - numberbox10 * 10 * mTableBlind) / (5 * mTableBlind);
                numberbox1 = (money - (numberbox50 * 50 * mTableBlind) - numberbox10 * 10 * mTableBlind - numberbox5 * 5 * mTableBlind) / mTableBlind;


                for (long h = 0; h < numberbox50; h++)
                {
                    FlyKoinHostToCua(lstKetqua[i] - 1, DEFAULT_X50, j);
                }
                for (long k = 0; k < numberbox10; k++)
                {
                    FlyKoinHostToCua(lstKetqua[i] - 1, DEFAULT_X10, j);
                }
                for (long l = 0; l < numberbox5; l++)
                {
                    FlyKoinHostToCua(lstKetqua[i] - 1, DEFAULT_X5, j);
                }
                for (long m = 0; m < numberbox1; m++)
                {
                    FlyKoinHostToCua(lstKetqua[i] - 1, DEFAULT_X1, j);
                }

            }
            // Started after the payout coroutines. Those add their chips at 1 s and this one
            // gathers the box at 2 s, so the payout chips travel to the avatars together with the
            // stakes.
            FlyKoinCuaToUser(lstKetqua[i] - 1);
        }


        // twinkleWin takes the die face (1–6), not the box index.
        StartCoroutine(twinkleWin(soThu1));
        StartCoroutine(twinkleWin(soThu2));
        StartCoroutine(twinkleWin(soThu3));
    }


    /// <summary>
    /// Handles a double-bet update. lstIntValue holds [0–5] table totals per box, [6–11] the local
    /// player's totals, [12] the acting server seat and [13] that player's balance. No chips are
    /// spawned, and the seat's amounts are overwritten with the [6–11] values.
    /// </summary>
    protected void Gapdoi(CommonVectorValue proto)
    {
        List<long> lstArr = proto.lstIntValue;
        List<long> lstBetMe = new List<long>();
        List<long> lstBetTotal = new List<long>();
        listTotalKoinMeX = new List<long>();
        listTotalKoinX = new List<long>();
        for (int i = 0; i <= 5; i++)
        {
            lstBetTotal.Add(lstArr[i]);
            listTotalKoinX.Add(lstArr[i]);
        }
        for (int i = 6; i <= 11; i++)
        {
            lstBetMe.Add(lstArr[i]);
            listTotalKoinMeX.Add(lstArr[i]);
        }
        // Box order in the payload is Huou, Bau, Ga, Ca, Cua, Tom, matching the TYPE_* codes 0–5.
        betHuou.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[0]);
        betBau.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[1]);
        betGa.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[2]);
        betCa.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[3]);
        betCua.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[4]);
        betTom.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[5]);

        betHuou.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[0]);
        betBau.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[1]);
        betGa.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[2]);
        betCa.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[3]);
        betCua.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[4]);
        betTom.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[5]);

        long pos = lstArr[12];
        long balance = lstArr[13];

        for (int i = 0; i < 6; i++)
        {
            lstMoney[pos, i] = (int)lstBetMe[i];
        }


        int clientPos = mapServerPosToClientPos[(int)pos];


        string Username = getUsernameFromSvPos((int)pos);
        // The local player's balance goes to boardKoin and anyone else's to their avatar. An
        // unknown seat yields an empty name and takes the avatar path.
        if (Username.Equals(RallatorContext.GetInstance().username))
        {
            boardKoin.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(balance);
        }
        else
        {
            setMoneyAvatar(clientPos, balance);
        }
    }

    /// <summary>
    /// Handles a cancel update with the same layout as Gapdoi. The seat's amounts are zeroed and
    /// its chips destroyed, while the box labels take the new totals.
    /// </summary>
    protected void HuyCuoc(CommonVectorValue proto)
    {
        List<long> lstArr = proto.lstIntValue;
        List<long> lstBetMe = new List<long>();
        List<long> lstBetTotal = new List<long>();
        listTotalKoinMeX = new List<long>();
        listTotalKoinX = new List<long>();
        for (int i = 0; i <= 5; i++)
        {
            lstBetTotal.Add(lstArr[i]);
            listTotalKoinX.Add(lstArr[i]);
        }
        for (int i = 6; i <= 11; i++)
        {
            lstBetMe.Add(lstArr[i]);
            listTotalKoinMeX.Add(lstArr[i]);
        }
        betHuou.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[0]);
        betBau.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[1]);
        betGa.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[2]);
        betCa.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[3]);
        betCua.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[4]);
        betTom.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[5]);

        betHuou.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[0]);
        betBau.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[1]);
        betGa.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[2]);
        betCa.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[3]);
        betCua.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[4]);
        betTom.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[5]);

        long pos = lstArr[12];
        long balance = lstArr[13];

        for (int i = 0; i < 6; i++)
        {
            lstMoney[pos, i] = 0;
        }


        int clientPos = mapServerPosToClientPos[(int)pos];


        string Username = getUsernameFromSvPos((int)pos);
        if (Username.Equals(RallatorContext.GetInstance().username))
        {
            boardKoin.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(balance);
        }
        else
        {
            setMoneyAvatar(clientPos, balance);
        }
        removeKoinToSvpos((int)pos);


    }

    /// <summary>
    /// Handles a single-bet update. lstIntValue holds [0–5] table totals, [6–11] local totals, [12]
    /// server seat, [13] box code, [14] amount and [15] balance. lstMoney takes the reported amount
    /// for that seat and box (assigned, not added), and chips for the amount are then spawned.
    /// </summary>
    protected void Bet(CommonVectorValue proto)
    {

        List<long> lstArr = proto.lstIntValue;
        List<long> lstBetMe = new List<long>();
        List<long> lstBetTotal = new List<long>();
        listTotalKoinMeX = new List<long>();
        listTotalKoinX = new List<long>();
        for (int i = 0; i <= 5; i++)
        {
            lstBetTotal.Add(lstArr[i]);
            listTotalKoinX.Add(lstArr[i]);
        }
        for (int i = 6; i <= 11; i++)
        {
            lstBetMe.Add(lstArr[i]);
            listTotalKoinMeX.Add(lstArr[i]);
        }
        betHuou.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[0]);
        betBau.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[1]);
        betGa.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[2]);
        betCa.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[3]);
        betCua.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[4]);
        betTom.transform.Find("SumMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetTotal[5]);

        betHuou.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[0]);
        betBau.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[1]);
        betGa.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[2]);
        betCa.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[3]);
        betCua.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[4]);
        betTom.transform.Find("MyMoney").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(lstBetMe[5]);



        long pos = lstArr[12];
        long type = lstArr[13];
        long betOff = lstArr[14];
        long balance = lstArr[15];
        // The int cast limits the stored amount to the int range.
        lstMoney[pos, type] = (int)betOff;


        int clientPos = mapServerPosToClientPos[(int)pos];



        string Username = getUsernameFromSvPos((int)pos);
        if (Username.Equals(RallatorContext.GetInstance().username))
        {
            boardKoin.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(balance);
        }
        else
        {
            setMoneyAvatar(clientPos, balance);
        }


        long numberbox50 = 0;
        long numberbox10 = 0;
        long numberbox5 = 0;
        long numberbox1 = 0;
        // With a blind of 1 or less, chips are worth 50, 10, 5 and 1 blinds. Otherwise they are
        // fixed at 5M, 1M, 100K and 5K; for example, 1,205,000 gives 0 × 5M, 1 × 1M, 2 × 100K and
        // 5000 / 5000 = 1 × 5K. Any remainder below the smallest chip gets no chip.
        if (mTableBlind <= 1)
        {
            numberbox50 = betOff / (50 * mTableBlind);
            numberbox10 = (betOff - (numberbox50 * 50 * mTableBlind)) / (10 * mTableBlind);
            numberbox5 = (betOff - (numberbox50 * 50 * mTableBlind) - numberbox10 * 10 * mTableBlind) / (5 * mTableBlind);
            numberbox1 = (betOff - (numberbox50 * 50 * mTableBlind) - numberbox10 * 10 * mTableBlind - numberbox5 * 5 * mTableBlind) / mTableBlind;
        }
        else
        {
            numberbox50 = betOff / (5000000);
            numberbox10 = (betOff - (numberbox50 * 5000000)) / (1000000);
            numberbox5 = (betOff - (numberbox50 * 5000000) - numberbox10 * 1000000) / (100000);
            numberbox1 = (betOff - (numberbox50 * 5000000) - numberbox10 * 1000000 - numberbox5 * 100000) / (5000);
        }



        // The local player's chips start at the chip buttons, other players' chips at their
        // avatar.
        if (Username.Equals(RallatorContext.GetInstance().username))
        {
            for (long h = 0; h < numberbox50; h++)
            {
                FlyKoin((int)type, DEFAULT_X50, (int)pos);
            }
            for (long k = 0; k < numberbox10; k++)
            {
                FlyKoin((int)type, DEFAULT_X10, (int)pos);
            }
            for (long l = 0; l < numberbox5; l++)
            {
                FlyKoin((int)type, DEFAULT_X5, (int)pos);
            }
            for (long m = 0; m < numberbox1; m++)
            {
                FlyKoin((int)type, DEFAULT_X1, (int)pos);
            }

        }
        else
        {
            for (long h = 0; h < numberbox50; h++)
            {
                FlyKoinKhach((int)type, DEFAULT_X50, (int)pos);
            }
            for (long k = 0; k < numberbox10; k++)
            {
                FlyKoinKhach((int)type, DEFAULT_X10, (int)pos);
            }
            for (long l = 0; l < numberbox5; l++)
            {
                FlyKoinKhach((int)type, DEFAULT_X5, (int)pos);
            }
            for (long m = 0; m < numberbox1; m++)
            {
                FlyKoinKhach((int)type, DEFAULT_X1, (int)pos);
            }

        }
    }

    /// <summary>
    /// Zeroes both labels on all six boxes. removeAllKoin clears the amounts in lstMoney
    /// separately.
    /// </summary>
    public void resetMoneyPot()
    {
        betHuou.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
        betBau.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
        betGa.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
        betCa.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
        betCua.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
        betTom.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";

        betHuou.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
        betBau.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
        betGa.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
        betCa.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
        betCua.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
        betTom.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
    }

    /// <summary>
    /// Destroys every chip and zeroes every amount, giving the clean state that a new round starts
    /// from.
    /// </summary>
    public void removeAllKoin()
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                foreach (GameObject go in lstPlayerPot[i][j])
                {
                    Destroy(go);
                }
                lstPlayerPot[i][j].Clear();
                lstMoney[i, j] = 0;
            }
        }
    }

    /// <summary>
    /// Destroys one seat's chips on all boxes without touching its amounts in lstMoney.
    /// </summary>
    public void removeKoinToSvpos(int svPos)
    {
        for (int j = 0; j < 6; j++)
        {
            foreach (GameObject go in lstPlayerPot[svPos][j])
            {
                Destroy(go);
            }
            lstPlayerPot[svPos][j].Clear();
        }
    }

    /// <summary>
    /// Sends every seat's chips on a losing box to posTo over 0.5 s and destroys them after 1 s.
    /// The lists still hold those objects afterwards, until removeAllKoin clears them at the next
    /// BAU_START.
    /// </summary>
    protected void FlyKoinCuaToHost(int type, Vector2 posTo)// di chuyen Koin cua Cua -> Host bat
    {
        Vector2 location = Vector2.zero;
        Vector2 locationFrom = Vector2.zero;
        string spriteName = string.Empty;

        Vector2 pos = (Vector2)bat.transform.localPosition;
        pos.y += (100);
        locationFrom = pos;
        for (int j = 0; j < 9; j++)
        {
            foreach (GameObject go in lstPlayerPot[j][type])
            {
                KoinFly kf = go.GetComponent<KoinFly>();
                kf.Move(posTo, 0.5f);
                kf.DestroyDelay(1f);
            }
        }
    }
    /// <summary>
    /// Handles one payout chip. After 1 s it spawns a chip at the plate and registers it under the
    /// seat and box, so FlyKoinCuaToUserIE later moves it. It then flies the chip to the box with a
    /// random offset.
    /// </summary>
    public IEnumerator FlyKoinHostToCuaIE(int type, int koinType, int userpos)// dii chuyen Koin tu Host —> Cua
    {
        yield return new WaitForSeconds(1f);
        float SCREEN_WIDTH = 640 * UICamera.mainCamera.aspect;
        float BOX_WIDTH = 100f;
        float BOX_HEIGHT = 60f;
        UnityEngine.Object prefab = Resources.Load("Koin", typeof(UnityEngine.Object));
        GameObject go = NGUITools.AddChild(gameplay, (GameObject)prefab); // add koin
        Vector2 location = Vector2.zero;
        Vector2 locationFrom = Vector2.zero;
        lstPlayerPot[userpos][type].Add(go);
        string spriteName = string.Empty;

        switch (type)
        {
            case TYPE_HUOU:
                location = (Vector2)betHuou.transform.localPosition;
                break;
            case TYPE_BAU:
                location = (Vector2)betBau.transform.localPosition;
                break;
            case TYPE_GA:
                location = (Vector2)betGa.transform.localPosition;
                break;
            case TYPE_TOM:
                location = (Vector2)betTom.transform.localPosition;
                break;
            case TYPE_CUA:
                location = (Vector2)betCua.transform.localPosition;
                break;
            case TYPE_CA:
                location = (Vector2)betCa.transform.localPosition;
                break;

        }


        int clientPos = mapServerPosToClientPos[userpos];

        Vector2 pos = (Vector2)dia.transform.localPosition;
        locationFrom = pos;

        switch (koinType) //check sprite theo kieu nguoi dung
        {
            case DEFAULT_X1:
                spriteName = "chip_5";
                break;
            case DEFAULT_X5:
                spriteName = "chip_25";
                break;
            case DEFAULT_X10:
                spriteName = "chip_50";
                break;
            case DEFAULT_X50:
                spriteName = "chip_100";
                break;

        }
        // The random offset falls within a 100 × 60 area (x from −50 to 50, y from −30 to 30), so
        // chips spread over the box.
        Vector2 randomOffset = new Vector2(UnityEngine.Random.Range(-BOX_WIDTH / 2, BOX_WIDTH / 2), UnityEngine.Random.Range(-BOX_HEIGHT / 2, BOX_HEIGHT / 2));
        go.GetComponent<UISprite>().spriteName = spriteName;
        go.transform.localPosition = locationFrom;
        Debug.Log("location from = " + locationFrom);
        KoinFly kf = go.GetComponent<KoinFly>();
        kf.Move(location + randomOffset, 0.5f);
    }
    /// <summary>
    /// Each call runs its own delayed coroutine, so many payout chips can be in flight at once.
    /// </summary>
    protected void FlyKoinHostToCua(int type, int koinType, int userpos)
    {


        StartCoroutine(FlyKoinHostToCuaIE(type, koinType, userpos));
    }

    protected void FlyKoinCuaToUser(int type)//di chuyen Koin Cua - > Nguoi thang
    {
        StartCoroutine(FlyKoinCuaToUserIE(type));
    }
    /// <summary>
    /// After 2 s, flies every chip on the box to its seat's avatar, found through the seat mapping,
    /// and destroys it 1 s later. Destroyed objects compare equal to null in Unity, so chips that
    /// are already gone are skipped.
    /// </summary>
    public IEnumerator FlyKoinCuaToUserIE(int type)
    {
        yield return new WaitForSeconds(2f);
        Vector2 location = Vector2.zero;
        Vector2 locationFrom = Vector2.zero;
        string spriteName = string.Empty;
        Vector2 pos = (Vector2)bat.transform.localPosition;
        location = pos;

        for (int j = 0; j < 9; j++)
        {
            foreach (GameObject go in lstPlayerPot[j][type])
            {
                if (go != null)
                {

                    int clientPos = mapServerPosToClientPos[j];
                    Vector2 posTo = GetAvatarScreenPosition(clientPos);
                    KoinFly kf = go.GetComponent<KoinFly>();
                    kf.Move(posTo, 0.5f);
                    kf.DestroyDelay(1f);
                }
            }
        }
    }
    /// <summary>
    /// Handles another player's stake. It spawns a chip at their avatar position, registers it
    /// under the seat and box, and flies it to the box in 0.5 s.
    /// </summary>
    protected void FlyKoinKhach(int type, int koinType, int userpos)// di chuyen koin Nguoi tu tren Avartar -> Cua
    {

        float SCREEN_WIDTH = 640 * UICamera.mainCamera.aspect;
        float BOX_WIDTH = 100f;
        float BOX_HEIGHT = 60f;
        SoundMng.GetInstance().PlaySoundChipFly();
        UnityEngine.Object prefab = Resources.Load("Koin", typeof(UnityEngine.Object));

        GameObject go = NGUITools.AddChild(this.gameplay, (GameObject)prefab);
        Vector2 location = Vector2.zero;
        Vector2 locationFrom = Vector2.zero;
        lstPlayerPot[userpos][type].Add(go);
        string spriteName = string.Empty;

        switch (type)
        {
            case TYPE_HUOU:
                location = (Vector2)betHuou.transform.localPosition;
                break;
            case TYPE_BAU:
                location = (Vector2)betBau.transform.localPosition;
                break;
            case TYPE_GA:
                location = (Vector2)betGa.transform.localPosition;
                break;
            case TYPE_TOM:
                location = (Vector2)betTom.transform.localPosition;
                break;
            case TYPE_CUA:
                location = (Vector2)betCua.transform.localPosition;
                break;
            case TYPE_CA:
                location = (Vector2)betCa.transform.localPosition;
                break;

        }

        int clientPos = mapServerPosToClientPos[userpos];
        locationFrom = GetAvatarScreenPosition(clientPos);

        switch (koinType) //check sprite theo kieu nguoi dung
        {
            case DEFAULT_X1:
                spriteName = "chip_5";
                break;
            case DEFAULT_X5:
                spriteName = "chip_25";
                break;
            case DEFAULT_X10:
                spriteName = "chip_50";
                break;
            case DEFAULT_X50:
                spriteName = "chip_100";
                break;

        }

        Vector2 randomOffset = new Vector2(UnityEngine.Random.Range(-BOX_WIDTH / 2, BOX_WIDTH / 2), UnityEngine.Random.Range(-BOX_HEIGHT / 2, BOX_HEIGHT / 2));
        go.GetComponent<UISprite>().spriteName = spriteName;
        go.transform.localPosition = locationFrom;
        Debug.Log("location from = " + locationFrom);
        KoinFly kf = go.GetComponent<KoinFly>();
        kf.Move(location + randomOffset, 0.5f);
    }

    /// <summary>
    /// Handles the local player's stake. It spawns a chip at the chip button for koinType,
    /// registers it under the seat and box, and flies it to the box in 0.5 s.
    /// </summary>
    protected void FlyKoin(int type, int koinType, int userpos)// di chuyen koin nguoi dung, tam thang,
    {
        SoundMng.GetInstance().PlaySoundChipFly();
        float SCREEN_WIDTH = 640 * UICamera.mainCamera.aspect;
        float BOX_WIDTH = 100f;
        float BOX_HEIGHT = 60f;


        UnityEngine.Object prefab = Resources.Load("Koin", typeof(UnityEngine.Object));
        GameObject go = NGUITools.AddChild(gameplay, (GameObject)prefab);
        Vector2 location = Vector2.zero;
        Vector2 locationFrom = Vector2.zero;
        string spriteName = string.Empty;
        lstPlayerPot[userpos][type].Add(go);
        switch (type)
        {
            case TYPE_HUOU:
                location = (Vector2)betHuou.transform.localPosition;
                break;
            case TYPE_BAU:
                location = (Vector2)betBau.transform.localPosition;
                break;
            case TYPE_GA:
                location = (Vector2)betGa.transform.localPosition;
                break;
            case TYPE_TOM:
                location = (Vector2)betTom.transform.localPosition;
                break;
            case TYPE_CUA:
                location = (Vector2)betCua.transform.localPosition;
                break;
            case TYPE_CA:
                location = (Vector2)betCa.transform.localPosition;
                break;

        }
        switch (koinType) //check sprite theo kieu nguoi dung
        {
            case DEFAULT_X1:
                locationFrom = (Vector2)mPotX1.transform.localPosition;
                spriteName = "chip_5";
                break;
            case DEFAULT_X5:
                locationFrom = (Vector2)mPotX5.transform.localPosition;
                spriteName = "chip_25";
                break;
            case DEFAULT_X10:
                locationFrom = (Vector2)mPotX10.transform.localPosition;
                spriteName = "chip_50";
                break;
            case DEFAULT_X50:
                locationFrom = (Vector2)mPotX50.transform.localPosition;
                spriteName = "chip_100";
                break;
        }

        Vector2 randomOffset = new Vector2(UnityEngine.Random.Range(-BOX_WIDTH / 2, BOX_WIDTH / 2), UnityEngine.Random.Range(-BOX_HEIGHT / 2, BOX_HEIGHT / 2));
        go.GetComponent<UISprite>().spriteName = spriteName;
        // The start point is shifted right by half of 640 × camera aspect; at 16:9 that is about
        // 569 units.
        go.transform.localPosition = locationFrom + new Vector2(SCREEN_WIDTH / 2, 0f);
        Debug.Log("location from = " + locationFrom);
        KoinFly kf = go.GetComponent<KoinFly>();
        kf.Move(location + randomOffset, 0.5f);
    }

    /// <summary>
    /// type is a die face from 1 to 6: 1 → Huou, 2 → Bau, 3 → Ga, 4 → Ca, 5 → Cua, 6 → Tom, which
    /// is box code face − 1. Any other value falls back to the Huou highlight.
    /// </summary>
    public IEnumerator twinkleWin(int type)
    {
        Debug.Log("------ twinkleWin type " + type);
        GameObject winType = winHuou;
        switch (type)
        {
            case 1:
                winType = winHuou;
                break;
            case 2:
                winType = winBau;
                break;
            case 3:
                winType = winGa;
                break;
            case 4:
                winType = winCa;
                break;
            case 5:
                winType = winCua;
                break;
            case 6:
                winType = winTom;
                break;
        }
        winType.SetActive(true);
        TransformScript tfs = winType.GetComponent<TransformScript>();
        // Ten fade-in/fade-out pairs with 0.2 s waits give about 4 s of blinking. The highlight is
        // left active afterwards.
        for (int i = 0; i < 10; i++)
        {
            tfs.MakeAlpha(0, 1, 0.3f, 0.3f);
            yield return new WaitForSeconds(0.2f);

            tfs.MakeAlpha(1, 0, 0.3f, 0.3f);
            yield return new WaitForSeconds(0.2f);
        }



    }

    public void ButtonHistoryClick()
    {
        showHistoryBC();

    }
    /// <summary>
    /// Does nothing if the left anchor is missing. A missing prefab is logged but still used. Each
    /// call adds a new panel filled with arrHistory.
    /// </summary>
    public void showHistoryBC()
    {

        GameObject goAnchor = GameObject.Find("UI Root/AnchorLeft");

        if (goAnchor == null)
        {
            return;
        }

        UnityEngine.Object prefab = Resources.Load("PanelHistory", typeof(UnityEngine.Object));
        if (prefab == null)
        {
            Debug.LogError("Null prefab");
        }

        GameObject pnlHistory = NGUITools.AddChild(goAnchor, (GameObject)prefab);
        PanelHistorySicbo tutScript = pnlHistory.GetComponent<PanelHistorySicbo>();
        tutScript.addPointSicbo(arrHistory);
    }

    /// <summary>
    /// A click on the chip already selected is ignored. Otherwise the click sets the absolute stake
    /// and the multiplier, and gives only the chosen chip its _hv sprite. The X5, X10 and X50
    /// buttons do the same with 100000/5, 1000000/10 and 5000000/50.
    /// </summary>
    public void ButtonKoinX1Click()
    {


        if (mCurrentDefaultKoin == 1)
        {
            return;
        }
        CurrentKoinClick = 5000;
        mCurrentDefaultKoin = 1;
        mPotX1.GetComponent<UIButton>().normalSprite = "chip_5_hv";
        mPotX5.GetComponent<UIButton>().normalSprite = "chip_25";
        mPotX10.GetComponent<UIButton>().normalSprite = "chip_50";
        mPotX50.GetComponent<UIButton>().normalSprite = "chip_100";

    }

    public void ButtonKoinX5Click()
    {



        if (mCurrentDefaultKoin == 5)
        {
            return;
        }
        CurrentKoinClick = 100000;
        mCurrentDefaultKoin = 5;
        mPotX1.GetComponent<UIButton>().normalSprite = "chip_5";
        mPotX5.GetComponent<UIButton>().normalSprite = "chip_25_hv";
        mPotX10.GetComponent<UIButton>().normalSprite = "chip_50";
        mPotX50.GetComponent<UIButton>().normalSprite = "chip_100";

    }


    /// <summary>
    /// set tien x10
    /// </summary>
    public void ButtonKoinX10Click()
    {
        if (mCurrentDefaultKoin == 10)
        {
            return;
        }
        CurrentKoinClick = 1000000;
        mCurrentDefaultKoin = 10;
        mPotX1.GetComponent<UIButton>().normalSprite = "chip_5";
        mPotX5.GetComponent<UIButton>().normalSprite = "chip_25";
        mPotX10.GetComponent<UIButton>().normalSprite = "chip_50_hv";
        mPotX50.GetComponent<UIButton>().normalSprite = "chip_100";
    }

    public void ButtonKoinX50Click()
    {

        Debug.Log("ButtonKoinX50Click");
        if (mCurrentDefaultKoin == DEFAULT_X50)
        {
            return;
        }
        CurrentKoinClick = 5000000;
        mCurrentDefaultKoin = 50;
        mPotX1.GetComponent<UIButton>().normalSprite = "chip_5";
        mPotX5.GetComponent<UIButton>().normalSprite = "chip_25";
        mPotX10.GetComponent<UIButton>().normalSprite = "chip_50";
        mPotX50.GetComponent<UIButton>().normalSprite = "chip_100_hv";
    }
    /// <summary>
    /// Restarts the betting dial on demand through RunTime.
    /// </summary>
    public void TestTime()
    {
        RunTime();

    }
}
