using System;

/// <summary>
/// One pack of the shop's daily gifts, read from the shop config JSON.
/// </summary>
[Serializable]
public class DailyGiftInfo
{
    public int packDays;
    public int packState;
    public long cardValue;
    public int vipValue;
    public long koinTotal;
    public long koinDaily;
    public long koinFirstTime;
    public string productId;
    public string endDate;
}
