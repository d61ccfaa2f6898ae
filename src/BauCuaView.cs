using UnityEngine;

/// <summary>
/// The bầu cua bowl. It moves like the xóc đĩa bowl; the three dice lie under it on chanle_1 to
/// chanle_3.
/// </summary>
public class BauCuaView : XocdiaVIew
{
    /// <summary>
    /// point packs the three faces (1-6) as decimal digits, so 352 shows faces 3, 5 and 2. The
    /// bowl then opens.
    /// </summary>
    public void ShowViBC(int point)
    {
        HideChanle();
        GameObject[] arrDice = new GameObject[] { chanle_1, chanle_2, chanle_3 };
        int[] arrFace = new int[] { point / 100, point % 100 / 10, point % 10 };
        for (int i = 0; i < 3; i++)
        {
            arrDice[i].SetActive(true);
            arrDice[i].GetComponent<UISprite>().spriteName = "bc_" + arrFace[i];
        }
        Open();
    }

    public void HideViBC()
    {
        HideChanle();
    }

    public void setPosition(Vector2 pos)
    {
        transform.localPosition = new Vector3(pos.x, pos.y, 0f);
    }

    public void setScale()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
