// Part of the NGUI replacement (stubs/NGUI): a scrolled view; this project's copy calls mUpdateScrollCallback with the view's position whenever it moves, and mScrollStopCallback when it stops.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();
    public delegate void UpdateScrollCallback(float xScroll, float yScroll);
    public delegate void ScrollStopCallback();

    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public OnDragNotification onDragFinished;
    public UpdateScrollCallback mUpdateScrollCallback;
    public ScrollStopCallback mScrollStopCallback;

    private UIPanel mPanel;
    private Vector3 mLastPos;
    private bool mMoving;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    // Brings the content's edge named by contentPivot to the same edge of the view.
    public void ResetPosition()
    {
        int p = (int)contentPivot;
        SetDragAmount(p % 3 * 0.5f, p / 3 * 0.5f, false);
    }

    // 0 shows the content's left (top) end, 1 its right (bottom) end; only along an axis where the content is larger than the view.
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            Vector3 p = transform.InverseTransformPoint(w.transform.position);
            minX = Math.Min(minX, p.x - w.width / 2f);
            maxX = Math.Max(maxX, p.x + w.width / 2f);
            minY = Math.Min(minY, p.y - w.height / 2f);
            maxY = Math.Max(maxY, p.y + w.height / 2f);
        }
        if (minX > maxX || panel == null)
        {
            return;
        }
        Vector2 view = panel.GetViewSize();
        Vector2 clip = panel.clipOffset;
        float dx = 0f, dy = 0f;
        if (maxX - minX > view.x)
        {
            dx = clip.x - (minX + view.x / 2f + (maxX - minX - view.x) * x);
        }
        if (maxY - minY > view.y)
        {
            dy = clip.y - (maxY - view.y / 2f - (maxY - minY - view.y) * y);
        }
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x + dx, pos.y + dy, pos.z);
        panel.clipOffset = new Vector2(clip.x - dx, clip.y - dy);
    }

    private void Awake()
    {
        mLastPos = transform.localPosition;
    }

    // A move, by this view or by any script, is reported once a frame; the first still frame after it reports the stop.
    private void LateUpdate()
    {
        Vector3 pos = transform.localPosition;
        if (pos.x != mLastPos.x || pos.y != mLastPos.y)
        {
            mLastPos = pos;
            mMoving = true;
            if (mUpdateScrollCallback != null) mUpdateScrollCallback(pos.x, pos.y);
        }
        else if (mMoving)
        {
            mMoving = false;
            if (mScrollStopCallback != null) mScrollStopCallback();
        }
    }
}
