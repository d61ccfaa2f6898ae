using UnityEngine;

/// <summary>
/// Countdown of the mậu binh table to the next round (and of the arranging time during a round).
/// The winner of the last round may be offered a ready button. At zero it tells the table.
/// </summary>
public class TimerNextRound : MonoBehaviour
{
	[HideInInspector]
	public Gamb4Scene2 mScene;

	[HideInInspector]
	public float mTotalTimeInit = 0f;

	[HideInInspector]
	public float mElapsedTime = 0f;

	private bool mOnRunTime = false;

	public void SetTime(int time, bool visibleBtnReady)
	{
		mTotalTimeInit = time;
		mElapsedTime = 0f;
		transform.Find("Content/ButtonReady").gameObject.SetActive(visibleBtnReady);
		UpdateTimeView();
	}

	public void ShowRunCircle()
	{
		transform.Find("Content").gameObject.SetActive(true);
		mOnRunTime = true;
	}

	public void HideContent()
	{
		mOnRunTime = false;
		transform.Find("Content").gameObject.SetActive(false);
	}

	public bool IsButtonReadyVisible()
	{
		return transform.Find("Content/ButtonReady").gameObject.activeSelf;
	}

	public void ButtonReadyClick()
	{
		RallatorContext.GetInstance().session.ToggleReady();
		transform.Find("Content/ButtonReady").gameObject.SetActive(false);
	}

	void Update()
	{
		if (!mOnRunTime)
		{
			return;
		}
		mElapsedTime += Time.deltaTime;
		if (mElapsedTime >= mTotalTimeInit)
		{
			mElapsedTime = mTotalTimeInit;
			HideContent();
			mScene.TimerNextRoundReachZero();
		}
		UpdateTimeView();
	}

	private void UpdateTimeView()
	{
		transform.Find("Content/LabelTime").GetComponent<UILabel>().text = Mathf.CeilToInt(mTotalTimeInit - mElapsedTime) + string.Empty;
	}
}
