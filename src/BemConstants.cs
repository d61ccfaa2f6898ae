/// <summary>
/// Gathers the client's fixed values in one class: identity strings for the build, per-game timer
/// values, login and top-up type codes, seat positions, the string codes that name each game, and
/// the numbers used for service messages and for events. Every member is a compile-time constant
/// except CP_CODE and PACKAGE_NAME, which are static fields that can be changed. The same number is
/// reused across groups and sometimes within one group. A number therefore only means something
/// together with the group it is looked up in; for example, 2 is both SERVICE_LIST_ROOM and
/// EVENT_LOGIN_OK.
/// </summary>
public class BemConstants
{
    /// <summary>
    /// Because these are const, C# copies their values into every assembly that reads them at
    /// compile time. Changing one therefore needs those callers to be rebuilt, unlike the two
    /// static fields at the end of the class.
    /// </summary>
    public const string BEM_VERSION = "4.3.81";
    public const string OS_TYPE = "unity";
    public const string PLATFORM = "android";
    public const string SUPPORT_PHONES = "0900000000";
    public const string BASE_HELP_URL = "http://help.gameportal.example";

    /// <summary>
    /// Timer values, one per game family. TIME_MAUBINH at 60 is twice the 30 used by TIME_TL,
    /// TIME_PHOM and TIME_POKER. TIME_BACAY at 15 is half of that 30.
    /// </summary>
    public const int TIME_TL = 30;
    public const int TIME_PHOM = 30;
    public const int TIME_BACAY = 15;
    public const int TIME_LIENG = 20;
    public const int TIME_MAUBINH = 60;
    public const int TIME_POKER = 30;

    /// <summary>
    /// Login codes run from 1 to 3 and top-up codes from 0 to 2, so the two sets overlap. For
    /// example, LOGIN_FACEBOOK and TOPUP_NORMAL are both 1, and a value from one set cannot be told
    /// apart from the other by number alone.
    /// </summary>
    public const int LOGIN_FACEBOOK = 1;
    public const int LOGIN_QUICK = 2;
    public const int LOGIN_NORMAL = 3;
    public const int TOPUP_UNDEFINED = 0;
    public const int TOPUP_NORMAL = 1;
    public const int TOPUP_INAPP_PURCHASE = 2;

    /// <summary>
    /// Clock-face positions: the value equals the hour for 3, 6 and 9, but 12 o'clock is stored as
    /// 0. A seat at the top therefore reads 0, and no constant here has the value 12.
    /// </summary>
    public const int GAME_POS_6H = 6;
    public const int GAME_POS_3H = 3;
    public const int GAME_POS_12H = 0;
    public const int GAME_POS_9H = 9;

    /// <summary>
    /// Numbered positions are zero-based: GAME_POS_1 is 0 and GAME_POS_9 is 8, so seat n has value
    /// n minus 1. These nine values index a nine-element array exactly. GAME_POS_1 shares 0 with
    /// GAME_POS_12H.
    /// </summary>
    public const int GAME_POS_1 = 0;
    public const int GAME_POS_2 = 1;
    public const int GAME_POS_3 = 2;
    public const int GAME_POS_4 = 3;
    public const int GAME_POS_5 = 4;
    public const int GAME_POS_6 = 5;
    public const int GAME_POS_7 = 6;
    public const int GAME_POS_8 = 7;
    public const int GAME_POS_9 = 8;

    /// <summary>
    /// Game codes are lowercase strings, and several variants are the base code with text added.
    /// For example, GAME_PHOM_SOLO is "solo" followed by GAME_PHOM, and GAME_TIENLEN_MN_DC is
    /// GAME_TIENLEN_MN followed by "dc". String equality with == in C# is case-sensitive, so a
    /// change of case stops a code from matching.
    /// </summary>
    public const string GAME_PHOM = "phom";
    public const string GAME_PHOM_SOLO = "solophom";
    public const string GAME_3CAY = "bacay";
    public const string GAME_3CAY_CHUONG = "bacaychuong";
    public const string GAME_3CAY_GA = "bacaynew";
    public const string GAME_TIENLEN_MB = "tienlenmb";
    public const string GAME_TIENLEN_MN = "tienlenmn";
    public const string GAME_TIENLEN_MN_DC = "tienlenmndc";
    public const string GAME_TIENLEN_MN_SOLO = "solotienlenmn";
    public const string GAME_TIENLEN_MN_NHAT_AN_TAT = "tienlenmnnhatantat";
    public const string GAME_TIENLEN_MN_DC_SOLO = "solotienlenmndc";

    public const string GAME_SAM = "sam";
    public const string GAME_POKER = "poker";
    public const string GAME_SAM_SOLO = "solosam";
    public const string GAME_LIENG = "lieng";
    public const string GAME_LIENG_SOLO = "sololieng";
    /// <summary>
    /// GAME_MAU_BINH is "bing", not the spelling of its constant name. GAME_MAU_BINH_CHI_AT adds
    /// "new" to it, the same suffix that GAME_3CAY_GA adds to GAME_3CAY.
    /// </summary>
    public const string GAME_MAU_BINH = "bing";
    public const string GAME_MAU_BINH_CHI_AT = "bingnew";
    public const string GAME_LIENG_9P = "lieng9p";

