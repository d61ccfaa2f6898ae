using System.Collections.Generic;

/// <summary>
/// The payment data of service 3011: the rate text, the card, IAP and SMS statuses and the SMS
/// top-up entries.
/// </summary>
public class PaymentInfo
{
    public string mHtmlTyGia = string.Empty;
    public int mIapStatus;
    public int mXsollaStatus;
    public int mMobiStatus;
    public int mTheCaoStatus;
    public List<SmsInfo> mLstSmsInfo = new List<SmsInfo>();

    public void SetTheCaoStatus(int xsolla, int mobi, int num)
    {
        mXsollaStatus = xsolla;
        mMobiStatus = mobi;
        mTheCaoStatus = num;
    }

    public void AddSmsInfo(SmsInfo smsInfo)
    {
        mLstSmsInfo.Add(smsInfo);
    }

    /// <summary>
    /// One SMS top-up: the syntax to send, the number to send it to, its price and the koin it
    /// gives (from the SMS legend of service 20001, pairs of price and koin).
    /// </summary>
    public class SmsInfo
    {
        public string serviceCode;
        public int serviceNumber;
        public int status;
        public string strPrice;
        public string strKoin = string.Empty;

        public SmsInfo(string syntax, int cash, string target, string simTypes, int step)
        {
            serviceCode = syntax;
            serviceNumber = int.Parse(target);
            status = step;
            strPrice = RallatorUtil.FormatCurrency(cash);
            List<long> legend = BemContext.GetInstance().lstSmsLegend;
            for (int i = 0; i + 1 < legend.Count; i += 2)
            {
                if (legend[i] == cash)
                {
                    strKoin = RallatorUtil.FormatCurrency(legend[i + 1]);
                }
            }
        }
    }
}
