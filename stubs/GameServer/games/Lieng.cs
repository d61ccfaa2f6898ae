// Part of the game server stand-in: liêng (lieng) and liêng 9 người (lieng9p). Each seat puts in the
// table's blind and gets three cards from a shuffled deck (54: turn; pot, own score, cards). In seat
// order from the host, the player on turn puts in at least what he lacks to the highest stake (76:
// that much calls, more raises, and then the others act again) or folds (78); a stand-in player
// calls. When all who are left have put in the same and acted, or one is left, the best hand takes
// the pot (14): sáp (three alike) 3000, liêng (a run, A-2-3 or Q-K-A too) 2000, ảnh (J Q K only)
// 1000, else the last digit of the sum (A 1, 10 J Q K 10); a folded hand -1. lieng: the host starts
// (54). lieng9p: rounds start by themselves, a second after a user comes to the table and
// NextRound seconds after a result, or when a player is ready for a new round (53).
using System.Collections.Generic;
using System.Linq;
using rallator.proto;

namespace GameServer
{
    public static class Lieng
    {
        // Seconds a stand-in player takes to act, and from a result to the next round (lieng9p).
        public static double BotTime = 1, NextRound = 10;
        // The largest raise, in blinds (the join reply's maxTo).
        public const int MAX_TO = 10;

        class Hand
        {
            public List<int> Cards;
            public long In;
            public bool Folded, Acted;
        }

        class Round
        {
            public Seat Turn;
        }

        static bool Ours(Table t)
        {
            return t != null && (t.GameCode == "lieng" || t.GameCode == "lieng9p");
        }

        static int Score(List<int> cards)
        {
            List<int> ranks = cards.Select(c => c / 4).OrderBy(r => r).ToList();
            if (ranks.Distinct().Count() == 1)
                return 3000;
            if (ranks[1] == ranks[0] + 1 && ranks[2] == ranks[1] + 1 || ranks.SequenceEqual(new[] { 0, 11, 12 }))
                return 2000;
            if (ranks.All(r => r >= 10))
                return 1000;
            return cards.Sum(c => System.Math.Min(c / 4 + 1, 10)) % 10;
        }

        static Hand HandOf(Seat seat)
        {
            return seat == null ? null : seat.Game as Hand;
        }

        [Service(54)]
        static void StartGame(Session s)
        {
            Table t = Tables.Of(s);
            if (Ours(t) && t.GameCode == "lieng" && t.Host == s.User.UserName && !t.Playing && t.Seats.Count > 1)
                Deal(t);
        }

        [Service(350)]
        [Service(351)]
        [Service(51)]
        static void Joined(Session s)
        {
            Maubinh.After(s.Server, 1, () =>
            {
                Table t = Tables.Of(s);
                if (Ours(t) && t.GameCode == "lieng9p" && !t.Playing)
                    Deal(t);
            });
        }

        // lieng9p: a player ready for a new round starts it now.
        [Service(53)]
        static void Ready(Session s)
        {
            Table t = Tables.Of(s);
            if (Ours(t) && t.GameCode == "lieng9p" && !t.Playing && t.Game != null)
                Deal(t);
        }

        static void Deal(Table t)
        {
            t.Game = null;
            if (t.Seats.Count < 2 || t.Seats.All(x => x.Bot))
                return;
            Round round = new Round();
            t.Game = round;
            t.Playing = true;
            t.Round++;
            List<Seat> order = Order(t);
            List<List<int>> hands = Maubinh.Deal(t.Server, order.Count, 3);
            for (int i = 0; i < order.Count; i++)
            {
                order[i].Playing = true;
                order[i].Ready = order[i].Bot;
                order[i].PotMoney = t.Blind;
                order[i].Game = new Hand { Cards = hands[i], In = t.Blind };
            }
            round.Turn = order[0];
            foreach (Seat seat in order)
            {
                Session x = t.Server.SessionOf(seat.User);
                if (x != null && x.TableId == t.Id)
                    x.Send(54, Maubinh.Vector(new long[] { t.Blind * order.Count, Score(HandOf(seat).Cards) }.Concat(HandOf(seat).Cards.Select(c => (long)c)),
                        round.Turn.User.UserName));
            }
            BotTurn(t, round);
        }

