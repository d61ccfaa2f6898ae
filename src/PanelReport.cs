/*
 * Report form whose mUsernameReported is set by whoever spawns it. At least one of three toggles
 * must be on; one type code is picked from them and sent with the free-text reason.
 */
using UnityEngine;

public class PanelReport : MonoBehaviour 
{
	public UIToggle mToggleSexAvt;
	public UIToggle mToggleQuay;
	public UIToggle mToggleDirtyTalk;
	public UIInput mInputReason;

	// local variable
	private const int REPORT_SEX_AVATAR = 1;
	private const int REPORT_QUAY_SML = 2;
	private const int REPORT_DIRTY_TALK = 3;
	[HideInInspector]
	public string mUsernameReported = string.Empty;

	// Use this for initialization
	public void Start () 
	{
	
	}
	
	public void ButtonCloseClick()
	{
		GameObject.Destroy(gameObject);
	}

	//------------------------------------
	// button report bad guy
	//------------------------------------
	public void ButtonReportClick()
	{
		// check required value
		bool toggleSexAvt = mToggleSexAvt.value;
		bool toggleQuay = mToggleQuay.value;
		bool toggleDirty = mToggleDirtyTalk.value;
		if (!toggleSexAvt && !toggleQuay && !toggleDirty)
		{
			RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn hãy chọn lý do tố cáo");
			return;
		}

		string reason = mInputReason.value;
		// Priority runs dirty talk, then sex avatar, then quay. For example, sex avatar plus dirty
		// talk sends 3, and sex avatar plus quay sends 1.
		int typeReport = REPORT_SEX_AVATAR;
		if (toggleSexAvt)
		{
			typeReport = REPORT_SEX_AVATAR;
		}
		else if (toggleQuay)
		{
			typeReport = REPORT_QUAY_SML;
		}
		if (toggleDirty)
		{
			typeReport = REPORT_DIRTY_TALK;
		}

		// report to server
		RallatorContext.GetInstance().session.ReportBadBehavior(mUsernameReported, typeReport, reason);

		ButtonCloseClick();
	}
}
