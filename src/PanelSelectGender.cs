/*
 * Gender picker: male stores 1 and female 2, both in RallatorContext.gender and through
 * session.UpdateGender, then closes; close exits without change.
 */
using UnityEngine;

public class PanelSelectGender : MonoBehaviour 
{
	// Use this for initialization
	public void ButtonCloseClick()
	{
		GameObject.Destroy(gameObject);
	}

	public void ButtonMaleClick ()
	{
		RallatorContext.GetInstance().gender = 1;
		RallatorContext.GetInstance().session.UpdateGender(1);
		GameObject.Destroy(gameObject);
	}

	public void ButtonFemaleClick ()
	{
		RallatorContext.GetInstance().gender = 2;
		RallatorContext.GetInstance().session.UpdateGender(2);
		GameObject.Destroy(gameObject);
	}
}
