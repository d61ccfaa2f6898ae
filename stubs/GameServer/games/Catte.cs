// Part of the game server stand-in: cát tê (code catte). The host starts (54) when the others are
// ready; each player gets six cards from a shuffled deck (rank * 4 + suit, ace high), and the last
// game's winner (else the host) leads. Four tricks: in turn each plays a card (57) of the suit led
// and higher than the best so far, or folds one face down (243); the best card takes the trick
// (61, event 24) and its player leads the next. After the fourth, a player who took none is out
// (chết tùng, 245) and the others lay down their last two cards (chưng, 244), one face up in turn;
// the face-up cards make the fifth trick, and the face-down ones the sixth, led by the fifth's
// winner, which wins the game. The result (62) moves the stake from each loser's balance to the
// winner's (twice from one who is out). A stand-in player plays its lowest card that beats the
// best, else folds its lowest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProtoBuf.Meta;
using rallator.proto;

namespace GameServer
{
    public static class Catte
    {
        // A player's part in the game (Seat.Game).
        class Hand
        {
            public List<int> Cards = new List<int>();
            public int Tricks, Shown = -1, Hidden = -1;
            public bool Acted, Dead;
        }

        // The game at a table (Table.Game).
        class Game
        {
            public List<Seat> Dealt = new List<Seat>();
            public int Trick, Turn, Leader, BestPos = -1, BestCard = -1;
            // Who won, and leads the next game.
            public string Winner;
        }

        static Hand HandOf(Seat seat)
        {
            return (Hand)seat.Game;
        }

        static int Value(int card)
        {
            return card / 4 == 0 ? 14 : card / 4 + 1;
        }

        static CommonVectorValue Ints(IEnumerable<long> values)
        {
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(values);
            return r;
        }

        static Table CatteTable(Session s)
        {
            Table t = Tables.Of(s);
            return t != null && t.GameCode == "catte" ? t : null;
        }

        // The host starts: each gets his six cards and who leads (event 13).
        [Service(54)]
        static void Start(Session s)
        {
            Table t = CatteTable(s);
            if (t == null || t.Playing || t.Host != s.User.UserName)
                return;
            List<Seat> players = t.Seats.OrderBy(x => x.Position).ToList();
            if (players.Count < 2)
            {
                s.Refuse("Bàn cần ít nhất 2 người chơi");
                return;
            }
            if (players.Any(x => !x.Ready && x.User.UserName != t.Host))
            {
                s.Refuse("Còn người chơi chưa sẵn sàng");
                return;
            }
            Game last = t.Game as Game;
            Seat first = last == null ? null : players.FirstOrDefault(x => x.User.UserName == last.Winner);
            Game g = new Game();
            t.Game = g;
            t.Playing = true;
            t.Round++;
            List<int> deck = Enumerable.Range(0, 52).OrderBy(x => t.Server.Random.Next()).ToList();
            for (int i = 0; i < players.Count; i++)
            {
                players[i].Game = new Hand { Cards = deck.GetRange(i * 6, 6) };
                players[i].Playing = true;
            }
            g.Dealt = players;
            g.Trick = 1;
            g.Turn = g.Leader = (first ?? t.SeatOf(t.Host)).Position;
            foreach (Session x in t.Sessions.ToList())
            {
                List<long> v = new List<long> { g.Turn };
                Seat own = players.FirstOrDefault(p => p.User == x.User);
                if (own != null)
                    v.AddRange(HandOf(own).Cards.Select(c => (long)c));
                x.Send(54, Ints(v));
            }
            Bots(t, g);
        }

        // Plays a card (CommonInt; service 57 is tiến lên's and phỏm's too, so the body is read
        // here).
        [Service(57)]
        static void Play(Session s, byte[] body)
        {
            Table t = CatteTable(s);
            if (t == null || !t.Playing)
                return;
            CommonInt req = (CommonInt)RuntimeTypeModel.Default.Deserialize(new MemoryStream(body), null, typeof(CommonInt));
            Turn(s, t, (int)req.value, false);
        }

