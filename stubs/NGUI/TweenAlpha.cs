// Part of the NGUI replacement (stubs/NGUI): tweens the alpha of the widget or panel on the object.
using UnityEngine;

/// <summary>
/// Moves the alpha of the object's UIRect linearly from from to to as the tween runs; with no
/// UIRect, the alpha is only kept in this component.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIRect mRect;
    private float mAlpha = 1f;

    public float value
    {
        get
        {
            UIRect rect = GetRect();
            return rect != null ? rect.alpha : mAlpha;
        }
        set
        {
            UIRect rect = GetRect();
            if (rect != null) rect.alpha = value; else mAlpha = value;
        }
    }

    private UIRect GetRect()
    {
        if (mRect == null)
        {
            mRect = GetComponent<UIRect>();
        }
        return mRect;
    }

    protected override void OnUpdate(float factor)
    {
        value = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration, delay);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.OnUpdate(1f);
            comp.enabled = false;
        }
        return comp;
    }
}
