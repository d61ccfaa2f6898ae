using System;
using System.Collections.Generic;

/// <summary>
/// The mậu binh rules the client holds: the type of one chi, a fouled (lủng) chi, and the
/// whole-hand wins (mậu binh trắng). Card id = rank * 4 + suit, rank 0 = A; the ace ranks high
/// (A-2-3-4-5 is the lowest sảnh) and suits 2 and 3 are the red ones. Chi types follow the poker
/// order, so GameXito names a five-card hand with them too.
/// </summary>
public static class MaubinhChiChecker
{
    public class ChiStatus
    {
        public int mBinhState;
        /// <summary>The cards that make the hand, strongest first; for a whole-hand win the
        /// whole hand in layout order (cards 0-2 the three-card chi, 8-12 the strongest).</summary>
        public List<int> mLstCardId;

        public ChiStatus(int state, List<int> lstCardId)
        {
            mBinhState = state;
            mLstCardId = lstCardId;
        }
    }

    // Chi types (checkChi)
    public const int MAU_THAU = 0;
    public const int DOI = 1;
    public const int THU = 2;
    public const int SAM_CO = 3;
    public const int SANH = 4;
    public const int THUNG = 5;
    public const int CU_LU = 6;
    public const int TU_QUY = 7;
    public const int THUNG_PHA_SANH = 8;

    // Whole-hand results (checkThangTrang); 8 = no whole-hand win, the chi are compared one by one
    public const int KHONG_THANG_TRANG = 8;
    public const int BA_SANH = 10;
    public const int BA_THUNG = 11;
    public const int LUC_PHE_BON = 12;
    public const int DONG_MAU = 13;
    public const int SANH_RONG = 14;
    public const int RONG_CUON = 15;

    // End-game results and the fouled-chi marker
    public const int BINH_LUNG = 22;
    public const int BINH_MAU_THAU = 23;
    public const int LUNG = 99;

    private static readonly Dictionary<int, string[]> sBinhInfo = new Dictionary<int, string[]>
    {
        { MAU_THAU, new string[] { "mb_mauthau", "Mậu thầu" } },
        { DOI, new string[] { "mb_doi", "Đôi" } },
        { THU, new string[] { "mb_thu", "Thú" } },
        { SAM_CO, new string[] { "mb_samco", "Sám cô" } },
        { SANH, new string[] { "mb_sanh", "Sảnh" } },
        { THUNG, new string[] { "mb_thung", "Thùng" } },
        { CU_LU, new string[] { "mb_culu", "Cù lũ" } },
        { TU_QUY, new string[] { "mb_tuquy", "Tứ quý" } },
        { THUNG_PHA_SANH, new string[] { "mb_thungphasanh", "Thùng phá sảnh" } },
        { BA_SANH, new string[] { "mb_basanh", "Ba sảnh" } },
        { BA_THUNG, new string[] { "mb_bathung", "Ba thùng" } },
        { LUC_PHE_BON, new string[] { "mb_lucphebon", "Lục phé bôn" } },
        { DONG_MAU, new string[] { "mb_dongmau", "Đồng màu" } },
        { SANH_RONG, new string[] { "mb_sanhrong", "Sảnh rồng" } },
        { RONG_CUON, new string[] { "mb_rongcuon", "Rồng cuốn" } },
        { BINH_LUNG, new string[] { "mb_binhlung", "Binh lủng" } },
        { BINH_MAU_THAU, new string[] { "mb_mauthau", "Mậu thầu" } },
        { LUNG, new string[] { "mb_binhlung", "Lủng" } },
    };

    public static string getBinhSpriteName(int state)
    {
        string[] info;
        return sBinhInfo.TryGetValue(state, out info) ? info[0] : string.Empty;
    }

    public static string getBinhName(int state)
    {
        string[] info;
        return sBinhInfo.TryGetValue(state, out info) ? info[1] : string.Empty;
    }

    public static ChiStatus checkChi(List<int> cards)
    {
        List<int> tieBreak;
        return Evaluate(cards, out tieBreak);
    }

    /// <summary>
    /// True when the lower chi (which must be weaker) beats the upper one.
    /// </summary>
    public static bool isLung(List<int> upper, int upperState, List<int> lower, int lowerState)
    {
        if (upperState != lowerState)
        {
            return lowerState > upperState;
        }
        return Compare(lower, upper) > 0;
    }

    /// <summary>
    /// The whole-hand win of 13 cards, in any order; KHONG_THANG_TRANG when there is none.
    /// </summary>
    public static ChiStatus checkThangTrang(List<int> cards)
    {
        List<int> sorted = new List<int>(cards);
        sorted.Sort((a, b) => Value(a) != Value(b) ? Value(a) - Value(b) : a - b);
        if (cards.Count == 13)
        {
            bool dragon = IsStraight(sorted);
            if (dragon && SameSuit(sorted))
            {
                return new ChiStatus(RONG_CUON, sorted);
            }
            if (dragon)
            {
                return new ChiStatus(SANH_RONG, sorted);
            }
            if (sorted.TrueForAll(id => id % 4 >= 2) || sorted.TrueForAll(id => id % 4 < 2))
            {
                return new ChiStatus(DONG_MAU, sorted);
            }
            int pairs = 0;
            for (int v = 2; v <= 14; v++)
            {
                pairs += sorted.FindAll(id => Value(id) == v).Count / 2;
            }
            if (pairs >= 6)
            {
                return new ChiStatus(LUC_PHE_BON, sorted);
            }
            List<int> rows = FindThreeRows(sorted, SameSuit);
            if (rows != null)
            {
                return new ChiStatus(BA_THUNG, rows);
            }
            rows = FindThreeRows(sorted, IsStraight);
            if (rows != null)
            {
                return new ChiStatus(BA_SANH, rows);
            }
        }
        return new ChiStatus(KHONG_THANG_TRANG, new List<int>(cards));
    }

