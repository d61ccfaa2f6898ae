using UnityEngine;

/// <summary>
/// Countdown of a round phase: a ring drains over RUN_TIME seconds and a label shows the whole
/// seconds left under the phase title.
/// </summary>
public class RoundTimeScript : MonoBehaviour
{
	public float RUN_TIME = 15f;

	public float mElapsedTime = 0f;

	private bool mOnRunTime = false;

	public void SetTimeRunInfo(string title, float runTime)
	{
		RUN_TIME = runTime;
		transform.Find("LabelTitle").GetComponent<UILabel>().text = title;
	}

	/// <summary>
	/// Starts the countdown as if elapsed seconds had already passed.
	/// </summary>
	public void RunTimeCicle(float elapsed)
	{
		mElapsedTime = elapsed;
		mOnRunTime = true;
		UpdateTimeView();
	}

	/// <summary>
	/// Picks the colour of the ring (sprite round_time_1, round_time_2...).
	/// </summary>
	public void SetColorMode(int mode)
	{
		transform.Find("SpriteTime").GetComponent<UISprite>().spriteName = "round_time_" + mode;
	}

	public void ShowObject(bool show)
	{
		gameObject.SetActive(show);
	}

	void Update()
	{
		if (!mOnRunTime)
		{
			return;
		}
		mElapsedTime += Time.deltaTime;
		if (mElapsedTime >= RUN_TIME)
		{
			mElapsedTime = RUN_TIME;
			mOnRunTime = false;
		}
		UpdateTimeView();
	}

	private void UpdateTimeView()
	{
		float timeLeft = RUN_TIME - mElapsedTime;
		transform.Find("SpriteTime").GetComponent<UISprite>().fillAmount = RUN_TIME > 0 ? timeLeft / RUN_TIME : 0f;
		transform.Find("LabelTime").GetComponent<UILabel>().text = Mathf.CeilToInt(timeLeft) + string.Empty;
	}
}
