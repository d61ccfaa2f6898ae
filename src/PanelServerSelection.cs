/*
 * Works like PanelSelection. It builds "CellSelection" cells from action items and sends the
 * clicked cell's tag to mSelectionItemClick before closing. Here the title label and scroll view
 * are found directly under the panel root, the top offset is different, and there is no way to
 * hide a close button.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelServerSelection : MonoBehaviour {

	public const float CELL_HEIGHT = 68;

	/// <summary>
	/// Nothing in this class reads this value.
	/// </summary>
	public int mDialogId = -1;

	public SelectionItemClickDelegate mSelectionItemClick;

	public delegate void SelectionItemClickDelegate(System.Object tag);

	public void ButtonCloseClick()
	{
		Destroy (gameObject);
	}

	public void SetListActionItem(string title, List<ActionItem> lstActionItem)
	{
		GameObject labelTitle = this.transform.Find ("LabelDlgTitle").gameObject;
		labelTitle.GetComponent <UILabel> ().text = title;

		float dlgHeight = 274;
		float topOffset = - 27;
		float cellPosX = 0;
		// The first cell's centre is 274/2 - 68/2 - 27 = 137 - 34 - 27 = 76. Each later cell is 68
		// lower.
		float cellPosY = dlgHeight / 2 - (CELL_HEIGHT / 2) + topOffset;

		GameObject scrollViewContent = this.transform.Find ("Scroll View").gameObject;

		foreach (ActionItem actionItem in lstActionItem) {
			Object prefab = Resources.Load ("CellSelection", typeof(Object));
			GameObject go = null;
			go = NGUITools.AddChild (scrollViewContent, (GameObject)prefab);
			ButtonBaseScript script = go.GetComponent<ButtonBaseScript> ();
			script.buttonId = actionItem.actionId;
			script.callback = new ButtonBaseCallback (ItemClick);
			script.SetPostion (new Vector2 (cellPosX, cellPosY));
			script.mTag = actionItem.mTag;

			GameObject labelActionName = go.transform.Find ("LabelTitle").gameObject;
			labelActionName.GetComponent <UILabel> ().text = actionItem.actionName;

			cellPosY -= CELL_HEIGHT;
		}

	}

	public void ItemClick (GameObject go)
	{
		ButtonBaseScript script = go.GetComponent<ButtonBaseScript>();
		if (script == null) {
			return;
		}
		if (mSelectionItemClick != null) {
			mSelectionItemClick(script.mTag);
		}

		// The panel closes after the delegate runs, or right away if no delegate is set.
		Destroy (gameObject);
	}
}
