// Part of the game server stand-in: poker (code poker) and xì tố (code xito). A player watches
// until he buys in at a seat (500) with koin from his balance, in the range the buy-in panel
// allows (20 to 400 blinds, at most the balance), and gets his stack back when he stands up (501)
// or leaves. A hand starts when a user and another player sit with koin, again at the start ping
// (517) that a poker table sends after a hand, and a few seconds after a xì tố result. Cards come
// from a shuffled deck (rank * 4 + suit). Poker: small and big blind, two hole cards (504), the
// betting rounds in turn (506 check, 507 call, 508 bet, 509 raise, 510 fold, each answered with
// the turn, 511), the flop, turn and river (512), the pots and the showdown (513) ranked with
// PokerData. Xì tố: an ante, two cards of which each shows one (518), a betting round after it
// and after each of three more cards (55; moves answered 506, 507, 508, 510 and the turn 511),
// the result (62); 519 gives a returning player the cards in sight. A stand-in player checks or
// calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using rallator.proto;

namespace GameServer
{
    public static class Poker
    {
        // Seconds from a xì tố result to the next hand.
        public static int NextHandSeconds = 8;

        // The move codes of the turn reply.
        const int BIG_BLIND = 2, CHECK = 3, CALL = 4, BET = 5, RAISE = 6, FOLD = 7;

        // A player's part in the hand (Seat.Game).
        class Hand
        {
            public List<int> Cards = new List<int>();
            public bool In, AllIn, Acted;
            // Koin put in this betting round, and in the whole hand.
            public long Bet, Total;
            // Xì tố: the card the player shows (-1: not chosen yet).
            public int Shown = -1;
        }

        // The hand at a table (Table.Game).
        class Game
        {
            // The players bought in, and those dealt into the hand (a player who left stays here).
            public readonly List<Seat> Players = new List<Seat>();
            public List<Seat> Dealt = new List<Seat>();
            public List<int> Deck = new List<int>();
            public List<int> Board = new List<int>();
            public int BoardShown, Dealer = -1, Turn = -1, Street;
            public long MaxBet, MinRaise;
            // Xì tố: waiting for the players to choose the card they show.
            public bool Choosing;
            public Timer NextHand;
        }

        static bool IsPoker(Table t)
        {
            return t != null && (t.GameCode == "poker" || t.GameCode == "xito");
        }

        static bool IsXito(Table t)
        {
            return t.GameCode == "xito";
        }

        static Hand HandOf(Seat seat)
        {
            if (!(seat.Game is Hand))
                seat.Game = new Hand();
            return (Hand)seat.Game;
        }

        static CommonVectorValue Ints(IEnumerable<long> values)
        {
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(values);
            return r;
        }

        /// <summary>
        /// The table's game, after the players who have left their seat get their stack back
        /// (their koin in the pot stays there).
        /// </summary>
        static Game Sync(Table t)
        {
            if (!(t.Game is Game))
                t.Game = new Game();
            Game g = (Game)t.Game;
            foreach (Seat seat in t.Seats.Where(x => !g.Players.Contains(x)))
            {
                g.Players.Add(seat);
                seat.User.Balance -= seat.Money;
                SendBalance(t, seat);
            }
            bool left = false, onTurn = false;
            foreach (Seat seat in g.Players.Where(x => !t.Seats.Contains(x)).ToList())
            {
                g.Players.Remove(seat);
                seat.User.Balance += seat.Money;
                seat.Money = 0;
                SendBalance(t, seat);
                Hand h = HandOf(seat);
                left |= h.In;
                onTurn |= h.In && g.Turn == seat.Position;
                h.In = false;
            }
            if (left && t.Playing)
            {
                if (InHand(g).Count < 2)
                    EndHand(t, g, null, FOLD, 0);
                else if (g.Choosing)
                    Reveal(t, g);
                else if (onTurn)
                    Proceed(t, g, null, FOLD, 0);
                Bots(t, g);
            }
            return g;
        }

        // The user's balance after koin went to or came from his stack (event 32).
        static void SendBalance(Table t, Seat seat)
        {
            Session s = t.Server.SessionOf(seat.User);
            if (s != null)
            {
                CommonInt r = new CommonInt();
                r.value = seat.User.Balance;
                s.Send(25, r);
            }
        }

