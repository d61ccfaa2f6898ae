using System.Collections;
using UnityEngine;

/// <summary>
/// Short forms of the tweens the panels use: a local move with iTween and a scale from one size to
/// another.
/// </summary>
public class iTweenHelper
{
	public static void MoveGameObject(GameObject go, Vector2 toPosition, float time, iTween.EaseType easeType)
	{
		Hashtable ht = new Hashtable();
		ht.Add("position", new Vector3(toPosition.x, toPosition.y, 0f));
		ht.Add("time", time);
		ht.Add("islocal", true);
		ht.Add("easetype", easeType);
		iTween.MoveTo(go, ht);
	}

	/// <summary>
	/// Scales the object from fromScale to toScale over time seconds.
	/// </summary>
	public static void MakeScale(GameObject go, float fromScale, float toScale, float time, iTween.EaseType easeType)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween == null)
		{
			tween = go.AddComponent<TweenScale>();
		}
		tween.from = new Vector3(fromScale, fromScale, fromScale);
		tween.to = new Vector3(toScale, toScale, toScale);
		tween.duration = time;
		tween.ResetToBeginning();
		tween.PlayForward();
	}
}
