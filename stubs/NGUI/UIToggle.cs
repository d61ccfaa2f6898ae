// Part of the NGUI replacement (stubs/NGUI): a check box holding a state, flipped by a tap (OnClick); a change runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive != value)
            {
                mIsActive = value;
                EventDelegate.Execute(onChange);
            }
        }
    }

    // A tap on the check box flips it.
    void OnClick()
    {
        value = !value;
    }
}
