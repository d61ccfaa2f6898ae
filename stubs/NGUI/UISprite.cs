// Part of the NGUI replacement (stubs/NGUI): a sprite named from an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField] private string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
