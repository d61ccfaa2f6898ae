/*
 * Shows one jackpot winner row: player name, time, and the won koin formatted as currency.
 */
using UnityEngine;

public class CellJackpotWinner : MonoBehaviour
{
    public UILabel mLblName, mLblTime, mLblKoin;

    public void SetData(PanelJackpotLog.JackpotWinner item)
    {
        mLblName.text = item.mPlayerName;
        mLblTime.text = item.mTime;
        mLblKoin.text = BemUtil.FormatCurrency(item.mKoin);
    }
}
