/*
 * Fills one dice history row: SetData sums the dice, picks a letter from the total, and writes the
 * index (shown 1-based), the letter and the total to labels. It then loads a sprite for each die
 * from Resources by its value.
 */
using UnityEngine;

public class CellLogTaiXiu : MonoBehaviour
{
    public UILabel mLblIdx, mLblPoint, mLblTx;
    public UI2DSprite mSpriteDice1, mSpriteDice2, mSpriteDice3;

    // Use this for initialization
    void Start()
    {
    }

    public void SetData(GameTaiXiu.TaiXiuLog item)
    {
        // The sum covers every entry in diceValue, but only the first three entries get sprites.
        int point = 0;
        foreach (int d in item.diceValue)
        {
            point += d;
        }

        string tx = string.Empty;
        // Totals outside 4..17 leave the letter empty. For example, 2+3+5 = 10 gives "X" and 4+4+4
        // = 12 gives "T".
        if (point >= 4 && point <= 10)
        {
            tx = "X";
        }
        else if (point >= 11 && point <= 17)
        {
            tx = "T";
        }

        mLblIdx.text = (item.index + 1) + string.Empty;
        mLblTx.text = tx;
        mLblPoint.text = point + string.Empty;

        SetDiceSprite(mSpriteDice1, item.diceValue[0]);
        SetDiceSprite(mSpriteDice2, item.diceValue[1]);
        SetDiceSprite(mSpriteDice3, item.diceValue[2]);
    }

    private void SetDiceSprite(UI2DSprite sprite2d, int value)
    {
        string sName = "TaiXiu/dice_" + value;
        sprite2d.sprite2D = Resources.Load<Sprite>(sName);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
