/*
 * A dialog for joining a table by its number and an optional password. Empty input triggers a
 * toast, and valid input goes to the session as a join request.
 */
using UnityEngine;
using System;

public class PanelGoTable : MonoBehaviour {
    public BaseScene mScene;
   
    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }

    public void ButtonGoToClick()
    {
        UILabel lblTblId = transform.Find("Content/TextTblId/Label").GetComponent<UILabel>();
        string tblId = lblTblId.text.Trim();
        UILabel lblPass = transform.Find("Content/TextPwd/Label").GetComponent<UILabel>();
        string pass = lblPass.text.Trim();
        // An empty table number shows a toast and keeps the dialog open.
        if (tblId == string.Empty)
        {
            if (mScene != null)
            {
                mScene.ShowToastMessage("Hãy nhập số bàn");
            }
            return;
        }

        try
        {
            // The number is parsed as a short, so text outside the short range or non-numeric text
            // throws. The exception is swallowed and the dialog closes anyway.
            int index = short.Parse(tblId);
            SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogEvent("Click_GoTable_Game_" + RallatorContext.GetInstance().currentGameCode);
            // The user types a 1-based table number and the session receives a 0-based index. For
            // example, 5 is sent as 4.
            RallatorContext.GetInstance().session.JoinTable(index - 1, pass);
        } catch (System.Exception)
        {

        }

        Destroy(gameObject);
    }
}