    /// <summary>
    /// Compares two chi (or poker hands): type first, then the ranks that decide a tie.
    /// </summary>
    internal static int Compare(List<int> a, List<int> b)
    {
        List<int> tieA, tieB;
        int stateA = Evaluate(a, out tieA).mBinhState;
        int stateB = Evaluate(b, out tieB).mBinhState;
        if (stateA != stateB)
        {
            return stateA - stateB;
        }
        for (int i = 0; i < tieA.Count && i < tieB.Count; i++)
        {
            if (tieA[i] != tieB[i])
            {
                return tieA[i] - tieB[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// The type of 3 or 5 cards; tieBreak gets the deciding ranks (2..14), strongest first.
    /// Sảnh and thùng count only with five cards.
    /// </summary>
    internal static ChiStatus Evaluate(List<int> cards, out List<int> tieBreak)
    {
        List<int> sorted = new List<int>(cards);
        // Bigger groups first, then higher ranks: K K K A A gives K K K A A.
        sorted.Sort((a, b) =>
        {
            int c = Count(cards, b) - Count(cards, a);
            return c != 0 ? c : (Value(b) != Value(a) ? Value(b) - Value(a) : b - a);
        });
        tieBreak = new List<int>();
        foreach (int id in sorted)
        {
            if (!tieBreak.Contains(Value(id)))
            {
                tieBreak.Add(Value(id));
            }
        }
        int count1 = sorted.Count > 0 ? Count(cards, sorted[0]) : 0;
        int count2 = count1 < sorted.Count ? Count(cards, sorted[count1]) : 0;
        bool five = cards.Count == 5;
        bool flush = five && SameSuit(cards);
        bool straight = five && IsStraight(cards);
        if (straight && tieBreak[0] == 14 && tieBreak[1] == 5)
        {
            // A-2-3-4-5: the ace counts as one
            sorted.Add(sorted[0]);
            sorted.RemoveAt(0);
            tieBreak.RemoveAt(0);
        }

        int state;
        if (straight && flush)
        {
            state = THUNG_PHA_SANH;
        }
        else if (count1 == 4)
        {
            state = TU_QUY;
        }
        else if (count1 == 3 && count2 == 2)
        {
            state = CU_LU;
        }
        else if (flush)
        {
            state = THUNG;
        }
        else if (straight)
        {
            state = SANH;
        }
        else if (count1 == 3)
        {
            state = SAM_CO;
        }
        else if (count1 == 2)
        {
            state = count2 == 2 ? THU : DOI;
        }
        else
        {
            state = MAU_THAU;
        }

        List<int> making = sorted;
        if (state != THUNG_PHA_SANH && state != CU_LU && state != THUNG && state != SANH)
        {
            making = sorted.FindAll(id => Count(cards, id) >= 2);
        }
        return new ChiStatus(state, making);
    }

    /// <summary>
    /// Splits 13 cards into a 3-card chi and two 5-card chi that each pass isRow; the result is
    /// in layout order (the 3-card chi, the weaker 5, the stronger 5), or null.
    /// </summary>
    private static List<int> FindThreeRows(List<int> cards, Predicate<List<int>> isRow)
    {
        int all = (1 << 13) - 1;
        for (int top = 0; top <= all; top++)
        {
            if (BitCount(top) != 3 || !isRow(Pick(cards, top)))
            {
                continue;
            }
            int rest = all ^ top;
            for (int middle = rest; middle > 0; middle = (middle - 1) & rest)
            {
                if (BitCount(middle) != 5)
                {
                    continue;
                }
                List<int> rowA = Pick(cards, middle);
                List<int> rowB = Pick(cards, rest ^ middle);
                if (isRow(rowA) && isRow(rowB))
                {
                    List<int> result = Pick(cards, top);
                    bool aFirst = Compare(rowA, rowB) <= 0;
                    result.AddRange(aFirst ? rowA : rowB);
                    result.AddRange(aFirst ? rowB : rowA);
                    return result;
                }
            }
        }
        return null;
    }

    private static List<int> Pick(List<int> cards, int mask)
    {
        List<int> picked = new List<int>();
        for (int i = 0; i < cards.Count; i++)
        {
            if ((mask & (1 << i)) != 0)
            {
                picked.Add(cards[i]);
            }
        }
        return picked;
    }

    private static int BitCount(int mask)
    {
        int n = 0;
        for (; mask != 0; mask &= mask - 1)
        {
            n++;
        }
        return n;
    }

    /// <summary>2 = 2 … 13 = K, 14 = A.</summary>
    private static int Value(int cardId)
    {
        int rank = cardId / 4;
        return rank == 0 ? 14 : rank + 1;
    }

    private static int Count(List<int> cards, int cardId)
    {
        return cards.FindAll(id => Value(id) == Value(cardId)).Count;
    }

    private static bool SameSuit(List<int> cards)
    {
        return cards.TrueForAll(id => id % 4 == cards[0] % 4);
    }

    /// <summary>Distinct consecutive ranks; the ace is high or low (Q-K-A, A-2-3).</summary>
    private static bool IsStraight(List<int> cards)
    {
        List<int> values = new List<int>();
        foreach (int id in cards)
        {
            if (values.Contains(Value(id)))
            {
                return false;
            }
            values.Add(Value(id));
        }
        values.Sort();
        int n = values.Count;
        if (values[n - 1] - values[0] == n - 1)
        {
            return true;
        }
        // Ace low: A-2-3-4-5 and its 3-card form A-2-3
        return values[n - 1] == 14 && values[n - 2] == n && values[0] == 2;
    }
}