        // Standing up, leaving, losing the connection: the stack goes back and the hand goes on.
        // (The tables' own handlers of these services do the same for any game; whichever comes
        // first here gets up or leaves.)
        [Service(501)]
        static void StandUp(Session s)
        {
            Table t = Tables.Of(s);
            Seat seat = IsPoker(t) ? t.SeatOf(s.User.UserName) : null;
            if (seat != null)
                t.StandUp(seat);
            SyncAll(s.Server);
        }

        [Service(52)]
        [Service(Server.Disconnected)]
        static void Leave(Session s)
        {
            Table t = Tables.Of(s);
            if (IsPoker(t))
                t.Leave(s);
            SyncAll(s.Server);
        }

        static void SyncAll(Server server)
        {
            foreach (Table t in Tables.All(server).Where(IsPoker).ToList())
                Sync(t);
        }

        // Ints: koin, seat, auto buy-in.
        [Service(500)]
        static void BuyIn(Session s, CommonVectorValue req)
        {
            Table t = Tables.Of(s);
            if (!IsPoker(t) || t.SeatOf(s.User.UserName) != null)
                return;
            long koin = req.lstIntValue[0];
            long max = Math.Min(t.Blind * 400, s.User.Balance);
            if (koin < t.Blind * 20 || koin > max)
                s.Refuse("Số koin mua vào phải từ " + t.Blind * 20 + " đến " + max);
            else if (!SitDown(t, s, koin, (int)req.lstIntValue[1]))
                s.Refuse("Vị trí này đã có người ngồi");
        }

        // Xì tố seats a player who comes to the table (the table's handler may answer before or
        // after this one) with as much koin as the buy-in allows, when a seat is free.
        [Service(51)]
        [Service(350)]
        [Service(351)]
        static void Joined(Session s)
        {
            Timer timer = null;
            timer = new Timer(x =>
            {
                lock (s.Server)
                {
                    timer.Dispose();
                    Table t = Tables.Of(s);
                    if (t != null && IsXito(t) && t.SeatOf(s.User.UserName) == null && s.User.Balance >= t.Blind * 20)
                        SitDown(t, s, Math.Min(t.Blind * 400, s.User.Balance), -1);
                }
            }, null, 300, Timeout.Infinite);
        }

        /// <summary>
        /// The user sits with koin from his balance (event 7 to the others, 268 to him), a
        /// stand-in player beside a user alone, and a hand starts if it can. False: no free seat.
        /// </summary>
        static bool SitDown(Table t, Session s, long koin, int pos)
        {
            Seat seat = t.Sit(s.User, false, pos, koin);
            if (seat == null)
                return false;
            Game g = Sync(t);
            s.Send(500, t.Player(seat));
            if (g.Players.Count == 1)
            {
                Account bot = Tables.FreeBot(t.Server);
                t.Sit(bot, true, -1, Math.Min(bot.Balance, t.Blind * 100));
                Sync(t);
            }
            Start(t, g);
            return true;
        }

        // The start ping after a hand.
        [Service(517)]
        static void Ping(Session s)
        {
            Table t = Tables.Of(s);
            if (IsPoker(t))
                Start(t, Sync(t));
        }

        static List<Seat> InHand(Game g)
        {
            return g.Dealt.Where(x => HandOf(x).In).ToList();
        }

        // The first seat after pos, round the table, of the players given.
        static Seat After(IEnumerable<Seat> seats, int pos)
        {
            List<Seat> l = seats.OrderBy(x => x.Position).ToList();
            return l.FirstOrDefault(x => x.Position > pos) ?? l.FirstOrDefault();
        }

        static int Draw(Game g)
        {
            int card = g.Deck[g.Deck.Count - 1];
            g.Deck.RemoveAt(g.Deck.Count - 1);
            return card;
        }

        // Puts koin of the player's stack in; all in when it runs out.
        static void Put(Seat seat, long koin)
        {
            Hand h = HandOf(seat);
            long pay = Math.Min(koin, seat.Money);
            seat.Money -= pay;
            h.Bet += pay;
            h.Total += pay;
            h.AllIn = seat.Money == 0;
            seat.PotMoney = h.Bet;
        }

