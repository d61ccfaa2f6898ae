/*
 * Shows a compose-message dialog. SetInfo sets the title and stores the recipient. ButtonSendClick
 * reads the title and body inputs, checks their lengths, sends the message through the session and
 * closes the panel.
 */
using UnityEngine;

public class PanelSendMessage : MonoBehaviour {

	private string mToUser = string.Empty;

	public void SetInfo(string title, string username)
	{
		UILabel labelTitle = this.transform.Find ("Content/LabelDlgTitle").GetComponent<UILabel> ();
		labelTitle.text = title;

		// ButtonSendClick sends to this recipient. It stays empty if SetInfo is never called.
		mToUser = username;
	}

	public void ButtonCloseClick()
	{
		Destroy (gameObject);
	}

	public void ButtonSendClick()
	{
		UIInput title = this.transform.Find ("Content/TextTitle").GetComponent <UIInput> ();
		string strTtitle = title.value;
		UIInput content = this.transform.Find ("Content/TextContent").GetComponent <UIInput> ();
		string strContent = content.value;

		// Both fields need at least 5 characters. A 4-character title shows the toast and keeps
		// the dialog open for editing.
		if (strTtitle.Length < 5 || strContent.Length < 5) {
			BaseScene baseScene = BemContext.GetInstance ().mCurrentScence;
			if (baseScene != null) {
				baseScene.ShowToastMessage ("Tiêu đề và nội dung phải dài hơn 5 kí tự");
			}
			return;
		}

		BemContext.GetInstance ().session.SendMessage (mToUser, strTtitle, strContent);
		Destroy (gameObject);
	}
}
