/// <summary>
/// Shop tab ids, as PanelShopNew opens them (10 first gifts ... 50 daily gifts).
/// </summary>
public enum ModelShop
{
    FirstsGifts = 10,
    DailyDeals = 20,
    SpecialValue = 30,
    KoinDetail = 40,
    DailyGifts = 50,
    KoinVIP = 60
}
