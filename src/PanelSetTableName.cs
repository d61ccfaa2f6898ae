/*
 * Sends the trimmed text from mTxtName to the session as the table name, then closes the dialog.
 */
using UnityEngine;

public class PanelSetTableName : MonoBehaviour {

	public UIInput mTxtName;

	public void ButtonCloseClick()
	{
		Destroy (gameObject);
	}

	public void ButtonDoneClick()
	{
		// If no input is assigned, the dialog closes without sending anything.
		if (mTxtName != null) {
			string newName = mTxtName.value.Trim();
			BemContext.GetInstance().session.SetTableName(newName);
		}

		Destroy (gameObject);
	}
}
