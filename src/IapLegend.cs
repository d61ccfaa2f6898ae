/*
 * Holds a pair of koin amounts, mKoinOld and mKoinKm, each defaulting to 1.
 */
using UnityEngine;

public class IapLegend
{
    public long mKoinOld = 1;
    public long mKoinKm = 1;

	public IapLegend(long koinOld, long koinKm)
    {
        mKoinOld = koinOld;
        mKoinKm = koinKm;
    }
}
