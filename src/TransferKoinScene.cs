/*
 * Runs the screen for sending Koin to another player and browsing the sent and received transfer
 * logs. Start sets up three tabs and asks the session for the transfer status; the status reply in
 * OnDispatch sets the Koin limits, the second-password state and whether transfers are allowed,
 * then opens the transfer tab or the receive log. Picking a log tab clears the scroll view and
 * requests that log, and the reply is built into cells by ShowLog. Scroll callbacks hide
 * off-screen cells and load avatars once scrolling stops. The slider, the plus and minus buttons
 * and the text input all edit the same Koin amount.
 */
using System.Collections.Generic;
using System.Collections;
using rallator.proto;
using UnityEngine;
using System;

public class TransferKoinScene : BaseScene
{
	/// <summary>
	/// Static, so it is set before this scene loads; Start copies it into the recipient field.
	/// </summary>
	public static string mUsernameTransfer = string.Empty;
	/// <summary>
	/// Read by ButtonBackClick to pick the scene to return to: SCENE_GAMES goes to "SceneGames" and
	/// any other value to "SceneFriend".
	/// </summary>
	public static int mPrevScene = 1;

	public const int SCENE_GAMES = 1;
	public const int SCENE_FRIEND = 2;

	public const int TAB_TRANSFER = 1;
	public const int TAB_LOG_RECEIVE = 2;
	public const int TAB_LOG_SEND = 3;
	
	public GameObject mGoMsgEmptyLog;
	public GameObject mGoScrollView;

	public GameObject mLayoutTransfer;
    public GameObject mLayoutLog;
	public GameObject mGoTabSend;
	public GameObject mGoTabReceive;
	public GameObject mGoTabTransfer;
	public UILabel mLblBtnChangePwd;
	private bool mHas2ndPass = false;
	public GameObject mGoBtnTransfer;

	public GameObject mGoSlider;
	public UISlider mUiSlider;
	
	public UIInput mInputKoin;
	public UIInput mInputPlayerId;
	public UIInput mInput2ndPwd;

	public enum TypeClickDown { None, Pluss, Minus };

	public TypeClickDown clickDown;

	private List<GameObject> mLstGoTab = new List<GameObject>();
	private List<Message> mLstLog = new List<Message>();
	private List<GameObject> mLstGoCellLog = new List<GameObject>();
    private const float HEIGHT_CELL = 130;

	private bool mEnableTransfer = true;
	
	/// <summary>
	/// Starts at 1 and is replaced by the server's maximum when the status event arrives.
	/// </summary>
	private long mKoinMax = 1;
	private long mKoinMin;
	private string strKoin = string.Empty;
	private long mKoinValue;
	private string mStrHelp = string.Empty;
	private int mCurrentTab = -1;
	/// <summary>
	/// Default toast for a refused transfer tab; the status event replaces it when the server sends
	/// a non-empty text.
	/// </summary>
	private string mStringDisable = "Bạn chưa đạt đủ cấp độ VIP để sử dụng chức năng này";

	public override void Start ()
	{
		base.Start ();
		mRunCheckConnection = false;
		RallatorContext.GetInstance ().numberNotifyTransfer = 0;
		
		RallatorContext.GetInstance ().session.GetStatusTransferKoin ();

		// Tabs must be in mLstGoTab before ButtonTabClick runs, because it switches tab sprites by
		// walking this list.
		mLstGoTab.Add (mGoTabTransfer);
		TabTopupScript tabItem = mGoTabTransfer.GetComponent<TabTopupScript> ();
		tabItem.SetTitle ("Chuyển Koin");
		tabItem.SetSprite ("tab_on", "tab_off", ButtonTabClick, TAB_TRANSFER);
		
		mLstGoTab.Add (mGoTabSend);
		TabTopupScript tabItem2 = mGoTabSend.GetComponent<TabTopupScript> ();
		tabItem2.SetTitle ("Lịch sử gửi");
		tabItem2.SetSprite ("tab_on", "tab_off", ButtonTabClick, TAB_LOG_SEND);
		
		mLstGoTab.Add (mGoTabReceive);
		TabTopupScript tabItem3 = mGoTabReceive.GetComponent<TabTopupScript> ();
		tabItem3.SetTitle ("Lịch sử nhận");
		tabItem3.SetSprite ("tab_on", "tab_off", ButtonTabClick, TAB_LOG_RECEIVE);
     
        UIScrollView scroll = mGoScrollView.GetComponent<UIScrollView>();
        scroll.mUpdateScrollCallback = ScrollUpdate;
        scroll.mScrollStopCallback = ScrollStop;
      
        ShowDelayLoadingBox(1.0f);

		SetAllTabContentInActive ();
		// Opens the sent log at first; the status reply later switches to the transfer tab or the
		// receive log.
		ButtonTabClick (TAB_LOG_SEND);

		mInputPlayerId.value = mUsernameTransfer;
	}

