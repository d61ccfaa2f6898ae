/*
 * Dialog for moving Koin in or out of the TaiXiu mini game. SetModeRutKoin or SetModeNhapKoin sets
 * the labels and the slider's upper limit. The slider then writes a rounded, formatted amount into
 * the text box, and ButtonGoClick parses that text and sends the matching session request.
 */
using System;
using UnityEngine;

public class PanelTxMiniTransferKoin : MonoBehaviour
{
    public UILabel mLblKoinTx;
    public UILabel mLblKoinBalance;
    public UIInput mTxtKoin;
    public UILabel mLblTitle;
    public UILabel mLblBtnGo;
    public UISlider mSlider;

    public const int MODE_RUT_KOIN = 1;
    public const int MODE_NHAP_KOIN = 2;

    /// <summary>
    /// Withdraw mode is the default until one of the SetMode methods is called.
    /// </summary>
    int mMode = MODE_RUT_KOIN;
    long mKoinSliderMax = 100;
    long mKoinMin = 1000;

    void Start()
    {
        mTxtKoin.value = "0";      // gia tri mac dinh
    }

    public void ValueSliderChanged()
    {
        float value = mSlider.value;

        // If the limit is below the minimum, the minimum is lowered to the limit, and that change
        // lasts for the life of the panel.
        if (mKoinMin > mKoinSliderMax)
        {
            mKoinMin = mKoinSliderMax;
        }
        // With min 1000, max 5000 and slider 0.5, this gives 3500, rounded down to 3500. With
        // slider 0.9 it gives 5500, which the next steps clamp to 5000.
        float koin = mKoinMin + value * mKoinSliderMax;
        float koin2 = 0;
        if (mKoinSliderMax < 1000)
        {
            // Limits under 1000 round down to steps of 10; larger limits round down to steps of
            // 100.
            koin2 = ((int)koin / 10) * 10;
        }
        else
        {
            koin2 = ((int)koin / 100) * 100;    // lam tron
        }
        if (koin2 < mKoinMin)
        {
            koin2 = mKoinMin;
        }
        if (koin2 > mKoinSliderMax)
        {
            koin2 = mKoinSliderMax;
        }

        // The slider ends map exactly to the minimum and the limit, whatever the rounding
        // produced.
        if (value == 0)
        {
            koin2 = mKoinMin;
        }
        else if (value == 1f)
        {
            koin2 = mKoinSliderMax;
        }

        mTxtKoin.value = BemUtil.FormatCurrency((long)koin2);
    }

    public void SetModeRutKoin(long koinTx, long koinBalance)
    {
        mMode = MODE_RUT_KOIN;
        mLblTitle.text = "Lấy Koin";
        mLblBtnGo.text = "Lấy Koin";
        mLblKoinTx.text = BemUtil.FormatCurrency(koinTx);
        mLblKoinBalance.text = BemUtil.FormatCurrency(koinBalance);

        // A withdrawal is capped by the Koin held in the game.
        mKoinSliderMax = koinTx;
    }

    public void SetModeNhapKoin(long koinTx, long koinBalance)
    {
        mMode = MODE_NHAP_KOIN;
        mLblTitle.text = "Nhập Koin";
        mLblBtnGo.text = "Nhập Koin";
        mLblKoinTx.text = BemUtil.FormatCurrency(koinTx);
        mLblKoinBalance.text = BemUtil.FormatCurrency(koinBalance);

        // A deposit is capped by the player's balance.
        mKoinSliderMax = koinBalance;
    }

    public void TextKoinValueChanged()
    {
    }

    public void ButtonCloseClick()
    {
        Destroy(this.gameObject);
    }

    public void ButtonGoClick()
    {
        try
        {
            string strKoin = mTxtKoin.value;
            // Dots are removed so a dot-grouped figure parses. Any other non-digit makes
            // long.Parse throw, and the user sees the invalid-value toast.
            strKoin = strKoin.Replace(".", string.Empty);
            long koin = long.Parse(strKoin);

            Debug.Log("------ Transfer koin: " + koin);

            if (mMode == MODE_NHAP_KOIN)
            {
                BemContext.GetInstance().session.TaiXiuMiniNhapKoin(koin);
            }
            else
            {
                BemContext.GetInstance().session.TaiXiuMiniRutKoin(koin);
            }
        }
        catch (Exception)
        {
            BemContext.GetInstance().mCurrentScence.ShowToastMessage("Giá trị không hợp lệ");
        }
        // The panel closes after both success and failure.
        Destroy(this.gameObject);
    }
}
