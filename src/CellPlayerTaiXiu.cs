/*
 * Shows a player's formatted balance and a name, using screenName unless it equals string.Empty,
 * in which case username is shown instead.
 */
using UnityEngine;

public class CellPlayerTaiXiu : MonoBehaviour
{
    public UILabel mLblName, mLblKoin;

    // Use this for initialization
    void Start()
    {
    }

    public void SetData(BasePlayer item)
    {
        string name = string.Empty;
        if (item.screenName != string.Empty)
        {
            name = item.screenName;
        }
        else
        {
            name = item.username;
        }

        mLblName.text = name;
        mLblKoin.text = BemUtil.FormatCurrency(item.balance);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