    public void ScrollStop()
    {
        foreach (GameObject go in mLstGoCellLog)
        {
            if (go.activeSelf)
            {
                CellLogTransfer cell = go.GetComponent<CellLogTransfer>();
                if (!cell.mIsLoadAvtImage)
                {
                    cell.LoadAvatarImage();
                }
            }
        }
    }

    /// <summary>
    /// Shows only the cells near the 640-unit view and hides the rest; the first and last cells are
    /// skipped and keep their current state. Example with yScroll 0: the cell at index 2 has bottom
    /// 260 and top 390 and is shown, while the cell at index 6 has bottom 780, which is above 640,
    /// so it is hidden. Tops down to -100 still count as visible.
    /// </summary>
    public void ScrollUpdate(float xScroll, float yScroll)
    {
		float heightView = 640;
        float heightCell = HEIGHT_CELL;
		
		float ySum = 0;
		int count = 0;
		float yPos = yScroll;
		foreach (GameObject go in mLstGoCellLog)
		{
			if (count == 0 || count ==(mLstGoCellLog.Count-1))
			{
				count++;
				ySum += heightCell;
				continue;
			}
			
			float yWorldTop = ySum + heightCell - yPos;
			float yWorldBot = ySum - yPos;
			
			if (yWorldTop < -100 || yWorldBot > heightView)
			{
				go.SetActive (false);
			}
			else
			{
				go.SetActive (true);
			}
			
			count++;
			ySum += heightCell;
		}
    }
	
	private void SetAllTabContentInActive ()
	{
		mLayoutTransfer.SetActive (false);
		mLayoutLog.SetActive (false);
	}

	public void ButtonTabClick (object tag)
	{
		int tagTab = (int)tag;
		// ShowLog reads mCurrentTab to choose cell types, so it is stored before the tab is built.
		mCurrentTab = tagTab;

		if (!mEnableTransfer && tagTab == TAB_TRANSFER)
		{
			ShowToastMessage(mStringDisable);
			return;
		}

		foreach (GameObject item in mLstGoTab)
		{
			TabTopupScript tab = item.GetComponent<TabTopupScript>();
			if ((int)tab.mTag == tagTab)
			{	
				tab.SetOn();
			}
			else
			{
				tab.SetOff ();
			}
			
		}
		
		SetAllTabContentInActive ();

		switch (tagTab)
		{
			case TAB_LOG_SEND:
                mGoMsgEmptyLog.SetActive(false);
                mLayoutLog.SetActive(true);
				RallatorContext.GetInstance ().session.RequestLogTransferKoin ();
       
                // Old cells are destroyed and the list is emptied before the new log arrives, so
                // ShowLog starts from an empty view.
                foreach (Transform child in mGoScrollView.transform)
                {
                    GameObject.Destroy(child.gameObject);
                }
                mLstGoCellLog.Clear();
				break;
			case TAB_TRANSFER:
				mLayoutTransfer.SetActive(true);
				break;
			case TAB_LOG_RECEIVE:
                mGoMsgEmptyLog.SetActive(false);
				mLayoutLog.SetActive(true);
                RallatorContext.GetInstance().session.RequestLogReceiveKoin();

                foreach (Transform child in mGoScrollView.transform)
                {
                    GameObject.Destroy(child.gameObject);
                }
                mLstGoCellLog.Clear();
				break;	
		}
		
	}

