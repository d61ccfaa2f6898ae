using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The table's jackpot button: the pot value, or a countdown while the jackpot is closing. A tap
/// opens the jackpot info panel with the last data.
/// </summary>
public class ButtonJackpot : MonoBehaviour
{
    public UILabel mLblKoin;

    private string mTitle = string.Empty, mDesc = string.Empty, mNote = string.Empty;
    private List<PanelJackpot.JackpotPrize> mLstPrize = new List<PanelJackpot.JackpotPrize>();
    private float mTimeClosing;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetData(long koin, string title, string desc, string note, List<PanelJackpot.JackpotPrize> lstPrize)
    {
        mTimeClosing = 0;
        mTitle = title;
        mDesc = desc;
        mNote = note;
        mLstPrize = lstPrize;
        mLblKoin.text = BemUtil.FormatCurrency(koin);
    }

    /// <summary>
    /// The jackpot closes in the given seconds; the label counts them down.
    /// </summary>
    public void SetDataClosing(long seconds)
    {
        mTimeClosing = seconds;
    }

    void Update()
    {
        if (mTimeClosing > 0)
        {
            mTimeClosing -= Time.deltaTime;
            mLblKoin.text = Mathf.CeilToInt(Mathf.Max(mTimeClosing, 0)) + "s";
        }
    }

    public void ButtonJackpotClick()
    {
        GameObject root = GameObject.Find("UI Root");
        Object prefab = Resources.Load("PanelJackpot", typeof(Object));
        GameObject go = NGUITools.AddChild(root, (GameObject)prefab);
        go.GetComponent<PanelJackpot>().ShowData(mTitle, mDesc, mNote, mLstPrize);
    }
}
