// Part of the NGUI replacement (stubs/NGUI): a bar holding a value from 0 to 1; a change runs onChange.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Math.Clamp(value, 0f, 1f);
            if (mValue != v)
            {
                mValue = v;
                EventDelegate.Execute(onChange);
            }
        }
    }
}