    public const string GAME_XOCDIA = "xocdia";
    public const string GAME_XITO = "xito";
    public const string GAME_BAUCUA = "baucua";
    public const string GAME_CATTE = "catte";
    /// <summary>
    /// GAME_TAIXIU_MINI is "taixiusv" and GAME_TAIXIU is "taixiu". A prefix test such as
    /// StartsWith(GAME_TAIXIU) therefore matches both codes, while an equality test separates them.
    /// </summary>
    public const string GAME_TAIXIU_MINI = "taixiusv";
    public const string GAME_TAIXIU = "taixiu";

    public const string GAME_LOTTERY = "xoso";

    /// <summary>
    /// The xocdia numbers lie between 197 and 209. Each request/result pair differs by one:
    /// XOCDIA_REQ_DAT_CUA_1 is 201 and XOCDIA_DAT_CUA_1 is 202, while XOCDIA_REQ_CAI_HO is 205 and
    /// XOCDIA_CAI_HO is 206.
    /// </summary>
    public const int XOCDIA_REQ_DAT_CUA_1 = 201;
    public const int XOCDIA_DAT_CUA_1 = 202;
    public const int XOCDIA_DAT_CUA_2 = 204;
    public const int XOCDIA_REQ_CAI_HO = 205;
    public const int XOCDIA_CAI_HO = 206;
    public const int XOCDIA_LANG_THUA_THIEU = 207;
    public const int XOCDIA_LAMCAI = 208;
    public const int XOCDIA_KETQUA = 209;

    /// <summary>
    /// These three count down from 199, directly below the 201 to 209 group above.
    /// </summary>
    public const int XOCDIA_HUYCUOC = 199;
    public const int XOCDIA_DATLAI = 198;
    public const int XOCDIA_GAPDOI = 197;

    public const int BEM_TYGIAIAP = 20004;
    public const int SERVICE_CARD_BIT = 20005;

    public const int SERVICE_INVITE_FB = 40000;
    public const int SERVICE_MISSON_FACEBOOK = 3605;
    public const int SERVICE_MISSION_SHARE_BATTLE = 3606;

    public const int CHANGE_SERVER = 3510;
    public const int SERVICE_MISSON_DONE = 3504;
    public const int SERVICE_BLOCK_MESS = 35;
    /// <summary>
    /// LIST_BLINDS and SERVICE_GET_BLIND_RANGE both hold 152, so a message carrying 152 matches
    /// either name. A C# switch cannot list both as separate case labels, because duplicate
    /// constant case values do not compile.
    /// </summary>
    public const int LIST_BLINDS = 152;
    public const int SERVICE_PONG = 253;
    public const int SERVICE_ERROR = 64000;

    /// <summary>
    /// SERVICE_MSG_SLIDER_HOME_ONLY and SERVICE_MSG_SLIDER_Lobby_ONLY are 63335 and 63334. They sit
    /// 660 below SERVICE_MSG_SLIDER at 63995, not next to it.
    /// </summary>
    public const int SERVICE_MSG_SLIDER_HOME_ONLY = 63335;
    public const int SERVICE_MSG_SLIDER_Lobby_ONLY = 63334;
    public const int SERVICE_MSG_SLIDER = 63995;
    public const int SERVICE_MSG_POPUP = 63994;
    /// <summary>
    /// SERVICE_ERROR_SILENT 252, SERVICE_PONG 253 and SERVICE_DISCONNECT 254 are consecutive. Their
    /// neighbours SERVICE_SET_AVATAR at 251 and SERVICE_TX_MINI_LIST_PLAYER_BET at 255 are declared
    /// elsewhere in the class.
    /// </summary>
    public const int SERVICE_ERROR_SILENT = 252;
    public const int SERVICE_DISCONNECT = 254;

    public const int GET_ALL_NOTIFY_INGAME = 23804;

    /// <summary>
    /// Core lobby and table services use small numbers: login 1, rooms 2 to 4, table list 5, and
    /// table actions 51 to 54. Other table-related numbers sit in the 350s, such as
    /// SERVICE_CREATE_TABLE 350, SERVICE_JOIN_RANDOM_TABLE 351 and SERVICE_GET_TABLE_PART_BY_PART
    /// 354, and table names use 3527 and 3528.
    /// </summary>
    public const int SERVICE_LOGIN = 1;
    public const int SERVICE_LIST_ROOM = 2;
    public const int SERVICE_JOIN_ROOM = 3;
    public const int SERVICE_LEAVE_ROOM = 4;
    public const int SERVICE_LIST_TABLE = 5;
    public const int SERVICE_GET_TABLE_PART_BY_PART = 354;
    public const int SERVICE_GET_LIST_TABLE_NAME = 3528;
    public const int SERVICE_GET_RANDOM_TABLE = 68;
    public const int SERVICE_JOIN_RANDOM_TABLE = 351;
    public const int SERVICE_DUPLICATE_LOGIN = 8;
    public const int SERVICE_JOIN_TABLE = 51;
    public const int SERVICE_LEAVE_TABLE = 52;
    public const int SERVICE_LOGOUT = 7;
    public const int SERVICE_REQUEST_EVENTS = 22;
    public const int SERVICE_SET_NUM_PLAYER = 74;
    public const int SERVICE_KICK = 60;
    public const int SERVICE_SET_TBL_PWD = 73;
    public const int SERVICE_SET_BLIND = 70;
    public const int SERVICE_TOGGLE_READY = 53;
    public const int SERVICE_START_GAME = 54;
    public const int SERVICE_RESUME_GAME = 222;
    public const int SERVICE_GET_INIT_CONFIG = 150;
    public const int SERVICE_CHANGE_PWD = 33;
    public const int SERVICE_NAP_THE_CAO = 38;
    public const int SERVICE_REQUEST_GAMB_PLAYER = 87;

