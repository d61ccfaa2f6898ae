/*
 * Keeps a fixed pool of table cell objects that are shown and hidden by row index. Init must run
 * first: it makes numCell hidden cells from the same prefab and gives each the same click
 * callback. It also makes two extra cells, mGoCellFirst and mGoCellLast. ShowCell binds a row
 * index to the first inactive pooled cell, and HideCell deactivates the active cell tagged with
 * that index. lstIndexShowing is shared by all three methods and keeps each index bound to at most
 * one cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class TablePokerCellPool
{
	private List<GameObject> mLstGoCell;

	public GameObject mGoCellFirst;

	public GameObject mGoCellLast;

	/// <summary>
	/// Holds the row indices currently bound to active pooled cells, so a second ShowCell or
	/// HideCell for the same index is ignored.
	/// </summary>
	private List<int> lstIndexShowing = new List<int>();

	public TablePokerCellPool()
	{
		mLstGoCell = new List<GameObject>();
	}

	public void Init(GameObject root, int numCell, ButtonBaseCallback callback)
	{
		for (int i = 0; i < numCell; i++)
		{
			Object original = Resources.Load("CellGambPokerTable", typeof(Object));
			GameObject gameObject = null;
			gameObject = NGUITools.AddChild(root, (GameObject)(object)original);
			CellGambPokerTable component = gameObject.GetComponent<CellGambPokerTable>();
			component.SetPostion(new Vector2(0f, 0f));
			ButtonBaseScript component2 = gameObject.GetComponent<ButtonBaseScript>();
			component2.callback = callback;
			gameObject.SetActive(false);
			mLstGoCell.Add(gameObject);
		}
		// These two extra cells sit outside mLstGoCell, so ShowCell, HideCell and Reset never
		// touch them.
		Object original2 = Resources.Load("CellGambPokerTable", typeof(Object));
		mGoCellFirst = NGUITools.AddChild(root, (GameObject)(object)original2);
		CellGambPokerTable component3 = mGoCellFirst.GetComponent<CellGambPokerTable>();
		component3.SetPostion(new Vector2(0f, 0f));
		ButtonBaseScript component4 = mGoCellFirst.GetComponent<ButtonBaseScript>();
		component4.callback = callback;
		mGoCellFirst.SetActive(false);
		Object original3 = Resources.Load("CellGambPokerTable", typeof(Object));
		mGoCellLast = NGUITools.AddChild(root, (GameObject)(object)original3);
		CellGambPokerTable component5 = mGoCellLast.GetComponent<CellGambPokerTable>();
		component5.SetPostion(new Vector2(0f, 0f));
		ButtonBaseScript component6 = mGoCellLast.GetComponent<ButtonBaseScript>();
		component6.callback = callback;
		mGoCellLast.SetActive(false);
	}

	public void HideCell(int index)
	{
		// An index that is not showing returns at once, so hiding it twice does nothing.
		if (!lstIndexShowing.Contains(index))
		{
			return;
		}
		for (int i = 0; i < mLstGoCell.Count; i++)
		{
			GameObject gameObject = mLstGoCell[i];
			if (gameObject.activeSelf)
			{
				CellGambPokerTable component = gameObject.GetComponent<CellGambPokerTable>();
				if (component.mRowIndex == index)
				{
					gameObject.SetActive(false);
					lstIndexShowing.Remove(index);
					break;
				}
			}
		}
	}

	public void ShowCell(int index, rallator.proto.GambTable tableInfo, float xCell, float yCell)
	{
		if (lstIndexShowing.Contains(index))
		{
			return;
		}
		for (int i = 0; i < mLstGoCell.Count; i++)
		{
			GameObject gameObject = mLstGoCell[i];
			// The index is recorded only when a free cell is found. If all numCell cells are
			// active, the call does nothing and the index stays unshown.
			if (!gameObject.activeSelf)
			{
				lstIndexShowing.Add(index);
				gameObject.SetActive(true);
				CellGambPokerTable component = gameObject.GetComponent<CellGambPokerTable>();
				component.SetTableInfo(tableInfo);
				component.SetPostion(new Vector2(xCell, yCell));
				component.mRowIndex = index;
				break;
			}
		}
	}

	public void Reset()
	{
		// Clears the tracking list and deactivates pooled cells only; the first and last cells
		// keep their state.
		lstIndexShowing.Clear();
		for (int i = 0; i < mLstGoCell.Count; i++)
		{
			GameObject gameObject = mLstGoCell[i];
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
