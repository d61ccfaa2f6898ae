// Stand-in for the game server: the lottery (xổ số). The server draws each day's 27 numbers of its
// own once the day is over; bets on lô, đề, ba càng and lô xiên (1102) take koin for today's draw;
// results by date (1100), the reward of drawn bets (1104), tops (1105) and the player's history (1106).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using rallator.proto;

namespace GameServer
{
    public static class Lottery
    {
        // The server's clock (a test may move it on).
        public static Func<DateTime> Now = () => DateTime.Now;
        public const long KOIN_START_LO = 1000, KOIN_START_DE = 1000;
        // Lô pays 7/2 a hit; xiên 2, 3, 4; đề; ba càng.
        static readonly long[] Rates = { 7, 2, 10, 40, 100, 70, 400 };
        // Prizes (đặc biệt ... bảy): how many numbers, how many digits.
        static readonly int[,] Prizes = { { 1, 5 }, { 1, 5 }, { 2, 5 }, { 6, 5 }, { 4, 4 }, { 6, 4 }, { 3, 3 }, { 4, 2 } };
        const int DAYS_SHOWN = 30;
        const string DATE = "dd/MM/yyyy";
        static readonly string[] Kinds = { "Lô", "Đề", "Ba càng" };

        class Bet
        {
            public Account User;
            public DateTime Day, Time;
            public int Type;
            public long Koin, Win = -1;
            public int[] Numbers;
            public bool Paid;

            public string Text
            {
                get { return (Type == 0 && Numbers.Length > 1 ? "Lô xiên " + Numbers.Length : Kinds[Type]) + " " + string.Join(", ", Numbers.Select(n => n.ToString(Type == 2 ? "000" : "00"))); }
            }
        }

        static readonly Dictionary<DateTime, string[][]> sDraws = new Dictionary<DateTime, string[][]>();
        static readonly List<Bet> sBets = new List<Bet>();
        static readonly Random sRandom = new Random();

        static DateTime Today
        {
            get { return Now().Date; }
        }

        // The numbers of a day that is over, drawn the first time they are asked for.
        static string[][] Draw(DateTime day)
        {
            if (day >= Today)
                return null;
            string[][] d;
            if (!sDraws.TryGetValue(day, out d))
            {
                d = new string[8][];
                for (int p = 0; p < 8; p++)
                {
                    d[p] = new string[Prizes[p, 0]];
                    for (int i = 0; i < d[p].Length; i++)
                        d[p][i] = sRandom.Next((int)Math.Pow(10, Prizes[p, 1])).ToString(new string('0', Prizes[p, 1]));
                }
                sDraws[day] = d;
            }
            return d;
        }

        // What a bet wins once its day is drawn, else -1.
        static long Win(Bet b)
        {
            string[][] d = Draw(b.Day);
            if (d == null)
                return -1;
            List<int> lo = d.SelectMany(p => p).Select(n => int.Parse(n.Substring(n.Length - 2))).ToList();
            int special = int.Parse(d[0][0]);
            if (b.Type == 1)
                return special % 100 == b.Numbers[0] ? b.Koin * Rates[5] : 0;
            if (b.Type == 2)
                return special % 1000 == b.Numbers[0] ? b.Koin * Rates[6] : 0;
            if (b.Numbers.Length == 1)
                return b.Koin * Rates[0] * lo.Count(n => n == b.Numbers[0]) / Rates[1];
            return b.Numbers.All(lo.Contains) ? b.Koin * Rates[b.Numbers.Length] : 0;
        }

        // Ints: bets open, start koin of lô and đề, lô rate (numerator, denominator), xiên 2-4, đề,
        // ba càng; strings: the day before, the day, the day after, then each prize's numbers, "-1"
        // between prizes.
        [Service(1100)]
        static void Result(Session s, CommonVectorValue req)
        {
            DateTime day;
            if (!DateTime.TryParseExact(req.lstStringValue.FirstOrDefault() ?? string.Empty, DATE, CultureInfo.InvariantCulture, DateTimeStyles.None, out day) || day > Today)
                day = Today;
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(new long[] { 1, KOIN_START_LO, KOIN_START_DE });
            r.lstIntValue.AddRange(Rates);
            r.lstStringValue.Add(day > Today.AddDays(-DAYS_SHOWN) ? day.AddDays(-1).ToString(DATE) : string.Empty);
            r.lstStringValue.Add(day.ToString(DATE));
            r.lstStringValue.Add(day < Today ? day.AddDays(1).ToString(DATE) : string.Empty);
            string[][] d = Draw(day);
            if (d != null)
                for (int p = 0; p < 8; p++)
                {
                    if (p > 0)
                        r.lstStringValue.Add("-1");
                    r.lstStringValue.AddRange(d[p]);
                }
            s.Send(1100, r);
        }