    public const int SERVICE_INVITE_PLAYER = 67;

    public const int SERVICE_INVITE_RECEIVED = 69;

    // Safebox
    public const int SERVICE_SET_PASS_SECONDARY = 3513;
    /// <summary>
    /// The safe-box services use 3511 to 3514 but are listed out of numeric order. The matching
    /// EVENT_ values further down are these numbers times ten; for example, 3511 becomes
    /// EVENT_PUT_SAFE_BOX 35110.
    /// </summary>
    public const int SERVICE_PUT_SAFE_BOX = 3511;
    public const int SERVICE_SAFE_BOX_STATUS = 3512;
    public const int SERVICE_CHANGE_PASS_SECONDARY = 3514;

    /// <summary>
    /// SERVICE_HOIDAP_ADMIN is 30001 while EVENT_HOIDAP_ADMIN is 3001, one digit shorter, so the
    /// two numbers are not interchangeable.
    /// </summary>
    public const int SERVICE_HOIDAP_ADMIN = 30001;
    public const int EVENT_HOIDAP_ADMIN = 3001;
    public const int SERVICE_HOIDAP_REQUEST = 30000;

    // Account form
    public const int SERVICE_LINK_ACCOUNT = 3014;
    public const int SERVICE_REJECT_LINK_ACCOUNT = 3015;
    public const int SERVICE_LINK_ACCOUNT_SUCCESS = 3016;

    public const int SERVICE_UPDATE_MOBILE_NUMBER = 3031;

    public const int SERVICE_SEND_GIFT_CODE = 3033; // code , email

    public const int SERVICE_SEND_MSG = 11;

    public const int SERVICE_DELETE_MSG = 13;

    // Ranking
    public const int SERVICE_GET_TOP_PLAYER = 9; //type
    public const int SERVICE_GET_TOP_PLAYER_2 = 45; //type
    public const int SERVICE_GET_TOP_NEW = 3624;  //rank type

    // List friend request 
    public const int SERVICE_GET_LIST_FRIEND = 14;
    public const int SERVICE_GET_LIST_FRIEND_FB = 26;
    public const int SERVICE_GET_LIST_FRIEND_2 = 30;
    public const int SERVICE_REQUEST_MAKE_FRIEND = 15;

    public const int SERVICE_REPLY_MAKE_FRIEND_REQUEST = 16;

    public const int SERVICE_DELETE_FRIEND = 17;

    public const int SERVICE_GET_LIST_MESSAGE = 12;
    public const int SERVICE_GET_BONUS_MESSAGE = 3625;
    public const int SERVICE_GET_LIST_FRIEND_REQUEST = 49;

    public const int SERVICE_NOTIFICATION_MESSAGE_REQUEST = 63944;

    public const int SERVICE_REQUEST_USER_INFO = 10;

    public const int SERVICE_FEED_BACK = 151;

    public const int SERVICE_CHECK_USERNAME_EXISTED = 36;

    /// <summary>
    /// SERVICE_REGISTER is 0, which is also the default value of an unassigned int field. An id
    /// that was never set therefore compares equal to SERVICE_REGISTER.
    /// </summary>
    public const int SERVICE_REGISTER = 0;

    public const int SERVICE_CREATE_TABLE = 350;

    public const int SERVICE_SET_TABLE_NAME = 3527;

    // Dealer
    public const int SERVICE_REQUEST_CAPCHA = 20000;
    public const int SERVICE_REQUEST_CARD_LEGEND = 20001;
    public const int SERVICE_INAPP_ADD_KOIN = 3004;
    public const int SERVICE_INAPP_CHECK = 3005;

    public const int SERVICE_CHOI_THU = 90;
    public const int SERVICE_REQUEST_REG = 63998;
    public const int SERVICE_REQUEST_PURCHASE = 63999;

    // Chat game
    public const int SERVICE_GAME_CHAT = 50;

    // Tinh diem game 3 cay
    public const int SERVICE_TINH_DIEM = 62;

    public const int SERVICE_SHOW_STICKER = 96;

    public const int SERVICE_TL_SKIP_TURN = 72;
    public const int SERVICE_DROP_CARD = 57;

    public const int SERVICE_SUPER_WIN = 95;

    public const int SERVICE_BACAY_FLIP_CARD = 200;

    public const int SERVICE_LIENG_TO = 76;

    public const int SERVICE_LIENG_UP_BO = 78;

    public const int SERVICE_GOI_SAM = 85;

    public const int SERVICE_PHOM_DRAW_CARD = 55;
    public const int SERVICE_PHOM_CATCH_CARD = 56;
    public const int SERVICE_PHOM_HA_PHOM = 58;
    public const int SERVICE_PHOM_REQUEST_HA_PHOM = 59;
    public const int SERVICE_PHOM_U = 63;
    public const int SERVICE_PHOM_GUI = 61;
    public const int SERVICE_PHOM_REQUEST_GUI = 64;

    public const int SERVICE_BINH_ARRANGE_DONE = 98;
    public const int SERVICE_BINH_COMPARE_CHI = 99;
    public const int SERVICE_BINH_SUPER_WIN = 97;

