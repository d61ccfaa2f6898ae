using UnityEngine;

/// <summary>
/// Q&amp;A chat line written by the admin.
/// </summary>
public class CellHoidapAd : MonoBehaviour
{
    public void SetPosition(Vector2 vector)
    {
        gameObject.transform.localPosition = vector;
    }

    public void SetMessage(HoidapAdmin msg)
    {
        transform.Find("LabelContent").GetComponent<UILabel>().text = msg.mContent;
        transform.Find("LabelTime").GetComponent<UILabel>().text = msg.mTime;
    }
}
