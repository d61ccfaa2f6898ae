/*
 * Controls the stake picker and number boxes for bets on two, three or four numbers, chosen by
 * tab. SetStartKoinAndWinRate stores the starting stake and the three rates, then calls InitGroup,
 * which wires the tab callback and selects the two-number tab. TabLoXienClick sets mRateWin for
 * that tab and clears and lays out that many boxes from mListTextLoXien. ButtonBetClick checks
 * each number and looks for repeats before a confirm box, whose callback sends all the numbers as
 * one lo bet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LotteryLoXien : MonoBehaviour
{
    public const int TAB_LO_XIEN_2 = 1;
    public const int TAB_LO_XIEN_3 = 2;
    public const int TAB_LO_XIEN_4 = 3;
    public TabManager mTabMngLoXien;
    public UILabel mLblWinInfo;

    public UISlider mSlider;
    long mMaxKoinHave = 0;
    /// <summary>
    /// Starts at 0, below mKoinStart, until the slider or the plus button sets it.
    /// </summary>
    long mKoinChoose = 0;
    /// <summary>
    /// Stays -1 until a tab click arrives; a value that matches no tab makes the bet code fall back
    /// to two numbers.
    /// </summary>
    int mCurrentTab = -1;
    bool mTempStopCheckSlider = false;
    /// <summary>
    /// Must hold exactly four input objects, each with a UIInput, or TabLoXienClick stops after
    /// recording the tab.
    /// </summary>
    public List<GameObject> mListTextLoXien = new List<GameObject>();

    long mKoinStart = 1200;
    long mKoinStep = 1000;
    float mRateWin = 2;
    float mRateXien2 = 2;
    float mRateXien3 = 3;
    float mRateXien4 = 4;
    // Use this for initialization
    void Start()
    {
        mMaxKoinHave = RallatorContext.GetInstance().balance;
    }

    public void InitGroup()
    {
        // The callback is set before the first tab is selected, so a callback fired by that
        // selection reaches TabLoXienClick.
        mTabMngLoXien.tabClickCallback = TabLoXienClick;
        mTabMngLoXien.SetActiveTab(TAB_LO_XIEN_2);
        mSlider.value = 0;
    }

    public void SetStartKoinAndWinRate(long koinStart, float rateXien2, float rateXien3, float rateXien4)
    {
        mKoinStart = koinStart;
        mKoinStep = 1000;
        mRateXien2 = rateXien2;
        mRateXien3 = rateXien3;
        mRateXien4 = rateXien4;
        InitGroup();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ButtonMinusClick()
    {
        if (mKoinChoose > mKoinStart)
        {
            mKoinChoose -= mKoinStep;
            float ratioValue = (mKoinChoose - mKoinStart) * 1.0f / (mMaxKoinHave - mKoinStart);
            // Raising the flag first makes the next SliderValueChanged call only clear it and
            // return, so the stake set here is kept.
            mTempStopCheckSlider = true;
            mSlider.value = ratioValue;
            CalculateKoinWin();
        }
    }

    public void ButtonPlusClick()
    {
        // Math.Max lifts the base to mKoinStart while mKoinChoose is still 0, so the first plus
        // click gives 1200 + 1000 = 2200.
        long koinBase = Math.Max(mKoinChoose, mKoinStart);
        if (koinBase + mKoinStep < mMaxKoinHave)
        {
            mKoinChoose = koinBase + mKoinStep;
            float ratioValue = (mKoinChoose - mKoinStart) * 1.0f / (mMaxKoinHave - mKoinStart);
            mTempStopCheckSlider = true;
            mSlider.value = ratioValue;
            CalculateKoinWin();
        }
    }

    public void SliderValueChanged()
    {
        if (mTempStopCheckSlider)
        {
            mTempStopCheckSlider = false;
            return;
        }

        float ratioValue = mSlider.value;

        // Here the stored balance itself is raised to mKoinStart, which also changes the cap used
        // by the plus button.
        if (mMaxKoinHave < mKoinStart)
        {
            mMaxKoinHave = mKoinStart;
        }
        // Example: balance 5000, start 1200, slider 0.3 gives 3800 * 0.3 = 1140, rounded down to
        // 1000, so mKoinChoose becomes 2200.
        long koinSo = (long)((mMaxKoinHave - mKoinStart) * ratioValue);
        long koinSo2 = (koinSo / mKoinStep) * mKoinStep;

        mKoinChoose = mKoinStart + koinSo2;
        CalculateKoinWin();
    }

    private void CalculateKoinWin()
    {
        // The win is rounded up to the next whole 1000: 2200 at rate 2 gives 4400, shown as 5000.
        long koinWin = (long)(mKoinChoose * mRateWin);

        long devide100 = koinWin % 1000;
        if (devide100 > 0)
        {
            koinWin = (koinWin / 1000 + 1) * 1000;
        }
        string info = RallatorUtil.FormatCurrency(mKoinChoose) + " ĂN " + RallatorUtil.FormatCurrency(koinWin);
        if (mLblWinInfo != null)
        {
            mLblWinInfo.text = info;
        }
    }


    public void TabLoXienClick(int tabId)
    {
        Debug.Log("------- TAB LO XIEN CLICK:" + tabId);
        mCurrentTab = tabId;

        if (mListTextLoXien.Count != 4)
        {
            return;
        }

        // An unknown tab id keeps num at 2 but leaves mRateWin unchanged.
        int num = 2;
        switch (tabId)
        {
            case TAB_LO_XIEN_2:
                num = 2;
                mRateWin = mRateXien2;
                break;
            case TAB_LO_XIEN_3:
                num = 3;
                mRateWin = mRateXien3;
                break;
            case TAB_LO_XIEN_4:
                num = 4;
                mRateWin = mRateXien4;
                break;
        }
        CalculateKoinWin();

        int itemWith = 100;
        int spanX = 10;
        // Boxes are 100 wide with 10 between them, centred on x = 0; three boxes span 320, so
        // their x positions are -110, 0 and 110.
        float totalWidth = num * itemWith + (num - 1) * spanX;
        float posX = -totalWidth / 2 + itemWith / 2;

        for (int i = 0; i < 4; i++)
        {
            GameObject mItem = mListTextLoXien[i];
            // Every box is emptied on a tab change, including hidden ones, and only the first num
            // are shown and repositioned.
            mItem.GetComponent<UIInput>().value = string.Empty;
            if (i + 1 <= num)
            {
                mItem.SetActive(true);
                Vector2 pos = (Vector2)mItem.transform.localPosition;
                pos.x = posX;
                mItem.transform.localPosition = pos;

                posX += itemWith + spanX;
            }
            else
            {
                mItem.SetActive(false);
            }
        }
    }

    public void ButtonBetClick()
    {
        List<string> arr = new List<string>();
        int num = 2;
        switch (mCurrentTab)
        {
            case LotteryLoXien.TAB_LO_XIEN_2:
                num = 2;
                mRateWin = mRateXien2;
                break;
            case LotteryLoXien.TAB_LO_XIEN_3:
                num = 3;
                mRateWin = mRateXien3;
                break;
            case LotteryLoXien.TAB_LO_XIEN_4:
                num = 4;
                mRateWin = mRateXien4;
                break;
        }
        if (num > mListTextLoXien.Count)
        {
            return;
        }
        BaseScene sceneLottery = RallatorContext.GetInstance().mCurrentScence;
        // Each shown box must hold exactly two characters that parse as an int; the first bad box
        // shows a message and stops the bet.
        for (int i = 0; i < num; i++)
        {
            GameObject mItem = mListTextLoXien[i];
            UIInput inputText = mItem.GetComponent<UIInput>();
            string sNumber = inputText.value.Trim();
            int parsed = 0;
            bool longType = int.TryParse(sNumber, out parsed);
            if (sNumber.Length != 2 || !longType)
            {
                sceneLottery.ShowToastMessage("Số đặt cược phải ở trong khoảng 00 đến 99");
                return;
            }
            arr.Add(sNumber);
        }

        bool bDuplicate = false;
        // Each pair is compared once as strings, so two boxes holding 07 clash; the first match
        // ends both loops.
        for (int i = 0; i < arr.Count - 1; i++)
        {
            string sNum1 = arr[i];
            for (int j = i + 1; j < arr.Count; j++)
            {
                string sNum2 = arr[j];
                if (sNum1.Equals(sNum2))
                {
                    bDuplicate = true;
                    break;
                }
            }
            if (bDuplicate)
            {
                break;
            }
        }

        if (bDuplicate)
        {
            sceneLottery.ShowToastMessage("Các cặp số đặt không được trùng nhau");
            return;
        }

        string binhLuan = "Đồng ý đặt cược sổ xố với số koins " + RallatorUtil.FormatCurrency(mKoinChoose) + "?";
        sceneLottery.ShowConfirmBox(1, new ConfirmBoxCallback(ConfirmBetLottery), binhLuan, "Xác nhận");
    }

    public void ConfirmBetLottery(int boxId, bool yesClick)
    {
        if (yesClick)
        {
            // The numbers are read and checked again at confirm time, and a bad box now returns
            // without a message.
            List<string> arr = new List<string>();
            int num = 2;
            switch (mCurrentTab)
            {
                case LotteryLoXien.TAB_LO_XIEN_2:
                    num = 2;
                    break;
                case LotteryLoXien.TAB_LO_XIEN_3:
                    num = 3;
                    break;
                case LotteryLoXien.TAB_LO_XIEN_4:
                    num = 4;
                    break;
            }
            if (num > mListTextLoXien.Count)
            {
                return;
            }
            for (int i = 0; i < num; i++)
            {
                GameObject mItem = mListTextLoXien[i];
                UIInput inputText = mItem.GetComponent<UIInput>();
                string sNumber = inputText.value.Trim();
                int parsed = 0;
                bool longType = int.TryParse(sNumber, out parsed);
                if (sNumber.Length != 2 || !longType)
                {
                    return;
                }
                arr.Add(sNumber);
            }

            // All the numbers go out together as one lo bet list, with mKoinChoose as the stake.
            RallatorContext.GetInstance().session.LotteryBetLo(mKoinChoose, arr);
        }
    }
}