    public const int SERVICE_CHUONG_START_BLIND = 88;
    public const int SERVICE_CHUONG_REQUEST_PRIVATE_BET = 86;
    public const int SERVICE_CHUONG_CONFIRM_PRIVATE_BET = 89;

    // poker
    public const int LEVEL_NORMAL = 0;
    /// <summary>
    /// Level values do not follow the order in which they are listed: LEVEL_DIAMOND is 1,
    /// LEVEL_GOLD 2 and LEVEL_SILVER 3. Sorting or comparing by value does not give the listed
    /// order. Values rise with the list only from LEVEL_BLACK_DIAMOND (4) to LEVEL_KING (10).
    /// </summary>
    public const int LEVEL_SILVER = 3;
    public const int LEVEL_GOLD = 2;
    public const int LEVEL_DIAMOND = 1;
    public const int LEVEL_BLACK_DIAMOND = 4;
    public const int LEVEL_RUBY = 5;
    public const int LEVEL_JEWEL_RED = 6;
    public const int LEVEL_EMERALD_RED = 7;
    public const int LEVEL_EMERALD = 8;
    public const int LEVEL_QUEEN = 9;
    public const int LEVEL_KING = 10;

    /// <summary>
    /// Poker and xito services share the 500 to 519 block: buy-in, stand-up and blinds 500 to 503,
    /// deal 504, player actions 506 to 510, turn and board 511 to 514, dealer and re-buy 515 and
    /// 516, POKER_PING_TOSTART 517, and the xito pair 518 and 519.
    /// </summary>
    public const int SERVICE_POKER_CHECK = 506;
    public const int SERVICE_POKER_CALL = 507;
    public const int SERVICE_POKER_BET = 508;
    public const int SERVICE_POKER_RAISE = 509;
    public const int SERVICE_POKER_FOLD = 510;
    public const int SERVICE_POKER_DEALER = 515;
    public const int SERVICE_POKER_RE_BUYIN = 516;

    public const int SERVICE_POKER_BUYIN = 500;
    public const int SERVICE_POKER_STAND_UP = 501;
    public const int SERVICE_POKER_SMALL_BLIND = 502;

    public const int SERVICE_POKER_BIG_BLIND = 503;

    public const int SERVICE_POKER_DEAL = 504;
    public const int SERVICE_POKER_TURN = 511;

    public const int SERVICE_POKER_DEAL_COMMON_CARDS = 512;

    public const int SERVICE_POKER_END_GAME = 513;

    public const int SERVICE_POKER_DO_SHOW_DOWN = 514;
    public const int POKER_PING_TOSTART = 517;

    // ket ban
    public const int FRIEND_ACCEPT_ONE = 3560;
    /// <summary>
    /// Accept and reject, for one request or for all, take 3560 to 3563; each ONE value is one
    /// below its ALL value.
    /// </summary>
    public const int FRIEND_ACCEPT_ALL = 3561;
    public const int FRIEND_REJECT_ONE = 3562;
    public const int FRIEND_REJECT_ALL = 3563;

    // TaiXiu Mini
    public const int SERVICE_TX_MINI_GET_TOP_KOIN = 3521;
    public const int SERVICE_TX_MINI_GET_PLAYER_LOG = 23802;

    /// <summary>
    /// Tai xiu mini numbers are spread out: 246 to 249 and 255, then 319 to 323, plus 3520, 3521
    /// and 23802. SERVICE_TX_MINI_LEAVE (321) is lower than SERVICE_TX_MINI_JOIN (322).
    /// </summary>
    public const int SERVICE_TX_MINI_GET_STATE = 248;
    public const int SERVICE_TX_MINI_START_SHAKING = 249;
    public const int SERVICE_TX_MINI_DAT_CUA_REQUEST = 320;
    public const int SERVICE_TX_MINI_RESULT = 247;
    public const int SERVICE_TX_MINI_LOG_RETURN = 319;
    public const int SERVICE_TX_MINI_KOIN_TRANSFER = 3520;
    public const int SERVICE_TX_MINI_DAT_CUA = 246;
    public const int SERVICE_TX_MINI_LIST_PLAYER_BET = 255;
    public const int SERVICE_TX_MINI_JOIN = 322;
    public const int SERVICE_TX_MINI_LEAVE = 321;
    public const int SERVICE_TX_MINI_REQUEST_PHIEN_DETAIL = 323;

    public const int SERVICE_TX_XD_BC_GET_HISTORY_DETAIL = 23801;

    public const int SERVICE_GET_HISTORY_DETAIL = 3526;

    /// <summary>
    /// Same value as LIST_BLINDS above.
    /// </summary>
    public const int SERVICE_GET_BLIND_RANGE = 152;

    public const int SERVICE_UPLOAD_AVATAR = 3003;

    public const int SERVICE_SET_AVATAR = 251;

    public const int SERVICE_LOGIN_FACEBOOK = 100;
    public const int SERVICE_LOGIN_FACEBOOK_NEW = 101;

    public const int SERVICE_LOGIN_QUICK = 357;

    public const int SERVICE_SET_QUICK_PLAY = 91;

    public const int SERVICE_UPDATE_GENDER = 41;

    public const int SERVICE_GET_MISSION_STATUS = 3500;