        /// <summary>
        /// A new hand, when no hand runs and at least two players, a user among them, have koin.
        /// </summary>
        static void Start(Table t, Game g)
        {
            List<Seat> players = g.Players.Where(x => x.Money > 0).OrderBy(x => x.Position).ToList();
            if (t.Playing || players.Count < 2 || players.All(x => x.Bot))
                return;
            t.Playing = true;
            t.Round++;
            g.Deck = Enumerable.Range(0, 52).OrderBy(x => t.Server.Random.Next()).ToList();
            g.Board.Clear();
            g.BoardShown = 0;
            g.Street = 0;
            g.Dealt = players;
            foreach (Seat seat in g.Players)
            {
                seat.Game = new Hand();
                seat.Playing = false;
                seat.PotMoney = 0;
            }
            foreach (Seat seat in players)
            {
                HandOf(seat).In = true;
                HandOf(seat).Cards.AddRange(new[] { Draw(g), Draw(g) });
                seat.Playing = true;
            }
            Seat dealer = After(players, g.Dealer);
            g.Dealer = dealer.Position;
            if (IsXito(t))
                StartXito(t, g);
            else
                StartPoker(t, g, dealer);
            Bots(t, g);
        }

        static void StartPoker(Table t, Game g, Seat dealer)
        {
            Seat small = g.Dealt.Count == 2 ? dealer : After(g.Dealt, dealer.Position);
            Seat big = After(g.Dealt, small.Position);
            Put(small, t.Blind);
            Put(big, 2 * t.Blind);
            g.MaxBet = 2 * t.Blind;
            g.MinRaise = 2 * t.Blind;
            Seat next = NextToAct(g, big.Position);
            g.Turn = next == null ? -1 : next.Position;
            foreach (Session s in t.Sessions.ToList())
            {
                Seat own = g.Dealt.FirstOrDefault(x => x.User == s.User);
                DealHoleCards d = new DealHoleCards();
                d.smallBlind = t.Blind;
                d.bigBlind = 2 * t.Blind;
                d.dealerPosition = dealer.Position;
                d.smallBlindPos = small.Position;
                d.bigBlindPos.Add(big.Position);
                d.turn.AddRange(TurnList(g, next, big, BIG_BLIND, 0));
                if (own != null)
                    d.cards.AddRange(HandOf(own).Cards);
                d.listUser.AddRange(g.Dealt.Select(x => x.Position));
                s.Send(504, d);
            }
            if (next == null)
                EndRound(t, g, null, BIG_BLIND, 0);
        }

        // The ante, then each player chooses the card he shows (the sessions that are not in the
        // hand would find no cards to choose from, so they see it from the shown cards on).
        static void StartXito(Table t, Game g)
        {
            List<long> antes = new List<long>();
            foreach (Seat seat in g.Dealt)
            {
                Put(seat, t.Blind);
                antes.AddRange(new[] { seat.Position, HandOf(seat).Bet, seat.Money });
            }
            antes.Add(g.Dealt.Sum(x => HandOf(x).Total));
            g.MaxBet = t.Blind;
            g.MinRaise = t.Blind;
            g.Choosing = true;
            g.Turn = -1;
            foreach (Session s in t.Sessions.ToList())
            {
                Seat own = g.Dealt.FirstOrDefault(x => x.User == s.User);
                if (own == null)
                    continue;
                DealHoleCards d = new DealHoleCards();
                d.bigBlind = t.Blind;
                d.dealerPosition = g.Dealer;
                d.smallBlindPos = -1;
                d.bigBlindPos.AddRange(antes);
                d.cards.AddRange(HandOf(own).Cards);
                d.listUser.AddRange(g.Dealt.Select(x => x.Position));
                s.Send(504, d);
            }
            Reveal(t, g);
        }

