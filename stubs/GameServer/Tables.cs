// Part of the game server stand-in: the tables. A Table keeps its game code, number, name, stake,
// password, seats (a user, or a stand-in player that makes the simplest move) and host; the
// handlers below answer the table list, create, join, quick play and leave, and the actions every
// table shares (ready, chat, invite, the host menu, stand up, table name, history). The game files
// build on Table: Sit/Join/Leave/StandUp/AddBot/Send, JoinReply/Player, the Seat fields, Game.
//
// Numbers: Table.Id is server-wide from 1 (Session.TableId, User.tableId, the two-int JoinTable);
// Table.Number counts from 0 within a game code (GambTable.id, the one-int JoinTable; the screen
// shows Number + 1). Seat positions: 0/3/6/9 at the 4-seat games, 0..maxPlayer-1 at the others.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using rallator.proto;

namespace GameServer
{
    public class Seat
    {
        public Account User;
        public bool Bot;
        public int Position;
        public bool Ready;
        public bool Playing;
        // What a game shows of the player (GambPlayer's fields of the same meaning).
        public long Money;
        public long PotMoney;
        public int Status;
        public string Desc = string.Empty;
        public int NumCard;
        public List<int> Cards = new List<int>();
        public int CardStack = -1;
        public int PbStatus = -1;
        public long PbBlind;
        // A game's own state of this player.
        public object Game;
    }

    // One player's result of one round, for the in-table history.
    public class History
    {
        public string User;
        public int Round;
        public long Time;
        public long Change;
        public string Text;
    }

    public class Table
    {
        public const int TURN_TIME = 15;
        public const int QUICK_TURN_TIME = 8;

        // The games drawn at the 0/3/6/9 clock seats.
        static readonly string[] sClockGames = { "tienlenmn", "solotienlenmn", "tienlenmnnhatantat", "tienlenmndc", "solotienlenmndc",
            "sam", "solosam", "phom", "solophom", "bacay", "lieng", "bing", "bingnew" };
        // The games where a player joins watching and takes a seat himself (500).
        public static readonly string[] SitDownGames = { "poker", "xito", "bingnew" };

        public Server Server;
        public int Id;
        public int Number;
        public string GameCode;
        public string Name;
        public long Blind;
        public string Password = string.Empty;
        public int MaxPlayer;
        public bool QuickPlay;
        public bool Playing;
        public int Round;
        public string Host = string.Empty;
        public readonly List<Seat> Seats = new List<Seat>();
        public readonly List<History> History = new List<History>();
        // Join reply fields a game sets.
        public long MaxTo, MinBlind, MaxBlind, Time;
        public int State;
        // A game's own state of the table.
        public object Game;

        public int TurnTime
        {
            get { return QuickPlay ? QUICK_TURN_TIME : TURN_TIME; }
        }

        /// <summary>
        /// The sessions at the table, seated or watching.
        /// </summary>
        public IEnumerable<Session> Sessions
        {
            get { return Server.Sessions.Where(s => s.TableId == Id); }
        }

        public static int DefaultMaxPlayer(string gameCode)
        {
            if (gameCode.StartsWith("solo"))
                return 2;
            if (gameCode == "xito" || gameCode == "catte")
                return 5;
            return sClockGames.Contains(gameCode) ? 4 : 9;
        }

        public IEnumerable<int> Positions()
        {
            return sClockGames.Contains(GameCode) ? new[] { 0, 6, 3, 9 }.Take(MaxPlayer) : Enumerable.Range(0, MaxPlayer);
        }

        public Seat SeatOf(string userName)
        {
            return Seats.FirstOrDefault(x => string.Equals(x.User.UserName, userName, StringComparison.OrdinalIgnoreCase));
        }

        public Seat SeatAt(int position)
        {
            return Seats.FirstOrDefault(x => x.Position == position);
        }

        public void Send(int serviceId, object message, Session except = null)
        {
            Server.SendToTable(Id, serviceId, message, except);
        }

