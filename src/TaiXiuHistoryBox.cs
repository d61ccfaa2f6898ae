/*
 * Displays a row of past round results as buttons. Start works out how many buttons fit between
 * the start and end markers at 30 units apart. It adds that many copies of a loaded prefab as
 * hidden children. ShowHistory keeps only the last entries that fit, hides every button, and then
 * places and fills one button per entry from the start marker rightward.
 */
using UnityEngine;

public class TaiXiuHistoryBox : MonoBehaviour {
	private const int GAP_BUTTON = 30;
	
	public GameObject mGoPointStart;
	public GameObject mGoPointEnd;
	
	private System.Collections.Generic.List<GameObject> mLstBtnHistory = new System.Collections.Generic.List<GameObject>();
	private int mNumButton = 10;
	
	// Use this for initialization
	void Start () {
		float distance = mGoPointEnd.transform.localPosition.x - mGoPointStart.transform.localPosition.x;
		// Example: start x 0 and end x 310 give 310/30 = 10.33, floored to 10 buttons.
		mNumButton = Mathf.FloorToInt(distance/GAP_BUTTON);
		
		Object obj = Resources.Load("BtnTaiXiuHistory", typeof(Object));
		for (int i = 0; i < mNumButton; i++)
		{
			// NGUITools.AddChild parents each copy under this object.
			GameObject goButton = NGUITools.AddChild(this.gameObject, (GameObject)obj);
			mLstBtnHistory.Add(goButton);
			
			goButton.SetActive(false);
		}
	}
	
	public void ShowHistory(System.Collections.Generic.List<PanelTaiXiuMini.TaixiuResult> lstPhien)
	{
		System.Collections.Generic.List<PanelTaiXiuMini.TaixiuResult> listPhien = new System.Collections.Generic.List<PanelTaiXiuMini.TaixiuResult>();
		if (lstPhien.Count > mNumButton)
		{
			// With 15 results and 10 buttons, entries 5 to 14 are copied, so the last 10 entries
			// are kept.
			int indexFirstElement = (lstPhien.Count - mNumButton);
			for (int i = 0; i < mNumButton; i++)
			{
				listPhien.Add(lstPhien[(indexFirstElement+i)]);
			}
		}
		else{
			// Here the count is at most mNumButton, so indexing the button pool below stays in
			// range.
			listPhien = lstPhien;
		}
		
		// Everything is hidden first, so buttons beyond the new count do not keep showing older
		// data.
		foreach (GameObject goButton in mLstBtnHistory)
		{
			goButton.SetActive(false);
		}
		
		Vector2 vStart = mGoPointStart.transform.localPosition;
		for (int i = 0; i < listPhien.Count; i++)
		{
			PanelTaiXiuMini.TaixiuResult phien = listPhien[i];
			
			Vector2 vPointBtn = vStart + new Vector2(i*GAP_BUTTON,0);
			GameObject goButton = mLstBtnHistory[i];
			goButton.SetActive(true);
			BtnTxHistory btnHistory = goButton.GetComponent<BtnTxHistory>();
			
			btnHistory.mIdPhien = phien.mIdRound;
			
			if (phien.mIsTai)
				btnHistory.SetTai(i == listPhien.Count-1);
			else 
				btnHistory.SetXiu(i == listPhien.Count-1);
			
			goButton.transform.localPosition = vPointBtn;
		}
	}

	void Update () {
	
	}
}
