/*
 * Shows a daily TaiXiu top list with previous and next day navigation. The day offset from today
 * is held in soNgayLech. A day button puts the requested step (-1 or +1) into soNgayTemp and asks
 * the session for that date's list. OnPanelDispatch receives the reply, fills the scroll list
 * through TopTaiXiuListPool and commits the step to the offset. Only then do the three date labels
 * move, and soNgayTemp returns to 0 so another click is allowed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;


public class PanelTopTaiXiuMini : MonoBehaviour
{
    public UIScrollView mScrollView;
    TopTaiXiuListPool mPool;
    public UILabel LblPreviosDay;
    public UILabel LblNextDay;
    public UILabel LblToday;
    public UIButton BtnPrev;
    public UIButton BtnNext;
    /// <summary>
    /// Committed day offset from today; the buttons keep it between -8 and 0.
    /// </summary>
    private int soNgayLech = 0;
    /// <summary>
    /// Step still waiting for a server reply. Any non-zero value blocks both day buttons.
    /// </summary>
    private int soNgayTemp = 0;
    string currentDate = string.Empty;
    string previousDate = string.Empty;
    string nextDate = string.Empty;
    string today = string.Empty;

    void Start() {
        // Dates use the dd-MM-yyyy format, both for the labels and for the date sent to
        // TaiXiuGetTopByDate.
        today = DateTime.Now.ToString("dd-MM-yyyy");
        previousDate = DateTime.Now.AddDays(-1).ToString("dd-MM-yyyy");
        nextDate = DateTime.Now.AddDays(1).ToString("dd-MM-yyyy");
        currentDate = today;
        LblPreviosDay = transform.Find("Content/DateTime/LblPreviosDay").GetComponent<UILabel>();
        LblToday = transform.Find("Content/DateTime/LblToday").GetComponent<UILabel>();
        LblNextDay = transform.Find("Content/DateTime/LblNextDay").GetComponent<UILabel>();
        BtnPrev = transform.Find("Content/DateTime/BtnPrev").GetComponent<UIButton>();
        BtnNext = transform.Find("Content/DateTime/BtnNext").GetComponent<UIButton>();
        LblPreviosDay.text = previousDate;
        LblToday.text = currentDate;
        LblNextDay.text = nextDate;
    }
    /// <summary>
    /// Builds a new pool on every call instead of reusing mPool.
    /// </summary>
    public void ShowTop(List<TopPlayerTaiXiu> lstTop)
    {
        mPool = new TopTaiXiuListPool();
        mPool.InitPool(mScrollView);
        mPool.SetListData(lstTop);
    }

    void Update() {
        
    }

    public void ButtonCloseClick() {
        Destroy(this.gameObject);
    }

    public void ButtonPreviosDayClick() {
        // Blocks at -8, so starting from 0 the furthest reachable day is 8 days back. Also blocks
        // while a previous request is still pending.
        if (soNgayLech <= -8 || soNgayTemp != 0)
        {
            return;
        }
        soNgayTemp = -1;
        // The new date is offset plus pending step. From offset -2 this requests the day that is 3
        // days before today.
        string newDate = DateTime.Now.AddDays(soNgayLech + soNgayTemp).ToString("dd-MM-yyyy");

        BemContext.GetInstance().session.TaiXiuGetTopByDate(newDate);

    }

    public void ButtonNextDayClick() {
        // The offset can never go above 0, so days after today are not reachable.
        if (soNgayLech >= 0 || soNgayTemp != 0)
        {
            return;
        }
        soNgayTemp = 1;
        string newDate = DateTime.Now.AddDays(soNgayLech + soNgayTemp).ToString("dd-MM-yyyy");

        BemContext.GetInstance().session.TaiXiuGetTopByDate(newDate);
    }

    // class TopPlayerTaiXiu ===============================
    public class TopPlayerTaiXiu
    {
        public int mIdx;
        public string mName;
        public long mKoin;

        public TopPlayerTaiXiu(int idx, string name, long koin)
        {
            mIdx = idx;
            mName = name;
            mKoin = koin;
        }

    }

    public void OnPanelDispatch(KEvent kEvent)
    {

        Debug.Log("Nhận được dữ liệu trong panel lịch sử ");
        int eventId = kEvent.eventId;
        switch (eventId)
        {
            case 3539: // trả về danh sách top tài xỉu

                // A reply can come before Start has run, so the labels and buttons are looked up
                // here if they are still unset.
                if (null == LblPreviosDay)
                {
                    LblPreviosDay = transform.Find("Content/DateTime/LblPreviosDay").GetComponent<UILabel>();
                    LblToday = transform.Find("Content/DateTime/LblToday").GetComponent<UILabel>();
                    LblNextDay = transform.Find("Content/DateTime/LblNextDay").GetComponent<UILabel>();
                    BtnPrev = transform.Find("Content/DateTime/BtnPrev").GetComponent<UIButton>();
                    BtnNext = transform.Find("Content/DateTime/BtnNext").GetComponent<UIButton>();
                }

                CommonVectorValue CommonVectorUser = (CommonVectorValue)kEvent.dataObject;
                List<string> stringname = CommonVectorUser.lstStringValue;
                // The integer list holds two values per name, rank then Koin. For names ["a","b"]
                // and ints [1,500,2,300] the entries are (1,"a",500) and (2,"b",300).
                List<long> intidKoin = CommonVectorUser.lstIntValue;
                List<TopPlayerTaiXiu> lstTopPlayerTaiXiu = new List<TopPlayerTaiXiu>();

                // When the counts do not line up, the whole reply is dropped. soNgayTemp then
                // stays non-zero, and the day buttons keep refusing clicks until a matching reply
                // arrives.
                if (intidKoin.Count == stringname.Count * 2)
                {
                    for (int i = stringname.Count, j = 0; j < i; j++)
                    {
                        int idx = (int)(intidKoin[j * 2]);
                        long Koin = intidKoin[j * 2 + 1];
                        string name = stringname[j];

                        TopPlayerTaiXiu playerTaiXiu = new TopPlayerTaiXiu(idx, name, Koin);

                        lstTopPlayerTaiXiu.Add(playerTaiXiu);
                    }

                    if (mPool == null)
                    {
                        mPool = new TopTaiXiuListPool();
                        mPool.InitPool(mScrollView);
                        mPool.SetListData(lstTopPlayerTaiXiu);
                    }
                    else
                    {
                        mPool.SetListData(lstTopPlayerTaiXiu);
                    }
                    // The offset commits only here, after the data has arrived, so the labels
                    // always describe the list being shown.
                    soNgayLech = soNgayLech + soNgayTemp;
                    previousDate = DateTime.Now.AddDays(soNgayLech - 1 ).ToString("dd-MM-yyyy");
                    currentDate = DateTime.Now.AddDays(soNgayLech).ToString("dd-MM-yyyy");
                    nextDate = DateTime.Now.AddDays(soNgayLech + 1).ToString("dd-MM-yyyy");

                    LblPreviosDay.text = previousDate;
                    LblToday.text = currentDate;
                    LblNextDay.text = nextDate;

                    soNgayTemp = 0;

                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Scroll list pool for the rows. It uses CellTopTaiXiuMini prefabs 62 units tall, with the
    /// first row at x 0 and y 143, and passes each TopPlayerTaiXiu to its cell.
    /// </summary>
    private class TopTaiXiuListPool : BaseScrollListPool<PanelTopTaiXiuMini.TopPlayerTaiXiu>
    {
        public TopTaiXiuListPool()
        {
        }

        public override float GetItemHeight()
        {
            return 62.0f;
        }

        public override string GetPrefabName()
        {
            return "CellTopTaiXiuMini"; // tên cell trong resources
        }

        public override float GetItemX()
        {
            return 0.0f; // X không đổi
        }

        public override float GetFirstItemY()
        {
            return 143f; // Y theo Vtri bắt đầu mỗi cell.
        }

        public override void SetItemData(GameObject go, PanelTopTaiXiuMini.TopPlayerTaiXiu mItem)
        {
            CellTopTaiXiuMini lsi = go.GetComponent<CellTopTaiXiuMini>();
            lsi.SetData(mItem);
        }


    }
}