        public GambPlayer Player(Seat seat)
        {
            GambPlayer p = new GambPlayer();
            p.username = seat.User.UserName;
            p.screenName = seat.User.ScreenName;
            p.seatPosition = seat.Position;
            p.balance = seat.User.Balance;
            p.isPlaying = seat.Playing ? 1 : 0;
            p.isHost = seat.User.UserName == Host ? 1 : 0;
            p.gender = seat.User.Gender;
            p.imgAvatar = seat.User.Avatar;
            p.isReady = seat.Ready ? 1 : 0;
            // Cát tê shows the balance where the poker tables show the stack.
            p.pokerMoney = GameCode == "catte" ? seat.User.Balance : seat.Money;
            p.pokerPotMoney = seat.PotMoney;
            p.pokerStatus = seat.Status;
            p.desc = seat.Desc;
            p.numCard = seat.NumCard;
            p.lstCardId.AddRange(seat.Cards);
            p.cardStack = seat.CardStack;
            p.pbStatus = seat.PbStatus;
            p.pbBlind = seat.PbBlind;
            return p;
        }

        /// <summary>
        /// The join reply (51, event 7) with the players given: all of them for the one who joins,
        /// the newcomer for the others.
        /// </summary>
        public JoinTableResponse JoinReply(IEnumerable<Seat> seats)
        {
            JoinTableResponse r = new JoinTableResponse();
            r.turn = GameCode;
            r.maxTo = MaxTo;
            r.tableName = Name;
            r.tableBlind = Blind;
            r.minBlind = MinBlind;
            r.maxBlind = MaxBlind;
            r.time = Time;
            r.timeTurn = TurnTime;
            r.maxPlayer = MaxPlayer;
            r.state = State;
            // Ba cây chương: the seconds of betting and of turning the cards, the least stake.
            r.chuongBetTime = (int)Bacay.BetTime;
            r.chuongFlipTime = (int)Bacay.FlipTime;
            r.minChuong = Blind;
            r.maxChuong = MaxBlind;
            // Liêng: the largest raise, in blinds.
            if (GameCode.StartsWith("lieng"))
                r.maxTo = Lieng.MAX_TO;
            r.lstPlayer.AddRange(seats.Select(Player));
            return r;
        }

        public GambTable Info()
        {
            GambTable t = new GambTable();
            t.id = Number;
            t.name = Name;
            t.blind = Blind;
            t.numPlayer = Seats.Count;
            t.maxPlayer = MaxPlayer;
            t.hasPassword = Password != string.Empty;
            t.isPlaying = Playing;
            return t;
        }

        /// <summary>
        /// Seats an account at the given free position (-1: the first free one), with the koin it
        /// brings to a poker table (its stack, GambPlayer.pokerMoney), and tells the
        /// others at the table (event 7); null when that seat is taken or the table is full.
        /// </summary>
        public Seat Sit(Account user, bool bot, int position = -1, long money = 0)
        {
            int[] free = Positions().Where(p => SeatAt(p) == null && (position < 0 || p == position)).ToArray();
            if (free.Length == 0)
                return null;
            Seat seat = new Seat();
            seat.User = user;
            seat.Bot = bot;
            seat.Position = free[0];
            seat.Ready = bot;
            // A ba cây player stakes the table's blind until he sets his own.
            if (GameCode.StartsWith("bacay"))
                seat.PotMoney = Blind;
            seat.Money = money;
            Seats.Add(seat);
            if (!BankGame && (Host == string.Empty || !bot && SeatOf(Host) == null))
                Host = user.UserName;
            Send(51, JoinReply(new[] { seat }), Server.SessionOf(user));
            return seat;
        }

