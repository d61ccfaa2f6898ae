// Part of the game server stand-in: phỏm (phom, solophom), job J16. The host starts (54); the
// server deals from a shuffled deck, 9 cards each and 10 to the first player, who discards first.
// In turn each player draws (55) or takes the last discard (56), then discards (57). On a player's
// fourth turn the server asks him after the draw to lay down his phỏm (59, then 58) and, where
// others have laid down, to send cards onto theirs (64, then 61); when the last player has laid
// down, the round ends with the result (62): fewest points left first, móm last. A hand all in
// phỏm but the card to discard wins at once (ù: 63, or so laid down). A stand-in player draws and
// discards its first card, and lays down the phỏm it holds. Cards are rank * 4 + suit, ace =
// rank 0, as GamePhom reads them.
using System.Collections.Generic;
using System.Linq;
using rallator.proto;

namespace GameServer
{
    public static class Phom
    {
        static readonly string[] sCodes = { "phom", "solophom" };
        static readonly int[] sTurnOrder = { 0, 9, 6, 3 };
        // Result ranks (GambPlayerResult.point): Nhất, Nhì, Ba, Bét, Móm, Ù.
        const int MOM = 4;
        const int U = 5;

        enum Phase { Draw, Drop, LayDown, Send }

        class Round
        {
            public List<Seat> Order;
            public Seat Turn;
            public Phase Phase;
            public List<int> Deck;
            public int Discard = -1;
            public Seat Discarder;
            public string Winner;
            public bool Over;
        }

        class Hand
        {
            public List<int> Cards;
            public int Drops;
            public bool Laid;
            public List<List<int>> Melds = new List<List<int>>();
        }

        static Table TableOf(Session s)
        {
            Table t = Tables.Of(s);
            return t != null && sCodes.Contains(t.GameCode) ? t : null;
        }

        static Round RoundOf(Table t)
        {
            Round r = t.Game as Round;
            return r != null && !r.Over ? r : null;
        }

        static Hand HandOf(Seat seat)
        {
            return (Hand)seat.Game;
        }

        // The round, when it is that session's turn in the phase given.
        static Round TurnOf(Session s, Phase phase, out Table t)
        {
            t = TableOf(s);
            Round r = t == null ? null : RoundOf(t);
            return r != null && r.Turn.User == s.User && r.Phase == phase ? r : null;
        }

        static int Points(List<int> cards)
        {
            return cards.Sum(c => c / 4 + 1);
        }

        // Three or four of a rank, or three or more in a row of one suit.
        static bool IsMeld(List<int> cards)
        {
            if (cards.Count < 3)
                return false;
            List<int> sorted = cards.OrderBy(c => c).ToList();
            if (sorted.All(c => c / 4 == sorted[0] / 4))
                return true;
            for (int i = 1; i < sorted.Count; i++)
                if (sorted[i] != sorted[i - 1] + 4)
                    return false;
            return true;
        }

        // The phỏm among the cards that leave the fewest cards, then the fewest points.
        static List<List<int>> Melds(List<int> cards, out List<int> left)
        {
            List<List<int>> best = new List<List<int>>();
            List<int> bestLeft = null;
            Search(cards.OrderBy(c => c).ToList(), new List<List<int>>(), new List<int>(), ref best, ref bestLeft);
            left = bestLeft;
            return best;
        }

        static void Search(List<int> rest, List<List<int>> melds, List<int> left, ref List<List<int>> best, ref List<int> bestLeft)
        {
            if (rest.Count == 0)
            {
                if (bestLeft == null || left.Count * 100 + Points(left) < bestLeft.Count * 100 + Points(bestLeft))
                {
                    best = melds.Select(m => m.ToList()).ToList();
                    bestLeft = left.ToList();
                }
                return;
            }
            int c = rest[0];
            List<int> others = rest.Skip(1).ToList();
            // The lowest card is left, or begins a phỏm: of its rank, or a row of its suit.
            List<List<int>> tries = new List<List<int>>();
            List<int> sameRank = others.Where(x => x / 4 == c / 4).ToList();
            for (int mask = 0; mask < 1 << sameRank.Count; mask++)
            {
                List<int> set = new List<int> { c };
                for (int i = 0; i < sameRank.Count; i++)
                    if ((mask & 1 << i) != 0)
                        set.Add(sameRank[i]);
                if (set.Count >= 3)
                    tries.Add(set);
            }
            List<int> row = new List<int> { c };
            while (others.Contains(row[row.Count - 1] + 4))
            {
                row.Add(row[row.Count - 1] + 4);
                if (row.Count >= 3)
                    tries.Add(row.ToList());
            }
            foreach (List<int> meld in tries)
            {
                melds.Add(meld);
                Search(rest.Where(x => !meld.Contains(x)).ToList(), melds, left, ref best, ref bestLeft);
                melds.RemoveAt(melds.Count - 1);
            }
            left.Add(c);
            Search(others, melds, left, ref best, ref bestLeft);
            left.RemoveAt(left.Count - 1);
        }

