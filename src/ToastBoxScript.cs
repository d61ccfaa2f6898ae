/*
 * Shows a toast message with a background sprite sized to the label. Start schedules a TweenAlpha
 * fade 2.5 seconds later. Long messages wrap in a wider label. The panel depth is raised by a
 * static counter shared by all toasts, and OnDestroy lowers it without going below zero.
 */
using UnityEngine;

public class ToastBoxScript : MonoBehaviour
{
	private float liveTime;

	private const float TIME_FLY_UP = 0.6f;

	private const float TIME_STAY_STILL = 2.5f;

	private const float TIME_FADE_OUT = 0.6f;

	private const float HEIGHT_TOAST = 60f;

	private const float PADDING_TOAST = 8f;

	[SerializeField]
	private TweenAlpha tweenAlpha;

	private bool mOnFadeOut;

	private float TIME_TOAST = 3.7f;

	private static int countToastBox = 0;

	private void Start()
	{
		// Invoke finds the method by its name string, so renaming hideToastMsg stops the fade.
		Invoke("hideToastMsg", TIME_STAY_STILL);
	}

	private void hideToastMsg()
	{
		tweenAlpha.PlayForward();
	}

	private void Update()
	{
		liveTime += Time.deltaTime;
		if (liveTime > 3.1f && !mOnFadeOut)
		{
			mOnFadeOut = true;
		}
	}

	public void OnDestroy()
	{
		countToastBox--;
		if (countToastBox < 0)
		{
			countToastBox = 0;
		}
	}

	public void CloseToastBox()
	{
		Object.Destroy(base.gameObject);
	}

	public void SetMessage(string message)
	{
		GameObject gameObject = base.transform.Find("LabelMessage").gameObject;
		UILabel label = gameObject.GetComponent<UILabel>();
		// Messages over 60 characters wrap at 700 pixels, up to five lines. Shorter ones keep the
		// prefab's overflow settings.
		if (message.Length > 60)
		{
			label.overflowMethod = UILabel.Overflow.ResizeHeight;
			label.maxLineCount = 5;
			label.width = 700;
		}
		label.text = message;
		int bgPadding = 30;
		GameObject bgObject = base.transform.Find("SpriteBgr").gameObject;
		UISprite bgSprite = bgObject.GetComponent<UISprite>();
		// The background is 30 pixels wider and taller than the label, for example a 700-wide
		// label gets a 730-wide sprite.
		bgSprite.width = label.width + bgPadding;
		bgSprite.height = label.height + bgPadding;
		UIPanel panel = GetComponent<UIPanel>();
		panel.depth += countToastBox;
	}

	private void FlyUp()
	{
	}
}