        /// <summary>
        /// The session comes to the table and gets the join reply (event 7), with a seat unless
        /// the game lets a player sit down himself. A stand-in player gives up its seat to a user,
        /// and one sits down by a user who would be alone. False: the table is full.
        /// </summary>
        public bool Join(Session s)
        {
            if (!SitDownGames.Contains(GameCode))
            {
                Seat bot = Seats.FirstOrDefault(x => x.Bot);
                if (bot != null && Seats.Count >= MaxPlayer)
                    Leave(bot, false);
                if (Sit(s.User, false) == null)
                    return false;
            }
            s.TableId = Id;
            Tables.SetRoom(s, GameCode);
            if (Host == string.Empty && !BankGame)
                Host = s.User.UserName;
            s.Send(51, JoinReply(Seats));
            if (Seats.Count == 1 && !SitDownGames.Contains(GameCode))
                AddBot();
            return true;
        }

        /// <summary>
        /// A stand-in player takes a free seat; null when none is free.
        /// </summary>
        public Seat AddBot()
        {
            return Sit(Tables.FreeBot(Server), true);
        }

        /// <summary>
        /// The seat is given up and the host passes on when the host left; everyone at the table
        /// is told with the leave reply (52, event 8: the user, the new host, the turn; kicked 1/0,
        /// round ended 1/0).
        /// </summary>
        public void Leave(Seat seat, bool kicked, string turn = "", bool roundEnded = false)
        {
            Seats.Remove(seat);
            PassHost(seat);
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.AddRange(new[] { seat.User.UserName, Host, turn });
            r.lstIntValue.AddRange(new long[] { kicked ? 1 : 0, roundEnded ? 1 : 0 });
            Send(52, Game is DiceGame ? ((DiceGame)Game).LeaveReply(seat, kicked) : r);
        }

        /// <summary>
        /// The player gets up and stays watching; the table is told (501, event 267: the user).
        /// </summary>
        public void StandUp(Seat seat)
        {
            Seats.Remove(seat);
            PassHost(seat);
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.Add(seat.User.UserName);
            Send(501, r);
        }

        // At xóc đĩa the host is the bank, which a player takes himself (208).
        bool BankGame
        {
            get { return GameCode == "xocdia"; }
        }

        void PassHost(Seat seat)
        {
            if (BankGame && seat.User.UserName == Host)
                Host = string.Empty;
            if (seat.User.UserName == Host)
            {
                Seat next = Seats.FirstOrDefault(x => !x.Bot) ?? Seats.FirstOrDefault();
                Host = next == null ? string.Empty : next.User.UserName;
            }
        }

        /// <summary>
        /// The session leaves the table, giving up its seat; the stand-in players leave a table
        /// that no user is at any more.
        /// </summary>
        public void Leave(Session s)
        {
            s.TableId = 0;
            Seat seat = SeatOf(s.User.UserName);
            if (seat != null)
                Leave(seat, false);
            if (!Sessions.Any())
            {
                Seats.RemoveAll(x => x.Bot);
                Host = string.Empty;
                Playing = false;
            }
        }

