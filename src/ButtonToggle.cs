/*
 * Holds a two-state button. SetSprite stores the on and off sprite names, the callback and a tag,
 * and shows the off sprite. SetOn and SetOff switch the UIButton normal sprite and mOn. A click
 * only calls the callback with the tag, so the state changes only when the caller uses SetOn or
 * SetOff.
 */
using UnityEngine;

public class ButtonToggle : MonoBehaviour 
{
	public delegate void
	ButtonToggleClickDelegate(object tag);

	public object mTag;

	private string strSpriteOn;
	private string strSpriteOff;
	
	[HideInInspector]
	public bool mOn = false;

	public ButtonToggleClickDelegate mButtonToggleClick;

	public void SetPostion(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}

	public void SetUpEvent(ButtonToggleClickDelegate callBack, object tag)
	{
		mButtonToggleClick = callBack;
		mTag = tag;
	}
	
	public void SetSprite(string strSpriteOn, 
	                      string strSpriteOff,
	                      ButtonToggleClickDelegate callback, object tag)
	{
		UISprite img = gameObject.GetComponent<UISprite>();
		if (img != null) {
			img.spriteName = strSpriteOff;
		}

		this.strSpriteOn = strSpriteOn;
		this.strSpriteOff = strSpriteOff;
		this.mButtonToggleClick = callback;
		this.mTag = tag;
	}

	public void SetOn()
	{
		// Uses the name stored by SetSprite, so SetSprite must run before this.
		mOn = true;
		UIButton btn = gameObject.GetComponent<UIButton>();
		if (btn != null) {
			btn.normalSprite = strSpriteOn;
		}
	}

	public void SetOff()
	{
		mOn = false;
		UIButton btn = gameObject.GetComponent<UIButton>();
		if (btn != null) {
			btn.normalSprite = strSpriteOff;
		}
	}

	public void ButtonClick () 
	{
		if (mButtonToggleClick != null) {
			mButtonToggleClick(mTag);
		}
	}
}
