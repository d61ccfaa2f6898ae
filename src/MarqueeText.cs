/*
 * SetupText fetches this object's UILabel, writes the given text into it and activates the object.
 */
using UnityEngine;

public class MarqueeText : MonoBehaviour
{
	private UILabel meeText;

	void Start()
	{

	}

	public void SetupText(string data)
	{
		meeText = this.GetComponent<UILabel>();
		meeText.text = data;
		this.gameObject.SetActive(true);
	}

	void Update()
	{

	}
}
