using UnityEngine;

public class CellTopTaiXiuMini : MonoBehaviour
{
    public UILabel mLblIdx, mLblName, mLblKoin;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Fills one top-player row; mIdx is shown as stored, with no one-based shift.
    /// </summary>
    public void SetData(PanelTopTaiXiuMini.TopPlayerTaiXiu item)
    {
        mLblIdx.text = item.mIdx + string.Empty;
        mLblName.text = item.mName;
        mLblKoin.text = BemUtil.FormatCurrency(item.mKoin);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
