/*
 * Moves this object's local position with the attached TweenPosition, picking a duration from the
 * distance when none is given. TranslateDone, when called, resets the tween and snaps the object
 * onto the last stored target.
 */
using UnityEngine;

public class CommonGo : MonoBehaviour {

	Vector2 nextTo;

	public void MoveTo(Vector2 to, float duration) {
		Move(transform.localPosition, to, duration);
	}

	public void MoveTo(Vector2 to) {
		Move(transform.localPosition, to);
	}

	public void Move(Vector2 from, Vector2 to) {
		float distance = Vector2.Distance (from, to);
		float duration = 0.4f;
		// Example: a 150-unit move fails the first test and passes the second, so it takes 0.3
		// seconds.
		if (distance < 116) {
			duration = 0.2f;
		} else if (distance < 116 * 2) {
			duration = 0.3f;
		}
		Move (from, to, duration);
	}

	public void Move(Vector2 from, Vector2 to, float duration) {
		TweenPosition tween = GetComponent<TweenPosition> ();
		tween.from = from;
		tween.to = to;
		tween.duration = duration;
		nextTo = to;
		tween.PlayForward ();
	}

	public void TranslateDone() {
		TweenPosition tween = GetComponent<TweenPosition> ();
		tween.ResetToBeginning ();
		transform.localPosition = new Vector3 (nextTo.x, nextTo.y, 0);
	}
}
