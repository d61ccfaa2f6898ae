// Part of the game server stand-in: mậu binh (bing) and mậu binh chi át (bingnew). Each seat gets 13
// cards from a shuffled deck; a user sends his arrangement (98: 1 done / 0 arranging again, then
// the 13 cards), a stand-in player keeps its cards as dealt. When all are done the hands are ranked
// with the project's own MaubinhChiChecker: a whole-hand win (thắng trắng) takes 6 chi from each
// other player, a fouled hand (binh lủng) loses every chi, else the chi are compared one by one,
// one blind a chi. bing: the host starts (54); the arrange-done (261), the three chi compared (262,
// ChiDelay seconds apart), the whole-hand wins (263) and the result (14). bingnew: a player
// watches and sits down himself (500, answered as a join); a round starts NextRound seconds after
// two are seated, or after a result's show, or when a seated player is ready (53); the arranging
// ends at the turn's time, and one result (14) holds the chi, the aces compared (one chi an ace)
// and the whole-hand wins. Also the helpers of the card games of this folder: Deal, After, Later,
// Settle, Vector.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using rallator.proto;

namespace GameServer
{
    public static class Maubinh
    {
        // Seconds between the chi compared and to the result (bing); from the second player seated,
        // or from the end of a result's show (which takes the client about Show seconds), to the
        // next round (bingnew).
        public static double ChiDelay = 2;
        public static int NextRound = 10;
        public static double Show = 20;

        class Hand
        {
            // Layout order: cards 0-2 the three-card chi (chi 3), 3-7 chi 2, 8-12 chi 1.
            public List<int> Cards;
            public bool Done;
        }

        static bool Ours(Table t)
        {
            return t != null && (t.GameCode == "bing" || t.GameCode == "bingnew");
        }

        // 2 … 13 = K, 14 = A.
        internal static int Value(int card)
        {
            return card / 4 == 0 ? 14 : card / 4 + 1;
        }

        /// <summary>
        /// count cards to each of players from a shuffled deck, each hand sorted low to high.
        /// </summary>
        internal static List<List<int>> Deal(Server server, int players, int count)
        {
            List<int> deck = Enumerable.Range(0, 52).OrderBy(x => server.Random.Next()).ToList();
            List<List<int>> hands = new List<List<int>>();
            for (int i = 0; i < players; i++)
                hands.Add(deck.Skip(i * count).Take(count).OrderBy(c => Value(c) * 4 + c % 4).ToList());
            return hands;
        }

