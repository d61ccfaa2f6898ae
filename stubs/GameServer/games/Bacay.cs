// Part of the game server stand-in: ba cây (bacay) and ba cây chương (bacaychuong). The host is the
// banker (chương): every other player stakes (70) against him, and the banker passes to the next
// seat after each round. Each seat gets three cards from a shuffled deck, face down; a user turns
// them (200), a stand-in player turns its all at once and stakes the table's blind. A seat's score
// is the last digit of its cards' sum (A 1, 10 J Q K 10; 0 counts 10); a player who beats the
// banker's score wins his stake from him, else the banker takes it. bacay: the host starts (54),
// or, when a stand-in is host, the round starts once the users are ready (53); the round ends when
// all cards are up; the banker's change is told as a leave of nobody (52, event 8). bacaychuong:
// rounds run by themselves once a user is at the table, with four players at least: betting (88,
// event 264: seat and stake pairs) BetTime seconds, with side bets (cược biên) between two players
// who are not the banker (86 asked, 89 agreed, both told; a stand-in asks each user for one and
// agrees to any), then the cards (54) and FlipTime seconds to turn them; the result (14) names the
// next banker.
using System.Collections.Generic;
using System.Linq;
using rallator.proto;

namespace GameServer
{
    public static class Bacay
    {
        // Seconds of the betting and the turning of ba cây chương, and from its result to the next
        // round.
        public static double BetTime = 15, FlipTime = 10, NextRound = 5;

        class Hand
        {
            public List<int> Cards;
        }

        class SideBet
        {
            public Seat From, To;
            public long Koin;
            public bool Agreed;
        }

        class Round
        {
            public List<SideBet> SideBets = new List<SideBet>();
        }

        static bool Ours(Table t)
        {
            return t != null && (t.GameCode == "bacay" || t.GameCode == "bacaychuong");
        }

        static int Score(List<int> cards)
        {
            int sum = cards.Sum(c => System.Math.Min(c / 4 + 1, 10)) % 10;
            return sum == 0 ? 10 : sum;
        }

        // The stake of a player who is not the banker (bacay: between rounds; bacaychuong: while
        // betting): bacay event 12 user, stake; bacaychuong event 12 seat, stake.
        [Service(70)]
        static void Stake(Session s, CommonInt req)
        {
            Table t = Tables.Of(s);
            Seat seat = Ours(t) ? t.SeatOf(s.User.UserName) : null;
            if (seat == null || t.Host == s.User.UserName || (t.GameCode == "bacay" ? t.Playing : t.State != 1))
                return;
            if (req.value < t.Blind || req.value > s.User.Balance)
            {
                s.Refuse("Mức cược không hợp lệ");
                return;
            }
            seat.PotMoney = req.value;
            if (t.GameCode == "bacay")
                t.Send(70, Maubinh.Vector(new[] { req.value }, s.User.UserName));
            else
                t.Send(70, Maubinh.Vector(new[] { seat.Position, req.value }));
        }

        [Service(54)]
        static void StartGame(Session s)
        {
            Table t = Tables.Of(s);
            if (Ours(t) && t.GameCode == "bacay" && t.Host == s.User.UserName && !t.Playing && t.Seats.Count > 1)
                Deal(t, new Round());
        }

        // bacay: a stand-in host starts once every user is ready (after the table's ready toggle).
        [Service(53)]
        static void Ready(Session s)
        {
            Table t = Tables.Of(s);
            if (!Ours(t) || t.GameCode != "bacay" || t.Playing)
                return;
            Maubinh.Later(t, t.Game, 0.2, () =>
            {
                Seat host = t.SeatOf(t.Host);
                if (!t.Playing && host != null && host.Bot && t.Seats.Count > 1 && t.Seats.All(x => x.Bot || x.Ready))
                    Deal(t, new Round());
            });
        }

        // bacaychuong: the rounds start a second after a user comes to the table.
        [Service(350)]
        [Service(351)]
        [Service(51)]
        static void Joined(Session s)
        {
            Maubinh.After(s.Server, 1, () =>
            {
                Table t = Tables.Of(s);
                if (Ours(t) && t.GameCode == "bacaychuong" && t.Game == null)
                    Betting(t);
            });
        }

        static void Betting(Table t)
        {
            if (t.Seats.All(x => x.Bot))
            {
                t.Game = null;
                t.State = 0;
                t.Playing = false;
                return;
            }
            for (int i = t.Seats.Count; i < 4; i++)
                t.AddBot();
            Round round = new Round();
            t.Game = round;
            t.State = 1;
            t.Playing = true;
            List<Seat> players = t.Seats.Where(x => x.User.UserName != t.Host).ToList();
            t.Send(88, Maubinh.Vector(players.SelectMany(x => new[] { x.Position, x.PotMoney })));
            Seat bot = players.FirstOrDefault(x => x.Bot);
            foreach (Seat user in players.Where(x => !x.Bot && bot != null))
            {
                round.SideBets.Add(new SideBet { From = bot, To = user, Koin = t.Blind });
                t.Server.SessionOf(user.User).Send(86, Maubinh.Vector(new[] { bot.Position, t.Blind }));
            }
            Maubinh.Later(t, round, BetTime, () => Deal(t, round));
        }

