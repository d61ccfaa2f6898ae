/*
 * Collects a second password twice, checks it and sends it through the session. On success it
 * calls Set2ndPwdCallback and closes. Any failed check only shows a toast and leaves the dialog
 * open.
 */
using UnityEngine;

public class PanelSetPwdKet : MonoBehaviour {

	public delegate void DelegateSet2ndPasswordDone();
	public DelegateSet2ndPasswordDone Set2ndPwdCallback;

	public void ButtonCloseClick()
	{
		Destroy (gameObject);
	}

	public void ButtonSetPwdKetClick()
	{
		UIInput pwd1 = this.transform.Find ("Content/TextPwd1").GetComponent <UIInput> ();
		string strPwd1 = pwd1.value.Trim ();

		UIInput pwd2 = this.transform.Find ("Content/TextPwd2").GetComponent <UIInput> ();
		string strPwd2 = pwd2.value.Trim ();

		// Checks run in order, and only the first failure is reported. For example, "abc" typed
		// twice passes the empty, match and space checks, then fails the length check.
		if (strPwd1 == string.Empty) {
			ShowToastMsg ("Hãy nhập mật khẩu");
		} else if(strPwd1 != strPwd2){
			ShowToastMsg ("Mật khẩu nhập lại không khớp");
		}else if(strPwd1.Contains(" ")){
			ShowToastMsg ("Có kí tự không hợp lệ");
		}else if(strPwd1.Length < 6){
			ShowToastMsg ("Mật khẩu phải dài ít nhất 6 kí tự");
		} else {
			BemContext.GetInstance ().session.SetPwdKet(strPwd1);
			// The callback runs as soon as the request is sent, without waiting for any reply.
			if (Set2ndPwdCallback != null) {
				Set2ndPwdCallback ();
			}
			Destroy (gameObject);
		}
	}

	private void ShowToastMsg(string msg)
	{
		// If there is no current scene, the message is dropped without showing anything.
		if (BemContext.GetInstance ().mCurrentScence != null) {
			BemContext.GetInstance ().mCurrentScence.ShowToastMessage (msg);
		}
	}
}
