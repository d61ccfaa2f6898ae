// Part of the game server stand-in: tài xỉu at a table (taixiu, GameTaiXiu), a dice game whose round
// is DiceGame's (Xocdia.cs). Gates 0 tài (a total of 11-17), 1 xỉu (4-10); three of a kind (3, 18)
// is neither. A winning stake wins as much again. The draw is the three dice as decimal digits; the
// history (209) is the past dice, three a round, oldest first.
using System;
using System.Linq;
using rallator.proto;

namespace GameServer
{
    public class TaiXiu : DiceGame
    {
        protected override int Doors { get { return 2; } }
        protected override int BetTime { get { return 15; } }

        protected override int Draw(Random random)
        {
            return 100 * random.Next(1, 7) + 10 * random.Next(1, 7) + random.Next(1, 7);
        }

        static int Sum(int point)
        {
            return point / 100 + point / 10 % 10 + point % 10;
        }

        protected override long Payout(int point, int door, long stake)
        {
            int sum = Sum(point);
            int gate = sum >= 11 && sum <= 17 ? 0 : sum >= 4 && sum <= 10 ? 1 : -1;
            return gate == door ? 2 * stake : 0;
        }

        protected override string Describe(int point)
        {
            return point / 100 + "-" + point / 10 % 10 + "-" + point % 10;
        }

        protected override CommonVectorValue HistoryReply()
        {
            CommonVectorValue r = new CommonVectorValue();
            foreach (int point in mHistory)
                r.lstIntValue.AddRange(new long[] { point / 100, point / 10 % 10, point % 10 });
            return r;
        }
    }
}
