/*
 * Runs the client side of a table game with six betting slots, turning server events into label
 * updates and chip animations. Server messages come in through OnDispatch, which switches on the
 * event id and hands bet, cancel, double, host and result payloads to helpers that rewrite the
 * slot totals and spawn or move chip objects. FlyKoin creates each chip and records it in per-seat
 * lists indexed by client position (arrChan, arrLe, arr4Trang, arr4Do, arr3Trang, arr3Do and
 * arrBoardBlind). CancelBet, event 357, XocdiaKetquaMoney, flyKoinToWinner and clearBoard later
 * move, drop or destroy the chips held in those shared lists. Start must finish before any event
 * handler runs, because it creates the nine lists per array and looks up the twelve slot labels.
 * The bet and host buttons only send requests to the session, and the screen changes when the
 * server echoes the result back as an event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;
using DG.Tweening;

/// <summary>
/// Relies on base-class state it never declares: mapServerPosToClientPos, mapClientPosToAvatar,
/// mapClientPosToInvite, mEffect, mActionBtnGroup, mHostName and the playing and leave flags. Every
/// seat-indexed array here has nine entries, so a client position must lie in 0..8.
/// </summary>
public class GameXocdia : Gamb9Scene {
	private const int DEPTH_DECK = 14;
	private const int DEPTH_CARD_6h = 10;
	/// <summary>
	/// Depth of the PanelEffect panel created in SetupLayoutXocdia. NGUI draws panels with a higher
	/// depth over those with a lower one, and the action panel from SetupLayout uses 20.
	/// </summary>
	private const int DEPTH_EFFECT = 11;

	/// <summary>
	/// Labels that show the two counters kept at arrHistory[0] and arrHistory[1]. imgHist is the
	/// template cloned once per history entry, and its localPosition is the origin of the history
	/// grid.
	/// </summary>
	public GameObject lblCoundChan;
	public GameObject lblCountLe;
	public GameObject imgHist;

	/// <summary>
	/// Player list taken from StaticData.listPlayer. Every lookup below scans it in order, and it
	/// is enumerated both as BasePlayer and as XocdiaPlayer, so each entry has to be a XocdiaPlayer
	/// for those foreach casts to succeed.
	/// </summary>
	protected ArrayList mArrXdPlayer;
	public bool isPLayingMiniGame = false;
	/// <summary>
	/// Replaced by a new empty list at every round start (event 201).
	/// </summary>
	private List<KoinBet> PlayerBetKoin = new List<KoinBet>();
	/// <summary>
	/// Index 0 and index 1 hold two counters, and each entry from index 2 on is one round: 0 and 1
	/// pick the two coloured sprites, and any other value (such as the -1 appended at round start)
	/// gets the plain history sprite. Event 209 replaces the whole list with the server's list.
	/// </summary>
	private List<long> arrHistory = new List<long>();

	/// <summary>
	/// Group ids passed to mActionBtnGroup. GROUP_PLAY holds the cancel, retry and double buttons
	/// and GROUP_HOST holds the three host choices.
	/// </summary>
	private const int GROUP_PLAY = 0;
	private const int GROUP_HOST = 1;

	/// <summary>
	/// Button ids that ButtonActionClick switches on. ACTION_NONE has no case there, so a button
	/// with id 0 does nothing.
	/// </summary>
	private const int ACTION_NONE = 0;
	private const int ACTION_CANCEL_BET = 1;
	private const int ACTION_RETRY_BET = 2;
	private const int ACTION_DOUBLE_BET = 3;

	/// <summary>
	/// These ids also act as payload indices elsewhere. Bet reads the server position at index
	/// ACTION_BAN_LE (12), and event 357 reads the nine seat balances from index ACTION_CAI_CAN
	/// (13) onward, so changing these values moves those reads too.
	/// </summary>
	private const int ACTION_BAN_CHAN = 11;
	private const int ACTION_BAN_LE = 12;
	private const int ACTION_CAI_CAN = 13;
	
	/// <summary>
	/// Chip multipliers. On tables with a blind of 1 or less a bet is mTableBlind times the
	/// selected multiplier. FlyKoin uses the same values as koinType to choose the chip sprite.
	/// </summary>
	private const int DEFAULT_X1 = 1;
	private const int DEFAULT_X5 = 5;
	private const int DEFAULT_X10 = 10;
	private const int DEFAULT_X50 = 50;
	
	/// <summary>
	/// Server bet-type codes. FlyKoin maps them to slots as follows: 0 to betChan, 1 to betLe, 2 to
	/// bet4Chan, 3 to bet4Le, 4 to bet1Le3Chan and 5 to bet3Le1Chan. The numbering is not in
	/// declaration order, since TYPE_4DO is 3 and TYPE_3TRANG is 4.
	/// </summary>
	public const int TYPE_CHAN_SRV = 0;
	public const int TYPE_LE_SRV = 1;
	public const int TYPE_4TRANG = 2;
	public const int TYPE_3TRANG = 4;
	public const int TYPE_3DO = 5;
	public const int TYPE_4DO = 3;
	
	/// <summary>
	/// A second numbering whose values (0 to 6) overlap the server codes above (0 to 5). TYPE_4RED
	/// and TYPE_CHAN_SRV are both 0, so a value on its own does not say which set it belongs to.
	/// </summary>
	private const int TYPE_4RED = 0;
	private const int TYPE_3RED = 1;
	private const int TYPE_0RED = 2;
	private const int TYPE_1RED = 3;
	private const int TYPE_2RED = 4;
	private const int TYPE_CHAN = 5;
	private const int TYPE_LE = 6;

	/// <summary>
	/// Copied from StaticData.tableBlind in SetupLayoutXocdia. A value above 1 selects fixed chip
	/// amounts (5,000 to 5,000,000). A value of 1 or less selects blind multiples, and Bet then
	/// divides by it.
	/// </summary>
	protected long mTableBlind;
	protected bool mTestGame = false;
	
	
	/// <summary>
	/// Sprite names swapped onto the slot UISprites: KetQuaChanLe sets focus_bet on the winning
	/// slots, and Reset puts normal_bet back on all six.
	/// </summary>
	private string focus_bet = "bg_game_xocdia_slot_border_img";
	private string normal_bet = "bg_game_xocdia_bet_slot_img";
	private bool imHost = false;

	/// <summary>
	/// Chip selector buttons. The ButtonKoinX*Click handlers mark the chosen one by giving it the
	/// "_hv" variant of its normal sprite.
	/// </summary>
	public GameObject mPotX1;
	public GameObject mPotX5;
	public GameObject mPotX10;
	public GameObject mPotX50;
	/// <summary>
	/// Each slot object needs "SumMoney" and "MyMoney" child labels, which Start looks up. Its
	/// localPosition is where FlyKoin sends chips of that bet type.
	/// </summary>
	public GameObject betChan;
	public GameObject betLe;
	public GameObject bet4Chan;
	public GameObject bet4Le;
	public GameObject bet1Le3Chan;
	public GameObject bet3Le1Chan;
	/// <summary>
	/// The "Avatar0" object. It is shown only while a host exists, and its localPosition is where
	/// losing chips fly and where payout chips start.
	/// </summary>
	private GameObject avatarHost;
	/// <summary>
	/// The "BoardMyKoin" object. Its "Label" child shows the local player's balance, and its
	/// position, shifted by half the screen width, is where the local player's chips start and
	/// return.
	/// </summary>
	private GameObject mBoardKoin;
	public GameObject gameplay;
	public GameObject bat;
	public GameObject btnLamCai;

	/// <summary>
	/// SCREEN_WIDTH is the virtual UI width for a 640-unit-high screen, for example about 1137.8 at
	/// a 16:9 aspect. BOX_WIDTH and BOX_HEIGHT bound the random scatter of chips inside a slot.
	/// </summary>
	private float SCREEN_WIDTH;
	private float BOX_WIDTH;
	private float BOX_HEIGHT;
	public GameObject imgNhaCai;
	private UILabel SumMoneyChan;
	private UILabel SumMoneyLe;
	private UILabel SumMoney4Chan;
	private UILabel SumMoney4Le;
	private UILabel SumMoney1Le3Chan;
	private UILabel SumMoney3Le1Chan;
	private UILabel MyMoneyChan;
	private UILabel MyMoneyLe;
	private UILabel MyMoney4Chan;
	private UILabel MyMoney4Le;
	private UILabel MyMoney1Le3Chan;
	private UILabel MyMoney3Le1Chan;
	/// <summary>
	/// One-shot flag, so LateUpdate logs the screen only once per scene instance.
	/// </summary>
	private bool isSendEventAnalytic;
	/// <summary>
	/// Amount sent per click on fixed-chip tables; it is cast to long when sent. The largest value
	/// it takes, 5,000,000, is below 2^24 (16,777,216), so a float holds every value it takes
	/// exactly.
	/// </summary>
	private float CurrentKoinClick;
	protected bool mEndRound = true;
	/// <summary>
	/// These defaults are replaced in SetupLayoutXocdia by two-digit fields decoded from
	/// StaticData.time. For example, 152808 gives TIME_PLAY 15, TIME_BET 28 and TIME_CAIHO 8.
	/// </summary>
	private int TIME_BET = 28*1000;
	private int TIME_PLAY = 15*1000;
	private int TIME_CAIHO = 8*1000;
	/// <summary>
	/// Server position that marks a chip as the host's. FlyKoin does not record such chips in any
	/// seat list, and it starts them at avatarHost.
	/// </summary>
	private int POS_NHACAI=-1;
	/// <summary>
	/// One list per client position 0..8. arrBoardBlind holds every seat-owned chip whatever its
	/// slot, and event 201 destroys its contents, so it also covers chips already removed from the
	/// slot lists.
	/// </summary>
	private List<GameObject>[] arrBoardBlind = new List<GameObject>[9];
	private List<GameObject>[] arrChan = new List<GameObject>[9];
	private List<GameObject>[] arrLe = new List<GameObject>[9];
	private List<GameObject>[] arr4Trang = new List<GameObject>[9];
	private List<GameObject>[] arr4Do = new List<GameObject>[9];
	private List<GameObject>[] arr3Trang = new List<GameObject>[9];
	private List<GameObject>[] arr3Do = new List<GameObject>[9];
	/// <summary>
	/// Starts at DEFAULT_X1, so the first ButtonKoinX1Click returns early without changing
	/// anything.
	/// </summary>
	private int mCurrentDefaultKoin = 1;
	/// <summary>
	/// Time.time values of the last cancel and retry requests. 0 means the action has not been used
	/// yet, which lets the first press through.
	/// </summary>
	private float mLastRetryTime = 0f;
	private float mLastCancelTime = 0f;
	
	/// <summary>
	/// base.Start runs first. SetupLayoutXocdia then runs before the per-seat lists and slot labels
	/// exist, so nothing it calls may touch them.
	/// </summary>
	public override void Start() {
		base.Start ();
		GameObject gameObject = GameObject.Find("AnchorTopLeft/ButtonMenu");
		GameObject goAnchorTopLeft = GameObject.Find("AnchorTopLeft");
		UnityEngine.Object btnHelp = Resources.Load("ButtonHelp", typeof(UnityEngine.Object));
		GameObject goHelp = NGUITools.AddChild(goAnchorTopLeft, (GameObject)btnHelp);
		ButtonBaseScript btnScript = goHelp.GetComponent<ButtonBaseScript>();
		// The help button goes 80 units below the menu button, so "AnchorTopLeft/ButtonMenu" must
		// exist or this line throws.
		Vector2 localPosition = (Vector2)gameObject.transform.localPosition;
		btnScript.SetPostion(new Vector2(localPosition.x, localPosition.y - 80f));
		btnScript.callback = new ButtonBaseCallback(this.ButtonHelpClick);
		QualitySettings.vSyncCount = 1;
		Application.targetFrameRate = 60;
		// With an aspect of 16/9 this gives about 1137.8, and half of it (about 568.9) is the
		// shift added to mBoardKoin's x wherever chips start at or return to the local player.
		this.SCREEN_WIDTH = 640f * UICamera.mainCamera.aspect;
		this.BOX_WIDTH = 120f;
		this.BOX_HEIGHT = 100f;
		this.SetupLayoutXocdia();
		// Every array gets a fresh empty list for each of the nine client positions. Event
		// handlers index these lists without null checks.
		for (int i = 0; i < 9; i++)
		{
			this.arrBoardBlind[i] = new List<GameObject>();
			this.arrChan[i] = new List<GameObject>();
			this.arrLe[i] = new List<GameObject>();
			this.arr4Do[i] = new List<GameObject>();
			this.arr4Trang[i] = new List<GameObject>();
			this.arr3Do[i] = new List<GameObject>();
			this.arr3Trang[i] = new List<GameObject>();
		}
		// Transform.Find returns null when the named child is missing, and GetComponent on that
		// null then throws, so each slot must have both labels.
		this.SumMoneyChan = this.betChan.transform.Find("SumMoney").GetComponent<UILabel>();
		this.SumMoneyLe = this.betLe.transform.Find("SumMoney").GetComponent<UILabel>();
		this.SumMoney4Chan = this.bet4Chan.transform.Find("SumMoney").GetComponent<UILabel>();
		this.SumMoney4Le = this.bet4Le.transform.Find("SumMoney").GetComponent<UILabel>();
		this.SumMoney1Le3Chan = this.bet1Le3Chan.transform.Find("SumMoney").GetComponent<UILabel>();
		this.SumMoney3Le1Chan = this.bet3Le1Chan.transform.Find("SumMoney").GetComponent<UILabel>();
		this.MyMoneyChan = this.betChan.transform.Find("MyMoney").GetComponent<UILabel>();
		this.MyMoneyLe = this.betLe.transform.Find("MyMoney").GetComponent<UILabel>();
		this.MyMoney4Chan = this.bet4Chan.transform.Find("MyMoney").GetComponent<UILabel>();
		this.MyMoney4Le = this.bet4Le.transform.Find("MyMoney").GetComponent<UILabel>();
		this.MyMoney1Le3Chan = this.bet1Le3Chan.transform.Find("MyMoney").GetComponent<UILabel>();
		this.MyMoney3Le1Chan = this.bet3Le1Chan.transform.Find("MyMoney").GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Runs every frame. The frame-rate line only reacts to a vSyncCount of -1, and the analytics
	/// block fires once per scene instance.
	/// </summary>
	private void LateUpdate(){
		if (QualitySettings.vSyncCount == -1) {
			Application.targetFrameRate = 30;
		}
		if(isSendEventAnalytic == false){
			isSendEventAnalytic = true;
			RemoteConfigDataFake.Instance.LogScreen("Screen_play_XocDia");
		}
	}
	
	/// <summary>
	/// Both lookups only check that the popup anchor and UI Root exist; the guide is parented to UI
	/// Root. The four guide pages are added in the order they are shown.
	/// </summary>
	public void ButtonHelpClick(GameObject go) {
		GameObject gameObject = GameObject.Find("PanelPopup/AnchorCenter");
		if (gameObject == null) {
			return;
		}
		GameObject goUIRoot = GameObject.Find("UI Root");
		if (goUIRoot == null) {
			return;
		}
		UnityEngine.Object prefab = Resources.Load("PanelGuide", typeof(UnityEngine.Object));
		GameObject goGuide = NGUITools.AddChild(goUIRoot, (GameObject)prefab);
		PanelGuide panelGuide = goGuide.GetComponent<PanelGuide>();
		panelGuide.AddGuide("Guide/Guide2");
		panelGuide.AddGuide("Guide/Guide5");
		panelGuide.AddGuide("Guide/Guide6");
		panelGuide.AddGuide("Guide/Guide7");
	}
	
	/// <summary>
	/// Builds the table from StaticData. In order it decodes the timers, works out the local seat,
	/// maps server positions to client positions, shows avatars, creates the action buttons and
	/// effect panel, and labels the chip buttons for the blind mode.
	/// </summary>
	private void SetupLayoutXocdia() {
		this.avatarHost = GameObject.Find("Avatar0");
		this.mBoardKoin = GameObject.Find("BoardMyKoin");
		this.avatarHost.SetActive(false);
		this.mArrXdPlayer = StaticData.listPlayer;

		long timeplay = StaticData.time;
		// StaticData.time packs three two-digit fields: the last two digits are TIME_CAIHO, the
		// middle two are TIME_BET, and the leading digits are TIME_PLAY.
		this.TIME_CAIHO = (int)(timeplay%100);
		this.TIME_PLAY =(int)(timeplay/10000);
		this.TIME_BET =(int)((timeplay/100)%100);
		

		this.mTestGame = false;
		// With mTestGame forced false, a missing player list ends setup here. In that case no
		// action group, effect panel or table info is created.
		if (this.mArrXdPlayer == null && !this.mTestGame) {
			return;
		}
		this.mGamePlaying = false;
		this.HideAllAvatar();
		// roomMonPos stays 0 if the local username is not in the list. Both loops keep the last
		// matching entry's server position.
		int roomMonPos = 0;

		// mTestGame was set false above, so this condition is always true.
		if (((this.mArrXdPlayer == null)) || !(this.mTestGame))
		{
			if (this.mArrXdPlayer != null)
			{
				foreach (BasePlayer basePlayer in this.mArrXdPlayer)
				{
					if (basePlayer.username == RallatorContext.GetInstance().username)
					{
						roomMonPos = basePlayer.serverPos;
					}
				}
			}
		}
		if (this.mArrXdPlayer != null) {
			foreach (XocdiaPlayer xocdiaPlayer in this.mArrXdPlayer) {
				if (xocdiaPlayer.username == RallatorContext.GetInstance().username) {
					roomMonPos = xocdiaPlayer.serverPos;
				}
			}
		}
		
		// Called with the local player's server position before the loop below reads
		// base.mapServerPosToClientPos, so every player's serverPos must be a key there.
		CalculateGamePostionMapping(roomMonPos);
		
		this.mGamePlaying = false;
		this.HideAllAvatar();
		if (this.mArrXdPlayer != null) {
			// Any one playing entry marks the table as in a round. The last entry flagged isHost
			// becomes mHostName.
			foreach (XocdiaPlayer xocdiaPlayer in this.mArrXdPlayer) {
				if (xocdiaPlayer.isPlaying) {
					this.mGamePlaying = true;
				}
				int clientPos = base.mapServerPosToClientPos[xocdiaPlayer.serverPos];
				xocdiaPlayer.clientPos = clientPos;
				base.ShowInfoOnAvatar(xocdiaPlayer);
				if (this.IsMe(xocdiaPlayer.username)) {
					this.SetMoneyForPlayer(xocdiaPlayer.serverPos, xocdiaPlayer.balance);
				}
				if (xocdiaPlayer.isHost) {
					this.mHostName = xocdiaPlayer.username;
				}
			}
		}
		// An empty host name means there is no host, so the generic imgNhaCai image replaces the
		// host avatar.
		if (this.mHostName.Equals(string.Empty)) {
			this.avatarHost.SetActive(false);
			this.imgNhaCai.SetActive(true);
		}
		else {
			this.avatarHost.SetActive(true);
			this.imgNhaCai.SetActive(false);
		}
		
		this.CreateActionGroup();
		base.CheckShowInvite();
		// The effect panel is a new child of UI Root. The delegate lets EffectPanel ask this scene
		// where an avatar sits on screen.
		GameObject gameObject = GameObject.Find("UI Root");
		GameObject goPanelEffect = NGUITools.AddChild(gameObject);
		goPanelEffect.name = "PanelEffect";
		UIPanel panelEffect = goPanelEffect.AddComponent<UIPanel>();
		panelEffect.depth = DEPTH_EFFECT;
		base.mEffect = goPanelEffect.AddComponent<EffectPanel>();
		base.mEffect.getAvatarScreenPointFromClientPos = new EffectPanel.GetAvatarScreenPositionDelegate(this.GetAvatarScreenPosition);
		this.mTableBlind = StaticData.tableBlind;
		// Above a blind of 1 the four chips are fixed amounts, and CurrentKoinClick starts at
		// 5,000 to match the X1 chip. Otherwise the labels show blind multiples; for example, a
		// blind of 1 gives 1, 5, 10 and 50.
		if (this.mTableBlind > 1L) {
			this.CurrentKoinClick = 5000;
			GameObject.Find("BtnX1/Label").GetComponent<UILabel>().text = "5K";
			GameObject.Find("BtnX5/Label").GetComponent<UILabel>().text = "100K";
			GameObject.Find("BtnX10/Label").GetComponent<UILabel>().text = "1M";
			GameObject.Find("BtnX50/Label").GetComponent<UILabel>().text = "5M";
		}
		else {
			this.CurrentKoinClick = 1;
			GameObject.Find("BtnX1/Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrencyAndRoundUp(this.mTableBlind);
			GameObject.Find("BtnX5/Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrencyAndRoundUp(this.mTableBlind * 5);
			GameObject.Find("BtnX10/Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrencyAndRoundUp(this.mTableBlind * 10);
			GameObject.Find("BtnX50/Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrencyAndRoundUp(this.mTableBlind * 50);
		}
		this.UpdateTableInfo();
		// Joining mid-round shows a wait message unless the scene is resuming; between rounds the
		// waiting effect plays instead.
		if (this.mGamePlaying) {
			if (!StaticData.isResume) {
				this.AddTopMessage("Bàn đang chơi. Hãy chờ ít phút.");
			}
		}
		else {
			base.mEffect.AddOnEffectState("xd_chovanmoi");
		}
		// The flag is cleared before ResumeGame, so a later load of this scene does not resume
		// again.
		if (StaticData.isResume) {
			StaticData.isResume = false;
			RallatorContext.GetInstance().session.ResumeGame();
		}
	}
	
	/// <summary>
	/// Loads the PopupMini prefab under UI Root, and does nothing if UI Root is missing. Event 3611
	/// calls this unless reToLeave is set.
	/// </summary>
	public void ShowPoupMiniGame()
	{
		
		GameObject gameObject = GameObject.Find("UI Root");
		if (gameObject == null) {
			return;
		}
		UnityEngine.Object prefab = Resources.Load("PopupMini", typeof(UnityEngine.Object));
		GameObject goPopupMini = NGUITools.AddChild(gameObject, (GameObject)prefab);
	}
	
	void TestGame(){
	}
	
	/// <summary>
	/// Produces text of the form "&lt;short title&gt;. Bàn:&lt;table name&gt; - Cược:&lt;formatted
	/// blind&gt;".
	/// </summary>
	private void UpdateTableInfo() {
		string gameName = string.Format("{0}. Bàn:{1} - Cược:{2}" ,
		                                RallatorUtil.GetShortGameTitleFromCode(RallatorContext.GetInstance().currentGameCode),
		                                StaticData.tableName,
		                                RallatorUtil.FormatCurrency(this.mTableBlind));
		this.SetTableInfo(gameName);
	}
	
	/// <summary>
	/// Both groups share one callback that dispatches on the button id. Only the play group is
	/// activated here; events 8, 354 and 356 switch to the host group when the local player is
	/// host.
	/// </summary>
	public virtual void CreateActionGroup() {
		ButtonBaseCallback callback = new ButtonBaseCallback(this.ButtonActionClick);
		List<ActionItem> playActions = new List<ActionItem>();
		playActions.Add(new ActionItem(ACTION_CANCEL_BET, "Hủy cược"));
		playActions.Add(new ActionItem(ACTION_RETRY_BET, "Đặt lại"));
		playActions.Add(new ActionItem(ACTION_DOUBLE_BET, "Đặt gấp đôi"));
		mActionBtnGroup.AddActionGroup(GROUP_PLAY, playActions, callback,false);
		List<ActionItem> hostActions = new List<ActionItem>();
		hostActions.Add(new ActionItem(ACTION_BAN_CHAN, "Bán chẵn"));
		hostActions.Add(new ActionItem(ACTION_BAN_LE, "Bán lẻ"));
		hostActions.Add(new ActionItem(ACTION_CAI_CAN, "Cân hết"));
		mActionBtnGroup.AddActionGroup(GROUP_HOST, hostActions, callback,false);
		mActionBtnGroup.SetActiveGroup(GROUP_PLAY, true);
	}

	/// <summary>
	/// Returns -1 when no player has that username.
	/// </summary>
	protected override int GetClientPositionFromUsername(string username) {
		foreach (BasePlayer p in this.mArrXdPlayer){
			if (username == p.username){
				return p.clientPos;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Returns null when no player has that username.
	/// </summary>
	protected BasePlayer GetPlayer(string username) {
		foreach (BasePlayer player in this.mArrXdPlayer) {
			if (username == player.username) {
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns null when no player sits at that client position. Events 8 and 354 use the result
	/// without a null check.
	/// </summary>
	protected override BasePlayer GetPlayer(int clientPos) {
		foreach (BasePlayer player in this.mArrXdPlayer) {
			if (clientPos == player.clientPos) {
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// The joining player's serverPos must already be in mapServerPosToClientPos, otherwise the
	/// lookup fails before the player is added.
	/// </summary>
	private void PlayerJoin(XocdiaPlayer bp) {
		int clientPos = base.mapServerPosToClientPos[bp.serverPos];
		bp.clientPos = clientPos;
		this.mArrXdPlayer.Add(bp);
		base.ShowInfoOnAvatar(bp);
		base.CheckShowInvite();
	}
	
	/// <summary>
	/// Cancel and retry are each limited to one request per 5 seconds, with separate timers, and
	/// the timer is stamped only when a request is sent. For example, a cancel at 10.0 s followed
	/// by one at 13.0 s shows the toast and sends nothing, while one at 15.1 s is sent. Double bet
	/// and the host choices are not rate limited.
	/// </summary>
	protected virtual void ButtonActionClick(GameObject goBtn) {
		ButtonBaseScript btnScript = goBtn.GetComponent<ButtonBaseScript>();
		int buttonId = btnScript.buttonId;
		switch (buttonId) {
		case ACTION_CANCEL_BET:
			float interval = 5.0f;
			if (mLastCancelTime != 0 && Time.time - mLastCancelTime < interval) {
				if (RallatorContext.GetInstance().mCurrentScence != null){
					RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi 5s để thực hiện tiếp thao tác này");
				}
				return;
			}
			mLastCancelTime = Time.time;
			RallatorContext.GetInstance().session.huycuoc();
			break;
		case ACTION_RETRY_BET:
			float interval2 = 5.0f;
			if (mLastRetryTime != 0  && Time.time - mLastRetryTime < interval2) {
				if (RallatorContext.GetInstance().mCurrentScence != null){
					RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi 5s để thực hiện tiếp thao tác này");
				}
				return;
			}
			mLastRetryTime = Time.time;
			RallatorContext.GetInstance().session.datlai();
			break;
		case ACTION_DOUBLE_BET:
			RallatorContext.GetInstance().session.gapdoi();
			break;
		case ACTION_BAN_CHAN:
			RallatorContext.GetInstance().session.setCaiHo(CaiHo.BAN_CHAN);
			break;
		case ACTION_BAN_LE:
			RallatorContext.GetInstance().session.setCaiHo(CaiHo.BAN_LE);
			break;
		case ACTION_CAI_CAN:
			RallatorContext.GetInstance().session.setCaiHo(CaiHo.CAN_HET);
			break;
		}
	}
	
	private void KoinBlindSet(long koin) {
		RallatorContext.GetInstance().session.SetBlind(koin);
	}
	
	/// <summary>
	/// Looks up "Dia" on every call and starts its timer circle with TIME_BET as the total.
	/// </summary>
	private void RunTime() {
		GameObject gameObject = GameObject.Find("Dia");
		DiaView diaView = gameObject.GetComponent<DiaView>();
		diaView.SetTotalTimeRun(this.TIME_BET);
		diaView.RunTimeCicle();
	}
	
	private void StopRunTime() {
		GameObject gameObject = GameObject.Find("Dia");
		DiaView diaView = gameObject.GetComponent<DiaView>();
		diaView.StopTimeCircle();
	}
	
	/// <summary>
	/// mOnMove is cleared before Shake and Open so that XocdiaVIew starts from a stopped state.
	/// </summary>
	private void ShakeBat() {
		GameObject gameObject = GameObject.Find("Bat");
		XocdiaVIew batView = gameObject.GetComponent<XocdiaVIew>();
		batView.mOnMove = false;
		batView.Shake();
	}
	
	private void OpenBat() {
		GameObject gameObject = GameObject.Find("Bat");
		XocdiaVIew batView = gameObject.GetComponent<XocdiaVIew>();
		batView.mOnMove = false;
		batView.nextTo = new Vector2(0f, 0f);
		batView.Open();
	}
	
	private void CloseBat() {
		GameObject gameObject = GameObject.Find("Bat");
		XocdiaVIew batView = gameObject.GetComponent<XocdiaVIew>();
		batView.Close();
	}
	
	/// <summary>
	/// Payload layout: indices 0-5 are the slot totals, 6-11 are the local player's slot amounts,
	/// 12 is the canceller's server position and 13 is the new balance. The canceller's chips fly
	/// back to them with the third Move argument set to true. Their six slot lists are then
	/// replaced, so round-end code no longer sees those chips.
	/// </summary>
	protected void CancelBet(CommonVectorValue cvv) {
		List<long> lstIntValue = cvv.lstIntValue;
		this.SumMoneyChan.text = RallatorUtil.FormatCurrency(lstIntValue[0]);
		this.SumMoneyLe.text = RallatorUtil.FormatCurrency(lstIntValue[1]);
		this.SumMoney4Chan.text = RallatorUtil.FormatCurrency(lstIntValue[2]);
		this.SumMoney4Le.text = RallatorUtil.FormatCurrency(lstIntValue[3]);
		this.SumMoney1Le3Chan.text = RallatorUtil.FormatCurrency(lstIntValue[4]);
		this.SumMoney3Le1Chan.text = RallatorUtil.FormatCurrency(lstIntValue[5]);
		this.MyMoneyChan.text = RallatorUtil.FormatCurrency(lstIntValue[6]);
		this.MyMoneyLe.text = RallatorUtil.FormatCurrency(lstIntValue[7]);
		this.MyMoney4Chan.text = RallatorUtil.FormatCurrency(lstIntValue[8]);
		this.MyMoney4Le.text = RallatorUtil.FormatCurrency(lstIntValue[9]);
		this.MyMoney1Le3Chan.text = RallatorUtil.FormatCurrency(lstIntValue[10]);
		this.MyMoney3Le1Chan.text = RallatorUtil.FormatCurrency(lstIntValue[11]);
		long svPos = lstIntValue[12];
		long balance = lstIntValue[13];
		// The client position is looked up before the IsMe check, so the server position must be
		// mapped even when it is the local player's.
		int clientPos = base.mapServerPosToClientPos[(int)svPos];
		if (this.IsMe((int)svPos)) {
			this.mBoardKoin.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(balance);
			RallatorContext.GetInstance().balance = balance;
		}
		else {
			base.UpdatePlayerBalance(clientPos, balance);
		}
		Vector2 screenPoint = Vector2.zero;
		if (this.IsMe((int)svPos)) {
			// The local player's chips return to the koin board, shifted right by half the virtual
			// width (about 568.9 at 16:9).
			screenPoint = new Vector2(this.mBoardKoin.transform.localPosition.x + this.SCREEN_WIDTH / 2f, this.mBoardKoin.transform.localPosition.y);
		}
		else {
			screenPoint = this.GetAvatarScreenPosition(clientPos);
		}
		foreach (GameObject gameObject in this.arrChan[clientPos]) {
			if (gameObject != null) {
				KoinFly kf = gameObject.GetComponent<KoinFly>();
				kf.Move(screenPoint, 0.5f, true);
			}
		}
		foreach (GameObject goKoin in this.arrLe[clientPos]) {
			if (goKoin != null) {
				KoinFly kf = goKoin.GetComponent<KoinFly>();
				kf.Move(screenPoint, 0.5f, true);
			}
		}
		foreach (GameObject goKoin in this.arr4Trang[clientPos]) {
			if (goKoin != null) {
				KoinFly kf = goKoin.GetComponent<KoinFly>();
				kf.Move(screenPoint, 0.5f, true);
			}
		}
		foreach (GameObject goKoin in this.arr4Do[clientPos]) {
			if (goKoin != null) {
				KoinFly kf = goKoin.GetComponent<KoinFly>();
				kf.Move(screenPoint, 0.5f, true);
			}
		}
		foreach (GameObject goKoin in this.arr3Trang[clientPos]) {
			if (goKoin != null) {
				KoinFly kf = goKoin.GetComponent<KoinFly>();
				kf.Move(screenPoint, 0.5f, true);
			}
		}
		foreach (GameObject goKoin in this.arr3Do[clientPos]) {
			if (goKoin != null) {
				KoinFly kf = goKoin.GetComponent<KoinFly>();
				kf.Move(screenPoint, 0.5f, true);
			}
		}
		// Assigning new lists drops every reference to the returned chips except the one in
		// arrBoardBlind, which event 201 destroys.
		this.arrChan[clientPos] = new List<GameObject>();
		this.arrLe[clientPos] = new List<GameObject>();
		this.arr4Trang[clientPos] = new List<GameObject>();
		this.arr4Do[clientPos] = new List<GameObject>();
		this.arr3Trang[clientPos] = new List<GameObject>();
		this.arr3Do[clientPos] = new List<GameObject>();
	}
	
	/// <summary>
	/// Uses the same payload layout as CancelBet, indices 0 to 13. It only refreshes labels and the
	/// local balance text; it spawns no chips and, unlike CancelBet, leaves RallatorContext's
	/// balance and other players' avatars unchanged.
	/// </summary>
	protected void DoubleBet(CommonVectorValue cvv) {
		List<long> lstIntValue = cvv.lstIntValue;
		this.SumMoneyChan.text = RallatorUtil.FormatCurrency(lstIntValue[0]);
		this.SumMoneyLe.text = RallatorUtil.FormatCurrency(lstIntValue[1]);
		this.SumMoney4Chan.text = RallatorUtil.FormatCurrency(lstIntValue[2]);
		this.SumMoney4Le.text = RallatorUtil.FormatCurrency(lstIntValue[3]);
		this.SumMoney1Le3Chan.text = RallatorUtil.FormatCurrency(lstIntValue[4]);
		this.SumMoney3Le1Chan.text = RallatorUtil.FormatCurrency(lstIntValue[5]);
		this.MyMoneyChan.text = RallatorUtil.FormatCurrency(lstIntValue[6]);
		this.MyMoneyLe.text = RallatorUtil.FormatCurrency(lstIntValue[7]);
		this.MyMoney4Chan.text = RallatorUtil.FormatCurrency(lstIntValue[8]);
		this.MyMoney4Le.text = RallatorUtil.FormatCurrency(lstIntValue[9]);
		this.MyMoney1Le3Chan.text = RallatorUtil.FormatCurrency(lstIntValue[10]);
		this.MyMoney3Le1Chan.text = RallatorUtil.FormatCurrency(lstIntValue[11]);
		long svPos = lstIntValue[12];
		long balance = lstIntValue[13];
		if (this.IsMe((int)svPos)) {
			this.mBoardKoin.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(balance);
		}
	}
	
	/// <summary>
	/// Redraws the history grid. Every object named "imgHist" is destroyed first, and clones are
	/// renamed to that name so the next call finds them. Destroy is deferred until the end of the
	/// frame. arrHistory needs at least two entries, or the counter reads throw.
	/// </summary>
	public void updateHistory() {
		GameObject[] objs = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];        //loop through every single gameObject in the scene to make sure you find all of the object you want
		foreach (GameObject obj in objs){
			if (obj.name == ("imgHist")){
				UnityEngine.Object.Destroy(obj);
			}
		}
		
		int countChan = (int)arrHistory[0];
		int countLe = (int)arrHistory[1];
		UILabel lblCoundChan_t = lblCoundChan.GetComponent<UILabel>();
		UILabel lblCountLe_t = lblCountLe.GetComponent<UILabel>();
		lblCoundChan_t.text =""+ countChan;
		lblCountLe_t.text= ""+countLe;
		int rows = 0;
		int cols = 0;
		var parent = GameObject.Find ("UI Root/GamePlay/AnchorLeft/TblThongke");
		// Entries are placed left to right, 29 units apart, in rows of eight that step down 28
		// units. For example, the ninth entry (i = 10) starts the second row at the template's x
		// and 28 units lower.
		for (int i = 2; i < arrHistory.Count; i++) {
			int number = (int)arrHistory[i];
			// trang
			GameObject go_his = NGUITools.AddChild (parent,imgHist);
			go_his.name = ("imgHist");
			// Only the two coloured sprites are scaled to 0.6; the placeholder keeps the
			// template's scale.
			if (number == 0) {
				UISprite t_his = go_his.GetComponent<UISprite> ();
				t_his.spriteName = "xd_white";
				t_his.transform.localScale = new Vector3 (0.6f, 0.6f);
			}
			else if (number == 1) {
				UISprite t_his = go_his.GetComponent<UISprite> ();
				t_his.spriteName = "xd_red";
				t_his.transform.localScale = new Vector3 (0.6f, 0.6f);
			}
			else {
				UISprite t_his = go_his.GetComponent<UISprite> ();
				t_his.spriteName = "xd_history";
			}
			Vector2 localPos = (Vector2)imgHist.transform.localPosition;
			localPos.x += 29 * cols;
			localPos.y -= 28 * rows;
			go_his.transform.localPosition = localPos;
			cols++;
			// cols is reset as soon as it reaches 8, so this test is true exactly when cols equals
			// 8.
			if (cols >=8 && cols%8 ==0) {
				cols = 0;
				rows ++;
			}
			go_his.SetActive (true);
		}
	}
	
	/// <summary>
	/// The base handler runs first for every event. The ids are the server's own: 197 double, 199
	/// cancel, 201 round start, 202 bet, 209 history, 7 join, 8 leave, 14 result, 354, 356 and 357
	/// host flow, 3611, 3615 and 3616 mini-game, 3555 balance update.
	/// </summary>
	public override void OnDispatch(KEvent kEvent) {
		base.OnDispatch(kEvent);
		switch (kEvent.eventId) {
		case 197:{
			CommonVectorValue cvv6 = (CommonVectorValue)kEvent.dataObject;
			this.DoubleBet(cvv6);
			break;
		}
		case 199:{
			CommonVectorValue cvv10 = (CommonVectorValue)kEvent.dataObject;
			this.CancelBet(cvv10);
			break;
		}
		case 201:{
			this.mNeedToRegisterLeaveTable = true;

			btnLamCai.SetActive(false);
			this.Reset();
			bat.GetComponent<XocdiaVIew>().Shake();
			this.RunTime();
			this.PlayerBetKoin = new List<KoinBet>();
			// The two zero counters are seeded only when no history exists yet, so updateHistory
			// can read indices 0 and 1. The -1 appended next shows the current round as a
			// placeholder.
			if(arrHistory.Count == 0){
				arrHistory.Add(0);arrHistory.Add(0);
			}
			arrHistory.Add(-1);
			updateHistory();
			
			mMePlaying = true;
			mGamePlaying = true;
			for (int i = 0; i < 9; i++) {
				foreach(GameObject go in arrBoardBlind[i]){
					Destroy(go);
				}
				arrBoardBlind[i] = new List<GameObject>();
				arrChan[i] = new List<GameObject>();
				arrLe[i] = new List<GameObject>();
				arr4Do[i] = new List<GameObject>();
				arr4Trang[i] = new List<GameObject>();
				arr3Do[i] = new List<GameObject>();
				arr3Trang[i] = new List<GameObject>();
			}
			
			// Integer division, so with TIME_BET 28 the effect value is 9.
			mEffect.AddOnEffectState("xd_choncua",TIME_BET/3);
			break;
		}
		case 202:{
			CommonVectorValue cvv3 = (CommonVectorValue)kEvent.dataObject;
			this.Bet(cvv3);
			break;
		}
		case 209:{
			Debug.Log("ket qua");
			CommonVectorValue cvv1 = (CommonVectorValue)kEvent.dataObject;
			// The server's list replaces the local history completely, including the counters at
			// indices 0 and 1.
			this.arrHistory = cvv1.lstIntValue;
			updateHistory();
			break;
		}
		case 7:
		{
			
			Debug.Log("EVENT_JOIN_TABLE_DONE");
			JoinTableResponse joinTableResponse = (JoinTableResponse)kEvent.dataObject;
			// Only the first parsed player is added, even if the response lists more.
			ArrayList arrayList = TablesScene.ParseListPlayer(joinTableResponse);
			if (arrayList.Count > 0) {
				XocdiaPlayer bp = (XocdiaPlayer)arrayList[0];
				PlayerJoin(bp);
			}
			
			break;
		}
		case 8:
		{
			CommonVectorValue cvv2 = (CommonVectorValue)kEvent.dataObject;
			// Payload: [0] is 1 for a kick, [1] is the leaving player's server position, and [2]
			// is the host's server position or -1 when there is no host.
			List<long> lstIntValue = cvv2.lstIntValue;
			List<string> lstStringValue = cvv2.lstStringValue;
			long kickValue = lstIntValue[0];
			int svPos = (int)lstIntValue[1];
			int hostSvPos = (int)lstIntValue[2];
			// When a host exists, they move to the host avatar and their normal seat shows its
			// invite slot instead, unless the host is the local player, who gets the host buttons.
			if (hostSvPos != -1) {
				BasePlayer player = this.GetPlayer(getClientPosFromSvPos(hostSvPos));
				this.mHostName = player.username;
				this.avatarHost.SetActive(true);
				this.imgNhaCai.SetActive(false);
				btnLamCai.SetActive(false);
				AvatarScript avatarScript = this.avatarHost.GetComponent<AvatarScript>();
				avatarScript.SetAvatarInfo(player.clientPos, player.screenName, player.username, player.avatarName, player.balance, player.vipLevel);
				avatarScript.CheckShowHostIcon(player.username);
				if (!this.IsMe(player.username)) {
					GameObject gameObject = GameObject.Find("Avatar" + player.clientPos);
					if (gameObject != null) {
						gameObject.SetActive(false);
					}
					GameObject goInvite = GameObject.Find("Invite" + player.clientPos);
					if (goInvite != null) {
						goInvite.SetActive(true);
					}
				}
				else {
					mActionBtnGroup.SetActiveGroup(GROUP_HOST,true);
				}
			}
			else {
				this.mHostName = string.Empty;
				this.avatarHost.SetActive(false);
				this.imgNhaCai.SetActive(true);
				// The host button reappears only between rounds.
				if(!this.mGamePlaying){
					btnLamCai.SetActive(true);
				}
				mActionBtnGroup.SetActiveGroup(GROUP_PLAY, true);
			}
			bool isKick = kickValue == 1L;
			
			BasePlayer basePlayer = this.GetPlayer(getClientPosFromSvPos(svPos));
			// An unknown seat ends the whole handler here, so CheckShowInvite below is skipped
			// too.
			if(basePlayer == null){
				return;
			}
			string username = basePlayer.username;
			// The leaver's chips are destroyed right away and their lists cleared, so round-end
			// animations skip them.
			foreach (GameObject o in arrChan[basePlayer.clientPos])
			{
				UnityEngine.Object.Destroy(o);
			}
			foreach (GameObject o in arrLe[basePlayer.clientPos])
			{
				UnityEngine.Object.Destroy(o);
			}
			foreach (GameObject o in arr4Trang[basePlayer.clientPos])
			{
				UnityEngine.Object.Destroy(o);
			}
			foreach (GameObject o in arr4Do[basePlayer.clientPos])
			{
				UnityEngine.Object.Destroy(o);
			}
			foreach (GameObject o in arr3Trang[basePlayer.clientPos])
			{
				UnityEngine.Object.Destroy(o);
			}
			foreach (GameObject o in arr3Do[basePlayer.clientPos])
			{
				UnityEngine.Object.Destroy(o);
			}
			arrChan[basePlayer.clientPos].Clear();
			arrLe[basePlayer.clientPos].Clear();
			arr4Trang[basePlayer.clientPos].Clear();
			arr4Do[basePlayer.clientPos].Clear();
			arr3Trang[basePlayer.clientPos].Clear();
			arr3Do[basePlayer.clientPos].Clear();

			// If the local player is the one leaving, the kicked flag is set and the tables scene
			// loads; otherwise only a kick shows a toast.
			if (this.IsMe(username))
			{
				StaticData.isKicked = true;
				Application.LoadLevel("SceneTables");
			} else if (isKick) 
			{
				string message = String.Format("{0} đã bị kick", basePlayer.screenName);
				this.ShowToastMessage(message);
			}
			// The break after Remove is required, because continuing a foreach over an ArrayList
			// after changing it throws InvalidOperationException.
			foreach (BasePlayer item in this.mArrXdPlayer)
			{
				if (item.username == username)
				{
					PlayerLeaveTable(item.clientPos);
					this.mArrXdPlayer.Remove(item);
					break;
				}
			}
			CheckShowInvite();
			int clientPos = GetClientPositionFromUsername(username);
			break;
		}
		case 14:{
			// Round end. The playing flags drop before XocdiaTinhdiem, so the bet buttons stop
			// sending while the result animates.
			mNeedToRegisterLeaveTable = false;

			this.mMePlaying = false;
			this.mGamePlaying = false;
			if (this.mHostName == String.Empty){
				btnLamCai.SetActive(true);
			}
			this.XocdiaTinhdiem((GambResultResponse)kEvent.dataObject);
			break;
		}
		case 356:
		{
			// The host's choice phase. Only the host sees the action buttons and a timer running
			// for TIME_CAIHO.
			mEffect.AddOnEffectState("xd_caiho", this.TIME_CAIHO);
			if (this.IsMe(this.mHostName))
			{
				mActionBtnGroup.SetActiveGroup(GROUP_HOST,true);
				GameObject goDia = GameObject.Find("Dia");
				DiaView diaView = goDia.GetComponent<DiaView>();
				diaView.SetTotalTimeRun(this.TIME_CAIHO);
				diaView.RunTimeCicle();
			}
			break;
		}
		case 357:
		{
			// Payload: indices 0-5 are slot totals, 6-11 are the local player's amounts, 13-21 are
			// balances for client positions 0-8, and 22 is the outcome type. For example, client
			// position 0 reads index 13 and position 8 reads index 21.
			CommonVectorValue cvv4 = (CommonVectorValue)kEvent.dataObject;
			List<long> lstValue = cvv4.lstIntValue;
			List<long> lstTemp1 = new List<long>();
			List<long> lstTemp2 = new List<long>();
			for(int i=0;i<=5;i++){
				lstTemp1.Add( lstValue[i]);	
			}
			for (int i=6;i<12;i++){
				lstTemp2.Add(lstValue[i]);
			}
			this.SumMoneyChan.text = RallatorUtil.FormatCurrency(lstTemp1[0]);
			this.SumMoneyLe.text = RallatorUtil.FormatCurrency(lstTemp1[1]);
			this.SumMoney4Chan.text = RallatorUtil.FormatCurrency(lstTemp1[2]);
			this.SumMoney4Le.text = RallatorUtil.FormatCurrency(lstTemp1[3]);
			this.SumMoney1Le3Chan.text = RallatorUtil.FormatCurrency(lstTemp1[4]);
			this.SumMoney3Le1Chan.text = RallatorUtil.FormatCurrency(lstTemp1[5]);
			this.MyMoneyChan.text = RallatorUtil.FormatCurrency(lstTemp2[0]);
			this.MyMoneyLe.text = RallatorUtil.FormatCurrency(lstTemp2[1]);
			this.MyMoney4Chan.text = RallatorUtil.FormatCurrency(lstTemp2[2]);
			this.MyMoney4Le.text = RallatorUtil.FormatCurrency(lstTemp2[3]);
			this.MyMoney1Le3Chan.text = RallatorUtil.FormatCurrency(lstTemp2[4]);
			this.MyMoney3Le1Chan.text = RallatorUtil.FormatCurrency(lstTemp2[5]);
			int type = (int)lstValue[22];
			for (int i=0;i<9;i++)
			{
				int posBalance = ACTION_CAI_CAN+i;
				BasePlayer player = GetPlayer(i);
				long balance = lstValue[posBalance];
				this.UpdatePlayerBalance(i, balance);
				if(player != null && IsMe(player.username)){
					this.mBoardKoin.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(balance);
					RallatorContext.GetInstance().balance = balance;
				}

			}
			// Type 1 only plays an effect. Type 2 sends every chip in the betChan slot back to its
			// seat, and type 3 does the same for betLe; the cleared lists stop the round-end code
			// from moving them again.
			if(type == 1){
				mEffect.AddOnEffectState("xd_caican");
			}else if(type == 2){
				mEffect.AddOnEffectState("xd_banchan");
				for (int i=0;i<9;i++){
					foreach (GameObject o in arrChan[i])
					{
						Vector2 to = this.GetAvatarScreenPosition(i);
						if (o != null)
						{
							KoinFly kf = o.GetComponent<KoinFly>();
							kf.Move(to, 0.5f,true);
						}
					}
					arrChan[i].Clear();
				}
			}else if(type == 3){
				mEffect.AddOnEffectState("xd_le");
				for (int i=0;i<9;i++){
					foreach (GameObject o in arrLe[i])
					{
						Vector2 to = this.GetAvatarScreenPosition(i);
						if (o != null)
						{
							KoinFly kf = o.GetComponent<KoinFly>();
							kf.Move(to, 0.5f,true);
						}
					}
					arrLe[i].Clear();
				}
			}
			break;
		}
		case 354:
		{ 
			// Payload [0] is the new host's server position. The toast text is the name joined
			// directly to the message, with no space between.
			CommonVectorValue cvv11 = (CommonVectorValue)kEvent.dataObject;
			List<long> lstValue = cvv11.lstIntValue;
			int pos = (int)lstValue[0];
			int myPos = getClientPosFromSvPos(pos); 
			BasePlayer player = GetPlayer(myPos);
			string temp = "";
			if(IsMe(player.username)){
				temp = "Bạn";
			}else{
				temp = player.screenName;
			}
			ShowToastMessage(temp+"đã cầm cái");
			this.avatarHost.SetActive(true);
			this.imgNhaCai.SetActive(false);
			btnLamCai.SetActive(false);
			AvatarScript avatarScript = this.avatarHost.GetComponent<AvatarScript>();
			avatarScript.SetAvatarInfo(player.clientPos, player.screenName, player.username, player.avatarName, player.balance, player.vipLevel);
			avatarScript.CheckShowHostIcon(player.username);
			if (!this.IsMe(player.username)) {
				GameObject gameObject = GameObject.Find("Avatar" + myPos);
				if (gameObject != null) {
					gameObject.SetActive(false);
				}
				GameObject goInvite = GameObject.Find("Invite" + myPos);
				if (goInvite != null) {
					goInvite.SetActive(true);
				}
			}
			else {
				mActionBtnGroup.SetActiveGroup(GROUP_HOST,true);
			}
			this.mHostName = player.username;
			break;
		}
		// reToLeave comes from the base class; while it is set, no mini-game popup opens.
		case 3611:
		{
			if (!reToLeave)
			{
				this.ShowPoupMiniGame();
			}
			break;
		}
		case 3615:
		{
			// Payload: [0] is passed to ReseTUI when BtnChose is false, [1] is passed to
			// XocdiaMiniGame.Open and [2] is sent as the KoinEffect message. The DOTween calls
			// pass true for ignoreTimeScale, so Open fires 2.25 s after the event and the message
			// 0.25 s after that, on unscaled time.
			CommonVectorValue command = (CommonVectorValue)kEvent.dataObject;
			List<long> listValue = command.lstIntValue;
			GameMiniXocDia gamemini = FindObjectOfType<GameMiniXocDia>();
			if(!gamemini.BtnChose()){
				gamemini.ReseTUI((int)listValue[0]);
			}
			// XocdiaMiniGame is looked up only when the delay fires, so it must exist at that
			// moment.
			DOVirtual.DelayedCall(2.25f, () => {FindObjectOfType<XocdiaMiniGame>().Open((int)listValue[1]);
																									DOVirtual.DelayedCall(0.25f,()=>{gamemini.SendMessage("KoinEffect",listValue[2]);}, true);}, true);
			
			break;
		}
		case 3616:
		{
			FindObjectOfType<GameMiniXocDia>().OnHide();
			break;
		}
		case 3555:{
			// Only type 0 is handled. If the username is not in the list, 100 is passed as the
			// server position, and neither IsMe nor the player loop matches it.
			Debug.Log("update koin ");
			CommonVectorValue cvv21 = (CommonVectorValue)kEvent.dataObject;
			List<long> lstIntValue = cvv21.lstIntValue;
			List<string> lstStringValue = cvv21.lstStringValue;
			long type = lstIntValue[0];
			long newBalance = lstIntValue[1];
			string player0 = lstStringValue[0];
			if(type == 0){
				int svPos = 100;
				foreach(BasePlayer p in mArrXdPlayer){
					if(p.username == player0){
						svPos= p.serverPos;
					}
				}
				SetMoneyForPlayer(svPos,newBalance);
			}
			
			break;
		}
		}
	}
	
	/// <summary>
	/// Runs alongside XocdiaKetquaMoney. Chips fly to the host at 0.5 s, to winners at 2.0 s and
	/// are destroyed at 3.0 s, which is when this coroutine updates balances and floats each
	/// player's win or loss label. A leave request registered during the round is processed last.
	/// </summary>
	public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult) {
		yield return new WaitForSeconds(3f);
		SoundMng.GetInstance().PlaySoundWin();
		foreach (GambPlayerResult gambPlayerResult in arrResult) {
			string username = gambPlayerResult.username;
			long balance = gambPlayerResult.balance;
			long money = gambPlayerResult.money;
			int serverPos = this.GetServerPosByUsername(username);
			this.SetMoneyForPlayer(serverPos, gambPlayerResult.balance);
			int clientPos = this.GetClientPosByUsername(username);
			if (clientPos != -1) {
				this.AddKoinEffectToPos(clientPos, money, 0f);
			}
		}
		mEffect.AddOnEffectState("xd_chovanmoi");
		if (this.mRegToLeaveTable) {
			
			this.ProcessRequestLeaveTable();
		}
		yield break;
	}
	
	/// <summary>
	/// Returns -1 when the username is not listed.
	/// </summary>
	protected int GetServerPosByUsername(string username) {
		foreach (XocdiaPlayer xocdiaPlayer in this.mArrXdPlayer) {
			if (xocdiaPlayer.username.Equals(username)) {
				return xocdiaPlayer.serverPos;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Returns -1 when the username is not listed, and the caller then skips the floating label.
	/// </summary>
	protected int GetClientPosByUsername(string username) {
		foreach (XocdiaPlayer xocdiaPlayer in this.mArrXdPlayer) {
			if (xocdiaPlayer.username.Equals(username)) {
				return xocdiaPlayer.clientPos;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// GameObject.Find returns only active objects, so Avatar0 to Avatar8 must be active when this
	/// runs or the SetCallBack calls throw. A stored kEventTimePlay event is replayed through
	/// OnDispatch at the end, after the action panel exists.
	/// </summary>
	protected override void SetupLayout() {
		for (int i = 1; i <= 8; i++){
			GameObject gameObject = GameObject.Find("Avatar" + i);
			gameObject.GetComponent<AvatarScript>().SetCallBack(new AvatarCallback(this.ClickOnAvatar));
			this.mapClientPosToAvatar.Add(i, gameObject);
		}
		GameObject goAvatar0 = GameObject.Find("Avatar" + 0);
		goAvatar0.GetComponent<AvatarScript>().SetCallBack(new AvatarCallback(this.ClickOnAvatar));
		this.mapClientPosToAvatar.Add(0, goAvatar0);
		for (int j = 1; j <= 8; j++){
			GameObject goInvite = GameObject.Find("Invite" + j);
			this.mapClientPosToInvite.Add(j, goInvite);
		}
		GameObject goUIRoot = GameObject.Find("UI Root");
		GameObject goActionPanel = NGUITools.AddChild(goUIRoot);
		goActionPanel.name = "PanelGameAction";
		UIPanel panelAction = goActionPanel.AddComponent<UIPanel>();
		panelAction.depth = 20;
		this.mActionBtnGroup = goActionPanel.AddComponent<ActionButtonGroup>();
		float dy = 15f;
		if (RallatorContext.GetInstance().currentGameCode.Equals("lieng9p")){
			dy = 20f;
		}
		
		if(StaticData.kEventTimePlay != null){
			OnDispatch(StaticData.kEventTimePlay);
		}
		
	}
	
	/// <summary>
	/// Client positions 1 to 8 show their invite slot exactly when the seat avatar is inactive.
	/// Position 0 has no invite slot and is skipped.
	/// </summary>
	protected override void CheckShowInvite() {
		int[] clientPositions = new int[]{1,2,3,4,5,6,7,8};
		foreach (int clientPos in clientPositions) {
			GameObject gameObject = (GameObject)this.mapClientPosToAvatar[clientPos];
			GameObject goInvite = (GameObject)this.mapClientPosToInvite[clientPos];
			goInvite.SetActive(!gameObject.activeSelf);
		}
	}
	
	/// <summary>
	/// Also hides the host avatar, which base.HideAllAvatar is not relied on to do.
	/// </summary>
	protected virtual void HideAllAvatar() {
		base.HideAllAvatar();
		this.avatarHost.SetActive(false);
	}
	
	/// <summary>
	/// Ignored outside a round. On fixed-chip tables the amount is CurrentKoinClick (100,000 after
	/// choosing X5); otherwise it is blind times multiplier (10 with a blind of 1 and X10). Chips
	/// appear only when the server answers with event 202.
	/// </summary>
	public void ButtonChanClick() {
		if (!this.mGamePlaying) {
			return;
		}
		if (this.mTableBlind > 1L) {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.CHAN, (long)this.CurrentKoinClick);
		}
		else {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.CHAN, this.mTableBlind * this.mCurrentDefaultKoin);
		}
	}
	
	public void ButtonLeClick() {
		
		Debug.Log ("Le Click");
		if (!this.mGamePlaying) {
			return;
		}
		if (this.mTableBlind > 1L) {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.LE, (long)this.CurrentKoinClick);
		}
		else {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.LE, this.mTableBlind * this.mCurrentDefaultKoin);
		}
	}
	
	public void Button4ChanClick() {
		if (!this.mGamePlaying) {
			return;
		}
		if (this.mTableBlind > 1L) {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.BON_CHAN, (long)this.CurrentKoinClick);
		}
		else {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.BON_CHAN, this.mTableBlind * this.mCurrentDefaultKoin);
		}
	}
	
	public void Button4LeClick() {
		
		Debug.Log ("4 Le Click");
		if (!this.mGamePlaying) {
			return;
		}
		if (this.mTableBlind > 1L) {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.BON_LE, (long)this.CurrentKoinClick);
		}
		else {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.BON_LE, this.mTableBlind * this.mCurrentDefaultKoin);
		}
	}
	
	public void Button1Le3ChanClick() {
		if (!this.mGamePlaying) {
			return;
		}
		if (this.mTableBlind > 1L) {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.MOT_LE_BA_CHAN, (long)this.CurrentKoinClick);
		}
		else {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.MOT_LE_BA_CHAN, this.mTableBlind * this.mCurrentDefaultKoin);
		}
	}
	
	/// <summary>
	/// Sends a request to become host. The button itself is hidden by events 8, 201 and 354.
	/// </summary>
	public void ButtonLamCaiClick() {
		RallatorContext.GetInstance().session.lamcai();
	}
	
	/// <summary>
	/// Gated on mMePlaying rather than mGamePlaying; event 201 sets both true and event 14 clears
	/// both.
	/// </summary>
	public void Button3Le1ChanClick() {
		if (!this.mMePlaying) {
			return;
		}
		if (this.mTableBlind > 1L) {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.BA_LE_MOT_CHAN, (long)this.CurrentKoinClick);
		}
		else {
			RallatorContext.GetInstance().session.setXocdiaDeposit(XocdiaDeposit.BA_LE_MOT_CHAN, this.mTableBlind * this.mCurrentDefaultKoin);
		}
	}
	
	protected void XocdiaKetqua(CommonVectorValue proto) {
		List<int> results = new List<int>();
		List<long> lstIntValue = proto.lstIntValue;
		int countChan = 0;
		int countLe = 0;
		for (int i = 2; i < lstIntValue.Count; i++) {
			long countChanLong = lstIntValue[0];
			long countLeLong = lstIntValue[1];
			countChan = (int)countChanLong;
			countLe = (int)countLeLong;
			results.Add((int)lstIntValue[i]);
		}
	}
	
	/// <summary>
	/// The outcome point is read from the first result entry, so an empty result list throws
	/// ArgumentOutOfRangeException. Both coroutines start in the same frame and rely on their
	/// delays to keep order.
	/// </summary>
	protected void XocdiaTinhdiem(GambResultResponse proto) {
		List<GambPlayerResult> lstResult = proto.lstResult;
		int point = lstResult[0].point;
		int tlThoi = lstResult[0].tlThoi;
		this.KetQuaChanLe(point);
		base.StartCoroutine(this.XocdiaKetquaMoney(point));
		base.StartCoroutine(this.ShowGameResult(proto.lstResult));
	}
	
	protected IEnumerator XocdiaKetquaFinalMoney(int point) {
		yield return new WaitForSeconds(2.5f);
		this.Reset();
		List<int> win = new List<int>();
		switch (point){
		case 0:
			win.Add(TYPE_CHAN);
			win.Add(TYPE_4RED);
			break;
		case 1:
			win.Add(TYPE_LE_SRV);
			win.Add(TYPE_3DO);
			break;
		case 2:
			win.Add(TYPE_CHAN_SRV);
			win.Add(TYPE_4TRANG);
			break;
		case 3:
			win.Add(TYPE_LE_SRV);
			win.Add(TYPE_3TRANG);
			break;
		case 4:
			win.Add(TYPE_4RED);
			break;
		}
		yield break;
	}

	/// <summary>
	/// Passing POS_NHACAI as svPos starts the chip at the host avatar and leaves it out of every
	/// seat list.
	/// </summary>
	public void flyKoinFromHost(int type, int koinType, int svPos){
		FlyKoin(type,koinType,svPos);	
	}
	
		/// <summary>
		/// Point 0 pays the betChan and bet4Le slots, 1 pays betLe and bet3Le1Chan, 2 pays betChan
		/// and bet4Chan, 3 pays betLe and bet1Le3Chan, and 4 pays betChan only. Each winning chip
		/// gets a matching payout chip from the host, and losing chips fly to the host and leave
		/// the lists. For example, at point 0 a seat with two betChan chips and one betLe chip ends
		/// with four betChan chips and none in betLe.
		/// </summary>
		protected IEnumerator XocdiaKetquaMoney(int point) {
		yield return new WaitForSeconds(0.5f);
		List<int> win = new List<int>();
		// avatarHost's position is used even while the host avatar is hidden.
		Vector2 to = this.avatarHost.transform.localPosition;
		List<GameObject>[] arrChan_Temp = new List<GameObject>[9];
		List<GameObject>[] arrLe_Temp = new List<GameObject>[9];
		List<GameObject>[] arr4Trang_Temp = new List<GameObject>[9];
		List<GameObject>[] arr4Do_Temp = new List<GameObject>[9];
		List<GameObject>[] arr3Trang_Temp = new List<GameObject>[9];
		List<GameObject>[] arr3Do_Temp = new List<GameObject>[9];
		switch (point){
		case 0:
			win.Add(TYPE_CHAN_SRV);
			win.Add(TYPE_4DO);
			for (int i=0;i<9;i++){
				arrChan_Temp[i] = new List<GameObject>();
				arrLe_Temp[i] = new List<GameObject>();
				arr4Trang_Temp[i] = new List<GameObject>();
				arr4Do_Temp[i] = new List<GameObject>();
				arr3Trang_Temp[i] = new List<GameObject>();
				arr3Do_Temp[i] = new List<GameObject>();
				foreach (GameObject o in arrChan[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						
						// FlyKoin with POS_NHACAI adds nothing to arrChan, so the list being
						// enumerated is not changed. Payouts collect in the temp list and are
						// appended after the loops, because adding to a List inside its own
						// foreach throws.
						GameObject go = FlyKoin(TYPE_CHAN_SRV,kf.mKoinType,-1);
						arrChan_Temp[i].Add(go);
					}
				}
				foreach (GameObject o in arrLe[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						// Moved without the true flag. The chip stays referenced by arrBoardBlind,
						// which event 201 destroys, after its slot list is cleared.
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr4Trang[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr4Do[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						GameObject go = FlyKoin(TYPE_4DO,kf.mKoinType,-1);
						arr4Do_Temp[i].Add(go);
					}
				}
				foreach (GameObject o in arr3Trang[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr3Do[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				
				arrChan[i].AddRange(arrChan_Temp[i]);
				arrLe[i].Clear();
				arr4Trang[i].Clear();
				arr4Do[i].AddRange(arr4Do_Temp[i]);
				arr3Do[i].Clear();
				arr3Trang[i].Clear();
			}
			
			break;
		case 1:
			win.Add(TYPE_LE_SRV);
			win.Add(TYPE_3DO);
			for (int i=0;i<9;i++){
				arrChan_Temp[i] = new List<GameObject>();
				arrLe_Temp[i] = new List<GameObject>();
				arr4Trang_Temp[i] = new List<GameObject>();
				arr4Do_Temp[i] = new List<GameObject>();
				arr3Trang_Temp[i] = new List<GameObject>();
				arr3Do_Temp[i] = new List<GameObject>();
				foreach (GameObject o in arrChan[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arrLe[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						GameObject go = FlyKoin(TYPE_LE_SRV,kf.mKoinType,-1);
						arrLe_Temp[i].Add(go);
					}
				}
				foreach (GameObject o in arr4Trang[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr4Do[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr3Trang[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr3Do[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						GameObject go = FlyKoin(TYPE_3DO,kf.mKoinType,-1);
						arr3Do_Temp[i].Add(go);
					}
				}
				
				arrChan[i].Clear();
				arrLe[i].AddRange(arrLe_Temp[i]);
				arr4Trang[i].Clear();
				arr4Do[i].Clear();
				arr3Do[i].AddRange(arr3Do_Temp[i]);
				arr3Trang[i].Clear();	
			}
			break;
		case 2:
			win.Add(TYPE_CHAN_SRV);
			win.Add(TYPE_4TRANG);
			for (int i=0;i<9;i++){
				arrChan_Temp[i] = new List<GameObject>();
				arrLe_Temp[i] = new List<GameObject>();
				arr4Trang_Temp[i] = new List<GameObject>();
				arr4Do_Temp[i] = new List<GameObject>();
				arr3Trang_Temp[i] = new List<GameObject>();
				arr3Do_Temp[i] = new List<GameObject>();
				foreach (GameObject o in arrChan[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						GameObject go = FlyKoin(TYPE_CHAN_SRV,kf.mKoinType,-1);
						arrChan_Temp[i].Add(go);
					}
				}
				foreach (GameObject o in arrLe[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr4Trang[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						GameObject go = FlyKoin(TYPE_4TRANG,kf.mKoinType,-1);
						arr4Trang_Temp[i].Add(go);
					}
				}
				foreach (GameObject o in arr4Do[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr3Trang[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr3Do[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				
				arrChan[i].AddRange(arrChan_Temp[i]);
				arrLe[i].Clear();
				arr3Do[i].Clear();
				arr4Do[i].Clear();
				arr3Trang[i].Clear();
				arr4Trang[i].AddRange(arr4Trang_Temp[i]);
			}
			break;
		case 3:
			win.Add(TYPE_LE_SRV);
			win.Add(TYPE_3TRANG);
			for (int i=0;i<9;i++){
				arrChan_Temp[i] = new List<GameObject>();
				arrLe_Temp[i] = new List<GameObject>();
				arr4Trang_Temp[i] = new List<GameObject>();
				arr4Do_Temp[i] = new List<GameObject>();
				arr3Trang_Temp[i] = new List<GameObject>();
				arr3Do_Temp[i] = new List<GameObject>();
				foreach (GameObject o in arrChan[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arrLe[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						GameObject go = FlyKoin(TYPE_LE_SRV,kf.mKoinType,-1);
						arrLe_Temp[i].Add(go);
					}
				}
				foreach (GameObject o in arr4Trang[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr4Do[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr3Trang[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						GameObject go = FlyKoin(TYPE_3TRANG,kf.mKoinType,-1);
						arr3Trang_Temp[i].Add(go);
					}
				}
				foreach (GameObject o in arr3Do[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				arrChan[i].Clear();
				arrLe[i].AddRange(arrLe_Temp[i]);
				arr3Do[i].Clear();
				arr4Do[i].Clear();
				arr4Trang[i].Clear();
				arr3Trang[i].AddRange(arr3Trang_Temp[i]);
			}
			break;
		case 4:
			win.Add(TYPE_4RED);
			for (int i=0;i<9;i++){
				arrChan_Temp[i] = new List<GameObject>();
				arrLe_Temp[i] = new List<GameObject>();
				arr4Trang_Temp[i] = new List<GameObject>();
				arr4Do_Temp[i] = new List<GameObject>();
				arr3Trang_Temp[i] = new List<GameObject>();
				arr3Do_Temp[i] = new List<GameObject>();
				foreach (GameObject o in arrChan[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						GameObject go = FlyKoin(TYPE_CHAN_SRV,kf.mKoinType,-1);
						arrChan_Temp[i].Add(go);
					}
				}
				foreach (GameObject o in arrLe[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr4Trang[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr4Do[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr3Trang[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				foreach (GameObject o in arr3Do[i])
				{
					if (o != null)
					{
						KoinFly kf = o.GetComponent<KoinFly>();
						kf.Move(to, 0.5f);
					}
				}
				
				arrChan[i].AddRange(arrChan_Temp[i]);
				arrLe[i].Clear();
				arr3Do[i].Clear();
				arr4Do[i].Clear();
				arr4Trang[i].Clear();
				arr3Trang[i].Clear();
			}
			break;
		}
		
		// Starts even for a point outside 0..4, in which case no chip has moved and every chip
		// still in the lists flies to its seat.
		base.StartCoroutine( flyKoinToWinner());
	}
	
	/// <summary>
	/// After 1.5 s, every chip still in the slot lists (winners' originals plus payouts) flies to
	/// the seat it is filed under. Seat 0 resolves to the koin board in GetAvatarScreenPosition.
	/// </summary>
	protected IEnumerator flyKoinToWinner(){
		
		yield return new WaitForSeconds(1.5f);
		for (int i = 0; i < 9; i++) {
			Vector2 to = this.GetAvatarScreenPosition(i);
			foreach (GameObject o in arrChan[i])
			{
				if (o != null)
				{
					KoinFly kf = o.GetComponent<KoinFly>();
					kf.Move(to, 0.5f);
				}
			}
			foreach (GameObject o in arrLe[i])
			{
				if (o != null)
				{
					KoinFly kf = o.GetComponent<KoinFly>();
					kf.Move(to, 0.5f);
				}
			}
			foreach (GameObject o in arr4Trang[i])
			{
				if (o != null)
				{
					KoinFly kf = o.GetComponent<KoinFly>();
					kf.Move(to, 0.5f);
				}
			}
			foreach (GameObject o in arr4Do[i])
			{
				if (o != null)
				{
					KoinFly kf = o.GetComponent<KoinFly>();
					kf.Move(to, 0.5f);
				}
			}
			foreach (GameObject o in arr3Trang[i])
			{
				if (o != null)
				{
					KoinFly kf = o.GetComponent<KoinFly>();
					kf.Move(to, 0.5f);
				}
			}
			foreach (GameObject o in arr3Do[i])
			{
				if (o != null)
				{
					KoinFly kf = o.GetComponent<KoinFly>();
					kf.Move(to, 0.5f);
				}
			}
		}
		
		base.StartCoroutine (clearBoard());
		
	}
	
	/// <summary>
	/// One second later all tracked chips are destroyed and every list is emptied, so the next
	/// round starts from empty slot lists.
	/// </summary>
	protected IEnumerator clearBoard(){
		yield return new WaitForSeconds(1f);
		for (int i = 0; i < 9; i++) {
			foreach (GameObject go in arrChan[i]){
				Destroy (go);
			}
			foreach (GameObject go in arrLe[i]){
				Destroy (go);
			}
			foreach (GameObject go in arr4Trang[i]){
				Destroy (go);
			}
			foreach (GameObject go in arr4Do[i]){
				Destroy (go);
			}
			foreach (GameObject go in arr3Trang[i]){
				Destroy (go);
			}
			foreach (GameObject go in arr3Do[i]){
				Destroy (go);
			}
			arrLe[i].Clear ();
			arrChan[i].Clear ();
			arr3Do[i].Clear();
			arr4Do[i].Clear();
			arr4Trang[i].Clear();
			arr3Trang[i].Clear();
		}
	}
	
	/// <summary>
	/// Shows the result on the bat, plays the result effect 120 units up, and highlights the same
	/// slots XocdiaKetquaMoney pays for that point. Reset at the next round start restores the
	/// normal sprites.
	/// </summary>
	protected void KetQuaChanLe(int point) {
		bat.GetComponent<XocdiaVIew>().ShowChanle(point);
		switch (point) {
		case 0:
			mEffect.AddOnEffectStateWithY("xd_tutudenchan",120);
			this.bet4Le.GetComponent<UISprite>().spriteName = focus_bet;
			this.betChan.GetComponent<UISprite>().spriteName = focus_bet;
			break;
		case 1:
			mEffect.AddOnEffectStateWithY("xd_batham_le",120);
			this.bet3Le1Chan.GetComponent<UISprite>().spriteName = focus_bet;
			this.betLe.GetComponent<UISprite>().spriteName = focus_bet;
			break;
		case 2:
			mEffect.AddOnEffectStateWithY("xd_tututrangchan",120);
			this.bet4Chan.GetComponent<UISprite>().spriteName = focus_bet;
			this.betChan.GetComponent<UISprite>().spriteName = focus_bet;
			break;
		case 3:
			mEffect.AddOnEffectStateWithY("xd_batrang_le",120);
			this.bet1Le3Chan.GetComponent<UISprite>().spriteName = focus_bet;
			this.betLe.GetComponent<UISprite>().spriteName = focus_bet;
			break;
		case 4:
			mEffect.AddOnEffectStateWithY("xd_xapdoi_chan",120);
			this.betChan.GetComponent<UISprite>().spriteName = focus_bet;
			break;
		}
	}
	
	/// <summary>
	/// Zeroes all twelve labels and restores every slot sprite. Event 201 calls it before the new
	/// round starts.
	/// </summary>
	protected void Reset() {
		this.SumMoneyChan.text = "0"; 
		this.SumMoneyLe.text = "0";
		this.SumMoney4Chan.text = "0";
		this.SumMoney4Le.text = "0";
		this.SumMoney1Le3Chan.text = "0";
		this.SumMoney3Le1Chan.text = "0";
		this.MyMoneyChan.text = "0";
		this.MyMoneyLe.text = "0";
		this.MyMoney4Chan.text = "0";
		this.MyMoney4Le.text = "0";
		this.MyMoney1Le3Chan.text = "0";
		this.MyMoney3Le1Chan.text = "0";
		this.bet4Le.GetComponent<UISprite>().spriteName = normal_bet;
		this.betChan.GetComponent<UISprite>().spriteName = normal_bet;
		this.bet3Le1Chan.GetComponent<UISprite>().spriteName = normal_bet;
		this.betLe.GetComponent<UISprite>().spriteName = normal_bet;
		this.bet4Chan.GetComponent<UISprite>().spriteName = normal_bet;
		this.bet1Le3Chan.GetComponent<UISprite>().spriteName = normal_bet;
	}
	
	/// <summary>
	/// Payload: indices 0-5 are slot totals, 6-11 are the local player's amounts, 12 is the
	/// bettor's server position, 13 the bet type, 14 the amount and 15 the bettor's new balance.
	/// The bettor's balance is updated before their chips fly.
	/// </summary>
	protected void Bet(CommonVectorValue proto) {
		//chan le 4t 4d 3t 3d
		List<long> lstIntValue = proto.lstIntValue;
		List<long> lstBetMe = new List<long>();
		List<long> lstBetTotal = new List<long>();
		for(int i=0;i<=5;i++){
			lstBetTotal.Add( lstIntValue[i]);	
		}
		for (int i=6;i<12;i++){
			lstBetMe.Add(lstIntValue[i]);
		}
		this.SumMoneyChan.text = RallatorUtil.FormatCurrency(lstBetTotal[0]);
		this.SumMoneyLe.text = RallatorUtil.FormatCurrency(lstBetTotal[1]);
		this.SumMoney4Chan.text = RallatorUtil.FormatCurrency(lstBetTotal[2]);
		this.SumMoney4Le.text = RallatorUtil.FormatCurrency(lstBetTotal[3]);
		this.SumMoney1Le3Chan.text = RallatorUtil.FormatCurrency(lstBetTotal[4]);
		this.SumMoney3Le1Chan.text = RallatorUtil.FormatCurrency(lstBetTotal[5]);
		this.MyMoneyChan.text = RallatorUtil.FormatCurrency(lstBetMe[0]);
		this.MyMoneyLe.text = RallatorUtil.FormatCurrency(lstBetMe[1]);
		this.MyMoney4Chan.text = RallatorUtil.FormatCurrency(lstBetMe[2]);
		this.MyMoney4Le.text = RallatorUtil.FormatCurrency(lstBetMe[3]);
		this.MyMoney1Le3Chan.text = RallatorUtil.FormatCurrency(lstBetMe[4]);
		this.MyMoney3Le1Chan.text = RallatorUtil.FormatCurrency(lstBetMe[5]);
		long svPos = lstIntValue[ ACTION_BAN_LE];
		long betType = lstIntValue[13];
		long betAmount = lstIntValue[14];

		long balance = lstIntValue[15];
		SetMoneyForPlayer((int)svPos, balance);
		
		// Splits the bet amount into as few chips as possible, largest first, each step working on
		// what the larger chips left. With a blind of 1 and an amount of 76 this gives one 50x
		// chip (50), two 10x (20), one 5x (5) and one 1x (1). Any remainder below the
		// smallest chip is dropped by integer division and gets no chip. The blind must be
		// non-zero on this branch, because long division by zero throws.
		long countX50 = 0, countX10 = 0, countX5 = 0, countX1 = 0;
		if(mTableBlind<=1L){
			countX50 = betAmount / (50*mTableBlind);
			countX10 = ((betAmount - countX50*50*mTableBlind) / (10*mTableBlind));
			countX5 = ((betAmount - countX50*50*mTableBlind - countX10*10*mTableBlind)/(5*mTableBlind));
			countX1 = ((betAmount - countX50*50*mTableBlind - countX10*10*mTableBlind-countX5*5*mTableBlind )/mTableBlind);
		}else{
			// Fixed denominations for large-blind tables, used the same way. For example,
			// 6,205,000 gives one 5,000,000 chip, one 1,000,000, two 100,000 and one 5,000.
			countX50 = betAmount / 5000000;
			countX10 = ((betAmount - countX50*5000000) / (1000000));
			countX5 = ((betAmount - countX50*5000000 - countX10*1000000)/(100000));
			countX1 = ((betAmount - countX50*5000000 - countX10*1000000-countX5*100000 )/5000);
		}

		// Chips fly largest first, and each one is a separate object filed under the bettor's
		// seat. Small denominations make many objects; for example, 49 at a blind of 1 becomes
		// nine chips.
		for (long i = 0; i < countX50; i += 1L) {
			this.FlyKoin((int)betType, DEFAULT_X50, (int)svPos);
		}
		for (long i = 0; i < countX10; i ++) {
			this.FlyKoin((int)betType, DEFAULT_X10, (int)svPos);
		}
		for (long i = 0; i < countX5; i ++) {
			this.FlyKoin((int)betType, DEFAULT_X5, (int)svPos);
		}
		for (long i = 0; i < countX1; i ++) {
			this.FlyKoin((int)betType, DEFAULT_X1, (int)svPos);
		}
	}
	
	/// <summary>
	/// Creates one chip under gameplay, files it under the owner's seat and slot (unless the owner
	/// is the host) and animates it into the slot. An unknown server position makes myPos -1, and
	/// indexing the seat arrays with it throws IndexOutOfRangeException. An unknown type leaves
	/// slotPos at zero but still files the chip in arrBoardBlind.
	/// </summary>
	protected GameObject FlyKoin(int type, int koinType, int svPos) {
		
		UnityEngine.Object prefab = Resources.Load("Koin", typeof(UnityEngine.Object));
		GameObject gameObject = NGUITools.AddChild(this.gameplay, (GameObject)prefab);
		// slotPos is the destination slot and to is the starting point.
		Vector2 slotPos = Vector2.zero;
		Vector2 to = Vector2.zero;
		int myPos = getClientPosFromSvPos(svPos);
		string spriteName = string.Empty;
		switch (type) {
		case TYPE_CHAN_SRV:
			slotPos = (Vector2)this.betChan.transform.localPosition;
			if(svPos != POS_NHACAI){
				this.arrChan[myPos].Add(gameObject);	
			}
			break;
		case TYPE_LE_SRV:
			slotPos = (Vector2)this.betLe.transform.localPosition;
			if(svPos != POS_NHACAI){
				this.arrLe[myPos].Add(gameObject);	
			}
			break;
		case TYPE_4TRANG:
			slotPos = (Vector2)this.bet4Chan.transform.localPosition;
			if(svPos != POS_NHACAI){
				this.arr4Trang[myPos].Add(gameObject);	
			}
			break;
		case TYPE_4DO:
			slotPos = (Vector2)this.bet4Le.transform.localPosition;
			if(svPos != POS_NHACAI){
				this.arr4Do[myPos].Add(gameObject);	
			}
			break;
		case TYPE_3TRANG:
			slotPos = (Vector2)this.bet1Le3Chan.transform.localPosition;
			if(svPos != POS_NHACAI){
				this.arr3Trang[myPos].Add(gameObject);	
			}
			break;
		case TYPE_3DO:
			slotPos = (Vector2)this.bet3Le1Chan.transform.localPosition;
			if(svPos != POS_NHACAI){
				this.arr3Do[myPos].Add(gameObject);
			}
			break;
		}

		// Each start position picked here is replaced by the owner branch below in every case, so
		// in effect this switch only chooses the chip sprite.
		switch (koinType) {
		case DEFAULT_X1:
			to = (Vector2)this.mPotX1.transform.localPosition;
			spriteName = "chip_5";
			break;
		case DEFAULT_X5:
			to = (Vector2)this.mPotX5.transform.localPosition;
			spriteName = "chip_25";
			break;
		case DEFAULT_X10:
			to = (Vector2)this.mPotX10.transform.localPosition;
			spriteName = "chip_50";
			break;
		case DEFAULT_X50:
			to = (Vector2)this.mPotX50.transform.localPosition;
			spriteName = "chip_100";
			break;
		}
		if (svPos == POS_NHACAI) {
			to = (Vector2)this.avatarHost.transform.localPosition;
		}
		else if (!this.IsMe(svPos)) {
			int clientPos = base.mapServerPosToClientPos[svPos];
			to = this.GetAvatarScreenPosition(clientPos);
		}
		else {
			to = new Vector2(this.mBoardKoin.transform.localPosition.x + this.SCREEN_WIDTH / 2f, this.mBoardKoin.transform.localPosition.y);	
		}
		if(svPos != POS_NHACAI){
			this.arrBoardBlind[myPos].Add(gameObject);	
		}
		// Random offset within ±60 horizontally and ±30 vertically of the slot centre, so chips in
		// one slot do not stack exactly.
		Vector2 jitter = new Vector2(UnityEngine.Random.Range(-this.BOX_WIDTH / 2f, this.BOX_WIDTH / 2f), UnityEngine.Random.Range(-this.BOX_HEIGHT / 2f + 20f, this.BOX_HEIGHT / 2f - 20f));
		gameObject.GetComponent<UISprite>().spriteName = spriteName;
		gameObject.transform.localPosition = to;
		KoinFly kf = gameObject.GetComponent<KoinFly>();
		// The KoinFly fields are filled before Move; XocdiaKetquaMoney later reads mKoinType to
		// give payouts the same denomination.
		kf.mFromPlayerIndex = svPos;
		kf.mXocdia = type;
		kf.mKoinType = koinType;
		kf.Move(slotPos + jitter, 0.5f);
		return gameObject;
	}
	
	
	
	/// <summary>
	/// Returns early if X1 is already chosen. The fixed amounts (5,000 to 5,000,000) are set
	/// whatever the blind, but they are only sent on tables with a blind above 1.
	/// </summary>
	public void ButtonKoinX1Click() {
		if (this.mCurrentDefaultKoin == DEFAULT_X1) {
			return;
		}
		this.CurrentKoinClick = 5000;
		this.mCurrentDefaultKoin = DEFAULT_X1;
		this.mPotX1.GetComponent<UIButton>().normalSprite = "chip_5_hv";
		this.mPotX5.GetComponent<UIButton>().normalSprite = "chip_25";
		this.mPotX10.GetComponent<UIButton>().normalSprite = "chip_50";
		this.mPotX50.GetComponent<UIButton>().normalSprite = "chip_100";
	}
	
	//update button koin 1 5 10 50
	public void ButtonKoinX5Click() {
		if (this.mCurrentDefaultKoin == DEFAULT_X5) {
			return;
		}
		this.CurrentKoinClick = 100000;
		this.mPotX1.GetComponent<UIButton>().normalSprite = "chip_5";
		this.mPotX5.GetComponent<UIButton>().normalSprite = "chip_25_hv";
		this.mPotX10.GetComponent<UIButton>().normalSprite = "chip_50";
		this.mPotX50.GetComponent<UIButton>().normalSprite = "chip_100";
		this.mCurrentDefaultKoin = DEFAULT_X5;
	}
	
	public void ButtonKoinX10Click() {
		if (this.mCurrentDefaultKoin == DEFAULT_X10) {
			return;
		}
		this.CurrentKoinClick = 1000000;
		this.mPotX1.GetComponent<UIButton>().normalSprite = "chip_5";
		this.mPotX5.GetComponent<UIButton>().normalSprite = "chip_25";
		this.mPotX10.GetComponent<UIButton>().normalSprite = "chip_50_hv";
		this.mPotX50.GetComponent<UIButton>().normalSprite = "chip_100";
		this.mCurrentDefaultKoin = DEFAULT_X10;
	}
	
	public void ButtonKoinX50Click() {
		if (this.mCurrentDefaultKoin == DEFAULT_X50) {
			return;
		}
		this.CurrentKoinClick = 5000000;
		this.mPotX1.GetComponent<UIButton>().normalSprite = "chip_5";
		this.mPotX5.GetComponent<UIButton>().normalSprite = "chip_25";
		this.mPotX10.GetComponent<UIButton>().normalSprite = "chip_50";
		this.mPotX50.GetComponent<UIButton>().normalSprite = "chip_100_hv";
		this.mCurrentDefaultKoin = DEFAULT_X50;
	}
	
	/// <summary>
	/// Starts the bet timer directly, without any server event.
	/// </summary>
	public void TestTime() {
		this.RunTime();
	}
	
	/// <summary>
	/// True only when the local user's entry sits at that server position. POS_NHACAI and unlisted
	/// positions give false.
	/// </summary>
	protected  bool IsMe(int pos)
	{
		foreach (BasePlayer item in mArrXdPlayer)
		{
			if (item.username ==  RallatorContext.GetInstance().username && item.serverPos == pos)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Client positions 3 to 6 use the avatar position as is. Positions 1 and 2 add the right
	/// anchor's offset and 7 and 8 add the left anchor's. Position 0 resolves to the local koin
	/// board plus the right anchor. Any other position, including -1, returns the origin.
	/// </summary>
	public Vector2 GetAvatarScreenPosition(int clientPos) {
		if (clientPos == 4 || clientPos == 5 || clientPos == 6 || clientPos == 3){
			GameObject gameObject = (GameObject)this.mapClientPosToAvatar[clientPos];
			if (gameObject == null) {
				return new Vector2(0f, 0f);
			}
			return (Vector2)gameObject.transform.localPosition;
		}
		else if (clientPos == 1 || clientPos == 2) {
			UIAnchor anchor = base.transform.Find("PanelAvatar/AnchorRight").GetComponent<UIAnchor>();
			GameObject goAvatar = (GameObject)this.mapClientPosToAvatar[clientPos];
			if (goAvatar == null) {
				return new Vector2(0f, 0f);
			}
			return (Vector2)(goAvatar.transform.localPosition + anchor.transform.localPosition);
		}
		else if (clientPos == 8 || clientPos == 7) {
			UIAnchor anchor = base.transform.Find("PanelAvatar/AnchorLeft").GetComponent<UIAnchor>();
			GameObject goAvatar = (GameObject)this.mapClientPosToAvatar[clientPos];
			if (goAvatar == null) {
				return new Vector2(0f, 0f);
			}
			return (Vector2)(goAvatar.transform.localPosition + anchor.transform.localPosition);
		}
		else {
			if (clientPos == 0) {
				UIAnchor anchor = base.transform.Find("PanelAvatar/AnchorRight").GetComponent<UIAnchor>();
				return (Vector2)(this.mBoardKoin.transform.localPosition + anchor.transform.localPosition);
			}
			return new Vector2(0f, 0f);
		}
	}
	
	/// <summary>
	/// Returns -1 when no player has that server position.
	/// </summary>
	public int getClientPosFromSvPos(int svPos){
		foreach (BasePlayer item in mArrXdPlayer)
		{
			if (item.serverPos == svPos)
			{
				return item.clientPos;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Updates the visible balance (the koin board for the local player, the avatar for others) and
	/// then writes the value into every listed player at that server position.
	/// </summary>
	public void SetMoneyForPlayer(int svPos, long money) {
		if (IsMe(svPos)) {
			this.mBoardKoin.transform.Find("Label").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(money);
		}
		else {
			int clientPos = getClientPosFromSvPos(svPos);
			GameObject gameObject = (GameObject)this.mapClientPosToAvatar[clientPos];
			if (gameObject != null) {
				AvatarScript avatarScript = gameObject.GetComponent<AvatarScript>();
				avatarScript.SetKoin(money);
			}
		}
		foreach (XocdiaPlayer item in mArrXdPlayer)
		{
			if (item.serverPos == svPos )
			{
				item.balance = money;
			}
		}
	}
	
	/// <summary>
	/// A zero amount shows nothing. Gains use the yellow label and losses the grey one, and the
	/// label rises from 80 below the avatar to 80 above it, clamped 10 units inside a 640-unit-high
	/// screen. For example, an avatar at y 280 with a 30-high label gives toY 360, which is clamped
	/// to 295.
	/// </summary>
	public void AddKoinEffectToPos(int clientPos, long koin, float yOffset) {
		if (koin == 0L) {
			return;
		}
		string resourceName = (koin >= 0L) ? "LabelKoinYellow" : "LabelKoinGrey";
		UnityEngine.Object prefab = Resources.Load(resourceName, typeof(UnityEngine.Object));
		GameObject gameObject = NGUITools.AddChild(base.gameObject, (GameObject)prefab);
		LabelKoinScript labelScript = gameObject.GetComponent<LabelKoinScript>();
		labelScript.SetKoin(koin);
		Vector2 avatarScreenPosition = this.GetAvatarScreenPosition(clientPos);
		float fromX = avatarScreenPosition.x;
		float toX = fromX;
		float fromY = avatarScreenPosition.y - 80f;
		float toY = avatarScreenPosition.y + 80f;
		float margin = 10f;
		Vector2 labelSize = labelScript.GetLabelSize();
		float labelWidth = labelSize.x;
		float labelHeight = labelSize.y;
		float screenHeight = 640f;
		float screenWidth = 640f * UICamera.mainCamera.aspect;
		if (fromX - labelWidth / 2f - margin < -screenWidth / 2f) {
			fromX = -screenWidth / 2f + labelWidth / 2f + margin;
			toX = fromX;
		}
		if (fromX + labelWidth / 2f + margin > screenWidth / 2f) {
			fromX = screenWidth / 2f - labelWidth / 2f - margin;
			toX = fromX;
		}
		if (fromY - labelHeight / 2f - margin < -screenHeight / 2f) {
			fromY = -screenHeight / 2f + labelHeight / 2f + margin;
		}
		if (fromY + labelHeight / 2f + margin > screenHeight / 2f) {
			fromY = screenHeight / 2f - labelHeight / 2f - margin;
		}
		if (toY - labelHeight / 2f - margin < -screenHeight / 2f) {
			toY = -screenHeight / 2f + labelHeight / 2f + margin;
		}
		if (toY + labelHeight / 2f + margin > screenHeight / 2f) {
			toY = screenHeight / 2f - labelHeight / 2f - margin;
		}
		// The offset is added after clamping, so a non-zero yOffset can push the label past the
		// margin.
		fromY += yOffset;
		toY += yOffset;
		labelScript.Move(new Vector2(fromX, fromY), new Vector2(toX, toY));
	}

	/// <summary>
	/// Pairs a seat position with the chip objects placed for it; AddKoin appends one chip.
	/// </summary>
	public class KoinBet {
		public int pos;
		public List<GameObject> money = new List<GameObject>();
		public KoinBet(int pos) {
			this.pos = pos;
		}
		public void AddKoin(GameObject go) {
			money.Add(go);
		}
	}
}
