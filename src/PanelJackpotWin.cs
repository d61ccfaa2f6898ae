/*
 * Plays a timed jackpot-win effect and then removes itself. MakeAnimation schedules coroutines
 * from the moment it is called. At 1 s the slap sound plays. At 1 s the koin bar also rises from
 * below the screen back to its prefab position over 0.5 s. At 1.5 s the amount starts counting up.
 * At 5 s the effect is hidden and the amount label flies to the player. At 8 s the object is
 * destroyed. Update spins the halo every frame and advances the counter once counting is on.
 */
using UnityEngine;
using System.Collections;

public class PanelJackpotWin : MonoBehaviour {
	public UILabel mLblKoin;
	public UILabel mLblPlayername;
	public GameObject mGoHola;
	public GameObject mGoJackpot;
	public GameObject mGoKoinBar;

	private long mKoin = 0;
	public const float ROUND_PER_SECOND = 0.15f;
	private long mKoinRunTo;
	private bool mRunKoin = false;
	private float mRunKoinSpeed;
	private float mAngleHola = 0;
	private Vector2 mPosPlayer = Vector2.zero;
	/// <summary>
	/// 0.15 rounds per second times 360 gives 54 degrees per second.
	/// </summary>
	private float mRotateSpeed = ROUND_PER_SECOND * 360;
	private float mDurationRunKoin = 1.5f;
	void Start () {
	}

	public void MakeAnimation(long koin, Vector2 posPlayer, string playerName){
		SoundMng.GetInstance().PlaySoundJackpotBingo();
		mKoin = 0;
		mKoinRunTo = koin;
		mPosPlayer = posPlayer;
		float delay = 1f;
		iTweenHelper.MakeScale(mGoJackpot, 2f, 1f, delay, iTween.EaseType.easeInBack);
		// The UI is assumed to be 640 units high, so the bar starts at -420, which is 100 units
		// below the bottom edge.
		float hScreen = 640f;
		Vector2 pos = mGoKoinBar.transform.localPosition;
		mGoKoinBar.transform.localPosition = new Vector2(pos.x, -hScreen/2f -100f );
		mLblKoin.text = "";
		mLblPlayername.text = playerName;
		StartCoroutine(DelayPlaySoundSlap(delay));
		StartCoroutine(DelayMoveKoinBar(pos, 1f));
		StartCoroutine(DelayRunLabelKoin(1.5f));
		StartCoroutine(DelayHideEffectAndMoveKoinToPlayer(5f));
		StartCoroutine(DelayDestroyEffect(8f));
	}

	IEnumerator DelayPlaySoundSlap(float delay)
	{
		yield return new WaitForSeconds(delay);
		SoundMng.GetInstance().PlaySoundJackpotSlap();
	}

	IEnumerator DelayMoveKoinBar(Vector2 toPosition, float delay)
	{
		yield return new WaitForSeconds(delay);
		iTweenHelper.MoveGameObject (mGoKoinBar, toPosition, 0.5f, iTween.EaseType.linear);
	}

	IEnumerator DelayRunLabelKoin(float delay)
	{
		yield return new WaitForSeconds(delay);
		mRunKoin = true;
		// The counter is meant to reach the target in mDurationRunKoin. For example, 3,000,000
		// koin divided by 1.5 s gives 2,000,000 per second.
		mRunKoinSpeed = mKoinRunTo / mDurationRunKoin;
	}

	IEnumerator DelayHideEffectAndMoveKoinToPlayer(float delay)
	{
		yield return new WaitForSeconds(delay);
		mGoKoinBar.SetActive (false);
		mGoHola.SetActive (false);
		mGoJackpot.SetActive (false);

		float wKoin = mLblKoin.width;
		float wScreen = 640 * UICamera.mainCamera.aspect;
		// The target x is clamped so the whole label stays on screen. At 16:9 the screen is about
		// 1138 units wide, so a 200-wide label can go no further right than about 469.
		if (mPosPlayer.x + wKoin/2f > wScreen/2f) {
			mPosPlayer.x = wScreen/2f -  wKoin/2f;
		}
		if (mPosPlayer.x - wKoin/2f < -wScreen/2f) {
			mPosPlayer.x = -wScreen/2f + wKoin/2f;
		}
		iTweenHelper.MoveGameObject (mLblKoin.gameObject, mPosPlayer, 1f, iTween.EaseType.easeOutCirc);
	}

	IEnumerator DelayDestroyEffect(float delay)
	{
		yield return new WaitForSeconds(delay);
		Destroy (this.gameObject);
	}

	void Update () {
		//hola rotate
		mAngleHola += Time.deltaTime * mRotateSpeed;
		mGoHola.transform.eulerAngles = new Vector3(0, 0, mAngleHola);
		if (mRunKoin && mKoin < mKoinRunTo) 
		{
			// Each frame's step is truncated to a whole number. An overshoot is clamped to the
			// target, which also stops counting.
			mKoin += (long)(mRunKoinSpeed * Time.deltaTime);
			if(mKoin > mKoinRunTo)
			{
				mKoin = mKoinRunTo;
				mRunKoin = false;
			}
			mLblKoin.text = RallatorUtil.FormatCurrency(mKoin);
		}
	}
}
