/*
 * Collects a password and hands it to whoever assigned mPasswordInputDone. Done reads the label,
 * trims it, invokes the delegate and closes; Close only closes. SetTitle changes the heading
 * label.
 */
using System;
using UnityEngine;
using rallator.proto;

public class PanelPassword : MonoBehaviour 
{
	public delegate void PasswordInputDoneDelegate(string pwd);
	public PasswordInputDoneDelegate mPasswordInputDone;

	//----------------------------------
	// set title
	//----------------------------------
	public void SetTitle(string title)
	{
		UILabel labelTitle = transform.Find("Content/LabelDlgTitle").GetComponent<UILabel>();
		labelTitle.text = title;
	}

	//----------------------------------
	// button close click
	//----------------------------------
	public void ButtonCloseClick()
	{
		GameObject.Destroy(gameObject);
	}

	//----------------------------------
	// button done click
	//----------------------------------
	public void ButtonDoneClick()
	{
		if (mPasswordInputDone != null)
		{
			// Reads the text of the label under TextPwd; surrounding spaces are trimmed, and an
			// empty result is still passed on.
			UILabel labelInput = transform.Find("Content/TextPwd/Label").GetComponent<UILabel>();
			string pwd = labelInput.text.Trim();
			mPasswordInputDone(pwd);
		}

		GameObject.Destroy(gameObject);
	}
}
