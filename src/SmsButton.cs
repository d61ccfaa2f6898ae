using UnityEngine;

/// <summary>
/// SMS top-up button: price and koin of one syntax; a tap hands the syntax to the top-up panel.
/// </summary>
public class SmsButton : MonoBehaviour
{
    public delegate void SmsClickDelegate(PaymentInfo.SmsInfo smsInfo);

    public SmsClickDelegate SmsClickCallBack;

    private PaymentInfo.SmsInfo mSmsInfo;

    public void SetData(PaymentInfo.SmsInfo smsInfo)
    {
        mSmsInfo = smsInfo;
        transform.Find("LabelPrice").GetComponent<UILabel>().text = smsInfo.strPrice;
        transform.Find("LabelKoin").GetComponent<UILabel>().text = smsInfo.strKoin;
    }

    public void ButtonClick()
    {
        if (SmsClickCallBack != null)
        {
            SmsClickCallBack(mSmsInfo);
        }
    }
}
