/*
 * Lottery leaderboard panel with two tabs: a daily top for the date given to SetTopDate, and an
 * all-time top. Opening a tab whose list is not yet loaded sends a session request and records in
 * mTypeOfTopLoading which tab asked. LoadListTop, called with the returned rows, fills that tab's
 * pooled scroll list and marks it loaded, so each tab is requested at most once per panel. The
 * active tab's labels are white and the other tab's are grey.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

public class PanelTopLottery : MonoBehaviour
{
    public UIScrollView mScrollViewTopDay;
    public UIScrollView mScrollViewTopAllTime;

    LogLotteryByDayPool mPoolDay;
    LogLotteryAllTimePool mPoolAllTime;

    public GameObject goLblTopDay1;
    public GameObject goLblTopDay2;
    public GameObject goLblTopAll;
    public GameObject groupTopDay;
    public GameObject groupTopAll;

    private Color COLOR_GREY = new Color(151f / 255f, 151f / 255f, 151f / 255f);
    private string mStrDate = string.Empty;

    private bool mTopDayLoaded = false;
    private bool mTopAllLoaded = false;

    private const int TYPE_TOP_DAY = 1;
    private const int TYPE_TOP_ALL = 2;

    /// <summary>
    /// LoadListTop reads this to pick the target list, so a reply must arrive before the other tab
    /// starts its own request.
    /// </summary>
    private int mTypeOfTopLoading = TYPE_TOP_DAY;

    void Start()
    {
    }

    public void SetTopDate(string strDate)
    {
        mStrDate = strDate;
        TabTopDayClick();
    }

    public void LoadListTop(List<LogLottery> lstLog)
    {
        if (mTypeOfTopLoading == TYPE_TOP_DAY)
        {
            mPoolDay = new LogLotteryByDayPool();
            mPoolDay.InitPool(mScrollViewTopDay);
            mPoolDay.SetListData(lstLog);
            mTopDayLoaded = true;
        }
        else
        {
            mPoolAllTime = new LogLotteryAllTimePool();
            mPoolAllTime.InitPool(mScrollViewTopAllTime);
            mPoolAllTime.SetListData(lstLog);
            mTopAllLoaded = true;
        }
    }

    public void TabTopDayClick()
    {
        goLblTopDay2.GetComponent<UILabel>().text = mStrDate;
        goLblTopAll.GetComponent<UILabel>().color = COLOR_GREY;

        goLblTopDay1.GetComponent<UILabel>().color = Color.white;
        goLblTopDay2.GetComponent<UILabel>().color = Color.white;

        groupTopDay.SetActive(true);
        groupTopAll.SetActive(false);

        // Labels and groups switch on every click, but the server is asked only until this tab's
        // list has loaded.
        if (!mTopDayLoaded)
        {
            mTypeOfTopLoading = TYPE_TOP_DAY;

            // mStrDate must be in dd/MM/yyyy form or ParseExact throws a FormatException, as it
            // does for the empty default before SetTopDate; the request sends the same date
            // reordered as yyyy/MM/dd.
            var dt = DateTime.ParseExact(mStrDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            var dateTopRequest = dt.ToString("yyyy/MM/dd");

            RallatorContext.GetInstance().session.LotteryGetTopDay(dateTopRequest);
        }
    }

    public void TabTopAllClick()
    {
        goLblTopAll.GetComponent<UILabel>().color = Color.white;

        goLblTopDay1.GetComponent<UILabel>().color = COLOR_GREY;
        goLblTopDay2.GetComponent<UILabel>().color = COLOR_GREY;

        groupTopDay.SetActive(false);
        groupTopAll.SetActive(true);

        if (!mTopAllLoaded)
        {
            mTypeOfTopLoading = TYPE_TOP_ALL;
            RallatorContext.GetInstance().session.LotteryGetTopAlltime();
        }
    }

    void Update()
    {
    }

    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Row data passed to CellLogLottery.SetData for either list.
    /// </summary>
    public class LogLottery
    {
        public string mIdx;
        public string mPlayer;
        public string mNote;
        public long mKoinWin;

        public LogLottery(string idx, string player, string note, long koinWin)
        {
            mIdx = idx;
            mPlayer = player;
            mNote = note;
            mKoinWin = koinWin;
        }
    }

    /// <summary>
    /// Both pools lay rows out 80 units apart, starting at y 137 and x 0, and fill each
    /// CellLogLottery the same way; only the prefab path differs.
    /// </summary>
    class LogLotteryByDayPool : BaseScrollListPool<LogLottery>
    {
        public override float GetItemHeight()
        {
            return 80;
        }

        public override string GetPrefabName()
        {
            return "Lottery/CellLogLottery1";
        }

        public override float GetItemX()
        {
            return 0;
        }

        public override float GetFirstItemY()
        {
            return 137;
        }

        public override void SetItemData(GameObject go, LogLottery mItem)
        {
            CellLogLottery item = go.GetComponent<CellLogLottery>();
            item.SetData(mItem);
        }
    }

    class LogLotteryAllTimePool : BaseScrollListPool<LogLottery>
    {
        public override float GetItemHeight()
        {
            return 80;
        }

        public override string GetPrefabName()
        {
            return "Lottery/CellLogLottery2";
        }

        public override float GetItemX()
        {
            return 0;
        }

        public override float GetFirstItemY()
        {
            return 137;
        }

        public override void SetItemData(GameObject go, LogLottery mItem)
        {
            CellLogLottery item = go.GetComponent<CellLogLottery>();
            item.SetData(mItem);
        }
    }
}
