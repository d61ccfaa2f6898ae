using UnityEngine;

public class ButtonToggle2 : MonoBehaviour {

	public GameObject mGoNormal;
	public GameObject mGoHighlight;

	[HideInInspector]
	public bool mHighlight;
	[HideInInspector]
	public TabManager mTabManager;

	//tuy vao su dung ben ngoai de set gia tri;
	//chi so cua button duoc them vao tab manager
	public int mId = -1;

	// Use this for initialization
	void Start () {
		// A highlight set before Start is left alone; only the unhighlighted state is forced here.
		if (!mHighlight) {
			SetHighLight(false);	
		}
	}

	public void SetHighLight(bool hi) {
		mHighlight = hi;
		if (!hi) {
			mGoNormal.SetActive(true);
			mGoHighlight.SetActive(false);
		} else {
			mGoNormal.SetActive(false);
			mGoHighlight.SetActive(true);
		}
	}

	public void ButtonClick() {
		//call tabmanager and highlight
		if (mTabManager != null) {
			// mId stays -1 unless set from outside, so the tab manager may receive -1.
			mTabManager.ButtonTabClick(mId);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
