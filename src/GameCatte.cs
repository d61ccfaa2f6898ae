/*
 * Drives a five-seat card table scene (game code "catte") built on Unity and NGUI. Start creates
 * one avatar object per seat. SetupLayoutPoker then builds the action-button panel, the table
 * deck, the local hand panel and the effect panel, places every avatar relative to the local seat
 * and restores cards from the player list. Server messages reach OnDispatch, which switches on the
 * event id and updates the shared player list mArrPlayer, the seat avatars (found by name prefix
 * plus server seat), the deck, the hand and the active button group. Button and popup callbacks
 * send requests through the session; while onQueue is set, events other than id 8 wait in
 * eventsQueue until DoActionQueue replays them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

/// <summary>
/// Scene controller for the table. Avatars are found throughout with GameObject.Find on
/// PREFIX_AVATAR plus a server seat, so those names and the srvPos each avatar stores (set in
/// layoutAvatar and ShowSittingChoice) must stay in step.
/// </summary>
public class GameCatte : GambCommon
{
    private const int DEPTH_CARD_6h = 10;
    private const int DEPTH_EFFECT = 11;
    private const int BOX_CONFIRM_QUIT = 1;
    private const int DEPTH_ACTION_PANEL = 20;
    /// <summary>
    /// Client slot of the local player, which GetTblPs maps to 0; event 33 places the local
    /// player's table cards at this slot.
    /// </summary>
    public const int POS_6H = 0;

    /// <summary>
    /// Hand panel for the local player's cards; ButtonActionClick reads the selected card from it,
    /// and events 13 and 33 rebuild it.
    /// </summary>
    protected CardDragDropScript mCard6h;
    /// <summary>
    /// True while a hand is running. It is set by event 13, by any player marked playing at setup
    /// or in event 7, and cleared by results and by the new-game button.
    /// </summary>
    protected bool mGamePlaying = false;
    /// <summary>
    /// Whether the local player takes part in the current hand; ProcessRequestLeaveTable asks for
    /// confirmation only while this is true.
    /// </summary>
    protected bool mMePlaying = false;
    /// <summary>
    /// Quick-play flag shown in the host menu; flipped by the host action and overwritten from the
    /// server by event 29.
    /// </summary>
    protected bool mQuickPlay = false;
    protected EffectPokerPanel mEffect;

    protected ActionButtonGroup mActionBtnGroup;

    /// <summary>
    /// Players at the table, taken from StaticData at setup; event 7 adds entries and event 8
    /// removes them. Most lookups iterate it without a null check, so they rely on SetupLayoutPoker
    /// having found a list.
    /// </summary>
    protected ArrayList mArrPlayer;
    public bool actionRaiseIsBet = false;
    public bool actionRaiseOrBetIsOk = false;
    public bool actionCallIsCheck = false;
    public bool onRaiseIsAllIn = false;
    public long minRaise = 0;
    public GameObject goMyAVatar;
    public GameObject xitoType;
    /// <summary>
    /// While true, OnDispatch stores every event except id 8 in eventsQueue instead of handling it;
    /// DoActionQueue clears it before replaying.
    /// </summary>
    public bool onQueue = false;
    public bool actionCheckOrFoldChecked = false;
    public bool actionCallAnyChecked = false;
    public int srv6hPos;//serverPosition cua client
    private int iMyAction;
    private GameObject avt6h;

    private bool mTestGame = false;
    private long mMaxTo = 0;
    private long minNextTo = 0;
    public CatteDeck mDeck;
    private PanelChooseCard scriptPnlChooseCard;
    private List<int> mLstCardIdToFlip;
    private long minTo;
    private long maxTo;
    /// <summary>
    /// Set by event 353 to the chosen card that was not given away, and passed to the deck as the
    /// local player's hidden card.
    /// </summary>
    public int cardIdHide = -1;
    private bool isRegOut = false;
    private bool isUpdateState = false;
    /// <summary>
    /// Table stake shown in the info line; defaults to 1000 when StaticData holds none and is
    /// replaced by event 12.
    /// </summary>
    private long mBlind;
    protected System.Collections.Hashtable mapServerPosToClientPos = new Hashtable();
    protected System.Collections.Hashtable mapClientPosToAvatar = new Hashtable();
    protected System.Collections.Hashtable mapClientPosToInvite = new Hashtable();
    protected string mHostName = string.Empty;

    public int PADDING_TOP = 20;
    public int PADDING_LEFT = 10;
    public int PADDING_RIGHT = 10;
    public string PREFIX_AVATAR = "Avatar_";
    public float TIME_TURN = 30;

    /// <summary>
    /// Deferred server events in arrival order; DoActionQueue dispatches from index 0 and removes
    /// each one only after it has been handled.
    /// </summary>
    public List<KEvent> eventsQueue = new List<KEvent>();

    private const int ACTION_START = 1;
    private const int ACTION_READY = 2;
    private const int ACTION_NOT_READY = 3;
    private const int ACTION_DONE_GAME = 4;
    private const int ACTION_DANH = 5;
    private const int ACTION_THIEP = 6;
    private const int ACTION_SETTING = 7;

    /// <summary>
    /// -1 matches none of the groups registered in CreateActionGroup; handlers activate it when the
    /// local player has no move to make.
    /// </summary>
    private const int GROUP_NONE = -1;
    private const int GROUP_START = 111;
    private const int GROUP_READY = 1;
    private const int GROUP_NOT_READY = 2;
    private const int GROUP_END_GAME = 4;
    private const int GROUP_DROP = 5;

    public string poker_wait_next_game = "Ván bài sẽ bắt đầu trong giây lát.";
    public string poker_wait_next_game_2 = "Bàn đang chơi. Hãy chờ ít phút.";
    public string poker_wait_and_sit = "Hãy chọn vị trí để ngồi xuống bàn chơi.";
    public string poker_wait_player_to_play_next_game = "Hãy mời người khác vào bàn để ván chơi bắt đầu";
    public bool isResume = false;
    private bool isSendEventAnalytic = false;
    private float mLastInviteTime = 0;
    /// <summary>
    /// Incremented by each PokerPlayerReBuyIn call to lengthen that call's delay, so buy-in
    /// messages for several players appear one after another.
    /// </summary>
    private int countBuyIn = 0;

    /// <summary>
    /// Cleared to -1 by MatchResetGame when a new hand is prepared.
    /// </summary>
    public int dealerPosition = -1;
    protected System.Collections.Hashtable startPosOfAvatar = new Hashtable();
    /// <summary>
    /// Chosen cards that event 353 compares with the card given away to find cardIdHide.
    /// </summary>
    private List<int> arrCardChoose = new List<int>();
    /// <summary>
    /// Server seat of the empty slot the local player last clicked to sit on.
    /// </summary>
    private int lastPosition = -1;

    public override void Start()
    {
        base.Start();
        mHostName = string.Empty;
        // initLayouAvatar must run before SetupLayoutPoker: layoutAvatar, called from it, finds
        // every seat avatar by name and calls its components without a null check.
        initLayouAvatar();
        SetupLayoutPoker();

        GameObject goLogoTraCuuVi = GameObject.Find("AnchorTopLeft/ButtonMenu");
        GameObject panelTopLeft = GameObject.Find("AnchorTopLeft");
        GameObject mGoUIRoot = GameObject.Find("UI Root");
        // Without a UI Root the method returns here, so neither the game code nor TIME_TURN from
        // StaticData is stored.
        if (mGoUIRoot == null)
        {
            return;
        }
        RallatorContext.GetInstance().currentGameCode = "catte";
        TIME_TURN = StaticData.timeTurn;
        Debug.Log("START GAME XITO Game Catte");
    }

    void LateUpdate()
    {
        // The flag makes the screen log happen only on the first LateUpdate of this component.
        if (!isSendEventAnalytic)
        {
            isSendEventAnalytic = true;
            RemoteConfigDataFake.Instance.LogScreen("Screen_play_Xito_GameCatte");
        }
    }

    public void initStartPosOfAvatar()
    {
    }

    public override void OnConnectSuccess()
    {
    }

    private void initLayouAvatar()
    {
        Debug.Log("------aspect=" + UICamera.mainCamera.aspect);
        // Five seat avatars are made from the "AvatarPoker" prefab under "PanelAvatar", named
        // PREFIX_AVATAR plus index 0..4. Each is wired to ClickOnAvatar and first placed as if its
        // index were a client slot; layoutAvatar later moves them relative to the local seat.
        int sitPos = 5;
        Debug.Log("------aspect=" + sitPos);
        GameObject anchorAvatar = GameObject.Find("PanelAvatar");
        Debug.Log("-------- anchor" + anchorAvatar);
        UnityEngine.Object rspfAvarta = Resources.Load("AvatarPoker", typeof(UnityEngine.Object));
        for (int i = 0; i < sitPos; i++)
        {
            GameObject avtPanel = null;
            avtPanel = NGUITools.AddChild(anchorAvatar.gameObject, (GameObject)rspfAvarta);
            avtPanel.name = PREFIX_AVATAR + i;

            Vector2 pos = getPosOnScreenBySittingPos(i);
            AvatarPokerScript avtScript = avtPanel.GetComponent<AvatarPokerScript>();
            avtScript.SetCallBack(new AvatarPokerCallback(ClickOnAvatar));
            avtScript.MoveTo(pos);
        }
    }

    private void SetupLayoutPoker()
    {
        // Build order matters: the action panel comes first because CreateActionGroup and the
        // final SetActiveGroup use mActionBtnGroup. The deck precedes the hand because hand
        // delegates are assigned to mDeck, and both precede layoutAvatar, which calls
        // mDeck.xoayUser.
        GameObject goRoot = GameObject.Find("UI Root");
        GameObject goActionPanel = NGUITools.AddChild(goRoot);
        goActionPanel.name = "PanelGameAction";
        UIPanel panelAction = goActionPanel.AddComponent<UIPanel>();
        panelAction.depth = DEPTH_ACTION_PANEL;
        mActionBtnGroup = goActionPanel.AddComponent<ActionButtonGroup>();

        mArrPlayer = StaticData.listPlayer;
        mBlind = StaticData.tableBlind;
        // Any non-positive stake from StaticData falls back to 1000, so 0 or -5 both become 1000.
        if (mBlind <= 0)
        {
            mBlind = 1000;
        }
        mMaxTo = StaticData.maxTo;
        // With no player list outside test mode the method stops here, so the action groups, deck,
        // hand panel and effect panel are not created and mDeck, mCard6h and mEffect stay unset.
        if (mArrPlayer == null && !mTestGame)
        {
            return;
        }
        srv6hPos = -1;
        if (mArrPlayer != null)
        {
            // One pass finds the local player's server seat and the host name; if several entries
            // are flagged host, the last one in the list wins.
            foreach (BasePlayer bpl in mArrPlayer)
            {
                if (IsMe(bpl.username))
                {
                    srv6hPos = bpl.serverPos;
                }
                if (bpl.isHost)
                {
                    mHostName = bpl.username;
                }
            }
            // Client slots are computed only once the local seat is known. With local seat 3, seat
            // 1 gives 1 - 3 = -2, wrapped to 3, and seat 4 gives 1.
            if (srv6hPos != -1)
            {
                foreach (BasePlayer bpl in mArrPlayer)
                {
                    bpl.clientPos = GetTblPs(srv6hPos, bpl.serverPos);
                }
            }
        }

        // A spectator (no seat) sees every slot as a place to sit. A seated player starts with all
        // slots hidden, and ShowInfoOnAvatar below reveals the occupied ones.
        if (srv6hPos == -1)
        {
            SetAllAvatarOnSit();
        }
        else
        {
            HideAllAvatar();
        }

        mGamePlaying = false;

        CreateActionGroup();

        //-------------- DECK SETUP -----
        GameObject deck_go = GameObject.Find("UI Root");
        GameObject mDeckPanel = NGUITools.AddChild(deck_go);
        mDeckPanel.name = "PanelDeck";
        mDeckPanel.AddComponent<UIPanel>();
        mDeck = mDeckPanel.AddComponent<CatteDeck>();
        // The deck is given the seat-to-screen mapping so it can place cards beside the matching
        // avatar.
        mDeck.SetupPot();
        mDeck.GetAvatarPokerScreenPos = GetAvatarPokerScreenPosition;
        mDeckPanel.GetComponent<UIPanel>().depth = 1;

        //------------ CREATE CARD6h ----------
        {
            GameObject card6hPanel = NGUITools.AddChild(deck_go);
            card6hPanel.name = "PanelCard6h";
            UIPanel pan = card6hPanel.AddComponent<UIPanel>();
            pan.depth = DEPTH_CARD_6h;
            mCard6h = card6hPanel.AddComponent<CardDragDropScript>();

            mCard6h.SetModeCatte();
            // The deck places and removes local hand cards through these two delegates, so they
            // must be assigned before any card event arrives.
            mDeck.Get6hCardPostion = mCard6h.GetCardPostion;
            mDeck.DestroyListCard6h = mCard6h.DestroyListCard;

        }
        //================================

        //---------EFFECT -----------------
        GameObject effDeckPanel = NGUITools.AddChild(deck_go);
        effDeckPanel.name = "PanelEffect";
        UIPanel effPa = effDeckPanel.AddComponent<UIPanel>();
        effPa.depth = DEPTH_EFFECT;
        mEffect = effDeckPanel.AddComponent<EffectPokerPanel>();
        // Effects use the same seat-to-screen mapping as the deck, so bubbles and coin effects
        // line up with avatars and cards.
        mEffect.getAvatarPokerScreenPos = GetAvatarPokerScreenPosition;

        // Runs only after the deck exists, since layoutAvatar hands each seat's slot and position
        // to mDeck.
        layoutAvatar(srv6hPos);

        // Reset all cards
        int cardStackPos = -1;
        if (mArrPlayer != null)
        {
            // Every entry is cast to PokerPlayer here, so the list must hold that subtype or the
            // cast throws.
            foreach (PokerPlayer pokerPlayer in mArrPlayer)
            {
                // Overwritten for each player, so cardStackPos ends up as the last player's
                // cardStack value, which is placed at seat -1 after the loop.
                cardStackPos = pokerPlayer.cardStack;
                if (pokerPlayer.isPlaying)
                {
                    mGamePlaying = true;
                }
                ShowInfoOnAvatar(pokerPlayer);
                for (int j = 0; j < pokerPlayer.arrCard.Count; j++)
                {
                    int cardId = pokerPlayer.arrCard[j];
                    // Only other players' cards are restored here. Ids below 52 are drawn as
                    // unknown cards (-1), and ids of 52 and above have 52 subtracted, so 60
                    // becomes card 8.
                    if (!IsMe(pokerPlayer.username))
                    {
                        if (cardId < 52)
                        {
                            cardId = -1;
                        }
                        else
                        {
                            cardId = cardId - 52;
                        }
                        mDeck.PLayerOnCard(pokerPlayer.clientPos, cardId, false, true);
                    }
                }
            }
        }
        if (cardStackPos != -1)
        {
            mDeck.PLayerOnCard(-1, cardStackPos, false, true);
        }
        UpdateTableInfo();
        Debug.Log("------- Call update table info");
        isResume = StaticData.isResume;
        // A seated player with no hand running and nobody else at the table sees the invite
        // message. A seated player while a hand runs sees the wait message, or a resume request is
        // sent when StaticData.isResume is set. A player with no seat sees the sit message.
        if (srv6hPos != -1 && !mGamePlaying)
        {
            if (mArrPlayer.Count == 1)
            {
                AddTopMessage(poker_wait_player_to_play_next_game);
            }
        }
        else if (srv6hPos != -1 && mGamePlaying)
        {
            if (!isResume)
            {
                AddTopMessage(poker_wait_next_game_2);
            }
            else
            {
                RallatorContext.GetInstance().session.ResumeGame();
            }

        }
        else if (srv6hPos == -1)
        {
            AddTopMessage(poker_wait_and_sit);
        }
        // Between hands the host gets the start and settings buttons, while every other player
        // gets the ready button.
        if (!mGamePlaying)
        {
            if (AmIHost())
            {
                mActionBtnGroup.SetActiveGroup(GROUP_START);
            }
            else
            {
                mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
            }
        }
    }

    private void TestGame()
    {
        // Builds a deck panel on its own, without SetupPot, gives three cards to seat 0 through
        // PlayerInitCards, and logs what PokerData.findMaxType returns for a fixed five-card list.
        GameObject deck_go = GameObject.Find("UI Root");
        GameObject mDeckPanel = NGUITools.AddChild(deck_go);
        mDeckPanel.name = "PanelDeck";
        mDeckPanel.AddComponent<UIPanel>();
        mDeck = mDeckPanel.AddComponent<CatteDeck>();
        mDeck.GetAvatarPokerScreenPos = GetAvatarPokerScreenPosition;
        mDeckPanel.GetComponent<UIPanel>().depth = 1;
        mDeck.PlayerInitCards(1, 0, false, 9);
        mDeck.PlayerInitCards(1, 0, false, 19);
        mDeck.PlayerInitCards(1, 0, false, 29);

        List<int> maxCard = PokerData.findMaxType(new List<int>() { 50, 51, 49, 2, 1 });
        foreach (int a in maxCard)
        {
            Debug.Log("value = " + a);
        }
    }

    private void UpdateTableInfo()
    {
        // The info line joins the short title for the current game code, the table name and the
        // stake formatted by RallatorUtil with 1000000 as the second argument.
        string info = string.Format("{0} - Bàn:{1} - Cược: {2}", RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode), StaticData.tableName, RallatorUtil.FormatCurrencyAndRoundUp(mBlind, 1000000L));
        SetTableInfo(info);
    }

    public void CreateActionGroup()
    {
        // Registers five button groups with ActionButtonGroup, all routed to ButtonActionClick,
        // which switches on the ACTION_ ids given here. The GROUP_ ids are what later
        // SetActiveGroup calls switch between.
        Debug.Log("-----mActionBtnGroup " + mActionBtnGroup);
        // add START group
        ButtonBaseCallback actionBtnCallBack = new ButtonBaseCallback(ButtonActionClick);

        List<ActionItem> listAction_START = new List<ActionItem>();
        listAction_START.Add(new ActionItem(ACTION_START, "Bắt đầu"));
        listAction_START.Add(new ActionItem(ACTION_SETTING, "Cài đặt"));
        mActionBtnGroup.AddActionGroup(GROUP_START, listAction_START, actionBtnCallBack, false);

        // add READY group
        List<ActionItem> listAction_READY = new List<ActionItem>();
        listAction_READY.Add(new ActionItem(ACTION_NOT_READY, "Bỏ sẵn sàng"));
        mActionBtnGroup.AddActionGroup(GROUP_READY, listAction_READY, actionBtnCallBack, false);

        // add NOT READY group
        List<ActionItem> listAction_NOT_READY = new List<ActionItem>();
        listAction_NOT_READY.Add(new ActionItem(ACTION_READY, "Sẵn sàng"));
        mActionBtnGroup.AddActionGroup(GROUP_NOT_READY, listAction_NOT_READY, actionBtnCallBack, false);

        // add END GAME group
        List<ActionItem> listAction_END = new List<ActionItem>();
        listAction_END.Add(new ActionItem(ACTION_DONE_GAME, "Ván mới"));
        mActionBtnGroup.AddActionGroup(GROUP_END_GAME, listAction_END, actionBtnCallBack, false);

        // add Danh
        List<ActionItem> listAction_DANH = new List<ActionItem>();
        listAction_DANH.Add(new ActionItem(ACTION_DANH, "Đánh bài"));
        listAction_DANH.Add(new ActionItem(ACTION_THIEP, "Thiệp bài"));
        mActionBtnGroup.AddActionGroup(GROUP_DROP, listAction_DANH, actionBtnCallBack, false);
    }

    public void ButtonHelpClick(GameObject go)
    {
        // Opens the help prefab under the left popup anchor; nothing happens if that anchor is
        // missing.
        GameObject goRoot = GameObject.Find("PanelPopup/AnchorLeft");
        if (goRoot == null)
        {
            return;
        }
        UnityEngine.Object ro = Resources.Load("PanelHelpMb", typeof(UnityEngine.Object));
        GameObject goPannel = NGUITools.AddChild(goRoot, (GameObject)ro);
    }

    private void LiengToSelected(long koin)
    {
        // Sends the chosen amount to the session as a raise for this table.
        RallatorContext.GetInstance().session.LiengTo(koin);
    }

    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        // Each button carries the ACTION_ id it was registered with, and that id selects the
        // branch. Most branches show a one-second loading box before sending the request.
        ButtonBaseScript btnScript = goBtn.GetComponent<ButtonBaseScript>();
        Debug.Log("------ button action click :" + btnScript.buttonId);
        switch (btnScript.buttonId)
        {
            case ACTION_SETTING:
                ShowHostActionMenu();
                break;
            case ACTION_DANH:
                // Playing a card needs exactly one selected card in the hand; with none or
                // several, only a toast is shown and nothing is sent.
                List<int> selectCard = mCard6h.GetSelectedCard(false);
                if (selectCard.Count == 1)
                {
                    int card = selectCard[0];
                    ShowDelayLoadingBox(1);
                    RallatorContext.GetInstance().session.PhomDropCard(card);
                }
                else
                {
                    ShowToastMessage("Hãy nhấc một quân bài lên");
                }
                break;
            case ACTION_START:
                ShowDelayLoadingBox(1);
                RallatorContext.GetInstance().session.StartGame();
                break;
            case ACTION_THIEP:
                ShowDelayLoadingBox(1);
                // Same single-card rule for the Thiep action, reusing selectCard declared in the
                // DANH branch, since all switch sections share one scope.
                selectCard = mCard6h.GetSelectedCard(false);
                if (selectCard.Count == 1)
                {
                    int card = selectCard[0];
                    ShowDelayLoadingBox(1);
                    RallatorContext.GetInstance().session.catteThiep(card);
                }
                else
                {
                    ShowToastMessage("Hãy nhấc một quân bài lên");
                }
                break;
            case ACTION_READY:
            case ACTION_NOT_READY:
                // Clears both the table and the hand before toggling ready, so leftover cards from
                // the finished hand disappear before the server answers.
                mDeck.ClearCard();
                mCard6h.ClearCard();
                ShowDelayLoadingBox(1);
                RallatorContext.GetInstance().session.ToggleReady();
                break;
            case ACTION_DONE_GAME:
                // On new game the host returns to the start group, while any other player gets the
                // ready group and also sends ToggleReady at once.
                mGamePlaying = false;
                mDeck.ClearCard();
                mCard6h.ClearCard();
                if (AmIHost())
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_START);
                }
                else
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
                }
                if (!AmIHost())
                {
                    ShowDelayLoadingBox(1);
                    RallatorContext.GetInstance().session.ToggleReady();
                }
                break;
        }
    }

    private void NewBlindSet(long koin)
    {
        // Callback given to the change-stake panel from the host menu; sends the chosen amount as
        // a PokerBet.
        RallatorContext.GetInstance().session.PokerBet(koin);
    }

    public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult)
    {

        // Coroutine started by event 14. After a one-second pause it clears the playing flags and,
        // for each result entry, plays hand effects, reveals cards, updates balances and shows
        // money changes. It then activates the new-game button and carries out a leave request
        // made during the hand.
        yield return new WaitForSeconds(1);
        mGamePlaying = false;
        mNeedToRegisterLeaveTable = false;
        mMePlaying = false;
        SoundMng.GetInstance().PlaySoundWin();
        int count = 1;
        foreach (GambPlayerResult result in arrResult)
        {
            string playerUsername = result.username;
            long balance = result.balance;
            long earnMoney = result.money;
            int ketqua = result.tlThoi;
            // tlThoi packs two digits, each minus one: 23 gives tung = 1 and thiep = 2. A value of
            // 0 gives -1 for both, which matches no effect below.
            int tung = ketqua / 10 - 1;
            int thiep = ketqua % 10 - 1;
            int nHit = result.bigWinner;//-1:normal,0:tung tung,1:4th,2:cung chat,3:5 quan bai
            BasePlayer bpl = GetPlayer(playerUsername);
            // The player is looked up by username. Card placement uses the client slot, while
            // effects and balance updates use the server seat.
            int clientPos = GetClientPosFromServerPos(bpl.serverPos);
            int serverPos = bpl.serverPos;
            if (nHit == 0)
            {
                mEffect.AddEffectToPos(srv6hPos, serverPos, "catte_thangtung");
            }
            else if (nHit == 1)
            {
                mEffect.AddEffectToPos(srv6hPos, serverPos, "catte_tuquy");
            }
            else if (nHit == 2)
            {
                mEffect.AddEffectToPos(srv6hPos, serverPos, "catte_cungchat");
            }
            else if (nHit == 3)
            {
                mEffect.AddEffectToPos(srv6hPos, serverPos, "catte_5quan");
            }

            if (tung == 1)
            {
                mEffect.AddEffectToPos(srv6hPos, serverPos, "catte_tung1a");
            }
            if (tung == 2)
            {
                mEffect.AddEffectToPos(srv6hPos, serverPos, "catte_tung2a");
            }
            if (thiep == 1)
            {
                mEffect.AddEffectToPos(srv6hPos, serverPos, "catte_thiep1a");
            }
            if (thiep == 2)
            {
                mEffect.AddEffectToPos(srv6hPos, serverPos, "catte_thiep2a");
            }
            if (thiep == 3)
            {
                mEffect.AddEffectToPos(srv6hPos, serverPos, "catte_thiep3a");
            }


            List<int> listCardArr = result.lstCardId;
            // With a special hand (nHit above 0), all listed cards of other players are placed
            // face up. Otherwise one card is flipped: the second if exactly two are listed, else
            // the first.
            if (nHit > 0)
            {
                foreach (int cardId in listCardArr)
                {
                    if (!IsMe(playerUsername))
                    {
                        mDeck.PLayerOnCard(clientPos, cardId, false, true);
                    }
                }
            }
            else
            {
                int cardShow = -1;
                if (listCardArr.Count == 2)
                {
                    cardShow = listCardArr[1];
                }
                else
                {
                    cardShow = listCardArr[0];
                }
                if (cardShow != -1)
                {
                    mDeck.PlayerFlipCard(clientPos, cardShow);
                }

            }
            // Writes the balance to the seat avatar and player record first; the branch below also
            // updates the separate avatar used for the local player.
            UpdatePlayerBalance(serverPos, balance);
            //------ update money on avatar -----
            if (IsMe(playerUsername))
            {
                AvatarScript avatarScript = goMyAVatar.GetComponent<AvatarScript>();
                if (avatarScript != null)
                {
                    avatarScript.SetKoin(balance);
                }
            }
            else
            {
                AvatarPokerScript avatarScript = getAvatarScript(serverPos);
                if (avatarScript != null)
                {
                    avatarScript.SetKoin(balance);
                }
            }
            //---------------
            if (earnMoney != 0)
            {
                mEffect.AddKoinEffectToPos(srv6hPos, serverPos, earnMoney);
            }
        } //endfor

        mActionBtnGroup.SetActiveGroup(GROUP_END_GAME);
        // A leave request registered during the hand is carried out only once results are shown.
        if (mRegToLeaveTable)
        {
            ProcessRequestLeaveTable();
        }
    }

    /**chuyen tu server vi sang client*/
    private int GetTblPs(int srv6hPos, int srvPos)
    {
        // Rotates a server seat into a client slot so the local seat becomes 0 on a five-seat
        // table. With local seat 3, seat 1 gives -2 + 5 = 3, and seat 4 gives 1.
        int cliPos = 0;
        cliPos = srvPos - srv6hPos;
        if (cliPos < 0)
        {
            cliPos = cliPos + 5;
        }
        return cliPos;
    }

    private IEnumerator FlipCard(List<int> lstCardId, int point)
    {
        // Only waits one second; no card is flipped here.
        yield return new WaitForSeconds(1);
    }

    private string GetLiengPointTitle(int point)
    {
        // Maps the special point codes -1, 1000, 2000 and 3000 to fixed titles; any other value is
        // shown as the number followed by a word, so 7 gives "7 điểm".
        string title = string.Empty;
        switch (point)
        {
            case -1:
                title = "Úp bỏ";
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

    public Vector2 GetAvatarPokerScreenPosition(int srv6hPos, int srvPos)
    {
        // Same rotation as GetTblPs, but the wrap size comes from StaticData.maxPlayer and is
        // applied only when that is 9 or 5. With five seats, local seat 4 and seat 0, the
        // difference is -4, wrapped to 1, then turned into a screen position.
        int cliPos = 0;
        cliPos = srvPos - srv6hPos;
        if (cliPos < 0)
        {
            if (StaticData.maxPlayer == 9)
            {
                cliPos = cliPos + 9;
            }
            if (StaticData.maxPlayer == 5)
            {
                cliPos = cliPos + 5;
            }

        }
        return getPosOnScreenBySittingPos(cliPos);
    }

    //----------- Event Handle -------
    public void ButtonChatClick()
    {
        // The chat input opens only when the local player is in the player list, so a spectator's
        // click does nothing.
        foreach (PokerPlayer bpl in mArrPlayer)
        {
            if (IsMe(bpl.username))
            {
                ShowChatInput();
                return;
            }
        }
    }

    public void LoadInviteList()
    {
        // Asks the server for players who can be invited; the answer arrives as event 141.
        RallatorContext.GetInstance().session.RequestListInvite();
    }

    public void ButtonInviteClick()
    {
        // Throttles invite requests to one per 10 seconds of Time.time, where 0 means no request
        // yet. Last request at 12.0 and a click at 18.0 gives 6 < 10, so a toast is shown; a click
        // at 22.5 sends the request and stores 22.5.
        float timeLimit = 10;
        if (mLastInviteTime != 0 && (Time.time - mLastInviteTime < timeLimit))
        {
            if (RallatorContext.GetInstance().mCurrentScence != null)
            {
                RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi 10s để thực hiện tiếp thao tác này");
            }
            return;
        }
        mLastInviteTime = Time.time;
        RallatorContext.GetInstance().session.RequestListInvite();
    }

    //---------- Delegate Event Handle ------------
    protected void ClickOnAvatar(bool isSitDown, int srvPos)
    {
        // Callback from every seat avatar. A true isSitDown means an empty slot was clicked, and
        // seat -1 there opens the invite list; false means an occupied avatar was clicked and its
        // info panel is shown.
        Debug.Log("--------pos =" + isSitDown + "|" + srvPos);
        if (isSitDown)// ngoi xuong
        {
            if (srvPos == -1)
            {
                ButtonInviteClick();
            }
            else
            {

                lastPosition = srvPos;
                // Buy-in ceiling is 400 times the stake, capped at the current balance: stake 1000
                // and balance 250000 gives 250000 instead of 400000.
                long maxBuyIn = mBlind * 400;
                if (maxBuyIn > RallatorContext.GetInstance().balance)
                {
                    maxBuyIn = RallatorContext.GetInstance().balance;
                }
            }
        }
        else // show info
        {
            BasePlayer bspl = GetPlayer( srvPos);
            if (bspl != null)
            {
                GameObject panelRoot = GameObject.Find("UI Root");
                if (panelRoot == null)
                {
                    return;
                }
                // The make-friend button stays visible only when the local player is in the player
                // list.
                bool isParticpatingInspectPlayer = false;
                for (int i = 0; i < mArrPlayer.Count; i++)
                {
                    if (IsMe(((BasePlayer)mArrPlayer[i]).username))
                    {
                        isParticpatingInspectPlayer = true;
                    }
                }

                UnityEngine.Object playerInfo = Resources.Load("PanelPlayerInfo", typeof(UnityEngine.Object));
                GameObject infoInstance = NGUITools.AddChild(panelRoot, (GameObject)playerInfo);

                // The info panel is added first; SetPlayerInfo and the button rule run only if the
                // avatar for that seat is found.
                GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + srvPos);
                if (selectedAvt != null)
                {
                    AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
                    Texture2D avatarTexture = ava.textureAvt;
                    PanelPlayerInfo playerInfoScript = infoInstance.GetComponent<PanelPlayerInfo>();
                    playerInfoScript.SetPlayerInfo(bspl, false, avatarTexture);
                    if (!isParticpatingInspectPlayer)
                    {
                        playerInfoScript.HideBtnMakeFriend();
                    }
                }
            }
        }
    }

    public PokerPlayer GetPlayer(string username)
    {
        // Linear search by username; returns null when the list is missing or nobody matches.
        // Entries are cast to PokerPlayer.
        if (mArrPlayer == null)
        {
            return null;
        }
        foreach (PokerPlayer p in mArrPlayer)
        {
            if (username == p.username)
            {
                return p;
            }
        }
        return null;
    }

    public PokerPlayer GetPlayer(int srvPos)
    {
        // Same search by server seat; null for an empty seat or a missing list.
        if (mArrPlayer == null)
        {
            return null;
        }
        foreach (PokerPlayer p in mArrPlayer)
        {
            if (srvPos == p.serverPos)
            {
                return p;
            }
        }
        return null;
    }

    public string GetPlayerUsername(int srvPos)
    {
        // Returns null when no player holds the seat; unlike GetPlayer there is no check for a
        // missing list.
        foreach (PokerPlayer p in mArrPlayer)
        {
            if (p.serverPos == srvPos)
            {
                return p.username;
            }
        }
        return null;
    }

    protected void HideAllAvatar()
    {
        Debug.Log("--------hide all avatar");
        // Loops over indices 0 to 8 while initLayouAvatar creates five avatars; indices without an
        // object are skipped by the null check.
        for (int i = 0; i < 9; i++)
        {
            GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + i);
            if (selectedAvt != null)
            {
                AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
                ava.setStatus(AvatarPokerScript.STATUS_HIDDEN);
            }
        }
    }

    protected void SetAllAvatarOnSit()
    {
        Debug.Log("--------hide all avatar");
        // Marks every existing seat avatar as a place to sit, which is the spectator's starting
        // view from SetupLayoutPoker.
        for (int i = 0; i < 9; i++)
        {
            GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + i);
            if (selectedAvt != null)
            {
                AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
                ava.setStatus(AvatarPokerScript.STATUS_SITTING);
            }
        }
    }

    protected void SetAvatarRunTime(float time)
    {
        // Sets the timer length on all seat avatars and the local avatar without starting them;
        // event 29 uses it when the turn time changes.
        for (int i = 0; i < 9; i++)
        {
            GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + i);
            if (selectedAvt != null)
            {
                AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
                ava.SetTotalTimeRun(time);
            }
        }
        AvatarScript myAtars = goMyAVatar.GetComponent<AvatarScript>();
        myAtars.SetTotalTimeRun(time);
    }

    protected void StopAllAvatarRunTime()
    {
        // Stops the timer ring on every seat and on the local avatar; event handlers call it
        // before starting the next player's timer.
        for (int i = 0; i < 9; i++)
        {
            GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + i);
            if (selectedAvt != null)
            {
                AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
                ava.StopTimeCircle();
            }
        }
        AvatarScript myAtars = goMyAVatar.GetComponent<AvatarScript>();
        myAtars.StopTimeCircle();
    }
    protected void StartAvatarRunTime(int srvPos)
    {
        // Starts the seat avatar's timer only when its stored srvPos equals the seat, and also the
        // local avatar's timer when that seat belongs to the local player.
        GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (selectedAvt != null)
        {
            AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
            if (ava.srvPos == srvPos)
            {
                ava.SetTotalTimeRun(TIME_TURN);
                ava.RunTimeCicle();
            }

        }
        string username = GetPlayerUsername(srvPos);
        if (IsMe(username))
        {
            AvatarScript myAtars = goMyAVatar.GetComponent<AvatarScript>();
            myAtars.SetTotalTimeRun(TIME_TURN);
            myAtars.RunTimeCicle();
        }
    }

    protected AvatarPokerScript getAvatarScript(int srvPos)
    {
        Debug.Log("------ avatar pos " + PREFIX_AVATAR + srvPos);
        // Returns null when no avatar has that name or when its stored srvPos differs from the
        // requested seat.
        GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (selectedAvt != null)
        {
            AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
            if (ava.srvPos == srvPos)
            {
                return ava;
            }

        }
        Debug.Log("--------- srvPos null " + srvPos);
        return null;
    }

    protected void StopAvatarRunTime(int srvPos)
    {
        // Stops the seat avatar's timer when its srvPos matches, plus the local avatar's timer
        // when the seat is the local player's.
        GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (selectedAvt != null)
        {
            AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
            if (ava.srvPos == srvPos)
                ava.StopTimeCircle();
        }
        string username = GetPlayerUsername(srvPos);
        if (IsMe(username))
        {
            AvatarScript myAtars = goMyAVatar.GetComponent<AvatarScript>();
            myAtars.StopTimeCircle();
        }
    }

    protected override void ProcessRequestLeaveTable()
    {
        // While the local player is in a hand, leaving needs a yes on confirm box
        // BOX_CONFIRM_QUIT, handled by ConfirmBoxClose. Otherwise the table is left and
        // "SceneTables" loads at once.
        if (mMePlaying)// dang choi
        {
            ShowConfirmBox(BOX_CONFIRM_QUIT, new ConfirmBoxCallback(ConfirmBoxClose), "Bạn sẽ bị phạt nếu rời bàn lúc ván chơi chưa kết thúc?");
        }
        else
        {
            RallatorContext.GetInstance().session.LeaveTable();
            ShowLoadingBox();
            Application.LoadLevel("SceneTables");
        }

    }

    public void ConfirmBoxClose(int boxId, bool yesClick)
    {
        // Only a yes on the quit box leaves; any other box id or a no answer is ignored.
        if (boxId == BOX_CONFIRM_QUIT && yesClick)
        {
            RallatorContext.GetInstance().session.LeaveTable();
            ShowLoadingBox();
            Application.LoadLevel("SceneTables");
        }
    }

    protected void CheckHost()
    {
        // Refreshes the host icon on every seated player's avatar after mHostName changes; the
        // local player's icon sits on goMyAVatar.
        foreach (BasePlayer bpl in mArrPlayer)
        {
            if (IsMe(bpl.username))
            {
                AvatarScript avatarScript = goMyAVatar.GetComponent<AvatarScript>();
                avatarScript.CheckShowHostIcon(mHostName);
            }
            else
            {
                GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + bpl.serverPos);
                if (selectedAvt != null)
                {
                    AvatarPokerScript avatarScript = selectedAvt.GetComponent<AvatarPokerScript>();
                    avatarScript.CheckShowHostIcon(mHostName);
                }
            }
        }
    }

    protected void ShowInfoOnAvatar(PokerPlayer bp)
    {
        Debug.Log("-----------join table = " + bp.serverPos);
        // The local player's seat avatar is switched to STATUS_DEPTH_HIDDEN and remembered in
        // avt6h, and the details go to the separate goMyAVatar. Another player's seat avatar is
        // shown and filled only if it is found.
        GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + bp.serverPos);
        if (IsMe(bp.username))
        {
            avt6h = selectedAvt;
            goMyAVatar.SetActive(true);
            AvatarPokerScript avatarScript = selectedAvt.GetComponent<AvatarPokerScript>();
            avatarScript.setStatus(AvatarPokerScript.STATUS_DEPTH_HIDDEN);
            AvatarScript myAtars = goMyAVatar.GetComponent<AvatarScript>();
            myAtars.SetAvatarInfo(bp.serverPos, bp.screenName, bp.username, bp.avatarName, bp.pokerMoney, bp.vipLevel);
            myAtars.CheckShowHostIcon(mHostName);

        }
        else if (selectedAvt != null)
        {
            AvatarPokerScript avatarScript = selectedAvt.GetComponent<AvatarPokerScript>();
            avatarScript.setStatus(AvatarPokerScript.STATUS_NORMAL);
            avatarScript.SetAvatarInfo(bp.serverPos, bp.screenName, bp.username, bp.avatarName, bp.pokerMoney, bp.vipLevel);
            avatarScript.CheckShowHostIcon(mHostName);

        }
    }

    private void KoinBlindSet(long koin)
    {
        // Sends a new stake to the server.
        RallatorContext.GetInstance().session.SetBlind(koin);
    }

    protected virtual void ButtonActionHostClick(int btnId)
    {
        // Ids come from the host menu: 1 changes the stake, 2 kicks a player, 3 sets a password, 4
        // sets the player count, and 5 toggles quick play.
        Debug.Log("----------- Button Action Host Gamb4 Click: " + btnId);
        switch (btnId)
        {
            case 1:
                ShowPanelChangeBlind(NewBlindSet);
                break;
            case 2:
                ShowKickDialog(mArrPlayer);
                break;
            case 4:
                GameObject panelRoot = GameObject.Find("UI Root");
                if (panelRoot == null)
                {
                    return;
                }
                List<ActionItem> lstAction = new List<ActionItem>();
                // The loop runs once, so the only choice offered is five players, matching the
                // five seats.
                for (int i = 5; i <= 5; i++)
                {

                    lstAction.Add(new ActionItem(-1, i + " người chơi", i));
                }
                UnityEngine.Object actSelectionOb = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
                GameObject actPanel = NGUITools.AddChild(panelRoot, (GameObject)actSelectionOb);
                PanelSelection actSelection = actPanel.GetComponent<PanelSelection>();
                actSelection.mSelectionItemClick = SelectionSetPlayerClick;
                actSelection.SetListActionItem("Số người chơi", lstAction);
                break;
            case 3:
                GameObject panelPopup = GameObject.Find("UI Root");
                if (panelPopup == null)
                {
                    return;
                }
                UnityEngine.Object pwdOb = Resources.Load("PanelPassword", typeof(UnityEngine.Object));
                GameObject pwdPanel = NGUITools.AddChild(panelPopup, (GameObject)pwdOb);
                PanelPassword pwdInput = pwdPanel.GetComponent<PanelPassword>();
                pwdInput.mPasswordInputDone = TablePasswordSet;
                pwdInput.SetTitle("Đặt mật khẩu");
                break;
            case 5:
                // Flips the local flag and sends the new value; event 29 later sets the flag again
                // from the server's answer.
                mQuickPlay = !mQuickPlay;
                // send request to set/unset quick play mode
                RallatorContext.GetInstance().session.SetQuickPlayMode(mQuickPlay);
                break;
        }
    }

    protected void ShowHostActionMenu()
    {
        // Opens the host menu under the right popup anchor, showing the current quick-play state,
        // with ButtonActionHostClick as its callback; nothing happens if the anchor is missing.
        GameObject panelPopup = GameObject.Find("PanelPopup/AnchorRight");
        if (panelPopup == null)
        {
            return;
        }
        UnityEngine.Object playerInfo = Resources.Load("PanelHostMenu", typeof(UnityEngine.Object));
        GameObject infoInstance = NGUITools.AddChild(panelPopup, (GameObject)playerInfo);

        PanelHostMenu playerInfoScript = infoInstance.GetComponent<PanelHostMenu>();
        playerInfoScript.ChangeQuickPlayState(mQuickPlay);
        playerInfoScript.callback = ButtonActionHostClick;
    }

    protected void PlayerLeaveTable(int srvPos)
    {
        // The freed seat avatar is hidden when the local player is in the list (seated) and
        // becomes a sitting slot when the local player is only watching, matching the first choice
        // made in SetupLayoutPoker.
        Debug.Log("PlayerLeaveTable = " + srvPos);
        GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (selectedAvt != null)
        {
            AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
            bool isMe = false;
            foreach (PokerPlayer bpl in mArrPlayer)
            {
                if (IsMe(bpl.username))
                {
                    isMe = true;
                }
            }
            if (isMe)
            {
                ava.setStatus(AvatarPokerScript.STATUS_HIDDEN);
            }
            else
            {
                ava.setStatus(AvatarPokerScript.STATUS_SITTING);
            }

        }
        mDeck.RemoveDealerWhenPlayerLeave(srvPos);
    }

    protected void CheckShowInvite()
    {
        int[] arr = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
    }

    protected bool AmIHost()
    {
        // Host status is decided only by comparing the logged-in username with mHostName, so an
        // empty host name never matches a real username.
        if (RallatorContext.GetInstance().username == mHostName)
        {
            return true;
        }
        return false;
    }

    public int GetServerPositionFromUsername(string username)
    {
        // Returns -1 when no player has that username; null entries are skipped.
        foreach (PokerPlayer player in mArrPlayer)
        {
            if (player != null && player.username.Equals(username))
            {
                return player.serverPos;
            }
        }
        return -1;
    }

    protected virtual void PlayerChangeReadyStatus(string username, bool ready)
    {
        Debug.Log("-------Gamb usrname " + username + " . Change ready status: " + ready);
        // The host ignores its own ready changes because it uses the start group instead of the
        // ready toggle. Any other local player switches between the unready and ready buttons.
        int srvPos = GetServerPositionFromUsername(username);
        if (IsMe(username))
        {
            if (AmIHost())
            {
                return;
            }
            AvatarScript ava = goMyAVatar.GetComponent<AvatarScript>();
            ava.SetReady(ready);
            if (ready)
            {
                mActionBtnGroup.SetActiveGroup(GROUP_READY);
            }
            else
            {
                mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
            }
        }
        else
        {
            AvatarPokerScript playerAva = getAvatarScript(srvPos);
            playerAva.SetReady(ready);
        }
    }

    protected void SetNameOnAvatar(int srvPos)
    {
        // The local player's name is refreshed on goMyAVatar; other players' names are refreshed
        // on their seat avatar, if it is found.
        BasePlayer player = GetPlayer(srvPos);
        if (!IsMe(player.username))
        {
            GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + srvPos);
            if (selectedAvt == null)
            {
                return;
            }
            AvatarPokerScript playerAva = selectedAvt.GetComponent<AvatarPokerScript>();
            playerAva.SetNameOnAvatar();
        }
        else
        {

            AvatarScript ava = goMyAVatar.GetComponent<AvatarScript>();
            ava.SetNameOnAvatar();
        }
    }

    protected void SetStatusOnAvatar(int srvPos, string strStt)
    {
        // Sets status text on the seat avatar only, not on goMyAVatar, and does nothing if the
        // seat has no avatar object.
        GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (selectedAvt == null)
        {
            return;
        }
        AvatarPokerScript playerAva = selectedAvt.GetComponent<AvatarPokerScript>();
        playerAva.SetStatus(strStt);
    }

    protected void UpdatePlayerCurrentBlind(int srvPos, long currentBlind)
    {
        // Stores the player's current bet on the record only; nothing on screen changes here.
        PokerPlayer player = GetPlayer(srvPos);
        if (player != null)
        {
            player.currentBlind = currentBlind;
        }
    }

    protected void UpdatePlayerPokerMoney(int srvPos, long pokerMoney)
    {
        // If the seat avatar is not found, the method returns before the player record is touched,
        // so neither view nor data changes.
        GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (selectedAvt == null)
        {
            return;
        }
        AvatarPokerScript playerAva = selectedAvt.GetComponent<AvatarPokerScript>();
        playerAva.SetKoin(pokerMoney);
        PokerPlayer player = GetPlayer(srvPos);
        if (player != null)
        {
            player.pokerMoney = pokerMoney;
        }
    }

    protected void UpdatePlayerBalance(int srvPos, long balance)
    {

        // Same early return when the avatar is missing. Otherwise both balance and pokerMoney
        // receive the new value, and for the local player the own avatar and the context balance
        // are updated too.
        GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (selectedAvt == null)
        {
            return;
        }
        AvatarPokerScript playerAva = selectedAvt.GetComponent<AvatarPokerScript>();
        playerAva.SetKoin(balance);
        PokerPlayer player = GetPlayer(srvPos);
        if (player != null)
        {
            player.balance = balance;
            player.pokerMoney = balance;
        }
        if (player != null && IsMe(player.username))
        {
            AvatarScript ava = goMyAVatar.GetComponent<AvatarScript>();
            ava.SetKoin(balance);
            RallatorContext.GetInstance().balance = balance;
        }
    }

    protected void SelectionInviteClick(object tag)
    {
        // The tag is the username placed on each entry of the invite list built in event 141.
        string username = (string)tag;
        Debug.Log("------------ Invite : " + username);
        RallatorContext.GetInstance().session.InvitePlayer(username);
    }

    protected void TablePasswordSet(string pwd)
    {
        RallatorContext.GetInstance().session.SetTablePwd(pwd);
    }

    protected void SelectionSetPlayerClick(object tag)
    {
        // The tag is the int count placed on the entry built in host action 4.
        int nPlayer = (int)tag;
        RallatorContext.GetInstance().session.SetNumPlayer(nPlayer);
    }

    protected void SelectionKickPlayerClick(object tag)
    {
        // The tag is the username placed on each entry by ShowKickDialog.
        string username = (string)tag;
        RallatorContext.GetInstance().session.KickPlayer(username);
    }
    protected void ShowKickDialog(ArrayList lstPlayer)
    {
        // The local player is left out of the list, a blank screen name falls back to the
        // username, and no popup opens when nobody else remains.
        if (lstPlayer == null || lstPlayer.Count == 0)
        {
            return;
        }
        GameObject panelPopup = GameObject.Find("UI Root");
        if (panelPopup == null)
        {
            return;
        }
        List<ActionItem> lstAction = new List<ActionItem>();
        foreach (BasePlayer item in lstPlayer)
        {
            string sName = item.screenName;
            if (item.username == RallatorContext.GetInstance().username)
            {
                continue;
            }
            if (sName == null || sName == string.Empty)
            {
                sName = item.username;
            }
            lstAction.Add(new ActionItem(-1, sName, item.username));
        }
        if (lstAction.Count == 0)
        {
            return;
        }

        UnityEngine.Object actSelectionOb = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
        GameObject actPanel = NGUITools.AddChild(panelPopup, (GameObject)actSelectionOb);
        PanelSelection actSelection = actPanel.GetComponent<PanelSelection>();
        actSelection.mSelectionItemClick = SelectionKickPlayerClick;
        actSelection.SetListActionItem("Mời chơi", lstAction);
    }

    public override void Player6hChat(string msg)
    {
        // Shows the local player's own message as a bubble at their seat; nothing appears if
        // mEffect is unset or the local player is not in the list.
        PokerPlayer me = null;
        foreach (PokerPlayer bpl in mArrPlayer)
        {
            if (IsMe(bpl.username))
            {
                me = bpl;
            }
        }
        if (mEffect != null && me != null)
        {
            mEffect.AddChatToPos(srv6hPos, me.serverPos, msg);
        }
    }

    protected override void UpdateBalanceFromServer(long newBalance)
    {

    }

    public void ShowSittingChoice()
    {
        // Each of seats 0..4 that no player holds becomes a sitting slot with its srvPos set;
        // occupied seats are left as they are.
        int sitPos = 5;

        for (int i = 0; i < sitPos; i++)
        {
            bool contain = false;
            for (int j = 0; j < mArrPlayer.Count; j++)
            {
                if (((PokerPlayer)mArrPlayer[j]).serverPos == i)
                {
                    contain = true;
                }
            }
            if (!contain)
            {
                GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + i);
                if (selectedAvt != null)
                {
                    AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
                    ava.srvPos = i;
                    ava.setStatus(AvatarPokerScript.STATUS_SITTING);
                }
            }
        }
    }

    public void layoutAvatar(int srvPosOf6h)
    {
        // Stores the local seat, recomputes every player's client slot, then moves each seat
        // avatar to the screen spot for its slot and tells the deck the same slot and position.
        int sitPos = 5;
        this.srv6hPos = srvPosOf6h;
        if (srv6hPos != -1)
        {
            foreach (BasePlayer bpl in mArrPlayer)
            {
                bpl.clientPos = GetTblPs(srv6hPos, bpl.serverPos);
            }
        }
        for (int i = 0; i < sitPos; i++)
        {
            // With local seat 2, seat 0 gives -2 + 5 = 3, seat 1 gives 4, seat 2 gives 0 and seat
            // 4 gives 2.
            int clientPos = i - srvPosOf6h;
            if (clientPos < 0)
            {
                clientPos = clientPos + sitPos;
            }
            var bpl = GetPlayer(i);
            GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + i);
            Vector2 pos = getPosOnScreenBySittingPos(clientPos);
            AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();

            ava.SetCallBack(new AvatarPokerCallback(ClickOnAvatar));
            ava.srvPos = i;
            ava.MoveTo(pos);
            // Empty seats are hidden here; occupied seats keep the status they already had.
            if (bpl == null)
            {
                ava.setStatus(AvatarPokerScript.STATUS_HIDDEN);
            }
            Debug.Log("------move to =" + PREFIX_AVATAR + i + "---" + clientPos + "||" + pos.x + "|" + pos.y);
            mDeck.xoayUser(i, clientPos, pos, false);
            if (bpl != null && IsMe(bpl.username))
            {
                avt6h = selectedAvt;
            }

        }
    }

    public IEnumerator PlayerFlip(int srvPos, List<int> aCards, float delay)
    {
        // Reveals the given cards for that seat on the deck after the delay.
        yield return new WaitForSeconds(delay);
        mDeck.PlayerFlipCards(srvPos, aCards);
    }

    public void PlayerFold(int srvPos)
    {
        // Folds the seat on the deck, and clears mMePlaying when the local player folds, so
        // leaving no longer asks for confirmation.
        mDeck.PlayerFold(this.srv6hPos, srvPos);
        if (srvPos == this.srv6hPos)
            mMePlaying = false;
    }

    public IEnumerator MatchResetGame(float delay)
    {
        // Waits, clears the deck, forgets the dealer and refreshes every name, then pings the
        // server to start. A lone player sees the invite message instead of the wait message.
        yield return new WaitForSeconds(delay);

        mDeck.ResetGame();
        dealerPosition = -1;
        foreach (PokerPlayer pl in mArrPlayer)
        {
            SetNameOnAvatar(pl.serverPos);
        }
        RallatorContext.GetInstance().session.PokerPingToStart();

        if (mArrPlayer.Count > 1)
        {
            AddTopMessage(poker_wait_next_game);
        }
        else
        {
            AddTopMessage(poker_wait_player_to_play_next_game);
        }
    }

    public void MatchEndGame(List<int> vComCard, List<int> vCard, List<long> vMoney, List<SmallPotProto> vUser, List<long> vFinalMoney)
    {
        // Hides the buttons. Only vFinalMoney is read: a non-empty list adds two seconds, so the
        // reset runs after 3 s and the queue replay after 1 s; with an empty list they run after 1
        // s and -1 s.
        mActionBtnGroup.SetActiveGroup(GROUP_NONE);
        /* xu li tra tien thang thua */
        float waitTime = 0;
        if (vFinalMoney.Count > 0)
        {
            waitTime += 2;
        }
        mMePlaying = false;
        StartCoroutine(MatchResetGame(waitTime + 1f));
        StartCoroutine(DoActionQueue(waitTime - 1));
    }

    public IEnumerator PokerPlayerReBuyIn(long pos, long buyin)
    {
        // The delay grows with every call: the first waits 3 + 2 = 5 s, the second 7 s.
        countBuyIn++;
        yield return new WaitForSeconds(3 + 2 * countBuyIn);
        foreach (PokerPlayer p in mArrPlayer)
        {

            if (p.serverPos == pos)
            {
                AddTopMessage(p.screenName + " tự động mua vào " + buyin + " koin");
                p.pokerMoney = buyin;
                GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + pos);
                if (selectedAvt != null)
                {
                    AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
                    ava.setStatus(AvatarPokerScript.STATUS_NORMAL);
                    ava.SetAvatarInfo(p.serverPos, p.screenName, p.username, p.avatarName, p.pokerMoney);
                }

                if (IsMe(p.username))
                {
                    // For the local player the seat avatar is faded to 0 and put in
                    // STATUS_DEPTH_HIDDEN, and goMyAVatar receives the new money.
                    ChangeAlpha(avt6h, 0);
                    AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
                    ava.setStatus(AvatarPokerScript.STATUS_DEPTH_HIDDEN);
                    AvatarScript myAtars = goMyAVatar.GetComponent<AvatarScript>();
                    myAtars.SetAvatarInfo(p.serverPos, p.screenName, p.username, p.avatarName, p.pokerMoney);

                }
            }
        }
    }

    //============================ HELPER ==================
    public IEnumerator DoActionQueue(float delay)
    {
        yield return new WaitForSeconds(delay);
        Debug.Log("-----------------Do Action QUEUE SIZE =" + eventsQueue.Count);
        // Cleared before the replay so that OnDispatch handles queued events instead of adding
        // them back; events arriving during the replay are handled directly.
        onQueue = false;
        while (eventsQueue.Count > 0)
        {
            Debug.Log("Action Queue = " + eventsQueue[0].eventId);
            OnDispatch(eventsQueue[0]);
            // Each event is removed only after it has been dispatched, and a 0.2 s pause follows
            // each one.
            eventsQueue.RemoveAt(0);
            yield return new WaitForSeconds(0.2f);
        }
    }

    public static void ChangeAlpha(GameObject go, float tAlpha)
    {
        // The first call on an object adds a TweenAlpha starting at 1 and returns early when the
        // target is also 1. Otherwise the tween runs from its current value to the target over 0.3
        // s.
        TweenAlpha tAlphaComp = go.GetComponent<TweenAlpha>();
        if (!tAlphaComp)
        {
            tAlphaComp = go.AddComponent<TweenAlpha>();
            tAlphaComp.from = 1;
            if (tAlpha == 1)
            {
                return;
            }
        }
        tAlphaComp.from = tAlphaComp.value;
        tAlphaComp.to = tAlpha;
        tAlphaComp.duration = 0.3f;
        tAlphaComp.PlayForward();
    }

    public void setOnTurn(int svPos)
    {
        // Starts the turn timer with TIME_TURN and clears the ready mark, on goMyAVatar for the
        // local player or on the seat avatar for anyone else.
        string name = GetPlayerUsername(svPos);

        if (IsMe(name))
        {
            AvatarScript myAtars = goMyAVatar.GetComponent<AvatarScript>();
            myAtars.SetTotalTimeRun(TIME_TURN);
            myAtars.SetReady(false);
            myAtars.RunTimeCicle();
        }
        else
        {

            AvatarPokerScript ava = getAvatarScript(svPos);
            ava.SetTotalTimeRun(TIME_TURN);
            ava.SetReady(false);
            ava.RunTimeCicle();
        }

    }

    public int GetClientPosFromServerPos(int svPos)
    {
        // Recomputes client slots for players up to the match and returns the matching one; -1
        // when no player holds that seat.
        foreach (BasePlayer p in mArrPlayer)
        {
            p.clientPos = GetTblPs(srv6hPos, p.serverPos);
            if (p.serverPos == svPos)
            {
                return p.clientPos;
            }
        }
        return -1;
    }

    public override void OnDispatch(KEvent kEvent)
    {
        // Event 8 (a player leaving) bypasses the queue; everything else waits while onQueue is
        // set.
        if (onQueue && kEvent.eventId != 8)
        {
            eventsQueue.Add(kEvent);
            return;
        }
        // Every event that is not queued is passed to the base class before this switch.
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            case 9:
            case 10:
                // Events 9 and 10 both show the server's text as a toast.
                CommonString serverMsg = (CommonString)kEvent.dataObject;
                ShowToastMessage(serverMsg.value);
                break;
            case 29:
                // Value 0 picks the quick-play flag (1 sets it) and value 1 is the turn time in
                // seconds, which becomes TIME_TURN and every avatar's timer length.
                CommonVectorValue dataD = (CommonVectorValue)kEvent.dataObject;
                List<long> value = dataD.lstIntValue;
                long actionId = value[0];
                long pos = value[1];
                if (actionId == 1)
                {
                    ShowPanelMarqueeText(string.Format("Bàn thiết lập ở chế độ chơi nhanh, thời gian chờ mỗi lượt là {0} giây", pos));
                    mQuickPlay = true;
                }
                else
                {
                    ShowPanelMarqueeText(string.Format("Bàn thiết lập ở chế độ chơi nhanh, thời gian chờ mỗi lượt là {0} giây", pos));
                    mQuickPlay = false;
                }
                TIME_TURN = pos;
                SetAvatarRunTime(pos);
                break;
            case 33:
                // Value 0 is the seat whose turn starts. The rest are split by -1 markers: values
                // before the first marker form the local hand and values between the first and
                // second form table cards. [2, 10, 20, -1, 5, 55, -1, 7] gives hand [10, 20],
                // table [5, 55], and 7 is ignored.
                CommonVectorValue reccardNoti = (CommonVectorValue)kEvent.dataObject;
                List<long> recUser = reccardNoti.lstIntValue;
                int userpos = (int)recUser[0];
                List<int> recCards = new List<int>();
                List<int> down = new List<int>();
                int find = 0;
                for (int i = 1; i < recUser.Count; i++)
                {
                    int card = (int)recUser[i];
                    if(card == -1)
                    {
                        find++;
                    }
                    else
                    {
                        if(find==0)
                            recCards.Add(card);
                        if(find==1)
                            down.Add(card);
                    }
                }
                // The hand is rebuilt before the turn timer starts; the table cards are then
                // placed at the local slot.
                mCard6h.InitCard(recCards);
                setOnTurn(userpos);
                foreach(int i in down)
                {
                    int c = i;
                    bool show = true;
                    // Down cards of 52 and above carry a 52 offset and are drawn face down after
                    // subtracting it, so 55 becomes card 3 shown hidden.
                    if (i >= 52)
                    {
                        c -= 52;
                        show = false;
                    }
                    mDeck.PLayerOnCard(POS_6H, c, false, show);
                }
                var bbcBP = GetPlayer(userpos);
                int hideCardPos = -1;
                // A cardStack other than -1 on the turn player's record is dropped at seat -1.
                hideCardPos = bbcBP.cardStack;
                if (hideCardPos != -1)
                {
                    mDeck.PlayerDropCard(  -1, hideCardPos);
                }
                // The play buttons appear only when the turn belongs to the local player.
                if(IsMe(bbcBP.username))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_DROP);
                }

                break;
            case 360:
                // Values are the turn seat, a value used for the slot lookup, the covered card and
                // a next-turn seat. Buttons are hidden first, then the play group is shown if the
                // turn seat is the local player's.
                CommonVectorValue hmValue = (CommonVectorValue)kEvent.dataObject;
                List<long> cHitMissedData = hmValue.lstIntValue;
                int usrpos = (int)cHitMissedData[0];
                int hitCard = (int)cHitMissedData[1];
                int coverCard = (int)cHitMissedData[2];
                int nextTurnPos = (int)cHitMissedData[3];
                int cliPos = this.GetClientPosFromServerPos(hitCard);
                var bplayer = GetPlayer(usrpos);
                mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                if (IsMe(bplayer.username))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_DROP);
                }

                setOnTurn(usrpos);
                List<GameObject> myCard = mCard6h.GetListCard();
                // The covered card goes to the slot with flag 1, then a second card with flag 0.
                // For the local slot it is the remaining hand card other than coverCard when
                // exactly two were held, else -1; other slots get -1.
                mDeck.PlayerChungCard(cliPos, coverCard, 1);
                if (cliPos == 0)
                {
                    mCard6h.DestroyAllCard();
                    int hideID = -1;
                    foreach (GameObject g in myCard)
                    {
                        CardScript c = g.GetComponent<CardScript>();
                        if (myCard.Count == 2 && c.cardId != coverCard)
                        {
                            hideID = c.cardId;
                        }
                    }
                    mDeck.PlayerChungCard(cliPos, hideID, 0);
                }
                else
                {
                    mDeck.PlayerChungCard(cliPos, -1, 0);
                }
                // All timers stop, then the turn seat's timer starts again.
                StopAllAvatarRunTime();
                setOnTurn(usrpos);
                break;
            case 361:
                // Each listed server seat gets the "catte_chettung" effect and the matching status
                // text.
                CommonVectorValue dataChungD = (CommonVectorValue)kEvent.dataObject;
                List<long> chPossLst = dataChungD.lstIntValue;
                foreach (long po in chPossLst)
                {
                    int p = (int)po;
                    mEffect.AddEffectToPos(this.srv6hPos, p, "catte_chettung");
                    this.SetStatusOnAvatar(p, "Chết tùng");
                }
                break;
            
            
            case 12:
                //--------DATA CHANGED------
                CommonVectorValue blindData = (CommonVectorValue)kEvent.dataObject;
                List<long> lstBlindData = blindData.lstIntValue;
                mBlind = lstBlindData[0];
                UpdateTableInfo();
                //----------SOUND --------------
                SoundMng.GetInstance().PlaySoundBlindChange();
                //----------------------
                string msg = string.Format("Bàn thay đổi mức cược mới : {0}", mBlind);
                ShowToastMessage(msg);
                Debug.Log(msg);
                break;
            case 24:
                // Values are the winning seat (-1 for none), the card and a state, where state 4
                // plays a table effect. The card is cleared from the board when there is no winner
                // or the winner is not in the list; otherwise it is placed at the winner's slot.
                CommonVectorValue danhbacValue = (CommonVectorValue)kEvent.dataObject;
                List<long> danhbac = danhbacValue.lstIntValue;
                int posWin = (int)danhbac[0];
                int cardDown = (int)danhbac[1];
                int state = (int)danhbac[2];
                if (state == 4)
                {
                    mEffect.AddOnEffectState("catte_chung");
                }
                Debug.Log("------- posWin = " + posWin);
                if (posWin == -1)
                {
                    mDeck.ClearCardOnBoard(cardDown);
                }
                else
                {
                    BasePlayer bspl = GetPlayer(posWin);
                    if (bspl != null)
                    {
                        mDeck.PLayerOnCard(GetClientPosFromServerPos(posWin), cardDown, true, true);
                    }
                    else
                    {
                        mDeck.ClearCardOnBoard(cardDown);
                    }
                }
                foreach (BasePlayer p in mArrPlayer)
                {
                    if (p.isPlaying)
                    {
                        SetNameOnAvatar(p.serverPos);
                    }
                }
                break;

            case 359:
                // Values are the seat that acts next, the seat whose card is placed and the card
                // id. Timers restart for the acting seat, and the play group shows only if that
                // seat is the local player's.
                CommonVectorValue f = (CommonVectorValue)kEvent.dataObject;
                List<long> thiepData = f.lstIntValue;
                int posDown = (int)thiepData[0];
                int thiepPos = (int)thiepData[1];
                int thiepId = (int)thiepData[2];
                StopAllAvatarRunTime();
                var thiepPlayer = GetPlayer(posDown);
                if (IsMe(thiepPlayer.username))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_DROP);
                }
                else
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                }
                StartAvatarRunTime(posDown);
                mDeck.PLayerOnCard(GetClientPosFromServerPos(thiepPos), thiepId, false, false);
                SetStatusOnAvatar(thiepPos, "Thiệp bài");
                
                break;
            case 20:
                // Values are the seat (-1 means ignore), the change and the new balance; the
                // balance is stored before the coin effect plays.
                CommonVectorValue moneyData = (CommonVectorValue)kEvent.dataObject;
                List<long> lstMoneyData = moneyData.lstIntValue;
                int moneyPos = (int)lstMoneyData[0];
                long moneyChange = lstMoneyData[1];
                long moneyBalance = lstMoneyData[2];
                if (moneyPos != -1)
                {
                    UpdatePlayerBalance(moneyPos, moneyBalance);
                    mEffect.AddKoinEffectToPos(srv6hPos, moneyPos, moneyChange);
                }
                break;
            case 18:
                // Values are next-turn seat, dropping seat, dropped card, a seat and a card id.
                // When the last is not -1, that card is placed at the slot of the fourth value
                // before the drop is shown.
                CommonVectorValue dCard = (CommonVectorValue)kEvent.dataObject;
                List<long> dropData = dCard.lstIntValue;
                int usrps = (int)dropData[1];
                int nextTurn = (int)dropData[0];
                int dropId = (int)dropData[2];
                int wasHiden = (int)dropData[3];
                int cardId = (int)dropData[4];
                SoundMng.GetInstance().PlaySoundDanhBai();
                string uszName = GetPlayerUsername(usrps);
                string nextTurnUser = GetPlayerUsername(nextTurn);
                string turnName = GetPlayerUsername(wasHiden);
                SetStatusOnAvatar(usrps, "Đánh bài");
                if (IsMe(uszName))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                }
                if (cardId != -1)
                {
                    BasePlayer bspl = GetPlayer(wasHiden);
                    mDeck.PLayerOnCard(this.GetClientPosFromServerPos(wasHiden), cardId, true, false);
                }
                mDeck.PlayerDropCard(GetClientPosFromServerPos(usrps), dropId);
                StopAllAvatarRunTime();
                setOnTurn(nextTurn);
                if (IsMe(nextTurnUser))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_DROP);
                }
                break;

            case 13:
                mGamePlaying = true;
                mMePlaying = true;
                mNeedToRegisterLeaveTable = true;
                // Starts a hand. Value 0 is the first turn seat and every later value is a card
                // dealt to the local hand. Both card views are cleared first and every listed
                // player is marked playing.
                CommonVectorValue strData = (CommonVectorValue)kEvent.dataObject;
                List<long> lstIntData = strData.lstIntValue;
                List<string> lstStrData = strData.lstStringValue;
                int turnPos = (int)lstIntData[0];
                List<int> lstCards = new List<int>();
                for (int i = 1; i < lstIntData.Count; i++)
                {
                    lstCards.Add((int)lstIntData[i]);
                }

                mCard6h.ClearCard();
                mDeck.ClearCard();
                setOnTurn(turnPos);
                SoundMng.GetInstance().PlaySoundDeal10();
                mCard6h.InitCard(lstCards);
                string turnUname = GetPlayerUsername(turnPos);
                foreach (BasePlayer p in mArrPlayer)
                {
                    p.isPlaying = true;
                    SetNameOnAvatar(p.serverPos);
                }
                if (IsMe(turnUname))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_DROP);
                }
                else
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                }
                break;
            case 345:
                // Shows the help text sent by the server.
                CommonString helpData = (CommonString)kEvent.dataObject;
                string txtResult = helpData.value;
                Debug.Log("Help=" + txtResult);
                ShowGameHelpBox(txtResult);
                break;
            case 141:
                // Strings come in pairs (username, screen name) and ints give each player's koin.
                // The list stops at 10 entries or when the string pairs run out, so 3 ints and 4
                // strings give 2 entries.
                CommonVectorValue invListInfo = (CommonVectorValue)kEvent.dataObject;
                var inList = invListInfo.lstStringValue;
                var ilist = invListInfo.lstIntValue;
                List<ActionItem> actionList = new List<ActionItem>();
                int limit = 10;
                for (int i = 0; i < ilist.Count; i++)
                {
                    if (i * 2 >= inList.Count)
                    {
                        break;
                    }
                    string plusername = inList[i * 2];
                    string plname = inList[i * 2 + 1];
                    if (plname == null || plname == string.Empty)
                    {
                        plname = plusername;
                    }
                    long koin = ilist[i];
                    string message = string.Format("{0} - Koin: {1}", plname, RallatorUtil.FormatCurrencyAndRoundUp(koin));
                    ActionItem itemA = new ActionItem(-1, message, plusername);
                    actionList.Add(itemA);
                    if (i >= limit - 1)
                    {
                        break;
                    }
                }
                if (actionList.Count > 0)
                {
                    GameObject panelPopup = GameObject.Find("UI Root");
                    if (panelPopup == null)
                    {
                        return;
                    }
                    UnityEngine.Object actSelectionOb = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
                    GameObject actPanel = NGUITools.AddChild(panelPopup, (GameObject)actSelectionOb);
                    PanelSelection actSelection = actPanel.GetComponent<PanelSelection>();
                    actSelection.mSelectionItemClick = SelectionInviteClick;
                    actSelection.SetListActionItem("Mời chơi", actionList);
                }
                else
                {
                    ShowToastMessage("Không có người chơi rảnh");
                }
                break;

            case 16:
                // The chat bubble is shown only for a sender found in the player list.
                CommonVectorValue chatUserInfo = (CommonVectorValue)kEvent.dataObject;
                List<string> lstUserInfo = chatUserInfo.lstStringValue;
                string username = lstUserInfo[0];
                string strMsg = lstUserInfo[1];
                int srvPos = GetServerPositionFromUsername(username);
                Debug.Log("-------srv 6h pos = " + srv6hPos + "|" + srvPos);
                if (mEffect != null && srvPos != -1)
                {
                    mEffect.AddChatToPos(srv6hPos, srvPos, strMsg);
                }
                break;
            case 11:
                #region Update Ready Status
                // The string and int lists run in parallel, with 1 meaning ready; the int list's
                // length sets how many players are read.
                CommonVectorValue readReq = (CommonVectorValue)kEvent.dataObject;
                List<string> lstPlayerStr = readReq.lstStringValue;
                List<long> lstPlayerInt = readReq.lstIntValue;
                long numPlayer = lstPlayerInt.Count;
                for (int i = 0; i < numPlayer; i++)
                {
                    string pUsername = lstPlayerStr[i];
                    int readyStt = (int)lstPlayerInt[i];
                    PlayerChangeReadyStatus(pUsername, readyStt == 1 ? true : false);
                }
                #endregion
                break;
            case 7:
                // mGamePlaying is recomputed from players already listed, then only the first
                // parsed player is added and shown.
                JoinTableResponse jointable = (JoinTableResponse)kEvent.dataObject;
                ArrayList arrPlayer = TablesScene.ParseListPlayer(jointable);
                foreach (BasePlayer bpl in mArrPlayer)
                {
                    if (bpl.isPlaying)
                    {
                        mGamePlaying = true;
                    }
                }
                if (arrPlayer.Count > 0)
                {
                    PokerPlayer jUser = (PokerPlayer)arrPlayer[0];
                    GameObject avatarGo = GameObject.Find(PREFIX_AVATAR + jUser.serverPos);
                    PlayerJoin(jUser);
                }
                break;

            case 8:
                // Strings are the leaving username, a username compared with the host name and the
                // username whose turn follows. When the local player leaves, the table list scene
                // loads.
                CommonVectorValue leavT = (CommonVectorValue)kEvent.dataObject;
                var leaveT = leavT.lstIntValue;
                var leveT = leavT.lstStringValue;
                string leaveUsername = leveT[0];
                string xtraStr = leveT[1];
                if (IsMe(leaveUsername))
                {
                    Application.LoadLevel("SceneTables");
                }
                else
                {
                    foreach (PokerPlayer p in mArrPlayer)
                    {
                        if (p.username == leaveUsername)
                        {
                            PlayerLeaveTable(p.serverPos);
                            int clientPos = GetClientPosFromServerPos(p.serverPos);
                            mDeck.ClearCard(clientPos, p.serverPos);
                            // The loop breaks right after Remove, so the ArrayList enumerator is
                            // never advanced after the list changes.
                            mArrPlayer.Remove(p);
                            break;
                        }
                    }
                }
                string nextUsername = leveT[2];
                var bp = GetPlayer(nextUsername);
                if (mGamePlaying && bp != null)
                {
                    // setOnTurn takes a server seat, so the player's server position is passed.
                    setOnTurn(bp.serverPos);
                }

                // A local player named in the second string while no hand is running gets the
                // start group and a cleared table.
                if (IsMe(xtraStr) && !mGamePlaying)
                {
                    PlayerChangeReadyStatus(xtraStr, false);
                    mActionBtnGroup.SetActiveGroup(GROUP_START);
                    mDeck.ClearCard();
                }
                BasePlayer bpss = GetPlayer(xtraStr);
                string nameStr = bpss.screenName;
                // A changed host name triggers a toast, stores the new host and refreshes the host
                // icons.
                if (mHostName != xtraStr)
                {
                    if (IsMe(xtraStr))
                    {
                        ShowToastMessage("Bạn đã trở thành chủ bàn");
                    }
                    else
                    {
                        ShowToastMessage(bpss.screenName + " đã trở thành chủ bàn");
                    }
                    mHostName = xtraStr;
                    CheckHost();
                }

                break;

            case 277://ve bo
                // Value 0 is the folding seat: the status is set, the timer stops, and the local
                // player's buttons are hidden.
                CommonVectorValue foldData = (CommonVectorValue)kEvent.dataObject;
                List<long> lstFold = foldData.lstIntValue;
                int posfold = (int)lstFold[0];
                PokerPlayer folduser = GetPlayer(posfold);
                AvatarPokerScript avaF = getAvatarScript(posfold);
                if (avaF != null)
                {
                    avaF.SetStatus("Bỏ tố");
                }
                StopAvatarRunTime(posfold);
                string unam = GetPlayerUsername(posfold);
                if (IsMe(unam))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                }
                break;

            case 278:
                // Values are seat, new balance, an unused value and the raise amount, formatted
                // with 1000 as the second argument. The own avatar is updated for the local
                // player, the seat avatar otherwise, and that seat's timer stops.
                CommonVectorValue foldData1 = (CommonVectorValue)kEvent.dataObject;
                List<long> lstFold1 = foldData1.lstIntValue;
                int posfold1 = (int)lstFold1[0];
                long balanceCall1 = lstFold1[1];
                long curReRaise = lstFold1[2];
                long amount = lstFold1[3];
                PokerPlayer p1 = GetPlayer(posfold1);
                if (IsMe(p1.username))
                {
                    AvatarScript avaRedi = goMyAVatar.GetComponent<AvatarScript>();
                    if (avaRedi != null)
                    {
                        avaRedi.SetStatus("Tố " + RallatorUtil.FormatCurrencyAndRoundUp(amount, 1000L));
                        avaRedi.SetKoin(balanceCall1);
                    }
                }
                else
                {
                    AvatarPokerScript avarRedi = getAvatarScript(posfold1);
                    if (avarRedi != null)
                    {
                        avarRedi.SetStatus("Tố " + RallatorUtil.FormatCurrencyAndRoundUp(amount, 1000L));
                        avarRedi.SetKoin(balanceCall1);
                    }
                }
                StopAvatarRunTime(posfold1);
                string unam1 = GetPlayerUsername(posfold1);
                if (IsMe(unam1))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                }
                break;
            case 275:
                // Same layout as event 278 for a call: seat, balance, an unused value and the
                // amount; the local player's buttons are hidden.
                CommonVectorValue foldData2 = (CommonVectorValue)kEvent.dataObject;
                List<long> lstFold2 = foldData2.lstIntValue;
                int posfold2 = (int)lstFold2[0];
                long balanceCall2 = lstFold2[1];
                long call = lstFold2[2];
                long amount1 = lstFold2[3];
                PokerPlayer p2 = GetPlayer(posfold2);
                if (IsMe(p2.username))
                {
                    AvatarScript avaRedi = goMyAVatar.GetComponent<AvatarScript>();
                    if (avaRedi != null)
                    {
                        avaRedi.SetStatus("Theo " + RallatorUtil.FormatCurrencyAndRoundUp(amount1, 1000L));
                        avaRedi.SetKoin(balanceCall2);
                    }
                }
                else
                {
                    AvatarPokerScript avarRedi = getAvatarScript(posfold2);
                    if (avarRedi != null)
                    {
                        avarRedi.SetStatus("Theo " + RallatorUtil.FormatCurrencyAndRoundUp(amount1, 1000L));
                        avarRedi.SetKoin(balanceCall2);
                    }
                }
                string unam2 = GetPlayerUsername(posfold2);
                if (IsMe(unam2))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                }
                break;
            case 353:
                // Any open card-choice panel is closed first. Values are the seat whose turn stops
                // and the card given away, and that seat's timer is stopped.
                if (scriptPnlChooseCard)
                    scriptPnlChooseCard.ButtonCloseClick();
                CommonVectorValue stopTurn = (CommonVectorValue)kEvent.dataObject;
                List<long> lstStop = stopTurn.lstIntValue;
                int stopTurnPos = (int)lstStop[0];
                int giveCardId = (int)lstStop[1];
                string turnName1 = GetPlayerUsername(stopTurnPos);
                if (IsMe(turnName1))
                {
                    AvatarScript myAtars = goMyAVatar.GetComponent<AvatarScript>();
                    myAtars.StopTimeCircle();
                }
                else
                {
                    GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + stopTurnPos);
                    if (selectedAvt != null)
                    {
                        AvatarPokerScript ava = selectedAvt.GetComponent<AvatarPokerScript>();
                        if (ava)
                        {
                            ava.StopTimeCircle();
                        }
                    }
                }
                // cardIdHide becomes the last chosen card that differs from the given one: chosen
                // [7, 12] with 12 given gives 7.
                foreach (int i in arrCardChoose)
                {
                    if (i != giveCardId)
                    {
                        cardIdHide = i;
                    }
                }
                // The local player's hidden card is shown by id while others get -1; then the
                // given card is added for that seat.
                if (IsMe(turnName1))
                {
                    mDeck.PlayerInitCards(this.srv6hPos, stopTurnPos, true, cardIdHide);
                }
                else
                {
                    mDeck.PlayerInitCards(this.srv6hPos, stopTurnPos, false, -1);
                }
                mDeck.PlayerInitCards(this.srv6hPos, stopTurnPos, false, giveCardId);

                break;
            case 276:
                // Values are the seat and its balance; that avatar fades to half alpha, while the
                // local player's own avatar shows status only.
                CommonVectorValue whiteDra = (CommonVectorValue)kEvent.dataObject;
                List<long> isWhiteDra = whiteDra.lstIntValue;
                int posW = (int)isWhiteDra[0];
                long balanceW = isWhiteDra[1];

                BasePlayer bsplStop = GetPlayer(posW);
                if (!IsMe(bsplStop.username))
                {
                    GameObject selectedAvt = GameObject.Find(PREFIX_AVATAR + posW);
                    ChangeAlpha(selectedAvt, 0.5f);
                    AvatarPokerScript avaW = getAvatarScript(posW);
                    if (avaW != null)
                    {
                        avaW.SetStatus("Úp bài");
                        avaW.SetKoin(balanceW);
                    }
                }
                else
                {
                    ChangeAlpha(goMyAVatar, 0.5f);
                    AvatarScript myAtars = goMyAVatar.GetComponent<AvatarScript>();
                    myAtars.SetStatus("Úp bài");
                }
                break;

            case 19:
                // Playing players' names are refreshed first. Values then come in pairs of seat
                // and card: [1, 40, 3, 12] gives card 40 to seat 1 and card 12 to seat 3.
                CommonVectorValue bad = (CommonVectorValue)kEvent.dataObject;
                List<long> badD = bad.lstIntValue;
                foreach (PokerPlayer p in mArrPlayer)
                {
                    if (IsMe(p.username))
                    {
                        AvatarScript avatarScript = goMyAVatar.GetComponent<AvatarScript>();
                        if (p.isPlaying)
                        {
                            avatarScript.SetNameOnAvatar();
                        }
                    }
                    else
                    {
                        AvatarPokerScript avatarScript = getAvatarScript(p.serverPos);
                        if (p.isPlaying && avatarScript)
                        {
                            avatarScript.SetNameOnAvatar();
                        }
                    }
                }
                for (int c = 0; c < badD.Count; c += 2)
                {
                    int pl = (int)badD[c];
                    int cId = (int)badD[c + 1];
                    mDeck.PlayerInitCards(this.srv6hPos, pl, false, cId);
                    BasePlayer bsp = GetPlayer(pl);
                    List<int> lstOfPlayer = new List<int>();
                    // Collects the ids of that seat's cards that are not hidden (-1) from the
                    // deck's card table.
                    var col = ((List<GameObject>)mDeck.htbListCard[pl]);
                    foreach (GameObject g in col)
                    {
                        CardScript card = g.GetComponent<CardScript>();
                        if (card.cardId != -1)
                        {
                            lstOfPlayer.Add(card.cardId);
                        }
                    }
                }
                break;
            case 14:
                // Timers and buttons stop right away, while ShowGameResult presents the results
                // after its own one-second pause.
                StopAllAvatarRunTime();
                mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                GambResultResponse result = (GambResultResponse)kEvent.dataObject;
                List<GambPlayerResult> arrResult = result.lstResult;
                mGamePlaying = false;
                StartCoroutine(ShowGameResult(arrResult));
                break;

        }//end switch
    }// end onDispatch

    public Vector2 getPosOnScreenBySittingPos(int sittingPos)
    {
        {//--------------Calculate avatar pos-------------
            {
                // Positions use a 640-unit-tall layout whose width follows the camera aspect. At
                // 16:9 the width is 1137.8 and w_nav42 is (1137.8 - 720) / 3 = 139.3. Slot 0 sits
                // at (-60, -170), slot 1 at (-488.9, 0), slots 2 and 3 at (∓208.9, 220) and slot 4
                // at (468.9, 0); any other slot gives (0, 0).
                float height = 640f;
                float width = height * (UICamera.mainCamera.aspect);
                float w_avt = 160f;
                float h_avt = 120f;
                float w_nav42 = (width - 240f - 4 * h_avt) / 3;
                int n_mc = 70;
                Vector2 pos = new Vector2(0, 0);
                if (sittingPos == 0)
                {
                    pos.x = -h_avt / 2;
                    pos.y = -(height - n_mc - height / 2 - w_avt / 2);
                }
                else if (sittingPos == 1)
                {
                    pos.x = -(width - PADDING_TOP - width / 2 - h_avt / 2);
                    pos.y = 0;
                }
                else if (sittingPos == 2)
                {
                    pos.x = -w_nav42 / 2 - w_nav42;
                    pos.y = height - PADDING_TOP - height / 2 - w_avt / 2;
                }
                else if (sittingPos == 3)
                {
                    pos.x = w_nav42 / 2 + w_nav42;
                    pos.y = height - PADDING_TOP - height / 2 - w_avt / 2;
                }
                else if (sittingPos == 4)
                {
                    pos.x = (width) - PADDING_TOP - width / 2 - h_avt / 2 - 20;
                    pos.y = 0;
                }

                return pos;
            }
        }
    }
    public IEnumerator GetCardTypeOnDealCommon(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Only a seated player is handled. With at least five cards, the best combination found is
        // marked as selected on the deck.
        if (srv6hPos != -1)
        {
            List<int> mCards = mDeck.GetLstMyCard(srv6hPos);
            foreach (int i in mCards)
            {
                Debug.Log("my card =" + i);
            }
            bool canup = true;
            if (mCards.Count >= 5 && canup)
            {
                List<int> lstBest = PokerData.findMaxType(mCards);
                // The first element returned by findMaxType is the type, so the range from index 1
                // holds just the cards to select.
                List<int> bestTypeCards = lstBest.GetRange(1, lstBest.Count - 1);

                Debug.Log("resuld count =" + lstBest.Count + " - type= " + lstBest[0]);
                mDeck.SetMyCardSelected(srv6hPos, bestTypeCards);
            }
        }
    }
    public void chooseCard(int cardId)
    {
        // Sends the chosen card id to the session.
        RallatorContext.GetInstance().session.xitoChooseCard(cardId);
    }
    private void PlayerJoin(PokerPlayer bp)
    {
        // Adds the player to the shared list before drawing the avatar, so later lookups by seat
        // or username find them.
        mArrPlayer.Add(bp);
        ShowInfoOnAvatar(bp);
    }
}
