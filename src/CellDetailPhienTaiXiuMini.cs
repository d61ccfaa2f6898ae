/*
 * Fills one row of a tài xỉu mini round's detail: time, player name, and the staked and returned
 * koin, formatted as currency.
 */
using UnityEngine;

public class CellDetailPhienTaiXiuMini : MonoBehaviour
{
    public UILabel mLblTime, mLblName, mLblKoinBet, mLblKoinReturn;

    public void SetData(PanelDetailPhienTaiXiuMini.DetailTaiXiu item)
    {
        mLblTime.text = item.mTime;
        mLblName.text = item.mName;
        mLblKoinBet.text = BemUtil.FormatCurrency(item.mKoinBet);
        mLblKoinReturn.text = BemUtil.FormatCurrency(item.mKoinReturn);
    }
}