    /// <summary>
    /// SERVER_UPDATE_BALANCE, declared further down, also holds 25, so both names match the same
    /// message number.
    /// </summary>
    public const int SERVICE_UPDATE_BALANCE = 25;
    public const int SERVICE_UPDATE_BALANCE_IN_GAME = 3522;

    // CHUONG TRINH KHUYEN MAI
    public const int SERVICE_MESSAGE_KM = 3006;

    public const int SERVICE_HELP_GAME = 332;

    // Active sdt nhan thuong 30k
    public const int SERVICE_ACTIVE_SDT_DETAIL = 3030;

    public const int SERVICE_FORUM_CONTENT = 3507;

    public const int SERVICE_GET_RESUME_INFO = 3007;

    // MAIL DVKH
    public const int SERVICE_MAIL_RECEIVED = 37;
    public const int SERVICE_MARK_MAIL_READ = 21;

    //------------------------------------------------------------------------
    public const int SERVER_CONFIG_DATA_SHOPNEW = 3800;

    //------------------------------------------------------------------------
    public const int SERVER_SEND_DATA_CONFIG_SHOP = 3380;

    // GUI TU CLIENT
    // apply package daily deal
    public const int CLIENT_SEND_PACK_DAILYDEALS_SHOP = 3385;
    // apply package sale off
    public const int CLIENT_SEND_PACK_SUBSCRIBE_WEEK_MONTH_SHOP = 3381;
    //------------------------------------------------------------------------
    public const int SERVER_UPDATE_BALANCE = 25;
    //------------------------------------------------------------------------

    // KM SERVER TINH TONG NAP SDT GIAM DEN 0
    public const int SERVER_SEND_CARDCOMPLETED = 3381;
    //------------------------------------------------------------------------

    // KM TU SERVER NGAU NHIEN TINH TONG GAME GET KOIN
    public const int SERVER_DAILY_KOIN_BONUS = 3383;
    //------------------------------------------------------------------------

    /// PROMOTION sự kiện IAP DC THU
    // KM SERVER GỬI SAU KHI ACTIVE SDT THÀNH CÔNG
    public const int CLIET_SEND_PACK_EVERYDAY = 3388;
    /// <summary>
    /// These two follow the shop block at 3380 to 3385. In that block, 3381 is declared twice, as
    /// CLIENT_SEND_PACK_SUBSCRIBE_WEEK_MONTH_SHOP and as SERVER_SEND_CARDCOMPLETED, so those two
    /// cannot be told apart by number.
    /// </summary>
    public const int CLIET_SEND_PACK_BONUS_EVERYDAY = 3389;

    /**
     * CHUONG TRINH KHUYEN MAI TUAN
     */
    public const int SERVICE_VERIFY_IAP = 3008;
    /// <summary>
    /// SERVICE_VERIFY_IAP_WEEK 3020 has the same number as FIRST_WEEK_IAP_ANDROID, which is
    /// declared among the events.
    /// </summary>
    public const int SERVICE_VERIFY_IAP_WEEK = 3020;
    /**
     * CHUONG TRINH KHUYEN MAI NGAY
     */
    public const int PROMOTION_DAILY_IAP = 3028;
    /// <summary>
    /// PROMOTION_DAILY_DAY_COMPLETED 58931 sits between EVENT_INAPP_DAILY_DAY 58930 and
    /// EVENT_FANPAGE 58932. That places it far from PROMOTION_DAILY_IAP 3028 and PROMOTION_DAILY
    /// 3029.
    /// </summary>
    public const int PROMOTION_DAILY_DAY_COMPLETED = 58931;
    public const int PROMOTION_DAILY = 3029; 

    /**support payment ok*/
    public const int SERVICE_GET_PAYMENT_INFO = 3011;

    // Log nap
    public const int SERVICE_LOGNAP = 30004;
    // Quyen loi
    public const int SERVICE_QUYENLOI = 30002;

    public const int SERVICE_FACEBOOK_MONEY = 3009;

    // Kiem tra tinh trang nav seniour
    public const int SERVICE_CHECK_SERVER_STATUS = 3502;

    public const int SERVICE_MISSION_NEW_STYLE = 3505;

    public const int SERVICE_MISSION_ONLINE_5M = 58005;
    public const int SERVICE_MISSION_DONE_5M = 58006;

    public const int SERVICE_MORE_GAME = 3508;
    public const int SERVICE_MORE_GAME_MONEY = 3509;

    /// <summary>
    /// The mini-game numbers 3611 to 3616 are consecutive. 3611 is also the value of
    /// EVENT_SHOW_MINI_GAME_XOCDIA.
    /// </summary>
    public const int SERVICE_GET_MINIGAME = 3611;
    public const int SERVICE_GET_REWARDED = 3614;
    public const int SERVICE_X2_REWARDED = 3612;
    public const int SERVICE_X2_REWARDED_CLICK = 3613;

    public const int SERVICE_RETURN_VALUE_GAMEMINI = 3615;
    public const int SERVICE_CLOSE_GAMEMINI = 3616;

    public const int SERVICE_UPDATE_FRIEND_INFO = 29;

    public const int SERVICE_XITO_CHOOSE_CARD = 518;
    public const int SERVICE_XITO_UPDATE_STATE = 519;

