/// <summary>
/// Calls an action every mInterval seconds of the time fed to Update.
/// </summary>
public class CounterAction
{
	public float mInterval;

	private System.Action mAction;

	private float mElapsedTime = 0f;

	public CounterAction(float interval, System.Action action)
	{
		mInterval = interval;
		mAction = action;
	}

	public void Update(float dt)
	{
		mElapsedTime += dt;
		if (mElapsedTime >= mInterval)
		{
			mElapsedTime = 0f;
			if (mAction != null)
			{
				mAction();
			}
		}
	}
}
