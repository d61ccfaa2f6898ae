/*
 * Submits the code typed by the user as the completion of mission 8, then asks for the mission
 * list again and closes. SetCode writes a code into the panel's code label.
 */
using UnityEngine;
using System;

public class PanelGetKoinDaily : MonoBehaviour {

	void Start () {
    }

    public void ButtonDone()
    {
        string cmndTxt = ""; 
		GameObject goInput = transform.Find ("Content/TextInput/Label").gameObject;
		// Reads the input's label text with surrounding spaces trimmed.
		cmndTxt = goInput.GetComponent<UILabel>().text.Trim();

        // The completion is sent before the mission list request, so the list is requested after
        // the submission.
        RallatorContext.GetInstance().session.MissionCompleted(8, cmndTxt);
        RallatorContext.GetInstance().session.GetMissonNewStyle();
        Destroy(gameObject);

    }

    public void SetCode(string code)
    {
        GameObject goCode = transform.Find("Content/Sprite/LabelCode").gameObject;

        if (goCode != null)
        {
            goCode.GetComponent<UILabel>().text = code;
        }
    }

    public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}
}
