/*
 * Drives a poker table scene on top of GambCommon. Server events reaching OnDispatch become seat,
 * card, chip and button updates, and the local player's choices go back through the session held
 * by RallatorContext. Players live in mArrPokerPlayer and are found by username or server seat;
 * avatar objects are found by PREFIX_AVATAR plus a seat index, and mDeck animates cards and chips
 * relative to srv6hPos, the seat drawn at the bottom. A hand runs as a deal event (dealer, hole
 * cards, blinds, first turn), then on-turn and community-card events, then match end, which chains
 * timed coroutines for showdown, pots, payouts and reset. From match end until DoActionQueue
 * drains, incoming events other than leave-table wait in eventsQueue. Start must run before events
 * are handled, since SetupLayout creates the action button group that SetOnTurn and the reset
 * steps use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


using rallator.proto;


/// <summary>
/// Abstract scene controller; subclasses supply members it relies on but does not set, such as
/// mDeck, effectPokerPanel and the seat list, and inherit the event handling in OnDispatch.
/// </summary>
public abstract class GambPokerBase : GambCommon
{
		//------------------ Constant ------------
		private const int BOX_CONFIRM_QUIT = 1;		
		/// <summary>
		/// Depth given to the UIPanel created in SetupLayout for the action buttons.
		/// </summary>
		private const int DEPTH_ACTION_PANEL = 20;
		public const int POS_6H = 0;
	
		//---------------------------------------		
	
		//-----------------Variable----------------
		
		protected bool isMeFold = false;
		/// <summary>
		/// Set by the deal handler when the local user is among the dealt seats; cleared when the
		/// bottom seat folds, when the local user stands up, and in MatchEndGame. While set,
		/// leaving asks for confirmation and other players' turns show the waiting group.
		/// </summary>
		protected bool mIsPlaying = false;
		/// <summary>
		/// Toggled by host menu button 5, and the new value is sent to the server each time.
		/// </summary>
		protected bool mQuickPlayMode = false;
		/// <summary>
		/// Draws win badges, coin amounts and chat bubbles at a seat, placed relative to srv6hPos.
		/// </summary>
		protected EffectPokerPanel effectPokerPanel;		
		/// <summary>
		/// Created in SetupLayout; holds the play, waiting and none button groups switched by
		/// SetActiveGroup.
		/// </summary>
		protected ActionButtonGroup actionButtonGroup;
		
		//-----------------PUBLIC Variable-----------------------
		public int PADDING_TOP = 20;
		public int PADDING_LEFT = 10;
		public int PADDING_RIGHT = 10;
		/// <summary>
		/// Avatar objects are looked up by this prefix plus the server seat number, so seat 3 is
		/// the object named with a trailing 3.
		/// </summary>
		public string PREFIX_AVATAR = "Avatar_";
		/// <summary>
		/// Holds PokerPlayer entries. GetPlayer returns null while it is null, and PlayerJoin
		/// creates it on the first join.
		/// </summary>
		protected ArrayList mArrPokerPlayer;
		/// <summary>
		/// Base for the buy-in slider range in ClickOnAvatar: 20 times this value at minimum and
		/// 400 times at maximum.
		/// </summary>
		public long mBlind;
		
		//--------------------Resource load----------------------
		
		public List<String> types = new List<string>{"Bài cao","Một đôi","Hai đôi","Ba lá","Sảnh","Đồng chất","Cù lũ","Tứ quý","Sảnh đồng chất","Sảnh chúa"};
		
		//-----------------Queue--------------------------------
		public List<KEvent> eventsQueue = new List<KEvent>();
		/// <summary>
		/// While true, OnDispatch stores events in eventsQueue instead of handling them; set on
		/// match end and cleared when DoActionQueue empties the queue.
		/// </summary>
		public bool onQueue = false;
		
		//-------------------------------------------------------
		public PokerDeck mDeck;
		/// <summary>
		/// Shown by MatchResetGame when more than one player is seated;
		/// poker_wait_player_to_play_next_game is shown when one or none is.
		/// </summary>
		public string poker_wait_next_game = "Ván bài sẽ bắt đầu trong giây lát.";
		public string poker_wait_next_game_2 = "Bàn đang chơi. Hãy chờ ít phút.";
		public string poker_wait_and_sit = "Hãy chọn vị trí để ngồi xuống bàn chơi.";		
		public string poker_wait_player_to_play_next_game = "Hãy đợi người khác vào bàn để ván chơi bắt đầu";
		
		//======================ACTION Button definition========================
	public const int GROUP_TEST = 7;
	
	/// <summary>
	/// Group ids for SetActiveGroup: GROUP_PLAY shows the local player's action buttons,
	/// GROUP_WAITING is used while others act, GROUP_NONE after a fold, stand-up or match end.
	/// </summary>
	public const int GROUP_PLAY = 0;
	public const int GROUP_NONE = -1;
	public const int GROUP_WAITING = 1;

	public const int ACTION_TEST = 11;
	public const int ACTION_CALL_ANY = 14;
	public const int ACTION_CHECK_OR_FOLD = 15;
	public const int ACTION_TEST_CHIA_BAI = 12;
		
	/// <summary>
	/// Button indexes passed as the second argument to ChangeActionLabel and EnbaleButton;
	/// ACTION_RAISE_OR_BET is the button whose label switches between bet, raise and all-in.
	/// </summary>
	public const int ACTION_FOLD = 0;
	public const int ACTION_CHECK_OR_CALL = 1;
	public const int ACTION_RAISE_OR_BET = 2;	
	public const int ACTION_OK = 3;
		
	//========================================================================

	//=======================ENUM==========================	
		public const int ACT_SMALL_BLIND   = 1;
		/// <summary>
		/// Action codes as the server sends them in on-turn lists. In the last-action part of a raw
		/// turn list, codes 4, 5 and 6 (call, bet, raise) are followed by an amount; GetActionName
		/// turns a code into a label.
		/// </summary>
		public const int ACT_BIG_BLIND     = 2;
		public const int ACT_CHECK         = 3;
		public const int ACT_CALL          = 4;
		public const int ACT_BET           = 5;
		public const int ACT_RAISE         = 6;
		public const int ACT_FOLD          = 7;
		public const int ACT_CONTINUE      = 8;
		
	//==============================================================
	public const string TXT_DEALER           = "Dealer";
	/// <summary>
	/// Labels shown on avatars and action buttons; GetActionName maps the ACT_ codes onto these.
	/// </summary>
	public const string TXT_SMALL_BLIND        = "Cược thấp";
	public const string TXT_BIG_BLIND        = "Cược cao";
	public const string TXT_ACTION_OK = "Đồng ý";
	public const string TXT_ACTION_FOLD = "Bỏ bài";
	public const string TXT_ACTION_CHECK = "Xem bài";
	public const string TXT_ACTION_CALL = "Theo";
	public const string TXT_ACTION_RAISE = "Thêm cược";
	public const string TXT_ACTION_BET = "Cược";
	public const string TXT_ALL_IN = "Tất tay";
	public const string TXT_CALL_ANY = "Theo mọi cược";
	public const string TXT_CHECK_OR_FOLD = "Xem/Bỏ";
		//-----------------PUBLIC Variable-----------------------
		public bool actionRaiseIsBet = false;
		/// <summary>
		/// Cleared by HidePanelRaise whenever the raise panel closes.
		/// </summary>
		public bool actionRaiseOrBetIsOk = false;
		/// <summary>
		/// Set from the offered actions in SetOnTurn: true when check is offered, false when call
		/// is.
		/// </summary>
		public bool actionCallIsCheck = false;
		/// <summary>
		/// True when the offered minimum raise is at least the local stack, in which case the raise
		/// button is relabelled all-in.
		/// </summary>
		public bool onRaiseIsAllIn = false;
		/// <summary>
		/// Minimum raise from the latest ACT_RAISE entry; a negative value from the server leaves
		/// the previous value in place.
		/// </summary>
		public long minRaise = 0;
		
		//=====================
		public bool actionCheckOrFoldChecked = false;
		/// <summary>
		/// Pre-selections for the local player's next turn, acted on and cleared in SetOnTurn and
		/// also cleared in MatchResetGame.
		/// </summary>
		public bool actionCallAnyChecked = false;
		
		protected Hashtable usernameAvatarHash = new Hashtable();
		/// <summary>
		/// Read by PlayerChangeReadyStatus with a server seat as key, expecting the avatar
		/// GameObject as value.
		/// </summary>
		protected Hashtable avatarHash = new Hashtable();
		protected Hashtable posUserHash = new Hashtable();
		/// <summary>
		/// Compared with the session username in AmIHost.
		/// </summary>
		protected string hostName = string.Empty;
		
				
		/// <summary>
		/// Server seat of the dealer, -1 when none. layoutAvatar re-places the dealer marker only
		/// when it is set, and MatchResetGame puts it back to -1.
		/// </summary>
		public int dealerPosition = -1;
		
		//==========================
		public int srv6hPos = 0;
		
		/// <summary>
		/// Seat picked in ClickOnAvatar, kept so the BuyIn callback can send it once the slider is
		/// confirmed.
		/// </summary>
		private int lastPosition = -1;
		
		//=======================================================	
		protected GambPokerBase() : base() {
		}
		
		//=======================================================	
	public override void Start() {
		// Keeps the device screen from sleeping while the table is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
			base.Start();
		// Runs after base.Start, so anything the base sets up is ready before the action panel and
		// any stored event are handled.
		this.SetupLayout();
	}
	
	
	/// <summary>
	/// Builds the action button panel under "UI Root", gives every found avatar its timer length,
	/// and then replays StaticData.kEventTimePlay, if one was kept, through OnDispatch so it
	/// follows the same queue rule as live events.
	/// </summary>
	protected void SetupLayout() {
		GameObject root1 = GameObject.Find("UI Root");

		GameObject actionGroup = NGUITools.AddChild(root1);
		actionGroup.name = "PanelGameAction";
		UIPanel rt = actionGroup.AddComponent<UIPanel>();
		
		rt.depth = DEPTH_ACTION_PANEL;
		
		actionButtonGroup = actionGroup.AddComponent<ActionButtonGroup>();
		
		// Timer length handed to each avatar's SetTotalTimeRun; StartAvatarRunTime later starts
		// the timer for the seat whose turn it is.
		float timeRun = 15;
	
		
		Debug.Log ("------ set time:" + timeRun);
		SetAvatarRunTime(timeRun);
		
		if(StaticData.kEventTimePlay != null)
		{
			OnDispatch(StaticData.kEventTimePlay);
		}		
	}
	
	
	/// <summary>
	/// Callback set on every avatar in layoutAvatar. For an empty seat it opens the buy-in slider;
	/// for an occupied seat it opens the player info panel using the avatar's texture.
	/// </summary>
	protected void ClickOnAvatar(bool isSitDown,int srvPos)
	{
		Debug.Log ("--------pos =" + isSitDown + "|" + srvPos);
		if(isSitDown)
		{
			lastPosition = srvPos;
			// Example: mBlind 100 and balance 30000 give a minimum of 2000 and a maximum of 40000,
			// capped to 30000 by the balance check below.
			long maxBuyin = mBlind * 400;
			
			if(maxBuyin > RallatorContext.GetInstance().balance)
				maxBuyin = RallatorContext.GetInstance().balance;
			ShowPanelBuyin("Số koin hiện tại: "+RallatorUtil.FormatCurrencyAndRoundUp(RallatorContext.GetInstance().balance),mBlind * 20, maxBuyin, BuyIn);
		}
		else
		{
			// show Info.
			
			PokerPlayer pp = GetPlayer(srvPos);
			
			if(pp != null)
			{
				GameObject root1 = GameObject.Find("UI Root");

				if (root1 == null) { return; }
				
				
				
				// isMe ends up true when the local user is anywhere in the seat list, whichever
				// seat was clicked, so the make-friend button stays visible only while the local
				// user is seated.
				bool isMe = false;
				for(int i = 0;i < mArrPokerPlayer.Count;i++)
				{
					if(IsMe(((PokerPlayer)mArrPokerPlayer[i]).username))
						isMe = true;
				}
				
				UnityEngine.Object asset = Resources.Load("PanelPlayerInfo", typeof(UnityEngine.Object));
				GameObject gameObject = NGUITools.AddChild(root1,(GameObject) asset);
			
				// The avatar at the clicked seat supplies the picture for the info panel; with no
				// such avatar the panel is created but not filled.
				GameObject go = GameObject.Find(PREFIX_AVATAR+srvPos);
				
				if(go != null)
				{
					AvatarPokerScript avt = go.GetComponent<AvatarPokerScript>();
					
					Texture2D txt = avt.textureAvt;
					
					PanelPlayerInfo ppf = gameObject.GetComponent<PanelPlayerInfo>();
				
					ppf.SetPlayerInfo(pp,false,txt);
					
					if(!isMe)
						ppf.HideBtnMakeFriend();
				}				
			}			
		}		
	}
	
	/// <summary>
	/// Sends the chosen amount with the seat stored in lastPosition; the third argument is passed
	/// through as 1.
	/// </summary>
	private void BuyIn(long koin)
	{
		RallatorContext.GetInstance().session.PokerBuyIn(koin,lastPosition,1);
	}
	
	/// <summary>
	/// Instantiates the buy-in prefab under "UI Root" and hands it the title, range and callback;
	/// nothing appears if the root is missing.
	/// </summary>
	protected void ShowPanelBuyin(string strTitle,long min,long max,PanelBuyIn.KoinSelectDelegate callback)
	{
		GameObject root1 = GameObject.Find("UI Root");
		if (root1 == null) { return; }
		UnityEngine.Object asset = Resources.Load("PanelBuyIn", typeof(UnityEngine.Object));
		
		GameObject gameObject = NGUITools.AddChild(root1,(GameObject) asset);
		
		PanelBuyIn panel = gameObject.GetComponent<PanelBuyIn>();
		panel.SetSliderMinMax(strTitle,min,max,callback);	
	}
	
	
	/// <summary>
	/// Closes the raise panel. While the play group is shown it first restores the raise button
	/// label to bet or raise, following actionRaiseIsBet.
	/// </summary>
	protected void HidePanelRaise()
	{						
		actionRaiseOrBetIsOk = false;
		if(actionButtonGroup.mCurrentGroup == GROUP_PLAY)
		{
			if(actionRaiseIsBet)
				actionButtonGroup.ChangeActionLabel(0,2,TXT_ACTION_BET,string.Empty);
			else
				actionButtonGroup.ChangeActionLabel(0,2,TXT_ACTION_RAISE,string.Empty);
		}
		
		if(panelRaise != null)
			GameObject.Destroy(panelRaise);
	}
	
	/// <summary>
	/// Sends the slider value as a bet when SetOnTurn last offered ACT_BET (actionRaiseIsBet true)
	/// and as a raise otherwise; does nothing when no raise panel is open.
	/// </summary>
	protected void BetOrRaise()
	{
		if(panelRaise != null)
		{
			PanelRaise pr = panelRaise.GetComponent<PanelRaise>();
			
			// find current player /
			
			PokerPlayer pp = GetPlayer(RallatorContext.GetInstance().username);
			long currentBlind = pp.currentBlind;
			long raiseValue = pr.GetSliderValue();
			
			if(actionRaiseIsBet)
				RallatorContext.GetInstance().session.PokerBet(raiseValue);
			else
				RallatorContext.GetInstance().session.PokerRaise(raiseValue);
		}		
			
	}
	
	/// <summary>
	/// The open raise panel, or null; HidePanelRaise destroys it.
	/// </summary>
	GameObject panelRaise;
	
	/// <summary>
	/// Places the raise slider under the right-hand avatar panel; without that path nothing is
	/// created and panelRaise keeps its old value.
	/// </summary>
	protected void ShowPanelRaise(long min,long max,PanelRaise.HidePanelCallBack hidePanelCallBack)
	{
		GameObject root1 = GameObject.Find("UI Root/PanelAvatar/PanelRight");
		if (root1== null) { 
				return;
			}
		
		UnityEngine.Object asset = Resources.Load("PanelRaise", typeof(UnityEngine.Object));
		
		panelRaise = NGUITools.AddChild(root1, (GameObject) asset);
		
		PanelRaise pr = panelRaise.GetComponent<PanelRaise>();
		pr.SetSliderMinMax(min,max,hidePanelCallBack);
	}
	
	//====================Public function=================================	
		public PokerPlayer GetPlayer(string username)
	{
		// Linear search returning the first player with the username; a null list or no match
		// gives null.
		if(mArrPokerPlayer == null)
		{
			return null;
		}
		foreach(PokerPlayer pp in mArrPokerPlayer)
		{
			if(username == pp.username)
			{
				return pp;
			}
		}
		return null;
	}
	
	
	
	/// <summary>
	/// Same search keyed by server seat; null when the seat is empty.
	/// </summary>
	public PokerPlayer GetPlayer(int srvPos)
	{
		if(mArrPokerPlayer == null)
		{
			return null;
		}
		foreach(PokerPlayer pp in mArrPokerPlayer)
		{
			if(srvPos == pp.serverPos)
			{
				return pp;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Gives null for an empty seat; SetOnTurn passes the result straight to IsMe.
	/// </summary>
	public string GetPlayerUsername(int srvPos)
	{
		
		foreach(PokerPlayer pp in mArrPokerPlayer)
		{
			if(pp.serverPos == srvPos)
			{
				return pp.username;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Walks the fixed avatar names 0 to 8; seats with no object are skipped, which covers
	/// five-seat tables.
	/// </summary>
	protected void HideAllAvatar()
	{
		Debug.Log("--------hide all avatar");
		for(int i = 0 ; i <9; i++)
		{
			GameObject go = GameObject.Find(PREFIX_AVATAR+i);
			if(go != null)
			{
				AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
				aps.setStatus(AvatarPokerScript.STATUS_HIDDEN);
			}
		}
	}
	
	/// <summary>
	/// Puts every found avatar into STATUS_SITTING, the state ShowSittingChoice gives to free
	/// seats.
	/// </summary>
	protected void SetAllAvatarOnSit()
	{
		Debug.Log("--------hide all avatar");
		for(int i = 0 ; i <9; i++)
		{
			GameObject go = GameObject.Find(PREFIX_AVATAR+i);
			if(go != null)
			{
				AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
				aps.setStatus(AvatarPokerScript.STATUS_SITTING);
			}
		}
	}
	
	
	/// <summary>
	/// Hands the same timer length to each avatar 0 to 8 that exists.
	/// </summary>
	protected void SetAvatarRunTime(float time)
	{
		for(int i = 0 ; i <9; i++)
		{
			GameObject go = GameObject.Find(PREFIX_AVATAR+i);
			if(go != null)
			{
				AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
				aps.SetTotalTimeRun(time);
			}
		}
	}
	
	/// <summary>
	/// Used before starting the next player's timer so only one clock runs.
	/// </summary>
	protected void StopAllAvatarRunTime()
	{
		for(int i = 0 ; i <9; i++)
		{
			GameObject go = GameObject.Find(PREFIX_AVATAR+i);
			if(go != null)
			{
				AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
				aps.StopTimeCircle();
			}
		}
	}
	
	/// <summary>
	/// Starts the clock only when the avatar's srvPos, assigned in layoutAvatar, matches the seat,
	/// so an avatar not yet laid out for that seat stays idle.
	/// </summary>
	protected void StartAvatarRunTime(int srvPos)
	{

		GameObject go = GameObject.Find(PREFIX_AVATAR+srvPos);
		if(go != null)
		{
			AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
			if(aps.srvPos == srvPos)
				aps.RunTimeCicle();
		}
	
	}
	 
	 protected void StopAvatarRunTime(int srvPos)
	{
		GameObject go = GameObject.Find(PREFIX_AVATAR+srvPos);
		if(go != null)
		{
			AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
			if(aps.srvPos == srvPos)
				aps.StopTimeCircle();
		}
	}

    /// <summary>
    /// During a hand the user must confirm through the quit box; otherwise the table is left and
    /// the table-list scene loads at once.
    /// </summary>
    protected override void ProcessRequestLeaveTable()
    {
        if (mIsPlaying)
        {
            ShowConfirmBox(BOX_CONFIRM_QUIT, new ConfirmBoxCallback(ConfirmBoxClose), "Bạn sẽ bị phạt nếu rời bàn lúc ván chơi chưa kết thúc?");
        }
        else
        {
            RallatorContext.GetInstance().session.LeaveTable();

            ShowLoadingBox();
            Application.LoadLevel("ScenePokerTables");
        }
    }

    public void ConfirmBoxClose(int boxId, bool yesClick)
    {
        // Any other box id, or a no answer, leaves the player at the table.
        if (boxId == BOX_CONFIRM_QUIT && yesClick)
        {
            RallatorContext.GetInstance().session.LeaveTable();
            ShowLoadingBox();
            Application.LoadLevel("ScenePokerTables");
        }
    }

	/// <summary>
	/// Shows a seated player's name, avatar, stack and VIP level on the avatar at that player's
	/// server seat and switches it to STATUS_NORMAL.
	/// </summary>
	protected void ShowInfoOnAvatar(PokerPlayer bp)
	{
		GameObject go = GameObject.Find(PREFIX_AVATAR+bp.serverPos);
		Debug.Log ("-----------join table = " + bp.serverPos);

		if(go != null)
		{
			AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
			aps.setStatus(AvatarPokerScript.STATUS_NORMAL);
			aps.SetAvatarInfo(bp.serverPos,bp.screenName,bp.username,bp.avatarName,bp.pokerMoney,bp.vipLevel);
		}
	}

	/// <summary>
	/// Handles host menu buttons: 4 opens a choice of 2 to 4 players, 3 opens the password box, 5
	/// toggles quick play. Other ids are ignored.
	/// </summary>
	protected virtual  void ButtonActionHostClick(int btnId)
	{
		Debug.Log("----------- Button Action Host Gamb4 Click: " + btnId);
		switch (btnId)
		{
		// Set number player
		case 4:
			{
				GameObject root1 = GameObject.Find("UI Root");

				if (root1 == null) { return; }
				List<ActionItem> lstSelection = new List<ActionItem>();
				// Each item carries its player count as an int tag, which SelectionSetPlayerClick
				// casts back to int.
				for (int i = 2; i <= 4; ++i) {
					lstSelection.Add(new ActionItem(-1, i + " người chơi", i));
				}
				UnityEngine.Object asset = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
				GameObject gameObject = NGUITools.AddChild(root1,(GameObject) asset);
				PanelSelection panelSel = gameObject.GetComponent<PanelSelection>();
				panelSel.mSelectionItemClick = SelectionSetPlayerClick;
				panelSel.SetListActionItem("Số người chơi", lstSelection);
			}
			break;
		// Set password
		case 3:
			{
				GameObject root1 = GameObject.Find("UI Root");
				if (root1 == null) { return; }
				
				UnityEngine.Object asset = Resources.Load("PanelPassword", typeof(UnityEngine.Object));
				GameObject gameObject = NGUITools.AddChild(root1,(GameObject) asset);
				
				PanelPassword panelPass = gameObject.GetComponent<PanelPassword>();
				panelPass.mPasswordInputDone = TablePasswordSet;
				panelPass.SetTitle("Đặt mật khẩu");
			}
			break;
			case 5:
				//Quick play mode
				mQuickPlayMode = !mQuickPlayMode;
				RallatorContext.GetInstance().session.SetQuickPlayMode(mQuickPlayMode);
				break;
		}
	}
	
	
	protected void ShowHostActionMenu()
	{
		
		GameObject root1 = GameObject.Find("PanelPopup/AnchorRight");
		if (root1 == null) { return; }
		
		UnityEngine.Object asset = Resources.Load("PanelHostMenu", typeof(UnityEngine.Object));
		GameObject gameObject = NGUITools.AddChild(root1,(GameObject) asset);
		PanelHostMenu panelHostMenu = gameObject.GetComponent<PanelHostMenu>();
		// The menu reports button ids back through ButtonActionHostClick, which subclasses may
		// override.
		panelHostMenu.callback = this.ButtonActionHostClick;
	}
	
	
	
	//--------------- event on Host ----------------------
	//--------------invite,set password,start game, kick player
		
	protected void PlayerLeaveTable(int srvPos)
	{
		// Resets the avatar at a vacated seat: hidden while the local user is still seated,
		// otherwise offered as a free seat. The player is not removed from mArrPokerPlayer here;
		// callers do that.
		Debug.Log("PlayerLeaveTable = " + srvPos);
		GameObject go = GameObject.Find(PREFIX_AVATAR+srvPos);
		if(go != null)
		{
			AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
			bool isMe = false;
			foreach(PokerPlayer pp in mArrPokerPlayer)
			{
				if(IsMe(pp.username))
					isMe = true;
			}
			if(isMe)
				aps.setStatus(AvatarPokerScript.STATUS_HIDDEN);
			else
				aps.setStatus(AvatarPokerScript.STATUS_SITTING);
		}
		// Runs even when no avatar object was found, so the dealer marker is cleared for that seat
		// either way.
		mDeck.RemoveDealerWhenPlayerLeave(srvPos);		
	}
	
	protected void CheckShowInvite() 
	{
		int[] array = new int[8]{ 1, 2, 3, 4, 5, 6, 7, 8 };
		
	}
	
	/// <summary>
	/// Compares the session username with hostName; an unset hostName matches only an equal
	/// username.
	/// </summary>
	protected bool AmIHost() {
		if (RallatorContext.GetInstance().username == hostName) {
			return true;
		}
		return false;
	}
	
	
	//======================================================================
	//public function process data
	//======================================================================
	
	
	public int GetServerPositionFromUsername(String username)
	{
		// Returns the first seat whose player has the username, skipping null entries, and -1 when
		// none matches.
		foreach(PokerPlayer pp in mArrPokerPlayer)
		{
			if(pp!= null && pp.username.Equals(username))
			{
				return pp.serverPos;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Ignored once the local player has folded. The seat from the username is used as the
	/// avatarHash key.
	/// </summary>
	protected virtual void PlayerChangeReadyStatus(string username, bool ready) {
		if (isMeFold) {
			return;
		}
		int position = GetServerPositionFromUsername(username);
						
			GameObject go = (GameObject)avatarHash[position];

			AvatarPokerScript aops = go.GetComponent<AvatarPokerScript>();
			aops.SetReady(ready);
		
	}
	
	protected void SetNameOnAvatar(int srvPos)
	{
		GameObject go = GameObject.Find(PREFIX_AVATAR+srvPos);

		if(go != null)
		{
			AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
			aps.SetNameOnAvatar();
		}
		
	}
	
	
	
	protected void SetStatusOnAvatar(int srvPos,String strStt)
	{
		GameObject go = GameObject.Find(PREFIX_AVATAR+srvPos);

		if(go != null)
		{
			AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
			aps.SetStatus(strStt);
		}
		
	}
	
	/// <summary>
	/// currentBlind is the amount the player has in front of them in the current betting round;
	/// SetOnTurn compares call and raise amounts with it and ChipToCommonPot zeroes it.
	/// </summary>
	protected void UpdatePlayerCurrentBlind(int srvPos, long currentBlind)
	{
		PokerPlayer pp = GetPlayer(srvPos);
		if(pp != null)
		{
			pp.currentBlind = currentBlind;
		}
	}
	
	
	
	/// <summary>
	/// Updates the avatar's coin label and the stored stack; when the seat has no avatar object
	/// neither is changed.
	/// </summary>
	protected void UpdatePlayerPokerMoney(int srvPos, long pokerMoney)
	{
		GameObject go = GameObject.Find(PREFIX_AVATAR+srvPos);

		if(go == null)
		{
			return;
		}
		AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
		aps.SetKoin(pokerMoney);
		PokerPlayer pp = GetPlayer(srvPos);
		if(pp != null)
		{
			pp.pokerMoney = pokerMoney;
		}
	}
	
	
	
	/// <summary>
	/// Also copies the balance into RallatorContext when the seat belongs to the local user, so the
	/// buy-in cap in ClickOnAvatar sees the new value.
	/// </summary>
	protected void UpdatePlayerBalance(int srvPos, long pokerMoney, long balance)
	{
		GameObject go = GameObject.Find(PREFIX_AVATAR+srvPos);

		if(go == null)
		{
			return;
		}
		AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
		aps.SetKoin(pokerMoney);
		PokerPlayer pp = GetPlayer(srvPos);
		if(pp != null)
		{
			pp.balance = balance;
			pp.pokerMoney = pokerMoney;
		}
		
		if(pp != null && IsMe(pp.username))
		{
			RallatorContext.GetInstance().balance = balance;
		}
	}
	/*
		Kick/Invite
	*/
	
	protected void SelectionInviteClick(object tag) {
		// Tags from the selection panel hold the username as a string.
		string username = (string)tag;
		Debug.Log("------------ Invite : " + username);
		RallatorContext.GetInstance().session.InvitePlayer(username);
	}
	
	protected void TablePasswordSet(string pwd) {
		RallatorContext.GetInstance().session.SetTablePwd(pwd);
	}
	
	protected void SelectionSetPlayerClick(object tag) {
		int numberPlayer = (int)tag;
		RallatorContext.GetInstance().session.SetNumPlayer(numberPlayer);
	}
	
	protected void SelectionKickPlayerClick(object tag) {
		string username = (string)tag;
		RallatorContext.GetInstance().session.KickPlayer(username);
	}
	
	/// <summary>
	/// Lists every player except the local user, labelled by screen name or by username when that
	/// is empty, with the username as tag for SelectionKickPlayerClick.
	/// </summary>
	protected void ShowKickDialog(ArrayList lstPlayer) {
		if (lstPlayer == null || lstPlayer.Count == 0) { return; }
		
		GameObject root1 = GameObject.Find("UI Root");

		if (root1 == null) { return; }
		List<ActionItem> lstSelection = new List<ActionItem>();
		foreach (BasePlayer player in lstPlayer) {
			string name = player.screenName;
			if (player.username == RallatorContext.GetInstance().username) { continue; }
			if (name == null || name == string.Empty) { name = player.username; }
			lstSelection.Add(new ActionItem(-1, name, player.username));
		}
		// Nothing is shown when the local user was the only player in the list.
		if (lstSelection.Count == 0) { return; }
		UnityEngine.Object asset = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
		GameObject gameObject = NGUITools.AddChild(root1,(GameObject) asset);
		PanelSelection panelSel = gameObject.GetComponent<PanelSelection>();
		panelSel.mSelectionItemClick = SelectionKickPlayerClick;
		panelSel.SetListActionItem("Mời chơi", lstSelection);
	}
	
	//======================================================================
	
	//process poker action and send to user
	//=======================================================================
	public void PokerPlayerStandUp(string username)
	{
		// When the local user stands, their cards, dealer marker and entry are removed and every
		// free seat is offered again; for another player the avatar is reset through
		// PlayerLeaveTable first. Either way the seat's cards and dealer marker are cleared.
		Debug.Log ("PokerPlayerStandUp =" + username);
		if(IsMe(username))
		{
			//need to clear card related to this user
			for(int i = 0 ;i <mArrPokerPlayer.Count;i++)
			{
				if (((PokerPlayer)mArrPokerPlayer[i]).username.Equals(RallatorContext.GetInstance().username))
				{
					
					mDeck.ClearCard(((PokerPlayer)mArrPokerPlayer[i]).serverPos);
					mDeck.RemoveDealerWhenPlayerLeave(((PokerPlayer)mArrPokerPlayer[i]).serverPos);
					
					mArrPokerPlayer.RemoveAt(i);
				}
			}
			// Runs after the local entry is removed, so the local user's former seat is offered
			// too.
			ShowSittingChoice();
		}
		else
		{

			for(int i = 0 ;i <mArrPokerPlayer.Count;i++)
			{
				PokerPlayer pp = (PokerPlayer) mArrPokerPlayer[i];
			
				if(pp.username.Equals(username))
				{
					PlayerLeaveTable(pp.serverPos);
					mDeck.ClearCard(pp.serverPos);
					mDeck.RemoveDealerWhenPlayerLeave(pp.serverPos);
					
					mArrPokerPlayer.Remove(pp);
				}
			}
		}
		
		// Hides the action buttons for the local user; another player's stand-up leaves them as
		// they are.
		if(IsMe(username))
		{
			actionButtonGroup.SetActiveGroup(GROUP_NONE, true);
		}	
	}
	
	
	/// <summary>
	/// Marks every seat with no player as available, using 5 seats unless StaticData.maxPlayer is
	/// 9.
	/// </summary>
	public void ShowSittingChoice()
	{
		int MAX = 5;
		if(StaticData.maxPlayer == 9)
		{
			MAX = 9;
		}
	
		for(int i = 0;i< MAX;i++)
		{
			bool posIsBusy = false;
			// A seat counts as busy when any listed player has it as serverPos.
			for(int j = 0 ;j <mArrPokerPlayer.Count;j++)
			{
				if(((PokerPlayer) mArrPokerPlayer[j]).serverPos == i)
				{
					posIsBusy = true;
				}
			}
			if(!posIsBusy)
			{
				//Change GUI
				GameObject go = GameObject.Find(PREFIX_AVATAR+i);
				if(go != null)
				{
			
					AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
					aps.setStatus(AvatarPokerScript.STATUS_SITTING);
				}
				
			}
		}
	}
	
	//Layout avatar according to server position
	
	public void layoutAvatar(int srvPosOf6h)
	{
		// Seat count is 5 unless StaticData.maxPlayer is 9, matching ShowSittingChoice.
		int MAX = 5;
		if(StaticData.maxPlayer == 9)
		{
			MAX = 9;
		}
		// Stored so later chip, card and effect calls use the same rotation.
		srv6hPos = srvPosOf6h;		
		
		for(int i = 0;i<MAX;i++)
		{
			// move avatar /	
			int posChange = i - srvPosOf6h		;	
			
			if(posChange < 0) posChange = posChange + MAX;
			GameObject go = GameObject.Find(PREFIX_AVATAR+i);		
			
			Debug.Log("-------- old pos:" + go.transform.localPosition.x);
			Vector2 pos = getPosOnScreenBySittingPos(posChange);
			Debug.Log("-------- new pos:" + pos.x);
			
			AvatarPokerScript avt = go.GetComponent<AvatarPokerScript>();
			
			// Re-registering the click callback on each layout keeps it tied to this scene
			// instance.
			avt.SetCallBack(new AvatarPokerCallback(ClickOnAvatar));
			
			// The avatar's srvPos becomes its object index, which StartAvatarRunTime and
			// StopAvatarRunTime check before acting.
			avt.srvPos = i;
				
			Debug.Log("------move to =" + PREFIX_AVATAR+i+"---" + posChange+"||"+ pos.x + "|" + pos.y);
				
			// mDeck receives the same seat, slot and screen point as the avatar so cards and chips
			// follow the rotation.
			mDeck.xoayUser(i,posChange,pos,false);
				
			// Re-places the dealer marker after rotation only when a dealer is known.
			if(dealerPosition != -1)
			{
				mDeck.SetPokerDealer(srv6hPos,dealerPosition);
			}
				
			avt.MoveTo(pos);
		}		
	}
	
	
	//Process server result event
	
	public void PokerBuyIn(GambPlayer playerProto)
	{
		// Builds the player from the proto; the isPlaying and isHost ints are true only when equal
		// to 1.
		PokerPlayer pp = new PokerPlayer(playerProto.username,playerProto.screenName, playerProto.seatPosition, playerProto.balance,(playerProto.isPlaying==1),(playerProto.isHost==1), playerProto.gender,playerProto.imgAvatar,playerProto.quiter);
		
		pp.serverPos = playerProto.seatPosition;
		
		pp.pokerMoney = playerProto.pokerMoney;
		pp.currentBlind = playerProto.pokerPotMoney;
		
		pp.pokerStatus = playerProto.pokerStatus;
		pp.serverPos = playerProto.seatPosition;
		pp.desc = playerProto.desc;
		
		Debug.Log("--- Player :" + pp.username + "|" + playerProto.seatPosition);
		
		
		// Appends without checking for an existing entry at the same seat.
		mArrPokerPlayer.Add(pp);
		ShowInfoOnAvatar(pp);
		
		bool isMe = false;		
		// A buy-in by the local user rotates the whole table so their seat becomes the bottom
		// slot.
		if(IsMe(pp.username))
		{
			srv6hPos = playerProto.seatPosition;
			Debug.Log ("---------------------- srv6hPos " + srv6hPos);

			layoutAvatar(srv6hPos);
			
			
			isMe = true;
		}
		
		int MAX = 5;
		if(StaticData.maxPlayer == 9)
		{
			MAX = 9;
		}
		
		// Only after the local user's own buy-in does this loop act: each avatar whose
		// currentStatus is 2 is set to status 1.
		for(int i = 0;i< MAX;i++)
		{
			GameObject go = GameObject.Find(PREFIX_AVATAR+i);

			AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
		
			if(isMe)
			{
				if(aps.currentStatus == 2)
				{
					aps.setStatus(1);
				}					
			}							
		}
	}
	
	/// <summary>
	/// Stores the dealer seat so layoutAvatar can re-place the marker after a later rotation.
	/// </summary>
	public void PokerDealer(int dealerPos)
	{
		mDeck.SetPokerDealer(srv6hPos,dealerPos);
		dealerPosition = dealerPos;
	}
	
	/// <summary>
	/// Flies the small blind chips from that seat after 0.5 s, labels the avatar, records the blind
	/// as the round stake and takes it off the stack. Example: stack 5000 and blind 50 leave 4950.
	/// </summary>
	public void PokerSmallBlind(int smallBlindPos, long smallBlind)
	{
		for(int k = 0 ;k < mArrPokerPlayer.Count;k++)
		{
			if(((PokerPlayer) mArrPokerPlayer[k]).serverPos == smallBlindPos)
			{
				StartCoroutine( mDeck.PlayerFlyChipToIndividualPot(srv6hPos,((PokerPlayer) mArrPokerPlayer[k]).serverPos,0.5f,smallBlind));
			}
		}
		SetStatusOnAvatar(smallBlindPos,TXT_SMALL_BLIND);
		UpdatePlayerCurrentBlind(smallBlindPos,smallBlind);
		PokerPlayer pp = GetPlayer(smallBlindPos);
		if(pp != null)
		{
			long pokerMoney = pp.pokerMoney;
			UpdatePlayerPokerMoney(smallBlindPos,pokerMoney - smallBlind);
		}
	}
	
	
	public long bigBlind = 0;
	/// <summary>
	/// Each seat in the list posts the same amount; the value is also kept in the bigBlind field.
	/// </summary>
	public void PokerBigBlind(List<long> aBigBlindPos, long bigBlind)
	{
		this.bigBlind = bigBlind;
		for(int k = 0 ;k < mArrPokerPlayer.Count;k++)
		{
			for(int j = 0 ;j < aBigBlindPos.Count;j++)
			{				
				if(((PokerPlayer) mArrPokerPlayer[k]).serverPos == aBigBlindPos[j])
				{
						
					StartCoroutine( mDeck.PlayerFlyChipToIndividualPot(srv6hPos,((PokerPlayer) mArrPokerPlayer[k]).serverPos,0.5f,bigBlind));
					SetStatusOnAvatar((int)aBigBlindPos[j],TXT_BIG_BLIND);
					UpdatePlayerCurrentBlind((int)aBigBlindPos[j],bigBlind);
					
					PokerPlayer pp = GetPlayer((int)aBigBlindPos[j]);
					if(pp != null)
					{
						long pokerMoney = pp.pokerMoney;
						UpdatePlayerPokerMoney((int)aBigBlindPos[j],pokerMoney - bigBlind);
					}
				}
			}
		}	
	}
	
	/// <summary>
	/// For each dealt seat that has a player, cards are laid out face down or for the local user,
	/// the local user's two cards flip after 0.5 s, and the seat's individual pot is prepared;
	/// board cards are prepared afterwards.
	/// </summary>
	public void PokerDealCard(List<int> aUsers, List<int> aCards)
	{
		//stat deal card
		for(int k = 0 ;k < mArrPokerPlayer.Count;k++)
		{
			for(int j = 0 ;j < aUsers.Count;j++)
			{				
				if(((PokerPlayer) mArrPokerPlayer[k]).serverPos == aUsers[j])
				{
					mDeck.PlayerInitCards(srv6hPos, ((PokerPlayer) mArrPokerPlayer[k]).serverPos,IsMe(((PokerPlayer) mArrPokerPlayer[k]).username));
				
					if(IsMe(((PokerPlayer) mArrPokerPlayer[k]).username))
					{
						StartCoroutine(PlayerFlip(((PokerPlayer) mArrPokerPlayer[k]).serverPos,aCards,0.5f));
					}
					mDeck.PlayerInitPot(srv6hPos,((PokerPlayer) mArrPokerPlayer[k]).serverPos);
					Debug.Log("-------------Poker Deal Card =" + ((PokerPlayer) mArrPokerPlayer[k]).username + "|" + ((PokerPlayer) mArrPokerPlayer[k]).serverPos); 
				}
			}
		}
		
		 StartCoroutine(mDeck.MatchInitCommonCards());
		
	}
	
	/// <summary>
	/// Delays the flip so it follows the deal animation started in PokerDealCard.
	/// </summary>
	public IEnumerator PlayerFlip(int srvPos,List<int> aCards,float delay)
  	{
    		yield return new WaitForSeconds(delay);

			mDeck.PlayerFlipCards(srvPos,aCards);
  	}
	
	/// <summary>
	/// srv6hPos is the bottom seat, set to the local user's seat on their buy-in, so only a fold
	/// there clears mIsPlaying.
	/// </summary>
	public void PlayerFold(int srvPos)
	{
		mDeck.PlayerFold(srv6hPos, srvPos);
		
		if(srvPos == srv6hPos)
		{
			mIsPlaying = false;
		}
		
	}
	
	//1,2 is small and big blind, 
	
	public void SetOnTurn(long nextPlayPos,long lastPlayPos, List<long> lastAction, List<long> nextAction,long newPokerMoney)
	{
		// Applies the previous player's action to their avatar and chips, starts the next player's
		// clock, and, when the next player is the local user, relabels the buttons from the
		// offered actions or plays a pre-selected choice.
		bool iHaveJustFold = false;
		//3:check,4:call,5:bet,6:raise,7:fold,8:continue
		
		StopAllAvatarRunTime();
		// All clocks stop first so only the new player's timer runs.
		StartAvatarRunTime((int)nextPlayPos);
		
		PokerPlayer pkNext = GetPlayer((int)nextPlayPos);
		PokerPlayer pkLast = GetPlayer((int)lastPlayPos);
		
	
		long actionValueLast = -1;
		long moneyOfLastPlayer = -1;
		
		// lastAction holds the action code and, for call, bet or raise, the amount; an empty or
		// unknown previous seat skips this block.
		if(pkLast != null)
		{
			actionValueLast = lastAction[0];
			
			if(lastAction.Count > 1)
			{
				moneyOfLastPlayer = lastAction[1];
				if(moneyOfLastPlayer > 0)
				{
					// The amount is the player's new total for the round, so the difference is
					// what was just added. Example: currentBlind 100 and a raise to 400 give 300,
					// chips fly, and currentBlind becomes 400.
					long diffMoney = moneyOfLastPlayer - pkLast.currentBlind;
					Debug.Log("diff money =" + diffMoney + "-pkLast.currentBlind" + pkLast.currentBlind +"|money=" +moneyOfLastPlayer);
					//Show money raise
					if(newPokerMoney > 0)
						SetStatusOnAvatar((int)lastPlayPos,GetActionName((int) actionValueLast));
					else if(newPokerMoney <= 0)
						SetStatusOnAvatar((int)lastPlayPos,TXT_ALL_IN);
					
					// Updated before the next turn so the call amount shown to the local user is
					// measured against the new total.
					pkLast.currentBlind = moneyOfLastPlayer;
					
					// newPokerMoney is the stack after the action; zero or less labelled the
					// avatar all-in above.
					UpdatePlayerPokerMoney((int)lastPlayPos,newPokerMoney);
					if(diffMoney > 0)
					{
					
						// The full round total is passed to the chip animation, not the
						// difference.
						StartCoroutine( mDeck.PlayerFlyChipToIndividualPot(srv6hPos, pkLast.serverPos,moneyOfLastPlayer));
					
					
					}
				}
				else
				{
					// With no positive amount only the action name is shown, and codes with no
					// name give an empty label.
					if(actionValueLast != -1)
					SetStatusOnAvatar((int)lastPlayPos,GetActionName((int) actionValueLast));
				}
			}
			// Folding is checked apart from the amount, since a fold entry carries no amount.
			if(actionValueLast == ACT_FOLD)
			{
				PlayerFold((int)lastPlayPos);
				SetStatusOnAvatar((int)lastPlayPos,TXT_ACTION_FOLD);
				// iHaveJustFold makes the final branch hide the buttons when the turn passes to
				// someone else.
				if(IsMe(GetPlayerUsername((int)lastPlayPos)))
				{
					iHaveJustFold = true;
					
					actionButtonGroup.SetActiveGroup(GROUP_NONE, true);
				}
			}
		}
		
		// nextAction is a flat list of codes; ACT_CALL and ACT_RAISE take one value after them, so
		// the loop advances its own index per case. Example: [4, 200, 6, 400, 7] with currentBlind
		// 50 shows call 150, raise minimum 400, and fold.
		if(IsMe(GetPlayerUsername((int)nextPlayPos)))
		{
			bool bCheckCall = false;
			bool bAbleRaiseBet = false;
			
			for(int i = 0 ;i <nextAction.Count;)
			{
				// just one can be set
				switch((int)nextAction[i])
				{
					case ACT_CHECK:

					actionCallIsCheck = true;
					actionButtonGroup.ChangeActionLabel(0,ACTION_CHECK_OR_CALL,TXT_ACTION_CHECK,string.Empty);
					
					++i;
					
					break;
					
					case ACT_CALL:
					actionCallIsCheck = false;
					i++;
					// The call value is the round total needed; the cost is this minus what the
					// player already has in.
					long value = nextAction[i];
					
					if(value > 0)
					{
						if(pkNext != null && value > 0)// show total in clock
						{
							// When the cost is zero or less the button offers check, and
							// bCheckCall lets a pre-selected check/fold call at no cost.
							int valDiff = (int) (value - pkNext.currentBlind);
							if(valDiff > 0)
							{
								actionButtonGroup.ChangeActionLabel(0,ACTION_CHECK_OR_CALL,"Theo " + RallatorUtil.FormatCurrencyAndRoundUp(value - pkNext.currentBlind),string.Empty);
							}
							else
							{
								actionButtonGroup.ChangeActionLabel(0,ACTION_CHECK_OR_CALL,TXT_ACTION_CHECK,string.Empty);
								bCheckCall = true;
							}
							// A stack no larger than the cost turns the call button into all-in,
							// overriding the label set just above.
							if(pkNext.pokerMoney <= (value - pkNext.currentBlind) )
							{
								actionButtonGroup.ChangeActionLabel(0,ACTION_CHECK_OR_CALL,TXT_ALL_IN,string.Empty);
							}
						}
						else
						{
							// Without a known player for the seat the call button is labelled
							// all-in.
							actionButtonGroup.ChangeActionLabel(0,ACTION_CHECK_OR_CALL,TXT_ALL_IN,string.Empty);
						}
					}
					else
					{
						// A zero or negative call value means nothing to match, so the button
						// offers check.
						bCheckCall = true;
						actionButtonGroup.ChangeActionLabel(0,ACTION_CHECK_OR_CALL,TXT_ACTION_CHECK,string.Empty);
					}
					++i;
					break;
					
					// Bet carries no value, so the index moves one step; the amount comes from the
					// raise panel.
					case ACT_BET:
					actionRaiseIsBet = true;
					actionButtonGroup.ChangeActionLabel(0,ACTION_RAISE_OR_BET,TXT_ACTION_BET,string.Empty);
						++i;
					bAbleRaiseBet = true;
					
					break;
					
					case ACT_RAISE:
					actionRaiseIsBet = false;
					actionButtonGroup.ChangeActionLabel(0,ACTION_RAISE_OR_BET,TXT_ACTION_RAISE,string.Empty);
					++i;
					// Raise is followed by its minimum; a negative value keeps the previous
					// minRaise.
					long minRaiseVal = nextAction[i];

					if(minRaiseVal >= 0)
					{
						minRaise = minRaiseVal;
					}
					onRaiseIsAllIn = false;
					
					bAbleRaiseBet = true;
					
					// Example: minimum raise 800 with a stack of 600 turns the raise button into
					// all-in.
					if(pkNext != null && minRaise >= pkNext.pokerMoney)
					{
						actionButtonGroup.ChangeActionLabel(0,ACTION_RAISE_OR_BET,TXT_ALL_IN,string.Empty);
						onRaiseIsAllIn = true;
					}
						++i;
					break;
					
					case ACT_FOLD:
						
						++i;
					break;
					
					default:
						++i;
					break;
				}
			}
			//IF CheckOrFold

			if(actionCheckOrFoldChecked)// check or fold
			{
				// Pre-selected check/fold: check when offered, otherwise call when the call cost
				// is zero, otherwise fold; the toggle is then cleared and its button reset.
				bool iHaveCheck = false;
				for(int i = 0 ; i< nextAction.Count;i++)
				{
					if(nextAction[i] == ACT_CHECK)
					{
						iHaveCheck = true;
					}
				}
				
				if(!iHaveCheck)
				{
					//Fold
					if(bCheckCall)
					{
					RallatorContext.GetInstance().session.PokerCall();
					}
					else
						RallatorContext.GetInstance().session.PokerFold();
				}
				else
				{
					RallatorContext.GetInstance().session.PokerCheck();
				}
				actionButtonGroup.ChangeBgrButton(ACTION_CHECK_OR_CALL,ACTION_CHECK_OR_FOLD,"btn_uncheck");
				actionCheckOrFoldChecked = false;
			}
			else if(actionCallAnyChecked)
			{
				// Pre-selected call-any calls when a call is offered; otherwise the buttons are
				// shown for a manual choice.
				bool iHaveCheck = false;
				for(int i = 0 ; i< nextAction.Count;i++)
				{
					if(nextAction[i] == ACT_CALL)
					{
						iHaveCheck = true;
					}
				}
				
				if(iHaveCheck)
				{
					RallatorContext.GetInstance().session.PokerCall();
				}
				else
				{
					actionButtonGroup.SetActiveGroup(GROUP_PLAY, true);
				}
				actionButtonGroup.ChangeBgrButton(ACTION_CHECK_OR_CALL,ACTION_CALL_ANY,"btn_uncheck");
				actionCallAnyChecked = false;
			}
			else
			{
				actionButtonGroup.SetActiveGroup(GROUP_PLAY, true);
			}
			
			// The raise button is enabled only when bet or raise was offered this turn.
			actionButtonGroup.EnbaleButton(0,ACTION_RAISE_OR_BET, bAbleRaiseBet);
			
		}
		else if(iHaveJustFold)
		{
			// After the local user's fold the buttons stay hidden while others act.
			actionButtonGroup.SetActiveGroup(GROUP_NONE, true);
		}
		else
		{
			// Spectators and players not in the hand see no buttons change.
			if(mIsPlaying)
			actionButtonGroup.SetActiveGroup(GROUP_WAITING, true);
		}
		Debug.Log("-----i have fold " + iHaveJustFold + "|" + mIsPlaying + "|" + GetPlayerUsername((int)nextPlayPos));
	}
	
	/// <summary>
	/// Waits and then has mDeck place the board cards; MatchEndGame and the community-card event
	/// start it.
	/// </summary>
	public IEnumerator MatchDeallCommonCards(List<int> aCard,float delay)
	{
		
		yield return new WaitForSeconds(delay);
		
		mDeck.MatchDealCommonCards(aCard);
	}
	
	
	
	/// <summary>
	/// vMoney layout: [nPot, nPot player contributions, then triples for each PokerPot]. The triple
	/// count is computed from nPot. Resets every player's round total to 0 afterwards.
	/// </summary>
	public IEnumerator ChipToCommonPot(List<long> vMoney, float delay)
	{
    	// wait some time
		yield return new WaitForSeconds(delay);
		Debug.Log("------------ChipToCommonPot");
		// Example: vMoney [2, 300, 0, a, b, c, d, e, f] gives nPot 2, collects 300 and skips the
		// 0, then reads (9 - 1 - 2) / 3 = 2 pots from the remaining triples.
		int nPot = (int) vMoney[0];
		List<long> mPot = new List<long>();
		for (int i = 0; i < nPot; i++) {
			if(vMoney[1+i] > 0)
			{
				mPot.Add(vMoney[1 + i]);
			}
			
		}
		List<PokerPot> pots=new List<PokerPot>();
		for (int i = 0; i < (vMoney.Count-1 - nPot)/3; i++) {
			pots.Add(new PokerPot(vMoney[nPot+1+3*i],vMoney[nPot+1+3*i+1],vMoney[nPot+1+3*i+2]));
		}
		// Pots start flying after 1 s and each later pot starts 0.1 s after the previous one.
		float dl = 1f;
		
		for (int i = 0; i < pots.Count ; i++) {
			StartCoroutine( mDeck.PlayerFlyChipToCommonPot(pots[i],srv6hPos,dl));
			dl += 0.1f;
		}	
		
		// Zeroing every round stake here means call amounts in the next betting round are measured
		// from 0.
		foreach(PokerPlayer pp in mArrPokerPlayer)
		{
			pp.currentBlind = 0;
			Debug.Log("--player poker deal common = " + pp.username + "||" + pp.currentBlind);
		}
	}
	
	
	//show down
	public IEnumerator MatchDoShowDown(List<int> vCard, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// Showdown data comes in blocks of 6: seat, hand type index into types, two cards and two
		// further cards. Example: 12 values show 2 players; a trailing partial block is ignored.
		const int MAX = 6;
		for (int i = 0; i < vCard.Count / MAX; i++) {
			int position = vCard[i * MAX];
			int dealType = vCard[MAX * i + 1];
			List<int> cardNormal = new List<int>();
			cardNormal.Add(vCard[MAX * i + 2]) ;
			cardNormal.Add(vCard[MAX * i + 3]) ;
			int cardIn1 = vCard[MAX * i + 4];
			int cardIn2 = vCard[MAX * i + 5];
			List<int> cardIn = new List<int>();
			cardIn.Add(cardIn1) ;
			cardIn.Add(cardIn2) ;
			mDeck.PlayerDoShowDown(srv6hPos,position,cardNormal,cardIn,dealType);
			
			SetStatusOnAvatar(position,types[dealType]);
		}
	}
	
	/// <summary>
	/// For each pot, every winner gets a flight from that pot; the last winner of the pot passes
	/// true. The loop pauses 1 s between pots, which MatchEndGame budgets as pot count plus one
	/// seconds.
	/// </summary>
	public IEnumerator PlayerAddKoin(List<SmallPotProto> aPot, float delay)
	{
		yield return new WaitForSeconds(delay);
		foreach(SmallPotProto potResult in aPot)
		{
			int pot = potResult.index;
			
			List<int>  posGetMoney = potResult.aWinnerPosition;
			for (int j = 0; j < posGetMoney.Count; j++) {
				if(j == posGetMoney.Count - 1)
				{	
					StartCoroutine( mDeck.PlayerFlyingCommonPotToAvatar(srv6hPos,posGetMoney[j],pot,true,0.1f) );
						
				}
				else
				{
					StartCoroutine( mDeck.PlayerFlyingCommonPotToAvatar(srv6hPos,posGetMoney[j],pot,false,0.1f) );				
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
	
	public IEnumerator PlayerGetResult(List<long> vFinalMoney, float delay)
	{
		yield return new WaitForSeconds(delay);
		SoundMng.GetInstance().PlaySoundWin();
		// First value is the player count, then 5 values per player in PokerEndgame's argument
		// order, the fourth being a win flag equal to 1. Example: a count of 2 reads indexes 1 to
		// 5 and 6 to 10.
		long userNumber = vFinalMoney [0];
		const int MAX = 5;

		List<PokerEndgame>pes=new List<PokerEndgame>();
		// Every record is parsed before any is applied, so balances and effects update in one
		// pass.
		for (int i = 0; i < userNumber; i++) {
			PokerEndgame pe=new PokerEndgame(vFinalMoney[1+i*MAX],vFinalMoney[1+i*MAX+1],vFinalMoney[1+i*MAX+2],vFinalMoney[1+i*MAX+3]==1,vFinalMoney[1+i*MAX+4]);
			pes.Add(pe);
		}
		
		for (int i = 0; i < userNumber ; i++) {
			UpdatePlayerBalance((int) pes[i].index, pes[i].pokermoney, pes[i].balance);
			if (pes[i].isWin) {
				effectPokerPanel.AddOnAvatarEffectToPos(srv6hPos,(int) pes[i].index,"stt_thang");
			}
			
			if(pes[i].winmoney > 0)
			{
				effectPokerPanel.AddKoinEffectToPos(srv6hPos,(int) pes[i].index,pes[i].winmoney);
			}
		}
	}
	
	public IEnumerator MatchResetGame(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		
		// Board, hole cards and pots are cleared before names return to the avatars.
		mDeck.ResetGame();
		
		// Closes any open raise panel and restores the raise button label.
		HidePanelRaise();
		// remove dealer
		dealerPosition = -1;
		
		foreach(PokerPlayer pp in mArrPokerPlayer)
		{
			SetNameOnAvatar(pp.serverPos);
		}
		
		// Tells the server the client is ready for the next hand.
		RallatorContext.GetInstance().session.PokerPingToStart();
		
		if(mArrPokerPlayer.Count > 1)
			AddTopMessage(poker_wait_next_game);
		else
			AddTopMessage(poker_wait_player_to_play_next_game);
		
		// Both pre-selections are cleared so they do not carry into the next hand.
		actionCallAnyChecked = false;
		actionButtonGroup.ChangeBgrButton(ACTION_CHECK_OR_CALL,ACTION_CALL_ANY,"btn_uncheck");
		
		actionCheckOrFoldChecked = false;
		actionButtonGroup.ChangeBgrButton(ACTION_CHECK_OR_CALL,ACTION_CHECK_OR_FOLD,"btn_uncheck");
		
	}
	
	/// <summary>
	/// Schedules the end-of-hand steps as coroutines with growing delays and then the reset and
	/// queue drain. Example with all parts present and 2 pots: board at 0, showdown at 2, chips to
	/// pots at 4, payouts at 6, results at 9, reset at 12.
	/// </summary>
	public void MatchEndGame(List<int> vComCard, List<int> vCard, List<long> vMoney,
		                                                        List<SmallPotProto> vUser, List<long> vFinalMoney)
	{
		actionButtonGroup.SetActiveGroup(GROUP_NONE, true);
		
		float dl = 0;
		if(vComCard != null && vComCard.Count > 0)
		{
			StartCoroutine(MatchDeallCommonCards(vComCard, dl));
			dl +=2;
		}
		if(vCard != null && vCard.Count > 0)
		{
			StartCoroutine(MatchDoShowDown(vCard, dl));
			dl +=2;
		}
		
		if(vMoney.Count > 0)
		{
			StartCoroutine( ChipToCommonPot(vMoney, dl));
			dl +=2;
		}
		
		if(vUser.Count > 0)
		{
			StartCoroutine( PlayerAddKoin(vUser,dl));
			// Payout time is one second per pot, matching PlayerAddKoin's pauses, plus one extra.
			dl += vUser.Count+1;
		}
		
		if(vFinalMoney.Count > 0)
		{			
			StartCoroutine( PlayerGetResult(vFinalMoney, dl));
			dl +=2;
		}
		
		// Cleared at once so a leave request during the animations needs no confirmation.
		mIsPlaying = false;
		StartCoroutine(MatchResetGame(dl+1));
		
		// Starts draining the queue one second after the reset coroutine (dl + 2 against dl + 1),
		// so queued events of the next hand are applied after MatchResetGame clears the deck.
		// With no animation steps at all dl is 0, so the reset runs after one second and the
		// drain follows one second later.
		StartCoroutine(DoActionQueue(dl + 2));
	}
	
	
	public void PokerPlayerReBuyIn(long pos, long buyin)
	{
	Debug.Log("EVENT_POKER_RE_BUYIN");
		foreach(PokerPlayer pp in mArrPokerPlayer)
		{
			if(pp.serverPos == pos)
			{
				// The buy-in replaces the stack rather than adding to it.
				pp.pokerMoney = buyin;
				GameObject go = GameObject.Find(PREFIX_AVATAR+pos);
		
				if(go != null)
				{
					AvatarPokerScript aps = go.GetComponent<AvatarPokerScript>();
					aps.setStatus(AvatarPokerScript.STATUS_NORMAL);
					aps.SetAvatarInfo(pp.serverPos,pp.screenName,pp.username,pp.avatarName,pp.pokerMoney);	
				
					AddTopMessage( pp.screenName + " tự động mua vào " + buyin + " koin" );
				}
			}
		}
	}
	
	/// <summary>
	/// Clears onQueue only while a queued event is replayed, so it is handled directly instead of
	/// being queued again; events that arrive during the 0.2 s pauses join the end of the queue.
	/// Events are replayed oldest first. If a replayed event is OBJECT_POKER_MATCH_END, onQueue is
	/// set again and the rest stay queued for the next drain.
	/// </summary>
	public IEnumerator DoActionQueue(float delay) {
		yield return new WaitForSeconds(delay);
		Debug.Log("-----------------Do Action QUEUE SIZE =" + eventsQueue.Count);
		
		
		while (eventsQueue.Count > 0) {
			// The event is removed before dispatch, so an event that is queued again joins the end
			// instead of being replayed in a loop.
			KEvent queued = eventsQueue[0];
			eventsQueue.RemoveAt(0);
			Debug.Log("Action Queue = " + queued.eventId);
			
			// onQueue is false only during this dispatch; if the handler sets it, a new match end
			// has started and draining stops.
			onQueue = false;
			OnDispatch(queued);
			if (onQueue) {
				yield break;
			}
			onQueue = true;
			
			yield return new WaitForSeconds(0.2f);
		} // end while
		onQueue = false;
	}
	
	/// <summary>
	/// While onQueue is set (from match end until DoActionQueue has drained), every event except
	/// SERVICE_LEAVE_TABLE is held in eventsQueue and replayed in arrival order, so end-of-hand
	/// animations are not interrupted by the next hand's events. A leave-table event bypasses the
	/// queue and is handled immediately.
	/// </summary>
	public override void OnDispatch(KEvent kEvent)
	{
		Debug.Log("--------poker dispatch");
		
		if(onQueue && kEvent.eventId != EventId.SERVICE_LEAVE_TABLE)
		{
			eventsQueue.Add(kEvent);
			
			return;
		}
		
		// The base class handles the event first, then the poker cases below.
		base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
			case EventId.CLIENT_GET_HELP:
				
				CommonString cmStr1 = (CommonString)kEvent.dataObject;
				string strCmt =  cmStr1.value;
				Debug.Log("Help=" + strCmt);
				
				ShowGameHelpBox(strCmt);
			break;
			
			case EventId.SERVICE_RE_BUYIN:
				
				 CommonVectorValue cmRebuyIn = (CommonVectorValue)kEvent.dataObject;
				 List<long> lstLongRebuyIn = cmRebuyIn.lstIntValue;
				 
				long posRebuyIn = lstLongRebuyIn[0];
				long koinBuyinRebuyIn = lstLongRebuyIn[1];
				
				PokerPlayerReBuyIn(posRebuyIn, koinBuyinRebuyIn);
				
				break;
		case EventId.OBJECT_POKER_MATCH_END:
				
				// Set before any animation starts so events arriving during the end-of-hand
				// sequence are queued.
				onQueue = true;
				
				ListSmallPotProto listSmallPotPro = (ListSmallPotProto)kEvent.dataObject;
				List<long> vFinalMoney = listSmallPotPro.aUserMoney;
				List<long> vMoney = listSmallPotPro.aPotMoney;
				List<SmallPotProto> aPots = listSmallPotPro.aPots;
				List<int> vCard = listSmallPotPro.aShowDown;
				List<int> vComCard = listSmallPotPro.communityCard;
				
				StopAllAvatarRunTime();
				MatchEndGame(vComCard, vCard, vMoney, aPots, vFinalMoney);
				
		break;
		
		case EventId.OBJECT_COMMUNITY_CARDS:
					
			 	// Board cards and chips to pots start together with no delay, and the best-hand
			 	// highlight follows 1 s later.
			 	CommonPokerProto cmPokerProto = (CommonPokerProto)kEvent.dataObject;
			 	List<int> aCard = cmPokerProto.aCard;
				List<long> aMoney = cmPokerProto.aMoney;
			 
			 	StartCoroutine(MatchDeallCommonCards(aCard,0));
			
				StartCoroutine( ChipToCommonPot(aMoney, 0) );
			
				StartCoroutine(GetCardTypeOnDealCommon(1));
			
				break;
				
		case EventId.OBJECT_POKER_ON_TURN:
			
					CommonVectorValue cmPokerOnTurn = (CommonVectorValue)kEvent.dataObject;
					List<long> pokerOnTurn = cmPokerOnTurn.lstIntValue;
					
					// Raw turn layout: next seat, stack after the last action, last seat, last
					// action code, its amount when the code is call, bet or raise, then the next
					// player's options. Example: [3, 4800, 1, 6, 400, 4, 400, 6, 800, 7] gives
					// last [6, 400] and options [4, 400, 6, 800, 7].
					long nextPlaySeat = pokerOnTurn[0];
					long iBalanceMoney = pokerOnTurn[1];
					long lastPlaySeat = pokerOnTurn[2];
			
					List<long> lastAction = new List<long> ();
					List<long> nextAction = new List<long> ();
			
					lastAction.Add(pokerOnTurn[3]);
					int nextActionPos = 4;
			
					// 4, 5 and 6 equal ACT_CALL, ACT_BET and ACT_RAISE, the actions that carry an
					// amount.
					if(pokerOnTurn [3] == 4 || pokerOnTurn [3] == 5 || pokerOnTurn [3] == 6)
					{
						
						lastAction.Add(pokerOnTurn [4]);	
						nextActionPos = 5;
					}
				
					for (int i = nextActionPos; i < pokerOnTurn.Count; i++) {
						nextAction.Add (pokerOnTurn [i]);
					}
				
					SetOnTurn(nextPlaySeat, lastPlaySeat, lastAction, nextAction,iBalanceMoney);
			break;
				
				case EventId.OBJECT_DEAL_HOLD_CARDS:
				
					Debug.Log ("EVENT_POKER_DEAL");
					// The turn list inside the deal event has the same layout as an on-turn event.
					DealHoleCards dealHoldCardPro = (DealHoleCards)kEvent.dataObject;
				
					long smallBlind = dealHoldCardPro.smallBlind;
					long bigBlind = dealHoldCardPro.bigBlind;
						
					
					// This local shadows the dealerPosition field; PokerDealer stores it in the
					// field.
					int dealerPosition = dealHoldCardPro.dealerPosition;
					int smallBlindPos = (int)dealHoldCardPro.smallBlindPos;
					List<long> bigBlindPos = dealHoldCardPro.bigBlindPos;
				
					List<long> turnRaw = dealHoldCardPro.turn;
				
					List<int> cards = dealHoldCardPro.cards;
					List<int> listUser = dealHoldCardPro.listUser;				
					
				
					// deal dealer
					PokerDealer(dealerPosition);
					// Cards are dealt and individual pots prepared before the blinds fly chips
					// into them, and the first turn is applied last.
					PokerDealCard(listUser,cards);
					PokerSmallBlind(smallBlindPos,smallBlind);
					PokerBigBlind(bigBlindPos,bigBlind);
				
					int nextPlayPos = (int) turnRaw[0];
					long balanceMoney = turnRaw[1];
					int lastPlayPos = (int) turnRaw[2];			
					List<long> lastActionDeal = new List<long>();
					List<long> nextActionDeal = new List<long>();
					lastActionDeal.Add(turnRaw[3]);
					int nextActionPosDeal = 4;					
					if(turnRaw[3] == 4 || turnRaw[3] == 5 || turnRaw[3] == 6)
					{
						lastActionDeal.Add(turnRaw[4]);	
						nextActionPosDeal = 5;
					}				
				
					for(int i = nextActionPosDeal; i <turnRaw.Count;i++)
					{
						nextActionDeal.Add(turnRaw[i]);
					}
					
					// mIsPlaying is set before SetOnTurn so the waiting group appears when the
					// first turn is someone else's.
					for(int j = 0 ;j <listUser.Count;j++)
					{
						for(int k = 0 ;k < mArrPokerPlayer.Count;k++)
						{
							if(((PokerPlayer) mArrPokerPlayer[k]).serverPos == listUser[j])
							{
								if(IsMe(((PokerPlayer) mArrPokerPlayer[k]).username))
								{
									mIsPlaying = true;
								}
							}
						}
					}
					
					Debug.Log("poker deal = "  + mIsPlaying);
					
					SetOnTurn(nextPlayPos,lastPlayPos, lastActionDeal, nextActionDeal,balanceMoney);

				break;
				
			case EventId.RESULT_POKER_BUY_IN:
				
				// The buy-in result carries the player proto, which PokerBuyIn turns into a seated
				// player.
				PokerBuyIn((GambPlayer)kEvent.dataObject);
				
				break;
				
			case EventId.EVENT_POKER_STAND_UP:
				Debug.Log("SERVICE_POKER_STAND_UP onscene 9");
				
				CommonVectorValue cmUser = (CommonVectorValue)kEvent.dataObject;
				List<string> userStand= cmUser.lstStringValue;
				string username = userStand[0];
				
				PokerPlayerStandUp(username);
				
				// mIsPlaying is cleared here in addition to the removal done in
				// PokerPlayerStandUp.
				if(IsMe(username))
				{
					mIsPlaying = false;
				}
				
			break;
			
			case EventId.OBJECT_CHAT:
				
				CommonVectorValue cmChat = (CommonVectorValue)kEvent.dataObject;
				List<string> dataChat = cmChat.lstStringValue;
				string usernameChat = dataChat[0];
				string strChatInfo = dataChat[1];
				
				// Chat from a user not seated at the table gives -1 and is not drawn.
				int srvPosFromUsername = GetServerPositionFromUsername(usernameChat);				
				
				
				Debug.Log ("-------srv 6h pos = " + srv6hPos + "|" + srvPosFromUsername);
				if(effectPokerPanel != null && srvPosFromUsername != -1)
				{
					effectPokerPanel.AddChatToPos(srv6hPos,srvPosFromUsername,strChatInfo);
				}
				
				break;
			
			
			// service join table
			case EventId.SERVICE_JOIN_TABLE: 
				JoinTableResponse join = (JoinTableResponse)kEvent.dataObject;
				ArrayList lstPlayer = TablesPokerScene.ParseListPlayer (join);
				// Only the first parsed player is seated; an empty list changes nothing.
				if (lstPlayer.Count > 0) { 
					PokerPlayer bp = (PokerPlayer)lstPlayer[0];
					PlayerJoin(bp);
				}
				break;
			// service leave table
			case EventId.SERVICE_LEAVE_TABLE: 
				CommonVectorValue cmLeaveTable = (CommonVectorValue)kEvent.dataObject;
				List<string> dataLeave = cmLeaveTable.lstStringValue;
				List<long> dataInt = cmLeaveTable.lstIntValue;
				
				string username1 = dataLeave[0];
				
				// The local user's own leave returns to the table list; anyone else's empties
				// their seat.
				if (IsMe(username1)) 
				    Application.LoadLevel("ScenePokerTables");
				else {
					foreach(PokerPlayer pp in mArrPokerPlayer)
					{
						if(pp.username == username1)
						{
							PlayerLeaveTable(pp.serverPos);
							mDeck.ClearCard(pp.serverPos);
							mArrPokerPlayer.Remove(pp);
							// Stopping right after Remove keeps the foreach from continuing over a
							// changed list.
							break;
						}
					}
				}
				break;
				
				
        }
	}

	//================get Position on screen====================
	
	//Client
	public Vector2 getPosOnScreenBySittingPos(int sittingPos)
	{
		// Returns the avatar point for a visual slot in a 640 by 640 times aspect reference space;
		// horizontal offsets derive from sHei and vertical from sWid. Example with aspect 1.5:
		// sHei 960 and padd (960 - 240 - 480) / 3 = 80.
		float aspect = UICamera.mainCamera.aspect;
		
		float sWid = 640.0f;		
		
		float sHei = 640.0f *aspect;
		
		float wid = 160.0f;
		
		float hei = 120.0f;
		
		// Spacing between the four top-row avatars of the 9-seat layout, assuming a 120-wide
		// avatar and 240 of margin.
		float padd = (sHei - 240.0f - 4*hei) / 3.0f;
		
		int paddBottom = 70;
		
		Vector2 pos = new Vector2(0,0);
		
		int MAX = 9;
		// Here the count is 9 unless maxPlayer is 5, while the seat loops elsewhere use 5 unless
		// it is 9.
		if(StaticData.maxPlayer == 5)
		{
			MAX = 5;
		}
		
		// Continuing the 1.5 example: slot 0 sits at y -(640 - 70 - 320 - 80) = -170, slot 2 at x
		// -400, slot 4 at x -100 and y 220. An unlisted slot stays at (0, 0).
		if(MAX == 9)
		{
			if(sittingPos == 0) //decinate by pos 6
			{
				pos.x = 0;
				pos.y = -(sWid - paddBottom- sWid/2.0f -wid/2.0f);
				Debug.Log("------------------------------POS 0 Y =" + pos.y + "|" + paddBottom);
			}
			else if (sittingPos == 1)
			{
				pos.x = -250;
				pos.y = -(sWid - paddBottom- sWid/2.0f -wid/2.0f);
			
			}
			else if (sittingPos == 2)
			{
				pos.x = - (sHei - PADDING_TOP - sHei/2.0f - hei/2.0f);
				pos.y = 0;
				
			}
			else if (sittingPos == 3)
			{
				pos.x = -padd/2.0f - hei - padd - hei/2.0f;
				pos.y = (sWid - PADDING_TOP - sWid/2.0f - wid /2.0f);					
			}
			else if (sittingPos == 4)
			{
				pos.x = -padd/2.0f -  hei/2.0f;
				pos.y = (sWid - PADDING_TOP - sWid/2.0f - wid /2.0f);
			}
			else if (sittingPos == 5)
			{
				pos.x = padd/2.0f +hei /2.0f;
				pos.y = (sWid - PADDING_TOP - sWid/2.0f - wid /2.0f);
			}
			else if (sittingPos == 6)
			{
				pos.x = padd/2.0f + hei + padd + hei/2.0f;
				pos.y = (sWid - PADDING_TOP - sWid/2.0f - wid /2.0f);
			}
			else if (sittingPos == 7)
			{
				pos.x = (sHei - PADDING_TOP - sHei/2.0f - hei /2.0f) - 20;
				pos.y = 0;
			}
			else if (sittingPos == 8)
			{
				pos.x =250;
				pos.y = -(sWid - paddBottom- sWid/2.0f -wid/2.0f);
			
			}
		}
		else if(MAX == 5)
		{
			if(sittingPos == 0) //decinate by pos 6
			{
				pos.x = 0;
				pos.y = -(sWid - paddBottom- sWid/2.0f -wid/2.0f);
			}
			else if (sittingPos == 1)
			{
			
				pos.x = -(sHei - PADDING_TOP - sHei/2.0f - hei/2.0f);
				pos.y = 0;
				
			}
			else if (sittingPos == 2)
			{
				pos.x = -padd/2.0f -padd;
				pos.y = (sWid - PADDING_TOP - sWid/2.0f - wid /2.0f);
				
			}
			else if (sittingPos == 3)
			{
				pos.x = padd/2.0f +padd;
				pos.y = (sWid - PADDING_TOP - sWid/2.0f - wid /2.0f);
			}
			else if (sittingPos == 4)
			{
				pos.x = (sHei - PADDING_TOP - sHei/2.0f - hei /2.0f) - 20;
				pos.y = 0;
			}
		}
		
		return pos;
	}

	
	//=============================================================
	
	public string GetActionName(int action)
		{
			// Codes without a label, such as ACT_CONTINUE, give an empty string.
			switch (action) {
                case ACT_SMALL_BLIND:
                    return TXT_SMALL_BLIND;
                case ACT_BIG_BLIND:
                    return TXT_BIG_BLIND;
                case ACT_CHECK:
                    return TXT_ACTION_CHECK;
                case ACT_CALL:
                    return TXT_ACTION_CALL;
                case ACT_BET:
                    return TXT_ACTION_BET;
                case ACT_RAISE:
                    return TXT_ACTION_RAISE;
                case ACT_FOLD:
                    return TXT_ACTION_FOLD;
			}
			return string.Empty;
		}
	
	
	/// <summary>
	/// After the board is dealt, finds the best hand among the bottom seat's known cards and
	/// highlights the cards in it. PokerData.findMaxType returns the hand type first and card
	/// positions after it; example: [4, 0, 1, 2, 3, 4] highlights positions 0 to 4.
	/// </summary>
	public IEnumerator GetCardTypeOnDealCommon(float delay)
  	{
    		// wait some time
			yield return new WaitForSeconds(delay);

			if(srv6hPos != -1)
			{
				List<int> lstCard = mDeck.GetLstMyCard(srv6hPos);
	
				foreach(int cc in lstCard)
				{
					Debug.Log("my card =" + cc);
				}
				bool isHaveMyCard = true;
				// Fewer than five known cards, as for a seat without hole cards, leave the
				// highlight off.
				if (lstCard.Count >= 5 && isHaveMyCard) {
				List<int> vType = PokerData.findMaxType(lstCard);
					List<int> vPos = vType.GetRange(1, vType.Count - 1);
						
						Debug.Log("resuld count =" + vType.Count + " - type= " + vType[0]);

						mDeck.SetMyCardSelected(srv6hPos,vPos);
				}
			}
  	}
	
	
	//Help Button
	public void ButtonHelpClick(GameObject go)
	{
		// Opens the help prefab on the left popup anchor; nothing happens when the anchor is
		// missing.
		GameObject anchorLeft = GameObject.Find("PanelPopup/AnchorLeft");
		if (anchorLeft == null) { return; }
		
		UnityEngine.Object asset = Resources.Load("PanelHelpPoker", typeof(UnityEngine.Object));
		NGUITools.AddChild(anchorLeft, (GameObject)asset);
	}
	
	private void PlayerJoin(PokerPlayer bp) {
		// Creates the seat list on the first join, before any other method has filled it.
		if (mArrPokerPlayer == null) {
			mArrPokerPlayer = new ArrayList ();
		}
		mArrPokerPlayer.Add (bp);
		ShowInfoOnAvatar(bp);
	}
}
