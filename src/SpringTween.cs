/*
 * Plays an entrance animation: the background fades in while the spring object scales up and then
 * settles. Start sets the spring's scale to 0.95 and starts two coroutines that each wait 0.01 s.
 * One fades the background's alpha from 0 to 0.68 over 0.3 s. The other scales the spring from
 * 0.95 to 1.05 over 0.2 s. When that scale-up finishes, its callback runs MakeScaleDown, which
 * reuses the same TweenScale to go from 1.05 back to 1 over 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class SpringTween : MonoBehaviour {
	public GameObject mGoBgr;
	public GameObject mGoSpring;
	private const float SPRING_BEGIN = 0.95f;
	private const float SPRING_MAX = 1.05f;
	private const float SPRING_NORMAL = 1f;
	/// <summary>
	/// Held in a field so MakeScaleDown can remove this same delegate instance from the tween's
	/// finish list.
	/// </summary>
	private EventDelegate mDlgScaleUpDone;

	// Use this for initialization
	void Start ()
	{
		if (mGoSpring != null)
			mGoSpring.transform.localScale = new Vector3(SPRING_BEGIN,SPRING_BEGIN,SPRING_BEGIN);
		if (mGoBgr != null) {
			UISprite sprite = mGoBgr.GetComponent<UISprite> ();
		}
		// Must exist before MakeScaleUp runs, because MakeScaleUp adds it to the tween's
		// onFinished list.
		mDlgScaleUpDone = new EventDelegate (ScaleUpDone);
		StartCoroutine (FadeInBackground ());
		StartCoroutine(MakeScaleUp());
	}

	private IEnumerator FadeInBackground()
	{
		yield return new WaitForSeconds (0.01f);
		if (mGoBgr != null) {
			TweenAlpha tweenA = mGoBgr.GetComponent<TweenAlpha> ();
			tweenA.from = 0f;
			tweenA.to = 0.68f;
			tweenA.duration = 0.3f;
			tweenA.PlayForward ();
		}
	}
	
	private IEnumerator MakeScaleUp()
	{
		yield return new WaitForSeconds (0.01f);
		if (mGoSpring != null) {
			TweenScale tweenS = mGoSpring.GetComponent<TweenScale> ();
			// Rewinds the tween before new endpoints are set, so PlayForward starts from the new
			// from value.
			tweenS.ResetToBeginning();
			tweenS.from = new Vector3(SPRING_BEGIN,SPRING_BEGIN,SPRING_BEGIN);
			tweenS.to = new Vector3(SPRING_MAX,SPRING_MAX,SPRING_MAX);
			tweenS.onFinished.Add(mDlgScaleUpDone);
			tweenS.duration = 0.2f;
			tweenS.PlayForward ();
		}
	}

	public void ScaleUpDone ()
	{
		MakeScaleDown ();
	}

	private void MakeScaleDown ()
	{
		TweenScale tweenS = mGoSpring.GetComponent<TweenScale> ();
		// The same TweenScale is replayed for the scale-down, so the callback is removed first.
		// Otherwise the end of the scale-down would call ScaleUpDone and start it again.
		tweenS.RemoveOnFinished (mDlgScaleUpDone);

		tweenS.ResetToBeginning();
		tweenS.from = new Vector3(SPRING_MAX,SPRING_MAX,SPRING_MAX);
		tweenS.to = new Vector3(SPRING_NORMAL,SPRING_NORMAL,SPRING_NORMAL);
		tweenS.duration = 0.1f;
		tweenS.PlayForward ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
