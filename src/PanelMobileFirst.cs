using UnityEngine;
using System.Text.RegularExpressions;

public class PanelMobileFirst : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	//------------------------------------------
	// button close click
	//------------------------------------------
	public void ButtonCloseClick()
	{
		GameObject.Destroy(gameObject);
		RallatorContext.GetInstance().haveToShowFormActive2 = false;
	}

	//------------------------------------------
	// button confirm number click
	//------------------------------------------
	public void ButtonConfirmClick()
	{
		// get content label
		UIInput inputNumber = transform.Find("Content/TextNumber").GetComponent<UIInput>();
		string number = inputNumber.value;

		// check mobile number invalid
		Regex regex = new Regex("^[0][1-9]\\d{8}$|^[0-9]\\d{9}$/g");     
		// The pattern takes ten digits, either a leading 0 and a nonzero digit followed by eight
		// more, or any ten digits. On failure the dialog stays open so the number can be
		// corrected.
		if (!regex.IsMatch(number)) 
		{
			// show toast error
			BaseScene baseScene = RallatorContext.GetInstance().mCurrentScence;
			if (baseScene != null)
			{
				baseScene.ShowToastMessage("Định dạng Số điện thoại không đúng!");
			}

			return;
		}

		// update mobile number to server
		RallatorContext.GetInstance().session.updateMobileNumber(RallatorContext.GetInstance().username, number);

		// The dialog is destroyed before the flag is set. The flag is read elsewhere to decide
		// whether the next activation form is shown.
		GameObject.Destroy(gameObject);

		// show dialog PanelFormActive2
		RallatorContext.GetInstance().haveToShowFormActive2 = true;
	}
}
