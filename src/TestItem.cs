/// <summary>
/// Pairs a title string with a description string.
/// </summary>
public class TestItem
{
	public string mTitle;
	public string mDesc;

	public TestItem(string title, string desc)
	{
		this.mTitle = title;
		this.mDesc = desc;
	}
}
