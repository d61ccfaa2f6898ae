// Part of the game server stand-in: xóc đĩa (xocdia) with its mini game X2, and the round that the
// dice games at a table share (DiceGame; bầu cua in Baucua.cs, tài xỉu in TaiXiu.cs).
//
// A table's rounds run on a timer while a user is at it: the round opens (201) and the bets come in
// (202; cancel 199, re-bet 198, double 197) until the bets close (205, event 356); then the draw,
// each player's result with the balances moved (62, event 14) and the past draws (209). A bet
// update carries the totals per door, the stakes of the one it is sent to, the bettor's seat, (the
// door and the amount,) the bettor's balance. A stand-in player bets one stake a round.
// Xóc đĩa: four coins; a player may hold the bank (208, event 354) and, when the bets close, sell a
// side or cover all (206, event 357). A winner is offered the X2 mini game (3611): play (3612) and
// pick red or white (3613; event 3615 reveals, 3616 closes) to double the win or lose it, or take
// the win (3614).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using rallator.proto;

namespace GameServer
{
    public abstract class DiceGame
    {
        // The phases' seconds are multiplied by this (tests run the rounds faster).
        public static double TimeScale = 1;

        const int IDLE = 0, BETTING = 1, CLOSED = 2, ENDED = 3;
        const int HISTORY = 24;

        protected Table mTable;
        int mPhase = IDLE;
        Timer mTimer;
        // Stakes per door of this round, and of the round each player last bet in.
        protected readonly Dictionary<Account, long[]> mBets = new Dictionary<Account, long[]>();
        readonly Dictionary<Account, long[]> mLastBets = new Dictionary<Account, long[]>();
        // Past draws, oldest first.
        protected readonly List<int> mHistory = new List<int>();

        protected abstract int Doors { get; }
        protected abstract int BetTime { get; }
        protected virtual int CloseTime { get { return 3; } }
        protected virtual int ResultTime { get { return 8; } }
        protected abstract int Draw(Random random);
        // What a stake on the door brings back for the draw (0: lost).
        protected abstract long Payout(int point, int door, long stake);
        protected abstract string Describe(int point);
        protected abstract CommonVectorValue HistoryReply();

        static DiceGame Create(string gameCode)
        {
            switch (gameCode)
            {
                case "xocdia":
                    return new Xocdia();
                case "baucua":
                    return new Baucua();
                case "taixiu":
                    return new TaiXiu();
            }
            return null;
        }

        // The join reply's times: result * 10000 + betting * 100 + closed.
        public static long TimeOf(string gameCode)
        {
            DiceGame g = Create(gameCode);
            return g == null ? 0 : g.ResultTime * 10000 + g.BetTime * 100 + g.CloseTime;
        }

        static DiceGame Of(Session s)
        {
            Table t = Tables.Of(s);
            return t == null ? null : t.Game as DiceGame;
        }

        protected void Later(double seconds, Action next)
        {
            Table t = mTable;
            if (mTimer != null)
                mTimer.Dispose();
            mTimer = new Timer(x => { lock (t.Server) { next(); } }, null, (int)(seconds * 1000 * TimeScale), Timeout.Infinite);
        }

