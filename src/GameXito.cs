/*
 * Runs the client side of a five-seat card table scene. Start builds the seat avatars, the action
 * button panel, the deck and the effect panel. After that, server events arrive through OnDispatch
 * and update the shared player list mArrPokerPlayer, the avatars and the deck. Server seat numbers
 * are rotated around srv6hPos, the local player's seat, so that seat is drawn at sitting position
 * 0 at the bottom. Local moves go out through the context session (PokerCall, PokerFold, PokerBet
 * and others). An end-of-hand event sets onQueue, which parks later events in eventsQueue until
 * DoActionQueue replays them after the end-game animations and the table reset.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using rallator.proto;

public class GameXito : GambCommon
{
    private const int DEPTH_CARD_6h = 10;

    /// <summary>
    /// Depth of the effect panel; it sits above the deck panel (depth 1) and below the action panel
    /// (DEPTH_ACTION_PANEL).
    /// </summary>
    private const int DEPTH_EFFECT = 11;
    private const int ACTION_SETTING = 5;
    private const int ACTION_TO = 7;

    private const int ACTION_UP_BO = 8;
    private const int ACTION_THEO = 9;

    /// <summary>
    /// True when any listed player has isPlaying set. It decides the countdown label text, whether
    /// blind pots show, whether ready flags may change, and whether a joining player is dimmed.
    /// </summary>
    protected bool mGamePlaying = false;

    private const int BOX_CONFIRM_QUIT = 1;

    protected Hashtable mapServerPosToClientPos = new Hashtable();
    protected Hashtable mapClientPosToAvatar = new Hashtable();
    protected Hashtable mapClientPosToInvite = new Hashtable();
    protected string mHostName = string.Empty;

    /// <summary>
    /// Highest of the three panel depths this scene sets, so the action buttons draw over cards,
    /// chips and effects.
    /// </summary>
    private const int DEPTH_ACTION_PANEL = 20;
    public const int POS_6H = 0;

    /// <summary>
    /// Set by POKER_DEAL when the dealt seat list includes the local seat. Cleared by a local fold,
    /// a stand-up, MatchEndGame and FORCE_END_GAME. While it is true, ProcessRequestLeaveTable asks
    /// for confirmation before leaving.
    /// </summary>
    public bool mMePlaying = false;
    protected EffectPokerPanel mEffect;
    protected ActionButtonGroup mActionBtnGroup;
    /// <summary>
    /// Amount of the latest bet made by another player (POKER_BET). It is reset to 0 after the
    /// local player bets or calls, and on each countdown tick. CheckActionBeforeTurn compares it
    /// with mCoinPlayer, and POKER_TURN shows it on the call label.
    /// </summary>
    public long mCurrentBet = 0;
    /// <summary>
    /// Local player's coin count as last reported by POKER_DEAL, POKER_BET or POKER_CALL.
    /// </summary>
    public long mCoinPlayer = 0;
    /// <summary>
    /// Id of the pre-selected waiting button (group 2). The value 100 means no selection:
    /// ResetActionWaiting and CheckActionBeforeTurn both reset to it, and it matches no case in the
    /// switch.
    /// </summary>
    public int IdBtnChose = 100;
    private bool IsChose = false;
    /// <summary>
    /// Cleared when the local player folds or is force-folded. Set again by the countdown and after
    /// results. While it is false, another player's bet no longer rewrites the waiting-button
    /// labels or resets a pre-selected call.
    /// </summary>
    public bool isPlay = false;

    public int PADDING_TOP = 20;

    public int PADDING_LEFT = 10;

    public int PADDING_RIGHT = 10;

    protected bool mQuickPlay = false;
    /// <summary>
    /// Seated players, read from StaticData at setup and changed by join, buy-in, stand-up and
    /// leave events. Entries are cast to PokerPlayer or BasePlayer, and lookups are linear scans
    /// keyed by serverPos or username.
    /// </summary>
    protected ArrayList mArrPokerPlayer;
    /// <summary>
    /// Table blind. A value of 0 or less falls back to 1000. Buy-in limits in ClickOnAvatar are
    /// multiples of it.
    /// </summary>
    public long mBlind = 0;
    public long bigBlind = 0;
    public const int GROUP_TEST = 7;
    public const int GROUP_PLAY = 0;
    public const int GROUP_NONE = -1;
    public const int GROUP_WAITING = 1;
    public const int GROUP_WAITING_TURN_PLAY = 2;

    public const int ACTION_TEST = 11;
    /// <summary>
    /// Ids of the two checkbox buttons in action group 1. SetOnTurn and MatchResetGame reset their
    /// backgrounds to unchecked.
    /// </summary>
    public const int ACTION_CALL_ANY = 14;
    public const int ACTION_CHECK_OR_FOLD = 15;

    public const int ACTION_TEST_CHIA_BAI = 12;

    /// <summary>
    /// Button ids for action group 0 (fold, check/call, raise/bet) and group 2 (waiting
    /// pre-selections 4 to 7). ButtonActionClick and CheckActionBeforeTurn switch on these ids.
    /// </summary>
    public const int ACTION_FOLD = 0;
    public const int ACTION_CHECK_OR_CALL = 1;
    public const int ACTION_RAISE_OR_BET = 2;
    public const int ACTION_OK = 3;
    public const int ACTION_AUTO_FOLD = 4;
    public const int ACTION_BET_OR_FOLD = 5;
    public const int ACTION_CALL = 6;
    public const int ACTION_BETALL = 7;

    public string PREFIX_AVATAR = "Avatar_";

    /// <summary>
    /// Action codes the server sends in the lastAction and nextAction lists of SetOnTurn;
    /// GetActionName turns them into labels.
    /// </summary>
    public const int ACT_SMALL_BLIND = 1;
    public const int ACT_BIG_BLIND = 2;
    public const int ACT_CHECK = 3;
    public const int ACT_CALL = 4;
    public const int ACT_BET = 5;
    public const int ACT_RAISE = 6;
    public const int ACT_FOLD = 7;
    public const int ACT_CONTINUE = 8;

    public const string TXT_DEALER = "Dealer";
    public const string TXT_SMALL_BLIND = "Cược thấp";
    public const string TXT_BIG_BLIND = "Cược cao";
    public const string TXT_ACTION_OK = "Đồng ý";
    public const string TXT_ACTION_AUTO_FOLD = "Tự Úp";
    public const string TXT_ACTION_CALL_FLOD = "Theo / Úp bỏ";
    public const string TXT_ACTION_CALL_BEFORE = "Theo";
    public const string TXT_ACTION_BETALL = "Tất tay";
    public const string TXT_ACTION_FOLD = "Úp bỏ";
    public const string TXT_ACTION_CHECK = "Xem";
    public const string TXT_ACTION_CALL = "Theo";
    public const string TXT_ACTION_RAISE = "Tố";
    public const string TXT_ACTION_BET = "Cược";
    /// <summary>
    /// Seconds on every avatar's timer ring after POKER_DEAL. Turn timers in StartAvatarRunTime use
    /// a literal 15 instead.
    /// </summary>
    private const int TIME_CHOOSE_CARD = 8;

    private const int TIME_TURN = 15;

    /// <summary>
    /// Hand-type labels indexed by the typeId in each showdown record, so typeId must lie in 0 to
    /// 9.
    /// </summary>
    public List<string> types = new List<string>() { "Bài cao", "Một đôi", "Hai đôi", "Ba lá", "Sảnh", "Đồng chất", "Cù lũ", "Tứ quý", "Sảnh đồng chất", "Sảnh chúa" };

    /// <summary>
    /// Events held back while onQueue is true. DoActionQueue replays them first in, first out.
    /// </summary>
    public List<KEvent> eventsQueue = new List<KEvent>();
    /// <summary>
    /// Set by SetOnTurn from the offered actions: true when ACT_BET is offered, false when
    /// ACT_RAISE is. It decides whether BetOrRaise sends a bet or a raise, and which label
    /// HidePanelRaise restores.
    /// </summary>
    public bool actionRaiseIsBet = false;
    public bool actionRaiseOrBetIsOk = false;
    public bool actionCallIsCheck = false;
    /// <summary>
    /// True when the minimum raise offered is at least the player's remaining pokerMoney.
    /// </summary>
    public bool onRaiseIsAllIn = false;
    public long minRaise = 0;
    public GameObject goMyAVatar;
    public GameObject xitoType;

    public string poker_wait_next_game = "Ván bài sẽ bắt đầu trong giây lát.";
    public string poker_wait_next_game_2 = "Bàn đang chơi. Hãy chờ ít phút.";
    public string poker_wait_and_sit = "Hãy chọn vị trí để ngồi xuống bàn chơi.";
    public string poker_wait_player_to_play_next_game = "Hãy đợi người khác vào bàn để ván chơi bắt đầu";
    public int dealerPosition = -1;

    protected Hashtable startPosOfAvatar = new Hashtable();
    /// <summary>
    /// While true, OnDispatch queues every event except LEAVE_TABLE_DONE1. POKER_END_GAME sets it,
    /// and DoActionQueue clears it once the queue is empty.
    /// </summary>
    public bool onQueue = false;
    /// <summary>
    /// Checkbox states that SetOnTurn acts on once, at the start of the local player's turn. It
    /// clears each flag after use, and MatchResetGame clears both.
    /// </summary>
    public bool actionCheckOrFoldChecked = false;
    public bool actionCallAnyChecked = false;

    /// <summary>
    /// Local player's server seat, or -1 when the local user is not seated. It is the reference
    /// point for every screen-position rotation.
    /// </summary>
    public int srv6hPos = 0;
    /// <summary>
    /// Action value from the POKER_TURN that reached the local player. A value of 0 makes the
    /// check/call button send a check instead of a call.
    /// </summary>
    private int iMyAction = -1;
    private GameObject avt6h;
    public GameObject xitoPot;

    private bool mTestGame = false;
    /// <summary>
    /// Cards dealt to the local player in POKER_DEAL. LIENG_ON_RESULT uses them to find the card
    /// that was not turned up.
    /// </summary>
    private List<int> arrCardChoose = new List<int>();
    private long mMaxTo = 0;
    private long minNextTo = 0;
    public XitoDeck mDeck;
    private PanelChooseCard scriptPnlChooseCard;
    private List<int> mLstCardIdToFlip = null;
    /// <summary>
    /// Bet limits from POKER_TURN, with minTo clamped to maxTo. They bound the raise slider, and
    /// maxTo is the amount ACTION_BETALL sends.
    /// </summary>
    private long minTo = 0;
    private long maxTo = 0;

    /// <summary>
    /// The dealt card other than the one revealed, worked out in LIENG_ON_RESULT and placed face
    /// down on the local seat.
    /// </summary>
    public int cardIdHide = -1;
    private bool isRegOut = false;
    private bool isUpdateState = false;
    private int lastPosition = -1;

    public UILabel LblTime;

    /// <summary>
    /// Pre-hand countdown in seconds; -1 means idle. It is set to 12 at setup, to 14 after results
    /// or when a second player joins, and to 0 when the table drops to one player.
    /// </summary>
    private float mCountTimeCurrentState = -1;
    private bool isSendEventAnalytic = false;

    /// <summary>
    /// Time.time of the last accepted invite request. 0 means none yet, which lets the first click
    /// through.
    /// </summary>
    private float mLastInviteTime = 0f;

    private GameObject panelRaise = null;

    /// <summary>
    /// Number of re-buy messages already scheduled in this hand, used to space them out.
    /// FORCE_END_GAME resets it.
    /// </summary>
    private int countBuyIn = 0;

    public GameXito() : base()
    {
    }

    /// <summary>
    /// The avatars must exist before SetupLayoutPoker, which finds them by name. The help button is
    /// added below the menu button afterwards.
    /// </summary>
    public override void Start()
    {
        base.Start();

        mHostName = "";
        // initLayouAvatar creates Avatar_0 to Avatar_4. SetupLayoutPoker, layoutAvatar and the
        // other helpers look these objects up by name, so this call must come first.
        initLayouAvatar();
        SetupLayoutPoker();
        GameObject buttonMenuObject = GameObject.Find("AnchorTopLeft/ButtonMenu");
        GameObject topLeftAnchor = GameObject.Find("AnchorTopLeft");
        UnityEngine.Object buttonHelpPrefab = Resources.Load("ButtonHelp", typeof(UnityEngine.Object));
        GameObject buttonHelpObject = NGUITools.AddChild(topLeftAnchor, (GameObject)buttonHelpPrefab);
        ButtonBaseScript buttonHelp = buttonHelpObject.GetComponent<ButtonBaseScript>();
        Vector2 position = buttonMenuObject.transform.localPosition;
        // The help button is placed 80 units below the menu button, in the same parent-local
        // space.
        buttonHelp.SetPostion(new Vector2(position.x, position.y - 80));
        buttonHelp.callback = new ButtonBaseCallback(ButtonHelpClick);
        GameObject uiRoot = GameObject.Find("UI Root");
        if (uiRoot == null)
        {
            return;
        }
        Debug.Log("START GAME XITO ");
    }

    /// <summary>
    /// Logs the screen once, then runs the pre-hand countdown label. Inside FixedUpdate, Unity's
    /// Time.deltaTime returns the fixed step, so the counter falls by real seconds.
    /// </summary>
    private void FixedUpdate()
    {
        // The flag makes the screen log fire on the first physics step only.
        if (!isSendEventAnalytic)
        {
            isSendEventAnalytic = true;
            SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogScreen("Screen_play_XiTo");
        }

        if (mCountTimeCurrentState > -1)
        {
            // A counter that drops below 0 is pinned to -1, so the else branch takes over on the
            // next step and hides the label.
            mCountTimeCurrentState -= Time.deltaTime;
            if (mCountTimeCurrentState < 0)
            {
                mCountTimeCurrentState = -1;
            }
            // Example from 12: for the first moment (12 down to 11) neither branch matches and the
            // label is untouched. From 11 down to 1 it shows the waiting text, enables the label,
            // sets isPlay and zeroes mCurrentBet. Below 1, or once a hand is playing, it shows the
            // start text.
            if (mGamePlaying || mCountTimeCurrentState < 1)
            {
                LblTime.text = "Bắt đầu ván chơi...";
            }
            else if (mCountTimeCurrentState >= 1 && mCountTimeCurrentState < 11)
            {
                LblTime.enabled = true;

                LblTime.text = "Ván bài sẽ bắt đầu trong giây lát...";
                isPlay = true;
                mCurrentBet = 0;
            }
        }
        else
        {
            // Reached only with the counter at -1 or below; it is normalised to -1 and the label
            // stays hidden.
            if (mCountTimeCurrentState < 0)
            {
                mCountTimeCurrentState = -1;
            }
            LblTime.enabled = false;
        }
    }

    public void initStartPosOfAvatar()
    {
    }

    public override void OnConnectSuccess()
    {
    }

    /// <summary>
    /// Creates five seat avatars under PanelAvatar. Each starts at sitting position i and gets
    /// ClickOnAvatar as its click callback; layoutAvatar later moves them to rotated positions.
    /// </summary>
    private void initLayouAvatar()
    {
        Debug.Log("------aspect=" + UICamera.mainCamera.aspect);

        int MaxUser = 5;
        Debug.Log("------aspect=" + MaxUser);

        GameObject anchor = GameObject.Find("PanelAvatar");
        Debug.Log("-------- anchor" + anchor);

        UnityEngine.Object prefab = Resources.Load("AvatarPoker", typeof(UnityEngine.Object));

        //for user
        for (int i = 0; i < MaxUser; i++)
        {
            GameObject AvatarObject = null;
            AvatarObject = NGUITools.AddChild(anchor.gameObject, (GameObject)prefab);
            // The name PREFIX_AVATAR + index is the only link between a seat number and its avatar
            // object; every GameObject.Find lookup in this class relies on it.
            AvatarObject.name = (PREFIX_AVATAR + i);
            Vector2 pos = getPosOnScreenBySittingPos(i);
            AvatarPokerScript avatarscripts = AvatarObject.GetComponent<AvatarPokerScript>();
            avatarscripts.SetCallBack(new AvatarPokerCallback(ClickOnAvatar));
            avatarscripts.MoveTo(pos);
        }
    }

    /// <summary>
    /// Builds the action panel, reads table data from StaticData, finds the local seat, creates the
    /// deck and effect panels, lays out the avatars and picks the opening top message. A seated
    /// player joining a hand in progress also asks the server for the table state.
    /// </summary>
    private void SetupLayoutPoker()
    {
        //panel chứa Action Button
        GameObject uiRoot = GameObject.Find("UI Root");
        GameObject panelGameActionObject = NGUITools.AddChild(uiRoot);
        panelGameActionObject.name = "PanelGameAction";

        UIPanel panelGameActionPanel = panelGameActionObject.AddComponent<UIPanel>();
        panelGameActionPanel.depth = DEPTH_ACTION_PANEL;
        mActionBtnGroup = panelGameActionObject.AddComponent<ActionButtonGroup>();

        mArrPokerPlayer = StaticData.listPlayer;

        mBlind = StaticData.tableBlind;
        // Example: a table blind of 0 becomes 1000, so the buy-in range in ClickOnAvatar starts at
        // 20000.
        if (mBlind <= 0)
            mBlind = 1000;
        mMaxTo = StaticData.maxTo;

        // Without a player list and outside test mode, nothing past here is created, including
        // mDeck and mEffect.
        if (mArrPokerPlayer == null && !mTestGame)
            return;

        srv6hPos = -1;
        if (mArrPokerPlayer != null)
        {
            // Matching the context username against the list gives the local seat. If there is no
            // match, srv6hPos stays -1.
            foreach (BasePlayer bp in mArrPokerPlayer)
            {
                if (bp.username == RallatorContext.GetInstance().username)
                {
                    srv6hPos = bp.serverPos;
                }
            }
        }
        // A user who is not seated sees every seat as sittable. A seated user starts with all
        // seats hidden, and layoutAvatar and ShowInfoOnAvatar then reveal the occupied ones.
        if (srv6hPos == -1)
        {
            SetAllAvatarOnSit();
        }
        else
        {
            HideAllAvatar();
        }

        mGamePlaying = false;
        // The button groups are built before the deck so the action panel is ready for the first
        // event.
        CreateActionGroup();
        GameObject deckObject = GameObject.Find("UI Root");
        GameObject panelDeckObject = NGUITools.AddChild(deckObject);
        panelDeckObject.name = "PanelDeck";

        panelDeckObject.AddComponent<UIPanel>();
        mDeck = panelDeckObject.AddComponent<XitoDeck>();
        // The deck and the effect panel both get GetAvatarPokerScreenPosition, so cards, chips and
        // effects land at the same rotated avatar spots.
        mDeck.GetAvatarPokerScreenPos = new XitoDeck.GetAvatarPokerScreenPositionDelegate(GetAvatarPokerScreenPosition);
        panelDeckObject.GetComponent<UIPanel>().depth = 1;
        mDeck.MatchInitCommonPot();
        mDeck.xitoPot = xitoPot;
        mDeck.SetupBlindPot(uiRoot);

        GameObject effectPokerPanelObject = NGUITools.AddChild(uiRoot);
        effectPokerPanelObject.name = "PanelEffect";

        UIPanel effectPokerPanelPanel = effectPokerPanelObject.AddComponent<UIPanel>();

        effectPokerPanelPanel.depth = DEPTH_EFFECT;
        mEffect = effectPokerPanelObject.AddComponent<EffectPokerPanel>();
        mEffect.getAvatarPokerScreenPos = new EffectPokerPanel.GetAvatarPokerScreenPositionDelegate(GetAvatarPokerScreenPosition);

        // Rotation needs srv6hPos, which was found above; ShowInfoOnAvatar then fills in the
        // occupied seats.
        layoutAvatar(srv6hPos);

        if (mArrPokerPlayer != null)
        {
            foreach (PokerPlayer bp in mArrPokerPlayer)
            {
                // Any listed player marked as playing means a hand is in progress.
                if (bp.isPlaying)
                {
                    mGamePlaying = true;
                }

                ShowInfoOnAvatar(bp);
            }
        }
        UpdateTableInfo();
        Debug.Log("------- Call update table info");

        // Seated and idle with others present: waiting message and a 12-second countdown. Seated
        // alone: wait for opponents. Seated during a hand: table-busy message and a state request.
        // Not seated: prompt to pick a seat.
        if (srv6hPos != -1 && !mGamePlaying)
        {
            if (mArrPokerPlayer.Count > 1)
            {
                AddTopMessage(poker_wait_next_game);
                mCountTimeCurrentState = 12;
            }
            else if (mArrPokerPlayer.Count == 1)
            {
                AddTopMessage(poker_wait_player_to_play_next_game);
            }
        }
        else if (srv6hPos != -1 && mGamePlaying)
        {
            AddTopMessage(poker_wait_next_game_2);
            // xitoUpdateState is skipped if EVENT_XITO_UPDATE_STATE has already been handled.
            if (!isUpdateState)
            {
                RallatorContext.GetInstance().session.xitoUpdateState();
            }
        }
        else if (srv6hPos == -1)
        {
            AddTopMessage(poker_wait_and_sit);
        }
    }

    private void TestGame()
    {
        GameObject uiRoot = GameObject.Find("UI Root");
        GameObject panelDeckObject = NGUITools.AddChild(uiRoot);
        panelDeckObject.name = "PanelDeck";

        panelDeckObject.AddComponent<UIPanel>();
        mDeck = panelDeckObject.AddComponent<XitoDeck>();
        mDeck.GetAvatarPokerScreenPos = new XitoDeck.GetAvatarPokerScreenPositionDelegate(GetAvatarPokerScreenPosition);
        panelDeckObject.GetComponent<UIPanel>().depth = 1;
        mDeck.SetupBlindPot(uiRoot);
        mDeck.PlayerInitCards(1, 0, false, 9);
        mDeck.PlayerInitCards(1, 0, false, 19);
        mDeck.PlayerInitCards(1, 0, false, 29);
        for (int i = 0; i < StaticData.maxPlayer; i++)
        {
            mDeck.PlayerInitPot(srv6hPos, i);
        }
        List<int> cards = new List<int>();
        cards.Add(50);
        cards.Add(51);
        cards.Add(49);
        cards.Add(2);
        cards.Add(1);
        List<int> result = PokerData.findMaxType(cards);
        foreach (int id in result)
        {
            Debug.Log("value = " + id);
        }
    }

    private void UpdateTableInfo()
    {
        // The blind is formatted with RallatorUtil.FormatCurrencyAndRoundUp using the 1000000
        // argument, after the game title and table name.
        String line2 = String.Format("{0} - Bàn:{1} - Cược: {2}", RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode), StaticData.tableName, RallatorUtil.FormatCurrencyAndRoundUp(mBlind, 1000000L));
        SetTableInfo(line2);
    }

    /// <summary>
    /// Registers action group 0 (fold, call, raise for the local turn) and group 2 (waiting
    /// pre-selections), with ButtonActionClick as the callback for both. The ActionItem ids here
    /// are the ids that ButtonActionClick switches on.
    /// </summary>
    public void CreateActionGroup()
    {
        ButtonBaseCallback btnCallback = new ButtonBaseCallback(ButtonActionClick);

        List<ActionItem> mListTestAction = new List<ActionItem>();

        mListTestAction.Add(new ActionItem(ACTION_FOLD, TXT_ACTION_FOLD));
        mListTestAction.Add(new ActionItem(ACTION_CHECK_OR_CALL, TXT_ACTION_CALL));
        mListTestAction.Add(new ActionItem(ACTION_RAISE_OR_BET, TXT_ACTION_RAISE));

        mActionBtnGroup.AddActionGroup(0, mListTestAction, btnCallback);

        List<ActionItem> mListTestAction2 = new List<ActionItem>();
        mListTestAction2.Add(new ActionItem(ACTION_AUTO_FOLD, TXT_ACTION_AUTO_FOLD));
        mListTestAction2.Add(new ActionItem(ACTION_BET_OR_FOLD, TXT_ACTION_CALL_FLOD));
        mListTestAction2.Add(new ActionItem(ACTION_CALL, TXT_ACTION_CALL));
        mListTestAction2.Add(new ActionItem(ACTION_BETALL, TXT_ACTION_BETALL));
        // Group 2 is registered with an extra true flag that group 0 does not get.
        mActionBtnGroup.AddActionGroup(2, mListTestAction2, btnCallback, true);
    }

    public void ButtonHelpClick(GameObject go)
    {
        GameObject topLeftAnchor = GameObject.Find("PanelPopup/AnchorLeft");
        if (topLeftAnchor == null)
        {
            return;
        }
        UnityEngine.Object help = Resources.Load("PanelHelpMb", typeof(UnityEngine.Object));
        NGUITools.AddChild(topLeftAnchor, (GameObject)help);
    }

    private void CheckShowBlindPot()
    {
        mDeck.HideAllBindPot();
        if (mGamePlaying == false)
            return;
        foreach (BasePlayer bp in mArrPokerPlayer)
        {
            if (bp.isPlaying)
            {
                mDeck.ShowBlindPot(bp.clientPos);
            }
        }
    }

    private void LiengToSelected(long koin)
    {
        RallatorContext.GetInstance().session.LiengTo(koin);
    }

    /// <summary>
    /// Routes a button press by its buttonId. Turn buttons send session calls directly. Waiting
    /// buttons only record or clear a pre-selection, which CheckActionBeforeTurn later carries out.
    /// </summary>
    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        ButtonBaseScript btnBaseScript = goBtn.GetComponent<ButtonBaseScript>();
        ActionButtonGroup actionButtonGroup = UnityEngine.Object.FindObjectOfType<ActionButtonGroup>();

        int btnId = btnBaseScript.buttonId;
        switch (btnId)
        {
            case ACTION_TEST_CHIA_BAI:
            case 1111:
                TestGame();
                break;

            case ACTION_TEST:
                int rdSit11 = UnityEngine.Random.Range(0, 8);
                layoutAvatar(rdSit11);
                break;

            case ACTION_CHECK_OR_CALL:
                // iMyAction 0 comes from a POKER_TURN that allows a check. Any other value makes
                // the same button send a call and refresh the waiting group.
                if (iMyAction == 0)
                {
                    RallatorContext.GetInstance().session.PokerCheck();
                }
                else
                {
                    RallatorContext.GetInstance().session.PokerCall();
                    actionButtonGroup.SendMessage("RefreshGrpBtnWaitingTurn", true);
                }
                HidePanelRaise();
                break;

            case ACTION_RAISE_OR_BET:
                // Opens the amount picker with the current minTo/maxTo and the table blind; the
                // picked amount is sent as a bet through NewBlindSet.
                ShowPanelSetBlindMinMax(TXT_ACTION_RAISE, minTo, maxTo, StaticData.tableBlind, NewBlindSet);
                break;

            case ACTION_FOLD:
                this.isPlay = false;
                RallatorContext.GetInstance().session.PokerFold();
                HidePanelRaise();
                break;

            case ACTION_AUTO_FOLD:
                // The four waiting cases behave the same way: pressing a button selects it and
                // passes its id to the group, and pressing the selected button again clears it and
                // passes 100.
                actionButtonGroup.RefreshGrpBtnWaitingTurn(true, ResetActionWaiting(btnBaseScript.buttonId) == true ? btnBaseScript.buttonId : 100);
                break;

            case ACTION_CALL:
                actionButtonGroup.RefreshGrpBtnWaitingTurn(true, ResetActionWaiting(btnBaseScript.buttonId) == true ? btnBaseScript.buttonId : 100);
                break;

            case ACTION_BET_OR_FOLD:
                actionButtonGroup.RefreshGrpBtnWaitingTurn(true, ResetActionWaiting(btnBaseScript.buttonId) == true ? btnBaseScript.buttonId : 100);
                break;

            case ACTION_BETALL:
                actionButtonGroup.RefreshGrpBtnWaitingTurn(true, ResetActionWaiting(btnBaseScript.buttonId) == true ? btnBaseScript.buttonId : 100);
                break;
        }
    }

    /// <summary>
    /// Toggles the waiting pre-selection. Example: with IdBtnChose at 100, pressing 6 stores 6 and
    /// returns true; pressing 6 again resets to 100 and returns false. Pressing 7 while 6 is stored
    /// switches to 7.
    /// </summary>
    public bool ResetActionWaiting(int idValue)
    {
        if (idValue == IdBtnChose)
        {
            Debug.LogError("huy");
            IsChose = false;
            IdBtnChose = 100;
            return false;
        }
        else
        {
            IsChose = true;
            IdBtnChose = idValue;
            return true;
        }
    }

    private void NewBlindSet(long koin)
    {
        RallatorContext.GetInstance().session.PokerBet(koin);
    }

    /// <summary>
    /// Handles a forced end of game. For each result it updates the shown balance, reveals
    /// five-card hands with their hand name, and flies the won or lost amount from the common pot.
    /// It then hides the pot, re-enables isPlay, hides the action groups and, if a leave was
    /// requested, leaves the table.
    /// </summary>
    public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult)
    {
        // Starts the 14-second pre-hand countdown at once; the result animation begins after a
        // 2-second wait.
        mCountTimeCurrentState = 14;
        yield return new WaitForSeconds(2);
        SoundMng.GetInstance().PlaySoundWin();
        int count = 1;
        foreach (GambPlayerResult gpr in arrResult)
        {
            string username = gpr.username;
            long balance = gpr.balance;
            long money = gpr.money;
            List<int> lstCardId = gpr.lstCardId;
            int point = MaubinhChiChecker.checkChi(lstCardId).mBinhState;
            int clientPos = gpr.tlThoi;
            long pos = gpr.position;
            BasePlayer bp = GetPlayer(clientPos);
            List<GameObject> listCardGo = (List<GameObject>)mDeck.htbListCard[clientPos];
            // The local player's balance is shown on goMyAVatar; anyone else's goes on the seat
            // avatar found by tlThoi.
            if (IsMe(username))
            {
                AvatarScript avatarObj = goMyAVatar.GetComponent<AvatarScript>();
                if (avatarObj)
                {
                    avatarObj.SetKoin(balance);
                }
            }
            else
            {
                AvatarPokerScript avatarObj = getAvatarScript(clientPos);
                if (avatarObj)
                {
                    avatarObj.SetKoin(balance);
                }
            }

            // A five-card list is shown face up on that seat, and its hand name goes to the
            // xitoType banner for the local player or to the seat status for others.
            if (lstCardId.Count == 5)
            {
                mDeck.cardForSvpos(srv6hPos, clientPos, lstCardId);
            }
            PokerPlayer player = GetPlayer(clientPos);
            int sort = GetTblPs(srv6hPos, clientPos);
            Debug.Log("-------- srv6hPos " + srv6hPos + " ----- clientPos " + sort);
            // A zero amount skips both the coin text and the chip flight.
            if (money != 0)
            {
                mEffect.AddKoinEffectToPos(srv6hPos, clientPos, money);
                StartCoroutine(mDeck.PlayerFlyChipFromCommonPot(srv6hPos, clientPos, 0.5f, money));
            }
            string name = string.Empty;
            if (lstCardId.Count == 5)
            {
                int point2 = MaubinhChiChecker.checkChi(lstCardId).mBinhState;
                name = MaubinhChiChecker.getBinhName(point2);
                if (IsMe(bp.username))
                {
                    xitoType.SetActive(true);
                    PokerPotBlind2 pokerPop = xitoType.GetComponent<PokerPotBlind2>();
                    pokerPop.setString(name);
                }
                else
                {
                    AvatarPokerScript avatarObj = getAvatarScript(bp.serverPos);
                    avatarObj.SetStatus(name);
                }
            }
        }
        // The pot object is hidden and isPlay restored before the table returns to waiting for the
        // next hand.
        mDeck.xitoPot.SetActive(false);
        this.isPlay = true;
        UnityEngine.Object.FindObjectOfType<ActionButtonGroup>().RefreshGrpBtnWaitingTurn(false);
        mActionBtnGroup.SetActiveGroup(-1, true);
        AddTopMessage(poker_wait_next_game);
        // A leave requested during the hand is carried out once the results have been shown.
        if (mRegToLeaveTable == true)
        {
            ProcessRequestLeaveTable();
        }
    }

    /// <summary>
    /// Counts seats clockwise from srv6hPos around five seats. Example: srv6hPos 3, srvPos 1 gives
    /// -2, then +5 = 3.
    /// </summary>
    private int GetTblPs(int srv6hPos, int srvPos)
    {
        int result = 0;
        result = srvPos - srv6hPos;
        if (result < 0)
        {
            result += 5;
        }
        return result;
    }

    private IEnumerator FlipCard(List<int> lstCardId, int point)
    {
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Maps a point value to a status label: -1 gives the fold label, 1000, 2000 and 3000 give
    /// fixed titles, and any other value is printed with a points suffix.
    /// </summary>
    private string GetLiengPointTitle(int point)
    {
        string title = string.Empty;
        switch (point)
        {
            case -1:
                title = TXT_ACTION_FOLD;
                break;
            case 1000:
                title = "Ảnh";
                break;
            case 2000:
                title = "Liêng";
                break;
            case 3000:
                title = "Sáp";
                break;
            default:
                title = point + " điểm";
                break;
        }
        return title;
    }

    /// <summary>
    /// Screen point for a server seat, relative to the local seat; passed as a delegate to the deck
    /// and the effect panel.
    /// </summary>
    public Vector2 GetAvatarPokerScreenPosition(int srv6hPos, int srvPos)
    {
        int clientPos = 0;
        clientPos = srvPos - srv6hPos;
        if (clientPos < 0)
        {
            // Wraps negative offsets by the table size. Example: maxPlayer 5, srv6hPos 3, srvPos 1
            // gives 3, the top-right spot. Any other maxPlayer leaves the offset negative, and
            // getPosOnScreenBySittingPos returns (0,0) for it.
            if (StaticData.maxPlayer == 9)
                clientPos += 9;
            if (StaticData.maxPlayer == 5)
                clientPos += 5;
        }
        Debug.LogError("Client position if client position < 5 thì cũng ok mà  " + clientPos);
        return getPosOnScreenBySittingPos(clientPos);
    }

    /// <summary>
    /// Opens chat input only if the local user is in the player list.
    /// </summary>
    public void ButtonChatClick()
    {
        foreach (PokerPlayer bp in mArrPokerPlayer)
        {
            if (IsMe(bp.username))
            {
                ShowChatInput();
                break;
            }
        }
    }

    public void LoadInviteList()
    {
        RallatorContext.GetInstance().session.RequestListInvite();
    }

    /// <summary>
    /// Requests the invite list at most once every 10 seconds. Example: a request at t=100 makes a
    /// click at 105 show a toast only, while a click at 111 goes through and resets the timer.
    /// </summary>
    public void ButtonInviteClick()
    {
        float refreshPeriodUnit = 10; //10s
        // mLastInviteTime 0 means no request yet, so the first click always passes the throttle.
        if ((mLastInviteTime != 0) && (Time.time - mLastInviteTime < refreshPeriodUnit))
        {
            //show thông báo ...
            if (RallatorContext.GetInstance().mCurrentScence != null)
            {
                RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi 10s để thực hiện tiếp thao tác này");
            }
            return;
        }
        mLastInviteTime = Time.time;
        RallatorContext.GetInstance().session.RequestListInvite();
    }

    /// <summary>
    /// A click on an empty seat (isSitDown) opens the buy-in slider, or the invite list when the
    /// seat number is -1. A click on an occupied seat opens that player's info panel.
    /// </summary>
    protected void ClickOnAvatar(bool isSitDown, int srvPos)
    {
        Debug.Log("--------pos =" + isSitDown + "|" + srvPos);
        if (isSitDown)
        {
            // Seat -1 here means an invite action, not a seat to sit in.
            if (srvPos == -1)
            {
                ButtonInviteClick();
                return;
            }
            lastPosition = srvPos;
            // Example with blind 1000 and balance 300000: range starts at 400000 and is capped to
            // 300000, so the slider runs from 20000 to 300000.
            long range = mBlind * 400;
            if (range > RallatorContext.GetInstance().balance)
            {
                range = RallatorContext.GetInstance().balance;
            }
            ShowPanelBuyin("Số koin hiện tại: " + RallatorUtil.FormatCurrencyAndRoundUp(RallatorContext.GetInstance().balance), mBlind * 20, range, BuyIn);
        }
        else
        {
            BasePlayer bp = GetPlayer(srvPos);
            if (bp != null)
            {
                GameObject uiRoot = GameObject.Find("UI Root");
                if (uiRoot == null)
                    return;

                // True when the local user is in the player list. An unseated viewer gets the info
                // panel without the make-friend button.
                bool isPlaying = false;
                for (int i = 0; i < mArrPokerPlayer.Count; i++)
                {
                    if (IsMe(((BasePlayer)mArrPokerPlayer[i]).username))
                    {
                        isPlaying = true;
                    }
                }
                //PanelPlayerInfo
                UnityEngine.Object prefab2 = Resources.Load("PanelPlayerInfo", typeof(UnityEngine.Object));
                GameObject playerInfoObject = NGUITools.AddChild(uiRoot, (GameObject)prefab2);
                GameObject avtObj = GameObject.Find(PREFIX_AVATAR + srvPos);
                if (avtObj != null)
                {
                    AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
                    Texture2D t = avt.textureAvt;
                    PanelPlayerInfo script = playerInfoObject.GetComponent<PanelPlayerInfo>();
                    script.SetPlayerInfo(bp, false, t);
                    if (!isPlaying)
                    {
                        script.HideBtnMakeFriend();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Buys in at the seat saved by the last sit-down click; the trailing 1 is passed through
    /// unchanged.
    /// </summary>
    private void BuyIn(long koin)
    {
        RallatorContext.GetInstance().session.PokerBuyIn(koin, lastPosition, 1);
    }

    protected void ShowPanelBuyin(String strTitle, long min, long max, PanelBuyIn.KoinSelectDelegate callback)
    {
        GameObject uiRoot = GameObject.Find("UI Root");
        if (uiRoot == null)
            return;

        UnityEngine.Object prefab2 = Resources.Load("PanelBuyIn", typeof(UnityEngine.Object));
        GameObject panelBuyInObject = NGUITools.AddChild(uiRoot, (GameObject)prefab2);
        PanelBuyIn slider = panelBuyInObject.GetComponent<PanelBuyIn>();
        slider.SetSliderMinMax(strTitle, min, max, callback);
    }

    /// <summary>
    /// Clears the raise-ok flag and, while group 0 is active, puts back the bet or raise label
    /// chosen by actionRaiseIsBet, then destroys any open raise panel.
    /// </summary>
    protected void HidePanelRaise()
    {
        actionRaiseOrBetIsOk = false;
        if (mActionBtnGroup.mCurrentGroup == 0)
        {
            if (actionRaiseIsBet == true)
            {
                mActionBtnGroup.ChangeActionLabel(0, ACTION_RAISE_OR_BET, TXT_ACTION_BET, string.Empty);
            }
            else
            {
                mActionBtnGroup.ChangeActionLabel(0, ACTION_RAISE_OR_BET, TXT_ACTION_RAISE, string.Empty);
            }
        }
        if (panelRaise != null)
        {
            UnityEngine.Object.Destroy(panelRaise);
        }
    }

    /// <summary>
    /// Sends the slider value from the open raise panel as a bet or a raise, depending on
    /// actionRaiseIsBet. With no panel open it does nothing.
    /// </summary>
    protected void BetOrRaise()
    {
        if (panelRaise != null)
        {
            PanelRaise slider = panelRaise.GetComponent<PanelRaise>();
            PokerPlayer player = GetPlayer(RallatorContext.GetInstance().username);
            long raiseValue = slider.GetSliderValue();
            if (actionRaiseIsBet == true)
            {
                RallatorContext.GetInstance().session.PokerBet(raiseValue);
            }
            else
            {
                RallatorContext.GetInstance().session.PokerRaise(raiseValue);
            }
        }
    }

    /// <summary>
    /// The panel is parented under PanelRight and kept in panelRaise, so BetOrRaise can read it and
    /// HidePanelRaise can destroy it.
    /// </summary>
    protected void ShowPanelRaise(long min, long max, PanelRaise.HidePanelCallBack hidePanelCallBack)
    {
        GameObject uiRoot = GameObject.Find("UI Root/PanelAvatar/PanelRight");
        if (uiRoot == null)
            return;
        UnityEngine.Object prefab2 = Resources.Load("PanelRaise", typeof(UnityEngine.Object));
        panelRaise = NGUITools.AddChild(uiRoot, (GameObject)prefab2);
        PanelRaise slider = panelRaise.GetComponent<PanelRaise>();
        slider.SetSliderMinMax(min, max, hidePanelCallBack);
    }

    /// <summary>
    /// Linear search; returns null when the list is missing or no username matches.
    /// </summary>
    public PokerPlayer GetPlayer(string username)
    {
        if (mArrPokerPlayer == null)
        {
            return null;
        }
        foreach (PokerPlayer pp in mArrPokerPlayer)
        {
            if (username == pp.username)
            {
                return pp;
            }
        }
        return null;
    }

    public PokerPlayer GetPlayer(int srvPos)
    {
        if (mArrPokerPlayer == null)
        {
            return null;
        }
        foreach (PokerPlayer p in mArrPokerPlayer)
        {
            if (srvPos == p.serverPos)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike GetPlayer, this reads mArrPokerPlayer without a null check, so the list must exist.
    /// It returns null when no one sits at srvPos.
    /// </summary>
    public string GetPlayerUsername(int srvPos)
    {
        foreach (PokerPlayer p in mArrPokerPlayer)
        {
            if (p.serverPos == srvPos)
            {
                return p.username;
            }
        }
        return null;
    }

    /// <summary>
    /// Loops over nine names but only five avatars are created; Find returns null for the rest and
    /// the null check skips them.
    /// </summary>
    protected void HideAllAvatar()
    {
        Debug.Log("--------hide all avatar");
        for (int i = 0; i < 9; i++)
        {
            GameObject avtObj = GameObject.Find(PREFIX_AVATAR + i);
            if (avtObj != null)
            {
                AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
                avt.setStatus(AvatarPokerScript.STATUS_HIDDEN);
            }
        }
    }

    /// <summary>
    /// Marks every existing seat avatar as sittable, so an unseated user can pick any seat.
    /// </summary>
    protected void SetAllAvatarOnSit()
    {
        Debug.Log("--------hide all avatar");
        for (int i = 0; i < 9; i++)
        {
            GameObject avtObj = GameObject.Find(PREFIX_AVATAR + i);
            if (avtObj != null)
            {
                AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
                avt.setStatus(AvatarPokerScript.STATUS_SITTING);
            }
        }
    }

    protected void SetAvatarRunTime(float time)
    {
        for (int i = 0; i < 9; i++)
        {
            GameObject avtObj = GameObject.Find(PREFIX_AVATAR + i);
            if (avtObj != null)
            {
                AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
                avt.SetTotalTimeRun(time);
            }
        }
    }

    /// <summary>
    /// Stops the ring on every seat avatar and on the separate local avatar goMyAVatar.
    /// </summary>
    protected void StopAllAvatarRunTime()
    {
        for (int i = 0; i < 9; i++)
        {
            GameObject avtObj = GameObject.Find(PREFIX_AVATAR + i);
            if (avtObj != null)
            {
                AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
                avt.StopTimeCircle();
            }
        }
        AvatarScript avatarScript = goMyAVatar.GetComponent<AvatarScript>();
        avatarScript.StopTimeCircle();
    }

    /// <summary>
    /// Starts a 15-second ring on the seat avatar and, if the seat is the local player's, also on
    /// goMyAVatar.
    /// </summary>
    protected void StartAvatarRunTime(int srvPos)
    {
        GameObject avtObj = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (avtObj != null)
        {
            AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
            // Runs only if the avatar's srvPos still matches the seat it is named after.
            if (avt.srvPos == srvPos)
            {
                avt.SetTotalTimeRun(15);
                avt.RunTimeCicle();
            }
        }
        string username = GetPlayerUsername(srvPos);
        if (IsMe(username))
        {
            AvatarScript avatarScript = goMyAVatar.GetComponent<AvatarScript>();
            avatarScript.SetTotalTimeRun(15);
            avatarScript.RunTimeCicle();
        }
    }

    /// <summary>
    /// Returns the script only when the named avatar's srvPos matches; callers treat null as "no
    /// avatar for this seat".
    /// </summary>
    protected AvatarPokerScript getAvatarScript(int srvPos)
    {
        Debug.Log("------ avatar pos " + PREFIX_AVATAR + srvPos);
        GameObject avtObj = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (avtObj != null)
        {
            AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();

            if (avt.srvPos == srvPos)
            {
                return avt;
            }
        }
        Debug.Log("--------- srvPos null " + srvPos);

        return null;
    }

    protected void StopAvatarRunTime(int srvPos)
    {
        GameObject avtObj = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (avtObj != null)
        {
            AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
            if (avt.srvPos == srvPos)
            {
                avt.StopTimeCircle();
            }
        }
        string username = GetPlayerUsername(srvPos);
        if (IsMe(username))
        {
            AvatarScript avatarScript = goMyAVatar.GetComponent<AvatarScript>();
            avatarScript.StopTimeCircle();
        }
    }

    /// <summary>
    /// While the local player is in a hand, leaving needs a confirmation; otherwise it leaves at
    /// once and loads the table list scene.
    /// </summary>
    protected override void ProcessRequestLeaveTable()
    {
        if (mMePlaying == true)
        {
            ShowConfirmBox(BOX_CONFIRM_QUIT, new ConfirmBoxCallback(ConfirmBoxClose), "Bạn sẽ bị phạt nếu rời bàn lúc ván chơi chưa kết thúc?");
        }
        else
        {
            RallatorContext.GetInstance().session.LeaveTable();
            ShowLoadingBox();
            Application.LoadLevel("ScenePokerTables");
        }
    }

    /// <summary>
    /// Leaves only when the answer is yes on the quit box.
    /// </summary>
    public void ConfirmBoxClose(int boxId, bool yesClick)
    {
        if (boxId == BOX_CONFIRM_QUIT && yesClick)
        {
            RallatorContext.GetInstance().session.LeaveTable();
            ShowLoadingBox();
            Application.LoadLevel("ScenePokerTables");
        }
    }

    /// <summary>
    /// For the local player, details go on goMyAVatar and the seat avatar is set to
    /// STATUS_DEPTH_HIDDEN and remembered in avt6h. For others, the seat avatar shows the player's
    /// details.
    /// </summary>
    protected void ShowInfoOnAvatar(PokerPlayer bp)
    {
        Debug.Log("-----------join table = " + bp.serverPos);
        GameObject avtObj = GameObject.Find(PREFIX_AVATAR + bp.serverPos);
        // This branch calls avtObj without a null check, so the local seat avatar must exist (seat
        // 0 to 4).
        if (IsMe(bp.username))
        {
            avt6h = avtObj;
            goMyAVatar.SetActive(true);
            AvatarPokerScript avatarObj = avtObj.GetComponent<AvatarPokerScript>();
            avatarObj.setStatus(AvatarPokerScript.STATUS_DEPTH_HIDDEN);
            AvatarScript script = goMyAVatar.GetComponent<AvatarScript>();
            script.SetAvatarInfo(bp.serverPos, bp.screenName, bp.username, bp.avatarName, bp.pokerMoney, bp.vipLevel);
            script.CheckShowHostIcon("-");
        }
        else
        {
            if (avtObj != null)
            {
                AvatarPokerScript avatarObj = avtObj.GetComponent<AvatarPokerScript>();
                avatarObj.setStatus(AvatarPokerScript.STATUS_NORMAL);
                avatarObj.SetAvatarInfo(bp.serverPos, bp.screenName, bp.username, bp.avatarName, bp.pokerMoney, bp.vipLevel);
            }
        }
    }

    /// <summary>
    /// Host menu handler: 4 opens a player-count picker, 3 opens the password panel and 5 toggles
    /// quick play; other ids are ignored.
    /// </summary>
    protected virtual void ButtonActionHostClick(int btnId)
    {
        Debug.Log("----------- Button Action Host Gamb4 Click: " + btnId);
        switch (btnId)
        {
            case 4:
                {
                    GameObject uiRoot = GameObject.Find("UI Root");
                    if (uiRoot == null)
                    {
                        return;
                    }
                    List<ActionItem> options = new List<ActionItem>();
                    // Builds options for 2, 3 and 4 players with the count as the tag;
                    // SelectionSetPlayerClick casts it back to int.
                    for (int i = 2; i <= 4; i++)
                    {
                        options.Add(new ActionItem(-1, i + " người chơi", i));
                    }

                    UnityEngine.Object prefab = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
                    GameObject panelSelectionObject = NGUITools.AddChild(uiRoot, (GameObject)prefab);
                    PanelSelection selection = panelSelectionObject.GetComponent<PanelSelection>();
                    selection.mSelectionItemClick = SelectionSetPlayerClick;
                    selection.SetListActionItem("Số người chơi", options);
                    break;
                }
            case 3:
                {
                    GameObject uiRoot = GameObject.Find("UI Root");
                    if (uiRoot == null)
                    {
                        return;
                    }

                    UnityEngine.Object prefab = Resources.Load("PanelPassword", typeof(UnityEngine.Object));
                    GameObject panelPasswordObject = NGUITools.AddChild(uiRoot, (GameObject)prefab);
                    PanelPassword password = panelPasswordObject.GetComponent<PanelPassword>();
                    password.mPasswordInputDone = TablePasswordSet;
                    password.SetTitle("Đặt mật khẩu");
                    break;
                }
            // The flag flips locally and the new value is sent to the server.
            case 5:
                mQuickPlay = !mQuickPlay;
                RallatorContext.GetInstance().session.SetQuickPlayMode(mQuickPlay);
                break;
        }
    }

    protected void ShowHostActionMenu()
    {
        GameObject rightAnchor = GameObject.Find("PanelPopup/AnchorRight");
        if (rightAnchor == null)
        {
            return;
        }
        UnityEngine.Object prefab3 = Resources.Load("PanelHostMenu", typeof(UnityEngine.Object));
        GameObject hostMenuObject = NGUITools.AddChild(rightAnchor, (GameObject)prefab3);
        PanelHostMenu menu = hostMenuObject.GetComponent<PanelHostMenu>();
        menu.callback = ButtonActionHostClick;
    }

    /// <summary>
    /// A seated local user sees the freed seat hidden; an unseated one sees it as sittable. The
    /// deck's dealer marker for that seat is removed in both cases.
    /// </summary>
    protected void PlayerLeaveTable(int srvPos)
    {
        Debug.Log("PlayerLeaveTable = " + srvPos);
        GameObject avtObj = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (avtObj != null)
        {
            AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
            bool isPlaying = false;
            foreach (PokerPlayer pp in mArrPokerPlayer)
            {
                if (IsMe(pp.username))
                {
                    isPlaying = true;
                }
            }
            if (isPlaying)
            {
                avt.setStatus(AvatarPokerScript.STATUS_HIDDEN);
            }
            else
            {
                avt.setStatus(AvatarPokerScript.STATUS_SITTING);
            }
        }
        mDeck.RemoveDealerWhenPlayerLeave(srvPos);
    }

    protected void CheckShowInvite()
    {
        int[] arrSitDownPos = { 1, 2, 3, 4, 5, 6, 7, 8 };
    }

    /// <summary>
    /// Carries out the waiting pre-selection when the turn reaches the local player, then clears
    /// it. A pre-selection therefore fires at most once.
    /// </summary>
    public void CheckActionBeforeTurn()
    {
        switch (IdBtnChose)
        {
            case ACTION_AUTO_FOLD:
                this.isPlay = false;
                RallatorContext.GetInstance().session.PokerFold();
                UnityEngine.Object.FindObjectOfType<ActionButtonGroup>().RefreshGrpBtnWaitingTurn(false);
                HidePanelRaise();
                break;

            case ACTION_BET_OR_FOLD:
                // Example: mCoinPlayer 5000 against mCurrentBet 8000 folds; 8000 against 8000
                // calls.
                if (mCoinPlayer >= mCurrentBet)
                {
                    RallatorContext.GetInstance().session.PokerCall();
                    HidePanelRaise();
                }
                else
                {
                    RallatorContext.GetInstance().session.PokerFold();
                    HidePanelRaise();
                }
                break;

            case ACTION_CALL:
                RallatorContext.GetInstance().session.PokerCall();
                HidePanelRaise();
                break;

            case ACTION_BETALL:
                RallatorContext.GetInstance().session.PokerBet(maxTo);
                HidePanelRaise();
                break;
        }
        // Cleared even when no case matched, leaving IdBtnChose at 100.
        IsChose = false;
        IdBtnChose = 100;
    }

    /// <summary>
    /// Pads the labels of the group's children at indexes ACTION_AUTO_FOLD and ACTION_BET_OR_FOLD
    /// with spaces, so the amount text sits beside the word. An empty value restores the plain
    /// labels.
    /// </summary>
    public void ChangeLabelBtnAction(String value)
    {
        ActionButtonGroup grp = UnityEngine.Object.FindObjectOfType<ActionButtonGroup>();
        GameObject obj = grp.GetGameObject();
        // An empty string is the reset used after the local player bets.
        if (value == string.Empty)
        {
            obj.transform.GetChild(ACTION_AUTO_FOLD).GetComponent<ButtonBaseScript>().SetLabel("Theo / Úp");
            obj.transform.GetChild(ACTION_BET_OR_FOLD).GetComponent<ButtonBaseScript>().SetLabel("Theo");
        }
        else
        {
            if (value.Length <= 4)
            {
                obj.transform.GetChild(ACTION_AUTO_FOLD).GetComponent<ButtonBaseScript>().SetLabel("Theo             / Úp");
            }
            else if (value.Length > 4)
            {
                obj.transform.GetChild(ACTION_AUTO_FOLD).GetComponent<ButtonBaseScript>().SetLabel("Theo                 / Úp");
            }
            else if (value.Length >= 7)
            {
                obj.transform.GetChild(ACTION_AUTO_FOLD).GetComponent<ButtonBaseScript>().SetLabel("Theo                     / Úp ");
            }
            obj.transform.GetChild(ACTION_AUTO_FOLD).GetComponent<ButtonBaseScript>().SetTextValue("              " + value + "           ");

            if (value.Length <= 5)
            {
                obj.transform.GetChild(ACTION_BET_OR_FOLD).GetComponent<ButtonBaseScript>().SetLabel("Theo             ");
                obj.transform.GetChild(ACTION_BET_OR_FOLD).GetComponent<ButtonBaseScript>().SetTextValue("           " + value);
            }
            else if (value.Length == 6)
            {
                obj.transform.GetChild(ACTION_BET_OR_FOLD).GetComponent<ButtonBaseScript>().SetLabel("Theo              ");
                obj.transform.GetChild(ACTION_BET_OR_FOLD).GetComponent<ButtonBaseScript>().SetTextValue("            " + value);
            }
            else if (value.Length == 7)
            {
                obj.transform.GetChild(ACTION_BET_OR_FOLD).GetComponent<ButtonBaseScript>().SetLabel("Theo\t             ");
                obj.transform.GetChild(ACTION_BET_OR_FOLD).GetComponent<ButtonBaseScript>().SetTextValue("              " + value);
            }
            else
            {
                obj.transform.GetChild(ACTION_BET_OR_FOLD).GetComponent<ButtonBaseScript>().SetLabel("Theo                        ");
                obj.transform.GetChild(ACTION_BET_OR_FOLD).GetComponent<ButtonBaseScript>().SetTextValue("             " + value);
            }
        }
    }

    /// <summary>
    /// Ignores the passed label and picks a padded call label and amount by the length of valueBet.
    /// Example: a 6-character amount gets 12 leading spaces.
    /// </summary>
    public void ChangeLabelAction(ActionButtonGroup action, int groupId, int actionId, string value, string valueBet = "")
    {
        if (valueBet.Length <= 5)
        {
            value = "Theo             ";
            valueBet = "           " + valueBet;
        }
        else if (valueBet.Length == 6)
        {
            value = "Theo              ";
            valueBet = "            " + valueBet;
        }
        else if (valueBet.Length == 7)
        {
            value = "Theo                ";
            valueBet = "               " + valueBet;
        }
        else
        {
            value = "Theo                        ";
            valueBet = "             " + valueBet;
        }
        action.ChangeActionLabel(groupId, actionId, value, valueBet);
    }

    /// <summary>
    /// True only when the context username equals mHostName, which Start sets to an empty string.
    /// </summary>
    protected bool AmIHost()
    {
        if (RallatorContext.GetInstance().username == mHostName)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Skips null entries and returns -1 when no one matches.
    /// </summary>
    public int GetServerPositionFromUsername(String username)
    {
        foreach (PokerPlayer bp in mArrPokerPlayer)
        {
            if (bp != null && bp.username.Equals(username))
            {
                return bp.serverPos;
            }
        }

        return -1;
    }

    /// <summary>
    /// Ready marks change only between hands; during a hand the call is ignored.
    /// </summary>
    protected virtual void PlayerChangeReadyStatus(String username, bool ready)
    {
        if (mGamePlaying == true)
        {
            return;
        }
        int serverPos = GetServerPositionFromUsername(username);
        GameObject avatarObject = (GameObject)mapClientPosToAvatar[serverPos];
        AvatarPokerScript avatarPokerScript = avatarObject.GetComponent<AvatarPokerScript>();
        avatarPokerScript.SetReady(ready);
    }

    protected void SetNameOnAvatar(int srvPos)
    {
        GameObject avtObj = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (avtObj == null)
            return;
        AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
        avt.SetNameOnAvatar();
    }

    protected void SetStatusOnAvatar(int srvPos, string strStt)
    {
        GameObject avtObj = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (avtObj == null)
            return;
        AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
        avt.SetStatus(strStt);
    }

    protected void UpdatePlayerCurrentBlind(int srvPos, long currentBlind)
    {
        PokerPlayer p = GetPlayer(srvPos);
        if (p != null)
        {
            p.currentBlind = currentBlind;
        }
    }

    /// <summary>
    /// Returns early when the seat has no avatar, so the player's stored pokerMoney is then left
    /// unchanged as well.
    /// </summary>
    protected void UpdatePlayerPokerMoney(int srvPos, long pokerMoney)
    {
        GameObject avtObj = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (avtObj == null)
            return;
        AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
        avt.SetKoin(pokerMoney);
        PokerPlayer p = GetPlayer(srvPos);
        if (p != null)
        {
            p.pokerMoney = pokerMoney;
        }
    }

    /// <summary>
    /// Updates the avatar and the stored money, and for the local player also the global balance in
    /// the context.
    /// </summary>
    protected void UpdatePlayerBalance(int srvPos, long pokerMoney, long balance)
    {
        GameObject avtObj = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (avtObj == null)
            return;
        AvatarPokerScript avt = avtObj.GetComponent<AvatarPokerScript>();
        Debug.LogError("UPpdate coin");
        avt.SetKoin(pokerMoney);
        PokerPlayer p = GetPlayer(srvPos);
        if (p != null)
        {
            p.balance = balance;
            p.pokerMoney = pokerMoney;
        }
        if (p != null && IsMe(p.username))
        {
            RallatorContext.GetInstance().balance = balance;
        }
    }

    protected void SelectionInviteClick(System.Object tag)
    {
        string username = (string)tag;
        Debug.Log("------------ Invite : " + username);
        RallatorContext.GetInstance().session.InvitePlayer(username);
    }

    protected void TablePasswordSet(string pwd)
    {
        RallatorContext.GetInstance().session.SetTablePwd(pwd);
    }

    /// <summary>
    /// Tag is the boxed int count set in ButtonActionHostClick.
    /// </summary>
    protected void SelectionSetPlayerClick(System.Object tag)
    {
        int sPlayer = (int)tag;
        RallatorContext.GetInstance().session.SetNumPlayer(sPlayer);
    }

    protected void SelectionKickPlayerClick(System.Object tag)
    {
        string username = (string)tag;
        RallatorContext.GetInstance().session.KickPlayer(username);
    }

    /// <summary>
    /// Lists every other player by screen name (username when blank) for kicking; an empty or
    /// self-only list opens nothing.
    /// </summary>
    protected void ShowKickDialog(ArrayList lstPlayer)
    {
        if (lstPlayer == null || lstPlayer.Count == 0)
        {
            return;
        }
        GameObject uiRoot = GameObject.Find("UI Root");
        if (uiRoot == null)
        {
            return;
        }
        List<ActionItem> options = new List<ActionItem>();
        foreach (BasePlayer bp in lstPlayer)
        {
            string username = bp.username;
            String screenName = bp.screenName;
            if (bp.username == RallatorContext.GetInstance().username)
            {
                continue;
            }
            if (screenName == null || screenName == string.Empty)
            {
                screenName = username;
            }
            options.Add(new ActionItem(-1, screenName, username));
        }
        if (options.Count == 0)
            return;

        UnityEngine.Object prefab = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
        GameObject panelSelectionObject = NGUITools.AddChild(uiRoot, (GameObject)prefab);
        PanelSelection selection = panelSelectionObject.GetComponent<PanelSelection>();
        selection.mSelectionItemClick = SelectionKickPlayerClick;
        selection.SetListActionItem("Mời chơi", options);
    }

    /// <summary>
    /// Shows the local user's chat bubble at their own seat; nothing is shown if they are unseated
    /// or mEffect is missing.
    /// </summary>
    public override void Player6hChat(string msg)
    {
        PokerPlayer pp = null;

        foreach (PokerPlayer p in mArrPokerPlayer)
        {
            if (IsMe(p.username))
            {
                pp = p;
            }
        }
        if (mEffect != null && pp != null)
        {
            mEffect.AddChatToPos(srv6hPos, pp.serverPos, msg);
        }
    }

    protected override void UpdateBalanceFromServer(long newBalance)
    {
    }

    /// <summary>
    /// Removes the standing player from the list, clears their cards and dealer marker, and hides
    /// the action groups if it was the local player. For the local player, the seat avatar is also
    /// put back at avt6h's spot and set sittable, goMyAVatar is hidden, and empty seats are offered
    /// again.
    /// </summary>
    public void PokerPlayerStandUp(String username)
    {
        Debug.LogError("PokerPlayerStandUp =" + username);
        if (IsMe(username))
        {
            for (int i = 0; i < mArrPokerPlayer.Count; i++)
            {
                PokerPlayer p = (PokerPlayer)mArrPokerPlayer[i];
                if (p.username.Equals(RallatorContext.GetInstance().username))
                {
                    mDeck.ClearCard(((PokerPlayer)mArrPokerPlayer[i]).serverPos);
                    mDeck.RemoveDealerWhenPlayerLeave(((PokerPlayer)mArrPokerPlayer[i]).serverPos);
                    mArrPokerPlayer.RemoveAt(i);
                    GameObject avatarObject = GameObject.Find(PREFIX_AVATAR + p.serverPos);
                    avatarObject.SetActive(true);
                    // The seat avatar takes avt6h's local position so it stands where the local
                    // avatar was.
                    avatarObject.transform.localPosition = avt6h.transform.localPosition;
                    goMyAVatar.SetActive(false);
                    AvatarPokerScript avatarObj = avatarObject.GetComponent<AvatarPokerScript>();
                    avatarObj.srvPos = i;
                    avatarObj.setStatus(AvatarPokerScript.STATUS_SITTING);
                    AvatarPokerScript avatarObjx = avt6h.GetComponent<AvatarPokerScript>();
                    avatarObjx.srvPos = i;
                    avatarObjx.setStatus(AvatarPokerScript.STATUS_SITTING);
                    ChangeAlpha(avt6h, 1);
                }
                // Called inside the loop, so empty seats are re-marked as sittable on each pass.
                ShowSittingChoice();
            }
        }
        else
        {
            // Another player's stand-up frees the seat through PlayerLeaveTable and drops them
            // from the list.
            for (int i = 0; i < mArrPokerPlayer.Count; i++)
            {
                PokerPlayer p = (PokerPlayer)mArrPokerPlayer[i];
                if (p.username.Equals(username))
                {
                    PlayerLeaveTable(p.serverPos);
                    mDeck.ClearCard(p.serverPos);
                    mDeck.RemoveDealerWhenPlayerLeave(p.serverPos);
                    mArrPokerPlayer.Remove(p);
                }
            }
        }
        // Hides every action group after the local player stands.
        if (IsMe(username))
        {
            mActionBtnGroup.SetActiveGroup(-1, true);
        }
    }

    /// <summary>
    /// Marks each of seats 0 to 4 that no listed player occupies as sittable and sets its srvPos.
    /// </summary>
    public void ShowSittingChoice()
    {
        int max = 5;
        for (int i = 0; i < max; i++)
        {
            bool isFind = false;
            for (int j = 0; j < mArrPokerPlayer.Count; j++)
            {
                if (((PokerPlayer)mArrPokerPlayer[j]).serverPos == i)
                {
                    isFind = true;
                }
            }
            if (!isFind)
            {
                GameObject avatarObject = GameObject.Find(PREFIX_AVATAR + i);
                if (avatarObject != null)
                {
                    AvatarPokerScript avatarObj = avatarObject.GetComponent<AvatarPokerScript>();
                    avatarObj.srvPos = i;
                    avatarObj.setStatus(AvatarPokerScript.STATUS_SITTING);
                }
            }
        }
    }

    /// <summary>
    /// Places each of the five seat avatars by rotating seat numbers so srvPosOf6h lands at sitting
    /// position 0. It resets callbacks and srvPos, hides empty seats, and sends the same rotation
    /// to mDeck.xoayUser.
    /// </summary>
    public void layoutAvatar(int srvPosOf6h)
    {
        int max = 5;
        this.srv6hPos = srvPosOf6h;
        for (int i = 0; i < max; i++)
        {
            // Example with srvPosOf6h 3: seats 3, 4, 0, 1, 2 map to sitting positions 0, 1, 2, 3,
            // 4.
            int sitPosition = i - srvPosOf6h;
            if (sitPosition < 0)
            {
                sitPosition = sitPosition + max;
            }
            BasePlayer pp = GetPlayer(i);
            GameObject avatarObject = GameObject.Find(PREFIX_AVATAR + i);
            Debug.Log("-------- old pos:" + avatarObject.transform.localPosition.x);
            Vector2 pos = getPosOnScreenBySittingPos(sitPosition);
            Debug.Log("-------- new pos:" + pos.x);
            AvatarPokerScript avatarObj = avatarObject.GetComponent<AvatarPokerScript>();
            avatarObj.SetCallBack(new AvatarPokerCallback(ClickOnAvatar));
            avatarObj.srvPos = i;
            avatarObj.MoveTo(pos);
            // Occupied seats keep their status here; ShowInfoOnAvatar sets it.
            if (pp == null)
            {
                avatarObj.setStatus(AvatarPokerScript.STATUS_HIDDEN);
            }
            Debug.Log("------move to =" + PREFIX_AVATAR + i + "---" + sitPosition + "||" + pos.x + "|" + pos.y);
            mDeck.xoayUser(i, sitPosition, pos, false);
            if (pp != null)
            {
                if (IsMe(pp.username))
                {
                    avt6h = avatarObject;
                }
            }
        }
    }

    /// <summary>
    /// Builds a PokerPlayer from the join proto. For the local player it first sets srv6hPos and
    /// relays out the table around the new seat, then adds the player and shows their details.
    /// </summary>
    public void PokerBuyIn(GambPlayer playerProto)
    {
        PokerPlayer pm = new PokerPlayer(playerProto.username, playerProto.screenName, playerProto.seatPosition, playerProto.balance, playerProto.isPlaying == 1, playerProto.isHost == 1, playerProto.gender, playerProto.imgAvatar, playerProto.quiter);
        pm.serverPos = playerProto.seatPosition;

        pm.pokerMoney = playerProto.pokerMoney;
        pm.currentBlind = playerProto.pokerPotMoney;
        pm.pokerStatus = playerProto.pokerStatus;
        pm.serverPos = playerProto.seatPosition;
        pm.desc = playerProto.desc;
        Debug.Log("--- Player :" + pm.username + "|" + playerProto.seatPosition);
        // The seat avatar is hidden behind goMyAVatar once the local player sits.
        if (IsMe(pm.username))
        {
            srv6hPos = playerProto.seatPosition;
            layoutAvatar(srv6hPos);
            GameObject avtObj = GameObject.Find(PREFIX_AVATAR + pm.serverPos);
            AvatarPokerScript avatarObj = avtObj.GetComponent<AvatarPokerScript>();
            avatarObj.setStatus(AvatarPokerScript.STATUS_DEPTH_HIDDEN);
            goMyAVatar.SetActive(true);
        }
        mArrPokerPlayer.Add(pm);

        ShowInfoOnAvatar(pm);
    }

    /// <summary>
    /// Flies the small blind to that seat's pot, labels the seat, records the blind and deducts it
    /// from the shown money.
    /// </summary>
    public void PokerSmallBlind(int smallBlindPos, long smallBlind)
    {
        for (int i = 0; i < mArrPokerPlayer.Count; i++)
        {
            if (((PokerPlayer)mArrPokerPlayer[i]).serverPos == smallBlindPos)
            {
                StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, ((PokerPlayer)mArrPokerPlayer[i]).serverPos, 0.5f, smallBlind));
            }
        }
        SetStatusOnAvatar(smallBlindPos, TXT_SMALL_BLIND);
        UpdatePlayerCurrentBlind(smallBlindPos, smallBlind);
        PokerPlayer p = GetPlayer(smallBlindPos);
        if (p != null)
        {
            long pokerMoney = p.pokerMoney;
            // Example: 50000 pokerMoney with a 500 small blind shows 49500.
            UpdatePlayerPokerMoney(smallBlindPos, pokerMoney - smallBlind);
        }
    }

    /// <summary>
    /// Same as PokerSmallBlind for every seat listed in aBigBlindPos, with one shared bigBlind
    /// amount.
    /// </summary>
    public void PokerBigBlind(List<long> aBigBlindPos, long bigBlind)
    {
        this.bigBlind = bigBlind;
        for (int i = 0; i < mArrPokerPlayer.Count; i++)
        {
            for (int j = 0; j < aBigBlindPos.Count; j++)
            {
                if (((PokerPlayer)mArrPokerPlayer[i]).serverPos == aBigBlindPos[j])
                {
                    StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, ((PokerPlayer)mArrPokerPlayer[i]).serverPos, 0.5f, bigBlind));
                    SetStatusOnAvatar((int)aBigBlindPos[j], TXT_BIG_BLIND);
                    UpdatePlayerCurrentBlind((int)aBigBlindPos[j], bigBlind);
                    PokerPlayer p = GetPlayer((int)aBigBlindPos[j]);
                    if (p != null)
                    {
                        long pokerMoney = p.pokerMoney;
                        UpdatePlayerPokerMoney((int)aBigBlindPos[j], pokerMoney - bigBlind);
                    }
                }
            }
        }
    }

    public IEnumerator PlayerFlip(int srvPos, List<int> aCards, float delay)
    {
        yield return new WaitForSeconds(delay);
        mDeck.PlayerFlipCards(srvPos, aCards);
    }

    /// <summary>
    /// Marks the fold on the deck; a fold at the local seat also ends mMePlaying.
    /// </summary>
    public void PlayerFold(int srvPos)
    {
        mDeck.PlayerFold(srv6hPos, srvPos);
        if (srvPos == srv6hPos)
        {
            mMePlaying = false;
        }
    }

    /// <summary>
    /// Handles a turn change. It applies the previous player's action (status, money, chips, fold),
    /// then, if the turn is now local, relabels the turn buttons from the offered actions and
    /// either fires a checked auto option, runs a pre-selection or shows group 0.
    /// </summary>
    public void SetOnTurn(long nextPlayPos, long lastPlayPos, List<long> lastAction, List<long> nextAction, long newPokerMoney)
    {
        bool isIRegFold = false;
        // Every ring is stopped before the next player's ring starts, so only one timer runs.
        StopAllAvatarRunTime();
        StartAvatarRunTime((int)nextPlayPos);

        PokerPlayer pkNext = GetPlayer((int)nextPlayPos);
        PokerPlayer pkLast = GetPlayer((int)lastPlayPos);
        long lastActionMoney = -1;
        long lastActionValue = -1;
        if (pkLast != null)
        {
            lastActionValue = lastAction[0];
            if (lastAction.Count > 1)
            {
                lastActionMoney = lastAction[1];
                // lastActionMoney is the player's new total bet this round. Example: currentBlind
                // 2000 and lastActionMoney 5000 give diffMoney 3000, and chips fly.
                if (lastActionMoney > 0)
                {
                    long diffMoney = lastActionMoney - pkLast.currentBlind;
                    Debug.Log("diff money =" + diffMoney + "-pkLast.currentBlind" + pkLast.currentBlind + "|money=" + lastActionMoney);
                    // The status label is set only when the player still has money after the
                    // action.
                    if (newPokerMoney > 0)
                    {
                        SetStatusOnAvatar((int)lastPlayPos, GetActionName((int)lastActionValue));
                    }
                    pkLast.currentBlind = lastActionMoney;
                    UpdatePlayerPokerMoney((int)lastPlayPos, newPokerMoney);
                    // A zero or negative difference updates the numbers without a chip flight.
                    if (diffMoney > 0)
                    {
                        StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, ((int)lastPlayPos), lastActionMoney));
                    }
                }
                else if (lastActionValue != -1)
                {
                    SetStatusOnAvatar((int)lastPlayPos, GetActionName((int)lastActionValue));
                }
            }
            // A fold by the local player also hides all action groups.
            if (lastActionValue == ACT_FOLD)
            {
                PlayerFold((int)lastPlayPos);
                SetStatusOnAvatar((int)lastPlayPos, TXT_ACTION_FOLD);
                if (IsMe(GetPlayerUsername((int)lastPlayPos)))
                {
                    isIRegFold = true;
                    mActionBtnGroup.SetActiveGroup(-1, true);
                }
            }
        }

        // nextAction lists the offered actions; some codes are followed by an amount.
        if (IsMe(GetPlayerUsername((int)nextPlayPos)))
        {
            bool isCallWithCurrentBet = false;
            bool isIRaise = false;
            int i = 0;
            // Example [4, 6000, 6, 12000, 7]: call 6000 (two slots), raise with minimum 12000 (two
            // slots), then fold (one slot). ACT_CHECK, ACT_BET and unknown codes take one slot.
            while (i < nextAction.Count)
            {
                switch ((int)nextAction[i])
                {
                    case ACT_CHECK:
                        actionCallIsCheck = true;
                        mActionBtnGroup.ChangeActionLabel(0, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK, string.Empty);
                        i++;
                        break;

                    case ACT_CALL:
                        actionCallIsCheck = false;
                        i++;
                        // The call amount is the total to match; a value of 0 or less turns the
                        // button into a check.
                        long betMoney = nextAction[i];
                        if (betMoney > 0)
                        {
                            if (pkNext != null && betMoney > 0)
                            {
                                // Example: betMoney 6000 with currentBlind 2000 shows a call of
                                // 4000; a difference of 0 or less shows check and counts as a free
                                // call.
                                int diff = (int)(betMoney - pkNext.currentBlind);
                                if (diff > 0)
                                {
                                    ChangeLabelAction(mActionBtnGroup, 0, ACTION_CHECK_OR_CALL, TXT_ACTION_CALL_BEFORE, (RallatorUtil.FormatCurrencyAndRoundUp(betMoney - pkNext.currentBlind)));
                                }
                                else
                                {
                                    mActionBtnGroup.ChangeActionLabel(0, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK, string.Empty);
                                    isCallWithCurrentBet = true;
                                }
                            }
                            else
                            {
                                mActionBtnGroup.ChangeActionLabel(0, ACTION_CHECK_OR_CALL, string.Empty, string.Empty);
                            }
                        }
                        else
                        {
                            isCallWithCurrentBet = true;
                            mActionBtnGroup.ChangeActionLabel(0, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK, string.Empty);
                        }
                        i++;
                        break;

                    case ACT_BET:
                        actionRaiseIsBet = true;
                        mActionBtnGroup.ChangeActionLabel(0, ACTION_RAISE_OR_BET, TXT_ACTION_BET, string.Empty);
                        i++;
                        isIRaise = true;
                        break;

                    case ACT_RAISE:
                        actionRaiseIsBet = false;
                        mActionBtnGroup.ChangeActionLabel(0, ACTION_RAISE_OR_BET, TXT_ACTION_RAISE, string.Empty);
                        i++;
                        // A negative minimum leaves the previous minRaise in place.
                        long minRaiseMoney = nextAction[i];
                        if (minRaiseMoney >= 0)
                        {
                            minRaise = minRaiseMoney;
                        }
                        onRaiseIsAllIn = false;
                        isIRaise = true;
                        // Raising the minimum would use up all remaining money, so it counts as
                        // all-in.
                        if (pkNext != null && minRaise >= pkNext.pokerMoney)
                        {
                            onRaiseIsAllIn = true;
                        }
                        i++;
                        break;

                    case ACT_FOLD:
                        i++;
                        break;

                    default:
                        i++;
                        break;
                }
            }
            // Check-or-fold: checks if a check is offered, calls if the call costs nothing more,
            // and folds otherwise. The checkbox is then unchecked.
            if (actionCheckOrFoldChecked == true)
            {
                bool isFindActionBet = false;
                for (int j = 0; j < nextAction.Count; j++)
                {
                    if (nextAction[j] == ACT_CHECK)
                    {
                        isFindActionBet = true;
                    }
                }
                if (isFindActionBet == false)
                {
                    if (isCallWithCurrentBet == true)
                    {
                        RallatorContext.GetInstance().session.PokerCall();
                    }
                    else
                    {
                        RallatorContext.GetInstance().session.PokerFold();
                    }
                }
                else
                {
                    RallatorContext.GetInstance().session.PokerCheck();
                }
                mActionBtnGroup.ChangeBgrButton(1, ACTION_CHECK_OR_FOLD, "btn_uncheck");
                actionCheckOrFoldChecked = false;
            }
            else if (actionCallAnyChecked == true)
            {
                // Call-any: calls when a call is offered; otherwise it falls back to showing group
                // 0 or running the waiting pre-selection.
                bool isFindActionBet = false;
                for (int j = 0; j < nextAction.Count; j++)
                {
                    if (nextAction[j] == ACT_CALL)
                    {
                        isFindActionBet = true;
                    }
                }
                if (isFindActionBet == true)
                {
                    RallatorContext.GetInstance().session.PokerCall();
                }
                else if (IsChose == false)
                {
                    Debug.LogError("Check 1");

                    mActionBtnGroup.SetActiveGroup(0, false);
                }
                else
                {
                    mActionBtnGroup.SendMessage("RefreshGrpBtnWaitingTurn", false);
                    CheckActionBeforeTurn();
                }
                mActionBtnGroup.ChangeBgrButton(1, ACTION_CALL_ANY, "btn_uncheck");
                actionCallAnyChecked = false;
            }
            else if (IsChose == false)
            {
                // With no checkbox and no pre-selection, the local player gets group 0 to choose
                // manually.
                Debug.LogError("Check 2");

                mActionBtnGroup.SetActiveGroup(0, false);
            }
            else
            {
                mActionBtnGroup.RefreshGrpBtnWaitingTurn(false);
                CheckActionBeforeTurn();
            }
        }
        else
        {
            if (isIRegFold)
            {
                mActionBtnGroup.SetActiveGroup(-1, true);
            }
        }
        Debug.Log("-----i have fold " + isIRegFold + "|" + mMePlaying + "|" + GetPlayerUsername((int)nextPlayPos));
    }

    /// <summary>
    /// Deals the common cards after the delay.
    /// </summary>
    public IEnumerator MatchDeallCommonCards(List<int> aCard, float delay)
    {
        yield return new WaitForSeconds(delay);
        mDeck.MatchDealCommonCards(aCard);
    }

    /// <summary>
    /// vMoney starts with nPot, then nPot pot amounts, then triples that each become a PokerPot to
    /// fly into the common pot.
    /// </summary>
    public IEnumerator ChipToCommonPot(List<long> vMoney, float delay)
    {
        yield return new WaitForSeconds(delay);
        Debug.Log("------------ChipToCommonPot");
        // Example: vMoney [2, 3000, 0, a, b, c, d, e, f] has nPot 2 and (9-1-2)/3 = 2 triples,
        // starting at index 3 and index 6.
        int nPot = (int)vMoney[0];

        List<long> mPot = new List<long>();
        for (int i = 0; i < nPot; i++)
        {
            if (vMoney[(i + 1)] > 0)
            {
                mPot.Add(vMoney[(i + 1)]);
            }
        }

        List<PokerPot> pots = new List<PokerPot>();
        // The triple count uses nPot, so zero pot amounts skipped from mPot do not change where
        // the triples start or how many there are.
        for (int i = 0; i < (vMoney.Count - 1 - nPot) / 3; i++)
        {
            pots.Add
				(
                new PokerPot
						(
                    vMoney[nPot + 3 * i + 1],
                    vMoney[nPot + 3 * i + 2],
                    vMoney[nPot + 3 * i + 3]
                )
				);
        }
        // Pots start after 1 second and are staggered by 0.1 second.
        float dl = 1.0f;
        for (int i = 0; i < pots.Count; i++)
        {
            StartCoroutine(mDeck.PlayerFlyChipToCommonPot(pots[i], srv6hPos, dl));
            dl += 0.1f;
        }
        // Round bets go back to 0, so the next round's diffMoney in SetOnTurn starts from nothing.
        foreach (PokerPlayer p in mArrPokerPlayer)
        {
            p.currentBlind = 0;
            Debug.Log("--player poker deal common = " + p.username + "||" + p.currentBlind);
        }
    }

    /// <summary>
    /// Reveals hands from six-value records: seat, type index, two card ids, two more card ids.
    /// Each seat's status is set to the hand type.
    /// </summary>
    public IEnumerator MatchDoShowDown(List<int> vCard, float delay)
    {
        yield return new WaitForSeconds(delay);
        int MAX = 6;

        // Integer division drops a trailing partial record. Example: 13 values give 2 players.
        for (int i = 0; i < vCard.Count / MAX; i++)
        {
            int usrSvPos = vCard[i * MAX];
            int typeId = vCard[MAX * i + 1];
            int card11 = vCard[MAX * i + 2];
            int card12 = vCard[MAX * i + 3];
            List<int> card1 = new List<int>();
            card1.Add(card11);
            card1.Add(card12);
            int card21 = vCard[MAX * i + 4];
            int card22 = vCard[MAX * i + 5];
            List<int> card2 = new List<int>();
            card2.Add(card21);
            card2.Add(card22);
            mDeck.PlayerDoShowDown(srv6hPos, usrSvPos, card1, card2, typeId);
            // typeId indexes the ten-entry types list.
            SetStatusOnAvatar(usrSvPos, types[typeId]);
        }
    }

    /// <summary>
    /// For each pot, flies chips to every winner, with the last winner flagged true. It waits 1
    /// second between pots, which MatchEndGame budgets as vUser.Count + 1 seconds.
    /// </summary>
    public IEnumerator PlayerAddKoin(List<SmallPotProto> aPot, float delay)
    {
        yield return new WaitForSeconds(delay);
        foreach (SmallPotProto potResult in aPot)
        {
            int pot = potResult.index;
            List<int> posGetMoney = potResult.aWinnerPosition;
            for (int j = 0; j < posGetMoney.Count; j++)
            {
                // Only the final flight for a pot gets true.
                if (j == posGetMoney.Count - 1)
                {
                    StartCoroutine(mDeck.PlayerFlyingCommonPotToAvatar(srv6hPos, posGetMoney[j], pot, true, 0.1f));
                }
                else
                {
                    StartCoroutine(mDeck.PlayerFlyingCommonPotToAvatar(srv6hPos, posGetMoney[j], pot, false, 0.1f));
                }
            }
            // One-second gap before the next pot.
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// vFinalMoney[0] is the number of players, followed by five values per player. Each record
    /// updates money and balance, shows a win badge when flagged, and shows winnings above 0.
    /// </summary>
    public IEnumerator PlayerGetResult(List<long> vFinalMoney, float delay)
    {
        yield return new WaitForSeconds(delay);
        SoundMng.GetInstance().PlaySoundWin();
        long userNumber = vFinalMoney[0];
        int MAX = 5;
        List<PokerEndgame> pes = new List<PokerEndgame>();
        // Example: userNumber 2 reads indexes 1 to 5 and 6 to 10; the fourth value of each record
        // equals 1 for a win.
        for (int i = 0; i < userNumber; i++)
        {
            PokerEndgame pe = new PokerEndgame(vFinalMoney[1 + i * MAX], vFinalMoney[1 + i * MAX + 1], vFinalMoney[1 + i * MAX + 2], vFinalMoney[1 + i * MAX + 3] == 1, vFinalMoney[1 + i * MAX + 4]);
            pes.Add(pe);
        }
        for (int i = 0; i < userNumber; i++)
        {
            UpdatePlayerBalance((int)pes[i].index, pes[i].pokermoney, pes[i].balance);
            if (pes[i].isWin)
            {
                mEffect.AddOnAvatarEffectToPos(srv6hPos, (int)pes[i].index, "stt_thang");
            }
            if (pes[i].winmoney > 0)
            {
                mEffect.AddKoinEffectToPos(srv6hPos, (int)pes[i].index, pes[i].winmoney);
            }
        }
    }

    /// <summary>
    /// Clears the deck and raise panel, restores seat names, pings the server to start, posts the
    /// waiting message by player count and unchecks both checkboxes.
    /// </summary>
    public IEnumerator MatchResetGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        mDeck.ResetGame();
        HidePanelRaise();
        dealerPosition = -1;
        foreach (PokerPlayer p in mArrPokerPlayer)
        {
            SetNameOnAvatar(p.serverPos);
        }
        // The start ping goes out after the board is cleared.
        RallatorContext.GetInstance().session.PokerPingToStart();
        if (mArrPokerPlayer.Count > 1)
        {
            AddTopMessage(poker_wait_next_game);
        }
        else
        {
            AddTopMessage(poker_wait_player_to_play_next_game);
        }
        // Unchecked here so a checked option never carries into the next hand.
        actionCallAnyChecked = false;
        mActionBtnGroup.ChangeBgrButton(1, ACTION_CALL_ANY, "btn_uncheck");
        actionCheckOrFoldChecked = false;
        mActionBtnGroup.ChangeBgrButton(1, ACTION_CHECK_OR_FOLD, "btn_uncheck");
    }

    /// <summary>
    /// Chains the end-of-hand steps on a timeline. vMoney, vUser and vFinalMoney are read without
    /// null checks.
    /// </summary>
    public void MatchEndGame(List<int> vComCard, List<int> vCard, List<long> vMoney, List<SmallPotProto> vUser, List<long> vFinalMoney)
    {
        Debug.LogError("End Game");
        mActionBtnGroup.SetActiveGroup(-1, true);
        // Example with all parts and two pots: cards at 0, showdown at 2, chips at 4, pots at 6,
        // results at 9, reset at 12 and queue at 13.
        float delayTime = 0;
        if (vComCard != null && vComCard.Count > 0)
        {
            StartCoroutine(MatchDeallCommonCards(vComCard, delayTime));
            delayTime += 2;
        }
        if (vCard != null && vCard.Count > 0)
        {
            StartCoroutine(MatchDoShowDown(vCard, delayTime));
            delayTime += 2;
        }
        if (vMoney.Count > 0)
        {
            StartCoroutine(ChipToCommonPot(vMoney, delayTime));
            delayTime += 2;
        }
        if (vUser.Count > 0)
        {
            StartCoroutine(PlayerAddKoin(vUser, delayTime));
            // Budgets one second per pot plus one for the last flight.
            delayTime += vUser.Count + 1;
        }
        if (vFinalMoney.Count > 0)
        {
            StartCoroutine(PlayerGetResult(vFinalMoney, delayTime));
            delayTime += 2;
        }
        // The local hand ends here, before the animations finish.
        mMePlaying = false;
        StartCoroutine(MatchResetGame(delayTime + 1));

        // The queue is drained one second after MatchResetGame runs, so queued events of the next
        // hand are applied after the table is reset.
        StartCoroutine(DoActionQueue(delayTime + 2));
    }

    /// <summary>
    /// Announces an automatic re-buy and restores the seat. Each further re-buy in the same hand
    /// waits 2 seconds longer, so messages do not overlap.
    /// </summary>
    public IEnumerator PokerPlayerReBuyIn(long pos, long buyin)
    {
        countBuyIn++;
        // Example: the first re-buy waits 5 seconds, the second 7.
        yield return new WaitForSeconds(3 + 2 * countBuyIn);
        foreach (PokerPlayer p in mArrPokerPlayer)
        {
            if (p.serverPos == pos)
            {
                AddTopMessage(p.screenName + " tự động mua vào " + buyin + " koin");
                p.pokerMoney = buyin;
                GameObject avtObj = GameObject.Find(PREFIX_AVATAR + pos);
                if (avtObj != null)
                {
                    AvatarPokerScript avatarObj = avtObj.GetComponent<AvatarPokerScript>();
                    avatarObj.setStatus(AvatarPokerScript.STATUS_NORMAL);
                    avatarObj.SetAvatarInfo(p.serverPos, p.screenName, p.username, p.avatarName, p.pokerMoney);
                }
                // For the local player the seat avatar fades and hides again, and goMyAVatar shows
                // the new money.
                if (IsMe(p.username))
                {
                    ChangeAlpha(avt6h, 0);
                    GameObject avtObje = GameObject.Find(PREFIX_AVATAR + pos);
                    AvatarPokerScript avatarObj = avtObje.GetComponent<AvatarPokerScript>();
                    avatarObj.setStatus(AvatarPokerScript.STATUS_DEPTH_HIDDEN);
                    AvatarScript script = goMyAVatar.GetComponent<AvatarScript>();
                    script.SetAvatarInfo(p.serverPos, p.screenName, p.username, p.avatarName, p.pokerMoney);
                }
            }
        }
    }

    /// <summary>
    /// Replays queued events in order after the delay.
    /// </summary>
    public IEnumerator DoActionQueue(float delay)
    {
        yield return new WaitForSeconds(delay);
        Debug.Log("-----------------Do Action QUEUE SIZE =" + eventsQueue.Count);
        while (eventsQueue.Count > 0)
        {
            KEvent queued = eventsQueue[0];
            eventsQueue.RemoveAt(0);
            Debug.Log("Action Queue = " + queued.eventId);
            // Cleared before each dispatch so OnDispatch handles the event instead of queueing it
            // again.
            onQueue = false;
            OnDispatch(queued);
            // A replayed end-of-hand event sets onQueue again; replay stops, and that event's own
            // DoActionQueue continues with the rest.
            if (onQueue)
            {
                yield break;
            }
            // Set during the 0.2-second gap, so newly arriving events join the back of the queue.
            onQueue = true;
            yield return new WaitForSeconds(0.2f);
        }
        onQueue = false;
    }

    /// <summary>
    /// Fades a GameObject over 0.3 seconds. The first call adds a TweenAlpha starting at 1 and
    /// returns at once if the target is also 1.
    /// </summary>
    public static void ChangeAlpha(GameObject go, float tAlpha)
    {
        TweenAlpha ta = go.GetComponent<TweenAlpha>();
        if (!ta)
        {
            ta = go.AddComponent<TweenAlpha>();
            ta.from = 1f;
            // A new tween with target 1 has nothing to fade.
            if (tAlpha == 1)
                return;
        }
        ta.from = ta.value;
        ta.to = tAlpha;
        ta.duration = 0.3f;
        ta.PlayForward();
    }

    /// <summary>
    /// Queues events while onQueue is set, except LEAVE_TABLE_DONE1. Otherwise it passes the event
    /// to the base class and handles the game-specific codes.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        // LEAVE_TABLE_DONE1 bypasses the queue, so a leave, including the local player's scene
        // change, is never delayed.
        if (onQueue && kEvent.eventId != EventCode.LEAVE_TABLE_DONE1)
        {
            eventsQueue.Add(kEvent);
            return;
        }
        // The base class sees each event that is not queued, before this switch.
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            // tableState is a flat run of records, each a seat followed by card ids and ended by
            // -1. Example [2, 10, 11, -1, 4, 20, -1] gives seat 2 cards 10 and 11, and seat 4 card
            // 20.
            case EventCode.EVENT_XITO_UPDATE_STATE:
                Debug.LogError("EVENT_XITO_UPDATE_STATE");
                isUpdateState = true;
                CommonVectorValue data = (CommonVectorValue)kEvent.dataObject;
                List<long> tableState = data.lstIntValue;
                List<long>[] splitByPlayer = new List<long>[5];
                for (int i = 0; i < 5; i++)
                {
                    splitByPlayer[i] = new List<long>();
                }
                List<long> result = new List<long>();
                for (int i = 0; i < tableState.Count; i++)
                {
                    int tmp = (int)tableState[i];
                    // The record's first value, a seat from 0 to 4, picks its slot; values after
                    // the last -1 are dropped.
                    if (tmp == -1)
                    {
                        splitByPlayer[(int)result[0]] = result;
                        result = new List<long>();
                    }
                    else
                    {
                        result.Add(tableState[i]);
                    }
                }
                // Only seats with a record are redrawn.
                foreach (List<long> playerState in splitByPlayer)
                {
                    if (playerState.Count > 0)
                    {
                        int statePos = (int)playerState[0];
                        mDeck.ClearCard(statePos);
                        // A -1 card is laid first, then each listed card.
                        mDeck.PlayerInitCards(srv6hPos, statePos, false, -1);
                        for (int i = 1; i < playerState.Count; i++)
                        {
                            mDeck.PlayerInitCards(srv6hPos, statePos, false, (int)playerState[i]);
                        }
                    }
                }
                break;

            case EventCode.HELP_GAME_ID:
                Debug.Log("EVENT_HELP_GAME");
                CommonString helpData = (CommonString)kEvent.dataObject;
                string help = helpData.value;
                Debug.Log("Help=" + help);
                ShowGameHelpBox(help);
                break;

            // Values are [seat, buy-in amount].
            case EventCode.POKER_ASK_RE_BUYIN:
                Debug.Log("EVENT_POKER_RE_BUYIN");
                CommonVectorValue pstt = (CommonVectorValue)kEvent.dataObject;
                List<long> lstPbr = pstt.lstIntValue;
                long rebuyPos = lstPbr[0];
                long buyin = lstPbr[1];
                StartCoroutine(PokerPlayerReBuyIn(rebuyPos, buyin));
                break;

            case EventCode.POKER_END_GAME:
                Debug.Log("EVENT_POKER_END_GAME");
                // Set before MatchEndGame so events arriving during the animations wait in
                // eventsQueue.
                onQueue = true;
                ListSmallPotProto endGameList = (ListSmallPotProto)kEvent.dataObject;
                List<long> aPotMoney = endGameList.aPotMoney;
                List<long> aUserMoney = endGameList.aUserMoney;
                List<SmallPotProto> aPot = endGameList.aPots;
                List<int> aShowDown = endGameList.aShowDown;
                List<int> vComCard = endGameList.communityCard;
                StopAllAvatarRunTime();
                MatchEndGame(vComCard, aShowDown, aPotMoney, aPot, aUserMoney);
                break;

            // Deals the cards and moves chips at once, then looks for the local best hand 1 second
            // later.
            case EventCode.POKER_DEALCOMMONCARDS:
                Debug.Log("EVENT_DEAL_COMMON_CARDS");
                CommonPokerProto pcc = (CommonPokerProto)kEvent.dataObject;
                List<int> cc = pcc.aCard;
                List<long> vMoney = pcc.aMoney;
                StartCoroutine(MatchDeallCommonCards(cc, 0));
                StartCoroutine(ChipToCommonPot(vMoney, 0));
                StartCoroutine(GetCardTypeOnDealCommon(1f));
                break;

            // Values are [seat, action value, minTo, maxTo].
            case EventCode.POKER_TURN:
                CommonVectorValue turnData = (CommonVectorValue)kEvent.dataObject;
                List<long> lst = turnData.lstIntValue;
                int sPos = (int)lst[0];
                int actionValue = (int)lst[1];
                minTo = lst[2];
                maxTo = lst[3];
                // Example: minTo 20000 with maxTo 15000 becomes 15000.
                if (minTo > maxTo)
                {
                    minTo = maxTo;
                }
                StopAllAvatarRunTime();
                StartAvatarRunTime(sPos);
                if (IsMe(GetPlayerUsername(sPos)))
                {
                    iMyAction = actionValue;

                    // A check turn clears any pre-selection and shows group 0, unless IdBtnChose
                    // is 4, the value of ACTION_AUTO_FOLD.
                    if (this.iMyAction == 0 && this.IdBtnChose != 4)
                    {
                        mActionBtnGroup.ChangeActionLabel(0, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK, string.Empty);
                        mActionBtnGroup.SetActiveGroup(0, false);
                        IsChose = false;
                        IdBtnChose = 100;
                    }
                    else
                    {
                        // The call label shows mCurrentBet; a pending pre-selection runs now
                        // instead of showing group 0.
                        ChangeLabelAction(mActionBtnGroup, 0, ACTION_CHECK_OR_CALL, TXT_ACTION_CALL_BEFORE, RallatorUtil.FormatCurrencyAndRoundUp(mCurrentBet, 1000L).ToString());
                        if (IsChose == false)
                        {
                            Debug.LogError("Check 3");
                            mActionBtnGroup.SetActiveGroup(0, false);
                        }
                        else
                        {
                            mActionBtnGroup.SendMessage("RefreshGrpBtnWaitingTurn", false);
                            CheckActionBeforeTurn();
                        }
                    }
                    SoundMng.GetInstance().PlaySoundDanhBaiIsMe();
                }
                else
                {
                    // Another player's turn hides the local buttons.
                    mActionBtnGroup.SetActiveGroup(-1);
                    SoundMng.GetInstance().PlaySoundDanhBai();
                }
                break;

            // Starts a hand: opens the card-choice panel with the dealt cards, applies the bet
            // triples, shows the pot, marks players as playing and starts the card-choice timers.
            case EventCode.POKER_DEAL:
                Debug.Log("EVENT_POKER_DEAL");
                xitoType.SetActive(false);
                DealHoleCards listPpDeal = (DealHoleCards)kEvent.dataObject;

                long smallBlind = listPpDeal.smallBlind;
                long bigBlind = listPpDeal.bigBlind;
                int dealerSvPos = listPpDeal.dealerPosition;
                int smallBlindSpos = (int)listPpDeal.smallBlindPos;
                List<long> bigBlindPos = listPpDeal.bigBlindPos;
                List<int> cards = listPpDeal.cards;
                List<int> listPlayer = listPpDeal.listUser;
                this.arrCardChoose = cards;
                Debug.Log("---------------- card 1 : " + cards[0] + "----------------- card2 " + cards[1]);
                mDeck.ClearCard();

                GameObject panelChooseCard = GameObject.Find("UI Root");

                // Without UI Root the handler stops here and nothing below runs.
                if (panelChooseCard == null)
                {
                    return;
                }
                UnityEngine.Object prefabPanelChooseCard = Resources.Load("PanelChooseCard", typeof(UnityEngine.Object));
                GameObject panelChooseObject = NGUITools.AddChild(panelChooseCard, (GameObject)prefabPanelChooseCard);
                this.scriptPnlChooseCard = panelChooseObject.GetComponent<PanelChooseCard>();
                this.scriptPnlChooseCard.setCard(cards);
                this.scriptPnlChooseCard.mScence = this;
                // bigBlindPos is triples [seat, bet, new money] followed by one pot total. Example
                // with 7 values: triples at 0 and 3, pot at index 6.
                for (int i = 0; i < bigBlindPos.Count - 1; i += 3)
                {
                    int pos = (int)bigBlindPos[i];
                    long moneyBet = bigBlindPos[i + 1];
                    long newMoney = bigBlindPos[i + 2];
                    PokerPlayer p = GetPlayer(pos);
                    p.pokerMoney = newMoney;
                    if (IsMe(p.username))
                    {
                        AvatarScript avatarObj = goMyAVatar.GetComponent<AvatarScript>();
                        avatarObj.SetKoin(newMoney);
                        this.mCoinPlayer = newMoney;
                        avatarObj.SetNameOnAvatar();
                    }
                    else
                    {
                        AvatarPokerScript avatarObj = getAvatarScript(pos);
                        if (avatarObj)
                        {
                            avatarObj.SetKoin(newMoney);
                            avatarObj.SetNameOnAvatar(true);
                        }
                    }
                }
                mDeck.xitoPot.SetActive(true);
                // The last value is the pot shown on the board.
                long potOnBoard = bigBlindPos[bigBlindPos.Count - 1];
                mDeck.setBoardKoin(potOnBoard);
                // The local player is in the hand only if their seat is in listUser.
                for (int i = 0; i < listPlayer.Count; i++)
                {
                    for (int j = 0; j < mArrPokerPlayer.Count; j++)
                    {
                        if (((PokerPlayer)mArrPokerPlayer[j]).serverPos == listPlayer[i])
                        {
                            if (IsMe(((PokerPlayer)mArrPokerPlayer[j]).username))
                            {
                                mMePlaying = true;
                            }
                        }
                    }
                }
                // Flags the base class to register a leave request during the hand.
                mNeedToRegisterLeaveTable = true;
                // Every listed player is marked playing and given the 8-second TIME_CHOOSE_CARD
                // timer; others' avatars are faded to full.
                foreach (PokerPlayer p in mArrPokerPlayer)
                {
                    p.isPlaying = true;
                    int iSPos = p.serverPos;
                    String username = GetPlayerUsername(iSPos);
                    if (!IsMe(username))
                    {
                        GameObject avatarObject = GameObject.Find(PREFIX_AVATAR + iSPos);
                        ChangeAlpha(avatarObject, 1);
                        AvatarPokerScript avatarObj = getAvatarScript(iSPos);
                        if (avatarObj)
                        {
                            avatarObj.SetTotalTimeRun(TIME_CHOOSE_CARD);
                            avatarObj.RunTimeCicle();
                        }
                    }
                    else
                    {
                        AvatarScript avatarScript = goMyAVatar.GetComponent<AvatarScript>();
                        avatarScript.SetTotalTimeRun(TIME_CHOOSE_CARD);
                        avatarScript.RunTimeCicle();
                        ChangeAlpha(goMyAVatar, 1);
                    }
                }
                break;

            // users holds username and screen name pairs, and koins holds one amount per user.
            case EventCode.LIST_INVITED_PLAYER_RECEIVED:
                Debug.Log("EVENT_LIST_INVIED_PLAYER_RECEIVED");
                CommonVectorValue receivedData = (CommonVectorValue)kEvent.dataObject;
                List<string> users = receivedData.lstStringValue;
                List<long> koins = receivedData.lstIntValue;

                List<ActionItem> options = new List<ActionItem>();
                int maxInviteSize = 10;
                for (int i = 0; i < koins.Count; i++)
                {
                    // Stops when no pair remains for koin index i.
                    if ((i * 2) >= users.Count)
                    {
                        break;
                    }
                    string username = users[(i * 2)];
                    string screenName = users[(i * 2) + 1];
                    if (screenName == null || screenName == string.Empty)
                    {
                        screenName = username;
                    }
                    long money = koins[i];
                    string line1 = String.Format("{0} - Koin: {1}", screenName, RallatorUtil.FormatCurrencyAndRoundUp(money));
                    ActionItem item = new ActionItem(-1, line1, username);
                    options.Add(item);
                    // Caps the list at 10 entries; i=9 is added and then the loop ends.
                    if (i >= maxInviteSize - 1)
                    {
                        break;
                    }
                }
                if (options.Count > 0)
                {
                    GameObject uiRoot = GameObject.Find("UI Root");
                    if (uiRoot == null)
                    {
                        return;
                    }

                    UnityEngine.Object prefab = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
                    GameObject panelSelectionObject = NGUITools.AddChild(uiRoot, (GameObject)prefab);
                    PanelSelection selection = panelSelectionObject.GetComponent<PanelSelection>();
                    selection.mSelectionItemClick = SelectionInviteClick;
                    selection.SetListActionItem("Mời chơi", options);
                }
                else
                {
                    ShowToastMessage("Không có người chơi rảnh");
                }
                break;

            case EventCode.POKER_JOIN_TABLE:
                PokerBuyIn((GambPlayer)kEvent.dataObject);
                break;

            // The stand-up list's first string is the username.
            case EventCode.POKER_STAND_UP:
                Debug.Log("SERVICE_POKER_STAND_UP onscene 9");
                CommonVectorValue standUpData = (CommonVectorValue)kEvent.dataObject;
                List<string> toLv = standUpData.lstStringValue;
                string standUpUsername = toLv[0];
                PokerPlayerStandUp(standUpUsername);
                if (IsMe(standUpUsername))
                {
                    mMePlaying = false;
                }
                break;

            // The bubble appears only for a seated sender; every message goes to the chat log.
            case EventCode.GAME_CHAT:
                CommonVectorValue chatData = (CommonVectorValue)kEvent.dataObject;
                List<string> chatList = chatData.lstStringValue;
                String usernameToChat = chatList[0];
                String chatMsg = chatList[1];
                int chatPos = GetServerPositionFromUsername(usernameToChat);
                Debug.Log("-------srv 6h pos = " + srv6hPos + "|" + chatPos);
                // chatPos -1 means the sender is not in the player list.
                if (mEffect != null && chatPos != -1)
                {
                    mEffect.AddChatToPos(srv6hPos, chatPos, chatMsg);
                }
                BaseScene bs = GameObject.FindObjectOfType<BaseScene>();
                bs.AddListChat(usernameToChat + " : " + chatMsg);
                break;

            // Parses a join response, re-checks whether a hand is running and adds the first
            // parsed player.
            case EventCode.LEAVE_TABLE_DONE:
                JoinTableResponse playerObject = (JoinTableResponse)kEvent.dataObject;
                ArrayList lstPlayer = TablesPokerScene.ParseListPlayer(playerObject);

                // Recomputed so a player joining during a hand is dimmed.
                foreach (BasePlayer pm in mArrPokerPlayer)
                {
                    if (pm.isPlaying)
                    {
                        mGamePlaying = true;
                    }
                }

                if (lstPlayer.Count > 0)
                {
                    PokerPlayer pp = (PokerPlayer)lstPlayer[0];
                    GameObject avtObj = GameObject.Find(PREFIX_AVATAR + pp.serverPos);
                    PlayerJoin(pp);
                    // A player joining mid-hand waits faded to 0.5 with a waiting status.
                    if (mGamePlaying)
                    {
                        AvatarPokerScript avatarObj = getAvatarScript(pp.serverPos);
                        if (avatarObj != null)
                        {
                            avatarObj.SetStatus("Đang chờ");
                        }
                        ChangeAlpha(avtObj, 0.5f);
                        Debug.Log("Change alpha di ma ======================");
                    }
                }
                // A countdown already running is left alone. A new 14-second countdown starts only
                // when a join brings the table to exactly two idle players with the timer stopped.
                if (mCountTimeCurrentState > 0 && !mGamePlaying)
                {
                }
                else if (!mGamePlaying && mArrPokerPlayer.Count == 2 && mCountTimeCurrentState <= 0)
                {
                    mCountTimeCurrentState = 14;
                }
                break;

            // Local leave loads the table list scene; another player's leave frees their seat.
            case EventCode.LEAVE_TABLE_DONE1:
                CommonVectorValue playerDa = (CommonVectorValue)kEvent.dataObject;
                List<string> users1 = playerDa.lstStringValue;
                List<long> balance1 = playerDa.lstIntValue;
                string username1 = users1[0];

                if (IsMe(username1))
                {
                    Application.LoadLevel("ScenePokerTables");
                }
                else
                {
                    for (int i = 0; i < mArrPokerPlayer.Count; i++)
                    {
                        PokerPlayer p = (PokerPlayer)mArrPokerPlayer[i];
                        if (p.username == username1)
                        {
                            PlayerLeaveTable(p.serverPos);
                            mDeck.ClearCard(p.serverPos);
                            mArrPokerPlayer.Remove(p);
                            break;
                        }
                    }
                    Debug.Log("EVENT_LEAVE_TABLE_DONE -> " + mArrPokerPlayer.Count);
                    // Dropping to one player stops the countdown; FixedUpdate then moves the 0 to
                    // -1.
                    if (mArrPokerPlayer.Count == 1 && mCountTimeCurrentState > 0)
                    {
                        mCountTimeCurrentState = 0;
                        LblTime.enabled = false;
                    }
                }
                break;

            // Values start with the folding seat; the ring stops and a local fold hides the
            // buttons.
            case EventCode.POKER_FOLD:
                CommonVectorValue fPb = (CommonVectorValue)kEvent.dataObject;
                List<long> lstFp = fPb.lstIntValue;
                int sPosIfp = (int)lstFp[0];
                PokerPlayer pPTurn1 = GetPlayer(sPosIfp);
                AvatarPokerScript avt1 = getAvatarScript(sPosIfp);
                if (avt1 != null)
                {
                    avt1.SetStatus("Bỏ tố");
                }
                StopAvatarRunTime(sPosIfp);
                String username1Ifp = GetPlayerUsername(sPosIfp);
                if (IsMe(username1Ifp))
                {
                    mActionBtnGroup.SetActiveGroup(-1, true);
                }
                break;

            // Values are [seat, balance, board pot, bet].
            case EventCode.POKER_BET:
                CommonVectorValue mPb = (CommonVectorValue)kEvent.dataObject;
                List<long> lst10 = mPb.lstIntValue;
                int sPosI10 = (int)lst10[0];
                long bal10 = lst10[1];
                long pkM10 = lst10[2];
                long curB10 = lst10[3];
                PokerPlayer betTurn = GetPlayer(sPosI10);
                // The local player's own bet clears mCurrentBet, since there is nothing left to
                // match.
                if (IsMe(betTurn.username))
                {
                    AvatarScript avatar = goMyAVatar.GetComponent<AvatarScript>();
                    if (avatar != null)
                    {
                        avatar.SetStatus("Tố " + RallatorUtil.FormatCurrencyAndRoundUp(curB10, 1000L));
                        mCoinPlayer = bal10;
                        mCurrentBet = 0;
                        avatar.SetKoin(bal10);
                    }
                }
                else
                {
                    AvatarPokerScript avatarO = getAvatarScript(sPosI10);
                    if (avatarO != null)
                    {
                        avatarO.SetStatus("Tố " + RallatorUtil.FormatCurrencyAndRoundUp(curB10, 1000L));
                        avatarO.SetKoin(bal10);
                        // Another player's bet becomes the amount to match.
                        mCurrentBet = curB10;
                    }
                }

                StopAvatarRunTime(sPosI10);
                String username10 = GetPlayerUsername(sPosI10);
                StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, sPosI10, curB10));
                mDeck.setBoardKoin(pkM10);
                if (IsMe(username10))
                {
                    mActionBtnGroup.SetActiveGroup(-1, true);
                    ChangeLabelBtnAction(string.Empty);
                }
                else
                {
                    // A new bet cancels a pre-selected bet-or-fold, or a call while still in the
                    // hand, so the player must choose again.
                    if (IdBtnChose == ACTION_BET_OR_FOLD || (IdBtnChose == ACTION_CALL && isPlay))
                    {
                        IsChose = false;
                        IdBtnChose = 100;
                        UnityEngine.Object.FindObjectOfType<ActionButtonGroup>().SendMessage("RefreshGrpBtnWaitingTurn", true);
                    }
                    Debug.Log(" thang khac tố , reset lai choseTố " + RallatorUtil.FormatCurrencyAndRoundUp(curB10, 1000L).ToString());
                    // Waiting labels show the new amount only while the local player is still in
                    // the hand.
                    if (isPlay)
                    {
                        ChangeLabelBtnAction(RallatorUtil.FormatCurrencyAndRoundUp(curB10, 1000L).ToString());
                    }
                }
                break;

            // Same layout and flow as POKER_BET, but mCurrentBet is left unchanged for other
            // players' calls.
            case EventCode.POKER_CALL:
                Debug.LogError("Event pocker theo");
                CommonVectorValue mCbt = (CommonVectorValue)kEvent.dataObject;
                List<long> lst11 = mCbt.lstIntValue;
                int sPosI11 = (int)lst11[0];
                long bal11 = lst11[1];
                long pkM11 = lst11[2];
                long curB11 = lst11[3];
                PokerPlayer callT = GetPlayer(sPosI11);
                if (IsMe(callT.username))
                {
                    AvatarScript avatar = goMyAVatar.GetComponent<AvatarScript>();
                    if (avatar != null)
                    {
                        avatar.SetStatus("Theo " + RallatorUtil.FormatCurrencyAndRoundUp(curB11, 1000L));
                        mCoinPlayer = bal11;
                        avatar.SetKoin(bal11);
                        mCurrentBet = 0;
                    }
                }
                else
                {
                    AvatarPokerScript avatarO = getAvatarScript(sPosI11);
                    if (avatarO != null)
                    {
                        avatarO.SetStatus("Theo " + RallatorUtil.FormatCurrencyAndRoundUp(curB11, 1000L));
                        avatarO.SetKoin(bal11);
                    }
                }

                StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, sPosI11, curB11));
                mDeck.setBoardKoin(pkM11);
                String usernameI11 = GetPlayerUsername(sPosI11);
                if (IsMe(usernameI11))
                {
                    mActionBtnGroup.SetActiveGroup(-1, true);
                }
                break;

            // A seat has revealed one card: the choice panel closes, the seat's ring stops, and a
            // face-down card plus the revealed card are laid.
            case EventCode.LIENG_ON_RESULT:
                if (scriptPnlChooseCard)
                {
                    scriptPnlChooseCard.ButtonCloseClick();
                }
                CommonVectorValue showResultFbPbr = (CommonVectorValue)kEvent.dataObject;
                List<long> lstResultFb = showResultFbPbr.lstIntValue;
                int sPosIresultFb = (int)lstResultFb[0];
                int cardOffsetId = (int)lstResultFb[1];

                String userResult = GetPlayerUsername(sPosIresultFb);
                if (IsMe(userResult))
                {
                    AvatarScript avatarObj = goMyAVatar.GetComponent<AvatarScript>();
                    avatarObj.StopTimeCircle();
                }
                else
                {
                    GameObject avtObj = GameObject.Find(PREFIX_AVATAR + sPosIresultFb);
                    if (avtObj != null)
                    {
                        AvatarPokerScript avatarObj = avtObj.GetComponent<AvatarPokerScript>();
                        if (avatarObj)
                        {
                            avatarObj.StopTimeCircle();
                        }
                    }
                }

                // The last dealt card that differs from the revealed one becomes cardIdHide.
                for (int i = 0; i < arrCardChoose.Count; i++)
                {
                    if (arrCardChoose[i] != cardOffsetId)
                    {
                        cardIdHide = arrCardChoose[i];
                    }
                }
                // The local seat's face-down card knows its id; others get -1.
                if (IsMe(userResult))
                {
                    mDeck.PlayerInitCards(srv6hPos, sPosIresultFb, true, cardIdHide);
                }
                else
                {
                    mDeck.PlayerInitCards(srv6hPos, sPosIresultFb, false, -1);
                }
                mDeck.PlayerInitCards(srv6hPos, sPosIresultFb, false, cardOffsetId);
                break;

            // Values are [seat, money]; the seat is shown as folded and faded to 0.5.
            case EventCode.LIENG_ON_FORCE_RESULT:
                CommonVectorValue fresultPb = (CommonVectorValue)kEvent.dataObject;
                List<long> lstFresult = fresultPb.lstIntValue;
                int sPosIf = (int)lstFresult[0];
                long pkMoney = lstFresult[1];
                BasePlayer pPOther = GetPlayer(sPosIf);
                if (!IsMe(pPOther.username))
                {
                    GameObject avtObj = GameObject.Find(PREFIX_AVATAR + sPosIf);
                    ChangeAlpha(avtObj, 0.5f);
                    AvatarPokerScript avatarObj = getAvatarScript(sPosIf);
                    if (avatarObj != null)
                    {
                        avatarObj.SetStatus("Úp bài");
                        avatarObj.SetKoin(pkMoney);
                    }
                }
                else
                {
                    ChangeAlpha(goMyAVatar, 0.5f);
                    AvatarScript myAvatar = goMyAVatar.GetComponent<AvatarScript>();
                    myAvatar.SetStatus("Úp bài");
                    this.isPlay = false;
                    Debug.LogError("upbai");
                    FindObjectOfType<ActionButtonGroup>().RefreshGrpBtnWaitingTurn(false);
                }
                break;

            // Restores names on playing avatars, then lays the cards given as [seat, card] pairs.
            case EventCode.CMD_FORCE_DISPLAY_CARD:
                CommonVectorValue disData = (CommonVectorValue)kEvent.dataObject;
                List<long> lstData = disData.lstIntValue;
                foreach (PokerPlayer bp in mArrPokerPlayer)
                {
                    if (IsMe(bp.username))
                    {
                        AvatarScript myAvatar = goMyAVatar.GetComponent<AvatarScript>();
                        if (bp.isPlaying)
                        {
                            myAvatar.SetNameOnAvatar();
                        }
                    }
                    else
                    {
                        AvatarPokerScript avatarObj = getAvatarScript(bp.serverPos);
                        if (bp.isPlaying && avatarObj)
                        {
                            avatarObj.SetNameOnAvatar();
                        }
                    }
                }
                // Pairs are read two at a time, so the list length must be even.
                for (int i = 0; i < lstData.Count; i += 2)
                {
                    int sPosIsfd = (int)lstData[i];
                    int cardOffset = (int)lstData[i + 1];
                    mDeck.PlayerInitCards(srv6hPos, sPosIsfd, false, cardOffset);
                    List<int> c = new List<int>();
                    List<GameObject> gol = (List<GameObject>)mDeck.htbListCard[sPosIsfd];
                    foreach (GameObject go in gol)
                    {
                        CardScript cs = go.GetComponent<CardScript>();
                        if (cs.cardId != -1)
                        {
                            c.Add(cs.cardId);
                        }
                    }
                }
                break;

            // Resets the hand flags, closes the choice panel, stops timers and plays the result
            // sequence.
            case EventCode.FORCE_END_GAME:
                countBuyIn = 0;
                if (scriptPnlChooseCard)
                {
                    scriptPnlChooseCard.ButtonCloseClick();
                }
                mGamePlaying = false;
                mMePlaying = false;
                mNeedToRegisterLeaveTable = false;
                StopAllAvatarRunTime();
                GambResultResponse gr = (GambResultResponse)kEvent.dataObject;
                List<GambPlayerResult> arrResult = gr.lstResult;
                StartCoroutine(ShowGameResult(arrResult));
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Maps a sitting position (0 bottom, 1 left, 2 and 3 top, 4 right) to local coordinates on a
    /// 640-unit-high virtual screen whose width follows the camera aspect.
    /// </summary>
    public Vector2 getPosOnScreenBySittingPos(int sittingPos)
    {
        float height = 640;
        float width = 640 * UICamera.mainCamera.aspect;
        float avatarW = 160;
        float avatarH = 120;
        // Example at 16:9: width is about 1137.8 and distace about 139.3, so top seats sit at x of
        // about minus and plus 208.9, and y 220.
        float distace = (width - 240 - 4 * avatarH) / 3;
        int s1 = 70;
        Vector2 pos = new Vector2(0, 0);
        // Seat 0 at y = -(640-70-320-80) = -170.
        if (sittingPos == 0)
        {
            pos.x = 0;
            pos.y = -(height - s1 - height / 2 - 160 / 2);
            return pos;
        }
        if (sittingPos == 1)
        {
            pos.x = -(width - PADDING_TOP - width / 2 - avatarH / 2);
            pos.y = 0;
            return pos;
        }
        if (sittingPos == 2)
        {
            pos.x = -distace / 2 - distace;
            pos.y = height - PADDING_TOP - height / 2 - avatarW / 2;
            return pos;
        }
        if (sittingPos == 3)
        {
            pos.x = distace / 2 + distace;
            pos.y = height - PADDING_TOP - height / 2 - avatarW / 2;
            return pos;
        }
        if (sittingPos == 4)
        {
            pos.x = width - PADDING_TOP - width / 2 - avatarH / 2 - 20;
            pos.y = 0;
            return pos;
        }
        // Any other sitting position maps to (0,0).
        return pos;
    }

    /// <summary>
    /// Codes without a label, including the blind codes, give an empty string.
    /// </summary>
    public string GetActionName(int action)
    {
        switch (action)
        {
            case ACT_CHECK:
                return TXT_ACTION_CHECK;

            case ACT_CALL:
                return TXT_ACTION_CALL;

            case ACT_BET:
                return TXT_ACTION_BET;

            case ACT_RAISE:
                return TXT_ACTION_RAISE;

            case ACT_FOLD:
                return TXT_ACTION_FOLD;

            default: return string.Empty;
        }
    }

    /// <summary>
    /// After the delay, finds the best hand among the local cards and highlights it once there are
    /// at least five.
    /// </summary>
    public IEnumerator GetCardTypeOnDealCommon(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (srv6hPos != -1)
        {
            List<int> myCard = mDeck.GetLstMyCard(srv6hPos);
            foreach (int cardId in myCard)
            {
                Debug.Log("my card =" + cardId);
            }
            bool cf = true;
            if (myCard.Count >= 5 && cf)
            {
                // The first element is the hand type and the rest are card ids, so the range from
                // index 1 is highlighted.
                List<int> card = PokerData.findMaxType(myCard);
                List<int> card1 = card.GetRange(1, card.Count - 1);
                Debug.Log("resuld count =" + card.Count + " - type= " + card[0]);
                mDeck.SetMyCardSelected(srv6hPos, card1);
            }
        }
    }

    /// <summary>
    /// Sends the chosen card id to the server.
    /// </summary>
    public void chooseCard(int cardId)
    {
        RallatorContext.GetInstance().session.xitoChooseCard(cardId);
    }

    /// <summary>
    /// Adds a player and shows their details without rotating the layout.
    /// </summary>
    private void PlayerJoin(PokerPlayer bp)
    {
        mArrPokerPlayer.Add(bp);
        ShowInfoOnAvatar(bp);
    }
}
