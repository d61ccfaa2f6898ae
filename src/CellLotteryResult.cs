/*
 * Shows one titled line of a lottery result: SetTitle sets the title and style once, and SetResult
 * and Clear then fill or empty the content.
 */
using UnityEngine;


public class CellLotteryResult : MonoBehaviour
{
    [HideInInspector]
    public bool specialPrize;
    public UILabel lblTitle;
    public UILabel lblContent;

    void Start()
    {

    }

    public void Clear()
    {
        lblContent.text = string.Empty;
    }

    public void SetTitle(string title, bool special)
    {
        this.specialPrize = special;
        // Only the special case restyles; a non-special call leaves the labels' current colour and
        // size as they are.
        if (special)
        {
            lblTitle.color = Color.yellow;
            lblContent.color = Color.yellow;
            lblTitle.fontSize = 28;
            lblContent.fontSize = 28;
        }
        lblTitle.text = title;
    }

    public void SetResult(string result)
    {
        lblContent.text = result;
    }

    void Update()
    {

    }

}
