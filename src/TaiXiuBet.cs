using UnityEngine;

/// <summary>
/// Another player's bet in tài xỉu mini: "name: koin" rises on the screen, then its koin flies to
/// the chosen side and the label goes back to its pool.
/// </summary>
public class TaiXiuBet : MonoBehaviour {

	private const float TIME_RISE = 1f;

	[HideInInspector]
	public GameObjectPool mPool;

	[HideInInspector]
	public PanelTaiXiuMini mPanelTxMini;

	private long mKoin;
	private bool mIsTai;
	private Vector2 mEndPos;

	public void SetInfo(string name, long koin, bool isTai)
	{
		mKoin = koin;
		mIsTai = isTai;
		GetComponent<UILabel>().text = name + ": " + RallatorUtil.FormatCurrency(koin);
	}

	public void SetPosition(Vector2 pos)
	{
		transform.localPosition = new Vector3(pos.x, pos.y, 0f);
	}

	public void DoAnimation(Vector2 startPos, Vector2 endPos)
	{
		SetPosition(startPos);
		mEndPos = endPos;
		TweenPosition tp = gameObject.GetComponent<TweenPosition>();
		if (tp == null)
		{
			tp = gameObject.AddComponent<TweenPosition>();
		}
		tp.ResetToBeginning();
		tp.from = transform.localPosition;
		tp.to = new Vector3(endPos.x, endPos.y, 0f);
		tp.duration = TIME_RISE;
		tp.PlayForward();
		Invoke("AnimationDone", TIME_RISE);
	}

	private void AnimationDone()
	{
		mPanelTxMini.AddFlyKoin(mEndPos, mKoin, mIsTai);
		mPool.ReturnGameObject(gameObject);
	}
}
