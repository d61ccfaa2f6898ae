/*
 * Runs a poker table scene on top of GambPokerBase. Start first builds one avatar per seat.
 * SetupLayoutPoker then reads the players, blind and cap from StaticData, creates the deck and
 * effect panels, and posts a waiting message chosen by whether the local user is seated and
 * whether a hand is running. Screen positions are relative to the local user's server seat
 * (srv6hPos), so seat lookups go through GetAvatarPokerScreenPosition. Action buttons are routed
 * by id through ButtonActionClick, either into session calls for fold, check/call and raise, or
 * into the two pre-select toggles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using rallator.proto;

public class GamePoker9 : GambPokerBase {
    #region Var Declaration

    private const int DEPTH_CARD_6h = 10;
    /// <summary>
    /// Panel depth for the effect layer; the deck panel gets depth 1, so effects draw above the
    /// cards.
    /// </summary>
    private const int DEPTH_EFFECT = 11;
    private const int ACTION_SETTING = 5;
    private const int ACTION_TO = 7;
    private const int ACTION_UP_BO = 8;
    private const int ACTION_THEO = 9;


    // All Client pos 
    protected Hashtable startPosOfAvatar = new Hashtable();
    /// <summary>
    /// When true, SetupLayoutPoker carries on even with no player list.
    /// </summary>
    private bool mTestGame;
    /// <summary>
    /// True when at least one listed player has isPlaying set, meaning a hand is in progress; set
    /// in SetupLayoutPoker and read by CheckShowBlindPot and the waiting-message choice.
    /// </summary>
    private bool sf;
    /// <summary>
    /// Copied from StaticData.maxTo during setup.
    /// </summary>
    private long mMaxTo;
    private long minNextTo;
    private List<int> mLstCardIdToFlip;
    private bool isSendEventAnalytic;

    #endregion

    #region Init Data & Layout

    public GamePoker9() {

    }

    public override void Start() {

        // Base setup runs before any layout here; avatars are created before SetupLayoutPoker lays
        // them out and fills in player info.
        base.Start();
        this.hostName = string.Empty;

        this.initLayouAvatar();

        this.SetupLayoutPoker();

        //------- init button help
        GameObject buttonMenuGo = GameObject.Find("AnchorTopLeft/ButtonMenu");
        GameObject anchorTopLeftGo = GameObject.Find("AnchorTopLeft");

        // -------- add button help to UI root
        UnityEngine.Object buttonPrefab = UnityEngine.Resources.Load("ButtonHelp", typeof(UnityEngine.Object));
        // The help button is parented to AnchorTopLeft and placed 80 units below the menu button;
        // a click calls ButtonHelpClick.
        GameObject buttonGo = NGUITools.AddChild(anchorTopLeftGo, (GameObject)buttonPrefab);
        ButtonBaseScript btn = buttonGo.GetComponent<ButtonBaseScript>();
        Vector2 backBtnPos = buttonMenuGo.transform.localPosition;

        btn.SetPostion(new Vector2(backBtnPos.x, backBtnPos.y - 80f));
        btn.callback = new ButtonBaseCallback(ButtonHelpClick);

        Debug.Log("START GAME POKER ");


    }

    public void initStartPosOfAvatar() {

    }

    public override void OnConnectSuccess() {

        base.OnConnectSuccess();
    }

    private void initLayouAvatar() {
        float screenHeight = 640f;
        // Layout works in a 640-unit-high space, with width scaled by the camera aspect ratio.
        float screenWidth = 640f * (UICamera.mainCamera).aspect;

        // for tablet
        float BEGIN_X = 140 + 20;
        float BEGIN_Y = 120;

        float w = (screenWidth - 240 - 4 * BEGIN_Y) / 3;
        Debug.Log("------aspect=" + UICamera.mainCamera.aspect);

        // Nine seats unless the table is set to five; any other maxPlayer value still gets nine
        // avatars.
        int playerCount = 9;
        if (StaticData.maxPlayer == 5) {
            playerCount = 5;
        }
        for (int i = 0; i < playerCount; i++) {
            GameObject container = GameObject.Find("PanelAvatar");
            UnityEngine.Object prefabAvatar = Resources.Load("AvatarPoker", typeof(UnityEngine.Object));
            GameObject pokerAvatarGo = null;
            pokerAvatarGo = NGUITools.AddChild(container, (GameObject)prefabAvatar);
            // Each avatar's name carries its client seat index, and it is moved to that seat's
            // screen position.
            pokerAvatarGo.name = PREFIX_AVATAR + i;

            Vector2 pos = getPosOnScreenBySittingPos(i);

            AvatarPokerScript avatarScript = pokerAvatarGo.GetComponent<AvatarPokerScript>();
            avatarScript.SetCallBack(new AvatarPokerCallback(ClickOnAvatar));
            avatarScript.MoveTo(pos);
        }
    }

    private void SetupLayoutPoker() {
        Debug.LogError("------ setup layout for poker");
        mArrPokerPlayer = StaticData.listPlayer;
        mBlind = StaticData.tableBlind;
        // A zero or negative table blind falls back to 1000, so the title shows 1000/2000 stakes.
        if (mBlind <= 0) {
            mBlind = 1000;
        }
        mMaxTo = StaticData.maxTo;

        // With no player list, setup stops here, before the deck and effect panels are created.
        if (mArrPokerPlayer == null && !mTestGame) {
            return;
        }

        // -1 means the local user is not seated; the loop takes the server seat of the entry
        // matching the logged-in username, and the last match wins.
        srv6hPos = -1;

        if (mArrPokerPlayer != null) {
            foreach (BasePlayer p in mArrPokerPlayer) {
                if (p.username == RallatorContext.GetInstance().username) {
                    srv6hPos = p.serverPos;
                }
            }
        }

        // Not seated runs SetAllAvatarOnSit; seated runs HideAllAvatar before layoutAvatar places
        // players relative to the local seat.
        if (srv6hPos == -1) {
            SetAllAvatarOnSit();
        } else {
            HideAllAvatar();
        }

        sf = false;
        if (mArrPokerPlayer != null) {
            // Entries are cast to PokerPlayer here, so a list element of another type throws
            // InvalidCastException.
            foreach (PokerPlayer player in mArrPokerPlayer) {
                if (player.isPlaying) {
                    sf = true;
                }

                ShowInfoOnAvatar(player);
            }
        }

        CreateActionGroup();

        //------------ Create game deck --------
        GameObject uiRoot = GameObject.Find("UI Root");
        GameObject deckGo = NGUITools.AddChild(uiRoot);
        deckGo.name = "PanelDeck";
        deckGo.AddComponent<UIPanel>();
        mDeck = deckGo.AddComponent<PokerDeck>();
        // The deck asks this class for avatar screen positions through this delegate, given the
        // local and target server seats.
        mDeck.GetAvatarPokerScreenPos = new PokerDeck.GetAvatarPokerScreenPositionDelegate(GetAvatarPokerScreenPosition);
        deckGo.GetComponent<UIPanel>().depth = (1);

        mDeck.MatchInitCommonPot();

        //--------- deck for effect --------
        GameObject effectGo = NGUITools.AddChild(uiRoot);
        effectGo.name = "PanelEffect";
        UIPanel panelDeckUI = effectGo.AddComponent<UIPanel>();
        panelDeckUI.depth = DEPTH_EFFECT;
        effectPokerPanel = effectGo.AddComponent<EffectPokerPanel>();
        effectPokerPanel.getAvatarPokerScreenPos = new EffectPokerPanel.GetAvatarPokerScreenPositionDelegate(GetAvatarPokerScreenPosition);

        //----- setup blind pot
        mDeck.SetupBlindPot();

        layoutAvatar(srv6hPos);

        UpdateTableInfo();
        Debug.Log("------- Call update table info");

        if (sf) {
            //-------- Update first turn and set action 
            actionButtonGroup.SetActiveGroup(-1, true);
        }

        // Seated with no hand running: more than one player waits for the next game, a lone player
        // waits for others. Seated during a hand, or not seated, each get their own message.
        if (srv6hPos != -1 && !sf) {
            if (mArrPokerPlayer.Count > 1) {
                AddTopMessage(poker_wait_next_game);
            } else if (mArrPokerPlayer.Count == 1) {
                AddTopMessage(poker_wait_player_to_play_next_game);
            }
        } else if (srv6hPos != -1 && sf) {
            AddTopMessage(poker_wait_next_game_2);
        } else if (srv6hPos == -1) {
            AddTopMessage(poker_wait_and_sit);
        }

    }

    /// <summary>
    /// Builds a deck and deals cards and pots to every seat without server data; it is reached from
    /// action buttons 12 and 1111.
    /// </summary>
    private void TestGame() {
        //------------ Create deck --------
        GameObject uiRoot = GameObject.Find("UI Root");
        GameObject deckGo = NGUITools.AddChild(uiRoot);
        deckGo.name = "PanelDeck";
        deckGo.AddComponent<UIPanel>();
        mDeck = deckGo.AddComponent<PokerDeck>();
        mDeck.GetAvatarPokerScreenPos = new PokerDeck.GetAvatarPokerScreenPositionDelegate(GetAvatarPokerScreenPosition);
        deckGo.GetComponent<UIPanel>().depth = (1);

        mDeck.SetupBlindPot();
        mDeck.MatchInitCommonPot();
        for (int i = 0; i < StaticData.maxPlayer; i++) {

            mDeck.PlayerInitCards(srv6hPos, i, false);
            mDeck.PlayerInitPot(srv6hPos, i);
        }

        StartCoroutine(mDeck.MatchInitCommonCards());

        // Logs each value that PokerData.findMaxType returns for a fixed card list.
        List<int> findArr = PokerData.findMaxType(new List<int>() { 50, 51, 49, 2, 1 });
        foreach (int cardVal in findArr) {
            Debug.Log("value = " + cardVal);
        }
    }

    private void UpdateTableInfo() {
        // The stakes shown are mBlind and twice mBlind, each passed through
        // FormatCurrencyAndRoundUp with 1000; blind 1000 gives 1000 and 2000 before formatting.
        string title = string.Format("{0} - Bàn:{1} - Cược: {2}/{3}",
                            RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode),
                            StaticData.tableName,
                            RallatorUtil.FormatCurrencyAndRoundUp(mBlind, 1000),
                           RallatorUtil.FormatCurrencyAndRoundUp(2 * mBlind, 1000));

        SetTableInfo(title);
    }

    public void CreateActionGroup() {
        // All three groups share one callback; ButtonActionClick tells buttons apart by the ids
        // given here.
        ButtonBaseCallback callback = new ButtonBaseCallback(ButtonActionClick);

        List<ActionItem> gameGroup = new List<ActionItem> { };
        gameGroup.Add(new ActionItem(11, "Xoay"));
        gameGroup.Add(new ActionItem(12, "Chia bai"));
        // Group 7 holds buttons 11 and 12 for reseating and a test deal.
        actionButtonGroup.AddActionGroup(7, gameGroup, callback, false);

        //------------ before deal new round  --------
        List<ActionItem> actionGroupStart = new List<ActionItem> { };

        actionGroupStart.Add(new ActionItem(0, TXT_ACTION_FOLD));
        actionGroupStart.Add(new ActionItem(1, TXT_ACTION_CALL));
        actionGroupStart.Add(new ActionItem(2, TXT_ACTION_RAISE));
        // Group 0 holds the live actions: fold 0, call/check 1, raise/bet 2.
        actionButtonGroup.AddActionGroup(0, actionGroupStart, callback, false);

        //------------ before deal new round  --------
        List<ActionItem> actionGroup1 = new List<ActionItem> { };
        actionGroup1.Add(new ActionItem(15, TXT_CHECK_OR_FOLD, true));
        actionGroup1.Add(new ActionItem(14, TXT_CALL_ANY, true));
        // Group 1 holds the two pre-select toggles, 15 and 14, built with the extra true flag.
        actionButtonGroup.AddActionGroup(1, actionGroup1, callback, false);
    }

    #endregion

    #region Layout Action

    protected override void PlayerChangeReadyStatus(string username, bool ready) {
        base.PlayerChangeReadyStatus(username, ready);
        BasePlayer player = GetPlayer(username);
        // GetPlayer must find the username here, otherwise the assignment throws.
        player.isReady = ready;
    }

    private void CheckShowBlindPot() {
        // Pots are always hidden first, then shown again only for playing players while a hand
        // runs.
        mDeck.HideAllBindPot();
        if (!sf) {
            return;
        }

        foreach (BasePlayer p in mArrPokerPlayer) {
            if (p.isPlaying) {
                mDeck.ShowBlindPot(p.clientPos);
            }
        }
    }

    private void LiengToSelected(long koin) {
        // Forwards the chosen amount to the session as a LiengTo request.
        RallatorContext.GetInstance().session.LiengTo(koin);
    }

    protected virtual void ButtonActionClick(GameObject goBtn) {
        ButtonBaseScript actionBtn = goBtn.GetComponent<ButtonBaseScript>();

        Debug.Log("------ button action click :" + actionBtn.buttonId);
        switch (actionBtn.buttonId) {
            case 12:
            case 1111:
                TestGame();
                break;

            case 11:
                // Unity's integer Random.Range excludes the maximum, so the test reseat picks
                // local seats 0 to 7.
                int randomSrv6hPos = UnityEngine.Random.Range(0, 8);
                layoutAvatar(randomSrv6hPos);
                break;
            case 1:
                // One button serves both check and call, chosen by actionCallIsCheck.
                if (actionCallIsCheck) {
                    RallatorContext.GetInstance().session.PokerCheck();
                } else {
                    RallatorContext.GetInstance().session.PokerCall();
                }

                HidePanelRaise();

                break;

            case 2:
                // Raise is two presses. The first relabels the button to OK and opens the raise
                // panel, or goes all-in at once. The second press, with actionRaiseOrBetIsOk now
                // true, sends BetOrRaise.
                if (actionRaiseOrBetIsOk) {
                    BetOrRaise();
                    HidePanelRaise();
                } else {
                    actionRaiseOrBetIsOk = true;
                    PokerPlayer selfPokerPlayer = GetPlayer(RallatorContext.GetInstance().username);
                    actionButtonGroup.ChangeActionLabel(0, 2, TXT_ACTION_OK, string.Empty);

                    if (onRaiseIsAllIn) {
                        PokerPlayer p = GetPlayer(RallatorContext.GetInstance().username);
                        if (p != null) {
                            // All-in sends the stack minus currentBlind; pokerMoney 5000 with
                            // currentBlind 1000 sends 4000.
                            long allin = p.pokerMoney - p.currentBlind;
                            RallatorContext.GetInstance().session.PokerRaise(allin);
                        }

                    } else if (actionRaiseIsBet) {
                        // The raise panel's lower bound is bigBlind for an opening bet and
                        // minRaise for a raise; the upper bound is the player's own stack.
                        ShowPanelRaise(bigBlind, selfPokerPlayer.pokerMoney, HidePanelRaise);
                    } else {
                        ShowPanelRaise(minRaise, selfPokerPlayer.pokerMoney, HidePanelRaise);
                    }
                }

                break;

            case 0:
                RallatorContext.GetInstance().session.PokerFold();
                HidePanelRaise();
                break;

            case 14:
                // Buttons 14 and 15 are mutually exclusive toggles: checking one clears the other,
                // and each button's background sprite mirrors its flag.
                actionCallAnyChecked = !actionCallAnyChecked;
                if (actionCallAnyChecked) {
                    actionButtonGroup.ChangeBgrButton(1, 14, "btn_checked");
                } else {
                    actionButtonGroup.ChangeBgrButton(1, 14, "btn_uncheck");
                }

                // -------- remove orther group button
                if (actionCheckOrFoldChecked) {
                    actionCheckOrFoldChecked = false;
                    actionButtonGroup.ChangeBgrButton(1, 15, "btn_uncheck");
                }
                break;

            case 15:
                actionCheckOrFoldChecked = !actionCheckOrFoldChecked;
                if (actionCheckOrFoldChecked) {
                    actionButtonGroup.ChangeBgrButton(1, 15, "btn_checked");
                } else {
                    actionButtonGroup.ChangeBgrButton(1, 15, "btn_uncheck");
                }

                if (actionCallAnyChecked) {
                    actionCallAnyChecked = false;
                    actionButtonGroup.ChangeBgrButton(1, 14, "btn_uncheck");
                }

                break;

            default:
                break;

        }
    }

    public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult) {

        // Waits two seconds before the win sound and the blind-pot refresh.
        yield return new WaitForSeconds(2f);

        // ---------- play win sound
        SoundMng.GetInstance().PlaySoundWin();

        CheckShowBlindPot();
    }

    private IEnumerator FlipCard(List<int> lstCardId, int point) {
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Codes -1, 1000, 2000 and 3000 map to fixed labels; any other value is shown as its number,
    /// so 7 gives "7 điểm".
    /// </summary>
    private string GetLiengPointTitle(int point) {
        string txt = string.Empty;
        switch (point) {
            case -1:
                txt = "Úp bỏ";
                break;
            case 1000:
                txt = "Ảnh";
                break;
            case 2000:
                txt = "Liêng";
                break;
            case 3000:
                txt = "Sáp";
                break;

            default:
                txt = point + " điểm";
                break;
        }

        return txt;
    }

    public Vector2 GetAvatarPokerScreenPosition(int srv6hPos, int srvPos) {
        int clientPos = 0;
        // Client seat is the server seat minus the local seat, wrapped for 9- or 5-seat tables.
        // For example, with 9 seats, local 6 and target 2, -4 becomes 5. Other table sizes keep
        // the negative value.
        clientPos = srvPos - srv6hPos;
        if (clientPos < 0) {
            if (StaticData.maxPlayer == 9) {
                clientPos += 9;
            }
            if (StaticData.maxPlayer == 5) {
                clientPos += 5;
            }
        }

        return getPosOnScreenBySittingPos(clientPos);
    }

    public override void Player6hChat(string msg) {
        PokerPlayer playerChat = null;
        if (mArrPokerPlayer == null) {
            // Falls back to StaticData's list when no player list has been set yet.
            mArrPokerPlayer = StaticData.listPlayer;
        }
        Debug.Log("-------- mArrPokerPlayer count " + mArrPokerPlayer.Count);
        foreach (PokerPlayer p in mArrPokerPlayer) {

            if (IsMe(p.username)) {
                playerChat = p;
            }
        }

        //--------- deck for effect --------
        GameObject effectGo = GameObject.Find("PanelEffect");
        // Attaches an EffectPokerPanel to the existing PanelEffect object and rewires its position
        // delegate before the chat is shown.
        effectPokerPanel = effectGo.AddComponent<EffectPokerPanel>();
        effectPokerPanel.getAvatarPokerScreenPos = new EffectPokerPanel.GetAvatarPokerScreenPositionDelegate(GetAvatarPokerScreenPosition);

        if (playerChat != null && IsMe(playerChat.username)) {
            // The local seat is refreshed from the local player's server seat, so the chat
            // position uses the current seating.
            srv6hPos = playerChat.serverPos;
        }

        // Chat is shown only when the local user is found in the player list.
        if (effectPokerPanel != null && playerChat != null) {
            effectPokerPanel.AddChatToPos(srv6hPos, playerChat.serverPos, msg);
        }
    }

    /// <summary>
    /// The empty body means balance updates from the server do nothing at this table, and the base
    /// version is not called.
    /// </summary>
    protected override void UpdateBalanceFromServer(long newBalance) {

    }


    public void ButtonChatClick() {
        // Opens chat input only if the local user is among the listed players.
        foreach (PokerPlayer p in mArrPokerPlayer) {
            if (IsMe(p.username)) {
                this.ShowChatInput();
                return;
            }
        }




    }

    #endregion
}
