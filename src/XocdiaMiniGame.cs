/*
 * Drives the small shaker view. Xoc toggles its Animator, and Move starts an NGUI TweenPosition on
 * this object and schedules onTranslateDone after the duration, which picks the next leg from
 * state, type and the last target. Open shows one of two result objects, stops the animation,
 * snaps to mComboPos and, after a short delay, slides Bat with DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class XocdiaMiniGame : MonoBehaviour
{
    public int state = STATE_IDLE;

    public const int STATE_IDLE = 0;

    public const int STATE_SHAKE = 1;

    public const int STATE_OPEN = 2;

    public const int STATE_CLOSE = 3;

    private Vector2 mShakeLeftPoint = new Vector2(0, 712f);

    private Vector2 mShakeRightPoint = new Vector2(0, 797f);

    private Vector2 mOpenPoint = new Vector2(0, -100f);

    private Vector2 mClosePoint = new Vector2(0, 0f);

    private Vector2 mComboPos = new Vector2(0, 737f);

    private float TIME_SHAKE = 0.2f;

    private float TIME_OPEN_OR_CLOSE = 0.5f;

    /// <summary>
    /// Target of the latest Move; onTranslateDone compares it with the fixed points to choose the
    /// next leg.
    /// </summary>
    public Vector2 nextTo;

    public bool mOnMove = false;

    public Animator animxoc;

    public GameObject value1;

    public GameObject value2;

    /// <summary>
    /// The extra positioning done by onTranslateDone for idle and shake applies only while type is
    /// 0.
    /// </summary>
    public int type = 0;

    private Vector2 mOldPosBat;

    private bool isOpenBat = false;


    public Transform Bat;//vat hinh xoc dia



	void Start () {
         mOldPosBat = (Vector2)Bat.localPosition;
	}

    public void Xoc(bool value)
    {
        animxoc.enabled = value;
    }
	// Update is called once per frame
	void Update () {
	
	}
    public void Move(Vector2 to, float duration)
    {
        Vector2 tmpPos = (Vector2)this.gameObject.transform.localPosition;
        Vector2 from = new Vector2(tmpPos.x, tmpPos.y);
        Move(from, to, duration);
    }

    public void Move(Vector2 from, Vector2 to, float duration)
    {
        mOnMove = true;
        // A TweenPosition must be on the same object; it is reset before from, to and duration are
        // set, then played forward.
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.from = from;
        tp.to = to;
        tp.duration = duration;
        // Invoke with the same duration times the completion call, not the tween itself.
        Invoke("onTranslateDone", duration);
        nextTo = to;
        tp.PlayForward();
    }


    public void XocDia(int stateValue)
    {
        state = stateValue;
        Xoc(true);

    }


    public void onTranslateDone()
    {
        mOnMove = false;
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();
        switch (state)
        {
            case STATE_IDLE:
                if (type == 0)
                {
                    this.transform.localPosition = mComboPos;
                }
                break;
            case STATE_SHAKE:
                // Shake legs alternate between the two shake points at 0.2 s each; from the close
                // point the first leg takes 0.1 s, and from the open point the object first
                // returns to the close point over 0.5 s.
                if (type == 0)
                {
                    if (nextTo == mShakeLeftPoint)
                    {
                        Move(mShakeRightPoint, TIME_SHAKE);
                    }
                    else if (nextTo == mShakeRightPoint)
                    {
                        Move(mShakeLeftPoint, TIME_SHAKE);
                    }
                    else if (nextTo == mClosePoint)
                    {
                        Move(mShakeLeftPoint, TIME_SHAKE / 2);
                    }
                    else if (nextTo == mOpenPoint)
                    {
                        Move(mClosePoint, TIME_OPEN_OR_CLOSE);
                    }
                }
                this.transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
                break;
            case STATE_OPEN:
                this.transform.localPosition = mComboPos;

                break;
            case STATE_CLOSE:

                break;
        }
    }

    public void Shake()
    {
    }

    public void Open(int value)
    {
        // Only values 1 and 2 show a result object; any other value hides both.
        value1.SetActive(value == 1 ? true : false);
        value2.SetActive(value == 2 ? true : false);
        Xoc(false);
        this.transform.localPosition = mComboPos;
        // The 0.35 s delay ignores time scale (last argument true); then Bat moves to mOpenPoint,
        // (0, -100), over 2 s.
        DG.Tweening.DOVirtual.DelayedCall(0.35f, () =>
        {
            Bat.DOLocalMove(mOpenPoint, 2f);
        }, true);

    }


    public void Close()
    {
        state = STATE_CLOSE;
    }
}
