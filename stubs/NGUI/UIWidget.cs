// Part of the NGUI replacement (stubs/NGUI): a drawn rectangle with a colour, a size and a depth.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        // Any value is stored as given here, unlike NGUI, which raises a width below minWidth to
        // that minimum.
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
}
