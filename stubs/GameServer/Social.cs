// Stand-in for the game server: what goes on between the accounts. Friends (30 list, 29 online
// states, 15 make friend, 17 delete, 49 and 3560-3563 the requests, 3502 the server of a friend's
// table), messages (12 list, 21 read, 13 delete, 11 send, 3625 claim a reward), report (3535),
// forum links (3507), the server's notices (22), the top lists (45) and the lobby leaderboard
// (3624), koin transfers (3518 status, 3515 send, 3517 logs, 3516 receive); kick (60) is with the
// tables (Tables.cs). Replies are in the form the client reads; where
// the client has no handler for a reply, the server answers with a server message (63994).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using rallator.proto;

namespace GameServer
{
    public static class Social
    {
        public class Mail
        {
            public int Id;
            public Account To;
            public string From;
            public string Title;
            public string Text;
            public int Status;
            public long Bonus;
            public bool Claimed;
            public DateTime Time;
        }

        public class Transfer
        {
            public int Id;
            public Account From;
            public Account To;
            public long Koin;
            public DateTime Time;
            public bool Accepted;
        }

        // What the leaderboard counts for one account: its koin at the start of the day and the
        // week, and what it won the day before.
        internal class Standing
        {
            public DateTime Day, Week;
            public long DayStart, WeekStart, Yesterday;
        }

        public class State
        {
            public int NextId = 1;
            // Who asked whom: (from, to).
            public readonly List<Tuple<Account, Account>> Requests = new List<Tuple<Account, Account>>();
            public readonly List<Tuple<Account, Account>> Friends = new List<Tuple<Account, Account>>();
            public readonly List<Mail> Mails = new List<Mail>();
            public readonly HashSet<Account> Welcomed = new HashSet<Account>();
            public readonly List<Transfer> Transfers = new List<Transfer>();
            public readonly List<string> Reports = new List<string>();
            internal readonly Dictionary<Account, Standing> Standings = new Dictionary<Account, Standing>();
        }

        static readonly ConditionalWeakTable<Server, State> sStates = new ConditionalWeakTable<Server, State>();

        // The server's settings that the replies carry.
        public const int SERVER_ID = 1;
        public const long WELCOME_BONUS = 10000;
        public const long TRANSFER_MIN = 10000;
        public static readonly string[] Notices = { "Chào mừng", "Chào mừng bạn đến với cổng game bài. Chúc bạn chơi vui!" };
        public static readonly string[] Forum = { "Diễn đàn: hỏi đáp", "http://forum.portal.example/hoi-dap",
            "Diễn đàn: sự kiện", "http://forum.portal.example/su-kien" };
        static readonly long[] sPrizeDaily = { 100000, 50000, 30000, 20000, 10000, 5000, 5000, 5000, 5000, 5000 };
        static readonly long[] sPrizeWeekly = { 500000, 300000, 200000, 100000, 50000, 30000, 30000, 30000, 30000, 30000 };

        public static State Of(Server server)
        {
            return sStates.GetValue(server, x => new State());
        }

        static string Time(DateTime t)
        {
            return t.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
        }

        static Account Find(Server server, string username)
        {
            Account a;
            return username != null && server.Accounts.TryGetValue(username, out a) ? a : null;
        }

        public static bool AreFriends(Server server, Account a, Account b)
        {
            return Of(server).Friends.Any(f => f.Item1 == a && f.Item2 == b || f.Item1 == b && f.Item2 == a);
        }

        static List<Account> FriendsOf(Server server, Account a)
        {
            return Of(server).Friends.Where(f => f.Item1 == a || f.Item2 == a).Select(f => f.Item1 == a ? f.Item2 : f.Item1).ToList();
        }

        // The table where the player sits: its game, room and id, and whether it has a password.
        public static void TableOf(Server server, Account a, out string game, out int room, out int table, out bool pwd)
        {
            Session s = server.SessionOf(a);
            Table t = s != null ? Tables.Of(s) : null;
            game = t != null ? t.GameCode : string.Empty;
            room = 0;
            table = t != null ? t.Id : 0;
            pwd = t != null && t.Password != string.Empty;
        }

        static User FriendEntry(Server server, Account a)
        {
            User u = Player.ToUser(server, a);
            string game;
            int room, table;
            bool pwd;
            TableOf(server, a, out game, out room, out table, out pwd);
            u.online = u.online == 1 ? SERVER_ID : 0;
            u.level = pwd ? 1 : 0;
            return u;
        }

