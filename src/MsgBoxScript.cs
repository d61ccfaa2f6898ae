/*
 * Shows text in a plain label, or in a scrolling label whose BoxCollider is resized to the text
 * when it is taller than the plain label. Closing destroys the box and runs the callback stored by
 * SetMessage.
 */
using UnityEngine;

public class MsgBoxScript : MonoBehaviour {
	private EventDelegate mBoxCloseCallback = null;
	
	public UILabel mLblContent;
	public UILabel mLblContentScroll;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void CloseMessageBox(){
		// Destroy takes effect at the end of the frame, so the callback below still runs.
		Destroy(gameObject);
		
		// callback
		if (mBoxCloseCallback != null) {
			mBoxCloseCallback.Execute();
		}
	}
	
	public void SetMessage(string content)
	{
		SetMessage (content, null);
	}
    
    public void SetMessage(string content, EventDelegate callback)
    {
		// The plain label's height is read first and is the limit for choosing the scrolling
		// label.
		int lbcHeight = mLblContent.height;
		mLblContentScroll.text = content;
		int lbsHeight = mLblContentScroll.height;
		if(lbsHeight > lbcHeight){
			mLblContent.gameObject.SetActive(false);
			BoxCollider col = mLblContentScroll.gameObject.GetComponent<BoxCollider>();
			Vector3 size = col.size;
			size.y = lbsHeight;
			col.size = size;

			Vector3 center = col.center;
			// Moving the centre down by half the height makes the collider span from 0 to -height.
			center.y = -lbsHeight/2;
			col.center = center;

		}else{
			mLblContentScroll.gameObject.SetActive(false);
			mLblContent.text = content;
		}
		
		mBoxCloseCallback = callback;
    }
}
