/*
 * Shows one jackpot prize's condition and prize text as given.
 */
using UnityEngine;

public class CellJackpot : MonoBehaviour
{
    public UILabel mLblCondition, mLblKoinPrize;

    public void SetData(PanelJackpot.JackpotPrize item)
    {
        mLblCondition.text = item.mCondition;
        mLblKoinPrize.text = item.mKoinPrize;
    }
}
