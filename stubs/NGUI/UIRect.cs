// Part of the NGUI replacement (stubs/NGUI): the base of widgets and panels, with an alpha and four edge anchors.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    // Part of the NGUI replacement: one edge anchor; absolute is the edge's offset in pixels from its target.
    [System.Serializable]
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    [SerializeField] private float mAlpha = 1f;

    public virtual float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }
}