        // The online states (event 352) of these friends: "name|game"; koin, table, room, password.
        static void SendOnline(Session s, List<Account> friends)
        {
            CommonVectorValue r = new CommonVectorValue();
            foreach (Account f in friends.Where(x => s.Server.SessionOf(x) != null))
            {
                User u = FriendEntry(s.Server, f);
                r.lstStringValue.Add(u.username + "|" + u.gameName);
                r.lstIntValue.AddRange(new long[] { u.balance, u.tableId, u.roomId, u.level });
            }
            s.Send(29, r);
        }

        static void SendFriends(Session s, List<Account> friends)
        {
            ListUserResponse r = new ListUserResponse();
            foreach (Account f in friends)
                r.lstUser.Add(FriendEntry(s.Server, f));
            s.Send(30, r);
            SendOnline(s, friends);
        }

        [Service(30)]
        static void ListFriends(Session s, CommonString req)
        {
            if (s.User != null)
                SendFriends(s, FriendsOf(s.Server, s.User));
        }

        static void BecomeFriends(Server server, Account a, Account b)
        {
            State st = Of(server);
            st.Requests.RemoveAll(r => r.Item1 == a && r.Item2 == b || r.Item1 == b && r.Item2 == a);
            if (AreFriends(server, a, b))
                return;
            st.Friends.Add(Tuple.Create(a, b));
            // Each side that is online gets the new friend added to its list.
            foreach (Account x in new[] { a, b })
            {
                Session s = server.SessionOf(x);
                if (s != null)
                    SendFriends(s, new List<Account> { x == a ? b : a });
            }
        }

        [Service(15)]
        static void MakeFriend(Session s, CommonString req)
        {
            Account me = s.User, other = Find(s.Server, req.value);
            if (me == null)
                return;
            State st = Of(s.Server);
            if (other == null)
                Player.Tell(s, "Không tìm thấy người chơi " + req.value);
            else if (other == me)
                Player.Tell(s, "Bạn không thể kết bạn với chính mình");
            else if (AreFriends(s.Server, me, other))
                Player.Tell(s, other.UserName + " đã là bạn của bạn");
            else if (st.Requests.Any(r => r.Item1 == other && r.Item2 == me))
                BecomeFriends(s.Server, me, other);
            else
            {
                if (!st.Requests.Any(r => r.Item1 == me && r.Item2 == other))
                    st.Requests.Add(Tuple.Create(me, other));
                Player.Tell(s, "Đã gửi lời mời kết bạn tới " + other.UserName);
            }
        }

        [Service(17)]
        static void DeleteFriend(Session s, CommonString req)
        {
            Account other = Find(s.Server, req.value);
            if (s.User == null || other == null || !AreFriends(s.Server, s.User, other))
                return;
            Of(s.Server).Friends.RemoveAll(f => f.Item1 == s.User && f.Item2 == other || f.Item1 == other && f.Item2 == s.User);
            s.Send(17, new CommonVectorValue());
        }

        // The requests to this player, as the device's request form reads them: a JSON list of
        // screen_name and user_id; the ids again as ints.
        [Service(49)]
        static void Requests(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            List<Account> from = Of(s.Server).Requests.Where(r => r.Item2 == s.User).Select(r => r.Item1).ToList();
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.Add(JsonConvert.SerializeObject(from.Select(a => new { screen_name = a.ScreenName, user_id = Player.Of(a).Id })));
            r.lstIntValue.AddRange(from.Select(a => Player.Of(a).Id));
            s.Send(49, r);
        }

        [Service(3560)]
        static void AcceptOne(Session s, CommonInt req)
        {
            Answer(s, req.value, false, true);
        }

        [Service(3561)]
        static void AcceptAll(Session s, CommonInt req)
        {
            Answer(s, 0, true, true);
        }

        [Service(3562)]
        static void RejectOne(Session s, CommonInt req)
        {
            Answer(s, req.value, false, false);
        }

        [Service(3563)]
        static void RejectAll(Session s, CommonInt req)
        {
            Answer(s, 0, true, false);
        }