        // Folds a card face down (ints: the card).
        [Service(243)]
        static void Fold(Session s, CommonVectorValue req)
        {
            Table t = CatteTable(s);
            if (t != null && t.Playing)
                Turn(s, t, (int)req.lstIntValue[0], true);
        }

        static void Turn(Session s, Table t, int card, bool fold)
        {
            Game g = Sync(t);
            Seat seat = t.SeatOf(s.User.UserName);
            if (!t.Playing || seat == null || seat.Position != g.Turn)
                return;
            string error = Move(t, g, seat, card, fold);
            if (error != null)
                s.Refuse(error);
            Bots(t, g);
        }

        // The players still in the game, from the seat after pos round the table.
        static List<Seat> Alive(Game g)
        {
            return g.Dealt.Where(x => !HandOf(x).Dead).ToList();
        }

        static Seat NextToAct(Game g, int pos)
        {
            List<Seat> open = Alive(g).Where(x => !HandOf(x).Acted).ToList();
            return open.FirstOrDefault(x => x.Position > pos) ?? open.FirstOrDefault();
        }

        /// <summary>
        /// The players who have left their seat are out; when one is left he wins.
        /// </summary>
        static Game Sync(Table t)
        {
            Game g = (Game)t.Game;
            foreach (Seat seat in g.Dealt.Where(x => !t.Seats.Contains(x) && !HandOf(x).Dead))
            {
                HandOf(seat).Dead = true;
                if (g.Turn == seat.Position && t.Playing)
                {
                    Seat next = NextToAct(g, seat.Position);
                    g.Turn = next != null ? next.Position : g.BestPos;
                }
            }
            if (t.Playing && Alive(g).Count(x => t.Seats.Contains(x)) < 2)
                Finish(t, g);
            return g;
        }

        /// <summary>
        /// One card of the player on turn; an error when the move is not allowed.
        /// </summary>
        static string Move(Table t, Game g, Seat seat, int card, bool fold)
        {
            Hand h = HandOf(seat);
            if (!h.Cards.Contains(card))
                return "Bạn không có quân bài này";
            bool lead = g.BestPos < 0;
            if (g.Trick > 4)
            {
                if (fold)
                    return "Hãy chưng một quân bài";
                h.Cards.Remove(card);
                h.Shown = card;
                h.Hidden = h.Cards[0];
                h.Acted = true;
                Seat nextChung = NextToAct(g, seat.Position);
                int on = nextChung != null ? nextChung.Position : seat.Position;
                t.Send(244, Ints(new long[] { on, seat.Position, card, on }));
                if (nextChung == null)
                    Finish(t, g);
                else
                    g.Turn = nextChung.Position;
                return null;
            }
            if (fold && lead)
                return "Bạn phải đánh một quân bài";
            if (!fold && !lead && (card % 4 != g.BestCard % 4 || Value(card) < Value(g.BestCard)))
                return "Quân bài phải cùng chất và lớn hơn quân bài trên bàn";
            h.Cards.Remove(card);
            h.Acted = true;
            if (!fold)
            {
                g.BestPos = seat.Position;
                g.BestCard = card;
            }
            Seat next = NextToAct(g, seat.Position);
            int turn = next != null ? next.Position : g.BestPos;
            if (fold)
                t.Send(243, Ints(new long[] { turn, seat.Position, card }));
            else
                t.Send(57, Ints(new long[] { turn, seat.Position, card, seat.Position, -1 }));
            if (next != null)
            {
                g.Turn = next.Position;
                return null;
            }
            // The trick is over (event 24: winner, his card, which trick; the fourth opens the
            // chưng).
            HandOf(t.SeatAt(g.BestPos) ?? seat).Tricks++;
            t.Send(61, Ints(new long[] { g.BestPos, g.BestCard, g.Trick }));
            g.Trick++;
            g.Turn = g.Leader = g.BestPos;
            g.BestPos = g.BestCard = -1;
            foreach (Seat x in g.Dealt)
                HandOf(x).Acted = false;
            if (g.Trick == 5)
            {
                List<Seat> dead = Alive(g).Where(x => HandOf(x).Tricks == 0).ToList();
                dead.ForEach(x => HandOf(x).Dead = true);
                if (dead.Count > 0)
                    t.Send(245, Ints(dead.Select(x => (long)x.Position)));
                if (Alive(g).Count < 2)
                    Finish(t, g);
            }
            return null;
        }

