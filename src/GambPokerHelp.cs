/*
 * Runs a scripted, click-through poker tutorial on a table scene, and also carries the seat,
 * buy-in, avatar and end-of-match helpers of a live table. Start builds the action, deck and
 * effect panels and then runs Step_1. After that, ButtonNextClick and ButtonPreviousClick move
 * currentStep by one and start the matching Step_N coroutine. Each step writes a help line through
 * SetTxtHelp, deals fixed card ids through mDeck, moves chips and sets avatar labels and balances.
 * The onAutoRun flag acts as a lock: a click sets it and the running step clears it as its last
 * statement, so clicks made while a step is animating are dropped. From step 8 to step 12 the
 * tutorial's call and raise buttons also advance the script, and step 14 leaves the tutorial by
 * joining a random table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using rallator.proto;
using System;
using Object = UnityEngine.Object;

public class GambPokerHelp : BaseScene
{
	String HELP_PART_1;
	String HELP_PART_2;
	String HELP_PART_3;
	String HELP_PART_4;
	String HELP_PART_5;
	String HELP_PART_6;
	String HELP_PART_7;
	String HELP_PART_7_1;
	String HELP_PART_8;
	String HELP_PART_8_1;
	String HELP_PART_8_2;
	String HELP_PART_8_3;
	String HELP_PART_9;
	String HELP_PART_9_1;
	String HELP_PART_9_2;
	String HELP_PART_9_3;
	String HELP_PART_10;
	String HELP_PART_10_1;
	String HELP_PART_10_2;
	String HELP_PART_12;
	String HELP_PART_12_1;
	String HELP_PART_12_2;

	String USER_TEST_1 = "Linh";
	String USER_TEST_2 = "Vinh";

	private const int DEPTH_CARD_6h =10;
	private const int DEPTH_EFFECT =11;
	private const int BOX_CONFIRM_QUIT =1;
	public int PADDING_BOTTOM =50;
	public int PADDING_TOP =10;
	public int PADDING_LEFT =10;
	public int PADDING_RIGHT =10;
	
	protected EffectPokerPanel mEffect;
	protected ActionButtonGroup mActionBtnGroup;
	public string PREFIX_AVATAR="Avatar_";

	/// <summary>
	/// Ten hand-category labels, ordered from the weakest hand to the strongest.
	/// </summary>
	public List<string> types = new List<string>(new string[]{"Bài cao", "Một đôi", "Hai đôi", "Ba lá", "Sảnh", "Đồng chất", "Cù lũ", "Tứ quý", "Sảnh đồng chất", "Sảnh chúa"});

	/// <summary>
	/// Seated players, searched by GetPlayer, GetPlayerUsername, ShowSittingChoice and
	/// PokerPlayerStandUp; GetPlayer returns null while the list is null.
	/// </summary>
	protected ArrayList mArrPokerPlayer;
	public long mBlind;
	public PokerDeck mDeck;
	public long bigBlind;
	private const int DEPTH_ACTION_PANEL = 20;
	/// <summary>
	/// Events held back by OnDispatch while onQueue is true; DoActionQueue replays them in arrival
	/// order.
	/// </summary>
	public List<KEvent> eventsQueue =new List<KEvent>();

	/// <summary>
	/// GROUP ACTION.
	/// </summary>
	public const int GROUP_TEST = 7;
	/// <summary>
	/// Group id of the fold/call/raise buttons made by CreateActionGroup. Its value 0 equals
	/// ACTION_FOLD, which is why the steps can pass ACTION_FOLD wherever a group or pot index is
	/// expected.
	/// </summary>
	public const int GROUP_PLAY = 0;
	public const int GROUP_NONE = -1;
	public const int GROUP_WAITING = 1; 

	/// <summary>
	/// ACTION in GROUP
	/// </summary>
	public const int ACTION_TEST = 11;
	public const int ACTION_TEST_CHIA_BAI = 12;

	/// <summary>
	/// Button ids that ButtonActionClick switches on; CreateActionGroup assigns them in this order.
	/// </summary>
	public const int ACTION_FOLD =0;
	public const int ACTION_CHECK_OR_CALL =1;
	public const int ACTION_RAISE_OR_BET =2;
	public const int ACTION_OK =3;

	
	/// <summary>
	/// Position cua 3 vi tri tux ser(6h, 3h,12h ) len tren man hinh (0,7,5)
	/// </summary>
	public const int POS_6H = 0;
	/// <summary>
	/// Server seats used by the script. The user is seat 0, and since srv6hPos also defaults to 0,
	/// GetAvatarPokerScreenPosition maps seat 0 to the 6h avatar, seat 5 to the 12h avatar and seat
	/// 7 to the 3h avatar.
	/// </summary>
	int POS_US_1=0;
	int POS_US_2=5; //12h
	int POS_US_3=7;
	
	/// <summary>
	/// Server action codes that GetActionName turns into display labels; ACT_CONTINUE has no label
	/// there.
	/// </summary>
	public const int ACT_SMALL_BLIND =1;
	public const int ACT_BIG_BLIND =2;
	public const int ACT_CHECK =3;
	public const int ACT_CALL =4;
	public const int ACT_BET =5;
	public const int ACT_RAISE =6;
	public const int ACT_FOLD =7;
	public const int ACT_CONTINUE =8;

	public const String TXT_DEALER = "Dealer";
	public const String TXT_SMALL_BLIND = "Cược thấp";
	public const String TXT_BIG_BLIND = "Cược cao";
	public const String TXT_ACTION_OK = "Đồng ý";
	public const String TXT_ACTION_FOLD = "Bỏ bài";
	public const String TXT_ACTION_CHECK = "Xem bài";
	public const String TXT_ACTION_CALL = "Theo";
	public const String TXT_ACTION_RAISE = "Thêm cược";
	public const String TXT_ACTION_BET = "Cược";

	public const String TXT_ALL_IN = "Tất tay";


	//Variable
	public bool actionRaiseIsBet;
	public bool actionRaiseOrBetIsOk;
	public bool actionCallIsCheck;
	public bool onRaiseIsAllIn;
	public long minRaise;

	/// <summary>
	/// While true, OnDispatch queues incoming events instead of handling them; DoActionQueue sets
	/// it back to false.
	/// </summary>
	public bool onQueue =false;


	private GameObject ava6h;
	private GameObject ava12h;
	private GameObject ava3h;

	/// <summary>
	/// Click lock shared by both navigation buttons and ButtonActionClick. It is set when a click
	/// starts a step and cleared at the end of every Step_N.
	/// </summary>
	private bool onAutoRun =false;
	
	/// <summary>
	/// Server seat drawn at the bottom (6h) avatar. It is passed to every mDeck call so the deck
	/// can map seats to screen slots, and GetCardTypeOnDealCommon skips its work when the value is
	/// -1.
	/// </summary>
	public int srv6hPos;

	/// <summary>
	/// CommonCard3/4/5 scene objects, hidden in InitCommon and shown one at a time as Step_3 deals
	/// the first three cards, then the fourth, then the fifth.
	/// </summary>
	private GameObject goTurn1;
	private GameObject goTurn2;
	private GameObject goTurn3;

	/// <summary>
	/// Raise slider instance created by ShowPanelRaise and destroyed by HidePanelRaise; BetOrRaise
	/// advances only while it is non-null.
	/// </summary>
	private GameObject panelRaise;

	/// <summary>
	/// Starts at 1 because Start runs Step_1 directly; the navigation buttons change it by one
	/// before choosing which step to run.
	/// </summary>
	private int currentStep = 1;

	/// <summary>
	/// Fills the help lines and builds some of them from the two tutorial player names. It must run
	/// before Step_1, which reads HELP_PART_1.
	/// </summary>
	void InitText()
	{
		HELP_PART_1 = "Chào mừng bạn! Hãy cùng nhau làm quen với luật chơi cơ bản của Brarenix Poker";
		HELP_PART_2 = "Khi ván bài bắt đầu, mỗi người sẽ được chia 2 lá bài.";
		HELP_PART_3 = "Ván bài sẽ phân làm 3 vòng chia ra 5 lá bài chung (tất cả người chơi đều có thể nhìn thấy).";
		HELP_PART_4 = "Khi mở bài, ghép 5 lá trong tổng 7 lá bài để tạo thành 1 \"Poker Hand\" lớn nhất, sau đó so bài, bài ai lớn hơn sẽ thắng";
		HELP_PART_5 = "Ví dụ với ván này, bạn ghép được Poker Hand lớn nhất là Sảnh: 6 7 8 9 10.";
		HELP_PART_6 = "Sau đây giới thiệu quy trình chơi bài.";
		HELP_PART_7 = "Bắt đầu chia bài.";
		HELP_PART_7_1 = "Bài chia xong cược nhỏ nhất là 1000.";
		HELP_PART_8 = "Đến lượt bạn! 1000 Koin là số koin nhỏ nhất người chơi có thể cược. Bạn có thể chọn bỏ bài, theo cược, thêm cược. Theo cược để xem 3 lá bài chung đầu tiên.";
		HELP_PART_8 = "Đến lượt bạn! 1000 Koin là số koin nhỏ nhất người chơi có thể cược. Bạn có thể chọn bỏ bài, theo cược, thêm cược. Theo cược để xem 3 lá bài chung đầu tiên.";
		HELP_PART_8_1 = USER_TEST_1 + " Theo cược 1000 Koin.";
		HELP_PART_8_2 = USER_TEST_2 + " chọn Xem bài, vòng cược này kết thúc, số koin được để vào 3 Pot, 3 lá bài chung được chia.";
		HELP_PART_8_3 = "Bạn hiện có đôi Q, bạn có thể chọn Xem bài (không mất koin) xem sao. ";
		HELP_PART_9 = "Vòng này kết thúc, bài chung thứ 4 đã được chia, bài của bạn là 2 đôi (đô A, đô Q), cơ hội thắng khá lón.";
		HELP_PART_9_1 = USER_TEST_1 + " Thêm cược 10 K, bài cô ấy có vẻ không tồi.";
		HELP_PART_9_2 = USER_TEST_2 + " chọn Bỏ bài, đồng thời không thể lấy lại 2000 đã mất.";
		HELP_PART_9_3 = USER_TEST_1 + " có thể muốn thử bạn, 2 đôi của bạn khá lớn, bạn có thể chọn theo cược.";
		HELP_PART_10 = "Bài chung cuối cùng được chia, bài của bạn là Cù lũ.";
		HELP_PART_10_1 = USER_TEST_1 + " tiếp tục thêm cược 50 K.";
		HELP_PART_10_2 = "Bài của bạn xác suất thằng khá lớn, bấm Thêm cược và kéo lên để All-in.";
		HELP_PART_12 = USER_TEST_1 + " cũng All-in, sẽ so bài để phân định thắng thua.";
		HELP_PART_12_1 = "Cù lũ của bạn lớn hơn đôi 8 của đối phương. Chúc mừng bạn chiến thắng tất cả sô Koin trên bàn!";
		HELP_PART_12_2 = "Bạn đã tìm hiểu xong luật chơi Poker của Brarenix. Bạn đã sẵn sàng thử sức với game Poker của Brarenix chứ?";
	}
	
	/// <summary>
	/// Sets the text help.
	/// </summary>
	/// <param name="help">The help.</param>
	protected  void SetTxtHelp(String help)
	{
		// The label is looked up on every call, so a scene without TxtHelp simply shows no help
		// text instead of throwing.
		GameObject goTxtHelp =GameObject.Find ("TxtHelp");
		Debug.Log ("set txt help= " +goTxtHelp);
		if (goTxtHelp== null)
			return;
		UILabel txt = goTxtHelp.GetComponent<UILabel> ();
		txt.text =help;
	}


	public override void Start ()
	{
		// The order matters. SetupLayout creates mActionBtnGroup, which CreateActionGroup and
		// Step_1 use. InitAvatar caches the avatar objects before any step reads them. InitCommon
		// creates mDeck.
		base.Start ();
		SetupLayout ();
		InitAvatar();
		InitText ();
		CreateActionGroup ();
		InitCommon ();

		// Step_1 runs synchronously only up to its first yield, so its body actually executes
		// after the back button below has been created.
		StartCoroutine(Step_1 ());

		//create back button
		GameObject goMenuBtn = GameObject.Find("AnchorTopLeft/ButtonMenu");
		GameObject goTopLeft = GameObject.Find ("AnchorTopLeft");
		Object bback = Resources.Load("ButtonBack", typeof(Object));
		GameObject goBtnBack = NGUITools.AddChild (goTopLeft, (GameObject)bback);
		ButtonBaseScript btSCript = goBtnBack.GetComponent<ButtonBaseScript> ();
		Vector2 oldPos = goMenuBtn.transform.localPosition;
		// Places the new back button 80 units to the right of the existing menu button, at the
		// same height.
		btSCript.SetPostion (new Vector2 (oldPos.x + 80, oldPos.y));
		// Despite its name, this button opens the poker help panel through ButtonHelpClick.
		btSCript.callback = new ButtonBaseCallback (ButtonHelpClick);
	}
	
	/// <summary>
	/// Inits the common.
	/// </summary>
	private void InitCommon()
	{
		// Creates the deck panel at depth 1 and the effect panel at DEPTH_EFFECT (11), so chip and
		// card effects draw above the table. Both receive GetAvatarPokerScreenPosition to locate
		// seats on screen.
		GameObject uiRoo = GameObject.Find ("UI Root");
		GameObject goPanelDeck = NGUITools.AddChild(uiRoo);
		goPanelDeck.name = "PanelDeck";
		goPanelDeck.AddComponent<UIPanel>();
		mDeck = goPanelDeck.AddComponent<PokerDeck> ();
		mDeck.GetAvatarPokerScreenPos = GetAvatarPokerScreenPosition;
		goPanelDeck.GetComponent<UIPanel>().depth =1;
		mDeck.MatchInitCommonPot ();


		GameObject goPanelEffect = NGUITools.AddChild(uiRoo);
		goPanelEffect.name ="PanelEffect";
		UIPanel upEffect = goPanelEffect.AddComponent<UIPanel> ();
		upEffect.depth = DEPTH_EFFECT;
		mEffect = goPanelEffect.AddComponent<EffectPokerPanel> ();
		mEffect.getAvatarPokerScreenPos = GetAvatarPokerScreenPosition;

		// Hides the three common-card slot objects until Step_3 reveals them during its dealing
		// sequence.
		goTurn1 = GameObject.Find ("CommonCard3");
		goTurn1.SetActive (false);
		goTurn2 = GameObject.Find ("CommonCard4");
		goTurn2.SetActive (false);
		goTurn3 = GameObject.Find ("CommonCard5");
		goTurn3.SetActive (false);

		mDeck.SetupBlindPot ();
		//disable btn back
		GameObject goBtnBack = GameObject.Find("ButtonPre");
		ButtonBaseScript btBtnBack = goBtnBack.GetComponent<ButtonBaseScript> ();
		btBtnBack.SetEnable(false);
	}
	
	/// <summary>
	/// Inits the avatar.
	/// </summary>
	private void InitAvatar()
	{
		ava3h = GameObject.Find ("Avatar3h");
		ava6h = GameObject.Find ("Avatar6h");
		ava12h = GameObject.Find ("Avatar12h");

	}

	/// <summary>
	/// Restores the opening screen: resets the deck, shows the play buttons, names the three
	/// avatars and gives each a 200000 balance. ButtonPreviousClick also runs it when the user
	/// steps back to 1.
	/// </summary>
	protected IEnumerator Step_1()
	{
		yield return new WaitForSeconds (0);
		mDeck.ResetGame ();
		mActionBtnGroup.SetActiveGroup (GROUP_PLAY,true);
		SetTxtHelp (HELP_PART_1);

		Debug.Log ("-------name = avatar3h");
		SetStatusOnAvatar(ava3h, USER_TEST_2);
		Debug.Log ("-------name = avatar12h");
		SetStatusOnAvatar(ava12h, USER_TEST_1);
		Debug.Log ("-------name = avatar6h");
		SetStatusOnAvatar(ava6h, RallatorContext.GetInstance().username);

		UpdatePlayerBalance(ava3h, 200000);
		UpdatePlayerBalance(ava6h, 200000);
		UpdatePlayerBalance(ava12h, 200000);
		onAutoRun = false;
	}

	/// <summary>
	/// Deals face-down pairs to all three seats and turns over only the user's pair, 0.5 s later.
	/// </summary>
	protected IEnumerator Step_2()
	{
		SetTxtHelp (HELP_PART_2);

		mDeck.ResetGame ();
		//chia bai sau do lat bai
		List<int> aCards = new List<int>(){10,23};
		mDeck.PlayerInitCards(srv6hPos,POS_US_1,true);
		StartCoroutine(PlayerFlip(POS_US_1,aCards,0.5f));
		mDeck.PlayerInitCards(srv6hPos,POS_US_2,true);
		mDeck.PlayerInitCards(srv6hPos,POS_US_3,true);



		// The slot objects are hidden again so that stepping back from Step_3 does not leave them
		// visible.
		goTurn1.SetActive (false);
		goTurn2.SetActive (false);
		goTurn3.SetActive (false);

		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// Clears the two opponents' cards to id -1 so that only the user's pair keeps a value, then
	/// deals the five common cards as three, one and one, with 0.6 s gaps.
	/// </summary>
	protected IEnumerator Step_3()
	{
		//remove cards of pos 2 and 3
		List<GameObject> lstPos2 = (List<GameObject>)mDeck.htbListCard[POS_US_2];
		if (lstPos2 != null) {
			foreach(GameObject goCard in lstPos2)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.SetCardId(-1);
			}
		}
		List<GameObject> lstPos3 = (List<GameObject>)mDeck.htbListCard[POS_US_3];
		if (lstPos3 != null) {
			foreach(GameObject goCard in lstPos3)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.SetCardId(-1);
			}
		}

		SetTxtHelp (HELP_PART_3);
		// Runs as a separate coroutine; the 2 s wait below gives it time before the first common
		// cards are dealt.
		StartCoroutine (mDeck.MatchInitCommonCards ()); //init array


		yield return new WaitForSeconds (2f);
		
		List<int> c1 = new List<int>(){27,29,32};
		mDeck.MatchDealCommonCards (c1);
		goTurn1.SetActive (true);

		yield return new WaitForSeconds (0.6f);
		
		List<int> c2 = new List<int>(){38};
		mDeck.MatchDealCommonCards (c2);
		goTurn2.SetActive (true);
		
		yield return new WaitForSeconds (0.6f);
		
		List<int> c3 = new List<int>(){03};
		mDeck.MatchDealCommonCards (c3);	
		goTurn3.SetActive (true);

		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// Removes the highlights left by Step_5, blanks the opponents' cards again and hides the slot
	/// objects, then turns over both opponents' pairs 0.5 s later.
	/// </summary>
	protected IEnumerator Step_4()
	{
		//make all common cards unfocus
		List<GameObject> lstCommon = mDeck.lstCommonCard;
		if (lstCommon != null) {
			foreach(GameObject goCard in lstCommon)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.ShowSelected(false);
			}
		}

		//make all cards of pos1 unfocus
		List<GameObject> lstPos1 = (List<GameObject>)mDeck.htbListCard[POS_US_1];
		if (lstPos1 != null) {
			foreach(GameObject goCard in lstPos1)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.ShowSelected(false);
			}
		}
		
		//remove cards of pos 2 and 3
		List<GameObject> lstPos2 = (List<GameObject>)mDeck.htbListCard[POS_US_2];
		if (lstPos2 != null) {
			foreach(GameObject goCard in lstPos2)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.SetCardId(-1);
			}
		}		
		List<GameObject> lstPos3 = (List<GameObject>)mDeck.htbListCard[POS_US_3];
		if (lstPos3 != null) {
			foreach(GameObject goCard in lstPos3)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.SetCardId(-1);
			}
		}
		
		goTurn1.SetActive (false);
		goTurn2.SetActive (false);
		goTurn3.SetActive (false);
		yield return new WaitForSeconds (0);

		SetTxtHelp (HELP_PART_4);
		StartCoroutine(PlayerFlip(POS_US_2, new List<int>(){31,30}, 0.5f));
		StartCoroutine(PlayerFlip(POS_US_3, new List<int>(){39,1}, 0.5f));


		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// Highlights one five-card example hand: common cards 0 to 3 plus the user's second card. The
	/// highlighting only happens when exactly 5 common cards and 2 own cards exist.
	/// </summary>
	protected IEnumerator Step_5()
	{
		yield return new WaitForSeconds (0);

		SetTxtHelp (HELP_PART_5);
		List<GameObject> lstCommon = mDeck.lstCommonCard;
		if (lstCommon != null && lstCommon.Count == 5) {
			foreach(GameObject goCard in lstCommon)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.ShowSelected(false);
			}
			// Marks indexes 0, 1, 2 and 3; together with the own card below this gives five
			// highlighted cards.
			for (int i=0;i<4;i++){
				CardScript script = lstCommon[i].GetComponent<CardScript>();
				script.ShowSelected(true);
			}
		}
		//unfocus cards of pos 2
		List<GameObject> lstPos2 = (List<GameObject>)mDeck.htbListCard[POS_US_2];
		if (lstPos2 != null) {
			foreach(GameObject goCard in lstPos2)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.ShowSelected(false);
			}
		}

		List<GameObject> lstMyCard = (List<GameObject>)mDeck.htbListCard[POS_US_1];
		if (lstMyCard != null && lstMyCard.Count == 2) {
			foreach(GameObject goCard in lstMyCard)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.ShowSelected(false);
			}
			CardScript script1 = lstMyCard[1].GetComponent<CardScript>();
			script1.ShowSelected(true);
		}

		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// Reasserts every card id dealt in Step_2 to Step_4, changing a card only where it differs.
	/// This keeps the same layout whichever way the user arrives here, then highlights a five-card
	/// hand for the 12h seat.
	/// </summary>
	protected IEnumerator Step_6()
	{
		yield return new WaitForSeconds (0);

		SetTxtHelp (HELP_PART_6);
		mDeck.HideBlindPot (POS_US_2);
		mDeck.HideBlindPot (POS_US_3);

		List<GameObject> lstCommonInit = mDeck.lstCommonCard;
		if (lstCommonInit != null) {
			for(int i=0;i<lstCommonInit.Count;i++)
			{
				GameObject goCard = lstCommonInit[i];
				CardScript cardScipt = goCard.GetComponent<CardScript>();
				// Index i selects the expected id: common cards 0 to 4 must read 27, 29, 32, 38
				// and 3, matching the deals in Step_3.
				if (i==0 && cardScipt.cardId != 27)
				{
					cardScipt.SetCardId(27);
				}
				if (i==1 && cardScipt.cardId != 29)
				{
					cardScipt.SetCardId(29);
				}
				if (i==2 && cardScipt.cardId != 32)
				{
					cardScipt.SetCardId(32);
				}
				if (i==3 && cardScipt.cardId != 38)
				{
					cardScipt.SetCardId(38);
				}
				if (i==4 && cardScipt.cardId != 03)
				{
					cardScipt.SetCardId(03);
				}
				
			}
		}

		List<GameObject> lstPos1Init = (List<GameObject>)mDeck.htbListCard[POS_US_1];
		if (lstPos1Init != null) {
			for(int i=0;i<lstPos1Init.Count;i++)
			{
				GameObject goCard = lstPos1Init[i];
				CardScript cardScipt = goCard.GetComponent<CardScript>();
				if (i==0 && cardScipt.cardId != 10)
				{
					cardScipt.SetCardId(10);
				}
				if (i==1 && cardScipt.cardId != 23)
				{
					cardScipt.SetCardId(23);
				}
				
			}
		}
		List<GameObject> lstPos2Init = (List<GameObject>)mDeck.htbListCard[POS_US_2];
		if (lstPos2Init != null) {
			for(int i=0;i<lstPos2Init.Count;i++)
			{
				GameObject goCard = lstPos2Init[i];
				CardScript cardScipt = goCard.GetComponent<CardScript>();
				if (i==0 && cardScipt.cardId != 31)
				{
					cardScipt.SetCardId(31);
				}
				if (i==1 && cardScipt.cardId != 30)
				{
					cardScipt.SetCardId(30);
				}
				
			}
		}
		List<GameObject> lstPos3Init = (List<GameObject>)mDeck.htbListCard[POS_US_3];
		if (lstPos3Init != null) {
			for(int i=0;i<lstPos3Init.Count;i++)
			{
				GameObject goCard = lstPos3Init[i];
				CardScript cardScipt = goCard.GetComponent<CardScript>();
				if (i==0 && cardScipt.cardId != 39)
				{
					cardScipt.SetCardId(39);
				}
				if (i==1 && cardScipt.cardId != 01)
				{
					cardScipt.SetCardId(01);
				}
				
			}
		}



		SetStatusOnAvatar(ava12h, USER_TEST_1);
		SetStatusOnAvatar(ava3h, USER_TEST_2);

		List<GameObject> lstCommon = mDeck.lstCommonCard;
		if (lstCommon != null && lstCommon.Count == 5) {
			foreach(GameObject goCard in lstCommon)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.ShowSelected(false);
			}
			// Common cards 1, 3 and 4 plus both cards of the 12h seat make the five highlighted
			// cards.
			CardScript script1 = lstCommon[1].GetComponent<CardScript>();
			script1.ShowSelected(true);
			CardScript script2 = lstCommon[3].GetComponent<CardScript>();
			script2.ShowSelected(true);
			CardScript script3 = lstCommon[4].GetComponent<CardScript>();
			script3.ShowSelected(true);
		}
		
		List<GameObject> lstMyCard =(List<GameObject>) mDeck.htbListCard[POS_US_1];
		if (lstMyCard != null && lstMyCard.Count == 2) {
			foreach(GameObject goCard in lstMyCard)
			{
			  CardScript script = goCard.GetComponent<CardScript>();
					script.ShowSelected(false);
			}
		}
		List<GameObject> lstPos2 =(List<GameObject>) mDeck.htbListCard[POS_US_2];
		if (lstPos2 != null && lstPos2.Count == 2) {
			foreach(GameObject goCard in lstPos2)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.ShowSelected(false);
			}
			CardScript script0 = lstPos2[0].GetComponent<CardScript>();
			script0.ShowSelected(true);
			CardScript script1 = lstPos2[1].GetComponent<CardScript>();
			script1.ShowSelected(true);
		}

		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// Starts the walk-through of a full hand with fresh cards. The 12h seat posts the 1000 small
	/// blind (balance 200000 to 199000) and the 3h seat posts the 2000 big blind (balance 200000 to
	/// 198000).
	/// </summary>
	protected IEnumerator Step_7()
	{
		mDeck.ResetGame();
		// ACTION_FOLD is 0, so this hides common pot 0, and the two calls below act on group 0,
		// the play group.
		mDeck.HideCommonPot (ACTION_FOLD);
		mActionBtnGroup.UnFocusAction (ACTION_FOLD);
		mActionBtnGroup.ChangeActionLabel (ACTION_FOLD, ACTION_CHECK_OR_CALL, TXT_ACTION_CALL, string.Empty);
		yield return new WaitForSeconds (0);

		SetTxtHelp (HELP_PART_7);
		List<int> aCards = new List<int>(){46,3};
		mDeck.PlayerInitCards(srv6hPos,POS_US_1,true);
		StartCoroutine(PlayerFlip(POS_US_1,aCards,0.5f));
		mDeck.PlayerInitPot(srv6hPos,POS_US_1);
		
		mDeck.PlayerInitCards(srv6hPos,POS_US_2,true);
		mDeck.PlayerInitPot(srv6hPos,POS_US_2);
		mDeck.PlayerInitCards(srv6hPos,POS_US_3,true);
		mDeck.PlayerInitPot(srv6hPos,POS_US_3);
		
		StartCoroutine(mDeck.MatchInitCommonCards());

		SetStatusOnAvatar (ava12h, TXT_SMALL_BLIND);
		UpdatePlayerBalance(ava12h, 199000);
		StartCoroutine (mDeck.PlayerFlyChipToIndividualPot (srv6hPos, POS_US_2, 1000));

		SetStatusOnAvatar (ava3h, TXT_BIG_BLIND);
		UpdatePlayerBalance(ava3h, 198000);
		StartCoroutine (mDeck.PlayerFlyChipToIndividualPot (srv6hPos, POS_US_3, 2000));

		yield return new WaitForSeconds (2f);
		SetTxtHelp (HELP_PART_7_1);
		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// Rebuilds the state after the blinds, so that stepping back from Step_9 returns to it
	/// cleanly, and then focuses the call button for the user.
	/// </summary>
	protected IEnumerator Step_8()
	{
		yield return new WaitForSeconds (0);
		
		SetTxtHelp (HELP_PART_8);
		// Clears pot entries 0 to 9 before the test blinds are shown again, so amounts left by
		// later steps do not remain.
		for (int i=0;i< 10;i++)
		{
			mDeck.htbCommonBlindPot[i] = 0;
		}
		mDeck.ShowBlindPotForTest (POS_US_2, 1000);
		mDeck.ShowBlindPotForTest (POS_US_3, 2000);
		SetStatusOnAvatar (ava12h, TXT_SMALL_BLIND);
		SetStatusOnAvatar (ava3h, TXT_BIG_BLIND);
		
		mDeck.HideCommonPot (ACTION_FOLD);
		mActionBtnGroup.UnFocusAction (ACTION_FOLD);
		mActionBtnGroup.ChangeActionLabel (ACTION_FOLD, ACTION_CHECK_OR_CALL, TXT_ACTION_CALL, string.Empty);
		mActionBtnGroup.FocusAction (ACTION_FOLD, ACTION_CHECK_OR_CALL);
		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// Plays the first betting round. The user and the 12h seat each bring their stake to 2000 and
	/// the 3h seat checks. Then three common cards are dealt and each 2000 flies to pot 0, giving
	/// the 6000 that Step_10 shows.
	/// </summary>
	protected IEnumerator Step_9()
	{
		yield return new WaitForSeconds (0);
		for (int i=0;i< 10;i++)
		{
			mDeck.htbCommonBlindPot[i] = 0;
		}
		mDeck.HideCommonPot (ACTION_FOLD);

		mDeck.ShowBlindPotForTest (POS_US_2, 1000);
		mDeck.ShowBlindPotForTest (POS_US_3, 2000);

		// Blanks any common cards left from a later step before the flop is dealt again below.
		if (mDeck.lstCommonCard != null) {
			foreach(GameObject goCard in mDeck.lstCommonCard)
			{
				CardScript script = goCard.GetComponent<CardScript>();
				script.SetCardId(-1);
			}
		}
		List<GameObject> lstCard3Init = (List<GameObject>)mDeck.htbListCard[POS_US_3];
		// If the 3h seat holds fewer than two cards, which can happen when stepping back past the
		// fold in Step_10, its pair is recreated in place without a deal animation.
		if (lstCard3Init != null && lstCard3Init.Count< 2) {
			mDeck.PlayerInitCardsWithoutMove(srv6hPos, POS_US_3,true);
		}

		mActionBtnGroup.UnFocusAction (ACTION_FOLD);

		SetStatusOnAvatar (ava6h, TXT_ACTION_CALL);
		UpdatePlayerBalance(ava6h, 198000);
		StartCoroutine (mDeck.PlayerFlyChipToIndividualPot (srv6hPos, POS_US_1, 2000));
		yield return new WaitForSeconds (2f);
		

		SetTxtHelp (HELP_PART_8_1);

		SetStatusOnAvatar (ava12h, TXT_ACTION_CALL);
		UpdatePlayerBalance(ava12h, 198000);
		StartCoroutine (mDeck.PlayerFlyChipToIndividualPot (srv6hPos, POS_US_2, 2000));
		yield return new WaitForSeconds (2f);
		

		SetTxtHelp (HELP_PART_8_2);

		SetStatusOnAvatar (ava3h, TXT_ACTION_CHECK);
		yield return new WaitForSeconds (2f);

		SetTxtHelp (HELP_PART_8_3);
		mDeck.MatchDealCommonCards (new List<int>(){47,37,30});
		yield return new WaitForSeconds (1f);

		PokerPot pp1 = new PokerPot (POS_US_1, 0, 2000);
		StartCoroutine (mDeck.PlayerFlyChipToCommonPot (pp1, srv6hPos, 0));
		PokerPot pp2 = new PokerPot (POS_US_2, 0, 2000);
		StartCoroutine (mDeck.PlayerFlyChipToCommonPot (pp2, srv6hPos, 0));
		PokerPot pp3 = new PokerPot (POS_US_3, 0, 2000);
		StartCoroutine (mDeck.PlayerFlyChipToCommonPot (pp3, srv6hPos, 0));

		yield return new WaitForSeconds (0.5f);
		mActionBtnGroup.FocusAction (ACTION_FOLD, ACTION_CHECK_OR_CALL);
		// After the flop the round has no open bet, so the second button is relabelled from Call
		// to Check.
		mActionBtnGroup.ChangeActionLabel (ACTION_FOLD, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK, string.Empty);
		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// Plays the fourth card. Pot 0 is set to 6000 (3 × 2000), the 12h seat raises 10000 and the 3h
	/// seat folds, and the call button is then focused for the user.
	/// </summary>
	protected IEnumerator Step_10()
	{
		mDeck.ShowCommonPot (ACTION_FOLD, 6000);
		mDeck.htbCommonBlindPot[ACTION_FOLD] = 6000;

		List<GameObject> lstCommonInit = mDeck.lstCommonCard;
		// Blanks common cards 3 and 4 so that replaying from a later step deals the fourth card
		// afresh; this only happens when more than four common cards exist.
		if (lstCommonInit != null&& lstCommonInit.Count > 4) {
			GameObject goCard = lstCommonInit[3];
			CardScript crScript  = goCard.GetComponent<CardScript>();
			crScript.SetCardId(-1);

			GameObject goCard1 = lstCommonInit[4];
			CardScript crScript1 =goCard1.GetComponent<CardScript>();
			crScript1.SetCardId(-1);
		}

		mActionBtnGroup.UnFocusAction (ACTION_FOLD);
		List<GameObject> lstCard3Init = (List<GameObject>)mDeck.htbListCard[POS_US_3];
		if (lstCard3Init != null && lstCard3Init.Count< 2) {
			mDeck.PlayerInitCardsWithoutMove(srv6hPos, POS_US_3,true);
		}
		mDeck.HideBlindPot (POS_US_2);
		mDeck.HideBlindPot (POS_US_3);

		SetTxtHelp (HELP_PART_9);
		SetStatusOnAvatar (ava6h, TXT_ACTION_CHECK);
		mDeck.MatchDealCommonCards (new List<int>(){2});
		yield return new WaitForSeconds (1f);
		
		SetTxtHelp (HELP_PART_9_1);

		SetStatusOnAvatar (ava12h, TXT_ACTION_RAISE);
		UpdatePlayerBalance(ava12h, 190000);
		StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, POS_US_2, 10000));
		yield return new WaitForSeconds (1f);

		SetTxtHelp (HELP_PART_9_2);

		SetStatusOnAvatar (ava3h, TXT_ACTION_FOLD);
		mDeck.PlayerFold(srv6hPos, POS_US_3);
		yield return new WaitForSeconds (0.5f);
		SetTxtHelp (HELP_PART_9_3);

		mActionBtnGroup.FocusAction (ACTION_FOLD, ACTION_CHECK_OR_CALL);
		mActionBtnGroup.ChangeActionLabel (ACTION_FOLD, ACTION_CHECK_OR_CALL, TXT_ACTION_CALL, string.Empty);
		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// Closes any raise panel left open by Step_12, then has the user call 10000 (balance 188000).
	/// The fifth card is dealt and both 10000 stakes move to pot 0. The 12h seat then raises 50000,
	/// and the raise button is focused.
	/// </summary>
	protected IEnumerator Step_11()
	{
		HidePanelRaise ();

		mActionBtnGroup.UnFocusAction (ACTION_FOLD);
		mActionBtnGroup.ChangeActionLabel (ACTION_FOLD, ACTION_RAISE_OR_BET, TXT_ACTION_RAISE, string.Empty);
		
		mDeck.ShowCommonPot (ACTION_FOLD, 6000);
		mDeck.htbCommonBlindPot[ACTION_FOLD] = 6000;

		List<GameObject> lstCommonInit = mDeck.lstCommonCard;
		// Only the fifth common card is blanked here, because it is dealt again below.
		if (lstCommonInit != null && lstCommonInit.Count > 4) {
			GameObject goCard = lstCommonInit[4];
			CardScript crScript  = goCard.GetComponent<CardScript>();
			crScript.SetCardId(-1);
		}

		UpdatePlayerBalance(ava12h, 188000);
		mDeck.ShowBlindPotForTest (POS_US_2, 10000);

		SetTxtHelp (HELP_PART_10);
		mActionBtnGroup.UnFocusAction (ACTION_FOLD);
		mActionBtnGroup.ChangeActionLabel (ACTION_FOLD, ACTION_CHECK_OR_CALL, TXT_ACTION_CALL, string.Empty);
		StartCoroutine (mDeck.PlayerFlyChipToIndividualPot (srv6hPos, POS_US_1, 10000));
		SetStatusOnAvatar (ava6h, TXT_ACTION_CALL);
		UpdatePlayerBalance(ava6h, 188000);
		yield return new WaitForSeconds (1.5f);
		mDeck.MatchDealCommonCards (new List<int>(){44});
		yield return new WaitForSeconds (0.5f);
		PokerPot pp1 = new PokerPot (POS_US_1, 0, 10000);
		StartCoroutine (mDeck.PlayerFlyChipToCommonPot (pp1, srv6hPos, 0));
		PokerPot pp2 = new PokerPot (POS_US_2, 0, 10000);
		StartCoroutine (mDeck.PlayerFlyChipToCommonPot (pp2, srv6hPos, 0));
		yield return new WaitForSeconds (1f);

		SetTxtHelp (HELP_PART_10_1);
		
		SetStatusOnAvatar (ava12h, TXT_ACTION_RAISE);
		UpdatePlayerBalance(ava12h, 140000);
		StartCoroutine (mDeck.PlayerFlyChipToIndividualPot (srv6hPos, POS_US_2, 50000));
		yield return new WaitForSeconds (0.5f);

		SetTxtHelp (HELP_PART_10_2);
		mActionBtnGroup.FocusAction (ACTION_FOLD, ACTION_RAISE_OR_BET);
		mActionBtnGroup.ChangeActionLabel (ACTION_FOLD, ACTION_RAISE_OR_BET, TXT_ACTION_RAISE, string.Empty);

		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// Opens the raise slider (min 2000, max 140000) with HidePanelRaise as its close callback. It
	/// pushes the slider to its maximum labelled All-in and relabels the raise button as OK, so the
	/// next raise click confirms.
	/// </summary>
	protected IEnumerator Step_12()
	{
		yield return new WaitForSeconds (0);
		Debug.Log ("----------- step 12");
		ShowPanelRaise (2000, 140000, HidePanelRaise);
		mActionBtnGroup.FocusAction(ACTION_FOLD, ACTION_RAISE_OR_BET);
		mActionBtnGroup.ChangeActionLabel (ACTION_FOLD, ACTION_RAISE_OR_BET, TXT_ACTION_OK, string.Empty);
		
		if (panelRaise != null) {
			PanelRaise panelRaiseScript = panelRaise.GetComponent<PanelRaise> ();
			panelRaiseScript.SetMax ();
			panelRaiseScript.SetText ("All-in");
		}
		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// Finishes the hand: both players go all-in for 188000, the user's final pair is turned over
	/// and pot 0 flies to the user. The new balance of 402000 is 6000 + 2 × 10000 + 2 × 188000.
	/// </summary>
	protected IEnumerator Step_13()
	{
		yield return new WaitForSeconds (0);
		mActionBtnGroup.UnFocusAction (ACTION_FOLD);
		HidePanelRaise();
		SetStatusOnAvatar (ava6h, "All-in");
		UpdatePlayerBalance(ava6h, 0);
		StartCoroutine (mDeck.PlayerFlyChipToIndividualPot (srv6hPos, POS_US_1, 188000));
		yield return new WaitForSeconds (1f);
		
		SetTxtHelp (HELP_PART_12);
		SetStatusOnAvatar (ava12h, "All-in");
		UpdatePlayerBalance(ava12h, 0);
		StartCoroutine (mDeck.PlayerFlyChipToIndividualPot (srv6hPos, POS_US_2, 188000));
		yield return new WaitForSeconds (1f);
		PokerPot pp1 = new PokerPot (POS_US_1, 0, 188000);
		StartCoroutine (mDeck.PlayerFlyChipToCommonPot (pp1, srv6hPos, 0));
		PokerPot pp2 = new PokerPot (POS_US_2, 0, 188000);
		StartCoroutine (mDeck.PlayerFlyChipToCommonPot (pp2, srv6hPos, 0));
		yield return new WaitForSeconds (1f);
		StartCoroutine (PlayerFlip (POS_US_1, new List<int> (){28,41}, 0.5f));
		yield return new WaitForSeconds (0.5f);
		
		SetTxtHelp (HELP_PART_12_1);
		StartCoroutine (mDeck.PlayerFlyingCommonPotToAvatar (srv6hPos, POS_US_1, ACTION_FOLD, true, 0f));
		UpdatePlayerBalance(ava6h, 402000);
		yield return new WaitForSeconds (0.5f);
		
		SetTxtHelp (HELP_PART_12_2);
		// Restyles the next button as a buy-in "play now" button; step 14 of ButtonNextClick then
		// joins a real table.
		GameObject go = GameObject.Find ("ButtonNext");
		ButtonBaseScript bbs = go.GetComponent<ButtonBaseScript> ();
		bbs.SetBackground ("btn_buyin");
		bbs.SetLabel ("Chơi ngay");
		yield return new WaitForSeconds (1f);
		onAutoRun = false;
	}
	
	/// <summary>
	/// The enabled state of the previous button is not checked here, only the onAutoRun lock, and
	/// currentStep is decremented before the switch.
	/// </summary>
	public void ButtonPreviousClick()
	{
		if (onAutoRun)
			return;
		onAutoRun = true;
		currentStep --;
		Debug.Log ("------step = " + currentStep);
		switch(currentStep)
		{
		// Arriving at step 1 disables the previous button again, mirroring InitCommon.
		case 1: 
		{
			//disable btn back
			GameObject goBtnBack = GameObject.Find("ButtonPre");
			ButtonBaseScript btBtnBack = goBtnBack.GetComponent<ButtonBaseScript> ();
			btBtnBack.SetEnable(false);
			
			StartCoroutine (Step_1());
		}
			break;
			
		case 2: 
			StartCoroutine (Step_2());
			break;
		case 3: 
			StartCoroutine (Step_3());
			break;
		case 4: 
			StartCoroutine (Step_4());
			break;
		case 5: 
			StartCoroutine (Step_5());
			break;
		case 6: 
			StartCoroutine (Step_6());
			break;
		case 7:
			StartCoroutine (Step_7());
			break;
		case 8:
			StartCoroutine (Step_8());
			break;
		case 9:
			StartCoroutine (Step_9());
			break;
		case 10:
			StartCoroutine (Step_10());
			break;
		case 11:
			StartCoroutine (Step_11());
			break;
			
		// Returning from step 13 undoes its restyle of the next button, giving it back the normal
		// action background and the label "Tiếp".
		case 12:
			StartCoroutine (Step_12());
			GameObject go = GameObject.Find ("ButtonNext");
			ButtonBaseScript bbs = go.GetComponent<ButtonBaseScript> ();
			bbs.SetBackground ("btn_gamb_action");
			bbs.SetLabel ("Tiếp");
			break;
		case 13:
			StartCoroutine (Step_13());
			break;
		}
	}
	
	/// <summary>
	/// Buttons the next click.
	/// </summary>
	public void ButtonNextClick()
	{
		// Clicks are ignored while the next button is disabled or a step is still running.
		GameObject goBtnBack = GameObject.Find("ButtonNext");
		ButtonBaseScript btBtnBack = goBtnBack.GetComponent<ButtonBaseScript> ();
		if (!btBtnBack.enable)
			return;
		
		if (onAutoRun)
			return;
		onAutoRun = true;
		currentStep ++;
		Debug.Log ("------step = " + currentStep);
		switch(currentStep)
		{
		case 1: 
			break;
			
		case 2: 
			// Reaching step 2 is the first time going back is possible, so the previous button is
			// enabled here.
			StartCoroutine (Step_2());
		{
			//enable btn back
			GameObject goBtnBack1 = GameObject.Find("ButtonPre");
			ButtonBaseScript btBtnBack1 = goBtnBack1.GetComponent<ButtonBaseScript> ();
			btBtnBack1.SetEnable(true);
		}
			break;
		case 3: 
			StartCoroutine (Step_3());
			break;
		case 4: 
			StartCoroutine (Step_4());
			break;
		case 5: 
			StartCoroutine (Step_5());
			break;
		case 6: 
			StartCoroutine (Step_6());
			break;
		case 7:
			StartCoroutine (Step_7());
			break;
		case 8:
			StartCoroutine (Step_8());
			break;
		case 9:
			StartCoroutine (Step_9());
			break;
		case 10:
			StartCoroutine (Step_10());
			break;
		case 11:
			StartCoroutine (Step_11());
			break;
		case 12:
			StartCoroutine (Step_12());
			// btBtnBack holds the next button, found above, and is given its normal look here.
			btBtnBack.SetBackground("btn_gamb_action");
			btBtnBack.SetLabel("Tiếp");
			break;
		case 13:
			StartCoroutine (Step_13());
			break;
		// Step 14 starts no coroutine, so onAutoRun stays set and later clicks on either button
		// return early while the table join runs.
		case 14:
			ShowDelayLoadingBox (1f);
			RallatorContext.GetInstance().session.JoinRandomTable();
			break;
		}
	}
	
	/// <summary>
	/// Setups the layout.
	/// </summary>
	protected void SetupLayout()
	{
		// The action panel gets DEPTH_ACTION_PANEL (20), above both the effect panel (11) and the
		// deck panel (1).
		GameObject uiRoot = GameObject.Find("UI Root");
		GameObject goActionPanel = NGUITools.AddChild (uiRoot);
		goActionPanel.name = "PanelGameAction";
		UIPanel upActionPanel = goActionPanel.AddComponent<UIPanel> ();
		upActionPanel.depth = DEPTH_ACTION_PANEL;
		mActionBtnGroup = goActionPanel.AddComponent<ActionButtonGroup> ();

		float time = 15;
		
		
		Debug.Log ("------ set time:" + time);
		// Gives every avatar found (seats 0 to 8) a 15-second turn timer.
		SetAvatarRunTime (time);
		// Replays a stored time-play event, if one exists, through the normal dispatch path.
		if (StaticData.kEventTimePlay != null) {
			OnDispatch (StaticData.kEventTimePlay);
		}
	}
	
	/// <summary>
	/// Handles the click on avatar.
	/// </summary>
	/// <param name="isSitDown">Whether the seat is free to sit down.</param>
	/// <param name="srvPos">Srv position.</param>
	protected void ClickOnAvatar(bool isSitDown,int srvPos){
		// For a free seat, opens the buy-in slider. The minimum is 20 × blind and the maximum is
		// 400 × blind, capped at the balance: with mBlind 1000 and a balance of 150000 the range
		// is 20000 to 150000. An occupied seat instead opens that player's info panel with the
		// seat's avatar texture.
		Debug.Log ("--------pos =" + isSitDown + "|"+ srvPos);
		if (isSitDown) {
			// Stored for BuyIn, which the buy-in panel calls back after the amount is chosen.
			lastPosition = srvPos;
			long maxKoin = mBlind*400;
			if (maxKoin> RallatorContext.GetInstance().balance)
			{
				maxKoin = RallatorContext.GetInstance().balance;
			}
			ShowPanelBuyin ("Số koin hiện tại: "+ RallatorUtil.FormatCurrencyAndRoundUp(RallatorContext.GetInstance().balance), mBlind*20, maxKoin, BuyIn);
		} else {
			BasePlayer player = GetPlayer (srvPos);
			if (player != null) {
				GameObject uiRoo = GameObject.Find("UI Root");
				if (uiRoo == null)
					return;
				Object panelLoot = Resources.Load("PanelPlayerInfo", typeof(Object));
				GameObject goPanelInfo = NGUITools.AddChild (uiRoo,(GameObject)panelLoot);
				GameObject goAvatar = GameObject.Find(PREFIX_AVATAR+srvPos);
				if (goAvatar != null) {
					AvatarPokerScript script = goAvatar.GetComponent<AvatarPokerScript>();
					Texture2D textureAvt = script.textureAvt;
					PanelPlayerInfo panel = goPanelInfo.GetComponent<PanelPlayerInfo> ();
					panel.SetPlayerInfo (player, false, textureAvt);
				}
			}
		}
	}
	
	/// <summary>
	/// Seat picked in ClickOnAvatar; -1 until a free seat is clicked.
	/// </summary>
	int lastPosition = -1;
	private void BuyIn(long koin){
		RallatorContext.GetInstance().session.PokerBuyIn(koin, lastPosition,1);
	}
	
	protected void ShowPanelBuyin(String strTitle,long min, long max, PanelBuyIn.KoinSelectDelegate callback)
	{
		GameObject uiRoo = GameObject.Find("UI Root");
		if (uiRoo == null)
			return;
		Object panelLoot = Resources.Load("PanelBuyIn", typeof(Object));
		GameObject goPanelBuyIn = NGUITools.AddChild (uiRoo,(GameObject)panelLoot);
		PanelBuyIn panel = goPanelBuyIn.GetComponent<PanelBuyIn> ();
		panel.SetSliderMinMax (strTitle,min,max,callback);
	}
	
	/// <summary>
	/// Also serves as the raise panel's close callback. The raise label is restored only while the
	/// play group is current, and the panel object is then destroyed.
	/// </summary>
	protected void HidePanelRaise()
	{
		actionRaiseOrBetIsOk = false;
		if (mActionBtnGroup.mCurrentGroup == GROUP_PLAY) {
			if (actionRaiseIsBet) {
				mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_BET, string.Empty );
			} else {
				mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_RAISE, string.Empty);
			}
		}
		
		
		if (panelRaise != null) {
			Destroy(panelRaise);		
		}
	}
	
	/// <summary>
	/// Confirms a raise by advancing the tutorial, but only while the raise panel is open.
	/// </summary>
	protected void BetOrRaise()
	{
		if (panelRaise != null) {
			
			ButtonNextClick();
		}
		
	}
	
	/// <summary>
	/// When the right-hand anchor is missing, no panel is created and panelRaise keeps its previous
	/// value. Setting help mode on the panel comes after its slider is set up.
	/// </summary>
	protected void ShowPanelRaise(long min, long max,PanelRaise.HidePanelCallBack hidePanelCallBack)
	{
		GameObject uiRoo = GameObject.Find("UI Root/PanelAvatar/AnchorRight");
		if (uiRoo == null)
			return;
		Object panelLoot = Resources.Load("PanelRaise", typeof(Object));
		panelRaise = NGUITools.AddChild (uiRoo,(GameObject)panelLoot);
		PanelRaise panel = panelRaise.GetComponent<PanelRaise> ();
		
		panel.SetSliderMinMax(min, max,hidePanelCallBack);
		panel.SetOnHelp (true);
	}
	
	
	/// <summary>
	/// Returns the first player whose username matches, or null when none matches or the list is
	/// null.
	/// </summary>
	public PokerPlayer GetPlayer(String username) {
		if (mArrPokerPlayer == null)
			return null;
		foreach(PokerPlayer player in mArrPokerPlayer) {
			if (username == player.username) {
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Same search as the username overload, but it matches on server seat.
	/// </summary>
	public PokerPlayer GetPlayer(int srvPos) {
		if (mArrPokerPlayer == null)
			return null;
		foreach(PokerPlayer player in mArrPokerPlayer) {
			if (srvPos == player.serverPos) {
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Gets the name of the player username.
	/// </summary>
	/// <returns>The player username.</returns>
	/// <param name="srvPos">Srv position.</param>
	public String GetPlayerUsername(int srvPos) {
		foreach(PokerPlayer p in mArrPokerPlayer) {
			if (p.serverPos == srvPos) {
				return p.username;
			}
		}
		return null;
	}
	
	
	
	/// <summary>
	/// Hides the all avatar.
	/// </summary>
	protected void HideAllAvatar()
	{
		Debug.Log ("--------hide all avatar");
		// Seats 0 to 8 cover a 9-player table; avatars missing from the scene are skipped.
		for (int pos=0;pos<9;pos++) {
			GameObject goAvatar = GameObject.Find(PREFIX_AVATAR+pos);
			if (goAvatar != null) {
				AvatarPokerScript script = goAvatar.GetComponent<AvatarPokerScript>();
				script.setStatus(AvatarPokerScript.STATUS_HIDDEN);
			}
		}
	}
	
	/// <summary>
	/// Puts every avatar found in seats 0 to 8 into the sitting state.
	/// </summary>
	protected void SetAllAvatarOnSit()
	{
		Debug.Log ("--------hide all avatar");
		for (int pos=0;pos<9;pos++) {
			GameObject goAvatar = GameObject.Find(PREFIX_AVATAR+pos);
			if (goAvatar != null) {
				AvatarPokerScript script = goAvatar.GetComponent<AvatarPokerScript>();
				script.setStatus(AvatarPokerScript.STATUS_SITTING);
			}
		}
	}
	
	
	/// <summary>
	/// Sets the avatar time run.
	/// </summary>
	/// <param name="time">Time.</param>
	protected void SetAvatarRunTime(float time)
	{
		for (int pos=0;pos<9;pos++) {
			GameObject goAvatar = GameObject.Find(PREFIX_AVATAR+pos);
			if (goAvatar != null) {
				AvatarPokerScript script = goAvatar.GetComponent<AvatarPokerScript>();
				script.SetTotalTimeRun(time);
			}
		}
	}
	
	/// <summary>
	/// Stops all avatar time run.
	/// </summary>
	protected void StopAllAvatarRunTime()
	{
		for (int pos=0;pos<9;pos++) {
			GameObject goAvatar = GameObject.Find(PREFIX_AVATAR+pos);
			if (goAvatar != null) {
				AvatarPokerScript script = goAvatar.GetComponent<AvatarPokerScript>();
				script.StopTimeCircle();
			}
		}
	}
	
	/// <summary>
	/// Starts the avatar time run.
	/// </summary>
	/// <param name="srvPos">Srv position.</param>
	protected void StartAvatarRunTime(int srvPos){
		// Acts only when the avatar found by name also reports the same server seat.
		GameObject goAvatar = GameObject.Find(PREFIX_AVATAR+srvPos);
		if (goAvatar != null) {
			AvatarPokerScript script = goAvatar.GetComponent<AvatarPokerScript>();
			if (script.srvPos == srvPos)
			{
				script.RunTimeCicle();
			}
		}
	}
	/// <summary>
	/// Stops the avatar time run.
	/// </summary>
	/// <param name="srvPos">Srv position.</param>
	protected void StopAvatarRunTime(int srvPos){
		GameObject goAvatar = GameObject.Find(PREFIX_AVATAR+srvPos);
		if (goAvatar != null) {
			AvatarPokerScript script = goAvatar.GetComponent<AvatarPokerScript>();
			if (script.srvPos == srvPos)
			{
				script.StopTimeCircle();
			}
		}
	}
	
	protected void PlayerLeaveTable(int srvPos){
		Debug.Log ("PlayerLeaveTable = " + srvPos);
		GameObject goAvatar = GameObject.Find (PREFIX_AVATAR + srvPos);
		if (goAvatar != null) {
			AvatarPokerScript script = goAvatar.GetComponent<AvatarPokerScript>();
			script.setStatus(AvatarPokerScript.STATUS_HIDDEN);
		}
	}
	
	/// <summary>
	/// Sets the status avatar.
	/// </summary>
	/// <param name="goAvt">Go avt.</param>
	/// <param name="strStt">String stt.</param>
	protected void SetStatusOnAvatar(GameObject goAvt,String strStt)
	{
		// A null avatar is ignored so steps can run even if an avatar object is absent.
		if (goAvt == null) {
			return;
		}
		
		AvatarPokerScript script = goAvt.GetComponent<AvatarPokerScript> ();
		script.SetStatus (strStt);
	}
	
	/// <summary>
	/// Updates the player current blind.
	/// </summary>
	/// <param name="srvPos">Srv position.</param>
	/// <param name="currentBlind">Current blind.</param>
	protected void UpdatePlayerCurrentBlind(int srvPos, long currentBlind)
	{
		PokerPlayer pl = GetPlayer (srvPos);
		if (pl != null) {
			pl.currentBlind = currentBlind;
		}
	}
	
	/// <summary>
	/// Updates the player balance.
	/// </summary>
	/// <param name="goAvt">Go avt.</param>
	/// <param name="pokerMoney">Poker money.</param>
	protected void UpdatePlayerBalance(GameObject goAvt, long pokerMoney)
	{
		
		if (goAvt == null) {
			return;
		}
		AvatarPokerScript script = goAvt.GetComponent<AvatarPokerScript> ();
		script.SetKoin (pokerMoney);
	}
	
	protected void SelectionInviteClick(object tag)
	{
		String user = (String)tag;
		Debug.Log ("------------ Invite : " + user);
		RallatorContext.GetInstance().session.InvitePlayer (user);
	}
	
	protected void TablePasswordSet(string pwd)
	{
		RallatorContext.GetInstance().session.SetTablePwd(pwd);
	}
	
	protected void SelectionSetPlayerClick(object tag)
	{
		int num =(int)tag;
		RallatorContext.GetInstance().session.SetNumPlayer (num);
	} 
	
	protected void SelectionKickPlayerClick(object tag)
	{
		String user = (String)tag;
		RallatorContext.GetInstance().session.KickPlayer (user);
	}
	
	/// <summary>
	/// Lists every player except the local user, showing the screen name or falling back to the
	/// username; an item is tagged with the username. Nothing is shown if no one else remains. A
	/// chosen item goes to SelectionKickPlayerClick.
	/// </summary>
	protected void ShowKickDialog(ArrayList lstPlayer)
	{
		if (lstPlayer == null || lstPlayer.Count == 0)
			return;
		GameObject uiRoo = GameObject.Find("UI Root");
		if (uiRoo == null)
			return;
		List<ActionItem> lstActionItem = new List<ActionItem>();;
		foreach (BasePlayer bPlayer in lstPlayer) {
			String name = bPlayer.screenName;
			if (bPlayer.username == RallatorContext.GetInstance().username)
				continue;
			if (name == null || name == string.Empty) {
				name = bPlayer.username;
			}
			lstActionItem.Add(new ActionItem(-1, name, bPlayer.username));
		}
		
		if (lstActionItem.Count == 0)
			return;
		
		Object panelLoot = Resources.Load("PanelSelection", typeof(Object));
		GameObject goPanelSelection = NGUITools.AddChild (uiRoo,(GameObject)panelLoot);
		
		PanelSelection panel = goPanelSelection.GetComponent<PanelSelection> ();
		panel.mSelectionItemClick = SelectionKickPlayerClick;
		panel.SetListActionItem ("Mời chơi",lstActionItem);
	}

	/// <summary>
	/// When the local user stands up, their entries are removed and free seats are offered again.
	/// Any other player is hidden, has their cards cleared and is removed; the break is required
	/// because removing from the list invalidates the foreach enumerator.
	/// </summary>
	public void PokerPlayerStandUp(String username)
	{
		Debug.Log ("PokerPlayerStandUp =" + username );
		if (username.Equals (RallatorContext.GetInstance ().username)) {
			for(int i=0;i<mArrPokerPlayer.Count;i++)
			{
				if (((PokerPlayer) mArrPokerPlayer[i]).username.Equals (RallatorContext.GetInstance ().username)) {
					mDeck.ClearCard(((PokerPlayer) mArrPokerPlayer[i]).serverPos);
					mArrPokerPlayer.RemoveAt(i);				
				}
			}
			ShowSittingChoice ();
		} else {
			foreach (PokerPlayer pp in mArrPokerPlayer) {
				if (pp.username.Equals (username)) {
					PlayerLeaveTable (pp.serverPos);
					mDeck.ClearCard(pp.serverPos);
					mArrPokerPlayer.Remove(pp);
					break;
				}
			}
		}
	}


	
	/// <summary>
	/// Checks seats 0 to 4, or 0 to 8 when the table holds 9 players, and marks each avatar whose
	/// seat no player occupies as available to sit.
	/// </summary>
	public void ShowSittingChoice() {
		int sttPos = 5;
		if (StaticData.maxPlayer == 9) {
			sttPos = 9;
		}
		for(int i=0;i<sttPos;i++) {
			bool onServerUse = false;
			for(int j=0;j<mArrPokerPlayer.Count;j++){
				if (((PokerPlayer) mArrPokerPlayer[j]).serverPos == i) {
					onServerUse = true;
				}
			}
			if (!onServerUse)
			{
				GameObject goAvatar = GameObject.Find(PREFIX_AVATAR+i);
				if (goAvatar != null) {
					AvatarPokerScript script = goAvatar.GetComponent<AvatarPokerScript>();
					script.setStatus(AvatarPokerScript.STATUS_SITTING);
				}
			}
		}
	}

	public void layoutAvatar(int srvPosOf6h)
	{

	}
	
	public void PokerDealer(int dealerPos) {
		mDeck.SetPokerDealer (srv6hPos,dealerPos);
	}
	
	public void PokerSmallBlind(int smallBlindPos, long smallBlind)
	{

	}
	
	public void PokerBigBlind(List<int> aBigBlindPos, long bigBlind)
	{

	}
	
	public void PokerDealCard(List<int> aUsers, List<int> aCards)
	{
		StartCoroutine (mDeck.MatchInitCommonCards ());
	}

	/// <summary>
	/// Waits delay seconds, then turns over the given cards at the seat; the steps run it as a
	/// coroutine so that the flip follows the deal animation.
	/// </summary>
	public IEnumerator PlayerFlip (int srvPos, List<int> aCards,float delay)
	{
		yield return  new WaitForSeconds (delay);
		mDeck.PlayerFlipCards(srvPos,aCards);
	}
	
	public void PlayerFold(int srvPos){
		mDeck.PlayerFold(srv6hPos,srvPos);
	}
	
	public IEnumerator MatchDeallCommonCards(List<int> aCard, float delay)
	{
		yield return  new WaitForSeconds (delay);
		mDeck.MatchDealCommonCards (aCard);
	}
	
	/// <summary>
	/// vMoney layout: [nPot, nPot pot amounts, then triples (pos, potIndex, amount)]. For example,
	/// [2, 5000, 0, 1, 0, 3000] gives mPot = {5000} and (6-1-2)/3 = 1 triple at indices 3..5. The
	/// triple count is based on nPot, not on the number of positive pot amounts, so a zero pot
	/// amount does not shift that count.
	/// </summary>
	public IEnumerator ChipToCommonPot(List<int> vMoney, float delay)
	{
		// Pots fly in order at 1.0, 1.1 and 1.2 s, and so on; once the pots are started every
		// player's current blind is reset to 0 for the next betting round.
		yield return  new WaitForSeconds (delay);
		Debug.Log ("------------ChipToCommonPot");
		int nPot = vMoney [0];

		List<int> mPot = new List<int> ();
		for (int i = 0; i<nPot; i++) {
			if (vMoney [i+1] >0){
				mPot.Add(vMoney [i+1]);
			}
		}
		
		List<PokerPot> pots = new List<PokerPot> ();
		for (int i=0; i<(vMoney.Count-1-nPot)/3;i++ ){
			pots.Add (new PokerPot (vMoney[nPot+1+3*i], vMoney[nPot+1+3*i+1], vMoney[nPot+1+3*i+2]));
		}

		float dl =1;
		for (int i=0; i<pots.Count;i++) {
			StartCoroutine (mDeck.PlayerFlyChipToCommonPot (pots [i], srv6hPos, dl));
			dl +=0.1f;
		}
		
		foreach (PokerPlayer p in mArrPokerPlayer) {
			p.currentBlind = 0;
			Debug.Log ("--player poker deal common = " + p.username + "||" + p.currentBlind);
		}

	}
	
	public IEnumerator MatchDoShowDown(List<int> vCard, float delay)
	{
		yield return  new WaitForSeconds (delay);
	}
	
	/// <summary>
	/// Each pot is paid to its winners in order, with true passed only for the last winner; for
	/// winners {2, 5}, seat 2 gets false and seat 5 gets true. The routine waits 1 s before the
	/// next pot.
	/// </summary>
	public IEnumerator PlayerAddKoin(List<SmallPotProto> aPot, float delay)
	{
		yield return  new WaitForSeconds (delay);
		Debug.Log ("PlayerAddKoin = " +aPot.Count);
		foreach (SmallPotProto potResult in aPot) {
			int pot = potResult.index;
			List<int> posGetMoney = potResult.aWinnerPosition;
			for (int i=0; i<posGetMoney.Count;i++) {
				if (i== posGetMoney.Count - 1){
					StartCoroutine (mDeck.PlayerFlyingCommonPotToAvatar (srv6hPos, posGetMoney[i], pot, true, 0.1f));
				} else {
					StartCoroutine (mDeck.PlayerFlyingCommonPotToAvatar (srv6hPos, posGetMoney[i], pot, false, 0.1f));
				}
			}
			yield return  new WaitForSeconds (1f);
		}
	}
	
	public IEnumerator PlayerGetResult(List<int> vFinalMoney, float delay)
	{
		yield return  new WaitForSeconds (delay);
		SoundMng.GetInstance().PlaySoundWin();
	}
	
	public IEnumerator MatchResetGame(float delay)
	{
		yield return  new WaitForSeconds (delay);
	}

	/// <summary>
	/// Chains the end-of-match stages: each stage present starts 2 s after the previous one. With
	/// all five stages present they start at 0, 2, 4, 6 and 8 s, the reset runs at 10 s and the
	/// event queue resumes at 9 s.
	/// </summary>
	public void MatchEndGame(List<int> vComCard, List<int> vCard, List<int> vMoney, List<SmallPotProto> vUser, List<int> vFinalMoney)
	{
		float delay = 0;
		if (vComCard != null && vComCard.Count > 0) {
			StartCoroutine(MatchDeallCommonCards(vComCard,delay));
			delay += 2;
		}
		
		if (vCard != null && vCard.Count > 0) {
			StartCoroutine(MatchDoShowDown(vCard,delay));
			delay+=2;
		}
		if (vMoney.Count > 0) {
			StartCoroutine(ChipToCommonPot(vMoney,delay));
			delay+=2;
		}
		if (vUser.Count > 0) {
			StartCoroutine(PlayerAddKoin(vUser,delay));
			delay+=2;
		}

		if (vFinalMoney.Count > 0) {
			StartCoroutine(PlayerGetResult(vFinalMoney,delay));
			delay+=2;
		}

		StartCoroutine(MatchResetGame(delay));
		//process all action in queue
		StartCoroutine(DoActionQueue(delay -1));	
	}

	/// <summary>
	/// Updates the stored money of every player at that seat and returns their avatar to the normal
	/// state with fresh info.
	/// </summary>
	public void PokerPlayerReBuyIn(long pos,long buyin)
	{
		Debug.Log ("EVENT_POKER_RE_BUYIN");
		
		foreach (PokerPlayer pl in mArrPokerPlayer) {
			if(pl.serverPos == pos){
				pl.pokerMoney = buyin;
				GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + pos);
				if (goAvatar != null) {
					AvatarPokerScript script = goAvatar.GetComponent<AvatarPokerScript>();
					script.setStatus(AvatarPokerScript.STATUS_NORMAL);
					script.SetAvatarInfo(pl.serverPos, pl.screenName, pl.username, pl.avatarName, pl.pokerMoney); 
				}
			}
		}
	}

	/// <summary>
	/// Clears onQueue first so newly arriving events are handled directly. Queued events are then
	/// dispatched oldest first, with a 300-second wait between them.
	/// </summary>
	public IEnumerator DoActionQueue(float delay){
		yield return  new WaitForSeconds (delay);
		onQueue = false;
		while (eventsQueue.Count > 0) {
			OnDispatch(eventsQueue[0]);
			eventsQueue.RemoveAt(0);
			yield return  new WaitForSeconds (300);	
		}
	}
	
	public override void OnDispatch (KEvent kEvent)
	{
		// While the end-of-match sequence runs, events are only stored; DoActionQueue later feeds
		// them back through this method.
		if (onQueue) {
			eventsQueue.Add(kEvent);
			return;
		}

		base.OnDispatch (kEvent);
		int eventId = kEvent.eventId;
		switch (eventId) {
		// Event 7 carries a JoinTableResponse, which is handed on to the table scene's join
		// routine.
		case 7:
		{
			JoinTableResponse joinTableResponse = (JoinTableResponse)kEvent.dataObject;
			TablesPokerScene.DoJoinTable(joinTableResponse, false);
		}
			break;
	
		}
	}
	
	/// <summary>
	/// Turns a server seat into a seat relative to the bottom avatar, wrapping negative results by
	/// the table size. For example, with srv6hPos 3, srvPos 1 and 9 players: 1 − 3 = −2, plus 9
	/// gives 7, which is the 3h avatar.
	/// </summary>
	public Vector2 GetAvatarPokerScreenPosition(int srv6hPos, int srvPos)
	{
		int  sittingPos = 0;
		sittingPos = srvPos - srv6hPos;
		
		if (sittingPos < 0) {
			if (StaticData.maxPlayer == 9) {
				sittingPos +=9;
			}
			if (StaticData.maxPlayer == 5) {
				sittingPos +=5;
			}
		}
		return getPosOnScreenBySittingPos (sittingPos);
	}
	
	public Vector2 getPosOnScreenBySittingPos(int sittingPos){
		Vector2 pos = new Vector2 (0, 0);
		
		// The UI is treated as 640 units high, so the width follows the camera aspect: at 16:9 it
		// is about 1138.
		float screenWidth = 640 * UICamera.mainCamera.aspect;
		
		float w_ava = 160;
		float padding_right = 120;
		
		// numAva is fixed at 9, so this branch is always taken. Only sitting positions 0, 5 and 7
		// have avatars; every other position returns (0, 0).
		int numAva = 9;
		if(numAva ==9) {
			if (sittingPos == 0) {
				if((ava6h != null)){
					pos.x =ava6h.transform.localPosition.x +padding_right/2;
					pos.y = ava6h.transform.localPosition.y;
				}
			} else if (sittingPos == 1){
			} else if (sittingPos == 2){
			} else if (sittingPos == 3){
			}
			else if (sittingPos == 4){
			}
			else if (sittingPos == 5){
				if((ava12h != null))
				{
					pos.x =ava12h.transform.localPosition.x +padding_right/2;
					pos.y = ava12h.transform.localPosition.y;
				}
			} else if (sittingPos == 6){
			} else if (sittingPos == 7){
				if((ava3h != null))
				{
					// The 3h avatar's local x is shifted by half the screen width minus 60. At
					// 16:9 that adds about 569 − 60 = 509.
					pos.x =ava3h.transform.localPosition.x + screenWidth/2 - padding_right/2;
					pos.y = ava3h.transform.localPosition.y;
				}
			} else if (sittingPos == 8){
			}
		}
		return pos;
	}
	
	
	/// <summary>
	/// Unknown codes, and ACT_CONTINUE, map to an empty label.
	/// </summary>
	public String GetActionName (int action)
	{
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
	
	public IEnumerator GetCardTypeOnDealCommon(float delay)
	{
		yield return  new WaitForSeconds (delay);
		// When the seat's hand holds at least five cards, the best hand is found. Element 0 of the
		// result is logged as the type, and the remaining elements are the cards to highlight.
		if (srv6hPos != -1) {
			List<int> vMyCard = mDeck.GetLstMyCard(srv6hPos);
			foreach (int card in vMyCard) {
				Debug.Log ("my card =" + card);
			}
			bool onTest = true;
			if (vMyCard.Count >=5 && onTest) {
				List<int> result = PokerData.findMaxType (vMyCard);
				List<int> listCardGuide = result.GetRange (1, result.Count-1);
				Debug.Log ("resuld count =" +result.Count + " - type= " + result [0]);
				mDeck.SetMyCardSelected(srv6hPos, listCardGuide);
			}
		}
	}
	
	
	/// <summary>
	/// Registers fold, call and raise under GROUP_PLAY with ButtonActionClick as their shared
	/// handler.
	/// </summary>
	public void CreateActionGroup()
	{
		ButtonBaseCallback callback = new ButtonBaseCallback (ButtonActionClick);
		
		List<ActionItem> aItem = new List<ActionItem>();
		aItem.Add(new ActionItem(ACTION_FOLD, TXT_ACTION_FOLD));
		aItem.Add(new ActionItem(ACTION_CHECK_OR_CALL, TXT_ACTION_CALL));
		aItem.Add(new ActionItem(ACTION_RAISE_OR_BET, TXT_ACTION_RAISE));
		mActionBtnGroup.AddActionGroup(GROUP_PLAY, aItem, callback,false);
	}
	
	protected void ButtonActionClick(GameObject goBtn)
	{
		ButtonBaseScript btScript = goBtn.GetComponent<ButtonBaseScript> ();
		Debug.Log ("------ button action click :" + btScript.buttonId);
		switch (btScript.buttonId) {
		case ACTION_TEST_CHIA_BAI:
		case 1111:

			break;
		case ACTION_TEST:
			// Random.Range with int bounds excludes the maximum, so posStart is 0 to 7.
			int posStart = UnityEngine.Random.Range(0, 8);
			layoutAvatar(posStart);
			break;
		case ACTION_CHECK_OR_CALL:
			Debug.Log ("current step === +"+ currentStep);
			// The call button advances the tutorial only when the next step is 9, 10 or 11, which
			// are the steps where the script asks the user to call or check.
			if (currentStep+1 == 9 || currentStep+1 == 10 || currentStep + 1 ==11) {
				//click btn next
				if (!onAutoRun)
					ButtonNextClick();
			}
			
			break;
		case ACTION_RAISE_OR_BET:
			// The raise button advances only into steps 12 and 13, which open the raise slider and
			// then confirm the all-in.
			if (currentStep+1 == 12 || currentStep + 1==13) {
				//click btn next
				if (!onAutoRun)
					ButtonNextClick();
			}
			break;

		case ACTION_FOLD:
			// Fold goes to the live session instead of advancing the script, and any open raise
			// panel is closed.
			RallatorContext.GetInstance().session.PokerFold();
			HidePanelRaise();
			break;
		}
	}
	
	public void ButtonBackClick()
	{
		Application.LoadLevel("ScenePokerTables");
	}
	
	public void ButtonHelpClick(GameObject go)
	{
		// Adds the help panel under the popup's left anchor, or does nothing if that anchor is
		// missing.
		GameObject uiRoo = GameObject.Find("PanelPopup/AnchorLeft");
		if (uiRoo == null)
			return;
		Object panelLoot = Resources.Load("PanelHelpPoker", typeof(Object));
		NGUITools.AddChild (uiRoo,(GameObject)panelLoot);
		
	}
	
	
	
}