	/// <summary>
	/// Reformats the amount field on every physics step. It strips the dots, which are the vi-VN
	/// group separator, and then adds them back, so typing 1234567 shows as 1.234.567.
	/// </summary>
	void FixedUpdate ()
	{
		string temp = mInputKoin.value.Trim ().Replace (".", string.Empty);

		if (!string.IsNullOrEmpty (temp))
		{
			long lkoin = long.Parse (temp);
			
			mInputKoin.value = string.Format (new System.Globalization.CultureInfo("vi-VN", true), "{0:#,##0}", new System.Object[]{lkoin});
		}
	}
	
	protected override void OnKeyBack ()
	{
		ButtonBackClick ();
	}
	
	public void ButtonBackClick ()
	{		
        if (mPrevScene == SCENE_GAMES)
        {
            Application.LoadLevel("SceneGames");
        }
        else
        {
			Application.LoadLevel("SceneFriend");
        }
        
	}
	
	public void ButtonCongClick ()
	{
		Debug.Log (mKoinMax);
		float valueSlide = mUiSlider.value;
		// Adds 500000 Koin as a fraction of the slider range. With a min of 10000 and a max of
		// 1010000, one click moves the slider by 0.5. The value is clamped at 1.
		valueSlide += 500000f / (mKoinMax - mKoinMin);

		if (valueSlide > 1)
		{
			valueSlide = 1;			
		}

		mUiSlider.value = valueSlide;			
	}
	
	public void ButtonTruClick ()
	{
		float valueSlide = mUiSlider.value;		
		// Same step as ButtonCongClick in the other direction, clamped at 0.
		valueSlide -= 500000f / (mKoinMax - mKoinMin);		
		if (valueSlide < 0)
		{
			valueSlide = 0;
		}

		mUiSlider.value = valueSlide;		
	}
	
	public void ButtonChange2ndPwdClick ()
	{
		if(mHas2ndPass)
		{
			ShowChangePwdKet();
		}
		else
		{
			ShowSetPwdKet();
		}
	}
	
	public void ButtonTransferClick ()
	{
		string playerId = mInputPlayerId.value.Trim ();
		string transferPwd = mInput2ndPwd.value.Trim ();
		// strKoin keeps the last non-empty amount, so an empty field falls back to it until a send
		// clears it.
		if (mInputKoin.value.Length > 0)
		{
			strKoin = mInputKoin.value;
		}
		
		if (playerId.Equals (string.Empty))
		{
			ShowToastMessage ("Hãy nhập người nhận");
			return;
		}
		
		if (transferPwd.Equals (string.Empty))
		{
			ShowToastMessage ("Hãy nhập mật khẩu cấp 2");
			return;
		}

		// Removes the vi-VN group dots added by FixedUpdate before parsing.
		string koinChialine =  strKoin.Trim ().Replace (".", string.Empty);		
		if (koinChialine.Trim ().Equals (string.Empty))
		{
			ShowToastMessage ("Số Koin không hợp lệ");
			return;
		}
		long valueKoin = 0;
		bool bolcheck =long.TryParse(koinChialine, out valueKoin);
		if (!bolcheck || valueKoin <= 0)
		{
			ShowToastMessage ("Số Koin không hợp lệ");
			return;
		}
		
		if (valueKoin  < mKoinMin)
		{
			ShowToastMessage ("Không đủ số Koin tối thiểu:" + mKoinMin);
			return;
        }

		Debug.Log (playerId + " , " + valueKoin);
		// The input and strKoin are cleared before sending, so a later click with an empty field
		// does not resend the last amount.
		mInputKoin.value = string.Empty; 
		strKoin = string.Empty;
		// The second password goes to the session with an "sPass" prefix attached.
		RallatorContext.GetInstance().session.TransferKoin (playerId, valueKoin, "sPass" + transferPwd);
	}
	
	public void ButtonHelpClick ()
	{
		ShowMessageBox (mStrHelp);
		
	}

