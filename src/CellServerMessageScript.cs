using UnityEngine;

/// <summary>
/// Server message title row; the focused row shows its highlight.
/// </summary>
public class CellServerMessageScript : MonoBehaviour
{
    public int id;
    public GameObject mGoFocus;

    public void SetFocus(bool focus)
    {
        mGoFocus.SetActive(focus);
    }
}
