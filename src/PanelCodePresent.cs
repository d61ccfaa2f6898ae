/*
 * Code entry dialog. agreeClick trims the label text and shows a toast if it is empty or still
 * equal to the hint. Otherwise it passes the text to the callback registered with onComplete. It
 * does not close the panel; only closeClick does.
 */
using UnityEngine;

public class PanelCodePresent : MonoBehaviour
{
    public UILabel codeLbl;
    public CallBack mCallBack;

    public delegate void CallBack(string data);

    /// <summary>
    /// Placeholder text to compare against, so an untouched field counts as empty.
    /// </summary>
    private string hint = "Nhập mã số";

    public void agreeClick()
    {
        string str = codeLbl.text.Trim();
        if (string.IsNullOrEmpty(str) || str.Equals(hint))
        {
            ShowToastMsg("Hãy nhập mã giới thiệu!");
            return;
        }

        if (mCallBack != null)
        {
            mCallBack(str);
        }
    }

    public void closeClick()
    {
        Destroy(this.gameObject);
    }

    public void onComplete(CallBack callback)
    {
        mCallBack = callback;
    }

    private void ShowToastMsg(string msg)
    {
        if (BemContext.GetInstance().mCurrentScence != null)
        {
            BemContext.GetInstance().mCurrentScence.ShowToastMessage(msg);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