        // After a join (the table's handler may answer before or after this one), the table's
        // rounds start if they are not running.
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
                    if (t == null)
                        return;
                    if (t.Game == null)
                    {
                        t.Game = Create(t.GameCode);
                        if (t.Game == null)
                            return;
                        ((DiceGame)t.Game).mTable = t;
                    }
                    DiceGame g = t.Game as DiceGame;
                    if (g != null && g.mPhase == IDLE)
                        g.StartRound();
                }
            }, null, 50, Timeout.Infinite);
        }

        void StartRound()
        {
            if (!mTable.Sessions.Any())
            {
                mPhase = IDLE;
                return;
            }
            mPhase = BETTING;
            mTable.Round++;
            mTable.Playing = true;
            mBets.Clear();
            foreach (Seat seat in mTable.Seats)
                seat.Playing = true;
            mTable.Send(201, new CommonVectorValue());
            foreach (Seat seat in mTable.Seats.Where(x => x.Bot).ToList())
                Bet(seat, BotDoor(mTable.Server.Random), mTable.Blind);
            Later(BetTime, CloseBets);
        }

        protected virtual int BotDoor(Random random)
        {
            return random.Next(Doors);
        }

        // The bank has the closed phase's time to sell a side; else the bowl is only shaken.
        protected virtual void CloseBets()
        {
            mPhase = CLOSED;
            mTable.Send(205, new CommonVectorValue());
            Later(Bank != null ? CloseTime : 3, EndRound);
        }

        protected virtual bool MayBet(Seat seat)
        {
            return mPhase == BETTING;
        }

        long[] Stakes(Account a)
        {
            long[] stakes;
            if (!mBets.TryGetValue(a, out stakes))
                stakes = new long[Doors];
            return stakes;
        }

        // The bet update for each one at the table: the totals, that one's stakes, the bettor's
        // seat, the extra ints, the bettor's balance.
        protected void SendUpdate(int serviceId, Seat seat, params long[] extra)
        {
            foreach (Session s in mTable.Sessions.ToList())
            {
                CommonVectorValue r = new CommonVectorValue();
                for (int i = 0; i < Doors; i++)
                    r.lstIntValue.Add(mBets.Values.Sum(x => x[i]));
                r.lstIntValue.AddRange(Stakes(s.User));
                r.lstIntValue.Add(seat.Position);
                r.lstIntValue.AddRange(extra);
                r.lstIntValue.Add(seat.User.Balance);
                s.Send(serviceId, r);
            }
        }

        bool Bet(Seat seat, int door, long koin)
        {
            if (door < 0 || door >= Doors || koin <= 0 || koin > seat.User.Balance)
                return false;
            long[] stakes = Stakes(seat.User);
            stakes[door] += koin;
            mBets[seat.User] = stakes;
            seat.User.Balance -= koin;
            SendUpdate(202, seat, door, koin);
            return true;
        }

        // The seat of a session that may bet now at a dice table, or null.
        static Seat Bettor(Session s, out DiceGame g)
        {
            g = Of(s);
            Seat seat = g == null || s.User == null ? null : g.mTable.SeatOf(s.User.UserName);
            return seat != null && g.MayBet(seat) ? seat : null;
        }

        // Ints: the door, the amount.
        [Service(202)]
        static void BetRequest(Session s, CommonVectorValue req)
        {
            DiceGame g;
            Seat seat = Bettor(s, out g);
            if (seat == null || req.lstIntValue.Count < 2)
                return;
            if (req.lstIntValue[1] > seat.User.Balance)
                s.Refuse("Bạn không đủ Koin để đặt cược");
            else
                g.Bet(seat, (int)req.lstIntValue[0], req.lstIntValue[1]);
        }

        // The player's bets of this round come back.
        [Service(199)]
        static void Cancel(Session s)
        {
            DiceGame g;
            Seat seat = Bettor(s, out g);
            if (seat == null || !g.mBets.ContainsKey(seat.User))
                return;
            seat.User.Balance += g.mBets[seat.User].Sum();
            g.mBets.Remove(seat.User);
            g.SendUpdate(199, seat);
        }

        // The bets of the player's last round again, one bet update a door.
        [Service(198)]
        static void Rebet(Session s)
        {
            DiceGame g;
            Seat seat = Bettor(s, out g);
            long[] last;
            if (seat == null || !g.mLastBets.TryGetValue(seat.User, out last))
                return;
            if (last.Sum() > seat.User.Balance)
            {
                s.Refuse("Bạn không đủ Koin để đặt lại");
                return;
            }
            for (int i = 0; i < last.Length; i++)
                if (last[i] > 0)
                    g.Bet(seat, i, last[i]);
        }

        // Each stake of this round doubled.
        [Service(197)]
        static void Double(Session s)
        {
            DiceGame g;
            Seat seat = Bettor(s, out g);
            if (seat == null || !g.mBets.ContainsKey(seat.User))
                return;
            long[] stakes = g.mBets[seat.User];
            if (stakes.Sum() > seat.User.Balance)
            {
                s.Refuse("Bạn không đủ Koin để đặt gấp đôi");
                return;
            }
            seat.User.Balance -= stakes.Sum();
            for (int i = 0; i < stakes.Length; i++)
                stakes[i] *= 2;
            g.SendUpdate(197, seat);
        }

        // The bank's part of the round's result, when a player holds it (0: the house).
        protected virtual Account Bank
        {
            get { return null; }
        }

        void EndRound()
        {
            mPhase = ENDED;
            int point = Draw(mTable.Server.Random);
            mHistory.Add(point);
            if (mHistory.Count > HISTORY)
                mHistory.RemoveAt(0);
            Dictionary<Account, long> change = new Dictionary<Account, long>();
            foreach (KeyValuePair<Account, long[]> bet in mBets)
            {
                long back = 0;
                for (int i = 0; i < Doors; i++)
                    back += Payout(point, i, bet.Value[i]);
                bet.Key.Balance += back;
                change[bet.Key] = back - bet.Value.Sum();
                mLastBets[bet.Key] = bet.Value;
            }
            Account bank = Bank;
            if (bank != null)
            {
                long paid = change.Values.Sum();
                bank.Balance -= paid;
                change[bank] = -paid;
            }
            GambResultResponse r = new GambResultResponse();
            r.hostPlayer = bank == null ? string.Empty : bank.UserName;
            foreach (Seat seat in mTable.Seats)
            {
                long money;
                change.TryGetValue(seat.User, out money);
                GambPlayerResult p = new GambPlayerResult();
                p.username = seat.User.UserName;
                p.point = point;
                p.money = money;
                p.balance = seat.User.Balance;
                p.position = seat.Position;
                r.lstResult.Add(p);
                seat.Playing = false;
                if (change.ContainsKey(seat.User))
                    mTable.AddHistory(seat, money, Describe(point));
            }
            mTable.Playing = false;
            mTable.Send(62, r);
            mTable.Send(209, HistoryReply());
            Ended(change);
            Later(ResultTime, StartRound);
        }

        protected virtual void Ended(Dictionary<Account, long> change)
        {
        }

        // The leave reply at a dice table (event 8): kicked 1/0, the leaver's seat, the host's
        // seat or -1.
        public CommonVectorValue LeaveReply(Seat seat, bool kicked)
        {
            Seat host = mTable.SeatOf(mTable.Host);
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.Add(seat.User.UserName);
            r.lstIntValue.AddRange(new long[] { kicked ? 1 : 0, seat.Position, host == null ? -1 : host.Position });
            return r;
        }

        protected bool Betting
        {
            get { return mPhase == BETTING; }
        }

        protected bool Between
        {
            get { return mPhase == ENDED || mPhase == IDLE; }
        }
    }

    public class Xocdia : DiceGame
    {
        // Doors: 0 chẵn, 1 lẻ, 2 four white, 3 four red, 4 three white one red, 5 three red one
        // white. The draw by the red coins: 4 → 0, 3 → 1, 0 → 2, 1 → 3, 2 → 4.
        static readonly int[] sPointOfReds = { 2, 3, 4, 1, 0 };
        static readonly int[][] sWinDoors = { new[] { 0, 3 }, new[] { 1, 5 }, new[] { 0, 2 }, new[] { 1, 4 }, new[] { 0 } };
        // What one koin wins on each door.
        static readonly long[] sOdds = { 1, 1, 15, 15, 3, 3 };

        const int CAN_HET = 1, BAN_CHAN = 2, BAN_LE = 3;

        int mCaiHo;
        // The last round's win of each user who may still play X2 for it.
        readonly Dictionary<Account, long> mX2 = new Dictionary<Account, long>();
        readonly Dictionary<Account, Timer> mX2Timers = new Dictionary<Account, Timer>();

        protected override int Doors { get { return 6; } }
        protected override int BetTime { get { return 20; } }
        protected override int CloseTime { get { return 8; } }

        protected override int Draw(Random random)
        {
            int reds = 0;
            for (int i = 0; i < 4; i++)
                reds += random.Next(2);
            return sPointOfReds[reds];
        }

        protected override long Payout(int point, int door, long stake)
        {
            return sWinDoors[point].Contains(door) ? stake * (1 + sOdds[door]) : 0;
        }

        protected override string Describe(int point)
        {
            return point % 2 == 0 ? "Chẵn" : "Lẻ";
        }

        protected override int BotDoor(Random random)
        {
            return random.Next(2);
        }

        // The counts of chẵn and lẻ, then each past draw: 0 chẵn (white), 1 lẻ (red).
        protected override CommonVectorValue HistoryReply()
        {
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(mHistory.Count(x => x % 2 == 0));
            r.lstIntValue.Add(mHistory.Count(x => x % 2 == 1));
            r.lstIntValue.AddRange(mHistory.Select(x => (long)(x % 2)));
            return r;
        }

        protected override Account Bank
        {
            get
            {
                Seat host = mTable.SeatOf(mTable.Host);
                return host == null ? null : host.User;
            }
        }

        protected override bool MayBet(Seat seat)
        {
            return base.MayBet(seat) && seat.User != Bank;
        }

        protected override void CloseBets()
        {
            mCaiHo = 0;
            base.CloseBets();
        }

        static Xocdia Of(Session s)
        {
            Table t = Tables.Of(s);
            return t == null ? null : t.Game as Xocdia;
        }

        // Becoming the bank, between two rounds, when no one holds it (event 354: the seat).
        [Service(208)]
        static void LamCai(Session s)
        {
            Xocdia g = Of(s);
            Seat seat = g == null ? null : g.mTable.SeatOf(s.User.UserName);
            if (seat == null || g.Bank != null || !g.Between)
                return;
            g.mTable.Host = seat.User.UserName;
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(seat.Position);
            g.mTable.Send(208, r);
        }

        // The bank, when the bets have closed: 1 cover all, 2 sell chẵn, 3 sell lẻ (the bets on
        // that side come back). Event 357: the totals, the stakes of the one it is sent to, the
        // bank's seat, the balances by that one's client seats 0-8, the choice.
        [Service(206)]
        static void CaiHo(Session s, CommonInt req)
        {
            Xocdia g = Of(s);
            if (g == null || s.User != g.Bank || g.mCaiHo != 0 || g.Betting || g.Between)
                return;
            g.mCaiHo = (int)req.value;
            int door = g.mCaiHo == BAN_CHAN ? 0 : g.mCaiHo == BAN_LE ? 1 : -1;
            if (door >= 0)
            {
                foreach (KeyValuePair<Account, long[]> bet in g.mBets)
                {
                    bet.Key.Balance += bet.Value[door];
                    bet.Value[door] = 0;
                }
            }
            int bankPos = g.mTable.SeatOf(s.User.UserName).Position;
            foreach (Session to in g.mTable.Sessions.ToList())
            {
                Seat me = g.mTable.SeatOf(to.User.UserName);
                int myPos = me == null ? 0 : me.Position;
                CommonVectorValue r = new CommonVectorValue();
                for (int i = 0; i < 6; i++)
                    r.lstIntValue.Add(g.mBets.Values.Sum(x => x[i]));
                long[] mine;
                r.lstIntValue.AddRange(g.mBets.TryGetValue(to.User, out mine) ? mine : new long[6]);
                r.lstIntValue.Add(bankPos);
                for (int c = 0; c < 9; c++)
                {
                    Seat at = g.mTable.SeatAt((c + myPos) % 9);
                    r.lstIntValue.Add(at == null ? 0 : at.User.Balance);
                }
                r.lstIntValue.Add(g.mCaiHo);
                to.Send(206, r);
            }
        }

        // Each user who won is offered X2 for the win.
        protected override void Ended(Dictionary<Account, long> change)
        {
            mX2.Clear();
            foreach (KeyValuePair<Account, long> c in change)
            {
                Session s = mTable.Server.SessionOf(c.Key);
                if (c.Value > 0 && c.Key != Bank && s != null && s.TableId == mTable.Id)
                {
                    mX2[c.Key] = c.Value;
                    s.Send(3611, new CommonString { value = "X2 " + c.Value });
                }
            }
        }

        [Service(3612)]
        static void X2Play(Session s)
        {
        }

        // Taking the win as it is.
        [Service(3614)]
        static void X2Take(Session s)
        {
            Xocdia g = Of(s);
            if (g != null)
                g.mX2.Remove(s.User);
        }

        // Int: 1 red, 2 white, -1 no pick. Event 3615: the pick, the coin, the koin won or lost;
        // event 3616 closes the game a moment later, and the table sees the balance (3555).
        [Service(3613)]
        static void X2Pick(Session s, CommonVectorValue req)
        {
            Xocdia g = Of(s);
            long win;
            if (g == null || req.lstIntValue.Count == 0 || !g.mX2.TryGetValue(s.User, out win))
                return;
            g.mX2.Remove(s.User);
            long pick = req.lstIntValue[0];
            int coin = 1 + s.Server.Random.Next(2);
            long change = pick == -1 ? 0 : pick == coin ? win : -Math.Min(win, s.User.Balance);
            s.User.Balance += change;
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(new[] { pick, coin, change });
            s.Send(3615, r);
            Table t = g.mTable;
            Account a = s.User;
            Timer old;
            if (g.mX2Timers.TryGetValue(a, out old))
                old.Dispose();
            g.mX2Timers[a] = new Timer(x =>
            {
                lock (t.Server)
                {
                    s.Send(3616, new CommonVectorValue());
                    CommonVectorValue b = new CommonVectorValue();
                    b.lstIntValue.AddRange(new[] { 0, a.Balance });
                    b.lstStringValue.Add(a.UserName);
                    t.Send(3555, b);
                }
            }, null, (int)(4000 * TimeScale), Timeout.Infinite);
        }
    }
}
