// Part of the game server stand-in: tiến lên (tienlenmn, tienlenmndc, their solo forms,
// tienlenmnnhatantat) and sâm (sam, solosam), jobs J14 and J15. The host starts (54); the server
// deals from a shuffled deck (13 cards, 10 in sâm), gives the turn and passes each drop (57) and
// skip (72) to the table; in sâm every player first calls or declines sâm (85). The round ends when
// a hand is emptied (or a called sâm is beaten), with the result (62) and the balances moved. A
// stand-in player leads with its lowest card and otherwise skips, and declines sâm.
// Cards are the server's tiến lên numbers (GameTienlen converts them): rank * 4 + suit, rank 0 the
// three, rank 12 the two, so a lower number is a weaker card.
using System.Collections.Generic;
using System.Linq;
using rallator.proto;

namespace GameServer
{
    public static class Tienlen
    {
        static readonly string[] sCodes = { "tienlenmn", "solotienlenmn", "tienlenmnnhatantat", "tienlenmndc", "solotienlenmndc", "sam", "solosam" };
        // The seats in turn order; GameTienlen's dealer index (event 33) counts in this order too.
        static readonly int[] sTurnOrder = { 0, 9, 6, 3 };
        // What a called sâm wins or costs, in stakes per player.
        const int SAM_STAKES = 20;

        class Round
        {
            public List<Seat> Order;
            public Seat Turn;
            // Who played the cards on the table last; the cards, none when a new trick is led.
            public Seat Last;
            public List<int> OnTable = new List<int>();
            public HashSet<Seat> Passed = new HashSet<Seat>();
            // Sâm: the players who answered, the one who called.
            public HashSet<Seat> Answered = new HashSet<Seat>();
            public Seat SamCaller;
            // Who won the last round: leads the next.
            public string Winner;
            public bool Over;
        }

        static bool IsSam(Table t)
        {
            return t.GameCode == "sam" || t.GameCode == "solosam";
        }

        static Table TableOf(Session s)
        {
            Table t = Tables.Of(s);
            return t != null && sCodes.Contains(t.GameCode) ? t : null;
        }

        static List<int> Hand(Seat seat)
        {
            return (List<int>)seat.Game;
        }

        static Round RoundOf(Table t)
        {
            Round r = t.Game as Round;
            return r != null && !r.Over ? r : null;
        }

        static Seat Next(Round r, Seat from)
        {
            int i = r.Order.IndexOf(from);
            for (int k = 1; k <= r.Order.Count; k++)
            {
                Seat next = r.Order[(i + k) % r.Order.Count];
                if (!r.Passed.Contains(next))
                    return next;
            }
            return from;
        }

        [Service(54)]
        static void Start(Session s)
        {
            Table t = TableOf(s);
            if (t == null || t.Playing || t.Host != s.User.UserName)
                return;
            if (t.Seats.Count < 2 || t.Seats.Any(x => !x.Ready && x.User.UserName != t.Host))
            {
                s.Refuse("Chưa đủ người chơi sẵn sàng");
                return;
            }
            Round last = t.Game as Round;
            Round r = new Round();
            r.Order = t.Seats.OrderBy(x => System.Array.IndexOf(sTurnOrder, x.Position)).ToList();
            List<int> deck = Enumerable.Range(0, 52).OrderBy(x => t.Server.Random.Next()).ToList();
            int n = IsSam(t) ? 10 : 13;
            foreach (Seat seat in r.Order)
            {
                seat.Game = deck.Take(n).OrderBy(x => x).ToList();
                deck.RemoveRange(0, n);
                seat.NumCard = n;
                seat.Playing = true;
                seat.Ready = seat.Bot;
            }
            // The last winner leads; else who holds the lowest card.
            r.Turn = (last != null ? t.SeatOf(last.Winner) : null) ?? r.Order.OrderBy(x => Hand(x)[0]).First();
            t.Game = r;
            t.Playing = true;
            t.Round++;
            foreach (Seat seat in r.Order)
            {
                CommonVectorValue start = new CommonVectorValue();
                start.lstIntValue.AddRange(Hand(seat).Select(x => (long)x));
                start.lstStringValue.Add(IsSam(t) ? string.Empty : r.Turn.User.UserName);
                Session to = t.Server.SessionOf(seat.User);
                if (to != null && to.TableId == t.Id)
                    to.Send(54, start);
            }
            if (IsSam(t))
            {
                foreach (Seat seat in r.Order.Where(x => x.Bot).ToList())
                    Answer(t, r, seat, 1);
            }
            else
                BotMoves(t);
        }

