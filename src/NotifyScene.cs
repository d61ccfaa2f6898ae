/*
 * Builds a notification list: on start it asks the session for forum entries and missions, copies
 * the server messages held in RallatorContext, and stacks one CellNotify per message down a scroll
 * view. Cells share the yPos counter, so forum cells from event 346 are stacked below those
 * already shown. Clicking a cell either opens its content as a URL or shows it in a notify box.
 * Mission replies fill missions and codedaily, which the daily, rate and mission buttons read
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using rallator.proto;
using UnityEngine;
using Object = UnityEngine.Object;

public class NotifyScene : BaseScene
{
	/// <summary>
	/// Mission ids compared against Mission.id in the dispatch handler and ButtonDoClick.
	/// </summary>
	public const int MISSION_DAILY = 8;
	public const int MISSION_FACEBOOK = 6;
	public const int MISSION_RATE_STORE = 4;

	private int STATUS_DONE = 1;
	private int STATUS_GONE = 2;
	private int STATUS_DO;
	private float xPos;
	/// <summary>
	/// Y of the next cell, starting at 125 and falling 148 per cell across Init and event 346; the
	/// third cell sits at -171.
	/// </summary>
	private float yPos = 125;
	private CellMission.DoneClickDelegate calback;

	private List<Mission> missions = new List<Mission>();

	private List<GameObject> lstMissions = new List<GameObject>();
	public List<ServerMessage> lstServerMsg = new List<ServerMessage>();

	/// <summary>
	/// Stays empty until a mission with id MISSION_DAILY arrives.
	/// </summary>
	private string codedaily = string.Empty;

	TableNotifyCellPool mCellPool = new TableNotifyCellPool();

    private int mNotifyId = -1;

	public override void Start()
	{
		base.Start();

		RallatorContext.GetInstance().session.getForum();
		// The missions fill the list that the rate and daily buttons read.
		RallatorContext.GetInstance().session.GetMissonNewStyle();

		lstServerMsg = RallatorContext.GetInstance().lstServerMsg;

		// Init reads lstServerMsg, so the copy above must come first.
		Init();
		lstMissions = new List<GameObject>();
    }

    private void Init()
    {
        GameObject container = GameObject.Find("UI Root/AnchorCenter/Scroll View");
        // Without the scroll view no cells are built.
        if (container == null)
        {
            return;
        }

        foreach (var msg in lstServerMsg)
        {
            Object prefabCellNotify = Resources.Load("CellNotify", typeof(Object));
            if (prefabCellNotify == null)
            {
                Debug.LogError("Null prefab");
            }
            GameObject goCellNotify = NGUITools.AddChild(container, (GameObject)prefabCellNotify);
            CellNotify cell = goCellNotify.GetComponent<CellNotify>();
            cell.SetMessage(msg);
            cell.SetPosition(new Vector2(xPos, yPos));
            yPos -= 148;
            ButtonBaseScript bbs = goCellNotify.GetComponent<ButtonBaseScript>();
            // Routes every cell click to NotifyCellClick with the clicked object.
            bbs.callback = new ButtonBaseCallback(this.NotifyCellClick);
        }
    }

    public void NotifyCellClick(GameObject goNotifyCell) 
    {
        Debug.Log("------- Click on Notify");
        ServerMessage m = goNotifyCell.GetComponent<CellNotify>().protoMsg;
        string title = m.title;
        string content = m.content;
        Debug.Log("================> title : " + title);
        // Messages flagged for the forum carry a URL in content and open in the browser instead of
        // the notify box.
        if (m.isShowForum)
        {
            Application.OpenURL(content);
        }
        else 
        {
            ShowNotifyBox(content, title);
        }
    }

	protected override void OnKeyBack()
	{
		ShowLoadingBox();
		this.ButtonBackClick();
	}

	/*
	 *   Button Event
	 */
	
	public void ButtonBackClick() {
		Application.LoadLevel("SceneGames");
	}

	public override void OnDispatch(KEvent kEvent)
	{
		base.OnDispatch(kEvent);

		switch (kEvent.eventId)
		{
		// Strings come in title and content pairs at i and i+1; the int list is not read.
		case 346:
			var protoValue = (CommonVectorValue)kEvent.dataObject;
			var lstInt = protoValue.lstIntValue;
			var lstString = protoValue.lstStringValue;

			for (var i = 0; i < lstString.Count; i += 2)
			{
				var title = lstString[i];
				var content = lstString[i + 1];

				GameObject container = GameObject.Find("UI Root/AnchorCenter/Scroll View");
				if (container == null)
				{
					// This leaves OnDispatch entirely, not just the loop.
					return;
				}

				Object prefabCellNotify = Resources.Load("CellNotify", typeof(Object));
				if (prefabCellNotify == null)
				{
					Debug.LogError("Null prefab");
				}
				GameObject goCellNotify = NGUITools.AddChild(container, (GameObject)prefabCellNotify);
				CellNotify cell = goCellNotify.GetComponent<CellNotify>();
				cell.SetMessage(new ServerMessage(title, content, true));
				cell.SetPosition(new Vector2(xPos, yPos));
				// Forum cells have their new marker hidden.
				cell.setHideNew();
				yPos -= 148;
				ButtonBaseScript bbs = goCellNotify.GetComponent<ButtonBaseScript>();
				bbs.callback = new ButtonBaseCallback(this.NotifyCellClick);
			}
			break;
		case MessageId.EVENT_MISSION_NEW_STYLE:
			var missionValue = (CommonVectorValue)kEvent.dataObject;
			// Three ints and three strings a mission, as the free koin screen reads them.
			for (var i = 0; i < missionValue.lstIntValue.Count; i += 3)
			{
				Mission ms = new Mission((int)missionValue.lstIntValue[i], (int)missionValue.lstIntValue[i + 1], (int)missionValue.lstIntValue[i + 2], missionValue.lstStringValue[i], missionValue.lstStringValue[i + 1], missionValue.lstStringValue[i + 2]);
				// The daily mission's action becomes the code passed to the daily panel.
				if (ms.id == MISSION_DAILY)
				{
					codedaily = ms.action;
				}
				missions.Add(ms);
			}
			break;
		}
	}

	protected void ShowNotifyBox(string message, string title) {
        Object prefabCount = Resources.Load("PanelNotifyBox", typeof(Object));
        GameObject containerCount = GameObject.Find("UI Root");
        if (containerCount == null)
        {
            return;
        }

        GameObject goPanelNotifyBox = NGUITools.AddChild(containerCount, (GameObject)prefabCount);
        NotifyBoxScript script = goPanelNotifyBox.GetComponent<NotifyBoxScript>();
        script.SetMessage(message);
        script.SetTitle(title);
	}

	public void ButtonDoClick(int id)
	{
		switch (id)
		{
			case MISSION_FACEBOOK:
				Debug.Log("miss face");
				Application.LoadLevel("SceneFreeKoinFacebook");
				break;
			case MISSION_RATE_STORE:
				Debug.Log("miss rate");
				this.ButtonRateClick();
				break;
			case MISSION_DAILY:
				ShowPanelGetMission(codedaily);
				Debug.Log("miss daily");
				break;
		}
	}

	public void ButtonFacebookClick()
	{
		Application.LoadLevel("SceneFreeKoinFacebook");
	}

	public void ButtonKoinDailyClick()
	{
		ShowPanelGetMission(codedaily);
	}

	public void ButtonRateClick()
	{
		string link = string.Empty;
		// The link comes from the rate mission's action; a done status shows a toast and returns
		// before completion is reported.
		foreach (var mission in missions)
		{
			if (mission.id == MISSION_RATE_STORE)
			{
				link = mission.action;
				if (mission.status == this.STATUS_DONE)
				{
					this.ShowToastMessage("Nhiệm vụ đã được hoàn thành.");
					return;
				}
			}
		}

		// Completion is reported whenever the rate mission is not done, even when no link was
		// found.
		RallatorContext.GetInstance().session.MissionCompleted(MISSION_RATE_STORE, "");

		if (!link.Equals(string.Empty))
		{
			StartCoroutine(OpenUrl(link));
		}
	}

	// open url after a moment
	protected IEnumerator OpenUrl(string url) {
		// Waits one second of scaled game time before opening the link.
		yield return new WaitForSeconds(1.0f);
			Application.OpenURL(url); 
	}

	/// <summary>
	/// Builds the mission panel under UI Root and hands it the code; with no UI Root nothing is
	/// shown.
	/// </summary>
	public void ShowPanelGetMission(string code) {
		Object prefabCount = Resources.Load("PanelGetMission", typeof(Object));
        GameObject containerCount = GameObject.Find("UI Root");
        if (containerCount == null)
        {
            return;
        }
        GameObject pnGetKoinDaily = NGUITools.AddChild(containerCount, (GameObject)prefabCount);
        PanelGetKoinDaily script = pnGetKoinDaily.GetComponent<PanelGetKoinDaily>();
        script.SetCode(code);
	}
}