        static void Answer(Session s, long userId, bool all, bool accept)
        {
            if (s.User == null)
                return;
            State st = Of(s.Server);
            foreach (Tuple<Account, Account> r in st.Requests.Where(r => r.Item2 == s.User && (all || Player.Of(r.Item1).Id == userId)).ToList())
            {
                if (accept)
                    BecomeFriends(s.Server, s.User, r.Item1);
                else
                    st.Requests.Remove(r);
            }
        }

        // Fields: host, port of the friend's server; 1: it is this server and can be joined.
        [Service(3502)]
        static void CheckServer(Session s, CommonVectorValue req)
        {
            int port;
            CommonInt r = new CommonInt();
            r.value = req.lstStringValue[0] == "127.0.0.1" && int.TryParse(req.lstStringValue[1], out port) && port == s.Server.Port ? 1 : 0;
            s.Send(3502, r);
        }

        // The message as the list gives it; the sender is "name@time", as the client cuts it.
        static Message ToMessage(Mail m)
        {
            Message r = new Message();
            r.id = m.Id;
            r.sender = m.From + "@" + Time(m.Time);
            r.title = m.Title;
            r.message = m.Bonus > 0 ? JsonConvert.SerializeObject(new { message = m.Text, bonus = m.Bonus, bonusId = m.Id }) : m.Text;
            r.status = m.Status;
            return r;
        }

        static void NewMail(Server server, Account to, string from, string title, string text, long bonus)
        {
            State st = Of(server);
            st.Mails.Add(new Mail { Id = st.NextId++, To = to, From = from, Title = title, Text = text, Bonus = bonus, Time = DateTime.Now });
        }

        // Fields: page, size (the whole inbox is sent). A new player's inbox starts with a welcome
        // gift to claim.
        [Service(12)]
        static void ListMessages(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            State st = Of(s.Server);
            if (st.Welcomed.Add(s.User))
                NewMail(s.Server, s.User, "admin", "Quà chào mừng", "Chào mừng bạn! Hãy nhận quà tặng " + RallatorUtil.FormatCurrency(WELCOME_BONUS) + " Koin.", WELCOME_BONUS);
            ListMessageResponse r = new ListMessageResponse();
            foreach (Mail m in st.Mails.Where(m => m.To == s.User))
                r.lstMessage.Add(ToMessage(m));
            s.Send(12, r);
        }

        static Mail MailOf(Session s, long id)
        {
            return Of(s.Server).Mails.FirstOrDefault(m => m.Id == id && m.To == s.User);
        }

        [Service(21)]
        static void ReadMessage(Session s, CommonInt req)
        {
            Mail m = MailOf(s, req.value);
            if (m != null)
                m.Status = 1;
        }

        [Service(13)]
        static void DeleteMessage(Session s, CommonInt req)
        {
            Mail m = MailOf(s, req.value);
            if (m != null)
                Of(s.Server).Mails.Remove(m);
        }

        // Fields: content, recipient, title. The reply is a toast (event 28); the recipient finds
        // the message in the inbox list.
        [Service(11)]
        static void SendMessage(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            List<string> v = req.lstStringValue;
            Account to = Find(s.Server, v[1]);
            CommonString r = new CommonString();
            if (to == null)
                r.value = "Không tìm thấy người chơi " + v[1];
            else
            {
                NewMail(s.Server, to, s.User.UserName, v[2], v[0], 0);
                r.value = "Đã gửi tin nhắn tới " + to.UserName;
            }
            s.Send(11, r);
        }

        // Fields: the reward's id (the message's).
        [Service(3625)]
        static void ClaimReward(Session s, CommonVectorValue req)
        {
            Mail m = MailOf(s, req.lstIntValue[0]);
            if (m == null || m.Bonus <= 0)
                Player.Tell(s, "Không tìm thấy phần thưởng");
            else if (m.Claimed)
                Player.Tell(s, "Bạn đã nhận phần thưởng này rồi");
            else
            {
                m.Claimed = true;
                s.User.Balance += m.Bonus;
                Player.SendBalance(s);
                Player.Tell(s, "Bạn đã nhận " + RallatorUtil.FormatCurrency(m.Bonus) + " Koin");
            }
        }