        // The seats in turn order, from the host's.
        static List<Seat> Order(Table t)
        {
            List<Seat> seats = t.Seats.OrderBy(x => x.Position).ToList();
            int host = seats.FindIndex(x => x.User.UserName == t.Host);
            return seats.Skip(System.Math.Max(host, 0)).Concat(seats.Take(System.Math.Max(host, 0))).ToList();
        }

        static long Highest(Table t)
        {
            return t.Seats.Where(x => HandOf(x) != null).Max(x => HandOf(x).In);
        }

        // The next player who still has to act after the seat, or null.
        static Seat Next(Table t, Seat seat)
        {
            List<Seat> order = Order(t).Where(x => HandOf(x) != null && !HandOf(x).Folded).ToList();
            if (order.Count < 2)
                return null;
            int at = order.IndexOf(seat);
            for (int i = 1; i <= order.Count; i++)
            {
                Seat x = order[(at + i) % order.Count];
                if (!HandOf(x).Acted || HandOf(x).In < Highest(t))
                    return x;
            }
            return null;
        }

        static void BotTurn(Table t, Round round)
        {
            Seat bot = round.Turn;
            if (bot != null && bot.Bot)
                Maubinh.Later(t, round, BotTime, () => To(t, round, bot, Highest(t) - HandOf(bot).In));
        }

        // Puts in koin (ints: koin): event 25 user, next; what the next lacks, koin.
        [Service(76)]
        static void ToKoin(Session s, CommonInt req)
        {
            Table t = Tables.Of(s);
            Round round = Ours(t) ? t.Game as Round : null;
            if (round != null && round.Turn != null && round.Turn.User == s.User)
                To(t, round, round.Turn, req.value);
        }

        static void To(Table t, Round round, Seat seat, long koin)
        {
            Hand hand = HandOf(seat);
            if (koin < Highest(t) - hand.In || hand.In + koin > seat.User.Balance)
                koin = System.Math.Min(Highest(t) - hand.In, seat.User.Balance - hand.In);
            if (hand.In + koin > Highest(t))
                foreach (Seat x in t.Seats.Where(x => HandOf(x) != null))
                    HandOf(x).Acted = false;
            hand.In += koin;
            hand.Acted = true;
            seat.PotMoney = hand.In;
            Moved(t, round, seat, 76, koin);
        }

        // Folds: event 26 user, next; what the next lacks.
        [Service(78)]
        static void Fold(Session s)
        {
            Table t = Tables.Of(s);
            Round round = Ours(t) ? t.Game as Round : null;
            if (round == null || round.Turn == null || round.Turn.User != s.User)
                return;
            HandOf(round.Turn).Folded = true;
            Moved(t, round, round.Turn, 78, -1);
        }

        static void Moved(Table t, Round round, Seat seat, int service, long koin)
        {
            round.Turn = Next(t, seat);
            string next = round.Turn == null ? string.Empty : round.Turn.User.UserName;
            long lacks = round.Turn == null ? 0 : Highest(t) - HandOf(round.Turn).In;
            t.Send(service, Maubinh.Vector(koin < 0 ? new[] { lacks } : new[] { lacks, koin }, seat.User.UserName, next));
            if (round.Turn == null)
                Finish(t);
            else
                BotTurn(t, round);
        }

        static void Finish(Table t)
        {
            List<Seat> seats = Order(t).Where(x => HandOf(x) != null).ToList();
            Seat winner = seats.Where(x => !HandOf(x).Folded).OrderByDescending(x => Score(HandOf(x).Cards)).First();
            long pot = seats.Sum(x => HandOf(x).In);
            GambResultResponse r = new GambResultResponse();
            foreach (Seat x in seats)
            {
                Hand hand = HandOf(x);
                r.lstResult.Add(Maubinh.Settle(t, x, x == winner ? pot - hand.In : -hand.In, hand.Folded ? -1 : Score(hand.Cards), hand.Cards));
                x.PotMoney = 0;
            }
            t.Playing = false;
            t.Game = null;
            t.Send(62, r);
            if (t.GameCode == "lieng9p")
            {
                object wait = new object();
                t.Game = wait;
                Maubinh.Later(t, wait, NextRound, () => Deal(t));
            }
        }
    }
}