        public void AddHistory(Seat seat, long change, string text)
        {
            if (!seat.Bot)
                History.Add(new History { User = seat.User.UserName, Round = Round, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), Change = change, Text = text });
        }
    }

    public static class Tables
    {
        // How many stand-in players the server keeps, and what each starts with.
        public const int BOT_COUNT = 4;
        public const long BOT_BALANCE = 1000000;

        class State
        {
            public readonly List<Table> Tables = new List<Table>();
            public readonly List<Account> Bots = new List<Account>();
            // The game whose tables a session looks at (354, 351, 350 and joining set it).
            public readonly Dictionary<Session, string> Rooms = new Dictionary<Session, string>();
        }

        static readonly ConditionalWeakTable<Server, State> sStates = new ConditionalWeakTable<Server, State>();

        static State Of(Server server)
        {
            return sStates.GetValue(server, x => new State());
        }

        public static List<Table> All(Server server)
        {
            return Of(server).Tables;
        }

        /// <summary>
        /// The table the session is at, or null.
        /// </summary>
        public static Table Of(Session s)
        {
            return s.TableId == 0 ? null : All(s.Server).FirstOrDefault(t => t.Id == s.TableId);
        }

        public static void SetRoom(Session s, string gameCode)
        {
            Of(s.Server).Rooms[s] = gameCode;
        }

        /// <summary>
        /// The stand-in players, made the first time they are asked for; they are not among the
        /// server's accounts, so no one logs in as them and no list shows them.
        /// </summary>
        public static List<Account> Bots(Server server)
        {
            List<Account> bots = Of(server).Bots;
            while (bots.Count < BOT_COUNT)
                NewBot(server);
            return bots;
        }

        static Account NewBot(Server server)
        {
            int n = Of(server).Bots.Count + 1;
            while (server.Accounts.ContainsKey("bot" + n))
                n++;
            Account a = new Account();
            a.UserName = "bot" + n;
            a.ScreenName = a.UserName;
            a.Balance = BOT_BALANCE;
            Of(server).Bots.Add(a);
            return a;
        }

        /// <summary>
        /// A stand-in player seated at no table; a new one when all are seated.
        /// </summary>
        public static Account FreeBot(Server server)
        {
            return Bots(server).FirstOrDefault(b => !All(server).Any(t => t.SeatOf(b.UserName) != null)) ?? NewBot(server);
        }

        static Table Create(Session s, string gameCode, int maxPlayer, long blind, string pwd, string name)
        {
            List<Table> all = All(s.Server);
            Table t = new Table();
            t.Server = s.Server;
            t.Id = all.Count + 1;
            t.Number = all.Count(x => x.GameCode == gameCode);
            t.GameCode = gameCode;
            t.MaxPlayer = maxPlayer;
            t.Blind = blind;
            t.MinBlind = blind;
            t.MaxBlind = blind * 100;
            t.Time = DiceGame.TimeOf(gameCode);
            t.Password = pwd;
            t.Name = name != string.Empty ? name : "Bàn " + (t.Number + 1);
            all.Add(t);
            return t;
        }

        // The first stake of the blind range (Accounts.BlindRanges: min, max, stakes, -1) that the
        // balance falls in.
        static long DefaultBlind(long balance)
        {
            long[] b = Accounts.BlindRanges;
            for (int i = 0; i + 2 < b.Length; i++)
            {
                if (balance >= b[i] && balance < b[i + 1])
                    return b[i + 2];
                while (b[i] != -1)
                    i++;
            }
            return b[2];
        }

        static void Enter(Session s, Table t)
        {
            Table old = Of(s);
            if (old != null)
                old.Leave(s);
            if (!t.Join(s))
                s.Refuse("Bàn đã đủ người chơi");
        }

        // The tables of a game (event 51).
        [Service(354)]
        static void TableList(Session s, CommonString req)
        {
            SetRoom(s, req.value);
            ListGambTableResponse r = new ListGambTableResponse();
            r.lstTable.AddRange(All(s.Server).Where(t => t.GameCode == req.value).Select(t => t.Info()));
            s.Send(354, r);
        }

        // The names of the tables of the game the session looks at (event 52).
        [Service(3528)]
        static void TableNames(Session s)
        {
            string room;
            Of(s.Server).Rooms.TryGetValue(s, out room);
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.AddRange(All(s.Server).Where(t => t.GameCode == room).Select(t => t.Name));
            s.Send(3528, r);
        }

        // Out of the table list (event 6, no body).
        [Service(4)]
        static void LeaveRoom(Session s)
        {
            Of(s.Server).Rooms.Remove(s);
            s.Send(4, null);
        }

        // Ints: seats, stake; strings: game code, password, name. The creator joins it as host.
        [Service(350)]
        static void CreateTable(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            List<string> v = req.lstStringValue;
            Table t = Create(s, v[0], (int)req.lstIntValue[0], req.lstIntValue[1], v[1], v[2]);
            Enter(s, t);
        }

        // A table of the game with a free seat and no password, else a new one at the player's
        // stake.
        [Service(351)]
        static void QuickPlay(Session s, CommonString req)
        {
            if (s.User == null)
                return;
            SetRoom(s, req.value);
            Table t = All(s.Server).FirstOrDefault(x => x.GameCode == req.value && x.Password == string.Empty
                && x.Seats.Count(y => !y.Bot) < x.MaxPlayer && x.Blind <= s.User.Balance);
            if (t == null)
                t = Create(s, req.value, Table.DefaultMaxPlayer(req.value), DefaultBlind(s.User.Balance), string.Empty, string.Empty);
            Enter(s, t);
        }

        // Strings: password; ints: the table's number in the game the session looks at, or the
        // room and the table's id (a friend's table).
        [Service(51)]
        static void JoinTable(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            List<long> v = req.lstIntValue;
            string room;
            Of(s.Server).Rooms.TryGetValue(s, out room);
            Table t = v.Count > 1 ? All(s.Server).FirstOrDefault(x => x.Id == v[1])
                : All(s.Server).FirstOrDefault(x => x.GameCode == room && x.Number == v[0]);
            if (t == null)
                s.Refuse("Bàn không tồn tại");
            else if (t.Password != string.Empty && t.Password != req.lstStringValue[0])
                s.Refuse("Mật khẩu bàn không đúng");
            else
                Enter(s, t);
        }

        // Leaving the table (event 8 to the others).
        [Service(52)]
        static void LeaveTable(Session s)
        {
            Table t = Of(s);
            if (t != null)
                t.Leave(s);
        }

        [Service(Server.Disconnected)]
        static void Disconnected(Session s)
        {
            LeaveTable(s);
            Of(s.Server).Rooms.Remove(s);
        }

        // Ready on/off (event 11: the seated players and their ready flags).
        [Service(53)]
        static void Ready(Session s)
        {
            Table t = Of(s);
            Seat seat = t == null ? null : t.SeatOf(s.User.UserName);
            if (seat == null)
                return;
            seat.Ready = !seat.Ready;
            CommonVectorValue r = new CommonVectorValue();
            foreach (Seat x in t.Seats)
            {
                r.lstStringValue.Add(x.User.UserName);
                r.lstIntValue.Add(x.Ready ? 1 : 0);
            }
            t.Send(53, r);
        }

        // A chat line, passed on to the others (event 16: user, text).
        [Service(50)]
        static void Chat(Session s, CommonString req)
        {
            Table t = Of(s);
            if (t == null)
                return;
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.AddRange(new[] { s.User.UserName, req.value });
            t.Send(50, r, s);
        }

        // The players online and at no table (event 141: user and screen name pairs, koin).
        [Service(87)]
        static void InviteList(Session s, CommonInt req)
        {
            CommonVectorValue r = new CommonVectorValue();
            foreach (Session x in s.Server.Sessions.Where(x => x.User != null && x.TableId == 0 && x.User != s.User))
            {
                r.lstStringValue.AddRange(new[] { x.User.UserName, x.User.ScreenName });
                r.lstIntValue.Add(x.User.Balance);
            }
            s.Send(87, r);
        }

        // The invitation (69, event 142: inviter's screen name, game, table name; room, table id).
        [Service(67)]
        static void Invite(Session s, CommonString req)
        {
            Table t = Of(s);
            Account to;
            if (t == null || !s.Server.Accounts.TryGetValue(req.value, out to) || s.Server.SessionOf(to) == null)
                return;
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.AddRange(new[] { s.User.ScreenName, t.GameCode, t.Name });
            r.lstIntValue.AddRange(new long[] { 0, t.Id });
            s.Server.SessionOf(to).Send(69, r);
        }

        static Table HostTable(Session s)
        {
            Table t = Of(s);
            return t != null && t.Host == s.User.UserName ? t : null;
        }

        // The host sets the stake (event 12: the stake).
        [Service(70)]
        static void SetBlind(Session s, CommonInt req)
        {
            Table t = HostTable(s);
            if (t == null)
                return;
            t.Blind = req.value;
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(t.Blind);
            t.Send(70, r);
        }

        // The host sends a player away (event 8 at the table, kicked 1); the player goes back to
        // the table list.
        [Service(60)]
        static void Kick(Session s, CommonString req)
        {
            Table t = HostTable(s);
            Seat seat = t == null ? null : t.SeatOf(req.value);
            if (seat == null || seat.User == s.User)
                return;
            t.Leave(seat, true);
            Session kicked = s.Server.SessionOf(seat.User);
            if (kicked != null && kicked.TableId == t.Id)
                kicked.TableId = 0;
        }

        // The host sets a password, or takes it off with an empty one (event 10: a toast).
        [Service(73)]
        static void SetPassword(Session s, CommonString req)
        {
            Table t = HostTable(s);
            if (t == null)
                return;
            t.Password = req.value;
            CommonString r = new CommonString();
            r.value = t.Password != string.Empty ? "Đã đặt mật khẩu cho bàn" : "Đã bỏ mật khẩu của bàn";
            s.Send(73, r);
        }

        // The host sets the number of seats (event 9: a toast to the table).
        [Service(74)]
        static void SetNumPlayer(Session s, CommonInt req)
        {
            Table t = HostTable(s);
            if (t == null)
                return;
            CommonString r = new CommonString();
            if (req.value < t.Seats.Count)
            {
                r.value = "Bàn đang có " + t.Seats.Count + " người chơi";
                s.Send(74, r);
                return;
            }
            t.MaxPlayer = (int)req.value;
            r.value = "Bàn đổi thành " + t.MaxPlayer + " người chơi";
            t.Send(74, r);
        }

        // The host turns quick play on or off (event 29: on/off, seconds of a turn).
        [Service(91)]
        static void SetQuickPlay(Session s, CommonInt req)
        {
            Table t = HostTable(s);
            if (t == null)
                return;
            t.QuickPlay = req.value == 1;
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(new long[] { req.value, t.TurnTime });
            t.Send(91, r);
        }

        // Getting up from the seat, staying to watch (event 267).
        [Service(501)]
        static void StandUp(Session s)
        {
            Table t = Of(s);
            Seat seat = t == null ? null : t.SeatOf(s.User.UserName);
            if (seat != null)
                t.StandUp(seat);
        }

        // The table's name (event 53 at the table).
        [Service(3527)]
        static void SetTableName(Session s, CommonVectorValue req)
        {
            Table t = Of(s);
            if (t == null)
                return;
            t.Name = req.lstStringValue[0];
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.Add(t.Name);
            t.Send(3527, r);
        }

        // The player's rounds, newest first: per round 6 ints and 3 strings; at a card table
        // (0, round, time, 0, koin won or lost, 0) and (the round, the game, ""), at a dice table
        // (0, table, time, 0, koin won or lost, 0) and (the round, the koin won or lost, "").
        static CommonVectorValue HistoryOf(Session s, bool dice)
        {
            CommonVectorValue r = new CommonVectorValue();
            foreach (Table t in All(s.Server))
                foreach (History h in t.History.Where(x => x.User == s.User.UserName))
                {
                    r.lstIntValue.InsertRange(0, new long[] { 0, dice ? t.Number + 1 : h.Round, h.Time, 0, h.Change, 0 });
                    r.lstStringValue.InsertRange(0, new[] { h.Text, dice ? h.Change.ToString("+#;-#;0") : t.GameCode, string.Empty });
                }
            return r;
        }

        // The history at a card table (event 391).
        [Service(3526)]
        static void HistoryDetail(Session s)
        {
            if (s.User != null)
                s.Send(3526, HistoryOf(s, false));
        }

        // The history at a tài xỉu, xóc đĩa or bầu cua table (event 390).
        [Service(23801)]
        static void HistoryDetailDice(Session s)
        {
            if (s.User != null)
                s.Send(23801, HistoryOf(s, true));
        }
    }
}
