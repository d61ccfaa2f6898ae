/*
 * Builds the table list, joins or creates tables and hands off to the game scene. Start fills the
 * header labels, creates the cell pool and requests the list. Server replies arrive through
 * OnDispatch: event 51 redraws the rows, and event 7 goes to DoJoinTable as a fresh join.
 * DoJoinTable and ParseListPlayer are static and branch only on the current game code. DoJoinTable
 * copies the reply into StaticData before it loads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

/// <summary>
/// Table list of the current game (SceneTables): join a table, with its password when it has one,
/// create a table, go to a table by number, or play at once on any table. A join reply (event 7)
/// fills StaticData with the table and loads the game scene, whose GameScriptFactory attaches the
/// game's script.
/// </summary>
public class TablesScene : BaseScene
{
    /// <summary>
    /// Vertical step between rows: row i sits at y = -i * 80, so the third row (i = 2) is at -160.
    /// </summary>
    private const float CELL_HEIGHT = 80f;

    private TablePokerCellPool mCellPool;

    /// <summary>
    /// Cells created in the pool so far; this count only grows.
    /// </summary>
    private int mNumCell = 0;

    private GameObject mGoListTable;

    public override void Start()
    {
        base.Start();
        string gameCode = RallatorContext.GetInstance().currentGameCode;
        GameObject.Find("LabelGameName").GetComponent<UILabel>().text = RallatorUtil.GetGameTitleFromCode(gameCode);
        GameObject.Find("LabelKoin").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(RallatorContext.GetInstance().balance);
        mGoListTable = GameObject.Find("ListTable");
        mCellPool = new TablePokerCellPool();
        // The flag is cleared before the toast, so the kick message shows once.
        if (StaticData.isKicked)
        {
            StaticData.isKicked = false;
            ShowToastMessage("Bạn đã bị kick");
        }
        // The list comes back as event 51, handled in OnDispatch.
        RallatorContext.GetInstance().session.RequestTablePartByPart(gameCode);
    }

    protected override void OnKeyBack()
    {
        ButtonBackClick();
    }

    public void ButtonBackClick()
    {
        RallatorContext.GetInstance().session.LeaveRoom();
        Application.LoadLevel("SceneGames");
    }

    public void ButtonCreateTableClick()
    {
        GameObject goPanel = AddPanel("PanelCreateTable");
        // The slider's fixed value is derived from the player's current balance.
        goPanel.GetComponent<PanelCreateTable>().SetSliderFixedValue(RallatorUtil.GetBlindFixedValue(RallatorContext.GetInstance().balance));
    }

    public void ButtonGoTableClick()
    {
        GameObject goPanel = AddPanel("PanelGoTable");
        goPanel.GetComponent<PanelGoTable>().mScene = this;
    }

    public void ButtonQuickPlayClick()
    {
        // The reply to a quick play, like any join, is event 7, which loads the game scene.
        ShowDelayLoadingBox(1f);
        RallatorContext.GetInstance().session.JoinRandomTable();
    }

    /// <summary>
    /// A tapped table is joined; a table with a password asks for it first.
    /// </summary>
    public void CellTableClick(GameObject goCell)
    {
        GambTable table = goCell.GetComponent<CellGambPokerTable>().mTableInfo;
        if (table.hasPassword)
        {
            PanelPassword panelPassword = AddPanel("PanelPassword").GetComponent<PanelPassword>();
            panelPassword.SetTitle("Nhập mật khẩu");
            // The lambda captures this table, so the password is sent for the tapped table only
            // when it is entered; nothing is sent before that.
            panelPassword.mPasswordInputDone = (string pwd) => JoinTable(table.id, pwd);
        }
        else
        {
            // A table without a password is joined with an empty one.
            JoinTable(table.id, string.Empty);
        }
    }

    private void JoinTable(int tableId, string pwd)
    {
        ShowDelayLoadingBox(1f);
        RallatorContext.GetInstance().session.JoinTable(tableId, pwd);
    }

    /// <summary>
    /// One row a table, from the top.
    /// </summary>
    private void ShowListTable(List<GambTable> lstTable)
    {
        // The pool grows only by the shortfall. With 5 cells made and 8 tables, Init adds 3 and
        // mNumCell becomes 8; a later list of 6 tables adds none.
        if (lstTable.Count > mNumCell)
        {
            mCellPool.Init(mGoListTable, lstTable.Count - mNumCell, new ButtonBaseCallback(CellTableClick));
            mNumCell = lstTable.Count;
        }
        // The pool is reset on every list, then row i is placed at (0, -i * CELL_HEIGHT).
        mCellPool.Reset();
        for (int i = 0; i < lstTable.Count; i++)
        {
            mCellPool.ShowCell(i, lstTable[i], 0f, -i * CELL_HEIGHT);
        }
    }

    public override void OnDispatch(KEvent kEvent)
    {
        // The base scene handles the event first, then this scene's own ids.
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            case 51:
                ShowListTable(((ListGambTableResponse)kEvent.dataObject).lstTable);
                break;
            case 7:
                // isResume is false because this is a fresh join from the list.
                DoJoinTable((JoinTableResponse)kEvent.dataObject, false);
                break;
            case BemConstants.EVENT_INVITE_RECEIVED:
                ShowInvitation((CommonVectorValue)kEvent.dataObject);
                break;
        }
    }

    /// <summary>
    /// The players of a join reply, as the current game's player class.
    /// </summary>
    public static ArrayList ParseListPlayer(JoinTableResponse res)
    {
        ArrayList lstPlayer = new ArrayList();
        foreach (GambPlayer gp in res.lstPlayer)
        {
            BasePlayer player;
            // Codes in one case share a player class. "solosam" gives a TienlenPlayer with
            // numCardLeft set, and "lieng9p" a LiengPlayer whose mTo is the pot money.
            switch (RallatorContext.GetInstance().currentGameCode)
            {
                case "tienlenmn":
                case "solotienlenmn":
                case "tienlenmnnhatantat":
                case "tienlenmndc":
                case "solotienlenmndc":
                case "sam":
                case "solosam":
                    // isPlaying and isHost arrive as ints: 1 is true and any other value false.
                    TienlenPlayer tlPlayer = new TienlenPlayer(gp.username, gp.screenName, gp.seatPosition, gp.balance, gp.isPlaying == 1, gp.isHost == 1, gp.gender, gp.imgAvatar, gp.quiter);
                    tlPlayer.numCardLeft = gp.numCard;
                    player = tlPlayer;
                    break;
                case "bacay":
                case "bacaychuong":
                    BacayPlayer bcPlayer = new BacayPlayer(gp.username, gp.screenName, gp.seatPosition, gp.balance, gp.isPlaying == 1, gp.isHost == 1, gp.gender, gp.imgAvatar, gp.quiter);
                    // The same reply field, pokerPotMoney, becomes blind here, mTo for liêng and
                    // currentBlind for the poker games.
                    bcPlayer.blind = gp.pokerPotMoney;
                    bcPlayer.lstShowCardId = gp.lstCardId;
                    bcPlayer.pbStatus = gp.pbStatus;
                    bcPlayer.pbBlind = gp.pbBlind;
                    player = bcPlayer;
                    break;
                case "lieng":
                case "lieng9p":
                    LiengPlayer lPlayer = new LiengPlayer(gp.username, gp.screenName, gp.seatPosition, gp.balance, gp.isPlaying == 1, gp.isHost == 1, gp.gender, gp.imgAvatar, gp.quiter);
                    lPlayer.mTo = gp.pokerPotMoney;
                    player = lPlayer;
                    break;
                case "xocdia":
                case "baucua":
                    player = new XocdiaPlayer(gp.username, gp.screenName, gp.seatPosition, gp.balance, gp.isPlaying == 1, gp.isHost == 1, gp.gender, gp.imgAvatar, gp.quiter);
                    break;
                case "catte":
                case "poker":
                case "xito":
                    PokerPlayer pkPlayer = new PokerPlayer(gp.username, gp.screenName, gp.seatPosition, gp.balance, gp.isPlaying == 1, gp.isHost == 1, gp.gender, gp.imgAvatar, gp.quiter);
                    pkPlayer.pokerMoney = gp.pokerMoney;
                    pkPlayer.currentBlind = gp.pokerPotMoney;
                    pkPlayer.pokerStatus = gp.pokerStatus;
                    pkPlayer.desc = gp.desc;
                    pkPlayer.cardStack = gp.cardStack;
                    pkPlayer.arrCard = gp.lstCardId;
                    player = pkPlayer;
                    break;
                default:
                    // Any code not listed gets a plain BasePlayer with no game fields.
                    player = new BasePlayer(gp.username, gp.screenName, gp.seatPosition, gp.balance, gp.isPlaying == 1, gp.isHost == 1, gp.gender, gp.imgAvatar, gp.quiter);
                    break;
            }
            // isReady is set after the switch, so every player class gets it.
            player.isReady = gp.isReady == 1;
            // Players keep the order of the reply's list.
            lstPlayer.Add(player);
        }
        return lstPlayer;
    }

    /// <summary>
    /// Keeps the table of a join reply in StaticData and loads the game's scene. isResume: the
    /// player was already at this table (reconnect), so the game asks the server for its state.
    /// </summary>
    public static void DoJoinTable(JoinTableResponse res, bool isResume)
    {
        string gameCode = RallatorContext.GetInstance().currentGameCode;
        Debug.Log("------- Join table " + res.tableName + " of " + gameCode + ", resume: " + isResume);
        // StaticData must be filled before LoadLevel, because the next scene reads the table from
        // it.
        StaticData.tableName = res.tableName;
        StaticData.listPlayer = ParseListPlayer(res);
        StaticData.tableBlind = res.tableBlind;
        StaticData.minBlind = res.minBlind;
        StaticData.maxBlind = res.maxBlind;
        StaticData.maxTo = res.maxTo;
        StaticData.time = res.time;
        StaticData.timeTurn = res.timeTurn;
        StaticData.maxPlayer = res.maxPlayer;
        StaticData.chuongBetTime = res.chuongBetTime;
        StaticData.chuongFlipTime = res.chuongFlipTime;
        StaticData.minChuong = res.minChuong;
        StaticData.maxChuong = res.maxChuong;
        // state 1 means blinding and 2 flipping; any other state leaves both false.
        StaticData.isBlinding = res.state == 1;
        StaticData.isFlipping = res.state == 2;
        // This field takes maxTo cast to int.
        StaticData.mb2TimeStartOrEndGame = (int)res.maxTo;
        StaticData.isResume = isResume;
        // The Instance getter finds a RemoteConfigDataFake in the scene or creates one, so this
        // never needs one to exist.
        SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GameActiveName = gameCode;
        Application.LoadLevel(GetGameSceneName(gameCode));
    }

    /// <summary>
    /// The scene of each game; the 4-seat games (and phỏm) share SceneGame4, the 9-seat card games
    /// and tài xỉu SceneGame9.
    /// </summary>
    private static string GetGameSceneName(string gameCode)
    {
        // Codes not listed fall to SceneGame4, so "tienlenmn" and "lieng" load SceneGame4, while
        // "lieng9p" loads SceneGame9.
        switch (gameCode)
        {
            case "bacaychuong":
            case "lieng9p":
            case "taixiu":
                return "SceneGame9";
            case "xocdia":
                return "SceneGameXocdia";
            case "baucua":
                return "SceneGameBaucua";
            case "catte":
                return "SceneGameCatte";
            case "poker":
                return "SceneGamePoker";
            case "xito":
                return "SceneGameXito";
            case "bingnew":
                return "SceneGameMaubinh2";
            default:
                return "SceneGame4";
        }
    }
}
