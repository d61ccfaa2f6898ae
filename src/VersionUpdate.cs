/// <summary>
/// action takes one of the ACT_ constants below.
/// </summary>
public class VersionUpdate
{
	public int action;
	// Valid when action = RECOMMEND_UPDATE or FORCE_UPDATE
	public string message = string.Empty;
	public string wap = string.Empty;

	public const int ACT_NONE = 0;
	public const int ACT_RECOMMEND_UPDATE = 1;
	public const int ACT_FORCE_UPDATE = 2;

}
