/*
 * Shows text in a scroll-view label whose font size can be changed.
 */
using UnityEngine;

public class TextAreaScript : MonoBehaviour
{
	public UIScrollView mScrollView;

	public UILabel mLabelContent;

	private void Start()
	{
	}

	public void SetFontSize(int size)
	{
		mLabelContent.fontSize = size;
	}

	public void SetContent(string text)
	{
		mLabelContent.text = text;
		// Puts the view back at its start position for the new text.
		mScrollView.ResetPosition();
	}

	private void Update()
	{
	}
}
