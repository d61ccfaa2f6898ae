// Part of the game server stand-in: tài xỉu mini (taixiusv), one round for the whole server that
// runs on a timer while someone has the mini game open (Help.TxMiniPlayers, 322 join / 321 leave):
// betting (320, event 384: the round), shaking (249, event 383), the result (247, event 385: the
// dice, that player's winnings, his koin in the game) and the past rounds (319, event 386). The
// game keeps its own koin of each player, moved in and out of the balance (3520, event 387). A bet
// (246, event 388) goes on tài (1: a total of 11 or more) or xỉu (0), one side a round, and wins as
// much again; the others see it (255, event 3891). Also: the state on joining (248, event 382), a
// round's bets (323, event 389), the player's log (23802, event 381) and the day's top (3539).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using rallator.proto;

namespace GameServer
{
    public class TaiXiuMini
    {
        const int RESULT = 247, SHAKING = 249, BETTING = 320;
        const int BET_TIME = 40, SHAKE_TIME = 5, RESULT_TIME = 10;
        const int TAI = 1, XIU = 0;
        const int HISTORY = 20, LOG = 20, TOP = 10;

        class Bet
        {
            public Account User;
            public int Side;
            public long Koin, Balance, Time;
        }

        class Round
        {
            public int Id, Point = -1;
            public long Time;
            public readonly List<Bet> Bets = new List<Bet>();
        }

        // One line of a player's log: the round, its time, the side, the stake, what came back.
        class Log
        {
            public Round Round;
            public int Side;
            public long Koin, Back;
        }

        static readonly ConditionalWeakTable<Server, TaiXiuMini> sGames = new ConditionalWeakTable<Server, TaiXiuMini>();

        Server mServer;
        Timer mTimer;
        int mState = -1;
        DateTime mStateEnd;
        Round mRound;
        // Past rounds, oldest first.
        readonly List<Round> mRounds = new List<Round>();
        readonly Dictionary<Account, long> mKoin = new Dictionary<Account, long>();
        readonly Dictionary<Account, List<Log>> mLogs = new Dictionary<Account, List<Log>>();
        // The koin each player won (or lost) by day, "dd-MM-yyyy".
        readonly Dictionary<string, Dictionary<Account, long>> mDays = new Dictionary<string, Dictionary<Account, long>>();

        static TaiXiuMini Of(Server server)
        {
            return sGames.GetValue(server, x => new TaiXiuMini { mServer = x });
        }

        long KoinOf(Account a)
        {
            long koin;
            mKoin.TryGetValue(a, out koin);
            return koin;
        }

        IEnumerable<Session> Players
        {
            get { return Help.TxMiniPlayers.Where(s => s.Server == mServer).ToList(); }
        }

        void Later(int seconds, Action next)
        {
            mStateEnd = DateTime.UtcNow.AddSeconds(seconds * DiceGame.TimeScale);
            if (mTimer != null)
                mTimer.Dispose();
            mTimer = new Timer(x => { lock (mServer) { next(); } }, null, (int)(seconds * 1000 * DiceGame.TimeScale), Timeout.Infinite);
        }