        // Ints: the reason (1 avatar, 2 cheating, 3 dirty talk); strings: the player, the note.
        [Service(3535)]
        static void Report(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            string who = req.lstStringValue[0];
            Of(s.Server).Reports.Add(Time(DateTime.Now) + " " + s.User.UserName + " -> " + who + " (" + req.lstIntValue[0] + "): " + req.lstStringValue[1]);
            Player.Tell(s, "Đã gửi tố cáo người chơi " + who + ". Cảm ơn bạn!");
        }

        // The forum links: title, address pairs.
        [Service(3507)]
        static void ForumLinks(Session s)
        {
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.AddRange(Forum);
            s.Send(3507, r);
        }

        // The server's notices (event 139: title, content pairs), sent right after login.
        [Service(3006)]
        static void AfterLogin(Session s)
        {
            if (s.User == null)
                return;
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.AddRange(Notices);
            s.Send(22, r);
        }

        // "rich": by koin; "vip": by VIP level (from low to high as Player.VipOrder); a game code:
        // by the level in that game.
        [Service(45)]
        static void Top(Session s, CommonString req)
        {
            IEnumerable<Account> all = s.Server.Accounts.Values;
            IEnumerable<User> top;
            if (req.value == "rich")
                top = all.OrderByDescending(a => a.Balance).Select(a => Player.ToUser(s.Server, a));
            else if (req.value == "vip")
                top = all.OrderByDescending(a => Array.IndexOf(Player.VipOrder, a.Vip)).ThenByDescending(a => a.Balance).Select(a => Player.ToUser(s.Server, a));
            else
                top = all.Where(a => Player.Games(s.Server, a).ContainsKey(req.value)).Select(a =>
                {
                    long[] g = Player.Games(s.Server, a)[req.value];
                    User u = Player.ToUser(s.Server, a);
                    u.level = Player.GameLevel(g[0]);
                    u.winMatch = g[0];
                    u.looseMatch = g[1];
                    return u;
                }).OrderByDescending(u => u.winMatch).ThenBy(u => u.looseMatch);
            GameTopUser r = new GameTopUser();
            r.lstUser.AddRange(top.Take(20));
            s.Send(45, r);
        }

        // The koin a player holds, in the box too.
        static long Worth(Account a)
        {
            return a.Balance + Player.Of(a).Box;
        }

        static DateTime WeekStart(DateTime day)
        {
            return day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
        }

        // What each player won today, yesterday and this week: the growth of its koin since the
        // start of that day or week (the first time the server counts it there).
        static void Count(State st, Account a, DateTime today, out long day, out long yesterday, out long week)
        {
            Standing p;
            if (!st.Standings.TryGetValue(a, out p))
                st.Standings[a] = p = new Standing { Day = today, Week = WeekStart(today), DayStart = Worth(a), WeekStart = Worth(a) };
            if (p.Day != today)
            {
                p.Yesterday = p.Day == today.AddDays(-1) ? Math.Max(0, Worth(a) - p.DayStart) : 0;
                p.Day = today;
                p.DayStart = Worth(a);
            }
            if (p.Week != WeekStart(today))
            {
                p.Week = WeekStart(today);
                p.WeekStart = Worth(a);
            }
            day = Math.Max(0, Worth(a) - p.DayStart);
            yesterday = p.Yesterday;
            week = Math.Max(0, Worth(a) - p.WeekStart);
        }

        static object Board(IEnumerable<Tuple<Account, long>> won)
        {
            return new { data = won.OrderByDescending(w => w.Item2).Take(10).Select(w => new { username = w.Item1.UserName, screen_name = w.Item1.ScreenName, avatar = w.Item1.Avatar, koin = w.Item2 }) };
        }

        static Dictionary<string, long> Prizes(long[] prizes)
        {
            return Enumerable.Range(0, prizes.Length).ToDictionary(i => (i + 1).ToString(), i => prizes[i]);
        }