        // Xì tố: the card the player shows (CommonInt, one of his two).
        [Service(518)]
        static void ChooseCard(Session s, CommonInt req)
        {
            Table t = Tables.Of(s);
            if (t == null || !IsXito(t))
                return;
            Game g = Sync(t);
            Seat seat = t.SeatOf(s.User.UserName);
            if (!g.Choosing || seat == null || !HandOf(seat).In || HandOf(seat).Shown >= 0 || !HandOf(seat).Cards.Contains((int)req.value))
                return;
            HandOf(seat).Shown = (int)req.value;
            Reveal(t, g);
            Bots(t, g);
        }

        /// <summary>
        /// When every user in the hand has chosen, the shown cards go to the table (event 353:
        /// seat, card; a stand-in player shows his first card) and the betting starts.
        /// </summary>
        static void Reveal(Table t, Game g)
        {
            if (InHand(g).Any(x => !x.Bot && HandOf(x).Shown < 0))
                return;
            g.Choosing = false;
            foreach (Seat seat in InHand(g))
            {
                Hand h = HandOf(seat);
                if (h.Shown < 0)
                    h.Shown = h.Cards[0];
                // The hidden card first, the shown one second, then the cards dealt face up.
                h.Cards.Remove(h.Shown);
                h.Cards.Insert(1, h.Shown);
                t.Send(518, Ints(new long[] { seat.Position, h.Shown }));
            }
            Seat next = NextToAct(g, g.Dealer);
            if (next == null)
            {
                EndRound(t, g, null, CHECK, 0);
                return;
            }
            g.Turn = next.Position;
            t.Send(511, XitoTurn(t, g, next));
        }

        // Xì tố: the cards in sight at the table (event 358: per player the seat, the cards, -1).
        [Service(519)]
        static void XitoState(Session s)
        {
            Table t = Tables.Of(s);
            if (t == null || !IsXito(t))
                return;
            Game g = Sync(t);
            List<long> v = new List<long>();
            foreach (Seat seat in InHand(g))
            {
                v.Add(seat.Position);
                if (!g.Choosing)
                    v.AddRange(HandOf(seat).Cards.Skip(1).Select(x => (long)x));
                v.Add(-1);
            }
            s.Send(519, Ints(v));
        }

        [Service(506)]
        static void Check(Session s)
        {
            Move(s, CHECK, 0);
        }

        [Service(507)]
        static void Call(Session s)
        {
            Move(s, CALL, 0);
        }

        // Ints: koin over the call (poker: the bet; xì tố: the raise).
        [Service(508)]
        static void Bet(Session s, CommonVectorValue req)
        {
            Move(s, BET, req.lstIntValue[0]);
        }

        // Ints: koin over the highest bet of the round.
        [Service(509)]
        static void Raise(Session s, CommonVectorValue req)
        {
            Move(s, RAISE, req.lstIntValue[0]);
        }

        [Service(510)]
        static void Fold(Session s)
        {
            Move(s, FOLD, 0);
        }

        static void Move(Session s, int act, long koin)
        {
            Table t = Tables.Of(s);
            if (!IsPoker(t))
                return;
            Game g = Sync(t);
            Seat seat = t.SeatOf(s.User.UserName);
            if (!t.Playing || g.Choosing || seat == null || seat.Position != g.Turn)
                return;
            Act(t, g, seat, act, koin);
            Bots(t, g);
        }

        // The stand-in players on turn check, or call.
        static void Bots(Table t, Game g)
        {
            Seat seat;
            while (t.Playing && t.Game == g && !g.Choosing && (seat = g.Dealt.FirstOrDefault(x => x.Position == g.Turn)) != null && seat.Bot)
                Act(t, g, seat, g.MaxBet > HandOf(seat).Bet ? CALL : CHECK, 0);
        }

