/*
 * Animates a shaker with a small state machine: Shake, Open and Close set state and, if no move is
 * running, start the first leg. onTranslateDone ends each leg exactly on its target and chains the
 * next leg for the current state. Shake swings between the two shake points without end, Open goes
 * back to the close point and then rises to the open point, and Close goes back to the close point
 * and stops. ShowChanle colours the four result sprites from a point value and then calls Open.
 */
using UnityEngine;

public class XocdiaVIew : MonoBehaviour
{
    public int state = STATE_IDLE;

    public const int STATE_IDLE = 0;

    public const int STATE_SHAKE = 1;

    public const int STATE_OPEN = 2;

    public const int STATE_CLOSE = 3;

    /// <summary>
    /// The shake points lie 30 units to either side of the close point, and the open point is 300
    /// units above it.
    /// </summary>
    private Vector2 mShakeLeftPoint = new Vector2(-30f, 0);

    private Vector2 mShakeRightPoint = new Vector2(30f, 0);

    private Vector2 mOpenPoint = new Vector2(0, 300f);

    private Vector2 mClosePoint = new Vector2(0, 0f);

    private float TIME_SHAKE = 0.2f;

    private float TIME_OPEN_OR_CLOSE = 0.5f;

    /// <summary>
    /// Starts at (0, 0), which equals mClosePoint, so the first Shake treats the object as closed
    /// and goes left in 0.1 s.
    /// </summary>
    public Vector2 nextTo;

    /// <summary>
    /// While a leg runs, Shake, Open and Close only record the new state, and onTranslateDone
    /// applies it when the leg ends.
    /// </summary>
    public bool mOnMove = false;

    public GameObject chanle_1;
    public GameObject chanle_2;
    public GameObject chanle_3;
    public GameObject chanle_4;
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Shake calls this, so the previous result disappears when shaking starts.
    /// </summary>
    protected void HideChanle()
    {
        chanle_1.SetActive(false);
        chanle_2.SetActive(false);
        chanle_3.SetActive(false);
        chanle_4.SetActive(false);
    }
    public void ShowChanle(int point)
    {
        chanle_1.SetActive(true);
        chanle_2.SetActive(true);
        chanle_3.SetActive(true);
        chanle_4.SetActive(true);

        // Each point value sets a fixed mix of xd_red and xd_white: 0 gives four red, 1 three, 2
        // none, 3 one and 4 two. Other values keep the previous sprite names but still show all
        // four sprites.
        switch (point)
        {
            case 0:
                chanle_1.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_2.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_3.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_4.GetComponent<UISprite>().spriteName = "xd_red";
                break;
            case 1:
                chanle_1.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_2.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_3.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_4.GetComponent<UISprite>().spriteName = "xd_white";
                break;
            case 2:
                chanle_1.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_2.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_3.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_4.GetComponent<UISprite>().spriteName = "xd_white";
                break;
            case 3:
                chanle_1.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_2.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_3.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_4.GetComponent<UISprite>().spriteName = "xd_white";
                break;
            case 4:
                chanle_1.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_2.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_3.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_4.GetComponent<UISprite>().spriteName = "xd_white";
                break;
        }

        Open();
    }

	// Update is called once per frame
	void Update () {
	
	}
    public void Move(Vector2 to,float duration)
    {
        Vector2 tmpPos = (Vector2)this.gameObject.transform.localPosition;
        Vector2 from = new Vector2(tmpPos.x, tmpPos.y);
        Move(from, to, duration);
    }

    public void Move(Vector2 from, Vector2 to, float duration)
    {
        mOnMove = true;
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.from = from;
        tp.to = to;
        tp.duration = duration;
        // Invoke with the same duration times the completion call; nextTo is recorded before the
        // tween starts.
        Invoke("onTranslateDone", duration);
        nextTo = to;
        tp.PlayForward();
    }

    public void onTranslateDone()
    {
        mOnMove = false;
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();
        // Snapping to nextTo first puts the object exactly on the target, so the exact point
        // comparisons below match.
        this.transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
        switch (state)
        {
            case STATE_IDLE:
               
                break;
            case STATE_SHAKE:
                // Example: while shaking, a 0.2 s leg to (-30, 0) is followed by one to (30, 0)
                // and back, until the state changes.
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
                break;
            case STATE_OPEN:
                // From a shake point, opening first drops to the close point in 0.1 s; the next
                // completion rises to the open point in 0.5 s, and arriving there ends the chain.
                if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint)
                {
                    Move(mClosePoint, TIME_SHAKE / 2);
                }
                else if (nextTo == mClosePoint)
                {
                    Move(mOpenPoint, TIME_OPEN_OR_CLOSE);
                }
                break;
            case STATE_CLOSE:

                // Closing returns to the close point in 0.1 s from a shake point or in 0.5 s from
                // the open point; arriving there ends the chain.
                if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint)
                {
                    Move(mClosePoint, TIME_SHAKE / 2);
                }
                else if (nextTo == mOpenPoint)
                {
                   Move(mClosePoint, TIME_OPEN_OR_CLOSE);
                }
                break;
        }
    }

    public void Shake()
    {

        state = STATE_SHAKE;
        if (!mOnMove)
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
        HideChanle();
    }

    public void Open()
    {
        state = STATE_OPEN;
        // From the close point, a single 0.5 s leg reaches the open point; if the object is
        // already at the open point, nothing moves.
        if (!mOnMove)
        {
            if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint)
            {
                Move(mClosePoint, TIME_SHAKE / 2);
            }
            else if (nextTo == mClosePoint)
            {
                Move(mOpenPoint, TIME_OPEN_OR_CLOSE);
            }
        }
    }


    public void Close()
    {
        state = STATE_CLOSE;
        // If the object is already at the close point, no move starts.
        if (!mOnMove)
        {
            if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint)
            {
                Move(mClosePoint, TIME_SHAKE / 2);
            }
            else if (nextTo == mOpenPoint)
            {
                Move(mClosePoint, TIME_OPEN_OR_CLOSE);
            }
        }
    }
}
