/*
 * Controls the stake picker and number entry for the three single-number bet kinds TYPE_LO,
 * TYPE_DE and TYPE_BACANG. SetStartKoinAndWinRate stores each kind's starting stake, step and
 * rate, and SetType copies one kind's values into mKoinStart, mKoinStep and mRateWin and resets
 * the slider and input. The slider and the plus and minus buttons then move mKoinChoose between
 * mKoinStart and the balance read in Start, each change going through CalculateKoinWin.
 * ButtonBetClick checks the balance and the number, then opens a confirm box whose callback sends
 * the bet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LotteryLoDeBacang : MonoBehaviour
{
    public const int TYPE_LO = 1;
    public const int TYPE_DE = 2;
    public const int TYPE_BACANG = 3;
    int mType;

    [HideInInspector]
    public long mKoinLo = 1200;
    [HideInInspector]
    public long mKoinDe = 4900;
    [HideInInspector]
    public long mKoinBaCang = 4100;

    [HideInInspector]
    public long mStepLo = 1200;
    [HideInInspector]
    public long mStepDe = 1000;
    [HideInInspector]
    public long mStepBacang = 1000;

    [HideInInspector]
    public float mRateLo = 2f;
    [HideInInspector]
    public float mRateDe = 2f;
    [HideInInspector]
    public float mRateBacang = 2f;

    public UILabel mLblWinInfo;
    public UILabel mLblInfo2;

    public UISlider mSlider;
    public UILabel mLblNote;
    public UIInput mInputNumber;
    /// <summary>
    /// Balance read once in Start; it is the top of the slider range and the cap for the plus
    /// button.
    /// </summary>
    long mMaxKoinHave = 0;

    /// <summary>
    /// Set just before the buttons move the slider from code, so the next SliderValueChanged call
    /// only clears it and returns, keeping the step-exact stake set by the button.
    /// </summary>
    bool mTempStopCheckSlider = false;

    long mKoinStart = 1;
    long mKoinStep = 1;
    float mRateWin = 2;

    long mKoinChoose = 1;

    // Use this for initialization
    void Start()
    {
        mMaxKoinHave = RallatorContext.GetInstance().balance;
    }

    /// <summary>
    /// Only the lo step follows its starting stake; the de and ba cang steps are fixed at 1000, and
    /// ba cang reuses the de starting stake. SetType reads these fields, so new values show only
    /// after the next SetType call.
    /// </summary>
    public void SetStartKoinAndWinRate(long koinStartLo, long koinStartDe, float rateLo, float rateDe, float rate3Cang)
    {
        mKoinLo = koinStartLo;
        mStepLo = koinStartLo;
        mKoinDe = koinStartDe;
        mStepDe = 1000;
        mKoinBaCang = koinStartDe;
        mStepBacang = 1000;

        mRateLo = rateLo;
        mRateDe = rateDe;
        mRateBacang = rate3Cang;

        Debug.Log("---------- SET WIN RATE LO DE");
    }
    public void SetType(int type)
    {
        Debug.Log("---------- SET TYPE LO DE:" + type);
        mType = type;

        if (mType == TYPE_LO)
        {
            mKoinStart = mKoinLo;
            mKoinStep = mStepLo;
            mRateWin = mRateLo;
            mLblNote.text = RallatorUtil.FormatCurrency(mKoinStart) + " koins = 1 điểm lô";
            mLblInfo2.gameObject.SetActive(true);
            mLblWinInfo.gameObject.transform.localPosition = new Vector2(0, 14);
            // Lo and de numbers take two digits and ba cang takes three, matching the length
            // checks in ButtonBetClick.
            mInputNumber.characterLimit = 2;
        }
        else if (mType == TYPE_DE)
        {
            mKoinStart = mKoinDe;
            mKoinStep = mStepDe;
            mRateWin = mRateDe;
            mLblNote.text = "Cần tối thiểu " + RallatorUtil.FormatCurrency(mKoinStart) + " để chơi đề";
            mLblInfo2.gameObject.SetActive(false);
            mLblWinInfo.gameObject.transform.localPosition = new Vector2(0, 0);
            mInputNumber.characterLimit = 2;
        }
        else
        {
            mKoinStart = mKoinBaCang;
            mKoinStep = mStepBacang;
            mRateWin = mRateBacang;
            mLblNote.text = "Cần tối thiểu " + RallatorUtil.FormatCurrency(mKoinStart) + " để chơi ba càng";
            mLblInfo2.gameObject.SetActive(false);
            mLblWinInfo.gameObject.transform.localPosition = new Vector2(0, 0);
            mInputNumber.characterLimit = 3;
        }

        mSlider.value = 0;
        mKoinChoose = mKoinStart;
        mInputNumber.text = string.Empty;

        CalculateKoinWin();
    }

    public void SliderValueChanged()
    {
        if (mTempStopCheckSlider)
        {
            mTempStopCheckSlider = false;
            return;
        }

        float ratioValue = mSlider.value;

        // With a balance below the minimum, the range collapses to zero and every slider position
        // gives mKoinStart.
        long maxKoin = mMaxKoinHave;
        if (maxKoin < mKoinStart)
        {
            maxKoin = mKoinStart;
        }
        // Example: balance 10000, start 1200, step 1000, slider 0.5 gives 8800 * 0.5 = 4400,
        // rounded down to 4000, so mKoinChoose becomes 5200.
        long koinSo = (long)((maxKoin - mKoinStart) * ratioValue);
        long koinSo2 = (koinSo / mKoinStep) * mKoinStep;

        mKoinChoose = mKoinStart + koinSo2;
        CalculateKoinWin();
    }

    public void ButtonPlusClick()
    {
        // The strict comparison stops the stake one step short of the balance; the slider ratio is
        // the stake's position between mKoinStart and the balance.
        if (mKoinChoose + mKoinStep < mMaxKoinHave)
        {
            mKoinChoose += mKoinStep;
            float ratioValue = (mKoinChoose - mKoinStart) * 1.0f / (mMaxKoinHave - mKoinStart);
            mTempStopCheckSlider = true;
            mSlider.value = ratioValue;
            CalculateKoinWin();
        }
    }

    public void ButtonMinusClick()
    {
        if (mKoinChoose > mKoinStart)
        {
            mKoinChoose -= mKoinStep;
            float ratioValue = (mKoinChoose - mKoinStart) * 1.0f / (mMaxKoinHave - mKoinStart);
            mTempStopCheckSlider = true;
            mSlider.value = ratioValue;
            CalculateKoinWin();
        }
    }

    private void CalculateKoinWin()
    {
        // The win is rounded up to the next whole 1000: 1200 at rate 2 gives 2400, shown as 3000,
        // while 4000 stays 4000.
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

        // For lo the note counts whole starting stakes by integer division: 5200 with a start of
        // 1200 gives 4.
        if (mType == TYPE_LO)
        {
            long so = mKoinChoose / mKoinStart;
            mLblNote.text = RallatorUtil.FormatCurrency(mKoinChoose) + " koins = " + so + " điểm lô";
        }
    }

    public void ButtonBetClick()
    {
        BaseScene sceneLottery = RallatorContext.GetInstance().mCurrentScence;
        if (mMaxKoinHave < mKoinStart)
        {
            sceneLottery.ShowToastMessage("Bạn không đủ số koin tối thiểu. Hãy nạp thêm koin để chơi");
            return;
        }


        string sNumber = mInputNumber.value.Trim();
        int num = 0;
        // The number must have exactly two characters for lo and de, or three for ba cang, and
        // must parse as an int; leading zeros such as 07 stay as typed.
        bool longType = int.TryParse(sNumber, out num);

        if (mType == TYPE_LO || mType == TYPE_DE)
        {
            if (sNumber.Length != 2 || !longType)
            {
                sceneLottery.ShowToastMessage("Số đặt cược phải ở trong khoảng 00 đến 99");
                return;
            }
        }
        else
        {
            if (sNumber.Length != 3 || !longType)
            {
                sceneLottery.ShowToastMessage("Số đặt cược phải ở trong khoảng 000 đến 999");
                return;
            }
        }

        string binhLuan = "Đồng ý đặt cược sổ xố với số koins " + RallatorUtil.FormatCurrency(mKoinChoose) + "?";
        // Nothing is sent here; the bet goes out only when the confirm box reports a yes click to
        // ConfirmBetLottery.
        sceneLottery.ShowConfirmBox(1, new ConfirmBoxCallback(ConfirmBetLottery), binhLuan, "Xác nhận");
    }

    public void ConfirmBetLottery(int boxId, bool yesClick)
    {
        if (yesClick)
        {
            // The number is read again from the input at confirm time; lo is sent as a one-item
            // list, and de and ba cang as a single string, each with mKoinChoose.
            string sNumber = mInputNumber.value.Trim();
            K2Socket1 session = RallatorContext.GetInstance().session;

            if (mType == TYPE_LO)
            {
                session.LotteryBetLo(mKoinChoose, new List<string>() { sNumber });
            }
            else if (mType == TYPE_DE)
            {
                session.LotteryBetDe(mKoinChoose, sNumber);
            }
            else if (mType == TYPE_BACANG)
            {
                session.LotteryBetBacang(mKoinChoose, sNumber);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