        /// <summary>
        /// One move of the player on turn: koin into the pot, the table told (xì tố: the move's own
        /// reply), then the next player on turn, the next round or the end of the hand.
        /// </summary>
        static void Act(Table t, Game g, Seat seat, int act, long koin)
        {
            Hand h = HandOf(seat);
            long toCall = g.MaxBet - h.Bet;
            if (act == CHECK && toCall > 0)
                return;
            if (act == CALL && toCall <= 0)
                act = CHECK;
            if (act == CALL)
            {
                Put(seat, toCall);
            }
            else if (act == BET || act == RAISE)
            {
                act = g.MaxBet == 0 ? BET : RAISE;
                long target = g.MaxBet + Math.Max(koin, g.MinRaise);
                Put(seat, target - h.Bet);
                if (h.Bet > g.MaxBet)
                {
                    g.MinRaise = Math.Max(g.MinRaise, h.Bet - g.MaxBet);
                    g.MaxBet = h.Bet;
                    foreach (Seat x in InHand(g))
                        HandOf(x).Acted = false;
                }
                else
                {
                    act = CALL;
                }
            }
            else if (act == FOLD)
            {
                h.In = false;
            }
            h.Acted = true;
            if (IsXito(t))
            {
                long pot = g.Dealt.Sum(x => HandOf(x).Total);
                if (act == CHECK)
                    t.Send(506, Ints(new long[] { seat.Position }));
                else if (act == CALL)
                    t.Send(507, Ints(new long[] { seat.Position, seat.Money, pot, h.Bet }));
                else if (act == FOLD)
                    t.Send(510, Ints(new long[] { seat.Position, seat.Money }));
                else
                    t.Send(508, Ints(new long[] { seat.Position, seat.Money, pot, h.Bet }));
            }
            Proceed(t, g, seat, act, h.Bet);
        }

        // After a move: the next player on turn, else the end of the round.
        static void Proceed(Table t, Game g, Seat last, int act, long bet)
        {
            if (InHand(g).Count < 2)
            {
                EndHand(t, g, last, act, bet);
                return;
            }
            Seat next = NextToAct(g, last == null ? g.Turn : last.Position);
            if (next == null)
            {
                EndRound(t, g, last, act, bet);
                return;
            }
            g.Turn = next.Position;
            t.Send(511, IsXito(t) ? XitoTurn(t, g, next) : Ints(TurnList(g, next, last, act, bet)));
        }

        /// <summary>
        /// The next player after pos who has a move to make in this round, or null when the round
        /// is over (everyone in has matched the highest bet, or is all in).
        /// </summary>
        static Seat NextToAct(Game g, int pos)
        {
            List<Seat> open = InHand(g).Where(x => !HandOf(x).AllIn).ToList();
            if (open.Count == 0 || open.Count == 1 && HandOf(open[0]).Bet >= g.MaxBet)
                return null;
            return After(open.Where(x => !HandOf(x).Acted || HandOf(x).Bet < g.MaxBet), pos);
        }

        // Poker's turn (event 270): seat on turn, the last player's stack, his seat, his move (and
        // his koin in the round for a call, bet or raise), then the moves open to the next player:
        // check, or call and the koin to reach; bet, or raise and the least raise; fold.
        static List<long> TurnList(Game g, Seat next, Seat last, int act, long bet)
        {
            List<long> v = new List<long>();
            v.Add(next == null ? -1 : next.Position);
            v.Add(last == null ? 0 : last.Money);
            v.Add(last == null ? -1 : last.Position);
            v.Add(act);
            if (act == CALL || act == BET || act == RAISE)
                v.Add(bet);
            if (next != null)
            {
                long toCall = g.MaxBet - HandOf(next).Bet;
                if (toCall <= 0)
                    v.Add(CHECK);
                else
                    v.AddRange(new[] { (long)CALL, g.MaxBet });
                if (next.Money > toCall)
                {
                    if (g.MaxBet == 0)
                        v.Add(BET);
                    else
                        v.AddRange(new[] { (long)RAISE, g.MinRaise });
                }
                v.Add(FOLD);
            }
            return v;
        }

        // Xì tố's turn (event 270): seat, 0 when he may check (1: he must call), the least and
        // the most he may raise.
        static CommonVectorValue XitoTurn(Table t, Game g, Seat next)
        {
            long toCall = g.MaxBet - HandOf(next).Bet;
            return Ints(new long[] { next.Position, toCall > 0 ? 1 : 0, g.MinRaise, next.Money - toCall });
        }