        void Send(int serviceId, object message)
        {
            foreach (Session s in Players)
                s.Send(serviceId, message);
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        // force: someone is opening the game.
        void StartRound(bool force = false)
        {
            if (!force && !Players.Any())
            {
                mState = -1;
                return;
            }
            mState = BETTING;
            mRound = new Round { Id = mRounds.Count == 0 ? 1 : mRounds[mRounds.Count - 1].Id + 1, Time = Now() };
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(mRound.Id);
            Send(320, r);
            Later(BET_TIME, Shake);
        }

        void Shake()
        {
            mState = SHAKING;
            Send(249, null);
            Later(SHAKE_TIME, Result);
        }

        static bool IsTai(int point)
        {
            return point / 100 + point / 10 % 10 + point % 10 >= 11;
        }

        long Stake(Account a, int side)
        {
            return mRound.Bets.Where(b => b.User == a && b.Side == side).Sum(b => b.Koin);
        }

        void Result()
        {
            mState = RESULT;
            Random random = mServer.Random;
            mRound.Point = 100 * random.Next(1, 7) + 10 * random.Next(1, 7) + random.Next(1, 7);
            int win = IsTai(mRound.Point) ? TAI : XIU;
            mRounds.Add(mRound);
            string day = DateTime.Now.ToString("dd-MM-yyyy");
            if (!mDays.ContainsKey(day))
                mDays[day] = new Dictionary<Account, long>();
            Dictionary<Account, long> change = new Dictionary<Account, long>();
            foreach (Account a in mRound.Bets.Select(b => b.User).Distinct())
            {
                int side = mRound.Bets.First(b => b.User == a).Side;
                long koin = Stake(a, side);
                long back = side == win ? 2 * koin : 0;
                mKoin[a] = KoinOf(a) + back;
                change[a] = back - koin;
                long total;
                mDays[day].TryGetValue(a, out total);
                mDays[day][a] = total + back - koin;
                if (!mLogs.ContainsKey(a))
                    mLogs[a] = new List<Log>();
                mLogs[a].Insert(0, new Log { Round = mRound, Side = side, Koin = koin, Back = back });
            }
            foreach (Session s in Players)
            {
                long money;
                change.TryGetValue(s.User, out money);
                GambPlayerResult p = new GambPlayerResult();
                p.username = s.User.UserName;
                p.point = mRound.Point;
                p.money = money;
                p.balance = KoinOf(s.User);
                s.Send(247, p);
            }
            CommonVectorValue h = History();
            h.lstIntValue.Add(mRound.Point);
            Send(319, h);
            Later(RESULT_TIME, () => StartRound());
        }

        // The last rounds: round, draw, a pair each.
        CommonVectorValue History()
        {
            CommonVectorValue r = new CommonVectorValue();
            foreach (Round x in mRounds.Skip(Math.Max(0, mRounds.Count - HISTORY)))
                r.lstIntValue.AddRange(new long[] { x.Id, x.Point });
            return r;
        }

        // The state to the one who opens the game: the times (betting * 1000000 + shaking * 1000 +
        // result), the round, the players and koin on tài and xỉu with his own stakes, the state and
        // its milliseconds left, his koin in the game, the past rounds and the last one's time.
        [Service(322)]
        static void Join(Session s)
        {
            if (s.User == null)
                return;
            TaiXiuMini g = Of(s.Server);
            if (g.mState == -1)
                g.StartRound(true);
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(BET_TIME * 1000000 + SHAKE_TIME * 1000 + RESULT_TIME);
            r.lstIntValue.Add(g.mRound.Id);
            r.lstIntValue.Add(g.mRound.Bets.Where(b => b.Side == TAI).Select(b => b.User).Distinct().Count());
            r.lstIntValue.Add(g.mRound.Bets.Where(b => b.Side == XIU).Select(b => b.User).Distinct().Count());
            r.lstIntValue.Add(g.Stake(s.User, TAI));
            r.lstIntValue.Add(g.mRound.Bets.Where(b => b.Side == TAI).Sum(b => b.Koin));
            r.lstIntValue.Add(g.Stake(s.User, XIU));
            r.lstIntValue.Add(g.mRound.Bets.Where(b => b.Side == XIU).Sum(b => b.Koin));
            r.lstIntValue.Add(g.mState);
            r.lstIntValue.Add((long)Math.Max(0, (g.mStateEnd - DateTime.UtcNow).TotalMilliseconds / DiceGame.TimeScale));
            r.lstIntValue.Add(g.KoinOf(s.User));
            if (g.mRounds.Count > 0)
            {
                r.lstIntValue.AddRange(g.History().lstIntValue);
                r.lstIntValue.Add(g.mRounds[g.mRounds.Count - 1].Time);
            }
            s.Send(248, r);
        }

        // Ints: the side (1 tài, 0 xỉu), the koin. Event 388: the side, his stake on it, the koin
        // on tài and xỉu, the players on each, his koin in the game, the bet.
        [Service(246)]
        static void BetRequest(Session s, CommonVectorValue req)
        {
            TaiXiuMini g = Of(s.Server);
            if (s.User == null || req.lstIntValue.Count < 2)
                return;
            int side = req.lstIntValue[0] == XIU ? XIU : TAI;
            long koin = req.lstIntValue[1];
            if (g.mState != BETTING)
            {
                s.Refuse("Đã hết thời gian đặt cửa");
                return;
            }
            if (koin <= 0 || koin > g.KoinOf(s.User))
            {
                s.Refuse("Koin chơi tài xỉu mini không đủ");
                return;
            }
            if (g.Stake(s.User, 1 - side) > 0)
            {
                s.Refuse("Mỗi phiên chỉ được đặt một cửa");
                return;
            }
            g.mKoin[s.User] = g.KoinOf(s.User) - koin;
            g.mRound.Bets.Add(new Bet { User = s.User, Side = side, Koin = koin, Balance = g.KoinOf(s.User), Time = Now() });
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(new[] { side, g.Stake(s.User, side),
                g.mRound.Bets.Where(b => b.Side == TAI).Sum(b => b.Koin), g.mRound.Bets.Where(b => b.Side == XIU).Sum(b => b.Koin),
                g.mRound.Bets.Where(b => b.Side == TAI).Select(b => b.User).Distinct().Count(),
                g.mRound.Bets.Where(b => b.Side == XIU).Select(b => b.User).Distinct().Count(),
                g.KoinOf(s.User), koin });
            s.Send(246, r);
            // The bet to the others: names and koin on xỉu, -1, those on tài.
            CommonVectorValue o = new CommonVectorValue();
            o.lstStringValue.AddRange(side == XIU ? new[] { s.User.ScreenName, "-1" } : new[] { "-1", s.User.ScreenName });
            o.lstIntValue.AddRange(side == XIU ? new[] { koin, -1 } : new[] { -1, koin });
            foreach (Session x in g.Players.Where(x => x != s))
                x.Send(255, o);
        }

        // Ints: the koin, 1 into the game or 0 out of it. Event 387: the koin in the game, the
        // balance.
        [Service(3520)]
        static void Transfer(Session s, CommonVectorValue req)
        {
            TaiXiuMini g = Of(s.Server);
            if (s.User == null || req.lstIntValue.Count < 2)
                return;
            long koin = req.lstIntValue[0];
            bool into = req.lstIntValue[1] == 1;
            if (koin <= 0 || koin > (into ? s.User.Balance : g.KoinOf(s.User)))
            {
                s.Refuse("Số Koin không hợp lệ");
                return;
            }
            s.User.Balance += into ? -koin : koin;
            g.mKoin[s.User] = g.KoinOf(s.User) + (into ? koin : -koin);
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(new[] { g.KoinOf(s.User), s.User.Balance });
            s.Send(3520, r);
        }

        // String: the day, "dd-MM-yyyy". The players who won most that day: names; rank and koin.
        [Service(3539)]
        static void TopByDate(Session s, CommonVectorValue req)
        {
            TaiXiuMini g = Of(s.Server);
            Dictionary<Account, long> day;
            CommonVectorValue r = new CommonVectorValue();
            if (req.lstStringValue.Count > 0 && g.mDays.TryGetValue(req.lstStringValue[0], out day))
            {
                int rank = 0;
                foreach (KeyValuePair<Account, long> x in day.Where(x => x.Value > 0).OrderByDescending(x => x.Value).Take(TOP))
                {
                    r.lstStringValue.Add(x.Key.ScreenName);
                    r.lstIntValue.AddRange(new[] { ++rank, x.Value });
                }
            }
            s.Send(3539, r);
        }

        // The player's rounds, newest first; eight ints each (the line, the round, its time, the
        // side, the koin won, the koin back, the stake, the draw) and three strings (the side, the
        // dice, "").
        [Service(23802)]
        static void PlayerLog(Session s)
        {
            TaiXiuMini g = Of(s.Server);
            List<Log> logs;
            CommonVectorValue r = new CommonVectorValue();
            if (s.User != null && g.mLogs.TryGetValue(s.User, out logs))
            {
                int n = logs.Count;
                foreach (Log l in logs.Take(LOG))
                {
                    int p = l.Round.Point;
                    r.lstIntValue.AddRange(new long[] { n--, l.Round.Id, l.Round.Time, l.Side, l.Back - l.Koin, l.Back, l.Koin, p });
                    r.lstStringValue.AddRange(new[] { l.Side == TAI ? "Tài" : "Xỉu",
                        string.Format("{0}-{1}-{2} {3}", p / 100, p / 10 % 10, p % 10, IsTai(p) ? "Tài" : "Xỉu"), string.Empty });
                }
            }
            s.Send(23802, r);
        }

        // Int: the round. Event 389: the round, then each bet on tài (its time, koin, the koin
        // left in the game), -1, each bet on xỉu; the names likewise, split by "-1".
        [Service(323)]
        static void RoundDetail(Session s, CommonVectorValue req)
        {
            TaiXiuMini g = Of(s.Server);
            if (req.lstIntValue.Count == 0)
                return;
            long id = req.lstIntValue[0];
            Round round = g.mRound != null && g.mRound.Id == id ? g.mRound : g.mRounds.FirstOrDefault(x => x.Id == id);
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(id);
            foreach (int side in new[] { TAI, XIU })
            {
                if (side == XIU)
                {
                    r.lstIntValue.Add(-1);
                    r.lstStringValue.Add("-1");
                }
                if (round == null)
                    continue;
                foreach (Bet b in round.Bets.Where(x => x.Side == side))
                {
                    r.lstIntValue.AddRange(new[] { b.Time, b.Koin, b.Balance });
                    r.lstStringValue.Add(b.User.ScreenName);
                }
            }
            s.Send(323, r);
        }
    }
}
