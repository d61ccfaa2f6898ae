/*
 * Keeps one shared client state object, reached through GetInstance, that holds login details,
 * balance, counters, payment data and the socket session. Incoming events go through ProcessKEvent
 * to the callback last given to SetNetEventCallback, and the socket methods pass straight through
 * to session.
 */
using rallator.proto;
using System.Collections.Generic;

public class BemContext
{
    //------------------------
    // *** Login Info ***
    //------------------------
    //last username login on client
    public string username = string.Empty;
    public string password = string.Empty;

    /// <summary>
    /// Starts at 1 rather than 0, while mLastLoginType and bitOn start at -1.
    /// </summary>
    public long balance = 1;

    public string screenname = string.Empty;

    public string imageAvatarName = string.Empty;

    public string userSessionId = string.Empty;

    public string currentGameCode = string.Empty;

    public string deviceId = string.Empty;

    public int mLastLoginType = -1;

    // Balance
    public int bitOn = -1;
    public string showFormActiveNumber = string.Empty;
    public string showFormActiveSyntax = string.Empty;
    public string showFormActiveTongDai = string.Empty;

    public string urlShop = string.Empty;

    // Network
    private NetEventCallback netCallback;

    // Socket
    public K2Socket1 session;

    // Friend Request
    public bool listRequestHasChanged = true;

    public string requestFriendJson = string.Empty;

    public List<BlindRange> mLstBlindRange = new List<BlindRange>();

    public List<ServerMessage> lstServerMsg = new List<ServerMessage>();

    // Padding range
    public int MIN_GAME_DEFAULT = 10;
    public int MIN_GAME_TLDL = 20;
    public int MIN_GAME_XITO = 20;
    public int MIN_GAME_XAM = 30;
    public int MIN_GAME_MAUBINH = 20;

    // Dealer
    public List<long> lstSmsLegend = new List<long>();

    // Dealer
    public List<long> lstCardLegend = new List<long>();

    // Tygia
    public string htmlTygia = string.Empty;

    // Lognap
    public string htmlLognap = string.Empty;

    // Quyenloi
    public string htmlQuyenloi = string.Empty;

    // New Card
    public string htmlNewCard = string.Empty;

    public int gender;

    // Register
    public bool register = false;

    // Topup
    public int mTopUpType; //de biet nap tu card, hay tu mua Koin bang IAP android/IOS

    // Game
    public List<string> lstDisableGame = new List<string>();

    // hoi dap
    public SmsSyntax mSyntaxRecoverPwd;

    // Server operator
    public string operatorName = string.Empty;

    // cho phep an iap da show
    public bool hasShowFormHelpIAP = false;

    // Bắt buộc pop Up nhập sdt
    public int showFormActiveType = 0;

    // thong tin token fb
    public string fbTokenAccess = string.Empty;

    // thong tin fbId
    public string fbId = string.Empty;

    // client
    public string clientIp = string.Empty;

    public bool imageAvatarChanged = true;

    public bool haveToShowFormActive2 = false;

    public int vipLevel = 0; //vip level for martket place 3.2.2/2.28.16

    public bool submitServer = true;

    public bool isKoinOnSale = false;

    public PaymentInfo mPaymentInfo;
    public List<IapLegend> mLstIapLegend = new List<IapLegend>();

    public int numberNotifyEvent = 0;

    public int numberNotifyTransfer = 0;

    public int numberNotifyAdminChat = 0;

    public int numberUnreadMsg = 0;

    public BaseScene mCurrentScence = null;
    public bool mIgnoreAllInvitePlay = false;

    public string bitHelp = string.Empty;

    public BemContext()
    {
        // The socket session is created once per instance here. Because the field is public, other
        // code can replace it or set it to null.
        session = new K2Socket1();
        mLstBlindRange = new List<BlindRange>();
    }

    private static BemContext instance;

    /// <summary>
    /// Creates the instance on the first call and returns that same object on every later call. The
    /// constructor is public, so an instance built with new is a separate object with its own
    /// socket.
    /// </summary>
    public static BemContext GetInstance()
    {
        if (instance == null)
        {
            instance = new BemContext();
        }
        return instance;
    }

    /// <summary>
    /// Only one callback is kept: a later call replaces the earlier one, and passing null makes
    /// ProcessKEvent drop events.
    /// </summary>
    public void SetNetEventCallback(NetEventCallback callback)
    {
        netCallback = callback;
    }

    public NetEventCallback GetNetEventCallback()
    {
        return netCallback;
    }

    /// <summary>
    /// With no callback set, the event is discarded without error.
    /// </summary>
    public void ProcessKEvent(KEvent kEvent)
    {
        if (netCallback != null)
        {
            netCallback.netEventCallback(kEvent);
        }
    }

    public bool IsSocketConnected()
    {
        if (session != null)
            return session.IsSocketConnected();
        return false;
    }

    /// <summary>
    /// Unlike IsSocketConnected, this method and DisconnectSocket do not check session for null, so
    /// a null session throws a NullReferenceException.
    /// </summary>
    public void ConnectSocket()
    {
        session.Connect();
    }

    public void DisconnectSocket()
    {
        session.DisconnectSocket();
    }
}