        // The lobby leaderboard: one JSON of today's, yesterday's and this week's winners and the
        // prizes by rank.
        [Service(3624)]
        static void Leaderboard(Session s, CommonString req)
        {
            State st = Of(s.Server);
            DateTime today = DateTime.Today;
            List<Tuple<Account, long>> day = new List<Tuple<Account, long>>(), yesterday = new List<Tuple<Account, long>>(), week = new List<Tuple<Account, long>>();
            foreach (Account a in s.Server.Accounts.Values)
            {
                long d, y, w;
                Count(st, a, today, out d, out y, out w);
                day.Add(Tuple.Create(a, d));
                yesterday.Add(Tuple.Create(a, y));
                week.Add(Tuple.Create(a, w));
            }
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.Add(JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "today", Board(day) }, { "yesterday", Board(yesterday) }, { "week", Board(week) },
                { "prize_daily", Prizes(sPrizeDaily) }, { "prize_weekly", Prizes(sPrizeWeekly) },
            }));
            s.Send(3624, r);
        }

        // Ints: min, max, state (0 no second password, 1 set); strings: help, the refusal text.
        [Service(3518)]
        static void TransferStatus(Session s)
        {
            if (s.User == null)
                return;
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(new long[] { TRANSFER_MIN, Math.Max(TRANSFER_MIN, s.User.Balance), Player.Of(s.User).SecondPassword != null ? 1 : 0 });
            r.lstStringValue.Add("Chuyển Koin cho người chơi khác, ít nhất " + RallatorUtil.FormatCurrency(TRANSFER_MIN) + " Koin. Cần mật khẩu cấp 2. Người nhận bấm nhận trong lịch sử nhận.");
            r.lstStringValue.Add(string.Empty);
            s.Send(3518, r);
        }

        // Ints: koin; strings: the recipient, "", "sPass" + second password.
        [Service(3515)]
        static void SendKoin(Session s, CommonVectorValue req)
        {
            Account me = s.User;
            if (me == null)
                return;
            long koin = req.lstIntValue[0];
            Account to = Find(s.Server, req.lstStringValue[0]);
            string pwd = Player.Of(me).SecondPassword;
            if (to == null)
                Player.Tell(s, "Không tìm thấy người chơi " + req.lstStringValue[0]);
            else if (to == me)
                Player.Tell(s, "Bạn không thể chuyển Koin cho chính mình");
            else if (pwd == null)
                Player.Tell(s, "Bạn chưa đặt mật khẩu cấp 2");
            else if (req.lstStringValue[2] != pwd)
                Player.Tell(s, "Mật khẩu cấp 2 không đúng");
            else if (koin < TRANSFER_MIN)
                Player.Tell(s, "Không đủ số Koin tối thiểu:" + TRANSFER_MIN);
            else if (koin > me.Balance)
                Player.Tell(s, "Bạn không đủ Koin để chuyển");
            else
            {
                State st = Of(s.Server);
                me.Balance -= koin;
                st.Transfers.Add(new Transfer { Id = st.NextId++, From = me, To = to, Koin = koin, Time = DateTime.Now });
                Player.SendBalance(s);
                Player.Tell(s, "Đã chuyển " + RallatorUtil.FormatCurrency(koin) + " Koin tới " + to.UserName);
            }
        }

        // Ints: 0 the transfers sent, 1 those received. Each: the other player, the koin (title),
        // the time, and 0 not received yet / 1 received (a sent one is always 0).
        [Service(3517)]
        static void TransferLog(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            bool sent = req.lstIntValue[0] == 0;
            ListMessageResponse r = new ListMessageResponse();
            foreach (Transfer t in Of(s.Server).Transfers.Where(t => (sent ? t.From : t.To) == s.User).Reverse())
            {
                Message m = new Message();
                m.id = t.Id;
                m.sender = (sent ? t.To : t.From).UserName;
                m.title = t.Koin.ToString();
                m.message = Time(t.Time) + (sent ? (t.Accepted ? " - đã nhận" : " - chưa nhận") : string.Empty);
                m.status = sent ? 0 : t.Accepted ? 1 : 0;
                r.lstMessage.Add(m);
            }
            s.Send(3517, r);
        }

        // Ints: the transfer's id, its koin; strings: "".
        [Service(3516)]
        static void ReceiveKoin(Session s, CommonVectorValue req)
        {
            Transfer t = Of(s.Server).Transfers.FirstOrDefault(x => x.Id == req.lstIntValue[0] && x.To == s.User);
            if (s.User == null || t == null)
                return;
            if (t.Accepted)
            {
                Player.Tell(s, "Bạn đã nhận khoản Koin này rồi");
                return;
            }
            t.Accepted = true;
            s.User.Balance += t.Koin;
            Player.SendBalance(s);
            Player.Tell(s, "Bạn đã nhận " + RallatorUtil.FormatCurrency(t.Koin) + " Koin từ " + t.From.UserName);
        }
    }
}
