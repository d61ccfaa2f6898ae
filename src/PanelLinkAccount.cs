using UnityEngine;

public class PanelLinkAccount : MonoBehaviour
{
	public UILabel lblTitle, lblMessage, lblNote, lblNotShowAgain;
	public UIToggle toggleCheck;

	// Use this for initialization
	void Start ()
	{
			
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Close ()
	{
		// Only a ticked "don't show again" tells the session to reject linking. The dialog closes
		// either way.
		bool decide = toggleCheck.value;
		if (decide) {
			// set flag, not show this dialog
			RallatorContext.GetInstance().session.RejectLinkAccount();
		}
		
		Destroy (gameObject);
		
		
	}

	public void SetContent(string title, string msg, string note, string notShowAgain){
		lblTitle.text = title;
		lblMessage.text = msg;
		lblNote.text = note;
		lblNotShowAgain.text = notShowAgain;
	}

	public void ButtonOkToLinkClick ()
	{


		// Static flags are set before loading the scene so the register scene can read them on
		// load.
		RegisterScene.mLinkToQuickAccount = true;
		RegisterScene.mNavigateFrom = 3;
		Application.LoadLevel ("SceneRegister");
		
	}
}
