/*
 * Shows a dialog that lists action items as cells made from the "CellSelection" prefab, stacked
 * downward inside the scroll view. Each cell stores its item's id and tag. Clicking a cell passes
 * that tag to mSelectionItemClick and then destroys the whole panel. Set the delegate before the
 * user can click, or the choice is lost when the panel closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelSelection : MonoBehaviour {

	public const float CELL_HEIGHT = 68;

	[HideInInspector]
	public int mDialogId = -1;

	public SelectionItemClickDelegate mSelectionItemClick;

	public GameObject mGoBtnClose;

	public delegate void SelectionItemClickDelegate(System.Object tag);

	public void ButtonCloseClick()
	{
		Destroy (gameObject);
	}

	public void DisableButtonClose()
	{
		if (mGoBtnClose != null) {
			// If no close button is assigned, this does nothing.
			mGoBtnClose.SetActive (false);
		}
	}

	public void SetListActionItem(string title, List<ActionItem> lstActionItem)
	{
		GameObject labelTitle = this.transform.Find ("Content/LabelDlgTitle").gameObject;
		labelTitle.GetComponent <UILabel> ().text = title;

		float dlgHeight = 274;
		float topOffset = - 47;
		float cellPosX = 0;
		// The first cell's centre is half a cell below the top edge, plus the offset: 274/2 - 68/2
		// - 47 = 137 - 34 - 47 = 56.
		float cellPosY = dlgHeight / 2 - (CELL_HEIGHT / 2) + topOffset;

		GameObject scrollViewContent = this.transform.Find ("Content/Scroll View").gameObject;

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

			// Each later cell sits one CELL_HEIGHT lower, so the centres run 56, -12, -80 and so
			// on.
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

		// The panel closes after any cell click, whether or not a delegate is registered.
		Destroy (gameObject);
	}
}