	public void ValueSliderChanged ()
	{	
		Debug.Log ("------ value slider:");		
		float rMax = mKoinMax;
		float rMin = mKoinMin;
		Debug.Log ("Min " + mKoinMin + "max"+ mKoinMax);
		// If the limits are reversed, the range collapses to the maximum so dval is not negative.
		if(rMax < rMin){
			rMin = rMax;
	
		}
		
		float value = mUiSlider.value;

		float dval = rMax - rMin;

		float tmp = rMin + value * dval;

		float result = 0;
		{
			// Rounds down to a whole thousand and then clamps at the minimum. Example with min
			// 10000, max 1000000 and slider 0.25: 10000 + 0.25 × 990000 = 257500, which rounds to
			// 257000. The slider ends, 0 and 1, snap to exactly min and max.
			result = (((long)tmp) / 1000) * 1000;
			if (result < rMin)
			{
				result = rMin;
			}
			
			if(value == 0)
			{
				result = rMin;
			}
			else if (value == 1)
			{
				result = rMax;
			}
		}
		
		mKoinValue = (long)result;
		Debug.LogError(mInputKoin.value);

		mInputKoin.value = RallatorUtil.FormatCurrency (mKoinValue);
	}
	
	public override void OnDispatch (KEvent kEvent)
	{
		base.OnDispatch (kEvent);
		
		switch (kEvent.eventId)
		{
			case SubGames.EVENT_GET_STATUS_TRANSFER_KOIN:

				// Layout expected from the server: int values hold min, max and status; string
				// values hold the help text and the disabled-message text.
				CommonVectorValue result = (CommonVectorValue)kEvent.dataObject;
				List<Int64> resultInt = result.lstIntValue;
				List<string> resultString = result.lstStringValue;
				
	
				Int64 KoinMin = resultInt [0];
				Int64 KoinMax = resultInt [1];
				int status = (int)resultInt [2];
				
				mStrHelp = resultString [0];
			
				String sstringDisable = resultString[1];
				if (sstringDisable!= null && 
					!sstringDisable.Equals(string.Empty))
				{
					mStringDisable = sstringDisable;
				}
				Debug.Log ("------- status:" + status);	
				// Status 0 means no second password is set, 1 means one exists, and 2 disables
				// transfers. Any other value leaves the earlier flags unchanged.
				if (status == 0)
				{
					mHas2ndPass = false;
					mLblBtnChangePwd.text = "Đặt MK cấp 2";
					mEnableTransfer = true;
				}
				else if (status == 1)
				{
					mHas2ndPass = true;
					mLblBtnChangePwd.text = "Đổi MK cấp 2";
					mEnableTransfer = true;
				}
				else if (status == 2)
				{
					mEnableTransfer = false;
				}
				
				mKoinMin = KoinMin;
				mKoinMax = KoinMax;
				Debug.Log ("----- Koin min, max :" + mKoinMin + " , " + mKoinMax);
				// The slider resets to 0 only when the limits are in order.
				if (KoinMin > KoinMax)
				{
				}
				else
				{
					mUiSlider.value = 0;
				}

				// Disabled accounts lose the send button and are moved to the receive log, because
				// ButtonTabClick would refuse the transfer tab anyway.
				if(!mEnableTransfer)
				{
					mGoBtnTransfer.SetActive(false);
					ButtonTabClick(TAB_LOG_RECEIVE);
				}
				else
				{
					mGoBtnTransfer.SetActive(true);
					mGoTabTransfer.SetActive(true);
					ButtonTabClick(TAB_TRANSFER);
				}        
				break;	

			case SubGames.EVENT_RECEIVE_TRANSFER_KOIN_GS:
				ListMessageResponse logResponse = (ListMessageResponse)kEvent.dataObject; 
				ShowLog (logResponse.lstMessage);
				//Load avatar đầu tiên
				StartCoroutine(DelayFirstLoadAvatar());
				break;
		}
	}