        static void SendTo(Table t, Seat seat, int serviceId, object message)
        {
            Session to = t.Server.SessionOf(seat.User);
            if (to != null && to.TableId == t.Id)
                to.Send(serviceId, message);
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
            Seat first = last != null ? t.SeatOf(last.Winner) : null;
            if (first == null)
                first = t.SeatOf(t.Host);
            List<Seat> order = t.Seats.OrderBy(x => System.Array.IndexOf(sTurnOrder, x.Position)).ToList();
            int at = order.IndexOf(first);
            Round r = new Round();
            r.Order = order.Skip(at).Concat(order.Take(at)).ToList();
            r.Turn = first;
            r.Phase = Phase.Drop;
            r.Deck = Enumerable.Range(0, 52).OrderBy(x => t.Server.Random.Next()).ToList();
            foreach (Seat seat in r.Order)
            {
                int n = seat == first ? 10 : 9;
                Hand h = new Hand();
                h.Cards = r.Deck.Take(n).OrderBy(x => x).ToList();
                r.Deck.RemoveRange(0, n);
                seat.Game = h;
                seat.Playing = true;
                seat.Ready = seat.Bot;
            }
            t.Game = r;
            t.Playing = true;
            t.Round++;
            foreach (Seat seat in r.Order)
            {
                CommonVectorValue start = new CommonVectorValue();
                start.lstIntValue.AddRange(HandOf(seat).Cards.Select(x => (long)x));
                start.lstStringValue.Add(first.User.UserName);
                SendTo(t, seat, 54, start);
            }
            BotMoves(t);
        }

        [Service(55)]
        static void Draw(Session s)
        {
            Table t;
            Round r = TurnOf(s, Phase.Draw, out t);
            if (r != null)
                Draw(t, r);
        }

        static void Draw(Table t, Round r)
        {
            Seat seat = r.Turn;
            int card = r.Deck[0];
            r.Deck.RemoveAt(0);
            HandOf(seat).Cards.Add(card);
            foreach (Seat to in r.Order)
            {
                CommonVectorValue m = new CommonVectorValue();
                m.lstStringValue.Add(seat.User.UserName);
                m.lstIntValue.Add(to == seat ? card : -1);
                SendTo(t, to, 55, m);
            }
            AfterDraw(t, r);
        }

        // On the fourth turn the player lays down next (59), else discards.
        static void AfterDraw(Table t, Round r)
        {
            if (HandOf(r.Turn).Drops < 3)
            {
                r.Phase = Phase.Drop;
                return;
            }
            r.Phase = Phase.LayDown;
            SendTo(t, r.Turn, 59, null);
        }

        // The raised cards make a phỏm with the discard taken.
        [Service(56)]
        static void Take(Session s, CommonVectorValue req)
        {
            Table t;
            Round r = TurnOf(s, Phase.Draw, out t);
            if (r == null || r.Discard < 0)
                return;
            Hand h = HandOf(r.Turn);
            List<int> cards = req.lstIntValue.Select(x => (int)x).Where(h.Cards.Contains).Distinct().ToList();
            cards.Add(r.Discard);
            if (!IsMeld(cards))
            {
                s.Refuse("Không ăn được quân bài này");
                return;
            }
            h.Cards.Add(r.Discard);
            CommonVectorValue m = new CommonVectorValue();
            m.lstStringValue.AddRange(new[] { r.Turn.User.UserName, r.Discarder.User.UserName });
            m.lstIntValue.Add(r.Discard);
            t.Send(56, m);
            r.Discard = -1;
            AfterDraw(t, r);
        }

        [Service(57)]
        static void Drop(Session s, CommonInt req)
        {
            Table t;
            Round r = TurnOf(s, Phase.Drop, out t);
            if (r != null && HandOf(r.Turn).Cards.Contains((int)req.value))
            {
                Drop(t, r, (int)req.value);
                BotMoves(t);
            }
        }

