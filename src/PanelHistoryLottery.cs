/*
 * Shows the lottery bet history in a scroll view: ShowData builds a pooled list whose rows come
 * from the CellHistoryLottery prefab and are filled through CellHistoryLottery.SetData.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelHistoryLottery : MonoBehaviour
{
    /// <summary>
    /// One history row; the cell reads mKoinWin as negative, zero or positive to choose what it
    /// shows.
    /// </summary>
    public class HistoryLottery
    {
        public string mTime;
        public string mContent;
        public long mKoinBet;
        public long mKoinWin;

        public HistoryLottery(string time, string content, long koinBet, long koinWin)
        {
            mTime = time;
            mContent = content;
            mKoinBet = koinBet;
            mKoinWin = koinWin;
        }
    }

    public UIScrollView mScrollView;
    HistoryLotteryListPool mPool;
    // Use this for initialization
    void Start()
    {

    }

    public void ShowData(List<HistoryLottery> lstHistory)
    {
        // Each call creates and initialises a new pool on mScrollView before the data is set.
        mPool = new HistoryLotteryListPool();
        mPool.InitPool(mScrollView);
        mPool.SetListData(lstHistory);
    }

    public void ButtonCloseClick()
    {
        Destroy(this.gameObject);
    }

    class HistoryLotteryListPool : BaseScrollListPool<HistoryLottery>
    {
        /// <summary>
        /// Row height is 80, and the first row sits at x = 0, y = 137 in the scroll view.
        /// </summary>
        public override float GetItemHeight()
        {
            return 80f;
        }
        public override string GetPrefabName()
        {
            return "Lottery/CellHistoryLottery";
        }
        public override float GetItemX()
        {
            return 0f;
        }
        public override float GetFirstItemY()
        {
            return 137f;
        }

        public override void SetItemData(GameObject go, HistoryLottery mItem)
        {
            CellHistoryLottery cell = go.GetComponent<CellHistoryLottery>();
            cell.SetData(mItem);
        }
    }
}
