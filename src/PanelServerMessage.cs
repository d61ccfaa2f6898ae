/*
 * Lists server messages as clickable cells and shows the selected message's content in a separate
 * scroll area. The first message starts focused, and its content is shown at once. Each cell keeps
 * its ServerMessage in mTag. lstGo keeps every created cell, so ItemClick can clear the focus on
 * all of them before focusing the clicked one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelServerMessage : MonoBehaviour {


	public const float CELL_HEIGHT = 120;

	/// <summary>
	/// SetListServerMessage only adds to this list and never clears it. Calling it again keeps the
	/// older cells here as well.
	/// </summary>
	private List<GameObject> lstGo = new List<GameObject>();
	public void ButtonCloseClick()
	{
		Destroy (gameObject);
	}

	public void SetListServerMessage(string title, List<ServerMessage> lstServerMessage)
	{
		UILabel labelTitle = this.transform.Find ("LabelDlgTitle").GetComponent <UILabel> ();
		labelTitle.text = title;

		float dlgHeight = 390;
		float topOffset = - 30;
		float cellPosX = - 240;
		float cellPosX2 = cellPosX;
		// The first cell's centre is 390/2 - 120/2 - 30 - 10 = 195 - 60 - 40 = 95. Each later cell
		// is 120 lower.
		float cellPosY = dlgHeight / 2 - (CELL_HEIGHT / 2) + topOffset - 10;

		GameObject scrollViewContent = this.transform.Find ("Scroll View").gameObject;
		int count = 0;
		foreach (ServerMessage serverMessage in lstServerMessage) {
			Object prefab = Resources.Load ("CellServerMessage", typeof(Object));
			GameObject go = null;
			go = NGUITools.AddChild (scrollViewContent, (GameObject)prefab);
			ButtonBaseScript script = go.GetComponent<ButtonBaseScript> ();
			script.callback = new ButtonBaseCallback (ItemClick);
			script.SetPostion (new Vector2 (cellPosX2, cellPosY));
			script.mTag = serverMessage;

			CellServerMessageScript cellServerMsgScr = go.GetComponent<CellServerMessageScript> ();

			// Only index 0 starts focused, matching the content that is filled in below.
			if (count == 0) {
				cellServerMsgScr.SetFocus (true);
			} else {
				cellServerMsgScr.SetFocus (false);
			}
			cellServerMsgScr.id = count;

			GameObject labelActionName = go.transform.Find ("LabelTitle").gameObject;
			labelActionName.GetComponent <UILabel> ().text = serverMessage.title;
			cellPosY -= CELL_HEIGHT;
			count ++;
			lstGo.Add (go);
		}

		// With an empty list, the content label is left unchanged.
		if (lstServerMessage.Count > 0) {
			GameObject labelTitle1 = this.transform.Find ("Scroll View Content/LabelMsgContent").gameObject;
			labelTitle1.GetComponent <UILabel> ().text = lstServerMessage [0].content;
		}
	}

	public void ItemClick (GameObject go)
	{
		ButtonBaseScript script = go.GetComponent<ButtonBaseScript>();
		if (script == null) {
			return;
		}
	
		// The cast relies on mTag having been set to a ServerMessage when the cells were built.
		ServerMessage sms = (ServerMessage)script.mTag;
		GameObject labelTitle1 = this.transform.Find ("Scroll View Content/LabelMsgContent").gameObject;
		GameObject scrollViewContent = this.transform.Find ("Scroll View Content").gameObject;
		labelTitle1.GetComponent <UILabel> ().text = sms.content;
		// The content view scrolls back to its start, so a long earlier message does not leave the
		// new one scrolled partway down.
		scrollViewContent.GetComponent <UIScrollView> ().ResetPosition ();

		// All cells are unfocused first, so exactly one cell, the clicked one, ends up
		// highlighted.
		foreach(GameObject goo in lstGo){
			CellServerMessageScript cellServerMsgScr = goo.GetComponent<CellServerMessageScript> ();
			cellServerMsgScr.SetFocus (false);
		}
		CellServerMessageScript cellServerMsgScr1 = go.GetComponent<CellServerMessageScript> ();
		cellServerMsgScr1.SetFocus (true);
	}
}
