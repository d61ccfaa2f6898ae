using System.Collections.Generic;

/// <summary>
/// One player's chi in the compare-chi event (262): the chi type, the koin won or lost on it and
/// its cards.
/// </summary>
public class MaubinhChiResult
{
    public string mUsername;
    public int mTypeChi;
    public long mDiffKoin;
    public List<int> mLstCardId = new List<int>();

    public MaubinhChiResult(string username, int typeChi, long diffKoin)
    {
        mUsername = username;
        mTypeChi = typeChi;
        mDiffKoin = diffKoin;
    }
}
