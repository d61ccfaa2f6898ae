/*
 * Lists incoming koin transfers as stacked cells in a scroll view, or shows an empty-log notice
 * when there are none. ShowListData creates one CellLogTransfer cell per message. It picks the
 * cell's view type from the message status and points the cell's receive callback at
 * ReceiveTranserKoin. That method reads the amount from the message title and passes it, with the
 * message id, to the session.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PanelCollectTransferKoin : MonoBehaviour {
	public GameObject mGoMsgEmptyLog;
	public GameObject mGoScrollView;
	/// <summary>
	/// Vertical step between cells. Each cell sits this far below the previous one.
	/// </summary>
	private const float HEIGHT_CELL = 130; 

	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}

	public void ShowListData(List<rallator.proto.Message> lstLog)
	{
		// With an empty list only the notice is shown and no cells are created.
		if (lstLog.Count == 0) {
			mGoMsgEmptyLog.SetActive (true);
			return;
		}

		UIPanel uiPanel = mGoScrollView.GetComponent<UIPanel>();
		float yEnd = uiPanel.GetViewSize().y;

		// The first cell sits 65 below the top edge of the view. For example, a view 600 high
		// gives y 235, then 105, then -25.
		float yPos = yEnd / 2 - 65;
		float xPos = 0; 

		UnityEngine.Object cell = Resources.Load("CellLogTransfer", typeof(UnityEngine.Object));

		foreach (rallator.proto.Message obj in lstLog)
		{
			GameObject msgItem = null;
			msgItem = NGUITools.AddChild(mGoScrollView, (GameObject)cell);
			CellLogTransfer panelLog = msgItem.GetComponent<CellLogTransfer>();
			int typeView = 1;

			Debug.Log ("-------- Status log:"+obj.status);
			// Status 0 gives view type 4 and any other status gives 3, so the initial value 1 is
			// always replaced.
			if (obj.status == 0) {
				typeView = 4;
			} else {
				typeView = 3;
			}

			panelLog.SetData (obj, typeView);
			panelLog.SetPosition (new Vector2(xPos, yPos));
			panelLog.ReceiveTransferCallBack = new CellLogTransfer.DelegateReceiveTransfer (ReceiveTranserKoin);
			yPos -= HEIGHT_CELL;
		}
	}

	public void ReceiveTranserKoin(rallator.proto.Message proto)
	{
		long value = 0;
		// If the title does not parse as a long, TryParse leaves value at 0 and that 0 is what
		// gets sent.
		long.TryParse (proto.title, out value);
		RallatorContext.GetInstance().session.RecevieTransferKoin(proto.id, value);
	}
}