    /// <summary>
    /// SERVICE_CHAN_DUOI_BAI 243 and the catte pair 244 and 245 sit directly below
    /// SERVICE_TX_MINI_DAT_CUA 246.
    /// </summary>
    public const int SERVICE_CHAN_DUOI_BAI = 243;
    public const int SERVICE_CATTE_CHUNG = 244;
    public const int SERVICE_CATTE_TUNG = 245;

    public const int SERVICE_BACAYCHUNG_NEW_BLIND = 196;

    // Chuyen koin tu client
    public const int SERVICE_TRANSFER_KOIN = 3515;

    // Nhan koin tu chuyen tu server
    public const int SERVICE_RECEIVE_TRANSFER_KOIN = 3516; // RECEIVE

    // Log transfer Koin
    public const int SERVICE_LIST_TRANSFER_KOIN = 3517;

    // Kiem tra trang thai chuyen koin
    public const int SERVICE_STATUS_TRANSFER_KOIN = 3518;

    /// <summary>
    /// The koin transfer numbers above run from 3515 to 3518. SERVICE_REPORT 3535 and the jackpot
    /// numbers 3523 to 3529 fall in the same 35xx block.
    /// </summary>
    public const int SERVICE_REPORT = 3535;
    public const int SERVICE_CHECK_VERSION = 63000;

    // Kiem tra tinh trang jackpot
    public const int SERVICE_JACKPOT_GET_STATUS = 3523;
    public const int SERVICE_JACKPOT_GET_LOG_WINNER = 3525;
    public const int SERVICE_JACKPOT_BINGO = 3529;

    //xoso
    public const int SERVICE_LOTTERY_GET_RESULT = 1100;
    /// <summary>
    /// Lottery numbers are declared out of numeric order: result 1100, bet 1102, reward 1104, top
    /// 1105, history 1106. The matching events (411 to 415) are spelled EVENT_LOTTTERY_ with three
    /// Ts, so a text search for LOTTERY finds only the service side.
    /// </summary>
    public const int SERVICE_LOTTERY_GET_TOP = 1105;
    public const int SERVICE_LOTTERY_BET = 1102;
    public const int SERVICE_LOTTERY_GET_HISTORY = 1106;
    public const int SERVICE_LOTTERY_GET_REWARD = 1104;

    // -------------------------------------------
    // EVENTS
    // -------------------------------------------
    public const int EVENT_FANPAGE = 58932;
    /// <summary>
    /// These two reuse the service numbers 3605 and 35, so for them the event and service numbers
    /// are equal.
    /// </summary>
    public const int EVENT_MISSON_FACEBOOK = 3605;
    public const int EVENT_BLOCK_MESS = 35;
    /// <summary>
    /// The 901 to 905 events are declared out of order: error 901, purchase 903, then duplicate
    /// login 902.
    /// </summary>
    public const int EVENT_ERROR_64K = 901;
    public const int EVENT_REQUEST_PURCHASE = 903;
    public const int EVENT_DUPLICATE_LOGIN = 902; // MANG 
    public const int EVENT_MESSAGE_SLIDER = 904;  //MESSAGE SLIDER
    public const int EVENT_MESSAGE_POPUP = 905;  //MESSAGE POPUP
    /// <summary>
    /// Event numbers restart from 1 and overlap the service numbers; for example, EVENT_LOGIN_OK 2
    /// equals SERVICE_LIST_ROOM 2. Events and service messages therefore have to be handled by
    /// separate lookups or switches.
    /// </summary>
    public const int EVENT_INIT_INFO_COME = 1;
    public const int EVENT_LOGIN_OK = 2;
    public const int EVENT_LOGOUT_OK = 3;
    public const int EVENT_LIST_ROOM_RECEIVED = 4;
    public const int EVENT_JOIN_ROOM_DONE = 5;
    public const int EVENT_LIST_ROOM_TABLE_RECEIVED = 51;
    public const int EVENT_LIST_TABLE_NAME_RECEIVED = 52;
    public const int EVENT_TABLE_NAME_SET = 53;

    // Safe box
    public const int EVENT_PUT_SAFE_BOX = 35110;
    /// <summary>
    /// Each value here is the matching SERVICE_ safe-box number times ten: 3512 becomes 35120, 3513
    /// becomes 35130 and 3514 becomes 35140.
    /// </summary>
    public const int EVENT_SAFE_BOX_STATUS = 35120;
    public const int EVENT_SET_PASS_SECONDARY = 35130;
    public const int EVENT_CHANGE_PASS_SECONDARY = 35140;

    public const int EVENT_LEAVE_ROOM_DONE = 6;
    public const int EVENT_JOIN_TABLE_DONE = 7;
    public const int EVENT_LEAVE_TABLE_DONE = 8;
    public const int EVENT_SET_NUM_PLAYER_DONE = 9;
    public const int EVENT_SET_TBL_PWD_DONE = 10;

    public const int EVENT_TOGGLE_READY_DONE = 11;
    public const int EVENT_SET_BLIND_DONE = 12;
    public const int EVENT_GAME_STARTED = 13;

