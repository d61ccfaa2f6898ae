/*
 * Shows a banner that slides in from the top, scrolls its label leftward across a 780-wide panel,
 * then slides out and destroys itself. SetText places the label and calls ShowMessage, which plays
 * the TweenPosition down. TranslateDone runs after a tween and reads onShow: after the slide-in it
 * sets onRun so Update starts scrolling, and after the slide-out it destroys the object. Text that
 * fits the panel never scrolls and hides after two seconds.
 */
using UnityEngine;
using System.Collections;

public class MarqueeMessageScript : MonoBehaviour {
	
	public string mMessage = string.Empty;
	private float wPanel = 0, wText = 0;
	private float scrollSpeed = 80;
	private GameObject goText;
	private bool mHasText = false;
	public float mCurrentX = 0;
	private bool mDone = false;
	private bool noRun = false;
	private bool onShow = false;
	private bool onRun = false;
	
	public void SetText(string text){
        SetText(text, float.MaxValue);
    }

    public void SetText(string text, float xText)
    {
        mMessage = text;
		UILabel lbl = transform.Find ("Bgr/Label").GetComponent<UILabel>();
		
		lbl.text = text;
		
		wPanel = 780;
		wText = lbl.width;
		// By default the label starts just past the right edge, so a 1000-wide text starts at 390
		// + 500 = 890.
		float x = wPanel / 2 + wText / 2;
        // float.MaxValue marks "no start position given".
        if (xText != float.MaxValue)
        {
            x = xText;
        }
		
		goText = transform.Find ("Bgr/Label").gameObject;
		// Only text wider than the panel scrolls; shorter text is centred and noRun keeps Update
		// idle.
		if(wText > wPanel){
			goText.transform.localPosition = new Vector2(x, goText.transform.localPosition.y);
		}else{
			goText.transform.localPosition = new Vector2(0, goText.transform.localPosition.y);
			noRun = true;
			StartCoroutine (HideMessage (2));
		}
		
		mHasText = true;
		
		ShowMessage ();
	}
	
	public void OnDestroy()
	{
	}

	public void Update()
	{
		if(!mHasText || mDone || noRun){
			return;
		}
		if(onRun){
			Vector3 pos = goText.transform.localPosition;
			// Speed is 80 units per second, independent of frame rate.
			mCurrentX = pos.x - Time.deltaTime * scrollSpeed;
	    	Vector3 newPos = new Vector3(mCurrentX, pos.y, pos.z);
	    	goText.transform.localPosition = newPos;
			
			// Scrolling ends once the right edge passes the left edge, at -890 for the 1000-wide
			// example; mDone stops a second HideMessage being started.
			if(mCurrentX < (-wPanel/2 - wText/2)){
				mDone = true;
				
				StartCoroutine (HideMessage (0));
			}
		}
	}
	
	public void ShowMessage(){
		onShow = true;
		
		float H_SCREEN = 640;
		float H_BOX = 90;
		TweenPosition tweenPos = GetComponent<TweenPosition>();
		// Slides from 410, above the 640-high screen's top, down to 275, where the 90-high box
		// sits just inside it.
		tweenPos.from = new Vector2(0, (H_SCREEN)/2 + H_BOX);
		tweenPos.to = new Vector2(0, (H_SCREEN)/2 - H_BOX/2);
		tweenPos.duration = 0.2f;
		tweenPos.PlayForward();
	}
	
	public IEnumerator HideMessage(float delay){
		yield return new WaitForSeconds (delay);
		
		onShow = false;
		
		float H_SCREEN = 640;
		float H_BOX = 90;
		TweenPosition tweenPos = GetComponent<TweenPosition>();
		tweenPos.from = new Vector2(0, (H_SCREEN)/2 - H_BOX/2);
		tweenPos.to = new Vector2(0, (H_SCREEN)/2 + H_BOX);
		tweenPos.duration = 0.2f;
		tweenPos.PlayForward();
	}
	
	public void ShowDone(){
		onRun = true;
	}
	
	public void HideDone(){
		Destroy (gameObject);
	}
	
	public void TranslateDone(){
		float H_SCREEN = 640;
		float H_BOX = 90;
		TweenPosition tweenPos = GetComponent<TweenPosition>();
		tweenPos.ResetToBeginning();	// always start at 'from'
		
		if(onShow){
			ShowDone ();
			
			// Snaps to the shown position so scrolling starts from the tween's end point.
			transform.localPosition = new Vector2(0, (H_SCREEN)/2 - H_BOX/2);
		}else{
			HideDone ();
		}
	}

}
