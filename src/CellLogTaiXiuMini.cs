/*
 * Copies one log entry onto a row of labels. Four text fields are shown as given, and the three
 * Koin amounts go through BemUtil.FormatCurrency first.
 */
using UnityEngine;

public class CellLogTaiXiuMini : MonoBehaviour
{
    public UILabel mLblIdx, mLblTime, mLblCuaDat, mLblResult;
    public UILabel mLblKoinBet, mLblKoinReturn, mLblKoinWin;

    // Use this for initialization
    void Start()
    {
    }

    public void SetData(PanelLogTaiXiuMini.LogTaiXiu item)
    {
        // Index, time, bet side and result arrive as strings and are not reformatted.
        mLblIdx.text = item.mIdx;
        mLblTime.text = item.mTime;
        mLblCuaDat.text = item.mCuaDat;
        mLblResult.text = item.mResult;

        mLblKoinBet.text = BemUtil.FormatCurrency(item.mKoinBet);
        mLblKoinReturn.text = BemUtil.FormatCurrency(item.mKoinReturn);
        mLblKoinWin.text = BemUtil.FormatCurrency(item.mKoinWin);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
