// Part of the NGUI replacement (stubs/NGUI): a widget that draws a texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField] private Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}
