/*
 * Drives short-lived UI effects with NGUI tweens on the same object. Move slides it over 0.8
 * seconds, pauses 2 seconds, fades alpha from 1 to 0.1 over 0.5 seconds, and finally destroys or
 * deactivates it. BigBoom scales it from 2 down to 1 over 0.5 seconds and destroys it after
 * timeToKill seconds.
 */
using UnityEngine;
using System.Collections;

public class EffectBaseScript : MonoBehaviour {
    /// <summary>
    /// Delay between the end of the BigBoom scale and destruction. BigBoom(time) overwrites it,
    /// while the parameterless overload keeps the current value.
    /// </summary>
    float timeToKill = 3f;
    [HideInInspector]
    public bool mDestroyAfterFinish = true;
    public void SetPostion(Vector2 pos)
    {
        transform.localPosition = pos;
    }

    public Vector2 GetPosition()
    {
        return transform.localPosition;
    }

    public void MoveTo(Vector2 to)
    {
        this.Move(transform.localPosition, to);
    }

    public void Move(Vector2 from, Vector2 to)
    {
        TweenPosition tweenPos = this.GetComponent<TweenPosition>();
        // Without a TweenPosition, the effect neither moves nor fades away.
        if (tweenPos == null)
            return;
        tweenPos.from = from;
        tweenPos.to = to;
        tweenPos.duration = 0.8f;
        tweenPos.onFinished.Add(new EventDelegate(this, "FinishedMove"));
        tweenPos.PlayForward();
    }

    public void BigBoom(float time)
    {
        TweenScale tweenScale = this.GetComponent<TweenScale>();
        if (tweenScale == null)
            return;
        // Reset first so a reused tween plays from scale 2 again.
        tweenScale.ResetToBeginning();
        tweenScale.from = new Vector3(2f, 2f, 2f);
        tweenScale.to = new Vector3(1f, 1f, 1f);
        tweenScale.duration = 0.5f;
        tweenScale.onFinished.Add(new EventDelegate(this, "FinishedScale"));
        timeToKill = time;
        tweenScale.PlayForward();
    }

    public void BigBoom()
    {
        TweenScale tweenScale = this.GetComponent<TweenScale>();
        if (tweenScale == null)
            return;
        tweenScale.ResetToBeginning();
        tweenScale.from = new Vector3(2f, 2f, 2f);
        tweenScale.to = new Vector3(1f, 1f, 1f);
        tweenScale.duration = 0.5f;
        tweenScale.onFinished.Add(new EventDelegate(this, "FinishedScale"));
        tweenScale.PlayForward();
    }


    public System.Collections.IEnumerator FadeAway(float from, float to)
    {
        yield return new WaitForSeconds(2);
        TweenAlpha tweenAlpha = this.GetComponent<TweenAlpha>();
        if (tweenAlpha != null)
        {
            tweenAlpha.from = from;
            tweenAlpha.to = to;
            tweenAlpha.duration = 0.5f;
            tweenAlpha.onFinished.Add(new EventDelegate(this, "FinishedAlpha"));
            tweenAlpha.PlayForward();
        }
    }

    public void FinishedMove()
    {
        StartCoroutine(FadeAway(1f, 0.1f));
    }

    public void FinishedAlpha()
    {
        TweenPosition tweenPos = this.GetComponent<TweenPosition>();
        if (tweenPos != null)
        {
            // Rewinding the move tween lets a deactivated effect start from its beginning when
            // reused.
            tweenPos.ResetToBeginning();
        }
        if (mDestroyAfterFinish)
            Destroy(this.gameObject);
        else
            this.gameObject.SetActive(false);
    }

    public void FinishedScale()
    {
        StartCoroutine(DelayKill());
    }

    public System.Collections.IEnumerator DelayKill()
    {
        yield return new WaitForSeconds(timeToKill);
        Destroy(this.gameObject);
    }
}