        // The highest card of the suit of the first one.
        static Seat Best(List<Seat> seats, Func<Hand, int> card, int led)
        {
            return seats.Where(x => card(HandOf(x)) % 4 == led % 4).OrderByDescending(x => Value(card(HandOf(x)))).First();
        }

        /// <summary>
        /// The winner and the koin moved (event 14: per player the change, the balance, the two
        /// chưng cards, the tùng mark as tens digit + 1).
        /// </summary>
        static void Finish(Table t, Game g)
        {
            List<Seat> alive = Alive(g);
            Seat winner = alive.FirstOrDefault();
            if (alive.Count > 1)
            {
                Seat leader = alive.FirstOrDefault(x => x.Position == g.Leader) ?? alive[0];
                Seat fifth = Best(alive, h => h.Shown, HandOf(leader).Shown);
                winner = Best(alive, h => h.Hidden, HandOf(fifth).Hidden);
            }
            Dictionary<Seat, long> change = g.Dealt.ToDictionary(x => x, x => 0L);
            foreach (Seat seat in g.Dealt.Where(x => x != winner))
            {
                long pay = Math.Min(seat.User.Balance, t.Blind * (HandOf(seat).Dead ? 2 : 1));
                seat.User.Balance -= pay;
                change[seat] = -pay;
                if (winner != null)
                    change[winner] += pay;
            }
            if (winner != null)
            {
                winner.User.Balance += change[winner];
                g.Winner = winner.User.UserName;
            }
            GambResultResponse r = new GambResultResponse();
            foreach (Seat seat in g.Dealt.Where(x => t.Seats.Contains(x)))
            {
                Hand h = HandOf(seat);
                GambPlayerResult p = new GambPlayerResult();
                p.username = seat.User.UserName;
                p.point = seat == winner ? 1 : 0;
                p.money = change[seat];
                p.balance = seat.User.Balance;
                if (h.Shown >= 0)
                    p.lstCardId.AddRange(new[] { h.Shown, h.Hidden });
                else
                    p.lstCardId.Add(-1);
                p.bigWinner = -1;
                p.tlThoi = (h.Dead && h.Tricks == 0 ? 2 : 1) * 10 + 1;
                p.position = seat.Position;
                r.lstResult.Add(p);
                seat.Playing = false;
                seat.Ready = seat.Bot;
                t.AddHistory(seat, change[seat], "catte ván " + t.Round);
            }
            t.Playing = false;
            t.Send(62, r);
        }

        // The stand-in players on turn: the lowest card that beats the best, else fold the lowest
        // (the lowest leads and is laid face up at the chưng).
        static void Bots(Table t, Game g)
        {
            Seat seat;
            while (t.Playing && t.Game == g && (seat = g.Dealt.FirstOrDefault(x => x.Position == g.Turn)) != null && seat.Bot)
            {
                List<int> cards = HandOf(seat).Cards.OrderBy(Value).ToList();
                int beat = g.BestPos < 0 || g.Trick > 4 ? cards[0]
                    : cards.FirstOrDefault(c => c % 4 == g.BestCard % 4 && Value(c) > Value(g.BestCard), -1);
                Move(t, g, seat, beat >= 0 ? beat : cards[0], beat < 0);
            }
        }
    }
}
