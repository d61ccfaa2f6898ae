// Stand-in for the game server: one player account as the server keeps it in memory.
namespace GameServer
{
    public class Account
    {
        public string UserName;
        // null for a quick (device) or Facebook account that has no registered name yet.
        public string Password;
        public string ScreenName;
        public string Phone = string.Empty;
        // The device of a quick account (kept when it is linked to a registered name).
        public string DeviceId;
        public string FbId;
        public string Avatar = string.Empty;
        public long Balance;
        public int Vip;
        public int Gender;
        // The player asked not to be offered the link to a registered account again (3015).
        public bool RejectLink;
    }
}