        // bacaychuong: a side bet asked of another player (ints: his seat, koin).
        [Service(86)]
        static void AskSideBet(Session s, CommonVectorValue req)
        {
            Table t = Tables.Of(s);
            Seat from = Ours(t) && t.State == 1 ? t.SeatOf(s.User.UserName) : null;
            Seat to = from == null ? null : t.SeatAt((int)req.lstIntValue[0]);
            Round round = t == null ? null : t.Game as Round;
            if (to == null || to == from || round == null || from.User.UserName == t.Host || to.User.UserName == t.Host
                || req.lstIntValue[1] <= 0 || round.SideBets.Any(x => x.From == from && x.To == to || x.From == to && x.To == from))
                return;
            SideBet bet = new SideBet { From = from, To = to, Koin = req.lstIntValue[1] };
            round.SideBets.Add(bet);
            if (to.Bot)
                Agree(t, bet);
            else
                t.Server.SessionOf(to.User).Send(86, Maubinh.Vector(new[] { from.Position, bet.Koin }));
        }

        // bacaychuong: the side bet asked by the player of that seat is agreed (ints: his seat).
        [Service(89)]
        static void AgreeSideBet(Session s, CommonVectorValue req)
        {
            Table t = Tables.Of(s);
            Round round = Ours(t) && t.State == 1 ? t.Game as Round : null;
            SideBet bet = round == null ? null : round.SideBets.FirstOrDefault(x => !x.Agreed
                && x.From.Position == req.lstIntValue[0] && x.To.User == s.User);
            if (bet != null)
                Agree(t, bet);
        }

        // Each of the two is told the other's seat and the koin (event 266).
        static void Agree(Table t, SideBet bet)
        {
            bet.Agreed = true;
            foreach (Seat[] pair in new[] { new[] { bet.From, bet.To }, new[] { bet.To, bet.From } })
            {
                Session x = t.Server.SessionOf(pair[0].User);
                if (x != null && x.TableId == t.Id)
                    x.Send(89, Maubinh.Vector(new[] { pair[1].Position, bet.Koin }));
            }
        }

        static void Deal(Table t, Round round)
        {
            t.Game = round;
            t.Playing = true;
            t.State = 2;
            t.Round++;
            List<List<int>> hands = Maubinh.Deal(t.Server, t.Seats.Count, 3);
            for (int i = 0; i < t.Seats.Count; i++)
            {
                Seat seat = t.Seats[i];
                seat.Playing = true;
                seat.Ready = seat.Bot;
                seat.Cards.Clear();
                seat.Game = new Hand { Cards = hands[i] };
                Session x = t.Server.SessionOf(seat.User);
                if (x != null && x.TableId == t.Id)
                    x.Send(54, Maubinh.Vector(hands[i].Select(c => (long)c)));
            }
            foreach (Seat bot in t.Seats.Where(x => x.Bot).ToList())
                Flip(t, bot, ((Hand)bot.Game).Cards);
            if (t.GameCode == "bacaychuong")
                Maubinh.Later(t, round, FlipTime, () => Finish(t, round));
        }

        // The cards turned up (ints), told to the table (event 15: user; cards).
        [Service(200)]
        static void FlipCards(Session s, CommonVectorValue req)
        {
            Table t = Tables.Of(s);
            Seat seat = Ours(t) ? t.SeatOf(s.User.UserName) : null;
            if (seat != null && seat.Game is Hand)
                Flip(t, seat, req.lstIntValue.Select(c => (int)c).ToList());
        }

        static void Flip(Table t, Seat seat, List<int> cards)
        {
            cards = cards.Where(c => ((Hand)seat.Game).Cards.Contains(c) && !seat.Cards.Contains(c)).ToList();
            if (cards.Count == 0)
                return;
            seat.Cards.AddRange(cards);
            t.Send(200, Maubinh.Vector(cards.Select(c => (long)c), seat.User.UserName));
            if (t.Seats.All(x => !(x.Game is Hand) || x.Cards.Count == 3))
                Finish(t, (Round)t.Game);
        }

        static void Finish(Table t, Round round)
        {
            List<Seat> seats = t.Seats.Where(x => x.Game is Hand).ToList();
            Seat banker = t.SeatOf(t.Host);
            Dictionary<Seat, long> money = seats.ToDictionary(x => x, x => 0L);
            Dictionary<Seat, List<int>> cards = seats.ToDictionary(x => x, x => ((Hand)x.Game).Cards);
            Dictionary<Seat, int> score = seats.ToDictionary(x => x, x => Score(cards[x]));
            if (banker != null && money.ContainsKey(banker))
                foreach (Seat x in seats.Where(x => x != banker))
                {
                    long win = score[x] > score[banker] ? x.PotMoney : -x.PotMoney;
                    money[x] += win;
                    money[banker] -= win;
                }
            foreach (SideBet bet in round.SideBets.Where(x => x.Agreed && money.ContainsKey(x.From) && money.ContainsKey(x.To)))
            {
                int sign = System.Math.Sign(score[bet.From] - score[bet.To]);
                money[bet.From] += sign * bet.Koin;
                money[bet.To] -= sign * bet.Koin;
            }
            List<Seat> order = t.Seats.OrderBy(x => x.Position).ToList();
            Seat next = order.FirstOrDefault(x => banker != null && x.Position > banker.Position) ?? order.FirstOrDefault();
            GambResultResponse r = new GambResultResponse();
            foreach (Seat x in seats)
                r.lstResult.Add(Maubinh.Settle(t, x, money[x], score[x], cards[x]));
            foreach (Seat x in t.Seats)
            {
                x.Playing = false;
                x.Game = null;
                x.Cards.Clear();
            }
            t.Playing = false;
            t.State = 0;
            t.Game = null;
            if (next != null)
                t.Host = next.User.UserName;
            if (t.GameCode == "bacay")
            {
                t.Send(62, r);
                t.Send(52, Maubinh.Vector(new long[] { 0, 1 }, string.Empty, t.Host, string.Empty));
                return;
            }
            r.hostPlayer = t.Host;
            t.Send(62, r);
            object wait = new object();
            t.Game = wait;
            Maubinh.Later(t, wait, NextRound, () => Betting(t));
        }
    }
}
