/*
 * Lists past rounds in a scroll view. ShowData builds a new HistoryGameListPool over mScrollView
 * and gives it the rows. The pool fills each CellHistoryGame cell from one HistoryGame, with the
 * koin formatted as currency. The close button destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's recent rounds at this game: round, time, description and koin won or lost.
/// </summary>
public class PanelHistoryGame : MonoBehaviour
{
    public class HistoryGame
    {
        public string mSession;
        public string mTime;
        public string mContent;
        public long mKoin;

        public HistoryGame(string session, string time, string content, long koin)
        {
            mSession = session;
            mTime = time;
            mContent = content;
            mKoin = koin;
        }
    }

    public UIScrollView mScrollView;
    private HistoryGameListPool mPool;

    public void ShowData(List<HistoryGame> lstHistory)
    {
        mPool = new HistoryGameListPool();
        mPool.InitPool(mScrollView);
        mPool.SetListData(lstHistory);
    }

    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }

    class HistoryGameListPool : BaseScrollListPool<HistoryGame>
    {
        /// <summary>
        /// These overrides fix the layout the pool works with: each row is 40 high, and the first
        /// row sits at x 0, y 83.
        /// </summary>
        public override float GetItemHeight()
        {
            return 40f;
        }

        public override string GetPrefabName()
        {
            return "CellHistoryGame";
        }

        public override float GetItemX()
        {
            return 0;
        }

        public override float GetFirstItemY()
        {
            return 83;
        }

        public override void SetItemData(GameObject go, HistoryGame mItem)
        {
            // Each cell needs the children LabelSession, LabelTime, LabelContent and LabelKoin. If
            // one is missing, Find returns null and the GetComponent call on it throws.
            go.transform.Find("LabelSession").GetComponent<UILabel>().text = mItem.mSession;
            go.transform.Find("LabelTime").GetComponent<UILabel>().text = mItem.mTime;
            go.transform.Find("LabelContent").GetComponent<UILabel>().text = mItem.mContent;
            go.transform.Find("LabelKoin").GetComponent<UILabel>().text = BemUtil.FormatCurrency(mItem.mKoin);
        }
    }
}
