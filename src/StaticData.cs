using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Static state shared by every scene for the life of the process; nothing here resets on a scene
/// change.
/// </summary>
public class StaticData{
	public static string tableName;
	public static ArrayList listPlayer;
	public static long tableBlind;
	public static long minBlind;
	public static long maxBlind;
	public static long maxTo;
	public static long host;
	public static long time;
	public static int chuongBetTime;
	public static int chuongFlipTime;
	public static long minChuong;
	public static long maxChuong;
	public static long maxPrivateBet;
	public static string turn;
	public static long commonPot;
	
	public static List<long> lstblind;
	public static int timeTurn;
	
	public static bool ReLoginBecauseOfLostConnection = false;
    public static bool isKicked = false;
    
    /// <summary>
    /// The is resume => allow resume price
    /// </summary>
    public static bool isResume = false;
    
    public static KEvent kEventTimePlay = null;
    
    /// <summary>
    /// Events one scene queues for a later one, such as 905 from RegisterScene and 1471 from
    /// SplashScene.
    /// </summary>
    public static List<KEvent> listUnprocessedEvent = new List<KEvent>();
    public static bool isBlinding = false;
    public static bool isFlipping = false;
    
    /// <summary>
    /// Default seat count until something overwrites it.
    /// </summary>
    public static long maxPlayer = 9;
	public static int mb2TimeStartOrEndGame = 0;
	public static bool goHome = false;

    /// <summary>
    /// The change server message.
    /// </summary>
    public static string changeServerMsg = string.Empty;

    public static string lastRequestHelpGameCode = "sam";

    /// <summary>
    /// Default position of the mini icon, kept across scenes.
    /// </summary>
    public static Vector2 mPosIconTxMini = new Vector2(100f, 100f);
    public static bool mTxMiniExpandBoxInfo = false;
    /// <summary>
    /// The current tx time left.
    /// </summary>
    public static float currentTxTimeLeft = 0f;
    /// <summary>
    /// The current tx round.
    /// </summary>
    public static int currentTxRound = 0;
    public static string txLastString = string.Empty;
    /// <summary>
    /// The has get state. = true if got state done.
    /// </summary>
    public static bool hasGetState = false;
}
