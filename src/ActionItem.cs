/// <summary>
/// One button of an action group or one row of a selection list: an id, the text shown, and an
/// optional tag handed back on click. A checked button toggles instead of firing once.
/// </summary>
public class ActionItem
{
	public const int ACTION_READY = 2;
	public const int ACTION_NOT_READY = 3;
	public const int ACTION_SETTING = 5;
	public const int ACTION_BLIND = 6;

	public int actionId;

	public string actionName;

	public object mTag;

	public bool isCheckedButton;

	public ActionItem(int id, string name)
	{
		actionId = id;
		actionName = name;
	}

	public ActionItem(int id, string name, object tag)
	{
		actionId = id;
		actionName = name;
		mTag = tag;
	}

	public ActionItem(int id, string name, bool isCheckedButton)
	{
		actionId = id;
		actionName = name;
		this.isCheckedButton = isCheckedButton;
	}
}