        // The round's bets as they go into the pot: one pot, its koin, then seat, pot 0, koin;
        // no pot (0) when nobody bet, since the client reads the count first.
        static List<long> RoundMoney(Game g)
        {
            List<Seat> bets = g.Dealt.Where(x => HandOf(x).Bet > 0).ToList();
            List<long> v = new List<long>();
            v.Add(bets.Count == 0 ? 0 : 1);
            if (bets.Count == 0)
                return v;
            v.Add(bets.Sum(x => HandOf(x).Bet));
            foreach (Seat seat in bets)
                v.AddRange(new[] { seat.Position, 0, HandOf(seat).Bet });
            return v;
        }

        /// <summary>
        /// The betting round is over: the next cards (poker: common cards, 512; xì tố: one face up
        /// to each player, 55) and the next round, or the showdown after the last one. When no
        /// more than one player can still bet, the cards are dealt to the end.
        /// </summary>
        static void EndRound(Table t, Game g, Seat last, int act, long bet)
        {
            List<long> money = RoundMoney(g);
            foreach (Seat seat in g.Dealt)
            {
                HandOf(seat).Bet = 0;
                HandOf(seat).Acted = false;
                seat.PotMoney = 0;
            }
            g.MaxBet = 0;
            g.MinRaise = IsXito(t) ? t.Blind : 2 * t.Blind;
            g.Street++;
            Seat next = g.Street > 3 ? null : NextToAct(g, g.Dealer);
            if (next == null)
            {
                // Run out: the cards still to come, then the showdown.
                while (g.Board.Count < 5 && !IsXito(t))
                    g.Board.Add(Draw(g));
                if (IsXito(t))
                    foreach (Seat seat in InHand(g))
                        while (HandOf(seat).Cards.Count < 5)
                            HandOf(seat).Cards.Add(Draw(g));
                EndHand(t, g, last, act, bet, money);
                return;
            }
            g.Turn = next.Position;
            if (IsXito(t))
            {
                List<long> cards = new List<long>();
                foreach (Seat seat in InHand(g))
                {
                    int card = Draw(g);
                    HandOf(seat).Cards.Add(card);
                    cards.AddRange(new long[] { seat.Position, card });
                }
                t.Send(55, Ints(cards));
                t.Send(511, XitoTurn(t, g, next));
                return;
            }
            t.Send(511, Ints(TurnList(g, next, last, act, bet)));
            CommonPokerProto c = new CommonPokerProto();
            int count = g.Street == 1 ? 3 : 1;
            for (int i = 0; i < count; i++)
                g.Board.Add(Draw(g));
            c.aCard.AddRange(g.Board.Skip(g.BoardShown));
            g.BoardShown = g.Board.Count;
            c.aMoney.AddRange(money);
            t.Send(512, c);
        }

        // The five cards a player plays: poker the best five of his and the common cards.
        static List<int> Best(Table t, Seat seat)
        {
            List<int> cards = new List<int>(HandOf(seat).Cards);
            if (IsXito(t))
                return cards;
            cards.AddRange(((Game)t.Game).Board);
            List<int> best = PokerData.findMaxType(cards);
            return best.Skip(1).Select(i => cards[i]).ToList();
        }

        // > 0 when hand a beats hand b, 0 for a tie.
        static int Compare(List<int> a, List<int> b)
        {
            int stateA = MaubinhChiChecker.checkChi(a).mBinhState;
            int stateB = MaubinhChiChecker.checkChi(b).mBinhState;
            if (MaubinhChiChecker.isLung(b, stateB, a, stateA))
                return 1;
            return MaubinhChiChecker.isLung(a, stateA, b, stateB) ? -1 : 0;
        }

