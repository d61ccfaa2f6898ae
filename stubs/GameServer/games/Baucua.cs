// Part of the game server stand-in: bầu cua (baucua), a dice game at a table (its round: DiceGame
// in Xocdia.cs). Doors 0 hươu, 1 bầu, 2 gà, 3 cá, 4 cua, 5 tôm; three dice, each face 1-6 (face f
// is door f - 1); a stake wins as much again for each die that shows its door. The draw is the
// three faces as decimal digits (352); the history (209) is the past draws, oldest first.
using System;
using System.Linq;
using rallator.proto;

namespace GameServer
{
    public class Baucua : DiceGame
    {
        protected override int Doors { get { return 6; } }
        protected override int BetTime { get { return 15; } }

        protected override int Draw(Random random)
        {
            return 100 * random.Next(1, 7) + 10 * random.Next(1, 7) + random.Next(1, 7);
        }

        static int[] Dice(int point)
        {
            return new[] { point / 100, point / 10 % 10, point % 10 };
        }

        protected override long Payout(int point, int door, long stake)
        {
            int n = Dice(point).Count(x => x == door + 1);
            return n == 0 ? 0 : stake * (1 + n);
        }

        protected override string Describe(int point)
        {
            return string.Join("-", Dice(point));
        }

        protected override CommonVectorValue HistoryReply()
        {
            CommonVectorValue r = new CommonVectorValue();
            r.lstIntValue.AddRange(mHistory.Select(x => (long)x));
            return r;
        }
    }
}
