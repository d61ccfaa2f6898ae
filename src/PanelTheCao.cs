/*
 * Card top-up dialog. SetIssuer records the issuer and sets the dialog title. ButtonTopUpClick
 * then sends that issuer, the trimmed card code and the serial through the shared session, and
 * closes the panel. If SetIssuer was never called, the top-up button does nothing.
 */
using System;
using UnityEngine;

public class PanelTheCao : MonoBehaviour {

	string mIssuer = string.Empty;

	public void SetIssuer(string issuer, string issuerName) {
		mIssuer = issuer;

		UILabel lbl = transform.Find("Content/LabelDlgTitle").GetComponent<UILabel> ();
		lbl.text = "Nạp thẻ " + issuerName;
	}

	public void ButtonCloseClick() {
		Destroy(this.gameObject);
	}

	public void ButtonTopUpClick() {
		if (mIssuer == string.Empty) {
			return;
		}

		UILabel pLblCode = transform.Find ("Content/TextCode/Label").GetComponent<UILabel> ();
		string strCode = pLblCode.text.Trim ();

		UILabel pLblSerial = transform.Find ("Content/TextSerial/Label").GetComponent<UILabel> ();
		string strSerial = pLblSerial.text.Trim ();

		// Both fields are required. On a missing one the panel stays open, so the user can fill it
		// in.
		if (strCode == string.Empty || strSerial == string.Empty) {
			ShowToastMsg("Hãy nhập mã thẻ và số serial");
			return;
		}

		BemContext.GetInstance ().session.NapTheCao (mIssuer, strCode, strSerial);
		// The panel closes as soon as the request is sent, so it never shows a result.
		Destroy (this.gameObject);

	}

	private void ShowToastMsg(string msg) {
		if (BemContext.GetInstance().mCurrentScence != null) {
			BemContext.GetInstance().mCurrentScence.ShowToastMessage(msg);
		}
	}
}
