// Part of the NGUI replacement (stubs/NGUI): a text field holding the typed value, cut to characterLimit and shown in its child "Label" (or the label it is on); a change runs onChange.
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
                // The field's label shows the typed text: the label it is on, or its child "Label".
                UILabel own;
                Transform label;
                if (TryGetComponent(out own))
                {
                    own.text = v;
                }
                else if ((label = transform.Find("Label")) != null && label.GetComponent<UILabel>() != null)
                {
                    label.GetComponent<UILabel>().text = v;
                }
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
