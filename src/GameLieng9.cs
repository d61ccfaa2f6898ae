/*
 * Runs the client side of a Lieng card table: it builds the table view from the shared player
 * list, reacts to server broadcasts and sends the local player's bets, calls and folds through the
 * session. SetupLayoutLieng has to run first, because it maps server seats to client seats and
 * creates the deck, card and effect panels that every later handler uses. OnDispatch updates the
 * shared state (each player's stake mTo, the call amount minNextTo, and the mGamePlaying and
 * mMePlaying flags) and then hands the turn to SetOnTurn, which chooses the visible button group.
 * Button clicks go through ButtonActionClick, and auto-actions the player has armed are spent by
 * CheckTurn when the turn arrives.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLieng9 : Gamb9Scene

{
	/// <summary>
	/// Draw depths for the created panels. The deck panel is set to 1, the local card panel to 10
	/// and effects to 11, so pop-ups draw above all cards.
	/// </summary>
	private const int DEPTH_CARD_6h= 10;
	const int DEPTH_EFFECT = 11;

	/// <summary>
	/// Button group ids given to mActionBtnGroup. GROUP_NONE (-1) is selected whenever the local
	/// player has no action to take.
	/// </summary>
	const int GROUP_START = 0;
	const int GROUP_READY = 1;
	const int GROUP_NOT_READY = 2;
	const int GROUP_END_GAME = 4;
	const int GROUP_TO = 5;
	const int GROUP_WAITING = 7;
	
	const int GROUP_QUICK_TO= 6;
	
	const int GROUP_NONE = -1;
	
	/// <summary>
	/// Button ids compared against buttonId in ButtonActionClick.
	/// </summary>
	const int ACTION_START = 1;
	const int ACTION_READY = 2;
	const int ACTION_NOT_READY = 3;
	const int ACTION_DONE_GAME = 4;
	const int ACTION_SETTING = 5;
	const int ACTION_TO = 7;
	const int ACTION_UP_BO = 8;
	const int ACTION_THEO = 9;
	
	const int ACTION_AUTO_UP_OR_THEO = 10;
	const int ACTION_AUTO_THEO= 11;
	
	/// <summary>
	/// Ids passed to ButtonActionHostClick from the host menu.
	/// </summary>
	const int HOST_ACTION_CHANGE_BLIND = 1;
	const int HOST_ACTION_KICK_PLAYER = 2;


	/// <summary>
	/// SetupLayoutLieng always sets this to false. When true, a missing player list would not stop
	/// setup, and TestGame would run at the end.
	/// </summary>
	private bool mTestGame;
	
	/// <summary>
	/// Players seated at the table. It starts as StaticData.listPlayer, grows in PlayerJoin and
	/// shrinks on the user-out broadcast. Loops cast its elements to LiengPlayer.
	/// </summary>
	protected System.Collections.ArrayList mArrLiengPlayer;
	
	protected Lieng9pDeck mDeck;
	protected CardDragDropScript mCard6h;
	
	/// <summary>
	/// Table stake. Every player's mTo is reset to this value when a hand starts, and it falls back
	/// to 1000 when StaticData holds zero or less.
	/// </summary>
	private long mBlind;
	/// <summary>
	/// Multiplier on the blind that sets the upper bound of the raise panel.
	/// </summary>
	private long mMaxTo;
	/// <summary>
	/// Amount needed to call. Server broadcasts set it, a new hand resets it to 0, and it is the
	/// amount sent by the call button and by auto-call.
	/// </summary>
	private long minNextTo;
	
	/// <summary>
	/// Queue of card ids handed out one at a time by GetCardToFlip. Here it is only filled in
	/// TestGame.
	/// </summary>
	private List<int> mLstCardIdToFlip;
	
	/// <summary>
	/// Makes sure the analytics screen event is logged only once.
	/// </summary>
	bool isSendEventAnalytic;
	
	/// <summary>
	/// Armed auto-actions, kept mutually exclusive by ButtonActionClick. CheckTurn spends whichever
	/// one is set and clears it.
	/// </summary>
	bool actionAutoTheo;
	bool actionAutoUpOrXem;
	
	public GameLieng9()
	{
	}
	
	public override void Start ()
	{
		// Base setup runs first, then the host name is cleared before the layout reads player
		// data.
		base.Start();
		this.mHostName = string.Empty;
		SetupLayoutLieng();
		
		Debug.Log("----------Game lieng 9 script");
	}
	private void  LateUpdate ()
	{
		// LateUpdate runs every frame, but this flag lets the screen log happen only on the first
		// one.
		if (!isSendEventAnalytic) {
			isSendEventAnalytic = true;
			SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogScreen("Screen_play_Lieng_9_Nguoi");
		}
	}
	
	public override void OnConnectSuccess ()
	{
	}
	
	/// <summary>
	/// Builds the whole table: stake and limits, seat mapping, avatars, button groups, the three
	/// panels, pots and current stakes. Mid-hand joins and resumed sessions get extra handling.
	/// </summary>
	void SetupLayoutLieng()
	{
		mArrLiengPlayer = StaticData.listPlayer;
		mBlind = StaticData.tableBlind;
		if(mBlind <= 0){
			mBlind = 1000;
		}
		mMaxTo = StaticData.maxTo;
		
		mTestGame = false;
		// Without a player list, setup stops before any panel is created, so mDeck, mCard6h and
		// mEffect stay unset.
		if(mArrLiengPlayer == null && !mTestGame)
			return;
			
		// Stays 0 if the local username is not found in the list.
		int myServerPos = 0;
		if(mArrLiengPlayer != null)
		{
			foreach(BasePlayer mPlayer in mArrLiengPlayer)
			{
				if(mPlayer.username == RallatorContext.GetInstance().username){
					myServerPos = mPlayer.serverPos;
				}
			}
		}
		
		
		if(mArrLiengPlayer != null)
		{
			foreach(LiengPlayer mPlayer in mArrLiengPlayer)
			{
				if(mPlayer.username == RallatorContext.GetInstance().username){
					myServerPos = mPlayer.serverPos;
				}
			}
		}
		
		// The seat mapping must exist before clientPos is assigned in the next loop. It is keyed
		// by server position and centered on the local player's server seat.
		CalculateGamePostionMapping(myServerPos);
		
		this.mGamePlaying = false;
		// All avatars are hidden first, so only seated players are shown again.
		HideAllAvatar();
		if(mArrLiengPlayer != null)
		{
			foreach(LiengPlayer mPlayer in mArrLiengPlayer)
			{
				// A single player still marked as playing means a hand is in progress.
				if (mPlayer.isPlaying)
				{
					this.mGamePlaying = true;
				}
				int clientPos = mapServerPosToClientPos[mPlayer.serverPos];
				mPlayer.clientPos = clientPos;
				
				ShowInfoOnAvatar(mPlayer);
			}
		}
			
		CreateActionGroup();

		// The three panels are added under "UI Root". The deck and effect panels get the
		// avatar-position callback so they can place chips and pop-ups at seats.
		GameObject mPanel = GameObject.Find("UI Root");
		
		GameObject gObject = NGUITools.AddChild(mPanel);
		gObject.name = "PanelDeck";
		gObject.AddComponent<UIPanel>();
		mDeck = gObject.AddComponent<Lieng9pDeck>();
		mDeck.GetAvatarScreenPointFromClientPos = this.GetAvatarScreenPosition;
		gObject.GetComponent<UIPanel>().depth = 1;
		
		GameObject gObject2 = NGUITools.AddChild(mPanel);
		gObject2.name = "PanelCard6h";
		UIPanel eve2 = gObject2.AddComponent<UIPanel>();
		eve2.depth = DEPTH_CARD_6h;
		mCard6h = gObject2.AddComponent<CardDragDropScript>();
		mCard6h.SetModeLieng9p();
		// The card panel pulls the next card to reveal through GetCardToFlip.
		mCard6h.GetCardToFlipCallback = new CardDragDropScript.GetCardToFlipDelegate(this.GetCardToFlip);
		
		GameObject gObject3 = NGUITools.AddChild(mPanel);
		gObject3.name = "PanelEffect";
		UIPanel eve3 = gObject3.AddComponent<UIPanel>();
		eve3.depth = DEPTH_EFFECT;
		this.mEffect = gObject3.AddComponent<EffectPanel>();
		this.mEffect.getAvatarScreenPointFromClientPos = this.GetAvatarScreenPosition;

		UpdateTableInfo();
		Debug.Log("------- Call update table info");
		this.mDeck.SetupBlindPot();
		CheckShowInvite();
		CheckShowHostIcon();
		// Joining a hand already in progress: buttons are hidden and card backs are dealt to
		// active players. The waiting toast appears only when this is not a resumed session.
		if(mGamePlaying){
			mActionBtnGroup.SetActiveGroup(GROUP_NONE);
			
			foreach(LiengPlayer mPlayer in mArrLiengPlayer)
			{
				if(mPlayer.isPlaying){
					this.mDeck.PlayerInitCards(mPlayer.clientPos);
				}
			}
			
			if(!StaticData.isResume){
				ShowToastMessage("Bàn đang chơi. Hãy chờ ít phút.");
			}
		}
		
		// Called after mGamePlaying is known, because pots are shown only for a running hand.
		CheckShowBlindPot();
	
		if(mArrLiengPlayer != null)
		{
			foreach(LiengPlayer mPlayer in mArrLiengPlayer)
			{
				this.mDeck.PlayerSetBlind(mPlayer.clientPos , mPlayer.mTo);
				Debug.Log("------- Player blind : "+mPlayer.clientPos);
			}
		}
		
		// The resume flag is cleared before asking the server to resume, so the request is sent
		// only once.
		if(StaticData.isResume){
			StaticData.isResume = false;
			RallatorContext.GetInstance().session.ResumeGame();
		}
		
		
		if(mTestGame){
			TestGame();	
		}
	}
	
	/// <summary>
	/// Offline setup: three card ids queued for flipping, three hidden cards (-1), and a pot with
	/// the blind at client seat 8.
	/// </summary>
	void TestGame(){
		this.mLstCardIdToFlip = new List<int>(new int[]{30 , 40 , 20});
		this.mCard6h.InitCard(new List<int>(new int[]{ -1, -1 , -1}));
		this.mDeck.ShowBlindPot(8);
		this.mDeck.PlayerSetBlind(8 , mBlind);
	}
	
	void UpdateTableInfo(){
		// Produces text such as "<short game title>. Bàn:<table name> - Cược:<formatted blind>".
		string tableInfoStr = string.Format("{0}. Bàn:{1} - Cược:{2}", 
			RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode) ,
			StaticData.tableName, RallatorUtil.FormatCurrencyAndRoundUp(mBlind));
		SetTableInfo(tableInfoStr);	
	}
	
	
	
	
	/// <summary>
	/// Registers three groups: the waiting group with two toggle buttons (auto fold-or-check and
	/// auto-call), the end-game "new hand" group, and the turn group with raise, call and fold.
	/// </summary>
	public void CreateActionGroup(){
		ButtonBaseCallback btnCallback = new ButtonBaseCallback(ButtonActionClick);
		List<ActionItem> lstAction = new List<ActionItem>();
		
		lstAction.Add(new ActionItem(ACTION_AUTO_UP_OR_THEO , "Úp/Xem" , true));
		lstAction.Add(new ActionItem(ACTION_AUTO_THEO , "Theo" , true));
			
		mActionBtnGroup.AddActionGroup(GROUP_WAITING , lstAction , btnCallback , false);
		
		lstAction = new List<ActionItem>();	
		lstAction.Add(new ActionItem(ACTION_DONE_GAME ,  "Ván mới"));
		mActionBtnGroup.AddActionGroup(GROUP_END_GAME , lstAction , btnCallback , false);
		
		lstAction = new List<ActionItem>();
		lstAction.Add(new ActionItem(ACTION_TO , "Tố"));
		lstAction.Add(new ActionItem(ACTION_THEO , "Theo"));
		lstAction.Add(new ActionItem(ACTION_UP_BO , "Úp bỏ"));
		mActionBtnGroup.AddActionGroup(GROUP_TO , lstAction , btnCallback , false);
	}
	
	
	/// <summary>
	/// Returns -1 when no player has that username. Effect calls receive that value unchanged.
	/// </summary>
	protected override int GetClientPositionFromUsername(string username){
		foreach(BasePlayer player in mArrLiengPlayer){
			if(username == player.username){
				return player.clientPos;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// The base status update runs first, then the stored player's isReady flag is updated.
	/// </summary>
	protected override void PlayerChangeReadyStatus(string username , bool ready){
		
		base.PlayerChangeReadyStatus(username , ready);
		BasePlayer player = GetPlayer(username);
		player.isReady = ready;
	}
	
	/// <summary>
	/// Linear search by username. It returns null when the list is null or there is no match.
	/// </summary>
	protected BasePlayer GetPlayer(string username)
	{
		if(mArrLiengPlayer == null)
		{
			return null;
		}
		
		foreach(BasePlayer mPlayer in mArrLiengPlayer)
		{
			if(username == mPlayer.username)
			{
				return mPlayer;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the first player at that client seat, or null.
	/// </summary>
	protected override BasePlayer GetPlayer(int clientPos)
	{
		foreach(BasePlayer mPlayer in mArrLiengPlayer)
		{
			if(clientPos == mPlayer.clientPos)
			{
				return mPlayer;
			}
		}
		return null;
	}
	
	
	
	
	/// <summary>
	/// All pots are hidden first, then shown again only for players still playing during a running
	/// hand.
	/// </summary>
	void CheckShowBlindPot(){
		this.mDeck.HideAllBindPot();
		if(!mGamePlaying){
			return;
		}
		foreach(BasePlayer player in mArrLiengPlayer){
			if(player.isPlaying){
				this.mDeck.ShowBlindPot(player.clientPos);
			}
		}
	}
	
	/// <summary>
	/// Seats a newly joined player: maps the server seat, stores the player, then refreshes the
	/// avatar, invite, pots and stake display.
	/// </summary>
	void PlayerJoin(LiengPlayer bp)
	{
		int clientPos = mapServerPosToClientPos[bp.serverPos];
		bp.clientPos = clientPos;
		mArrLiengPlayer.Add(bp);
		
		ShowInfoOnAvatar(bp);
		CheckShowInvite();
		CheckShowBlindPot();
		
		this.mDeck.PlayerSetBlind(bp.clientPos , bp.mTo);
	}
	
	
	
	/// <summary>
	/// Callback from the raise panel that sends the chosen amount.
	/// </summary>
	void LiengToSelected(long koin){
		RallatorContext.GetInstance().session.LiengTo(koin);
	}

	
	protected virtual void ButtonActionClick(GameObject goBtn){
		ButtonBaseScript btnScript = goBtn.GetComponent<ButtonBaseScript>();
		
		Debug.Log("------ button action click :"+btnScript.buttonId);
		switch(btnScript.buttonId){
			case ACTION_THEO:
			// Button id 1111 is treated the same as a call.
			case 1111:
				RallatorContext.GetInstance().session.LiengTo(this.minNextTo);
				break;
			case ACTION_TO:
				// Raise range runs from the call amount up to call plus blind times mMaxTo. For
				// example, with minNextTo 2000, blind 1000 and mMaxTo 5, the range is 2000 to
				// 7000. A zero call amount makes the lower bound 10.
				long blind = this.minNextTo + this.mBlind * this.mMaxTo;
				long tmpMinTo = this.minNextTo;
				if(tmpMinTo == 0){
					tmpMinTo = 10;
				}
				ShowPanelSetBlind("Tố" , tmpMinTo , blind , this.LiengToSelected);
				break;
			case ACTION_UP_BO:
				RallatorContext.GetInstance().session.LiengUpBo();
				break;
			// Arming one auto-action clears the other and resets its button art, so at most one is
			// armed.
			case ACTION_AUTO_THEO:
				this.actionAutoTheo = !this.actionAutoTheo;
				if(this.actionAutoTheo){
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING , ACTION_AUTO_THEO , "btn_checked");
				}else{
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING , ACTION_AUTO_THEO , "btn_uncheck");
				}
				
				if(this.actionAutoUpOrXem){
					this.actionAutoUpOrXem = false;
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING , ACTION_AUTO_UP_OR_THEO , "btn_uncheck");
				}
				break;
			case ACTION_AUTO_UP_OR_THEO:
				this.actionAutoUpOrXem = !this.actionAutoUpOrXem;
				if(this.actionAutoUpOrXem){
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING , ACTION_AUTO_UP_OR_THEO , "btn_checked");
				}else{
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING , ACTION_AUTO_UP_OR_THEO , "btn_uncheck");
				}
				
				if(this.actionAutoTheo){
					this.actionAutoTheo = false;
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING , ACTION_AUTO_THEO , "btn_uncheck");
				}
				break;
			// Resets the table after a hand: clears cards, restores names or ready marks, and
			// shows the start group to the host and the not-ready group to others. Non-hosts then
			// send ToggleReady behind a one-second loading box.
			case ACTION_DONE_GAME:
				this.mGamePlaying = false;
				this.mDeck.ClearCard();
				this.mCard6h.ClearCard();
				foreach(BasePlayer player in this.mArrLiengPlayer){
					if(!player.isHost){
						PlayerChangeReadyStatus(player.username,player.isReady);
					}else{
						SetNameOnAvatar(player.username);
					}
				}
				
				if(AmIHost()){
					mActionBtnGroup.SetActiveGroup(GROUP_START);
				}else{
					mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
				}
				
				CheckShowBlindPot();
				if(!AmIHost()){
					ShowDelayLoadingBox(1f);
					RallatorContext.GetInstance().session.ToggleReady();
				}
				

				break;
		}
	}
	
	/// <summary>
	/// Callback from the change-blind panel that sends the new blind.
	/// </summary>
	void NewBlindSet(long koin){
		RallatorContext.GetInstance().session.SetBlind(koin);
	}
	
	/// <summary>
	/// The change-blind panel opens only when AmIHost is false. Otherwise a toast is shown. Kick
	/// opens a dialog over the current player list.
	/// </summary>
	protected override void ButtonActionHostClick(int btnId)
	{
		base.ButtonActionHostClick(btnId);
		Debug.Log("------- Button Host Click:"+btnId);
		switch(btnId){
		case HOST_ACTION_CHANGE_BLIND:
			long maxBlind = this.mMaxTo;
			if(RallatorContext.GetInstance().balance < maxBlind)
			{
				maxBlind = RallatorContext.GetInstance().balance;
			}
			if(!AmIHost()){
				ShowPanelChangeBlind(this.NewBlindSet);
			}else{
				ShowToastMessage("Bạn đang là chủ bàn");
			}
			break;
		case HOST_ACTION_KICK_PLAYER:
				ShowKickDialog(mArrLiengPlayer);
			break;

		}
			
	}
	
	/// <summary>
	/// Pops the first queued card id, reports it to the server through BacayFlipCard and returns
	/// it. It returns -1 when the queue is null or empty.
	/// </summary>
	public int GetCardToFlip()
	{
		if(this.mLstCardIdToFlip == null || mLstCardIdToFlip.Count == 0)
			return -1;
		
		int cardId = this.mLstCardIdToFlip[0];
		this.mLstCardIdToFlip.RemoveAt(0);
		RallatorContext.GetInstance().session.BacayFlipCard(cardId);
		
		return cardId;
	}
	
	
	/// <summary>
	/// Returns true when an armed auto-action was sent for this turn. In that case the caller does
	/// not show the turn buttons.
	/// </summary>
	protected bool CheckTurn(){
		Debug.Log("----------Check Turn");
		if(this.actionAutoTheo){
			RallatorContext.GetInstance().session.LiengTo(this.minNextTo);
			this.actionAutoTheo = false;
			this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING , ACTION_AUTO_THEO , "btn_uncheck");
			return true;
		}
		
		// Auto fold-or-check folds if any player has staked more than the local player and calls
		// minNextTo otherwise. For example, with my mTo at 2000 and another player's at 3000, it
		// folds; if every stake is 2000 or less, it calls.
		if(this.actionAutoUpOrXem){
			this.actionAutoUpOrXem = false;
			this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING , ACTION_AUTO_UP_OR_THEO , "btn_uncheck");
			bool canUp = false;
			for(int i = 0 ; i < this.mArrLiengPlayer.Count ; i++){
				if(this.IsMe(((LiengPlayer)this.mArrLiengPlayer[i]).username)){
					long myTo = ((LiengPlayer)this.mArrLiengPlayer[i]).mTo;
					for(int j = 0 ; j < this.mArrLiengPlayer.Count ; j++){
						if(((LiengPlayer)this.mArrLiengPlayer[j]).mTo > myTo){
							canUp = true;
						}
					}
				}
			}
			
			if(canUp){
				RallatorContext.GetInstance().session.LiengUpBo();
			}else{
				RallatorContext.GetInstance().session.LiengTo(this.minNextTo);
			}
			
			return true;
		}
		return false;
	}

	
	public override void OnDispatch (KEvent kEvent)
	{
		
		// Base handling runs first, then the table-specific events.
		base.OnDispatch(kEvent);
		switch(kEvent.eventId){
			// Reconnect payload: ints[1] is the call amount, ints[2..4] are the local player's
			// three card ids, and strings[0] is whose turn it is. SetOnTurn may then replace the
			// group chosen here.
			case NetworkConst.DO_RECONNECT_OK:
				rallator.proto.CommonVectorValue inforObject = (rallator.proto.CommonVectorValue)kEvent.dataObject;
				List<long> lstInfoValue = inforObject.lstIntValue;
				List<string> lstInfoString = inforObject.lstStringValue;
				minNextTo = lstInfoValue[1];
				string turn = lstInfoString[0];
				List<int> lstCardId = new List<int>();
				for(int i = 0 ; i < 3 ; i ++){
					lstCardId.Add((int)lstInfoValue[i+2]);
				}
				
				mGamePlaying = true;
				
				if(IsMe(turn)) {
					mActionBtnGroup.SetActiveGroup(GROUP_TO);
				}
				else {
					mActionBtnGroup.SetActiveGroup(GROUP_WAITING);
				}
				
				if(!turn.Equals(string.Empty)) {
					SetOnTurn(turn);
				}
				
				this.mCard6h.InitCard(lstCardId,false);				
				break;
			// New hand: all listed players are marked as playing with their stake reset to the
			// blind. ints[1] is the local point value and ints[2..4] are the local cards, shown as
			// backs (-1) and then revealed by FlipCard after one second.
			case NetworkConst.DO_BC_START_TABLE:
				this.mGamePlaying = true;
				this.mMePlaying = true;
				minNextTo = 0;
				mNeedToRegisterLeaveTable = true;
				this.mDeck.ClearCard();				
				this.mCard6h.ClearCard();
				rallator.proto.CommonVectorValue cardInfo = (rallator.proto.CommonVectorValue)kEvent.dataObject;
				List<long> lstIntValue = cardInfo.lstIntValue;
				List<string> lstStringValue = cardInfo.lstStringValue;
				string mTurn = lstStringValue[0];
				List<int> lstCardIdInDeskServer = new List<int>();
				for(int i = 2 ; i < 5 ; i ++){
					lstCardIdInDeskServer.Add((int)lstIntValue[i]);
				}
				int point = (int)lstIntValue[1];
				
				foreach(LiengPlayer mPlayer in this.mArrLiengPlayer)
				{
					int clientPos = mPlayer.clientPos;
					this.mDeck.PlayerInitCards(clientPos);
					SetNameOnAvatar(mPlayer.username);
					mPlayer.isPlaying = true;
					mPlayer.isReady = false;
					mPlayer.mTo = mBlind;
					Debug.Log("client pos ======"+mPlayer.username+": "+clientPos);
					this.mDeck.PlayerSetBlind(clientPos , mBlind);
				}
				SetOnTurn(mTurn);
				
					
				SoundMng.GetInstance().PlaySoundDeal3();
				this.mCard6h.InitCard(new List<int>(new int[]{ -1, -1 , -1}));
				StartCoroutine(this.FlipCard(lstCardIdInDeskServer , point));
				CheckShowBlindPot();
				
				// Armed auto-actions do not carry over into a new hand.
				actionAutoTheo = false;
				actionAutoUpOrXem = false;
				mActionBtnGroup.ChangeBgrButton(GROUP_WAITING , ACTION_AUTO_UP_OR_THEO , "btn_uncheck");
				mActionBtnGroup.ChangeBgrButton(GROUP_WAITING , ACTION_AUTO_THEO , "btn_uncheck");
				break;
			// Fold payload: strings[0] is the player who folded, strings[1] is the next turn and
			// ints[0] is the new call amount. Clearing mMePlaying makes SetOnTurn show no buttons
			// instead of the waiting group.
			case NetworkConst.DO_BC_LIENG_UP_BO:
				rallator.proto.CommonVectorValue outInfo = (rallator.proto.CommonVectorValue)kEvent.dataObject;
				List<string> lstUpInfoString = outInfo.lstStringValue;
				List<long> lstUpInfoValue = outInfo.lstIntValue;
				string playerUp = lstUpInfoString[0];
				string turnUp = lstUpInfoString[1];
				this.minNextTo = lstUpInfoValue[0];
				
				this.mEffect.AddPopStatusToPos(this.GetClientPositionFromUsername(playerUp) , "Úp bỏ");
				StopAllAvatarRunTime();
				if(IsMe(playerUp)){
					this.mMePlaying = false;
				}
				
				SetOnTurn(turnUp);
				
				break;
			// Bet payload: strings[0] is the bettor, strings[1] is the next turn, ints[1] is the
			// amount and ints[0] is the new call amount.
			case NetworkConst.DO_BC_TO_TABLE:
				rallator.proto.CommonVectorValue toInfo = (rallator.proto.CommonVectorValue)kEvent.dataObject;
				List<string> lstToInfoString = toInfo.lstStringValue;
				List<long> lstToInfoValue = toInfo.lstIntValue;
				string toPlayer = lstToInfoString[0];
				string toTurn = lstToInfoString[1];
				long toKoin = lstToInfoValue[1];
				// The comparison uses the old call amount, so it must run before minNextTo is
				// overwritten below. With minNextTo 2000, a bet of 2000 shows "Theo " and 5000
				// shows "Tố 5000".
				string message = toKoin == minNextTo ? "Theo " : "Tố "+ toKoin;
				int tmpPos = this.GetClientPositionFromUsername(toPlayer);
				this.mEffect.AddPopStatusToPos(tmpPos , message);
				this.mDeck.PlayerAddBlind(tmpPos , toKoin);
				foreach(LiengPlayer mPlayer in this.mArrLiengPlayer){
					if(mPlayer.username.Equals(toPlayer)){
						mPlayer.mTo += toKoin;
					}
				}
				this.minNextTo = lstToInfoValue[0];
				
				Debug.Log("Turn = "+toTurn);
				
				// On the local turn, an armed auto-action is sent instead of showing the buttons.
				if(IsMe(toTurn)){
					if(!CheckTurn())
						SetOnTurn(toTurn);
				}else{
					SetOnTurn(toTurn);
				}
				
				break;
			case NetworkConst.DO_BC_JOIN_TABLE:
				rallator.proto.JoinTableResponse joinResp = (rallator.proto.JoinTableResponse)kEvent.dataObject;
                System.Collections.ArrayList lstOtherPlayer = TablesScene.ParseListPlayer(joinResp);
				// Only the first parsed player from the join response is seated.
				if(lstOtherPlayer.Count > 0) {
					LiengPlayer joinedPlayer = (LiengPlayer)lstOtherPlayer[0];
					PlayerJoin(joinedPlayer);
				}
				break;
			case NetworkConst.DO_BC_USER_OUT_TABLE:
				rallator.proto.CommonVectorValue broadCast = (rallator.proto.CommonVectorValue)kEvent.dataObject;
				List<string> lstStrBeu = broadCast.lstStringValue;
				List<long> lstIntBeu = broadCast.lstIntValue;
				string userLeave = lstStrBeu[0];
				string nickName = lstStrBeu[1];
				string tableOwner = lstStrBeu[2];
				long tableId = lstIntBeu[0];
				// If the local user left, the table list scene loads unless StaticData.goHome is
				// set.
				if(IsMe(userLeave)){
					if(!StaticData.goHome){
						Application.LoadLevel("SceneTables");
					}
				}else{
					foreach(BasePlayer mPlayer in mArrLiengPlayer)
					{
						if(mPlayer.username == userLeave) {
							// The loop breaks right after Remove, so enumeration does not continue
							// over the changed list.
							PlayerLeaveTable(mPlayer.clientPos);
							this.mDeck.ClearCard(mPlayer.clientPos);
							mArrLiengPlayer.Remove(mPlayer);
							break;
						}
					}
					CheckShowBlindPot();
					if(!this.mGamePlaying){
						if(AmIHost() && mActionBtnGroup.mCurrentGroup != GROUP_END_GAME){
							mActionBtnGroup.SetActiveGroup(GROUP_START);
						}
					}else{
						// During a hand, the turn passes to the username in strings[2].
						SetOnTurn(tableOwner);
					}
				}
				CheckShowInvite();
				break;
			case NetworkConst.DO_BC_BLIND_CHANGE:
				rallator.proto.CommonVectorValue blindChangeInfo = (rallator.proto.CommonVectorValue)kEvent.dataObject;
				List<long> lstBlidnChange = blindChangeInfo.lstIntValue;
				// ints[0] is a server seat mapped to a client seat, and ints[1] is that seat's new
				// amount.
				int userBlindChange = (int)lstBlidnChange[0];
				int clientPosChange = mapServerPosToClientPos[userBlindChange];
				long blindChange = lstBlidnChange[1];
				SoundMng.GetInstance().PlaySoundBlindChange();
				mDeck.PlayerSetBlind(clientPosChange, blindChange);
				break;
			case NetworkConst.DO_BC_LIENG_DATXEM:
				rallator.proto.CommonVectorValue flipCardInfo = (rallator.proto.CommonVectorValue)kEvent.dataObject;
				List<string> lst6hPlayer = flipCardInfo.lstStringValue;
				List<long> lstFlipCard = flipCardInfo.lstIntValue;
				string userFlip = lst6hPlayer[0];
				BasePlayer mFPlayer = GetPlayer(userFlip);
				// Client seat 0 is skipped here. Elsewhere that seat's cards are handled by
				// mCard6h rather than the deck.
				if(mFPlayer.clientPos != 0){
					this.mDeck.PlayerFlipCards(mFPlayer.clientPos , RallatorUtil.ConvertListLongToInt(lstFlipCard));
				}
				SoundMng.GetInstance().PlaySoundFlipCard();
				break;
			case NetworkConst.DO_BC_LIENG_END_GAME:
				
				// End of hand: a non-empty hostPlayer reassigns isHost, and every result's cards
				// are revealed, seat 0 through mCard6h. Playing flags clear at once, while results
				// appear after the coroutine's delay.
				this.mNeedToRegisterLeaveTable = false;
				StopAllAvatarRunTime();
				rallator.proto.GambResultResponse gambResult = (rallator.proto.GambResultResponse)kEvent.dataObject;

				List<rallator.proto.GambPlayerResult> lstLiengResult = gambResult.lstResult;

				if(gambResult.hostPlayer != string.Empty)
				{
					int hostClientPos = this.GetPlayer(gambResult.hostPlayer).clientPos;
					foreach(BasePlayer mPlayer in this.mArrLiengPlayer){
						if(mPlayer.clientPos == hostClientPos){
							mPlayer.isHost = true;
						}else{
							mPlayer.isHost = false;
						}
					}
				}
								
				foreach(rallator.proto.GambPlayerResult mResult in lstLiengResult){
					string username = mResult.username;
					List<int> lstCardResult = mResult.lstCardId;
					int clientPos = this.GetPlayer(username).clientPos;
					if(clientPos != 0) {
						this.mDeck.PlayerFlipCards(clientPos , lstCardResult);
					}else{
						this.mCard6h.FlipCards(lstCardResult);
					}
				}
				
				StartCoroutine(ShowGameResult(lstLiengResult));
				this.mGamePlaying = false;
				this.mMePlaying = false;
				mActionBtnGroup.SetActiveGroup(GROUP_NONE);
				
				foreach(BasePlayer mPlayer in this.mArrLiengPlayer)
				{
					mPlayer.isPlaying = false;
				}
				
				break;
				
		}
	}
	
	/// <summary>
	/// Waits two seconds, then shows each player's coin change, hand label and balance. Once all
	/// are shown, any pending leave request is processed.
	/// </summary>
	public IEnumerator ShowGameResult(List<rallator.proto.GambPlayerResult> arrResult)
	{
		yield return new WaitForSeconds(2f);
		SoundMng.GetInstance().PlaySoundWin();
		foreach(rallator.proto.GambPlayerResult mResult in arrResult)
		{
			int point = mResult.point;
			string mUsername = mResult.username;
			long mBalance = mResult.balance;
			long changeCoin = mResult.money;
			List<int> lstCard = mResult.lstCardId;
			int clientPos=this.GetClientPositionFromUsername(mUsername);
			mEffect.AddKoinEffectToPos(clientPos , changeCoin);

			string message = string.Empty;
			// Points below 1000 show as "N điểm"; 1000, 2000 and 3000 have names. A point of -1
			// gets no label, and any other value leaves the label empty.
			if(mResult.point < 1000){
				message += mResult.point+" điểm";
			}else if(mResult.point == 3000){
				message = "Sáp";
			}else if(mResult.point == 2000){
				message =  "Liêng";
			}else if(mResult.point == 1000){
				message =  "Ảnh";
			}
			
			if(mResult.point != -1){
			mEffect.AddPopStatusToPos(clientPos , message);
				SetStatusOnAvatar(mUsername,message);
			}
			
			UpdatePlayerBalance(clientPos , mBalance);
		}
		CheckShowBlindPot();
		if(mRegToLeaveTable)
		{
			ProcessRequestLeaveTable();
		}
	}
	
	/// <summary>
	/// Ignores an empty turn before stopping timers, and an unknown user after stopping them. The
	/// local turn shows the turn group, a seated local player waits, and otherwise no buttons show.
	/// A group is switched only when it differs from the current one.
	/// </summary>
	public void SetOnTurn(string turn){
		
		if(turn == string.Empty) return;
		StopAllAvatarRunTime();
		
		BasePlayer mBasePlayer = GetPlayer(turn);
		if(mBasePlayer == null) return;
		
		StartAvatarRunTime(mBasePlayer.clientPos);
		
		if(IsMe(turn)){
			this.mActionBtnGroup.SetActiveGroup(GROUP_TO);
		}else if(this.mMePlaying){
			if(mActionBtnGroup.mCurrentGroup != GROUP_WAITING)
				mActionBtnGroup.SetActiveGroup(GROUP_WAITING);
		}else{
			if(mActionBtnGroup.mCurrentGroup != GROUP_NONE)
				mActionBtnGroup.SetActiveGroup(GROUP_NONE);
		}
		
		
		
	}
	
	/// <summary>
	/// One-second delay so the deal sound plays before the local cards are revealed and the point
	/// label pops at seat 0.
	/// </summary>
	IEnumerator FlipCard(List<int> lstCardId , int point)
	{
		yield return new WaitForSeconds(1f);
		mCard6h.FlipCards(lstCardId);
		this.mEffect.AddPopStatusToPos(0 , GetLiengPointTitle(point));
	}
	
	/// <summary>
	/// Maps a point value to its label: -1 is fold, 1000, 2000 and 3000 are named hands, and
	/// anything else reads as points, so 7 becomes "7 điểm".
	/// </summary>
	private string GetLiengPointTitle(int point)
	{
		string title = string.Empty;
		switch(point)
		{
			case -1:
			title = "Úp bỏ";
			break;
			case 1000:
			title = "Ảnh";
			break;
			case 2000:
			title = "Liêng";
			break;
			case 3000:
			title = "Sáp";
			break;
			default:
			title = point+" điểm";
			break;
		}
		return title;
	}
}
