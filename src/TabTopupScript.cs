using UnityEngine;

/// <summary>
/// A tab button: a toggle with a title label.
/// </summary>
public class TabTopupScript : ButtonToggle
{
    public void SetTitle(string title)
    {
        transform.Find("Label").GetComponent<UILabel>().text = title;
    }
}
