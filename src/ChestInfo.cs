using System;

/// <summary>
/// One chest of the shop's daily deals, read from the shop config JSON.
/// </summary>
[Serializable]
public class ChestInfo
{
    public int status;
    public string productId;
    public string name;
    public float koin;
    public long vipPoint;
    public float money;
}