        static void Drop(Table t, Round r, int card)
        {
            Seat seat = r.Turn;
            Hand h = HandOf(seat);
            h.Cards.Remove(card);
            h.Drops++;
            r.Discard = card;
            r.Discarder = seat;
            r.Turn = r.Order[(r.Order.IndexOf(seat) + 1) % r.Order.Count];
            r.Phase = Phase.Draw;
            CommonVectorValue m = new CommonVectorValue();
            m.lstStringValue.AddRange(new[] { seat.User.UserName, r.Turn.User.UserName });
            m.lstIntValue.Add(card);
            t.Send(57, m);
        }

        // The raised cards are sorted into phỏm; none is móm.
        [Service(58)]
        static void LayDown(Session s, PhomListBo req)
        {
            Table t;
            Round r = TurnOf(s, Phase.LayDown, out t);
            if (r == null)
                return;
            Hand h = HandOf(r.Turn);
            List<int> left;
            List<int> raised = req.listPhom.SelectMany(x => x.lstIntValue).Select(x => (int)x).Where(h.Cards.Contains).Distinct().ToList();
            LayDown(t, r, Melds(raised, out left));
            AfterLayDown(t, r);
        }

        static void LayDown(Table t, Round r, List<List<int>> melds)
        {
            Hand h = HandOf(r.Turn);
            h.Laid = true;
            h.Melds = melds;
            PhomListBo m = new PhomListBo();
            foreach (List<int> meld in melds)
            {
                h.Cards.RemoveAll(meld.Contains);
                CommonVectorValue v = new CommonVectorValue();
                v.lstIntValue.AddRange(meld.Select(x => (long)x));
                v.lstStringValue.Add(r.Turn.User.UserName);
                m.listPhom.Add(v);
            }
            if (melds.Count == 0)
                m.listPhom.Add(new CommonVectorValue { lstStringValue = { r.Turn.User.UserName } });
            t.Send(58, m);
        }

        // All but the card to discard in phỏm is ù. One who laid down phỏm may send cards onto the
        // others' (64); then he discards, or the round ends when all have laid down.
        static void AfterLayDown(Table t, Round r)
        {
            if (HandOf(r.Turn).Cards.Count <= 1)
                End(t, r, r.Turn, null);
            else if (HandOf(r.Turn).Melds.Count > 0 && r.Order.Any(x => x != r.Turn && HandOf(x).Melds.Count > 0) && !r.Turn.Bot)
            {
                r.Phase = Phase.Send;
                SendTo(t, r.Turn, 64, null);
            }
            else if (r.Order.All(x => HandOf(x).Laid))
                End(t, r, null, null);
            else
                r.Phase = Phase.Drop;
        }

        // Each card goes onto another player's phỏm it extends; a message per player sent to. None
        // (or the refusal, CommonInt 0) answers with no cards.
        [Service(61)]
        static void Send(Session s, CommonVectorValue req)
        {
            Table t;
            Round r = TurnOf(s, Phase.Send, out t);
            if (r == null)
                return;
            Hand h = HandOf(r.Turn);
            List<int> cards = req.lstIntValue.Select(x => (int)x).Where(h.Cards.Contains).Distinct().OrderBy(x => x).ToList();
            Dictionary<Seat, List<int>> sent = new Dictionary<Seat, List<int>>();
            for (bool more = true; more; )
            {
                more = false;
                foreach (int card in cards.ToList())
                    foreach (Seat other in r.Order.Where(x => x != r.Turn))
                    {
                        List<int> meld = HandOf(other).Melds.FirstOrDefault(x => IsMeld(x.Concat(new[] { card }).ToList()));
                        if (meld == null || !cards.Contains(card))
                            continue;
                        meld.Add(card);
                        cards.Remove(card);
                        h.Cards.Remove(card);
                        if (!sent.ContainsKey(other))
                            sent[other] = new List<int>();
                        sent[other].Add(card);
                        more = true;
                    }
            }
            foreach (KeyValuePair<Seat, List<int>> to in sent)
                t.Send(61, new PhomSendCardResponse { username = r.Turn.User.UserName, targetUsername = to.Key.User.UserName, lstCardId = to.Value });
            if (sent.Count == 0)
                t.Send(61, new PhomSendCardResponse { username = r.Turn.User.UserName });
            if (h.Cards.Count == 0 || r.Order.All(x => HandOf(x).Laid))
                End(t, r, h.Cards.Count == 0 ? r.Turn : null, null);
            else
                r.Phase = Phase.Drop;
        }