        // Sâm: 2 calls, 1 declines. When all have answered the caller, else the first player, leads.
        static void Answer(Table t, Round r, Seat seat, long value)
        {
            if (!r.Answered.Add(seat))
                return;
            if (value == 2 && r.SamCaller == null)
                r.SamCaller = seat;
            bool all = r.Answered.Count == r.Order.Count;
            if (all && r.SamCaller != null)
                r.Turn = r.SamCaller;
            CommonVectorValue m = new CommonVectorValue();
            m.lstStringValue.Add(seat.User.UserName);
            m.lstStringValue.Add(all ? r.Turn.User.UserName : string.Empty);
            m.lstIntValue.Add(value == 2 ? 2 : 1);
            t.Send(85, m);
            if (all)
                BotMoves(t);
        }

        [Service(85)]
        static void Sam(Session s, CommonInt req)
        {
            Table t = TableOf(s);
            Round r = t == null ? null : RoundOf(t);
            Seat seat = t == null ? null : t.SeatOf(s.User.UserName);
            if (r != null && IsSam(t) && r.Order.Contains(seat))
                Answer(t, r, seat, req.value);
        }

        static bool Ready(Table t, Round r)
        {
            return !IsSam(t) || r.Answered.Count == r.Order.Count;
        }

        [Service(57)]
        static void Drop(Session s, CommonVectorValue req)
        {
            Table t = TableOf(s);
            Round r = t == null ? null : RoundOf(t);
            if (r == null || !Ready(t, r) || r.Turn.User != s.User)
                return;
            List<int> cards = req.lstIntValue.Select(x => (int)x).Distinct().ToList();
            if (cards.Count == 0 || cards.Any(c => !Hand(r.Turn).Contains(c)))
                return;
            Play(t, r, cards);
            BotMoves(t);
        }

        [Service(72)]
        static void Skip(Session s)
        {
            Table t = TableOf(s);
            Round r = t == null ? null : RoundOf(t);
            if (r == null || !Ready(t, r) || r.Turn.User != s.User || r.OnTable.Count == 0)
                return;
            Pass(t, r);
            BotMoves(t);
        }

        static void Play(Table t, Round r, List<int> cards)
        {
            Seat seat = r.Turn;
            Hand(seat).RemoveAll(cards.Contains);
            seat.NumCard = Hand(seat).Count;
            // Another player beating a called sâm ends the round.
            bool samBeaten = r.SamCaller != null && seat != r.SamCaller && r.OnTable.Count > 0;
            r.Last = seat;
            r.OnTable = cards;
            bool end = seat.NumCard == 0 || samBeaten;
            r.Turn = end ? seat : Next(r, seat);
            CommonVectorValue m = new CommonVectorValue();
            m.lstIntValue.AddRange(cards.Select(x => (long)x));
            m.lstStringValue.AddRange(new[] { seat.User.UserName, end ? string.Empty : r.Turn.User.UserName, string.Empty, "0", seat.NumCard.ToString() });
            t.Send(57, m);
            if (end)
                End(t, r, seat);
        }

        static void Pass(Table t, Round r)
        {
            Seat seat = r.Turn;
            r.Passed.Add(seat);
            r.Turn = Next(r, seat);
            // All others passed: the last player leads a new trick.
            bool trickEnd = r.Turn == r.Last;
            if (trickEnd)
            {
                r.Passed.Clear();
                r.OnTable = new List<int>();
            }
            CommonVectorValue m = new CommonVectorValue();
            m.lstStringValue.AddRange(new[] { seat.User.UserName, r.Turn.User.UserName });
            m.lstIntValue.Add(trickEnd ? 1 : 0);
            t.Send(72, m);
        }

