/// <summary>
/// Name of the table list scene, where a player who leaves or is kicked from a table returns.
/// </summary>
public class SceneName
{
	public const string SCENE_TABLES = "SceneTables";
}
