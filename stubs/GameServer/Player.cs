// Stand-in for the game server: the player's own account requests. The user info (10) with the
// figures the profile shows, the VIP benefits (30002), the avatar upload (3003, raw bytes) and its
// choice (251), the password change (33), the gender (41), the phone number (3031, and the
// activation state 3030 after login), and the safe box (3512 info, 3511 deposit and withdrawal,
// 3513 set and 3514 change of the second password). Each reply is in the form the client reads;
// where the client has no handler for a reply, the server answers with a server message (63994).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using rallator.proto;

namespace GameServer
{
    public static class Player
    {
        // The player's state this area keeps besides the account.
        public class State
        {
            public long Id;
            public long Box;
            // Stored as the client sends it ("sPass" + password); null: none set yet.
            public string SecondPassword;
            public readonly Dictionary<string, byte[]> Avatars = new Dictionary<string, byte[]>();
        }

        static readonly ConditionalWeakTable<Account, State> sStates = new ConditionalWeakTable<Account, State>();
        static long sNextId = 1000;

        // The server's settings that the replies carry.
        public const int SAFEBOX_MIN = 1000;
        public const string ACTIVE_SYNTAX = "KH";
        public const string ACTIVE_NUMBER = "8079";
        // The VIP levels from low to high, and what each gives on a top-up.
        public static readonly int[] VipOrder = { 3, 2, 1, 4, 5, 6, 7, 8, 9, 10 };
        static readonly int[] sVipBonus = { 10, 20, 30, 40, 80, 150, 250, 400, 500, 650 };

        public static State Of(Account a)
        {
            return sStates.GetValue(a, x => new State { Id = System.Threading.Interlocked.Increment(ref sNextId) });
        }

        /// <summary>
        /// A server message (event 905, a message box in any scene).
        /// </summary>
        public static void Tell(Session s, string text)
        {
            CommonString r = new CommonString();
            r.value = text;
            s.Send(63994, r);
        }

        /// <summary>
        /// The balance (25, event 32).
        /// </summary>
        public static void SendBalance(Session s)
        {
            CommonInt r = new CommonInt();
            r.value = s.User.Balance;
            s.Send(25, r);
        }

        /// <summary>
        /// The player's wins and losses by game code: the rounds of the tables' histories that
        /// won or lost koin.
        /// </summary>
        public static Dictionary<string, long[]> Games(Server server, Account a)
        {
            Dictionary<string, long[]> games = new Dictionary<string, long[]>();
            foreach (Table t in Tables.All(server))
                foreach (History h in t.History.Where(x => x.User == a.UserName && x.Change != 0))
                {
                    if (!games.ContainsKey(t.GameCode))
                        games[t.GameCode] = new long[2];
                    games[t.GameCode][h.Change > 0 ? 0 : 1]++;
                }
            return games;
        }

        // Each win gives 10% of the experience to the next VIP level.
        static int Exp(Dictionary<string, long[]> games)
        {
            return (int)Math.Min(100, games.Values.Sum(g => g[0]) * 10);
        }

        public static int GameLevel(long wins)
        {
            return (int)(wins / 5);
        }

        // 1 + the number of accounts with more koin.
        static int Rank(Server server, Account a)
        {
            return 1 + server.Accounts.Values.Count(x => x.Balance + Of(x).Box > a.Balance + Of(a).Box);
        }

        /// <summary>
        /// The player as the info, friend and top lists give it.
        /// </summary>
        public static User ToUser(Server server, Account a)
        {
            User u = new User();
            u.id = Of(a).Id;
            u.username = a.UserName;
            u.screenName = a.ScreenName ?? string.Empty;
            u.imgAvatar = a.Avatar;
            u.balance = a.Balance;
            u.gender = a.Gender;
            u.god = a.Vip;
            u.online = server.SessionOf(a) != null ? 1 : 0;
            int room, table;
            bool pwd;
            Social.TableOf(server, a, out u.gameName, out room, out table, out pwd);
            u.roomId = room;
            u.tableId = table;
            return u;
        }

        // The account asked for: the figures of the profile, and the achievements by game.
        [Service(10)]
        static void UserInfo(Session s, CommonString req)
        {
            Account a;
            if (!s.Server.Accounts.TryGetValue(req.value, out a))
                return;
            Dictionary<string, long[]> games = Games(s.Server, a);
            User u = ToUser(s.Server, a);
            // "1": a registered account may change its password; "2": a quick account may link.
            u.relationship = a.Password != null ? "1" : "2";
            u.session = Rank(s.Server, a).ToString();
            u.experience = Exp(games).ToString();
            u.addtionInfor = "Còn " + (100 - Exp(games)) + "% Exp để lên " + RallatorUtil.GetVipTittleFromLevel(RallatorUtil.GetNextVipLevel(a.Vip));
            foreach (KeyValuePair<string, long[]> g in games)
            {
                ExperienceInfo e = new ExperienceInfo();
                e.gameCode = g.Key;
                e.level = GameLevel(g.Value[0]);
                e.winMatch = g.Value[0];
                e.looseMatch = g.Value[1];
                u.exp.Add(e);
                u.winMatch += g.Value[0];
                u.looseMatch += g.Value[1];
            }
            s.Send(10, u);
        }

        // The VIP levels (ints) and, after the header, what each gives (strings).
        [Service(30002)]
        static void VipBenefits(Session s)
        {
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.Add("Thắng trong bàn chơi để nhận Exp; đủ 100% Exp bạn lên cấp VIP tiếp theo.");
            for (int i = 0; i < VipOrder.Length; i++)
            {
                r.lstIntValue.Add(VipOrder[i]);
                r.lstStringValue.Add("nhận thêm " + sVipBonus[i] + "% khi nạp Koin");
            }
            s.Send(30002, r);
        }

