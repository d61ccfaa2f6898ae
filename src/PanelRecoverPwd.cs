/*
 * Asks for a username, shows a toast if it is empty, and otherwise opens an sms: URL to the
 * recovery service number with the body "<serviceCode> <username>" from the context's recovery
 * syntax, then closes.
 */
using UnityEngine;
using rallator.proto;

public class PanelRecoverPwd : MonoBehaviour 
{
	// Use this for initialization
	public void ButtonCloseClick()
	{
		GameObject.Destroy(gameObject);
	}

	public void ButtonGoToClick()
	{
		UILabel labelUsername = transform.Find("Content/TextUsername/Label").GetComponent<UILabel>();
		string username = labelUsername.text.Trim();
		if (username == string.Empty)
		{
			RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Hãy nhập tên đăng nhập");
			return;
		}

		SmsSyntax syntaxRecoverPwd = RallatorContext.GetInstance().mSyntaxRecoverPwd;
		string message = string.Format("{0} {1}", syntaxRecoverPwd.serviceCode, username);
		Application.OpenURL("sms:" + syntaxRecoverPwd.serviceNumber + "?body=" + message);
	
		GameObject.Destroy(gameObject);
	}
}
