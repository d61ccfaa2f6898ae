/*
 * Change-password dialog. The button handler reads both trimmed fields and checks, in order, that
 * the first is non-empty, that both match, that it has no space and that it is at least 6
 * characters long. The first failed check shows a toast and keeps the dialog open; if all pass,
 * the change goes through the session and the dialog closes.
 */
using UnityEngine;

public class PanelChangePwd : MonoBehaviour
{
    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }

    public void ButtonChangePwdClick()
    {
        UIInput pwdInput1 = transform.Find("Content/TextPwd1").GetComponent<UIInput>();
        string pwd1 = pwdInput1.value.Trim();
        UIInput pwdInput2 = transform.Find("Content/TextPwd2").GetComponent<UIInput>();
        string pwd2 = pwdInput2.value.Trim();

        if (pwd1 == string.Empty)
        {
            ShowToastMsg("Hãy nhập mật khẩu");
            return;
        }
        if (pwd1 != pwd2)
        {
            ShowToastMsg("Mật khẩu nhập lại không khớp");
            return;
        }
        // Trim has already removed outer spaces, so this catches only spaces inside the value.
        if (pwd1.Contains(" "))
        {
            ShowToastMsg("Có kí tự không hợp lệ");
            return;
        }
        if (pwd1.Length < 6)
        {
            ShowToastMsg("Mật khẩu phải dài ít nhất 6 kí tự");
            return;
        }

        BemContext.GetInstance().session.ChangePassword(pwd1);
        Destroy(gameObject);
    }

    /// <summary>
    /// The toast is skipped when no current scene is set.
    /// </summary>
    private void ShowToastMsg(string msg)
    {
        if (BemContext.GetInstance().mCurrentScence != null)
        {
            BemContext.GetInstance().mCurrentScence.ShowToastMessage(msg);
        }
    }
}
