using UnityEngine;
using rallator.proto;

/// <summary>
/// One row of a table list: number, name, stake, seats taken, and marks for a password and a
/// round in play. The row is named after the table number (CellTable1...) so it can be told apart.
/// </summary>
public class CellGambPokerTable : MonoBehaviour
{
	[HideInInspector]
	public int mRowIndex = -1;

	[HideInInspector]
	public GambTable mTableInfo;

	public void SetPostion(Vector2 pos)
	{
		transform.localPosition = new Vector3(pos.x, pos.y, 0f);
	}

	/// <summary>
	/// Tables are numbered from 1 on screen; the server counts from 0.
	/// </summary>
	public void SetTableInfo(GambTable tableInfo)
	{
		mTableInfo = tableInfo;
		gameObject.name = "CellTable" + (tableInfo.id + 1);
		SetLabel("LabelTableId", (tableInfo.id + 1) + string.Empty);
		SetLabel("LabelName", tableInfo.name);
		SetLabel("LabelBlind", RallatorUtil.FormatCurrency(tableInfo.blind));
		SetLabel("LabelPlayer", tableInfo.numPlayer + "/" + tableInfo.maxPlayer);
		transform.Find("SpriteLock").gameObject.SetActive(tableInfo.hasPassword);
		transform.Find("SpritePlaying").gameObject.SetActive(tableInfo.isPlaying);
	}

	private void SetLabel(string name, string text)
	{
		transform.Find(name).GetComponent<UILabel>().text = text;
	}
}
