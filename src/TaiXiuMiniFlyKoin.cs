using UnityEngine;

/// <summary>
/// A chip of tài xỉu mini flying to the tài or xỉu side; on arrival the side's total grows and the
/// chip goes back to its pool.
/// </summary>
public class TaiXiuMiniFlyKoin : MonoBehaviour {

	private const float TIME_FLY = 0.5f;

	[HideInInspector]
	public GameObjectPool mPool;

	[HideInInspector]
	public PanelTaiXiuMini mPanelTxMini;

	private long mKoin;
	private bool mIsTai;

	public void SetPosition(Vector2 pos)
	{
		transform.localPosition = new Vector3(pos.x, pos.y, 0f);
	}

	public void MoveToPoint(Vector3 point, long koin, bool isTai)
	{
		mKoin = koin;
		mIsTai = isTai;
		TweenPosition tp = gameObject.GetComponent<TweenPosition>();
		if (tp == null)
		{
			tp = gameObject.AddComponent<TweenPosition>();
		}
		tp.ResetToBeginning();
		tp.from = transform.localPosition;
		tp.to = point;
		tp.duration = TIME_FLY;
		tp.PlayForward();
		Invoke("MoveDone", TIME_FLY);
	}

	private void MoveDone()
	{
		mPanelTxMini.AddKoin(mKoin, mIsTai);
		mPool.ReturnGameObject(gameObject);
	}
}
