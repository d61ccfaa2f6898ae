using System.Collections.Generic;

/// <summary>
/// One group of the blind list (service 152): the balance range it applies to and its fixed
/// stakes.
/// </summary>
public class BlindRange
{
    public long minBalance;
    public long maxBalance;
    public List<long> lstFixedValue = new List<long>();
}
