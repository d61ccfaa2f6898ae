/*
 * Help dialog: the title goes to the child LabelTitle, and the body goes to the TextAreaScript on
 * mGoTextArea; closing destroys the dialog.
 */
using UnityEngine;

public class MsgHelpBoxScript : MonoBehaviour {
	public GameObject mGoTextArea;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void CloseMessageBox(){
		Destroy(gameObject);
	}
	
	public void SetTitle(string title)
	{
		UILabel lbl = transform.Find("LabelTitle").gameObject.GetComponent<UILabel>();
		lbl.text = title;
	}
    
    public void SetMessage(string content)
    {
			// With no text area assigned, the content is dropped.
			if(mGoTextArea != null)
				mGoTextArea.GetComponent<TextAreaScript >().SetContent(content);
    }
}