        // Ints: kind (0 lô, 1 đề, 2 ba càng), koin, the numbers (two to four for lô xiên).
        // Reply: the balance; the message.
        [Service(1102)]
        static void PlaceBet(Session s, CommonVectorValue req)
        {
            if (s.User == null)
                return;
            List<long> v = req.lstIntValue;
            Bet b = new Bet { User = s.User, Day = Today, Time = Now(), Type = (int)v[0], Koin = v[1], Numbers = v.Skip(2).Select(n => (int)n).ToArray() };
            long min = b.Type == 0 && b.Numbers.Length == 1 ? KOIN_START_LO : KOIN_START_DE;
            string msg;
            if (b.Numbers.Length == 0 || b.Numbers.Length > (b.Type == 0 ? 4 : 1) || b.Numbers.Distinct().Count() != b.Numbers.Length
                || b.Numbers.Any(n => n < 0 || n > (b.Type == 2 ? 999 : 99)))
                msg = "Số đặt cược không hợp lệ.";
            else if (b.Koin < min)
                msg = "Số koin đặt cược tối thiểu là " + Money.Koin(min) + ".";
            else if (b.Koin > s.User.Balance)
                msg = "Bạn không đủ koin để đặt cược.";
            else
            {
                s.User.Balance -= b.Koin;
                sBets.Add(b);
                msg = "Đặt cược thành công: " + b.Text + ", " + Money.Koin(b.Koin) + " koin. Kết quả có sau khi quay thưởng ngày " + b.Day.ToString(DATE) + ".";
            }
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(s.User.Balance);
            r.lstStringValue.Add(msg);
            s.Send(1102, r);
        }

        // Pays the wins of the player's drawn bets not yet paid. Reply: the balance, the reward;
        // the message.
        [Service(1104)]
        static void Reward(Session s)
        {
            if (s.User == null)
                return;
            long total = 0;
            foreach (Bet b in sBets.Where(x => x.User == s.User && !x.Paid && Draw(x.Day) != null))
            {
                b.Win = Win(b);
                b.Paid = true;
                total += b.Win;
            }
            s.User.Balance += total;
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.Add(s.User.Balance);
            r.lstIntValue.Add(total);
            r.lstStringValue.Add(total > 0 ? "Chúc mừng! Bạn nhận được " + Money.Koin(total) + " koin tiền thưởng xổ số." : "Bạn không có tiền thưởng xổ số nào để nhận.");
            s.Send(1104, r);
        }

        // Int 0 with the day (yyyy/MM/dd), or int 1 for all time. Reply: each winner's koin; a
        // title, then name, bet and an empty string a winner.
        [Service(1105)]
        static void Top(Session s, CommonVectorValue req)
        {
            bool allTime = req.lstIntValue.Count > 0 && req.lstIntValue[0] == 1;
            DateTime day = Today;
            if (!allTime)
                DateTime.TryParseExact(req.lstStringValue.FirstOrDefault() ?? string.Empty, "yyyy/MM/dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day);
            var winners = sBets.Where(b => (allTime || b.Day == day) && Win(b) > 0).GroupBy(b => b.User)
                .Select(g => new { g.Key.ScreenName, Win = g.Sum(Win), Best = g.OrderByDescending(Win).First().Text })
                .OrderByDescending(w => w.Win).Take(20).ToList();
            CommonVectorValue r = new CommonVectorValue();
            r.lstStringValue.Add(allTime ? "Top mọi thời điểm" : "Top ngày " + day.ToString(DATE));
            foreach (var w in winners)
            {
                r.lstIntValue.Add(w.Win);
                r.lstStringValue.AddRange(new[] { w.ScreenName, w.Best, string.Empty });
            }
            s.Send(1105, r);
        }

        // The player's bets, newest first: koin and win (0 not drawn yet, below 0 lost) a bet; time
        // and bet a bet.
        [Service(1106)]
        static void History(Session s)
        {
            if (s.User == null)
                return;
            CommonVectorValue r = new CommonVectorValue();
            foreach (Bet b in sBets.Where(x => x.User == s.User).OrderByDescending(x => x.Time))
            {
                long win = Win(b);
                r.lstIntValue.AddRange(new[] { b.Koin, win < 0 ? 0 : win == 0 ? -b.Koin : win });
                r.lstStringValue.AddRange(new[] { b.Time.ToString(DATE + " HH:mm"), b.Text });
            }
            s.Send(1106, r);
        }
    }
}