    /// <summary>
    /// Several variant events take a parent number with one digit appended: 131 gives 1311 and
    /// 1312, 132 gives 1321 and 1322, 133 gives 1331, 144 gives 1441, and 147 gives 1471 and 1472.
    /// </summary>
    public const int EVENT_LIST_FRIEND_RECEIVED = 131;
    public const int EVENT_LIST_FRIEND_RECEIVED_2 = 1311;
    public const int EVENT_LIST_FRIEND_RECEIVED_FB = 1312;
    public const int EVENT_TOP_PLAYER_RECEIVED = 132;
    public const int EVENT_TOP_PLAYER_RECEIVED_2 = 1321;
    public const int EVENT_LIST_MESSAGE_RECEIVED = 1322;
    public const int EVENT_USER_INFO_RECEIVED = 133;
    public const int EVENT_AVATAR_UPLOAD_DONE = 1331;
    public const int EVENT_CHECK_USERNAME_EXISTED_DONE = 134;
    public const int EVENT_REGISTER_DONE = 135;
    public const int EVENT_CHANGE_PWD_DONE = 136;
    public const int EVENT_NAP_THE_CAO_DONE = 137;

    public const int EVENT_RANDOM_TABLE_RECIEVED = 138;

    public const int EVENT_EVENTS_RECEIVED = 139;

    public const int EVENT_TINH_DIEM = 14;

    // Show minigame Xocdia
    public const int EVENT_SHOW_MINI_GAME_XOCDIA = 3611;

    public const int EVENT_LIST_INVIED_PLAYER_RECEIVED = 141;

    public const int EVENT_INVITE_RECEIVED = 142;

    public const int EVENT_DELETE_FRIEND_DONE = 143;
    public const int EVENT_REPLY_FRIEND_REQUEST_DONE = 144;

    // Tin nhan loi moi ket ban
    public const int EVENT_MAKE_FRIEND_REQUEST_RECEIVED = 1441;

    public const int EVENT_FEED_BACK_DONE = 146;
    public const int EVENT_CAPCHA_RECEIVED = 147;

    // Link Account
    public const int EVENT_LINK_ACCOUNT = 1471;
    public const int EVENT_LINK_ACCOUNT_SUCCESS = 1472;

    /**
     * sự kiện fist week
     */
    public const int EVENT_INAPP_FIRST_WEEK = 58007;
    /// <summary>
    /// FIRST_WEEK_CARD_BIT 3023 and FIRST_WEEK_IAP_ANDROID 3020 are in the service number range
    /// even though they are declared among the events.
    /// </summary>
    public const int FIRST_WEEK_CARD_BIT = 3023;
    public const int FIRST_WEEK_IAP_ANDROID = 3020;

    /**
     * sự kiện daily day
     */
    public const int EVENT_INAPP_DAILY_DAY = 58930;

    public const int EVENT_INAPP_ADD_KOIN_DONE = 148;
    public const int EVENT_INAPP_CHECK_DONE = 149;

    public const int EVENT_BACAY_FLIP_CARD = 15;

    public const int EVENT_GAME_CHAT = 16;

    public const int EVENT_TL_SKIP_TURN = 17;

    public const int EVENT_DROP_CARD = 18;

    // PHOM events
    public const int EVENT_PHOM_CARD_DRAWED = 19;
    public const int EVENT_PHOM_CARD_CATCHED = 20;
    public const int EVENT_PHOM_HA_PHOM_REQUESTED = 21;
    public const int EVENT_PHOM_HA_PHOM_DONE = 22;
    public const int EVENT_PHOM_GUI_REQUESTED = 23;
    public const int EVENT_PHOM_GUI_DONE = 24;

    // Lieng events
    public const int EVENT_LIENG_TO_DONE = 25;
    public const int EVENT_LIENG_UP_BO_DONE = 26;

    //Binh events
    public const int EVENT_BINH_ARRANGE_DONE = 261;
    /// <summary>
    /// The binh events 261 to 263 continue the appended-digit pattern from EVENT_LIENG_UP_BO_DONE
    /// 26. The chuong and poker events then continue upward from 264.
    /// </summary>
    public const int EVENT_BINH_COMPARE_CHI_DONE = 262;
    public const int EVENT_BINH_SUPER_WIN = 263;

    /// <summary>
    /// EVENT_GOI_SAM_DONE and EVENT_BINH_SUPER_WIN both hold 263. A switch over event numbers can
    /// therefore have only one case for 263, and that one branch serves both names.
    /// </summary>
    public const int EVENT_GOI_SAM_DONE = 263;

    // Chuong events
    public const int EVENT_CHUONG_START_BLIND = 264;
    public const int EVENT_CHUONG_PRIVATE_BET_REQUESTED = 265;
    public const int EVENT_CHUONG_PRIVATE_BET_CONFIRMED = 266;

    // POKER
    public const int EVENT_POKER_STAND_UP = 267;
    /// <summary>
    /// Poker events run from 267 to 278 without gaps. The action events list call, fold, check, bet
    /// (275 to 278), while the services for the same actions run check 506, call 507, bet 508, fold
    /// 510.
    /// </summary>
    public const int EVENT_POKER_BUYIN = 268;

    public const int EVENT_POKER_DEAL = 269;

    public const int EVENT_POKER_TURN = 270;

    public const int EVENT_DEAL_COMMON_CARDS = 271;

    public const int EVENT_POKER_SHOWN_DOWN = 272;

    public const int EVENT_POKER_END_GAME = 273;

    public const int EVENT_POKER_RE_BUYIN = 274;

    // event poker player call 
    public const int EVENT_POKER_CALL = 275;
    public const int EVENT_POKER_FOLD = 276;
    public const int EVENT_POKER_CHECK = 277;
    public const int EVENT_POKER_BET = 278;