        /// <summary>
        /// The end of the hand: the pots (one for each stake a player all in could reach, so each
        /// wins only what he matched) go to the best hand among those in, or to the one left in;
        /// the stacks and the table are told (poker 513, xì tố 62). Stand-in players short of the
        /// blinds buy in again (516), users with no koin left get up.
        /// </summary>
        static void EndHand(Table t, Game g, Seat last, int act, long bet, List<long> money = null)
        {
            List<Seat> inHand = InHand(g);
            bool showdown = inHand.Count > 1;
            Dictionary<Seat, long> won = g.Dealt.ToDictionary(x => x, x => 0L);
            ListSmallPotProto end = new ListSmallPotProto();
            long prev = 0, paid = 0;
            List<long> levels = inHand.Select(x => HandOf(x).Total).Distinct().OrderBy(x => x).ToList();
            for (int i = 0; i < levels.Count; i++)
            {
                long level = levels[i];
                long pot = g.Dealt.Sum(x => Math.Min(HandOf(x).Total, level) - Math.Min(HandOf(x).Total, prev));
                if (i == levels.Count - 1)
                    pot = g.Dealt.Sum(x => HandOf(x).Total) - paid;
                List<Seat> winners = new List<Seat>();
                foreach (Seat seat in inHand.Where(x => HandOf(x).Total >= level))
                {
                    int c = winners.Count == 0 ? 1 : Compare(Best(t, seat), Best(t, winners[0]));
                    if (c > 0)
                        winners.Clear();
                    if (c >= 0)
                        winners.Add(seat);
                }
                for (int j = 0; j < winners.Count; j++)
                    won[winners[j]] += pot / winners.Count + (j == 0 ? pot % winners.Count : 0);
                SmallPotProto p = new SmallPotProto();
                p.index = i;
                p.aWinnerPosition.AddRange(winners.Select(x => x.Position));
                end.aPots.Add(p);
                paid += pot;
                prev = level;
            }
            foreach (Seat seat in g.Dealt)
                seat.Money += won[seat];
            List<Seat> seated = g.Dealt.Where(x => g.Players.Contains(x)).ToList();
            if (IsXito(t))
            {
                GambResultResponse r = new GambResultResponse();
                foreach (Seat seat in seated)
                {
                    GambPlayerResult p = new GambPlayerResult();
                    p.username = seat.User.UserName;
                    p.money = won[seat] - HandOf(seat).Total;
                    p.balance = seat.Money;
                    if (showdown && HandOf(seat).In)
                    {
                        p.lstCardId.AddRange(HandOf(seat).Cards);
                        p.point = MaubinhChiChecker.checkChi(HandOf(seat).Cards).mBinhState;
                    }
                    p.tlThoi = seat.Position;
                    p.position = seat.Position;
                    r.lstResult.Add(p);
                }
                t.Send(62, r);
            }
            else
            {
                if (last != null)
                    t.Send(511, Ints(TurnList(g, null, last, act, bet)));
                if (showdown)
                {
                    end.communityCard.AddRange(g.Board.Skip(g.BoardShown));
                    foreach (Seat seat in inHand)
                    {
                        List<int> cards = HandOf(seat).Cards;
                        List<int> best = Best(t, seat);
                        List<int> all = new List<int>(cards);
                        all.AddRange(g.Board);
                        end.aShowDown.AddRange(new[] { seat.Position, PokerData.findMaxType(all)[0], cards[0], cards[1] });
                        end.aShowDown.AddRange(cards.Select(x => best.Contains(x) ? x : -1));
                    }
                }
                end.aPotMoney.AddRange(money ?? RoundMoney(g));
                end.aUserMoney.Add(seated.Count);
                foreach (Seat seat in seated)
                    end.aUserMoney.AddRange(new[] { seat.Position, seat.Money, seat.User.Balance, won[seat] > 0 ? 1 : 0, won[seat] - HandOf(seat).Total });
                t.Send(513, end);
            }
            t.Playing = false;
            g.Turn = -1;
            g.Choosing = false;
            foreach (Seat seat in seated)
            {
                seat.Playing = false;
                seat.PotMoney = 0;
                t.AddHistory(seat, won[seat] - HandOf(seat).Total, t.GameCode + " ván " + t.Round);
                if (seat.Bot && seat.Money < 2 * t.Blind)
                {
                    long koin = Math.Min(seat.User.Balance, t.Blind * 100);
                    seat.User.Balance -= koin;
                    seat.Money += koin;
                    t.Send(516, Ints(new long[] { seat.Position, seat.Money }));
                }
                else if (!seat.Bot && seat.Money == 0)
                {
                    t.StandUp(seat);
                    g.Players.Remove(seat);
                }
            }
            if (IsXito(t))
                g.NextHand = new Timer(x => { lock (t.Server) { if (t.Game == g) Start(t, Sync(t)); } }, null, NextHandSeconds * 1000, Timeout.Infinite);
        }
    }
}