	private void ShowLog (List<Message> lstLog)
	{
		if (lstLog.Count == 0)
		{
			mGoMsgEmptyLog.SetActive(true);
			return;
		}
		
		UIPanel uiPanel = mGoScrollView.GetComponent<UIPanel> ();
        Vector2 sizeBg = uiPanel.GetViewSize();

        // The first cell is centred half a cell (65 of 130) below the top of the view, and each
        // later cell sits 130 lower. A 640-high view puts cells at 255, 125, -5 and so on.
        float yOrigin = sizeBg.y / 2 - 65;
        float xPos = 0;		
		
		UnityEngine.Object prefab = Resources.Load ("CellLogTransfer", typeof(UnityEngine.Object));
		foreach (Message msg in lstLog)
		{
			GameObject go = null;
			go = NGUITools.AddChild (mGoScrollView, prefab as GameObject);
			CellLogTransfer cell = go.GetComponent<CellLogTransfer> ();
			int typeCell = (int)CellLogTransfer.TypeCell.RECEIVE;
			Debug.Log("-------- Status log:" + msg.status);
			// On the sent log, status 0 is shown as SEND and any other value as RECEIVE. On the
			// receive log, status 0 is shown as not yet accepted and any other value as accepted.
			if (mCurrentTab == TAB_LOG_SEND)
			{
				if (msg.status == 0)
				{
					typeCell = (int)CellLogTransfer.TypeCell.SEND;
				}
				else
				{
					typeCell = (int)CellLogTransfer.TypeCell.RECEIVE;
				}
			}
			else
			{
				if (msg.status == 0)
				{
					typeCell = (int)CellLogTransfer.TypeCell.RECEIVE_FROM_ME_NOT_ACCEPT;
				}
				else
				{
					typeCell = (int)CellLogTransfer.TypeCell.RECEIVE_FROM_ME_ACCEPTED;
				}
			}
            
			cell.SetData(msg, typeCell);
            cell.SetPosition(new Vector2(xPos, yOrigin));
            
			cell.ReceiveTransferCallBack = ReceiveTranserKoin;

            yOrigin -= HEIGHT_CELL;
			
			mLstGoCellLog.Add(go);
		}
	}
	
    
	/// <summary>
	/// Accepts a received transfer. The amount is parsed from the message title, and if parsing
	/// fails the session is sent 0.
	/// </summary>
	public void ReceiveTranserKoin (Message proto)
	{
		long koinAdd = 0;
		long.TryParse (proto.title, out koinAdd);
		RallatorContext.GetInstance ().session.RecevieTransferKoin(proto.id, koinAdd);
	}
	
	public void ShowSetPwdKet ()
	{
		
		UnityEngine.Object prefab = Resources.Load ("PanelDatMKKet", typeof(UnityEngine.Object));
		// The panel is attached under "UI Root"; if that object is missing, nothing is shown.
		GameObject camera = GameObject.Find ("UI Root");
		
		if (camera == null)
		{
			return;
		}
		GameObject go = null;
		go = NGUITools.AddChild (camera, prefab as GameObject);
		PanelSetPwdKet psPanelSetKet = go.GetComponent<PanelSetPwdKet> ();
		// When the panel finishes, Set2ndPasswordDone switches the button to its change-password
		// label and re-enables sending.
		psPanelSetKet.Set2ndPwdCallback = Set2ndPasswordDone;
	}
	
	private void Set2ndPasswordDone()
	{
		Debug.Log("------ Set 2nd pwd done");
		mHas2ndPass = true;
        mLblBtnChangePwd.text = "Đổi MK cấp 2";
		mGoBtnTransfer.SetActive(true);
	}
	
	public void ShowChangePwdKet ()
	{		
		UnityEngine.Object prefab = Resources.Load ("PanelDoiMKKet", typeof(UnityEngine.Object));
		GameObject camera = GameObject.Find ("UI Root");
		
		if (camera == null)
		{
			return;
		}
		GameObject go = null;
		go = NGUITools.AddChild (camera, prefab as GameObject);
	}

    /// <summary>
    /// Runs ScrollStop once, half a second after a log is built, so the visible cells load their
    /// avatars without waiting for a scroll.
    /// </summary>
    IEnumerator DelayFirstLoadAvatar()
    {
        yield return new WaitForSeconds(0.5f);
        ScrollStop();
    }
}
