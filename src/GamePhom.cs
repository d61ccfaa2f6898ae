/*
 * Drives a phỏm table from server events and sends the local player's moves back. Start builds the
 * seat mapping, avatars, button groups and three NGUI panels: the deck on the table, the local
 * hand, and effects. OnDispatch then reads each event's positional payload, updates those panels
 * and picks the button group for the local player. Button presses go through ButtonActionClick to
 * session requests, each behind a one-second loading box. The board changes only when the server's
 * reply event arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

/// <summary>
/// Table screen for phỏm (tá lả) and "solophom", in SceneGame4. Seat 6 is the local player. In
/// turn each player draws (bốc) or takes (ăn) the last discard, then discards (đánh); on the
/// server's prompts a player lays down the phỏm (hạ) and sends cards onto others' phỏm (gửi);
/// a hand made of phỏm only wins at once (ù). The server checks every move and the result. Card
/// ids are the render ids (rank * 4 + suit, ace = 0), the same on the wire.
/// </summary>
public class GamePhom : Gamb4Scene
{
    /// <summary>
    /// Panel depths: effects (11) draw over the hand (0) and under the table deck (14).
    /// </summary>
    private const int DEPTH_EFFECT = 11;
    private const int DEPTH_DECK = 14;

    /// <summary>
    /// Button group ids passed to SetActiveGroup. Only one group is visible at a time, so showing
    /// one replaces the last. GROUP_NONE has no buttons registered in CreateActionGroup, so it
    /// leaves the bar empty while another player moves.
    /// </summary>
    private const int GROUP_START = 0;
    private const int GROUP_READY = 1;
    private const int GROUP_NOT_READY = 2;
    private const int GROUP_END_GAME = 4;
    private const int GROUP_BOC_AN = 5;
    private const int GROUP_DANH = 6;
    private const int GROUP_NONE = 7;
    private const int GROUP_HA = 8;
    private const int GROUP_GUI = 9;

    /// <summary>
    /// Button ids given to the ActionItems in CreateActionGroup and matched in ButtonActionClick.
    /// ACTION_U appears in two groups, both the discard group and the lay-down group.
    /// </summary>
    private const int ACTION_START = 1;
    private const int ACTION_READY = 2;
    private const int ACTION_NOT_READY = 3;
    private const int ACTION_DONE_GAME = 4;
    private const int ACTION_DANH = 5;
    private const int ACTION_BOC = 6;
    private const int ACTION_SETTING = 7;
    private const int ACTION_AN = 8;
    private const int ACTION_HA = 9;
    private const int ACTION_U = 10;
    private const int ACTION_GUI = 11;
    private const int ACTION_BO_GUI = 12;

    /// <summary>
    /// Ids of the host menu entries, handled by ButtonActionHostClick.
    /// </summary>
    private const int HOST_ACTION_CHANGEBLIND = 1;
    private const int HOST_ACTION_KICK_PLAYER = 2;

    /// <summary>
    /// Server event ids matched in OnDispatch.
    /// </summary>
    private const int EVENT_PLAYER_JOIN = 7;
    private const int EVENT_GAME_KICK_RESULT = 8;
    private const int EVENT_GAME_CHANGE_TABLE_BLIND = 12;
    private const int EVENT_START_GAME = 13;
    private const int EVENT_GAME_END = 14;
    private const int EVENT_DROP = 18;
    private const int EVENT_DRAW = 19;
    private const int EVENT_TAKE = 20;
    private const int EVENT_ASK_HA = 21;
    private const int EVENT_HA = 22;
    private const int EVENT_ASK_GUI = 23;
    private const int EVENT_GUI = 24;
    private const int EVENT_RESUME = 33;

    /// <summary>Result ranks (GambPlayerResult.point).</summary>
    private static readonly string[] RESULT_NAMES = { "Nhất", "Nhì", "Ba", "Bét", "Móm", "Ù" };

    /// <summary>
    /// mDeck draws cards lying on the table, mCard6h holds the local hand, and mTableBlind is the
    /// stake shown in the table title.
    /// </summary>
    protected TienlenDeck mDeck;
    protected CardDragDropScript mCard6h;
    protected long mTableBlind;

    /// <summary>
    /// The base setup runs first, so the fields it sets are ready before the phỏm layout reads
    /// them.
    /// </summary>
    public override void Start()
    {
        base.Start();
        SetupLayoutPhom();
    }

    private void SetupLayoutPhom()
    {
        // With no player list, the method stops here, before the mapping, button groups or panels
        // are made.
        mArrPlayer = StaticData.listPlayer;
        if (mArrPlayer == null)
        {
            return;
        }

        // MY_DECK_POS is the fallback when the local username is not in the list. Otherwise the
        // local player's server seat is used.
        int myPos = MY_DECK_POS;
        foreach (BasePlayer pl in mArrPlayer)
        {
            if (IsMe(pl.username))
            {
                myPos = pl.serverPos;
            }
        }
        // The mapping is built before any player's clientPos is set, because the loop below reads
        // it.
        CalculateGamePostionMapping(myPos);

        mGamePlaying = false;
        HideAllAvatar();
        foreach (BasePlayer pl in mArrPlayer)
        {
            if (pl.isPlaying)
            {
                mGamePlaying = true;
            }
            // Any player marked as playing makes the table count as mid-game for the button choice
            // below.
            pl.clientPos = mapServerPosToClientPos[pl.serverPos];
            ShowInfoOnAvatar(pl);
            if (pl.isHost)
            {
                mHostName = pl.username;
            }
        }
        CheckShowInvite();
        CheckShowHostIcon();

        CreateActionGroup();

        GameObject uiRoot = GameObject.Find("UI Root");

        // Each panel gets its own depth, so the deck, hand and effects layer in a fixed order. The
        // deck and effects get GetAvatarScreenPosition so they can place things by each seat's
        // avatar.
        GameObject goDeck = NGUITools.AddChild(uiRoot);
        goDeck.name = "PanelDeck";
        goDeck.AddComponent<UIPanel>().depth = DEPTH_DECK;
        mDeck = goDeck.AddComponent<TienlenDeck>();
        mDeck.GetAvatarScreenPointFromClientPos = GetAvatarScreenPosition;

        GameObject goCard6h = NGUITools.AddChild(uiRoot);
        goCard6h.name = "PanelCard6h";
        goCard6h.AddComponent<UIPanel>().depth = 0;
        mCard6h = goCard6h.AddComponent<CardDragDropScript>();
        // The hand panel is set to the same mode as the tiến lên hand.
        mCard6h.SetModeTienlen();

        GameObject goEffect = NGUITools.AddChild(uiRoot);
        goEffect.name = "PanelEffect";
        goEffect.AddComponent<UIPanel>().depth = DEPTH_EFFECT;
        mEffect = goEffect.AddComponent<EffectPanel>();
        mEffect.getAvatarScreenPointFromClientPos = GetAvatarScreenPosition;

        // The stake is copied once here and then changes only on EVENT_GAME_CHANGE_TABLE_BLIND.
        mTableBlind = StaticData.tableBlind;
        UpdateTableInfo();
        // Mid-game, the local player waits with no buttons. Between games, the host gets Start and
        // Settings, and everyone else gets Ready.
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
            mActionBtnGroup.SetActiveGroup(AmIHost() ? GROUP_START : GROUP_NOT_READY, true);
        }
        // The flag is cleared before asking the server to resume. ResumeGame is sent only after
        // the panels exist, so EVENT_RESUME finds mCard6h and mDeck in place.
        if (StaticData.isResume)
        {
            StaticData.isResume = false;
            RallatorContext.GetInstance().session.ResumeGame();
        }
    }

    /// <summary>
    /// Rebuilt from mTableBlind each time, so a blind change shows in the title.
    /// </summary>
    private void UpdateTableInfo()
    {
        SetTableInfo(String.Format("{0}. Bàn:{1} - Cược:{2}", RallatorUtil.GetGameTitleFromCode(RallatorContext.GetInstance().currentGameCode), StaticData.tableName, RallatorUtil.FormatCurrency(mTableBlind)));
    }

    /// <summary>
    /// Wraps the params array in a list and registers the group with the shared callback.
    /// </summary>
    private void AddActionGroup(int groupId, ButtonBaseCallback callback, params ActionItem[] items)
    {
        mActionBtnGroup.AddActionGroup(groupId, new List<ActionItem>(items), callback, false);
    }

    /// <summary>
    /// All groups share one callback, ButtonActionClick, which tells buttons apart by their
    /// ActionItem id.
    /// </summary>
    private void CreateActionGroup()
    {
        ButtonBaseCallback callback = new ButtonBaseCallback(ButtonActionClick);
        AddActionGroup(GROUP_START, callback, new ActionItem(ACTION_START, "Bắt đầu"), new ActionItem(ACTION_SETTING, "Cài đặt"));
        AddActionGroup(GROUP_READY, callback, new ActionItem(ACTION_NOT_READY, "Bỏ sẵn sàng"));
        AddActionGroup(GROUP_NOT_READY, callback, new ActionItem(ACTION_READY, "Sẵn sàng"));
        AddActionGroup(GROUP_END_GAME, callback, new ActionItem(ACTION_DONE_GAME, "Ván mới"));
        AddActionGroup(GROUP_BOC_AN, callback, new ActionItem(ACTION_AN, "Ăn bài"), new ActionItem(ACTION_BOC, "Bốc bài"));
        AddActionGroup(GROUP_DANH, callback, new ActionItem(ACTION_U, "Ù"), new ActionItem(ACTION_DANH, "Đánh bài"));
        AddActionGroup(GROUP_HA, callback, new ActionItem(ACTION_U, "Ù"), new ActionItem(ACTION_HA, "Hạ phỏm"));
        AddActionGroup(GROUP_GUI, callback, new ActionItem(ACTION_BO_GUI, "Bỏ qua"), new ActionItem(ACTION_GUI, "Gửi bài"));
    }

    protected override void PlayerChangeReadyStatus(string username, bool ready)
    {
        base.PlayerChangeReadyStatus(username, ready);
        GetPlayer(username).isReady = ready;
        // The host's bar stays on the Start group, so only other players switch between Ready and
        // Not ready.
        if (IsMe(username) && !AmIHost())
        {
            mActionBtnGroup.SetActiveGroup(ready ? GROUP_READY : GROUP_NOT_READY, true);
        }
    }

    /// <summary>
    /// The timer runs on the player's avatar; the local player gets the group of its move.
    /// </summary>
    private void SetOnTurn(string username, int myGroup)
    {
        // An unknown username leaves the timers and buttons as they were.
        BasePlayer pl = GetPlayer(username);
        if (pl == null)
        {
            return;
        }
        // Every timer is stopped first, so only the player on turn shows a countdown.
        StopAllAvatarRunTime();
        StartAvatarRunTime(pl.clientPos);
        mActionBtnGroup.SetActiveGroup(IsMe(username) ? myGroup : GROUP_NONE, true);
    }

    private List<int> GetHandCards()
    {
        // Reads the ids back from the card objects in the hand, in the hand's order.
        return mCard6h.GetListCard().ConvertAll(go => go.GetComponent<CardScript>().cardId);
    }

    private void AddCardToHand(int cardId)
    {
        // The hand is rebuilt from the full id list plus the new card, not appended as a single
        // object.
        List<int> hand = GetHandCards();
        hand.Add(cardId);
        mCard6h.InitCard(hand, false);
    }

    /// <summary>
    /// Cards laid down or sent: out of the local hand, face up by the seat.
    /// </summary>
    private void ShowPlayerCards(string username, int clientPos, List<int> lstCardId)
    {
        if (IsMe(username))
        {
            mCard6h.GetCardsInfo(lstCardId, true);
        }
        mDeck.PlayerShowCard(clientPos, lstCardId);
    }

    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        ButtonBaseScript btnSc = goBtn.GetComponent<ButtonBaseScript>();
        Debug.Log("------ button action click :" + btnSc.buttonId);
        // The raised cards are read once, before the switch, and each case that sends cards uses
        // this list.
        List<int> selected = mCard6h.GetSelectedCard(false);
        switch (btnSc.buttonId)
        {
            // Both Ready and Not ready clear the leftover cards of the last game and send the same
            // toggle. The server holds the state, and PlayerChangeReadyStatus later shows the
            // matching group.
            case ACTION_READY:
            case ACTION_NOT_READY:
                mDeck.ClearCardOnTable();
                mCard6h.ClearCard();
                ShowDelayLoadingBox(1f);
                RallatorContext.GetInstance().session.ToggleReady();
                break;
            case ACTION_START:
                ShowDelayLoadingBox(1f);
                RallatorContext.GetInstance().session.StartGame();
                break;
            case ACTION_BOC:
                ShowDelayLoadingBox(1f);
                RallatorContext.GetInstance().session.PhomDrawCard();
                break;
            // The raised cards are those that make a phỏm with the discard taken.
            case ACTION_AN:
                ShowDelayLoadingBox(1f);
                RallatorContext.GetInstance().session.PhomCatchCard(selected);
                break;
            case ACTION_DANH:
                // Exactly one raised card is needed. With none or several, only a toast is shown
                // and nothing is sent.
                if (selected.Count == 1)
                {
                    ShowDelayLoadingBox(1f);
                    RallatorContext.GetInstance().session.PhomDropCard(selected[0]);
                }
                else
                {
                    ShowToastMessage("Hãy nhấc một quân bài lên");
                }
                break;
            // The raised cards are laid down; the server sorts them into phỏm. None laid is móm.
            case ACTION_HA:
                ShowDelayLoadingBox(1f);
                RallatorContext.GetInstance().session.PhomHa(new List<List<int>> { selected });
                break;
            case ACTION_U:
                ShowDelayLoadingBox(1f);
                // Ù sends the whole hand as one group, whatever cards are raised.
                RallatorContext.GetInstance().session.PhomU(new List<List<int>> { GetHandCards() });
                break;
            case ACTION_GUI:
                // Nothing is sent while no card is raised.
                if (selected.Count > 0)
                {
                    ShowDelayLoadingBox(1f);
                    RallatorContext.GetInstance().session.PhomGui(selected);
                }
                else
                {
                    ShowToastMessage("Hãy chọn quân bài để gửi");
                }
                break;
            case ACTION_BO_GUI:
                ShowDelayLoadingBox(1f);
                RallatorContext.GetInstance().session.PhomDenyGui();
                break;
            case ACTION_DONE_GAME:
                // Resets the table locally, without waiting for the server: cards are cleared and
                // avatars go back to showing names. The host lands on the Start group. Any other
                // player lands on Ready and at once sends a ready toggle, so a new game can begin
                // without a second press.
                mGamePlaying = false;
                mDeck.ClearCardOnTable();
                mCard6h.ClearCard();
                foreach (BasePlayer pl in mArrPlayer)
                {
                    SetNameOnAvatar(pl.username);
                }
                mActionBtnGroup.SetActiveGroup(AmIHost() ? GROUP_START : GROUP_NOT_READY, true);
                if (!AmIHost())
                {
                    ShowDelayLoadingBox(1f);
                    RallatorContext.GetInstance().session.ToggleReady();
                }
                break;
            case ACTION_SETTING:
                ShowHostActionMenu();
                break;
        }
    }

    protected override void ButtonActionHostClick(int btnId)
    {
        // The base handler runs first, then the phỏm-specific entries.
        base.ButtonActionHostClick(btnId);
        switch (btnId)
        {
            case HOST_ACTION_CHANGEBLIND:
                ShowPanelChangeBlind(new PanelKoinSlider.KoinSelectDelegate(KoinBlindSet));
                break;
            case HOST_ACTION_KICK_PLAYER:
                ShowKickDialog(mArrPlayer);
                break;
        }
    }

    /// <summary>
    /// Only sends the request. mTableBlind and the title change when EVENT_GAME_CHANGE_TABLE_BLIND
    /// comes back.
    /// </summary>
    private void KoinBlindSet(long koin)
    {
        RallatorContext.GetInstance().session.SetBlind(koin);
    }

    /// <summary>
    /// Server events; the payloads pack values by position in their int and string lists.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        // vt is null for payloads of other types. The join, hạ, gửi and game-end cases cast
        // dataObject themselves instead.
        CommonVectorValue vt = kEvent.dataObject as CommonVectorValue;
        switch (kEvent.eventId)
        {
            // Resume. Strings: [player on turn]. Ints: the hand, -1, the discard on the table.
            case EVENT_RESUME:
            {
                // The split is found on the raw list, and its index is reused on the converted
                // list, which has the same positions. Example: ints [5, 12, 33, -1, 40] give split
                // 3, hand [5, 12, 33] and table [40]. Without -1, the whole list is the hand and
                // the table is empty.
                int split = vt.lstIntValue.IndexOf(-1);
                List<int> ints = RallatorUtil.ConvertListLongToInt(vt.lstIntValue);
                mGamePlaying = true;
                mMePlaying = true;
                mCard6h.InitCard(ints.GetRange(0, split < 0 ? ints.Count : split), false);
                mDeck.SetCardOnTable(split < 0 ? new List<int>() : ints.GetRange(split + 1, ints.Count - split - 1));
                // The player on turn is always given the draw/take group, whatever part of the
                // turn the game was in.
                SetOnTurn(vt.lstStringValue[0], GROUP_BOC_AN);
                break;
            }
            case EVENT_PLAYER_JOIN:
            {
                // Only the first parsed player is added. Its client seat comes from the mapping
                // built at setup.
                ArrayList arrUser = TablesScene.ParseListPlayer((JoinTableResponse)kEvent.dataObject);
                if (arrUser.Count > 0)
                {
                    BasePlayer bp = (BasePlayer)arrUser[0];
                    bp.clientPos = mapServerPosToClientPos[bp.serverPos];
                    mArrPlayer.Add(bp);
                    ShowInfoOnAvatar(bp);
                    CheckShowInvite();
                }
                break;
            }
            case EVENT_GAME_CHANGE_TABLE_BLIND:
                mTableBlind = vt.lstIntValue[0];
                UpdateTableInfo();
                SoundMng.GetInstance().PlaySoundBlindChange();
                ShowToastMessage(String.Format("Bàn thay đổi mức cược mới : {0}", mTableBlind));
                break;
            // Strings: [player who left, new host, player on turn]. Ints: [1 kicked / 0 left].
            case EVENT_GAME_KICK_RESULT:
            {
                string username = vt.lstStringValue[0];
                string newHost = vt.lstStringValue[1];
                bool isKicked = vt.lstIntValue[0] == 1;
                // The toast shows only when the local player becomes host and was not host
                // already.
                if (IsMe(newHost) && !IsMe(mHostName))
                {
                    ShowToastMessage("Bạn đã thành chủ bàn", 2.0f);
                }
                mHostName = newHost;
                // If the local player was kicked, the table screen is left. If they left of their
                // own accord, nothing more is done, so host icons and buttons are not updated
                // here.
                if (IsMe(username))
                {
                    if (isKicked)
                    {
                        StaticData.isKicked = true;
                        Application.LoadLevel(SceneName.SCENE_TABLES);
                    }
                    break;
                }
                BasePlayer leaver = GetPlayer(username);
                if (leaver != null)
                {
                    if (isKicked)
                    {
                        ShowToastMessage(String.Format("{0} đã bị kick", leaver.screenName));
                    }
                    PlayerLeaveTable(leaver.clientPos);
                    mArrPlayer.Remove(leaver);
                }
                // Host flags are recomputed from newHost on every remaining player before the
                // icons are refreshed.
                foreach (BasePlayer bp in mArrPlayer)
                {
                    bp.isHost = bp.username == newHost;
                }
                CheckShowHostIcon();
                // Mid-game, the turn is handed to the third string. Otherwise, a new host gets
                // Start, unless the end-of-game group is showing, which keeps its New game button.
                if (mGamePlaying)
                {
                    SetOnTurn(vt.lstStringValue[2], GROUP_BOC_AN);
                }
                else if (AmIHost() && mActionBtnGroup.mCurrentGroup != GROUP_END_GAME)
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_START, true);
                }
                break;
            }
            // Strings: [first player, who holds 10 cards and discards first]. Ints: the local hand.
            case EVENT_START_GAME:
                // Every player's ready flag is cleared and they are marked as playing, so avatars
                // show names again.
                mGamePlaying = true;
                mMePlaying = true;
                foreach (BasePlayer pl in mArrPlayer)
                {
                    pl.isReady = false;
                    pl.isPlaying = true;
                    SetNameOnAvatar(pl.username);
                }
                mDeck.ClearCardOnTable();
                SoundMng.GetInstance().PlaySoundDeal10();
                mCard6h.InitCard(RallatorUtil.ConvertListLongToInt(vt.lstIntValue));
                // The first player is given the discard group, not draw/take.
                SetOnTurn(vt.lstStringValue[0], GROUP_DANH);
                break;
            // Strings: [player who drew]. Ints: [the card, -1 for the others].
            case EVENT_DRAW:
            {
                string username = vt.lstStringValue[0];
                // Only the drawer's own event carries a real card. Other players just show a
                // status pop at the drawer's seat.
                if (IsMe(username))
                {
                    AddCardToHand((int)vt.lstIntValue[0]);
                    mActionBtnGroup.SetActiveGroup(GROUP_DANH, true);
                }
                else
                {
                    mEffect.AddPopStatusToPos(GetClientPositionFromUsername(username), "Bốc bài");
                }
                break;
            }
            // Strings: [player who took, player whose discard it was]. Ints: [the card].
            case EVENT_TAKE:
            {
                string username = vt.lstStringValue[0];
                int cardId = (int)vt.lstIntValue[0];
                int clientPos = GetClientPositionFromUsername(username);
                // The taken discard leaves the table before the taker gets it.
                mDeck.ClearDropCard();
                mEffect.AddPopStatusToPos(clientPos, "Ăn bài");
                if (IsMe(username))
                {
                    AddCardToHand(cardId);
                    mActionBtnGroup.SetActiveGroup(GROUP_DANH, true);
                }
                else
                {
                    // Another player's taken card is shown face up by their seat.
                    mDeck.PlayerShowCard(clientPos, new List<int> { cardId });
                }
                break;
            }
            // Strings: [player who discarded, next player]. Ints: [the card].
            case EVENT_DROP:
            {
                string username = vt.lstStringValue[0];
                List<int> cards = new List<int> { (int)vt.lstIntValue[0] };
                // The previous discard is cleared, so only the newest one lies on the table.
                mDeck.ClearDropCard();
                if (IsMe(username))
                {
                    // The local discard is drawn at MY_DECK_POS, using the info the hand returns
                    // for that card. Other players' discards pass null.
                    mDeck.PlayerDropCard(MY_DECK_POS, cards, mCard6h.GetCardsInfo(cards, true));
                    SoundMng.GetInstance().PlaySoundDanhBaiIsMe();
                }
                else
                {
                    mDeck.PlayerDropCard(GetClientPositionFromUsername(username), cards, null);
                    SoundMng.GetInstance().PlaySoundDanhBai();
                }
                // The turn then moves to the next player, who must draw or take.
                SetOnTurn(vt.lstStringValue[1], GROUP_BOC_AN);
                break;
            }
            case EVENT_ASK_HA:
                // These events only change the local buttons. No card moves until EVENT_HA or
                // EVENT_GUI arrives.
                mActionBtnGroup.SetActiveGroup(GROUP_HA, true);
                break;
            case EVENT_ASK_GUI:
                mActionBtnGroup.SetActiveGroup(GROUP_GUI, true);
                break;
            // One meld per entry; each carries the player's name in lstStringValue[0]. A player
            // without phỏm sends one entry with no cards.
            case EVENT_HA:
            {
                PhomListBo listBo = (PhomListBo)kEvent.dataObject;
                // An empty list changes nothing on screen.
                if (listBo.listPhom.Count == 0)
                {
                    break;
                }
                string username = listBo.listPhom[0].lstStringValue[0];
                int clientPos = GetClientPositionFromUsername(username);
                List<int> cards = new List<int>();
                // All melds are flattened into one list for display. A player with no cards at all
                // gets the Móm pop instead of Hạ phỏm.
                foreach (CommonVectorValue phom in listBo.listPhom)
                {
                    cards.AddRange(RallatorUtil.ConvertListLongToInt(phom.lstIntValue));
                }
                mEffect.AddPopStatusToPos(clientPos, cards.Count > 0 ? "Hạ phỏm" : "Móm");
                ShowPlayerCards(username, clientPos, cards);
                // After laying down, the local player goes back to the discard group.
                if (IsMe(username))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_DANH, true);
                }
                break;
            }
            case EVENT_GUI:
            {
                PhomSendCardResponse send = (PhomSendCardResponse)kEvent.dataObject;
                // Sent cards are shown at the receiving player's seat, where the phỏm they join
                // lies. The Gửi bài pop is shown at the sender's seat.
                if (send.lstCardId.Count > 0)
                {
                    mEffect.AddPopStatusToPos(GetClientPositionFromUsername(send.username), "Gửi bài");
                    ShowPlayerCards(send.username, GetClientPositionFromUsername(send.targetUsername), send.lstCardId);
                }
                // Even when no cards were sent, the sender gets the discard group back.
                if (IsMe(send.username))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_DANH, true);
                }
                break;
            }
            case EVENT_GAME_END:
                // Play stops and all timers stop at once. The results appear later, from the
                // coroutine.
                mMePlaying = false;
                mGamePlaying = false;
                StopAllAvatarRunTime();
                StartCoroutine(ShowGameResult(((GambResultResponse)kEvent.dataObject).lstResult));
                break;
        }
    }

    /// <summary>
    /// After a pause for the last move: each player's cards left, rank (point) and koin.
    /// </summary>
    public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult)
    {
        // The pause lets the last move's animation show before the result is drawn.
        yield return new WaitForSeconds(2);
        SoundMng.GetInstance().PlaySoundWin();
        mActionBtnGroup.SetActiveGroup(GROUP_END_GAME, true);
        foreach (GambPlayerResult pl in arrResult)
        {
            int clientPos = GetClientPositionFromUsername(pl.username);
            // Players no longer at the table are skipped.
            if (clientPos == -1)
            {
                continue;
            }
            // The local player's cards are already in the hand panel, so only other seats get
            // their leftover cards drawn.
            if (clientPos != MY_DECK_POS)
            {
                mDeck.PlayerShowCard(clientPos, pl.lstCardId);
            }
            mEffect.AddKoinEffectToPos(clientPos, pl.money);
            UpdatePlayerBalance(clientPos, pl.balance);
            // The rank is shown only when point indexes RESULT_NAMES. For example, 0 gives Nhất
            // and 5 gives Ù, while anything outside 0 to 5 shows no rank.
            if (pl.point >= 0 && pl.point < RESULT_NAMES.Length)
            {
                mEffect.AddPopStatusToPos(clientPos, RESULT_NAMES[pl.point]);
            }
            // Only winners, with money above 0, get the win effect on their avatar.
            if (pl.money > 0)
            {
                mEffect.AddOnAvatarEffectToPos(clientPos, "stt_thang");
            }
        }
    }
}