        // The image as it is; the reply names it, and the client then chooses it (251).
        [Service(3003)]
        static void UploadAvatar(Session s, byte[] body)
        {
            if (s.User == null || body == null || body.Length == 0)
                return;
            State st = Of(s.User);
            string name = s.User.UserName + "_" + (st.Avatars.Count + 1);
            st.Avatars[name] = body;
            CommonString r = new CommonString();
            r.value = name;
            s.Send(3003, r);
        }

        // Fields: 0; the avatar's name, one this account uploaded.
        [Service(251)]
        static void SetAvatar(Session s, CommonVectorValue req)
        {
            if (s.User != null && Of(s.User).Avatars.ContainsKey(req.lstStringValue[0]))
                s.User.Avatar = req.lstStringValue[0];
        }

        [Service(33)]
        static void ChangePassword(Session s, CommonVectorValue req)
        {
            Account a = s.User;
            if (a == null)
                return;
            string pwd = req.lstStringValue[0];
            if (a.Password == null)
                Tell(s, "Tài khoản chơi nhanh chưa có mật khẩu. Hãy liên kết với một tài khoản đăng ký.");
            else if (pwd == a.Password)
                Tell(s, "Mật khẩu mới trùng với mật khẩu cũ");
            else
            {
                a.Password = pwd;
                Tell(s, "Đổi mật khẩu thành công");
            }
        }

        // 1: male, 2: female; the empty reply is the lobby's toast (event 30).
        [Service(41)]
        static void Gender(Session s, CommonInt req)
        {
            if (s.User == null || (req.value != 1 && req.value != 2))
                return;
            s.User.Gender = (int)req.value;
            s.Send(41, new CommonVectorValue());
        }

        /// <summary>
        /// The activation state of the phone number (3030): 1 no number yet, 2 the number waits
        /// for its SMS (3 would be activated, by that SMS); the number, the SMS syntax and the
        /// short number.
        /// </summary>
        static void SendPhoneState(Session s)
        {
            Account a = s.User;
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(a.Phone != string.Empty ? 2 : 1);
            r.lstStringValue.Add(a.Phone);
            r.lstStringValue.Add(ACTIVE_SYNTAX + " " + a.UserName);
            r.lstStringValue.Add(ACTIVE_NUMBER);
            s.Send(3030, r);
        }

        // Sent right after login: the phone activation state.
        [Service(3006)]
        static void AfterLogin(Session s)
        {
            if (s.User != null)
                SendPhoneState(s);
        }

        // Fields: the number, the user name.
        [Service(3031)]
        static void UpdateMobile(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            string number = req.lstStringValue[0];
            if (!Regex.IsMatch(number, "^0[1-9][0-9]{8}$"))
            {
                Tell(s, "Số điện thoại " + number + " không hợp lệ");
                return;
            }
            s.User.Phone = number;
            SendPhoneState(s);
        }

        // Ints: koin in the box, second password set (1) or not (0), deposit min and max,
        // withdrawal min and max; strings: "", the help text.
        [Service(3512)]
        static void SafeBoxInfo(Session s)
        {
            Account a = s.User;
            if (a == null)
                return;
            State st = Of(a);
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(new long[] { st.Box, st.SecondPassword != null ? 1 : 0,
                SAFEBOX_MIN, Math.Max(SAFEBOX_MIN, a.Balance), Math.Min(SAFEBOX_MIN, st.Box), st.Box });
            r.lstStringValue.Add(string.Empty);
            r.lstStringValue.Add("Gửi Koin vào két để giữ an toàn, ít nhất " + RallatorUtil.FormatCurrency(SAFEBOX_MIN) + " Koin một lần. Rút Koin ra cần mật khẩu cấp 2.");
            s.Send(3512, r);
        }

        // Fields: "sPass" + second password; the koin and the kind (1 deposit, 0 withdrawal).
        [Service(3511)]
        static void PutPull(Session s, CommonVectorValue req)
        {
            Account a = s.User;
            if (a == null)
                return;
            State st = Of(a);
            long koin = req.lstIntValue[0];
            bool deposit = req.lstIntValue[1] == 1;
            if (koin <= 0)
                Tell(s, "Số Koin không hợp lệ");
            else if (deposit && koin > a.Balance)
                Tell(s, "Không đủ Koin để gửi vào két");
            else if (!deposit && req.lstStringValue[0] != st.SecondPassword)
                Tell(s, "Mật khẩu cấp 2 không đúng");
            else if (!deposit && koin > st.Box)
                Tell(s, "Tiền trong két không đủ để rút");
            else
            {
                a.Balance += deposit ? -koin : koin;
                st.Box += deposit ? koin : -koin;
                SendBalance(s);
                // Event 35110: the client asks for the safe box again.
                s.Send(3511, new CommonVectorValue());
            }
        }

        // Fields: "sPass" + the new second password; the reply's int is the state (1: set).
        [Service(3513)]
        static void SetSecondPassword(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            State st = Of(s.User);
            if (st.SecondPassword != null)
                Tell(s, "Bạn đã đặt mật khẩu cấp 2. Hãy dùng chức năng đổi mật khẩu.");
            else
                st.SecondPassword = req.lstStringValue[0];
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(1);
            s.Send(3513, r);
        }

        // Fields: "sPass" + the old, "sPass" + the new second password.
        [Service(3514)]
        static void ChangeSecondPassword(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            State st = Of(s.User);
            if (st.SecondPassword == null || st.SecondPassword != req.lstStringValue[0])
                Tell(s, "Mật khẩu cấp 2 cũ không đúng");
            else
            {
                st.SecondPassword = req.lstStringValue[1];
                Tell(s, "Đổi mật khẩu cấp 2 thành công");
            }
        }
    }
}
