using UnityEngine;

/// <summary>
/// Moves or fades the object it is on with NGUI tweens.
/// </summary>
public class TransformScript : MonoBehaviour
{
	private const float TIME_MOVE = 0.3f;

	public void MoveTo(Vector2 to, float duration)
	{
		Move(transform.localPosition, new Vector3(to.x, to.y, 0f), duration);
	}

	public void Move(Vector3 from, Vector3 to)
	{
		Move(from, to, TIME_MOVE);
	}

	private void Move(Vector3 from, Vector3 to, float duration)
	{
		TweenPosition tp = gameObject.GetComponent<TweenPosition>();
		if (tp == null)
		{
			tp = gameObject.AddComponent<TweenPosition>();
		}
		tp.ResetToBeginning();
		tp.from = from;
		tp.to = to;
		tp.duration = duration;
		tp.PlayForward();
	}

	/// <summary>
	/// Shows the from alpha at once, then fades to the other over duration, after the delay.
	/// </summary>
	public void MakeAlpha(int from, int to, float duration, float delay)
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject, duration, to, delay);
		ta.from = from;
		ta.value = from;
	}
}
