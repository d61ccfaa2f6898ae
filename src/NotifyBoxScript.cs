/*
 * Notification dialog: it sets the title and content labels, and closing destroys the box, then
 * runs the callback stored by SetMessage.
 */
using UnityEngine;

public class NotifyBoxScript : MonoBehaviour {
	private EventDelegate mBoxCloseCallback = null;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void CloseMessageBox(){
		Destroy(gameObject);
		
		if (mBoxCloseCallback != null) {
			mBoxCloseCallback.Execute();
		}
	}
	
	public void SetTitle(string title)
	{
		UILabel lbl = transform.Find("LabelTitle").gameObject.GetComponent<UILabel>();
		lbl.text = title;
	}
	
	public void SetMessage(string content)
	{
		this.SetMessage(content, null);
	}
    
    public void SetMessage(string content, EventDelegate callback)
    {
		// GameObject.Find searches the whole scene rather than this box's children and returns the
		// first active match for the path.
		UILabel lbl = GameObject.Find("Scroll View Content/LabelContent").gameObject.GetComponent<UILabel>();
		lbl.text = content;
		
		mBoxCloseCallback = callback;
    }
}
