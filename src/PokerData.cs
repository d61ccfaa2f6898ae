using System.Collections.Generic;

/// <summary>
/// Poker hand ranking on the client, for highlighting the local player's best five cards.
/// </summary>
public static class PokerData
{
    /// <summary>Type 9, after 8 (straight flush, MaubinhChiChecker.THUNG_PHA_SANH): the royal flush.</summary>
    public const int SANH_CHUA = 9;

    /// <summary>
    /// The best five of the cards given (at least five): the hand type (0 high card … 8 straight
    /// flush, 9 royal flush), then the indices in lstCardId of those five cards, the cards that
    /// make the hand first. {50, 51, 49, 2, 1} (K K K A A) gives {6, 0, 1, 2, 3, 4}.
    /// </summary>
    public static List<int> findMaxType(List<int> lstCardId)
    {
        List<int> bestIndex = null;
        List<int> bestCards = null;
        int n = lstCardId.Count;
        for (int mask = 0; mask < (1 << n); mask++)
        {
            List<int> index = new List<int>();
            for (int i = 0; i < n; i++)
            {
                if ((mask & (1 << i)) != 0)
                {
                    index.Add(i);
                }
            }
            if (index.Count != 5)
            {
                continue;
            }
            List<int> cards = index.ConvertAll(i => lstCardId[i]);
            if (bestCards == null || MaubinhChiChecker.Compare(cards, bestCards) > 0)
            {
                bestIndex = index;
                bestCards = cards;
            }
        }

        List<int> result = new List<int>();
        if (bestCards == null)
        {
            return result;
        }
        List<int> tieBreak;
        MaubinhChiChecker.ChiStatus status = MaubinhChiChecker.Evaluate(bestCards, out tieBreak);
        int type = status.mBinhState;
        if (type == MaubinhChiChecker.THUNG_PHA_SANH && tieBreak[0] == 14)
        {
            type = SANH_CHUA;
        }
        result.Add(type);
        bestIndex.Sort((x, y) => Rank(status.mLstCardId, lstCardId[x]) - Rank(status.mLstCardId, lstCardId[y]));
        result.AddRange(bestIndex);
        return result;
    }

    /// <summary>The cards that make the hand first, in their order, then the kickers, high first.</summary>
    private static int Rank(List<int> making, int cardId)
    {
        int i = making.IndexOf(cardId);
        return i >= 0 ? i : 100 - (cardId / 4 == 0 ? 14 : cardId / 4 + 1);
    }
}
