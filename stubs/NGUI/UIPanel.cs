// Part of the NGUI replacement (stubs/NGUI): a draw group with a depth and a view; an unclipped view is the screen (640 high, as the UI root).
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] private int mDepth;
    [SerializeField] private Vector2 mClipOffset;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector4 clipRange
    {
        get
        {
            Vector2 size = GetViewSize();
            return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
        }
    }

    public float width { get { return GetViewSize().x; } }

    public float height { get { return GetViewSize().y; } }

    public Vector2 GetViewSize()
    {
        float h = UIRoot.MANUAL_HEIGHT;
        return new Vector2(h * UICamera.mainCamera.aspect, h);
    }
}
