/*
 * On Start, fills its text area with the bitHelp text held by RallatorContext. ButtonNapClick
 * opens a PanelTheCao under UI Root, set up for issuer "BIT", then closes this panel.
 */
using UnityEngine;
using System;

public class PanelBitHelp : MonoBehaviour {
	public GameObject mGoTextArea;

	// Use this for initialization
	void Start () {
		this.SetMessage(RallatorContext.GetInstance().bitHelp);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	
	public void CloseMessageBox(){
		Destroy(gameObject);
	}

	public void ButtonNapClick(){
		GameObject uiRoot = GameObject.Find("UI Root");
		// Without a UI Root nothing opens and this panel stays open.
		if(uiRoot == null)
			return;
		
		UnityEngine.Object obj = Resources.Load ("PanelTheCao", typeof(UnityEngine.Object));
		GameObject o = NGUITools.AddChild(uiRoot, (GameObject)obj);
		Vector2 trans = o.transform.localPosition;
		// The new panel is raised to y = 100; x and z are kept.
		trans.y = 100;
		o.transform.localPosition = trans;
		PanelTheCao script = o.GetComponent<PanelTheCao>();
		script.SetIssuer("BIT", "Bit");
		
		Destroy(gameObject);
	}
    
    public void SetMessage(string content){
			if(mGoTextArea != null)
				mGoTextArea.GetComponent<TextAreaScript >().SetContent(content);
    }
}
