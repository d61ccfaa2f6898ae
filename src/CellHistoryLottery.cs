/*
 * Fills one row of the lottery bet history list from a PanelHistoryLottery.HistoryLottery record,
 * copying time, content and formatted stake, and choosing the win column's text and colour from
 * the sign of mKoinWin.
 */
using UnityEngine;

public class CellHistoryLottery : MonoBehaviour
{
    public UILabel mLblTime;
    public UILabel mLblContent;
    public UILabel mLblKoinBet;
    public UILabel mLblKoinWin;
    private Color colorYellow = new Color(0.933333333f, 0.9098039f, 0.01568627f);

    // Use this for initialization
    void Start()
    {

    }

    public void SetData(PanelHistoryLottery.HistoryLottery item)
    {
        mLblTime.text = item.mTime;
        mLblContent.text = item.mContent;
        mLblKoinBet.text = RallatorUtil.FormatCurrency(item.mKoinBet);

        string str = string.Empty;
        
        // A negative mKoinWin shows a fixed losing text and zero shows a fixed no-result text,
        // both in white; only a positive amount is formatted and shown in yellow.
        if(item.mKoinWin < 0)
        {
            str = "Thua";
            mLblKoinWin.color = Color.white;
        }
        else if (item.mKoinWin == 0)
        {
            str = "Chưa có kết quả";
            mLblKoinWin.color = Color.white;
        }
        else
        {
            str = RallatorUtil.FormatCurrency(item.mKoinWin);
            mLblKoinWin.color = colorYellow;
        }

        mLblKoinWin.text = str;
    }
}
