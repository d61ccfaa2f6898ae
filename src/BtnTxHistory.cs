using UnityEngine;

/// <summary>
/// One past tài xỉu mini round in the history row; a tap asks for that round's detail.
/// </summary>
public class BtnTxHistory : MonoBehaviour
{
    public GameObject mGoTai, mGoXiu, mGoLast;
    public int mIdPhien;

    public void SetTai(bool last)
    {
        SetResult(true, last);
    }

    public void SetXiu(bool last)
    {
        SetResult(false, last);
    }

    private void SetResult(bool tai, bool last)
    {
        mGoTai.SetActive(tai);
        mGoXiu.SetActive(!tai);
        mGoLast.SetActive(last);
    }

    public void ButtonClick()
    {
        RallatorContext.GetInstance().session.TaiXiuMiniGetPhienDetail(mIdPhien);
    }
}
