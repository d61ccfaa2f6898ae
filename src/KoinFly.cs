using UnityEngine;

/// <summary>
/// One chip on the xóc đĩa or bầu cua table. It remembers which seat bet it, on which slot and
/// with which chip button, and flies with a position tween.
/// </summary>
public class KoinFly : MonoBehaviour
{
	public int mKoinType;

	public int mFromPlayerIndex;

	public int mXocdia;

	/// <summary>
	/// Flies from where the chip is to the given point. A chip that is paid back or collected is
	/// destroyed when it arrives.
	/// </summary>
	public void Move(Vector2 to, float duration, bool destroyAfterMove = false)
	{
		TweenPosition tp = gameObject.GetComponent<TweenPosition>();
		if (tp == null)
		{
			tp = gameObject.AddComponent<TweenPosition>();
		}
		tp.ResetToBeginning();
		tp.from = transform.localPosition;
		tp.to = new Vector3(to.x, to.y, 0f);
		tp.duration = duration;
		tp.PlayForward();
		if (destroyAfterMove)
		{
			DestroyDelay(duration);
		}
	}

	public void DestroyDelay(float delay)
	{
		Invoke("DestroyKoin", delay);
	}

	private void DestroyKoin()
	{
		Destroy(gameObject);
	}
}
