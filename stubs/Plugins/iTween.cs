// Replacement for iTween, with only what the game calls: MoveTo with its Hashtable ("position" as a Vector3,
// "time", "islocal", "easetype", "oncomplete"; other keys are ignored) and EaseType. The move runs in the
// engine's frame loop: an iTween component on the moved object steps it by Time.deltaTime in its Update
// and at the end calls the "oncomplete" method on that object by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInBack,
        easeOutSine,
        easeOutCirc,
        easeInOutCirc
    }

    private Vector3 mFrom;
    private Vector3 mTo;
    private float mTime;
    private float mElapsed;
    private bool mIsLocal;
    private EaseType mEaseType;
    private string mOnComplete;
    private bool mRunning;

    // A new move of the same object replaces the one it is making.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
        {
            tween = target.AddComponent<iTween>();
        }
        tween.mIsLocal = true.Equals(args["islocal"]);
        tween.mFrom = tween.mIsLocal ? target.transform.localPosition : target.transform.position;
        tween.mTo = (Vector3)args["position"];
        tween.mTime = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.mEaseType = (EaseType)args["easetype"];
        tween.mOnComplete = args["oncomplete"] as string;
        tween.mElapsed = 0f;
        tween.mRunning = true;
    }

    void Update()
    {
        if (!mRunning)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        float t = mTime > 0f ? Math.Min(mElapsed / mTime, 1f) : 1f;
        Vector3 p = mFrom + (mTo - mFrom) * Ease(t);
        if (mIsLocal)
        {
            transform.localPosition = p;
        }
        else
        {
            transform.position = p;
        }
        if (t >= 1f)
        {
            mRunning = false;
            if (mOnComplete != null)
            {
                SendMessage(mOnComplete, null);
            }
        }
    }

    private float Ease(float t)
    {
        switch (mEaseType)
        {
            case EaseType.easeInBack:
                return t * t * (2.70158f * t - 1.70158f);
            case EaseType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeOutCirc:
                return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
            case EaseType.easeInOutCirc:
                return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : (1 + (float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2))) / 2;
            default:
                return t;
        }
    }
}