        // A stand-in player on turn leads its lowest card, else skips.
        static void BotMoves(Table t)
        {
            Round r;
            while ((r = RoundOf(t)) != null && r.Turn.Bot)
            {
                if (r.OnTable.Count == 0)
                    Play(t, r, new List<int> { Hand(r.Turn)[0] });
                else
                    Pass(t, r);
            }
        }

        // Each loser pays the winner a stake per card left (all cards stake SAM_STAKES at a called
        // sâm); a beaten sâm caller pays the one who beat him for every other player.
        static void End(Table t, Round r, Seat winner)
        {
            Dictionary<Seat, long> change = r.Order.ToDictionary(x => x, x => 0L);
            if (r.SamCaller != null && winner != r.SamCaller)
                Pay(t, change, r.SamCaller, winner, t.Blind * SAM_STAKES * (r.Order.Count - 1));
            else
                foreach (Seat loser in r.Order.Where(x => x != winner))
                    Pay(t, change, loser, winner, t.Blind * (r.SamCaller != null ? SAM_STAKES : Hand(loser).Count));
            GambResultResponse res = new GambResultResponse();
            res.hostPlayer = t.Host;
            foreach (Seat seat in r.Order)
            {
                GambPlayerResult p = new GambPlayerResult();
                p.username = seat.User.UserName;
                p.money = change[seat];
                p.balance = seat.User.Balance;
                p.lstCardId.AddRange(Hand(seat));
                res.lstResult.Add(p);
                t.AddHistory(seat, change[seat], seat == winner ? "Thắng" : "Thua");
                seat.Playing = false;
                seat.NumCard = 0;
            }
            r.Winner = winner.User.UserName;
            r.Over = true;
            t.Playing = false;
            t.Send(62, res);
        }

        static void Pay(Table t, Dictionary<Seat, long> change, Seat from, Seat to, long amount)
        {
            amount = System.Math.Min(amount, from.User.Balance);
            from.User.Balance -= amount;
            to.User.Balance += amount;
            change[from] -= amount;
            change[to] += amount;
        }

        // A player who leaves the table or is sent away during the round loses it; the one with the
        // fewest cards wins. (The table tells the others he left: Tables.cs.)
        [Service(52)]
        [Service(Server.Disconnected)]
        static void Leave(Session s)
        {
            if (s.User != null)
                Quit(s.Server, s.User.UserName);
        }

        [Service(60)]
        static void Kick(Session s, CommonString req)
        {
            Table t = Tables.Of(s);
            if (t != null && t.Host == s.User.UserName && req.value != s.User.UserName)
                Quit(s.Server, req.value);
        }

        static void Quit(Server server, string userName)
        {
            foreach (Table t in Tables.All(server).Where(x => sCodes.Contains(x.GameCode)).ToList())
            {
                Round r = RoundOf(t);
                Seat seat = r == null ? null : r.Order.FirstOrDefault(x => x.User.UserName == userName);
                if (seat == null)
                    continue;
                End(t, r, r.Order.Where(x => x != seat).OrderBy(x => Hand(x).Count).First());
                // The balance after the penalty (event 32), where he is still connected.
                Session s = server.SessionOf(seat.User);
                if (s != null)
                    s.Send(25, new CommonInt { value = seat.User.Balance });
            }
        }

        // Event 33: the player on turn as a dealer index, the hand, -1, the cards on the table.
        [Service(222)]
        static void Resume(Session s)
        {
            Table t = TableOf(s);
            Round r = t == null ? null : RoundOf(t);
            Seat seat = t == null ? null : t.SeatOf(s.User.UserName);
            if (r == null || !r.Order.Contains(seat))
                return;
            CommonVectorValue m = new CommonVectorValue();
            m.lstIntValue.Add(System.Array.IndexOf(sTurnOrder, r.Turn.Position));
            m.lstIntValue.AddRange(Hand(seat).Select(x => (long)x));
            m.lstIntValue.Add(-1);
            m.lstIntValue.AddRange(r.OnTable.Select(x => (long)x));
            s.Send(222, m);
        }
    }
}
