/*
 * Dialog for changing a password that also requires the old one. It reads three trimmed fields and
 * stops with a toast on the first failed check. Otherwise it passes the old and new values to the
 * session's ChangePwdKet and closes.
 */
using UnityEngine;

public class PanelChangePwdKet : MonoBehaviour
{
    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }

    public void ButtonChangePwdClick()
    {
        UIInput pwdInputOld = transform.Find("Content/TextPwdOld").GetComponent<UIInput>();
        string pwdOld = pwdInputOld.value.Trim();

        UIInput pwdInput1 = transform.Find("Content/TextPwdNew1").GetComponent<UIInput>();
        string pwd1 = pwdInput1.value.Trim();
        UIInput pwdInput2 = transform.Find("Content/TextPwdNew2").GetComponent<UIInput>();
        string pwd2 = pwdInput2.value.Trim();

        // All three fields must be non-empty before the two new entries are compared.
        if (pwdOld == string.Empty || pwd1 == string.Empty || pwd2 == string.Empty)
        {
            ShowToastMsg("Hãy nhập mật khẩu");
            return;
        }
        if (pwd1 != pwd2)
        {
            ShowToastMsg("Mật khẩu nhập lại không khớp");
            return;
        }
        // Only the old value is checked for spaces here, and only inner ones, since Trim removed
        // outer spaces.
        if (pwdOld.Contains(" "))
        {
            ShowToastMsg("Có kí tự không hợp lệ");
            return;
        }
        // A 5-character value such as "abcde" passes this check, while a 4-character value is
        // rejected.
        if (pwd1.Length < 5 || pwd2.Length < 5)
        {
            ShowToastMsg("Mật khẩu phải dài ít nhất 6 kí tự");
            return;
        }

        BemContext.GetInstance().session.ChangePwdKet(pwdOld, pwd1);
        Destroy(gameObject);
    }

    private void ShowToastMsg(string msg)
    {
        if (BemContext.GetInstance().mCurrentScence != null)
        {
            BemContext.GetInstance().mCurrentScence.ShowToastMessage(msg);
        }
    }
}
