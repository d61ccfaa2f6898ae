/// <summary>
/// Leaderboard periods; the values index RemoteConfigDataFake's key list (today, yesterday,
/// week, ..., 4 daily prizes, 5 weekly prizes).
/// </summary>
public enum BXHType
{
    Day,
    Yesterday,
    Week
}