        // Ù: the whole hand in phỏm, but at most one card.
        [Service(63)]
        static void WinAtOnce(Session s, PhomListBo req)
        {
            Table t = TableOf(s);
            Round r = t == null ? null : RoundOf(t);
            if (r == null || r.Turn.User != s.User || r.Phase != Phase.Drop && r.Phase != Phase.LayDown)
                return;
            Hand h = HandOf(r.Turn);
            List<int> left;
            List<List<int>> melds = Melds(h.Cards, out left);
            if (left.Count > 1)
            {
                s.Refuse("Bài của bạn chưa ù");
                return;
            }
            h.Melds = melds;
            End(t, r, r.Turn, null);
        }

        // A stand-in player on turn draws, lays down its phỏm on its fourth turn, and discards its
        // first card; it also discards first when it begins.
        static void BotMoves(Table t)
        {
            Round r;
            while ((r = RoundOf(t)) != null && r.Turn.Bot)
            {
                if (r.Phase == Phase.Draw)
                    Draw(t, r);
                if (r.Phase == Phase.LayDown)
                {
                    List<int> left;
                    LayDown(t, r, Melds(HandOf(r.Turn).Cards, out left));
                    AfterLayDown(t, r);
                }
                if (!r.Over && r.Phase == Phase.Drop)
                    Drop(t, r, HandOf(r.Turn).Cards[0]);
            }
        }

        // Fewest points left first, móm last; each pays the first a stake per rank below him,
        // four for móm; at ù each other pays five stakes. One who quit is móm.
        static void End(Table t, Round r, Seat u, Seat quitter)
        {
            if (quitter != null)
                HandOf(quitter).Melds.Clear();
            List<Seat> ranked = r.Order.OrderBy(x => u == x ? 0 : x == quitter ? 2 : 1).ThenBy(x => HandOf(x).Melds.Count == 0 ? 1 : 0)
                .ThenBy(x => Points(HandOf(x).Cards)).ToList();
            Seat winner = ranked[0];
            GambResultResponse res = new GambResultResponse();
            res.hostPlayer = t.Host;
            Dictionary<Seat, long> change = r.Order.ToDictionary(x => x, x => 0L);
            Dictionary<Seat, int> point = new Dictionary<Seat, int>();
            for (int i = 0; i < ranked.Count; i++)
            {
                Seat seat = ranked[i];
                point[seat] = seat == u ? U : u != null ? 3 : i > 0 && HandOf(seat).Melds.Count == 0 ? MOM : System.Math.Min(i, 3);
                if (i == 0)
                    continue;
                long amount = System.Math.Min(t.Blind * (u != null ? U : point[seat]), seat.User.Balance);
                seat.User.Balance -= amount;
                winner.User.Balance += amount;
                change[seat] -= amount;
                change[winner] += amount;
            }
            foreach (Seat seat in r.Order)
            {
                GambPlayerResult p = new GambPlayerResult();
                p.username = seat.User.UserName;
                p.point = point[seat];
                p.money = change[seat];
                p.balance = seat.User.Balance;
                p.lstCardId.AddRange(HandOf(seat).Cards);
                res.lstResult.Add(p);
                t.AddHistory(seat, change[seat], seat == winner ? "Thắng" : "Thua");
                seat.Playing = false;
            }
            r.Winner = winner.User.UserName;
            r.Over = true;
            t.Playing = false;
            t.Send(62, res);
        }

        // A player who leaves the table or is sent away during the round loses it as móm. (The
        // table tells the others he left: Tables.cs.)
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
                End(t, r, null, seat);
                // The balance after the penalty (event 32), where he is still connected.
                Session s = server.SessionOf(seat.User);
                if (s != null)
                    s.Send(25, new CommonInt { value = seat.User.Balance });
            }
        }

        // Event 33: strings [player on turn]; ints the hand, -1, the discard on the table.
        [Service(222)]
        static void Resume(Session s)
        {
            Table t = TableOf(s);
            Round r = t == null ? null : RoundOf(t);
            Seat seat = t == null ? null : t.SeatOf(s.User.UserName);
            if (r == null || !r.Order.Contains(seat))
                return;
            CommonVectorValue m = new CommonVectorValue();
            m.lstStringValue.Add(r.Turn.User.UserName);
            m.lstIntValue.AddRange(HandOf(seat).Cards.Select(x => (long)x));
            m.lstIntValue.Add(-1);
            if (r.Discard >= 0)
                m.lstIntValue.Add(r.Discard);
            s.Send(222, m);
        }
    }
}
