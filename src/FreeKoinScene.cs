/*
 * Drives a scene that lists reward missions received from the game server and reacts when the
 * player taps them. Start hides the fixed scene widgets and asks the session for two lists, whose
 * replies come back through OnDispatch as events carrying parallel lists of numbers and strings. A
 * mission event rebuilds a column of cells whose click callbacks all lead to ButtonDoClick, which
 * branches on the mission id to load scenes, open panels, confirm boxes or external pages, or
 * report completion. The mission list, codedaily, verifyPhoneMs and presentMs are filled while
 * cells are built and read later by the click handlers, so those handlers depend on a mission
 * event having been processed first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using rallator.proto;
using bem.enu;
using System;
using UnityEngine.SceneManagement;

public class FreeKoinScene : BaseScene {
    /// <summary>
    /// Mission ids as they arrive in the server's number list; ButtonDoClick and the cell builder
    /// both switch on these values, so a mission is only shown and handled when its id matches one
    /// of them.
    /// </summary>
    public const int MISSION_CODE_PRESENT = 14;
    public const int MISSION_PRESENT = 12;
    public const int MISSION_VERIFY_PHONE = 10;
    public const int MISSION_FACEBOOK_CHECK = 20;
    public const int MISSION_ZALOME = 21;
    public const int MISSION_DAILY = 8;
    public const int MISSION_FACEBOOK = 6;
    public const int MISSION_RATE_STORE = 4;
    /// <summary>
    /// A status value in the present-key result that makes OnDispatch store the present data and
    /// switch to the present scene.
    /// </summary>
    public const int PRESENT_SHOW_FORM = -12;

    /// <summary>
    /// Compared against Mission.status in ButtonRateClick; a rate mission with status 1 is treated
    /// as already finished.
    /// </summary>
    int STATUS_DONE = 1;
    int STATUS_DO;
    int STATUS_GONE = 2;

	/// <summary>
	/// Every mission parsed from mission events, including ids that get no cell; ButtonRateClick
	/// searches it for the rate mission's action and status.
	/// </summary>
	List<Mission> missions = new List<Mission> ();
    /// <summary>
    /// Cells created for the current mission list, kept so the next mission event can destroy them
    /// before building new ones.
    /// </summary>
    List<GameObject> lstMissions = new List<GameObject>();
  	/// <summary>
  	/// Set once the online-5-minute reward is reported completed, and used to block further claim
  	/// requests.
  	/// </summary>
  	bool isOnline5MDone = false;
	CellMission.DoneClickDelegate calback;
	/// <summary>
	/// Action string of the daily mission, handed to the daily panel as its code; empty until a
	/// daily mission has been parsed.
	/// </summary>
	string codedaily = string.Empty;
 	Mission verifyPhoneMs;
	Mission presentMs;

    GameObject goFreeKoinRate;
    GameObject goFreeKoinFacebook;
    GameObject goFreeKoinDaily;
    GameObject goBtnFacebookFreeKoin;
    GameObject goBtnDailyFreeKoin;
    GameObject goBtnRateFreeKoin;
    GameObject goTxtNoMission;
    public GameObject goScroll;

	/// <summary>
	/// Init runs before the two requests so the widgets are already hidden when the replies reach
	/// OnDispatch.
	/// </summary>
	public  override void Start()
	{
		base.Start ();
		Init ();
		BemContext.GetInstance().session.GetMissonNewStyle();
        lstMissions = new List<GameObject>();
        BemContext.GetInstance().session.GetMissionOnline5M ();

	}

	/// <summary>
	/// GameObject.Find only returns active objects, so the references are taken before the objects
	/// are deactivated; once hidden they could not be found again by name.
	/// </summary>
	void Init()
	{
        goFreeKoinRate = GameObject.Find("FreeKoinRate");
        goFreeKoinFacebook = GameObject.Find("FreeKoinFacebook");
        goFreeKoinDaily = GameObject.Find("FreeKoinDaily");
        goBtnFacebookFreeKoin = GameObject.Find("BtnFacebookFreeKoin");
        goBtnRateFreeKoin = GameObject.Find("BtnRateFreeKoin");
        goBtnDailyFreeKoin = GameObject.Find("BtnDailyFreeKoin");
		goTxtNoMission = GameObject.Find("LabelNoMission");

        goBtnDailyFreeKoin.SetActive(false);
        goFreeKoinDaily.SetActive(false);
        goTxtNoMission.SetActive(false);
        goFreeKoinFacebook.SetActive(false);
        goBtnFacebookFreeKoin.SetActive(false);
        goFreeKoinRate.SetActive(false);
        goBtnRateFreeKoin.SetActive(false);

    }

    /// <summary>
    /// Shows the loading box first so it stays on screen while the games scene loads.
    /// </summary>
    protected override void OnKeyBack() {
        ShowLoadingBox();
        ButtonBackClick();
    }

    public void ButtonBackClick()
    {
		Application.LoadLevel("SceneGames");
    }

    /// <summary>
    /// Asks the server to grant the online reward unless an earlier reply already marked it
    /// completed.
    /// </summary>
    public void OnButton5PhutDoneClick()
    {
        if (isOnline5MDone)
            return;

        BemContext.GetInstance().session.GetMissionDone5M();
    }

    /// <summary>
    /// Each case reads a CommonVectorValue whose number and string lists are positionally paired;
    /// the layout per event id is fixed by the reading code below.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            case MessageId.SERVICE_MISSION_ONLINE_5M:
                {
                    // The labels are looked up on every reply rather than cached, so they must be
                    // active in the scene when the event arrives.
                    UILabel lblOnlineTitel = GameObject.Find("LabelOnlineTitle").GetComponent<UILabel>();
                    UILabel lblOnlineDesc = GameObject.Find("LabelOnlineDesc").GetComponent<UILabel>();

                    CommonVectorValue objCvv = (CommonVectorValue)kEvent.dataObject;

                    List<string> lstString = objCvv.lstStringValue;

                    List<long> lstLong = objCvv.lstIntValue;

                    // The first number is the reward status; the first two strings are the title
                    // and description, so a reply needs at least one number and two strings.
                    int status = (int)lstLong[0];
              
                    // On completion the button's child label gets fixed text and the flag stops
                    // OnButton5PhutDoneClick from sending more claims.
                    if (status == (int)bem.enu.EventStatus.MISSION_COMPLETED)
                    {
                        GameObject btnOnline5M = GameObject.Find("BtnOnline5M");

                        GameObject txtBtnOnline5MDone = btnOnline5M.transform.Find("Label").gameObject;

                        txtBtnOnline5MDone.GetComponent<UILabel>().text = "Đã nhận";

                        isOnline5MDone = true;

                    }
                    else if (status == (int)bem.enu.EventStatus.MISSION_AWAITING_REVIEW)
                    {
                        // notthing
                    }
                    else if (status == (int)bem.enu.EventStatus.MISSION_NOT_COMPLETED_YET)
                    {
                        // notthing
                    }

                    // The labels are refreshed whatever the status was.
                    lblOnlineTitel.text = lstString[0];

                    lblOnlineDesc.text = lstString[1];

                    Debug.Log("-------- event SERVICE_MISSION_ONLINE_5M");

                } break;
            case MessageId.EVENT_MISSION_NEW_STYLE:
                {
                    CommonVectorValue objCvv = (CommonVectorValue)kEvent.dataObject;

                    Debug.Log("-------- event EVENT_MISSION_NEW_STYLE");
                    List<string> listString = objCvv.lstStringValue;
                    List<long> listLong = objCvv.lstIntValue;

                    float xPos = 0;
                    float yPos = 0;

                    bool isShowFacebook = false;
                    bool isShowRate = false;
                    bool isShowDaily = false;

                    // Destroys the previous cells so a repeated mission event replaces the column
                    // rather than drawing over it.
                    foreach (GameObject go in lstMissions)
                    {
                        Destroy(go);
                    }

                    Debug.Log("-------- lstLong Count :::: " + listLong.Count);

                    // Loaded once per event and instantiated for every cell below.
                    UnityEngine.Object prefab = Resources.Load("CellMission", typeof(UnityEngine.Object));
                if (prefab == null)
                {
                    Debug.LogError("Null prefab");
                }

                    // Each mission takes three numbers and three strings at the same indices i to
                    // i+2; for example six numbers give missions at i=0 and i=3, reading strings 0
                    // to 2 and 3 to 5, so the number count should be a multiple of three and the
                    // string list at least as long.
                    for (int i = 0; i < listLong.Count; i += 3)
                    {
                        Debug.Log("-------- event");
                        Mission ms = new Mission((int)listLong[i], (int)listLong[i + 1], (int)listLong[i + 2], listString[i], listString[i + 1], listString[i + 2]);

                        Debug.Log("MISSIon ID = " + ms.id + "-" + ms.status);
                        // Ids not listed here create no cell but still reach the missions list
                        // below.
                        switch (ms.id)
                        {
                            case MISSION_FACEBOOK:
                                {
                                GameObject go = NGUITools.AddChild(goScroll, (UnityEngine.GameObject)prefab);
                                CellMission cs = go.GetComponent<CellMission>();
                                cs.SetMission(ms);
                                cs.callback = new CellMission.DoneClickDelegate(ButtonDoClick);
                                cs.SetPosition(new Vector2(xPos, yPos));
                                // Cells stack downward 135 units apart starting at y 0; a first
                                // and second cell land at 0 and -135.
                                yPos -= 135;

                                lstMissions.Add(go);
                                } break;
                            case MISSION_RATE_STORE:
                                {
                                GameObject go = NGUITools.AddChild(goScroll, (UnityEngine.GameObject)prefab);
                                CellMission cs = go.GetComponent<CellMission>();
                                cs.SetMission(ms);
                                cs.callback = new CellMission.DoneClickDelegate(ButtonDoClick);
                                cs.SetPosition(new Vector2(xPos, yPos));
                                yPos -= 135;

                                lstMissions.Add(go);
                                } break;
                            case MISSION_DAILY:
                                {
                                    // Kept so a later daily click can pass this action to the
                                    // panel.
                                    codedaily = ms.action;
                                GameObject go = NGUITools.AddChild(goScroll, (UnityEngine.GameObject)prefab);
                                CellMission cs = go.GetComponent<CellMission>();
                                cs.SetMission(ms);
                                cs.callback = new CellMission.DoneClickDelegate(ButtonDoClick);
                                // The offset drops before placement here, so a daily cell that
                                // comes first sits at -135 instead of 0.
                                yPos -= 135;
                                cs.SetPosition(new Vector2(xPos, yPos));

                                lstMissions.Add(go);

                                } break;
                            case MISSION_VERIFY_PHONE:
                                {
                                    // Kept so the confirm box can show its msg and the SMS step
                                    // can split its action.
                                    verifyPhoneMs=ms;
                                GameObject go = NGUITools.AddChild(goScroll, (UnityEngine.GameObject)prefab);
                                CellMission cs = go.GetComponent<CellMission>();
                                cs.SetMission(ms);
                                cs.callback = new CellMission.DoneClickDelegate(ButtonDoClick);
                                cs.SetPosition(new Vector2(xPos, yPos));
                                yPos -= 135;

                                lstMissions.Add(go);
                                } break;
                            case MISSION_PRESENT:
                                {
                                    // Kept so its action can be reported when the cell is clicked.
                                    presentMs = ms;
                                    GameObject go = NGUITools.AddChild(goScroll, (UnityEngine.GameObject)prefab);
                                    CellMission cs = go.GetComponent<CellMission>();

                                    cs.SetMission(ms);
                                    cs.callback = new CellMission.DoneClickDelegate(ButtonDoClick);
                                    cs.SetPosition(new Vector2(xPos, yPos));
                                    yPos -= 135;

                                lstMissions.Add(go);
                                } break;
                            case MISSION_CODE_PRESENT:
                                {

                                    GameObject go = NGUITools.AddChild(goScroll, (UnityEngine.GameObject)prefab);
                                    CellMission cs = go.GetComponent<CellMission>();

                                    cs.SetMission(ms);
                                    cs.callback = new CellMission.DoneClickDelegate(ButtonDoClick);
                                    cs.SetPosition(new Vector2(xPos, yPos));
                                    yPos -= 135;

                                lstMissions.Add(go);
                                } break;
                            case MISSION_FACEBOOK_CHECK:
                                {
                                    // The offset drops both before and after placement; starting
                                    // from 0 this cell lands at -135 and the next cell at -270.
                                    yPos -= 135;
                                    Debug.Log("Show Check fb pos" + yPos);
                                    GameObject go = NGUITools.AddChild(goScroll, (UnityEngine.GameObject)prefab);
                                    CellMission cs = go.GetComponent<CellMission>();
                                    cs.SetMission(ms);
                                    cs.callback = new CellMission.DoneClickDelegate(ButtonDoClick);
                                    cs.SetPosition(new Vector2(xPos, yPos));

                                    yPos -= 135;
                                    lstMissions.Add(go);
                                } break;

                            case MISSION_ZALOME:
                                {
                               
                                    GameObject go = NGUITools.AddChild(goScroll, (UnityEngine.GameObject)prefab);
                                    CellMission cs = go.GetComponent<CellMission>();
                                    cs.SetMission(ms);
                                    cs.callback = new CellMission.DoneClickDelegate(ButtonDoClick);
                                    cs.SetPosition(new Vector2(xPos, yPos));

                                    yPos -= 135;
                                    lstMissions.Add(go);
                                } break;


                        }

                        // Recorded whether or not a cell was built, so ButtonRateClick can see the
                        // rate mission's status.
                        missions.Add(ms);

                    }

                    if (!isShowFacebook && !isShowRate && !isShowDaily)
                    {
                    }
                    else
                    {
                        goTxtNoMission.SetActive(false);
                    }
		}
		break;
			case MessageId.PRESENT_CHECK_KEY_RESULT:{
			CommonVectorValue objCvv = (CommonVectorValue)kEvent.dataObject;

					List<string> lstString = objCvv.lstStringValue;

					List<long> lstLong = objCvv.lstIntValue;

			int j = 0;
			// i and j advance together, pairing each status with the string at the same index.
			for(int i = 0; i < lstLong.Count ; i++, j++) {
				int status = (int) lstLong [i];
				string description = lstString [j];

				// Only this status acts: the mission id, status and description are passed to the
				// present scene through PlayerPrefs keys before it is loaded.
				if (status == PRESENT_SHOW_FORM) {
					PlayerPrefs.SetInt ("SceneFreeKoinPresent#IdMission", MISSION_PRESENT);
					PlayerPrefs.SetInt ("SceneFreeKoinPresent#Id", status);
					PlayerPrefs.SetString ("SceneFreeKoinPresent#Action", description);
					SceneManager.LoadScene ("SceneFreeKoinPresent");
				}
			}
		}
		break;
        default:
				break;

        }
    }

    /// <summary>
    /// Callback given to every mission cell; the id picks the action, and unknown ids do nothing.
    /// </summary>
    public void ButtonDoClick(int id)
    {
        switch (id)
        {
            
            case MISSION_FACEBOOK:
                {
					Debug.Log ("miss face");
                    Application.LoadLevel("SceneFreeKoinFacebook");
                } break;
            case MISSION_RATE_STORE:
                {
                    Debug.Log("miss rate");
                    ButtonRateClick();
                } break;
            case MISSION_DAILY:
                {
                   
                    ShowPanelGetMission(codedaily);
                    Debug.Log("miss daily");
                } break;
            case MISSION_VERIFY_PHONE:
                {
					// Null when the last mission list had no verify-phone mission, in which case
					// the click is ignored.
					if (verifyPhoneMs != null) {
						ConfirmBoxCallback callback = new ConfirmBoxCallback (ConfirmVerifyPhone);
						ShowConfirmBox (id, callback, verifyPhoneMs.msg,"Thông báo");
					}
                }break;
            case MISSION_PRESENT:
			{
				if (presentMs != null) {
					// Reports the present mission by its action string, with int.MinValue as the
					// number argument.
					BemContext.GetInstance ().session.MissionCompleted (presentMs.action, int.MinValue);
				}
			}break;
			case MISSION_CODE_PRESENT:
			{

				showCodePresentBox ();

			}break;
            case MISSION_FACEBOOK_CHECK:
            {
                      
                // Opens a fixed external page through the platform's URL handler.
                Application.OpenURL("http://m.me/examplepage");
                    
            } break;
            case MISSION_ZALOME:
            {
                   
                Application.OpenURL("http://zalo.me/1000000000000000000");
                  
            } break;
              
        }
        
    }
    /// <summary>
    /// Same scene load as the MISSION_FACEBOOK branch of ButtonDoClick.
    /// </summary>
    public void ButtonFacebookClick()
    {
        Application.LoadLevel("SceneFreeKoinFacebook");
    }

    /// <summary>
    /// Passes whatever codedaily holds, which is empty before a daily mission has been parsed.
    /// </summary>
    public void ButtonKoinDailyClick()
    {
        ShowPanelGetMission(codedaily);
    }

    /// <summary>
    /// Uses the action of the last rate mission in the list; if a rate mission with status
    /// STATUS_DONE is met, it shows a toast and returns before anything is reported.
    /// </summary>
    public void ButtonRateClick()
    {
        string action=string.Empty;
        foreach (Mission ms in missions)
        {
            if (ms.id == MISSION_RATE_STORE)
            {
                action = ms.action;
                if (ms.status == STATUS_DONE)
                {
                    ShowToastMessage("Nhiệm vụ đã được hoàn thành.");
                    return;
                }
            }
        }

        // Completion is reported first and the page opens one second later through the coroutine.
        BemContext.GetInstance().session.MissionCompleted(MISSION_RATE_STORE, string.Empty);
        // With no rate mission, or an empty action, only the report is sent.
        if(!action.Equals(string.Empty)){
			StartCoroutine (OpenUrl (action));
       }
    }
	/// <summary>
	/// Waits one second before handing the URL to the platform.
	/// </summary>
	protected IEnumerator OpenUrl(string url ) {
		yield return new WaitForSeconds (1.0f);
		Application.OpenURL(url);
	}

    /// <summary>
    /// Does nothing when no object named UI Root exists; otherwise the panel becomes its child and
    /// receives the code.
    /// </summary>
    public  void ShowPanelGetMission(  string code) {

        UnityEngine.Object prefab = Resources.Load("PanelGetMission", typeof(UnityEngine.Object));
        GameObject uiroot = GameObject.Find("UI Root");
        if (uiroot == null)
        {
            return;
        }

        GameObject go = NGUITools.AddChild(uiroot, (UnityEngine.GameObject)prefab);
        PanelGetKoinDaily script = go.GetComponent<PanelGetKoinDaily>();
        script.SetCode(code);

    }

    /// <summary>
    /// The action holds the service number and message text joined by "@@@"; it must contain that
    /// separator, since the second part is read without a check.
    /// </summary>
    private void ConfirmVerifyPhone(int boxId, bool yesClick ) {
		if (yesClick && verifyPhoneMs != null) {
			string[] temp=verifyPhoneMs.action.Split (new string[]{ "@@@" },StringSplitOptions.None);

			SendSms (temp [0], temp [1]);
		}
	}
	/// <summary>
	/// Builds an sms: URI, for example number A and text B give "sms:A?body=B", and shows a toast
	/// if opening it throws.
	/// </summary>
	private void SendSms(string serviceNo, string serviceCode) {
		try
		{
			string major="sms:" + serviceNo + "?body=" + serviceCode;
			Application.OpenURL(major);
		}
		catch (Exception)
		{
			ShowToastMessage("Thiết bị này không thể gửi tin nhắn");
		}
	}

	/// <summary>
	/// Opens the code entry panel under UI Root; the entered code is reported only when the panel
	/// calls back.
	/// </summary>
	private void showCodePresentBox(){
		UnityEngine.Object panel = Resources.Load("PanelCodePresent",typeof(UnityEngine.Object));

		if(panel ==null){
			Debug.LogError ("Null prefab");
		}
		GameObject Panel=GameObject.Find("UI Root");


		GameObject go=NGUITools.AddChild (Panel,(UnityEngine.GameObject)panel);
		// The callback reports the entered text as the code mission's completion and then destroys
		// the panel.
		go.GetComponent<PanelCodePresent> ().onComplete ((string data)=>{
			BemContext.GetInstance().session.MissionCompleted(MISSION_CODE_PRESENT,data.ToString());
			Destroy(go);
		});

	}
}
