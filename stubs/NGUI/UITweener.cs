// Part of the NGUI replacement (stubs/NGUI): the base of the tweens; while enabled it moves from `from` to `to` over duration, frame by frame, then disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;
    private float mDirection = 1f;
    private bool mPlayStarted;
    private float mStartTime;

    public void PlayForward()
    {
        mDirection = 1f;
        if (!enabled)
        {
            enabled = true;
            mPlayStarted = false;
        }
        Update();
    }

    public void ResetToBeginning()
    {
        mPlayStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        onFinished.Remove(del);
    }

    protected void Update()
    {
        float delta = Time.deltaTime;
        if (!mPlayStarted)
        {
            delta = 0f;
            mPlayStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime)
        {
            return;
        }
        mFactor += (duration > 0f ? 1f / duration : 1000f) * mDirection * delta;
        bool finished = duration <= 0f || (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f);
        if (finished)
        {
            mFactor = mDirection > 0f ? 1f : 0f;
        }
        OnUpdate(mFactor);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    // Sets the tweened value at the given point, 0 being `from` and 1 being `to`.
    protected abstract void OnUpdate(float factor);

    protected static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mPlayStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.delay = delay;
        comp.enabled = true;
        return comp;
    }
}
