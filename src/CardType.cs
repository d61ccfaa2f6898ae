/// <summary>
/// Top-up card issuers. The values index the card panels' name arrays (VTT, VINA, MOBI, BIT, ACE).
/// </summary>
public enum CardType
{
    VTT,
    VINA,
    MOBI,
    BIT,
    ACE,
    GGPLAY
}
