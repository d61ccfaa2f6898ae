/*
 * Every frame, enables labelInfo only while labelValue's text is null or empty, and disables it
 * otherwise; nothing happens when labelInfo is unset.
 */
using UnityEngine;

public class LabelInfoCheck : MonoBehaviour
{
    public UILabel labelInfo;
    public UILabel labelValue;
    void Update()
    {
        if (string.IsNullOrEmpty(labelValue.text) && labelInfo != null)
        {
            labelInfo.enabled = true;
        }
        else if (labelInfo != null)
        {
            labelInfo.enabled = false;
        }
    }
}
