using UnityEngine;

/// <summary>
/// Help popup of mậu binh: one text and a close button.
/// </summary>
public class PanelHelpMb : MonoBehaviour {

	public void SetTextHelp(string text)
	{
		transform.Find("Content/LabelHelp").GetComponent<UILabel>().text = text;
	}

	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}
}
