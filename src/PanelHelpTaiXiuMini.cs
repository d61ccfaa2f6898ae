using UnityEngine;

/// <summary>
/// Rules of tài xỉu mini as the server sends them: one text and a close button.
/// </summary>
public class PanelHelpTaiXiuMini : MonoBehaviour {

	public void SetTextHelp(string text)
	{
		transform.Find("Content/LabelHelp").GetComponent<UILabel>().text = text;
	}

	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}
}
