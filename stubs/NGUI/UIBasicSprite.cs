// Part of the NGUI replacement (stubs/NGUI): the base of sprites and textures, with the filled part (0..1).
using System;
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    [SerializeField] private float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Math.Clamp(value, 0f, 1f); }
    }
}
