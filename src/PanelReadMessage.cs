/*
 * Shows one inbox message. Text containing '{' is parsed with JsonUtility into MessageJS, and its
 * message and bonus are shown with the reward button instead of the normal buttons. Other text is
 * shown as is, with the normal buttons. The sender up to '@' becomes the title and the reply
 * target. Reply opens PanelSendMessage for that user. Delete runs the caller's callback and
 * closes. Receive-reward sends the parsed bonusId.
 */
using UnityEngine;
using rallator.proto;

public class PanelReadMessage : MonoBehaviour 
{
	private EventDelegate mDelgMsgCb;

    /// <summary>
    /// Set only for JSON messages, the only case where the reward button is active.
    /// </summary>
    private MessageJS Messdata;

	private string mToUser = string.Empty;
    public GameObject GrpBtnMessageNormal;
    public GameObject BtnReceiveReward;
    public UILabel LabelKoinBonus;
    //------------------------------------
	// set info
	//------------------------------------

	public void SetInfo (Message messdata, EventDelegate delMsgCallback)
	{
		// get content label
		UILabel label = transform.Find("Content/LabelContent").GetComponent<UILabel>();
        if (messdata.message.Contains("{"))
        {
            MessageJS MessObject = JsonUtility.FromJson<MessageJS>(messdata.message);
            Messdata = MessObject;
            label.text = MessObject.message;
            GrpBtnMessageNormal.SetActive(false);
            BtnReceiveReward.SetActive(true);
            LabelKoinBonus.text = RallatorUtil.FormatCurrency(MessObject.bonus);
            Debug.LogError("bonus id : " + MessObject.bonusId);
        }
        else
        {
            label.text = messdata.message;
            GrpBtnMessageNormal.SetActive(true);
            BtnReceiveReward.SetActive(false);
        }


		
		// get sender label
		UILabel labelDlgTitle = transform.Find("Content/LabelDlgTitle").GetComponent<UILabel>();
		// The sender must contain '@': IndexOf returns -1 otherwise and Substring then throws
		// ArgumentOutOfRangeException. For example, "abc@host" gives "abc".
		labelDlgTitle.text = messdata.sender.Substring(0, messdata.sender.IndexOf("@"));
		
		// get title label
		UILabel labelTitle = transform.Find("Content/LabelTitle").GetComponent<UILabel>();
		labelTitle.text = messdata.title;

		mToUser = messdata.sender.Substring(0, messdata.sender.IndexOf("@"));

		// set delegate
		mDelgMsgCb = delMsgCallback;
	}

	//---------------------------------------
	// button close click
	//---------------------------------------
	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}

    public void ButtonReceiveReward()
    {
        // Sends the bonus request but leaves the panel open.
        RallatorContext.GetInstance().session.SendRequestBonusMessage(Messdata.bonusId);
    }

	//---------------------------------------
	// button peply click
	//---------------------------------------
	public void ButtonReplyClick()
	{
		// show send message
		GameObject gameObject = GameObject.Find("UI Root");
		if (gameObject == null)
			return;

		Object resource = Resources.Load("PanelSendMessage", typeof( Object));
		GameObject dainew = NGUITools.AddChild(gameObject, (GameObject) resource);

		PanelSendMessage panelSend = dainew.GetComponent<PanelSendMessage>();
		panelSend.SetInfo("Trả lời:" + mToUser, mToUser);
	}
	
	//---------------------------------------
	// button delete msg click
	//---------------------------------------
	public void ButtonDeleteMsgClick()
	{
		if (mDelgMsgCb != null)
		{
			// The callback runs before the panel is destroyed, so the caller can remove the
			// message from its own list.
			mDelgMsgCb.Execute();
		}
		
		// delete this
		Destroy(gameObject);
	}
}
