/*
 * Checks the client's card rules without a server. Hand strings are parsed into card ids and
 * passed to MaubinhChiChecker and PokerData. The returned types, card orders and index lists are
 * then compared with expected values. Every id is rank index times four plus suit, so id % 4 is
 * the suit.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The card rules the client holds: mậu binh chi types, a fouled chi, whole-hand wins, and the
    /// best poker hand of five to seven cards.
    /// </summary>
    public class RulesTests
    {
        /// <summary>"K0 A3 T2": rank (A23456789TJQK) and suit digit; id = rank * 4 + suit.</summary>
        private static List<int> Hand(string cards)
        {
            List<int> ids = new List<int>();
            foreach (string card in cards.Split(' '))
            {
                // For example, "K0" gives 12 * 4 + 0 = 48 and "A3" gives 0 * 4 + 3 = 3.
                ids.Add("A23456789TJQK".IndexOf(card[0]) * 4 + (card[1] - '0'));
            }
            return ids;
        }

        [Theory]
        [InlineData("A0 K1 Q2 J3 90", MaubinhChiChecker.MAU_THAU)]
        [InlineData("A0 A1 K2 Q3 J0", MaubinhChiChecker.DOI)]
        [InlineData("30 31 K2 K3 J0", MaubinhChiChecker.THU)]
        [InlineData("Q0 Q1 Q2 30 51", MaubinhChiChecker.SAM_CO)]
        [InlineData("T0 J1 Q2 K3 A0", MaubinhChiChecker.SANH)]
        [InlineData("A0 21 32 43 50", MaubinhChiChecker.SANH)]
        [InlineData("21 51 81 91 K1", MaubinhChiChecker.THUNG)]
        [InlineData("K0 K1 K2 A0 A1", MaubinhChiChecker.CU_LU)]
        [InlineData("70 71 72 73 20", MaubinhChiChecker.TU_QUY)]
        [InlineData("52 62 72 82 92", MaubinhChiChecker.THUNG_PHA_SANH)]
        [InlineData("Q0 Q1 Q2", MaubinhChiChecker.SAM_CO)]
        [InlineData("Q0 K0 A0", MaubinhChiChecker.MAU_THAU)]
        public void ChiTypes(string cards, int state)
        {
            // The straight cases cover both ace low, A2345, and ace high, TJQKA; with three cards,
            // Q0 K0 A0, same suit and in sequence, still counts as MAU_THAU.
            MaubinhChiChecker.ChiStatus status = MaubinhChiChecker.checkChi(Hand(cards));

            Assert.Equal(state, status.mBinhState);
        }

        [Fact]
        public void ChiCardsThatMakeTheHandComeFirst()
        {
            // mLstCardId keeps only the cards that make the hand, without kickers. The higher pair
            // or the trips come first, and within a rank the higher suit digit comes first, as 31
            // before 30.
            Assert.Equal(Hand("31 30"), MaubinhChiChecker.checkChi(Hand("K2 30 51 31 A0")).mLstCardId);
            Assert.Equal(Hand("K3 K2 31 30"), MaubinhChiChecker.checkChi(Hand("30 K2 J0 31 K3")).mLstCardId);
            Assert.Equal(Hand("K2 K1 K0 A1 A0"), MaubinhChiChecker.checkChi(Hand("A0 K0 A1 K1 K2")).mLstCardId);
        }

        [Fact]
        public void FouledHand()
        {
            List<int> strong = Hand("K0 K1 50 61 72");
            List<int> weak = Hand("50 51 90 T1 Q2");
            List<int> topPairOfAces = Hand("A2 A3 20");

            int stateStrong = MaubinhChiChecker.checkChi(strong).mBinhState;
            int stateWeak = MaubinhChiChecker.checkChi(weak).mBinhState;
            int stateTop = MaubinhChiChecker.checkChi(topPairOfAces).mBinhState;

            // isLung is true when the first chi ranks below the second: kings over fives passes,
            // while fives under kings, or under a three-card pair of aces, fouls.
            Assert.False(MaubinhChiChecker.isLung(strong, stateStrong, weak, stateWeak));
            Assert.True(MaubinhChiChecker.isLung(weak, stateWeak, strong, stateStrong));
            Assert.True(MaubinhChiChecker.isLung(weak, stateWeak, topPairOfAces, stateTop));
            // The state may also be passed as a constant; a pair of kings over a pair of queens
            // does not foul.
            Assert.False(MaubinhChiChecker.isLung(strong, stateStrong, Hand("Q0 Q3 A1"), MaubinhChiChecker.DOI));
        }

        [Theory]
        [InlineData("A0 21 32 43 50 61 72 83 90 T1 J2 Q3 K0", MaubinhChiChecker.SANH_RONG)]
        [InlineData("A1 21 31 41 51 61 71 81 91 T1 J1 Q1 K1", MaubinhChiChecker.RONG_CUON)]
        [InlineData("A0 A1 30 31 50 51 70 71 90 91 J0 J1 K2", MaubinhChiChecker.LUC_PHE_BON)]
        [InlineData("20 50 70 21 41 61 81 T1 33 53 73 93 K3", MaubinhChiChecker.BA_THUNG)]
        [InlineData("A0 21 32 40 51 62 73 80 T1 J2 Q3 K0 A1", MaubinhChiChecker.BA_SANH)]
        [InlineData("A0 A1 K2 K3 30 51 72 93 J0 Q1 52 63 22", MaubinhChiChecker.KHONG_THANG_TRANG)]
        public void WholeHandWins(string cards, int state)
        {
            List<int> hand = Hand(cards);
            // Reversed, so the checker gets the cards in the opposite order to the string; each
            // case must still return all 13 ids.
            hand.Reverse();

            MaubinhChiChecker.ChiStatus status = MaubinhChiChecker.checkThangTrang(hand);

            Assert.Equal(state, status.mBinhState);
            Assert.Equal(13, status.mLstCardId.Count);
        }

        [Fact]
        public void ThreeFlushesAreLaidOutChiByChi()
        {
            // Only three cards are of suit 0, so they must form the first chi at positions 0 to 2,
            // with the two five-card flushes at 3 to 7 and 8 to 12.
            List<int> layout = MaubinhChiChecker.checkThangTrang(Hand("20 50 70 21 41 61 81 T1 33 53 73 93 K3")).mLstCardId;

            Assert.Equal(MaubinhChiChecker.MAU_THAU, MaubinhChiChecker.checkChi(layout.GetRange(0, 3)).mBinhState);
            Assert.Equal(MaubinhChiChecker.THUNG, MaubinhChiChecker.checkChi(layout.GetRange(3, 5)).mBinhState);
            Assert.Equal(MaubinhChiChecker.THUNG, MaubinhChiChecker.checkChi(layout.GetRange(8, 5)).mBinhState);
            Assert.True(layout.GetRange(0, 3).TrueForAll(id => id % 4 == 0));
        }

        [Fact]
        public void PokerFullHouseKeepsAllFive()
        {
            // 50, 51 and 49 are kings (rank 12) and 2 and 1 are aces, so kings full of aces;
            // result[0] is the type, and the entries after it are indices into the input, trips
            // first, then the pair.
            List<int> result = PokerData.findMaxType(new List<int> { 50, 51, 49, 2, 1 });

            Assert.Equal(6, result[0]);
            Assert.Equal(new List<int> { 0, 1, 2 }, Sorted(result.GetRange(1, 3)));
            Assert.Equal(new List<int> { 3, 4 }, Sorted(result.GetRange(4, 2)));
        }

        /// <summary>
        /// Each row gives the type and the five input positions that form it. In "90 91 50 51 20 21
        /// K3" the king at 6 is the kicker over the twos at 4 and 5. In "21 A1 90 72 53 31 41",
        /// positions 0 1 4 5 6 make the ace-low straight.
        /// </summary>
        [Theory]
        [InlineData("A0 K1 90 72 53 33 21", 0, "0 1 2 3 4")]
        [InlineData("A0 A1 90 72 53 33 21", 1, "0 1 2 3 4")]
        [InlineData("90 91 50 51 20 21 K3", 2, "0 1 2 3 6")]
        [InlineData("21 A1 90 72 53 31 41", 4, "0 1 4 5 6")]
        [InlineData("A1 K1 91 51 21 Q2 Q3", 5, "0 1 2 3 4")]
        [InlineData("T2 J2 Q2 K2 A2 A3 A1", 9, "0 1 2 3 4")]
        [InlineData("70 71 72 73 K0 K1 K2", 7, "0 1 2 3 4")]
        public void PokerBestFiveOfSeven(string cards, int type, string indices)
        {
            List<int> result = PokerData.findMaxType(Hand(cards));

            Assert.Equal(type, result[0]);
            Assert.Equal(new List<string>(indices.Split(' ')).ConvertAll(int.Parse), Sorted(result.GetRange(1, 5)));
        }

        private static List<int> Sorted(List<int> list)
        {
            // Sorts in place and returns the same list; GetRange hands it a copy, so the result
            // lists keep their own order.
            list.Sort();
            return list;
        }
    }
}
