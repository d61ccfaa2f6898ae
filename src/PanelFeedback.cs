/*
 * Sends the feedback text the user typed to the session after a minimum-length check. It then
 * confirms with a toast and closes the panel.
 */
using UnityEngine;

public class PanelFeedback : MonoBehaviour {

	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}

	public void ButtonSendClick()
	{
        UIInput input = transform.Find("Content/TextFeedback").GetComponent<UIInput>();
        string txtSend = input.value;

        // Text shorter than 10 characters shows a toast and leaves the panel open so the user can
        // keep typing.
        if (txtSend == null || txtSend.Length < 10)
        {
            BaseScene baseScene = RallatorContext.GetInstance().mCurrentScence;

            if (baseScene != null)
            {
                baseScene.ShowToastMessage("Nội dung góp ý quá ngắn. Bạn hãy nhập ít nhất 10 kí tự"); ;
            }

            return;
        }

        // A fixed tag is placed in front of the text before it is sent.
        txtSend = "[unity - 4.3.81] " + txtSend;
        RallatorContext.GetInstance().session.SendFeedback(txtSend);
		BaseScene scene = RallatorContext.GetInstance ().mCurrentScence;
		if (scene != null) {
			scene.ShowToastMessage ("Đã gửi tin nhắn góp ý");
		}

		Destroy(gameObject);
	}
}