        /// <summary>
        /// Runs the action after that many seconds, under the server's lock.
        /// </summary>
        internal static void After(Server server, double seconds, Action action)
        {
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(x =>
            {
                lock (server)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("game server: " + e);
                    }
                }
            });
        }

        /// <summary>
        /// After, if the table's round (Table.Game) is then still the one given.
        /// </summary>
        internal static void Later(Table t, object round, double seconds, Action action)
        {
            After(t.Server, seconds, () =>
            {
                if (t.Game == round)
                    action();
            });
        }

        /// <summary>
        /// Moves the balance, writes the history and gives the seat's result.
        /// </summary>
        internal static GambPlayerResult Settle(Table t, Seat seat, long money, int point, List<int> cards)
        {
            seat.User.Balance += money;
            seat.Playing = false;
            seat.Game = null;
            t.AddHistory(seat, money, money >= 0 ? "Thắng" : "Thua");
            GambPlayerResult r = new GambPlayerResult();
            r.username = seat.User.UserName;
            r.point = point;
            r.money = money;
            r.balance = seat.User.Balance;
            r.lstCardId.AddRange(cards);
            r.position = money;
            return r;
        }

        internal static CommonVectorValue Vector(IEnumerable<long> ints, params string[] strings)
        {
            CommonVectorValue v = new CommonVectorValue();
            v.lstIntValue.AddRange(ints);
            v.lstStringValue.AddRange(strings);
            return v;
        }

        [Service(54)]
        static void StartGame(Session s)
        {
            Table t = Tables.Of(s);
            if (Ours(t) && t.GameCode == "bing" && t.Host == s.User.UserName && !t.Playing && t.Seats.Count > 1)
                Deal(t);
        }

        static void Deal(Table t)
        {
            object round = new object();
            t.Game = round;
            t.Playing = true;
            t.Round++;
            t.MaxTo = 0;
            List<List<int>> hands = Deal(t.Server, t.Seats.Count, 13);
            for (int i = 0; i < t.Seats.Count; i++)
            {
                Seat seat = t.Seats[i];
                seat.Playing = true;
                seat.Ready = seat.Bot;
                seat.Game = new Hand { Cards = hands[i], Done = seat.Bot };
            }
            foreach (Session x in t.Sessions)
            {
                Seat seat = t.SeatOf(x.User.UserName);
                x.Send(54, Vector(seat == null ? new long[0] : ((Hand)seat.Game).Cards.Select(c => (long)c)));
            }
            foreach (Seat bot in t.Seats.Where(x => x.Bot))
                t.Send(98, Vector(new long[] { 1 }, bot.User.UserName));
            if (t.GameCode == "bingnew")
                Later(t, round, t.TurnTime + 1, () => Compare(t));
        }

        // Ints: 1 done / 0 arranging again, then the 13 cards (bing: chi 1 first, each chi from its
        // last card; bingnew: in layout order).
        [Service(98)]
        static void Arrange(Session s, CommonVectorValue req)
        {
            Table t = Tables.Of(s);
            Seat seat = Ours(t) ? t.SeatOf(s.User.UserName) : null;
            Hand hand = seat == null ? null : seat.Game as Hand;
            List<int> cards = req.lstIntValue.Skip(1).Select(c => (int)c).ToList();
            if (hand == null || cards.Distinct().Count() != 13 || cards.Except(hand.Cards).Any())
                return;
            if (t.GameCode == "bing")
                cards.Reverse();
            hand.Cards = cards;
            hand.Done = req.lstIntValue[0] == 1;
            t.Send(98, Vector(new long[] { req.lstIntValue[0] }, s.User.UserName));
            if (t.Seats.All(x => !(x.Game is Hand) || ((Hand)x.Game).Done))
                Compare(t);
        }

        class Ranked
        {
            public Seat Seat;
            public List<int> Cards;
            public List<int>[] Chi = new List<int>[3];
            public int[] Type = new int[3];
            public int Whole;
            public List<int> WholeCards;
            public bool Fouled;
            public long[] Units = new long[3];
            public long Aces, Whole6;
        }

        static Ranked Rank(Seat seat)
        {
            Ranked r = new Ranked();
            r.Seat = seat;
            r.Cards = ((Hand)seat.Game).Cards;
            r.Chi[0] = r.Cards.GetRange(8, 5);
            r.Chi[1] = r.Cards.GetRange(3, 5);
            r.Chi[2] = r.Cards.GetRange(0, 3);
            for (int c = 0; c < 3; c++)
                r.Type[c] = MaubinhChiChecker.checkChi(r.Chi[c]).mBinhState;
            MaubinhChiChecker.ChiStatus whole = MaubinhChiChecker.checkThangTrang(r.Cards);
            r.Whole = whole.mBinhState;
            r.WholeCards = whole.mLstCardId;
            r.Fouled = r.Whole == MaubinhChiChecker.KHONG_THANG_TRANG && (MaubinhChiChecker.isLung(r.Chi[0], r.Type[0], r.Chi[1], r.Type[1])
                || MaubinhChiChecker.isLung(r.Chi[1], r.Type[1], r.Chi[2], r.Type[2]));
            r.Aces = r.Cards.Count(x => x / 4 == 0);
            return r;
        }

        // 1 when a's chi c beats b's, -1 when it loses, 0 for a tie.
        static int Beats(Ranked a, Ranked b, int c)
        {
            if (a.Fouled || b.Fouled)
                return a.Fouled == b.Fouled ? 0 : (a.Fouled ? -1 : 1);
            if (MaubinhChiChecker.isLung(b.Chi[c], b.Type[c], a.Chi[c], a.Type[c]))
                return 1;
            return MaubinhChiChecker.isLung(a.Chi[c], a.Type[c], b.Chi[c], b.Type[c]) ? -1 : 0;
        }

        static void Compare(Table t)
        {
            object round = new object();
            t.Game = round;
            List<Ranked> all = t.Seats.Where(x => x.Game is Hand).Select(Rank).ToList();
            foreach (Ranked a in all)
                a.Seat.Game = null;
            if (all.Count == 0)
            {
                End(t);
                return;
            }
            List<Ranked> whole = all.Where(x => x.Whole != MaubinhChiChecker.KHONG_THANG_TRANG).ToList();
            List<Ranked> rest = all.Except(whole).ToList();
            foreach (Ranked w in whole)
                foreach (Ranked l in rest)
                {
                    w.Whole6 += 6;
                    l.Whole6 -= 6;
                }
            foreach (Ranked a in rest)
                foreach (Ranked b in rest.Where(x => x != a))
                {
                    for (int c = 0; c < 3; c++)
                        a.Units[c] += Beats(a, b, c);
                }
            if (t.GameCode == "bingnew")
            {
                Result2(t, all, rest);
                return;
            }
            foreach (Ranked w in whole)
                t.Send(97, Vector(w.WholeCards.Select(x => (long)x), w.Seat.User.UserName, w.Whole.ToString()));
            int chi = 0;
            if (whole.Count == 0)
                for (; chi < 3; chi++)
                {
                    int c = chi;
                    Later(t, round, ChiDelay * c, () =>
                    {
                        CommonVectorValue r = new CommonVectorValue();
                        foreach (Ranked a in all)
                        {
                            r.lstIntValue.AddRange(a.Chi[c].Select(x => (long)x));
                            r.lstStringValue.AddRange(new[] { a.Seat.User.UserName, (a.Fouled ? MaubinhChiChecker.LUNG : a.Type[c]).ToString(),
                                a.Units[c].ToString(), (a.Units[c] * t.Blind).ToString() });
                        }
                        t.Send(99, r);
                    });
                }
            Later(t, round, ChiDelay * chi, () =>
            {
                GambResultResponse r = new GambResultResponse();
                foreach (Ranked a in all)
                    r.lstResult.Add(Settle(t, a.Seat, (a.Units.Sum() + a.Whole6) * t.Blind,
                        a.Fouled ? MaubinhChiChecker.BINH_LUNG : (int)a.Units.Sum(), a.Cards));
                End(t);
                t.Send(62, r);
            });
        }

        static void End(Table t)
        {
            t.Playing = false;
            t.Game = null;
            foreach (Seat seat in t.Seats)
            {
                seat.Playing = false;
                seat.Game = null;
            }
        }

        // bingnew: one result. Per player: the 13 cards (chi 3, chi 2, chi 1), then type and chi
        // won of each chi, aces on, chi won by aces, whole-hand type, chi won, whole-hand win
        // 1/0, the sập pairs (none), -1, the whole-hand win's (seat, chi) pairs.
        static void Result2(Table t, List<Ranked> all, List<Ranked> rest)
        {
            GambResultResponse r = new GambResultResponse();
            Dictionary<Ranked, long> units = new Dictionary<Ranked, long>();
            foreach (Ranked a in all)
            {
                long aces = 0;
                if (rest.Contains(a))
                    foreach (Ranked b in rest.Where(x => x != a))
                        aces += a.Aces - b.Aces;
                bool latTat = !rest.Contains(a);
                List<long> v = (latTat ? a.WholeCards : a.Cards).Select(x => (long)x).ToList();
                for (int c = 0; c < 3; c++)
                    v.AddRange(new[] { a.Fouled ? MaubinhChiChecker.LUNG : a.Type[c], a.Units[c] });
                v.AddRange(new[] { 1, aces, a.Fouled ? MaubinhChiChecker.BINH_LUNG : a.Whole, a.Units.Sum(), latTat ? 1 : 0, -1 });
                if (latTat)
                    foreach (Ranked l in rest)
                        v.AddRange(new long[] { l.Seat.Position, 6 });
                units[a] = a.Units.Sum() + aces + a.Whole6;
                GambPlayerResult p = Settle(t, a.Seat, units[a] * t.Blind, a.Fouled ? MaubinhChiChecker.BINH_LUNG : (int)a.Units.Sum(), new List<int>());
                p.lstCardId.AddRange(v.Select(x => (int)x));
                r.lstResult.Add(p);
            }
            Ranked winner = all.OrderByDescending(x => units[x]).First();
            r.hostPlayer = winner.Seat.User.UserName + "@" + NextRound;
            End(t);
            t.Send(62, r);
            Countdown(t, Show + NextRound);
        }

        // bingnew: the next round in that many seconds, when two are seated, one of them a user.
        static void Countdown(Table t, double seconds)
        {
            if (t.Playing || t.Game != null || t.Seats.Count < 2 || t.Seats.All(x => x.Bot))
                return;
            object countdown = new object();
            t.Game = countdown;
            t.MaxTo = NextRound;
            Later(t, countdown, seconds, () => Start2(t));
        }

        static void Start2(Table t)
        {
            t.Game = null;
            if (t.Seats.Count > 1 && t.Seats.Any(x => !x.Bot))
                Deal(t);
            else
                t.MaxTo = 0;
        }

        // bingnew: sitting down at a seat (ints: the seat), answered as a join (51) to the table;
        // a stand-in player sits by a user who would be alone.
        [Service(500)]
        static void SitDown(Session s, CommonVectorValue req)
        {
            Table t = Tables.Of(s);
            if (!Ours(t) || t.GameCode != "bingnew" || t.SeatOf(s.User.UserName) != null || req.lstIntValue.Count == 0)
                return;
            Seat seat = t.Sit(s.User, false, (int)req.lstIntValue[0]);
            if (seat == null)
                return;
            if (t.Seats.Count == 1)
                t.AddBot();
            Countdown(t, NextRound);
            s.Send(51, t.JoinReply(new[] { seat }));
        }

        // bingnew: a seated player (the last round's winner is offered it) is ready, the round
        // starts now.
        [Service(53)]
        static void Ready(Session s)
        {
            Table t = Tables.Of(s);
            if (Ours(t) && t.GameCode == "bingnew" && !t.Playing && t.Game != null && t.SeatOf(s.User.UserName) != null)
                Start2(t);
        }
    }
}