    public const int EVENT_SEND_MSG_DONE = 28;

    public const int EVENT_SET_QUICK_PLAY = 29;

    public const int EVENT_UPDATE_GENDER_DONE = 30;

    public const int EVENT_MISSION_STATUS_RECEIVED = 31;

    public const int EVENT_UPDATE_BALANCE_DONE = 32;
    /// <summary>
    /// EVENT_UPDATE_BALANCE_IN_GAME 321 appends a digit to EVENT_UPDATE_BALANCE_DONE 32. It also
    /// equals SERVICE_TX_MINI_LEAVE, and the xocdia variant jumps to 3555.
    /// </summary>
    public const int EVENT_UPDATE_BALANCE_IN_GAME = 321;
    public const int EVENT_UPDATE_BALANCE_IN_GAME_XOCDIA = 3555;

    public const int EVENT_RESUME_GAME = 33;

    public const int EVENT_SHOW_STICKER = 34;

    public const int EVENT_HELP_GAME = 345;
    public const int EVENT_HELP_GAME_TX_MINI = 3451;

    public const int EVENT_FORUM_CONTENT = 346;

    public const int EVENT_FACEBOOK_MONEY = 347;

    public const int EVENT_CHECK_SERVER_STATUS = 348;

    public const int EVENT_MISSION_NEW_STYLE = 349;

    /// <summary>
    /// EVENT_MORE_GAME 350 and EVENT_MORE_GAME_MONEY 351 equal SERVICE_CREATE_TABLE and
    /// SERVICE_JOIN_RANDOM_TABLE. This again relies on events and services being looked up
    /// separately.
    /// </summary>
    public const int EVENT_MORE_GAME = 350;
    public const int EVENT_MORE_GAME_MONEY = 351;
    

    /// <summary>
    /// EVENT_TYGIA 366 lies above the 345 to 361 range that the surrounding events fill.
    /// </summary>
    public const int EVENT_TYGIA = 366; 

    public const int EVENT_UPDATE_FRIEND_INFO = 352;

    // XITO
    public const int EVENT_XITO_CHOOSE_CARD = 353;

    // Lam cai XD
    public const int EVENT_XOCDIA_LAMCAI = 354;

    // Bonus Back khi cai XD
    public const int EVENT_XOCDIA_REQ_CAIHO = 356;
    public const int EVENT_XOCDIA_CAIHO = 357;

    public const int EVENT_XITO_UPDATE_STATE = 358;

    public const int EVENT_CHAN_DUOI_BAI = 359;

    public const int EVENT_CATTE_CHUNG = 360;
    public const int EVENT_CATTE_TUNG = 361;

    //Nhan koin tu chuyen tu server
    public const int EVENT_STATUS_TRANSFER_KOIN = 37;

    // Lich su chuyen Koin
    public const int EVENT_LOG_TRANSFER_KOIN = 371;

    //TaiXiu Mini
    public const int EVENT_TX_MINI_TOP_KOIN_RECEIVED = 38;
    /// <summary>
    /// The tai xiu mini events start at 38, then use 381 to 389 and 3891 following the
    /// appended-digit pattern. EVENT_TX_MINI_GET_TOP_BY_DATE 3539 stands apart in the 35xx range.
    /// </summary>
    public const int EVENT_TX_MINI_PLAYER_LOG_RECEIVED = 381;
    public const int EVENT_TX_MINI_STATE_UPDATED = 382;
    public const int EVENT_TX_MINI_START_SHAKING_RECEIVED = 383;
    public const int EVENT_TX_MINI_DAT_CUA_REQUEST_RECEIVED = 384;
    public const int EVENT_TX_MINI_RESULT_RECEIVED = 385;
    public const int EVENT_TX_MINI_LOG_RECEIVED = 386;
    public const int EVENT_TX_MINI_KOIN_TRANSFER_DONE = 387;
    public const int EVENT_TX_MINI_DAT_CUA_DONE = 388;
    public const int EVENT_TX_MINI_PHIEN_DETAIL_RECEIVED = 389;
    public const int EVENT_TX_MINI_LIST_PLAYER_BET_RECEIVED = 3891;
    public const int EVENT_TX_MINI_GET_TOP_BY_DATE = 3539;

    public const int EVENT_TX_XD_BC_HISTORY_DETAIL_RECEIVED = 390;

    public const int EVENT_HISTORY_DETAIL_RECEIVED = 391;

    // Jackpot event
    public const int EVENT_JACKPOT_STATUS_RECEIVED = 401;
    public const int EVENT_JACKPOT_LOG_WINNER_RECEIVED = 402;
    public const int EVENT_JACKPOT_BINGO_RECEIVED = 403;
	
	 //Lottery
    public const int EVENT_LOTTTERY_RESULT_RECEIVED = 411;
    public const int EVENT_LOTTTERY_TOP_RECEIVED = 412;
    public const int EVENT_LOTTTERY_BET_DONE = 413;
    public const int EVENT_LOTTTERY_REWARD_RECEIVED = 414;
    public const int EVENT_LOTTTERY_HISTORY_RECEIVED = 415;

    /// <summary>
    /// These two are static fields, not const. They are read at run time, so any code can reassign
    /// them and every later reader sees the new value.
    /// </summary>
    public static string CP_CODE = "zenvotro";
    public static string PACKAGE_NAME = "com.zenvotro";
}
