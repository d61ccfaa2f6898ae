// Part of the NGUI replacement (stubs/NGUI): a text field holding the typed value, cut to characterLimit; a change runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit)
            {
                v = v.Substring(0, characterLimit);
            }
            if (mValue != v)
            {
                mValue = v;
                EventDelegate.Execute(onChange);
            }
        }
    }

    public string text
    {
        get { return value; }
        set { this.value = value; }
    }
}
