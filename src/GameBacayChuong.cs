/*
 * Runs the table scene for a three-card game in which one player is host, as a state machine
 * driven by server events. SetupLayoutBacay reads the seated players and limits from StaticData
 * and maps server seats to client seats. It then builds a deck panel, a drag-to-flip panel for the
 * local hand and an effect panel. OnDispatch moves the table through its phases: start, betting,
 * dealing, flipping and result. The button handlers send the player's choices to the session. The
 * player list, the queue of face-down card ids, the host name and the playing flags are shared by
 * all of these handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

public class GameBacayChuong : Gamb9Scene {
	/// <summary>
	/// Panel depths stack the layers: the deck panel is set to depth 1, the local hand to 10 and
	/// effects to 11, so effects draw above the cards.
	/// </summary>
	private const int DEPTH_CARD_6h = 10;
	private const int DEPTH_EFFECT = 11;

  /// <summary>
  /// Group ids passed to mActionBtnGroup.SetActiveGroup. Only 1 and 2 are registered in
  /// CreateActionGroup, so GROUP_NONE selects no registered group.
  /// </summary>
  private const int GROUP_NONE = -1;
  private const int GROUP_BLIND = 1;
  private const int GROUP_FLIP_ALL = 2;

  /// <summary>
  /// Button ids that ButtonActionClick compares against buttonScript.buttonId.
  /// </summary>
  private const int ACTION_FLIP_ALL= 7;
  private const int ACTION_BLIND = 6;

  /// <summary>
  /// Menu ids handled in ButtonActionHostClick.
  /// </summary>
  private const int HOST_ACTION_BALANCE = 1;
  private const int HOST_ACTION_KICK = 2;

  /// <summary>
  /// Event ids that OnDispatch matches against kEvent.eventId; each one has its own payload layout,
  /// described at its case.
  /// </summary>
  private const int EVENT_OTHER_USER_JOIN = 7;
  private const int EVENT_SWITCH_HOST = 8;
  private const int EVENT_CHANGE_BET_SUCCESS = 12;
  private const int EVENT_START_CHUONG = 13;
  private const int EVENT_GAMBLING_RESULT = 14;
  private const int EVENT_FLIP_CARD = 15;
  private const int EVENT_CHANGE_BET = 33;
  private const int EVENT_START_GAME = 264;
  private const int EVENT_PRIVATE_BLIND = 265;
  private const int EVENT_CONFIRM_PRIVATE_BLIND = 266;

  /// <summary>
  /// When true, setup continues even without a player list and TestGame seeds a hand; the flip-all
  /// button then skips all server calls.
  /// </summary>
  private bool mTestGame = false;
  /// <summary>
  /// Assigned the same ArrayList object as StaticData.listPlayer, so the Add and Remove calls made
  /// in this scene also change that shared list.
  /// </summary>
  protected ArrayList mArrBcPlayer;
  protected BacayChuongDeck mDeck;
  protected CardDragDropScript mCard6h;

  /// <summary>
  /// Lower bet limit; nonpositive values from StaticData fall back to 1000.
  /// </summary>
  private long mMinBlind;
  private long mMaxBlind;
  #region unity_func
  /// <summary>
  /// Betting countdown in seconds. It is loaded from StaticData at setup and overwritten by the
  /// first value of EVENT_CHANGE_BET.
  /// </summary>
  private float TIME_BLIND = 10f;
  private float TIME_FLIP = 10f;
  
  public override void Start() {
    base.Start();
    SetupLayoutBacay();
  }
	
  /// <summary>
  /// Client seat chosen in showPanelPrivateBlind and read later by the SetPrivateBlind callback; it
  /// stays -1 until a seat is chosen.
  /// </summary>
  private int clientPosPB = -1;
  /// <summary>
  /// Queue of the local hand's card ids that are still face down. GetCardToFlip pops from its
  /// front, and flip-all sends the whole list.
  /// </summary>
  private List<int> mLstCardIdToFlip;

  private bool isSendEventAnalytic = false;
  /// <summary>
  /// Logs the screen view once per scene instance, on the first LateUpdate.
  /// </summary>
  private void LateUpdate() {
		if (!isSendEventAnalytic){
			isSendEventAnalytic = true;
			SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.LogScreen ("Screen_play_Bacaychuong");;
		}
	}
  #endregion

  #region init_layout

  public override void OnConnectSuccess () {
		
	}
		
	/// <summary>
	/// Builds the table from StaticData in order: limits, seat mapping, avatars, action buttons,
	/// the three panels, then the current phase. Finally it resumes the game if needed.
	/// </summary>
	private void SetupLayoutBacay() {
    mArrBcPlayer =  StaticData.listPlayer;
    mMinBlind = StaticData.minChuong;
    // Example: minChuong 0 becomes 1000, and that is the bet shown in the table info.
    if (mMinBlind <= 0) mMinBlind = 1000;
    mMaxBlind = StaticData.maxChuong;
    TIME_BLIND =  StaticData.chuongBetTime;
    TIME_FLIP = StaticData.chuongFlipTime;

    // Returns before any panel is created, so mDeck, mCard6h and mEffect stay unset in this case.
    if (mArrBcPlayer == null && !mTestGame) {
      return;
    }
    // Stays 0 if the local username is not in the list; if the name repeats, the last match wins.
    int myServerPos = 0;
    if (mArrBcPlayer != null) {
      foreach (BacayPlayer p in mArrBcPlayer) {
        if (p.username == BemContext.GetInstance().username) {
          myServerPos = p.serverPos;
        }
      }
    }

    // Must run before the mapServerPosToClientPos lookups below, which depend on the local server
    // seat.
    CalculateGamePostionMapping(myServerPos);

    mGamePlaying = false;
    HideAllAvatar();
    if (mArrBcPlayer != null) {
      foreach (BacayPlayer p in mArrBcPlayer) {
        if (p.isPlaying) {
          mGamePlaying = true;
        }

        // Each player's clientPos is set here; every later lookup by client seat relies on it.
        int cPos = mapServerPosToClientPos[p.serverPos];
        p.clientPos = cPos;
        ShowInfoOnAvatar(p);

        if (p.isHost) {
          mHostName = p.username;
        }
      }
    }
    CreateActionGroup();

    GameObject goUIRoot = GameObject.Find("UI Root");
    
		GameObject goPanelDeck = NGUITools.AddChild(goUIRoot);
    goPanelDeck.name = "PanelDeck";
    goPanelDeck.AddComponent<UIPanel>();
		mDeck = goPanelDeck.AddComponent<BacayChuongDeck>();
		// Lets the deck place its pots and cards at avatar screen points without knowing the seat
		// layout.
		mDeck.GetAvatarScreenPointFromClientPos = new GambDeck.GetAvatarScreenPositionDelegate(this.GetAvatarScreenPosition);
    mDeck.mScene = this;
    goPanelDeck.GetComponent<UIPanel>().depth =1;
    

				
		GameObject goPanelCard6h = NGUITools.AddChild(goUIRoot);
    goPanelCard6h.name = "PanelCard6h";
    UIPanel upanelCard = goPanelCard6h.AddComponent<UIPanel>();
    upanelCard.depth = DEPTH_CARD_6h;
		mCard6h = goPanelCard6h.AddComponent<CardDragDropScript>();
    mCard6h.SetModeBacay();
		// The hand panel pulls the next card id through GetCardToFlip each time the player flips a
		// single card.
		mCard6h.GetCardToFlipCallback = new CardDragDropScript.GetCardToFlipDelegate(this.GetCardToFlip);		

		GameObject goPanelEffect = NGUITools.AddChild(goUIRoot);
    goPanelEffect.name = "PanelEffect";
		UIPanel upanelEff = goPanelEffect.AddComponent<UIPanel>();
    upanelEff.depth = DEPTH_EFFECT;
		mEffect = goPanelEffect.AddComponent<EffectPanel>();
    mEffect.getAvatarScreenPointFromClientPos = new EffectPanel.GetAvatarScreenPositionDelegate(this.GetAvatarScreenPosition);

    UpdateTableInfo();
    Debug.Log("------- Call update table info");
    mDeck.SetupBlindPot();
    mDeck.mRoundTime.ShowObject(false);
    CheckShowInvite();
    CheckShowHostIcon();
    // Joining a table mid-round: the action buttons are switched off, and each playing seat gets
    // its cards plus whichever cards it has already shown.
    if (mGamePlaying) {
      mActionBtnGroup.SetActiveGroup(GROUP_NONE, true);

      foreach(BacayPlayer p in mArrBcPlayer) {
        if (p.isPlaying) {
          mDeck.PlayerInitCards(p.clientPos);
          mDeck.PlayerFlipCards(p.clientPos, p.lstShowCardId);
        }
      }
      
      if (!StaticData.isResume) {
        ShowToastMessage("Bàn đang chơi. Hãy chờ ít phút.");
      }      
    } else {
      // Outside a round, replays every player's ready flag so the avatars show it.
      foreach(BacayPlayer p in mArrBcPlayer) {
        PlayerChangeReadyStatus(p.username, p.isReady);
      }
    }

    // All private-bet UI starts hidden; EVENT_CHANGE_BET redraws it from each player's pbStatus.
    mDeck.HideAllBindPot();
    mDeck.HideAllBtnPrivateBlind();
    mDeck.HideAllPrivateBlindPot();
    mDeck.HideAllRequestPrivateBlind();
    //resume handle
    if (StaticData.isResume) {
      // The flag is cleared before the session is asked to resume, so a resume happens once. The
      // waiting toast above is skipped in this same case.
      StaticData.isResume = false;
      BemContext.GetInstance().session.ResumeGame();
    }

    if (mTestGame) {
      TestGame();
    }

  }

  private void TestGame() {
    // Test hand: ids 30, 40 and 20 are queued while the panel shows three backs (-1).
    mLstCardIdToFlip = new List<int>(){30, 40, 20};
    mCard6h.InitCard(new List<int>(){-1, -1, -1});
    mActionBtnGroup.SetActiveGroup(GROUP_FLIP_ALL, true);
  }

  private void UpdateTableInfo() {
    // The bet shown is mMinBlind after the 1000 fallback, not the raw StaticData value.
    string tableInfo = string.Format("{0} - Bàn: {1} -  Cược: {2}",
        BemUtil.GetShortGameTitleFromCode(BemContext.GetInstance().currentGameCode),
        StaticData.tableName,
        BemUtil.FormatCurrency(this.mMinBlind));
    SetTableInfo(tableInfo);    
  }  

  // create button group
  public void CreateActionGroup() {
    // Each group holds one button, and both groups route to ButtonActionClick, which tells them
    // apart by action id.
    ButtonBaseCallback callback = new ButtonBaseCallback(this.ButtonActionClick);
    List<ActionItem> lstItem = new List<ActionItem>();
    lstItem.Add(new ActionItem(ACTION_BLIND, "Đặt cược"));
    mActionBtnGroup.AddActionGroup(GROUP_BLIND, lstItem, callback, false);

    lstItem = new List<ActionItem>();
    lstItem.Add(new ActionItem(ACTION_FLIP_ALL, "Lật tất"));
    mActionBtnGroup.AddActionGroup(GROUP_FLIP_ALL, lstItem, callback, false);
  }

  #endregion

  #region common_interface

  /// <summary>
  /// Returns -1 when the username is not seated.
  /// </summary>
  protected override int GetClientPositionFromUsername(string username) {
    foreach (BasePlayer p in mArrBcPlayer) {
      if (username == p.username) {
        return p.clientPos;
      }
    }
    return -1;
  }

  protected override void PlayerChangeReadyStatus(string username, bool ready) {
    base.PlayerChangeReadyStatus(username, ready);
    BasePlayer player = GetPlayer(username);
    // Keeps the stored player's isReady in step with the avatar state updated by the base method.
    player.isReady = ready;
  }

  /// <summary>
  /// Returns null when the list is null or the name is absent.
  /// </summary>
  protected BasePlayer GetPlayer(string username) {
    if (mArrBcPlayer == null) {
      return null;
    }
    foreach (BasePlayer p in mArrBcPlayer) {
      if (username == p.username) {
        return p;
      }
    }
    return null;
  }

  public BasePlayer getPlayerClientPos(int clientPos) {
    return GetPlayer(clientPos);
  }

  /// <summary>
  /// Returns the first player whose clientPos matches, or null.
  /// </summary>
  protected override BasePlayer GetPlayer(int clientPos) {
    foreach (BasePlayer p in mArrBcPlayer) {
      if (clientPos == p.clientPos) {
        return p;
      }
    }
    return null;
  }

  /// <summary>
  /// Rebuilds the bet pots from scratch. Hosts never get a pot, and neither do spectators while a
  /// round runs. Pots are drawn only while the local user is playing.
  /// </summary>
  private void CheckShowBlindPot() {
    mDeck.HideAllBindPot();
    foreach (BacayPlayer p in mArrBcPlayer) {
      if (p.isHost || (!p.isPlaying && mGamePlaying)) {
      } else {
        if (mMePlaying) {
          mDeck.ShowBlindPot(p.clientPos);
        }
      }
    }
  }

  /// <summary>
  /// The server seat is mapped to a client seat before the player is stored, so later client-seat
  /// lookups find them.
  /// </summary>
  private void PlayerJoin(BacayPlayer bp) {
    int cPos = mapServerPosToClientPos[bp.serverPos];
    bp.clientPos = cPos;
    mArrBcPlayer.Add(bp);
    ShowInfoOnAvatar(bp);
    CheckShowInvite();
    CheckShowBlindPot();
  }
  #endregion 

  #region action_event

  /// <summary>
  /// Routes action-bar clicks by the id stored on the clicked button.
  /// </summary>
  protected virtual void ButtonActionClick(GameObject goBtn) {
    ButtonBaseScript buttonScript = goBtn.GetComponent<ButtonBaseScript>();
    Debug.Log("------ button action click :" + buttonScript.buttonId);

    switch(buttonScript.buttonId) {
      case ACTION_FLIP_ALL:
      if (!mTestGame) {
        // Flips every queued card in the local panel and sends the same list to the session in one
        // request.
        ShowDelayLoadingBox(1);
        mCard6h.FlipCards(mLstCardIdToFlip);
	      BemContext.GetInstance().session.BacayFlipCard(mLstCardIdToFlip);
      }
      break;

      // Id 1111 opens the host menu; in test mode it instead sets demo bets on client seats 1 and
      // 0.
      case 1111:
      if (!mTestGame) {
      	ShowHostActionMenu();
      } else {
				mDeck.PlayerSetBlind(1, 123754);
				mDeck.PlayerSetBlind(0, 123754);
      }
      break;

      case 	ACTION_BLIND:
      // The panel's chosen amount reaches NewBlindSet, which passes it to the session.
      ShowPanelChangeBlind(this.NewBlindSet);
      break;
    }

  }

  /// <summary>
  /// The seat is stored first because the panel callback SetPrivateBlind takes only the amount. The
  /// panel range runs from StaticData.tableBlind up to maxValue.
  /// </summary>
  public void showPanelPrivateBlind(int pos, long maxValue) {
    this.clientPosPB = pos;
    ShowPanelSetBlind("Cược biên", StaticData.tableBlind, maxValue,  this.SetPrivateBlind);
  }

  /// <summary>
  /// Sends the amount with the target's server seat and draws the pot with the true flag. On resume
  /// that flag is used for pbStatus 0, and the confirm event redraws the pot with false.
  /// </summary>
  private void SetPrivateBlind(long koin) {
    BasePlayer player = this.GetPlayer(clientPosPB);
    BemContext.GetInstance().session.rallatorBaCayChuongPrivateBlind(koin, player.serverPos);
    mDeck.HideBtnPrivateBlind(clientPosPB);
    mDeck.ShowPrivateBlindPot(clientPosPB, koin, true);
    mEffect.AddPopStatusToPos(clientPosPB, "Đợi xem đã nhé");
  }

  public void confirmPrivateBlind(int cPos) {
	  // Accepts another player's request by sending that player's server seat, then removes the
	  // request prompt.
	  BasePlayer player = this.GetPlayer(cPos);
    BemContext.GetInstance().session.rallatorBaCayChuongConfirmPrivateBlind(player.serverPos);
    mDeck.HideRequestPrivateBlind(cPos);
  }

  private void NewBlindSet(long koin) {
    BemContext.GetInstance().session.SetBlind(koin);
  }

  /// <summary>
  /// The balance item opens a bet panel for non-hosts only, from mMinBlind up to the lower of
  /// mMaxBlind and the user's balance. Example: max 50000 and balance 20000 give a range of
  /// mMinBlind to 20000. Hosts get a toast instead.
  /// </summary>
  override protected void ButtonActionHostClick(int btnId) {
    base.ButtonActionHostClick(btnId);
    Debug.Log("------- Button Host Click:" + btnId);
    switch (btnId) {
      case HOST_ACTION_BALANCE:

      long tempMax = mMaxBlind;
      if (BemContext.GetInstance().balance < tempMax) {
        tempMax = BemContext.GetInstance().balance;
      }
      if (!AmIHost()) {
        ShowPanelSetBlindMinMax("Đặt Cược", mMinBlind, tempMax, mMinBlind, this.NewBlindSet);
      } else {
        ShowToastMessage("Bạn đang là chủ bàn"); 
      }
      break;

      case HOST_ACTION_KICK:
      ShowKickDialog(mArrBcPlayer);
      break;
    }     

  }
  /// <summary>
  /// Pops the front card id, reports that single flip to the session and returns it, or returns -1
  /// when the queue is empty or null. Example: [30,40,20] returns 30 and leaves [40,20].
  /// </summary>
  public int GetCardToFlip() {
    if (mLstCardIdToFlip == null || mLstCardIdToFlip.Count == 0) {
      return -1;
    }
    int retVal = mLstCardIdToFlip[0];
    mLstCardIdToFlip.RemoveAt(0);
    BemContext.GetInstance().session.BacayFlipCard(retVal);
    return retVal;
  }


  #endregion  

  #region server_interface
  public override void OnDispatch(KEvent kEvent) {
    base.OnDispatch(kEvent);

    switch (kEvent.eventId) {

      // Payload [serverPos, amount]: the sender's private-bet button is swapped for an incoming
      // request showing the amount.
      case EVENT_PRIVATE_BLIND:
      CommonVectorValue specialData = (CommonVectorValue) kEvent.dataObject;
	    List<long> listData = specialData.lstIntValue;
	    int serverPos = (int) listData[0];
	    long koin = listData[1];
      int cPosPrivateBlind = mapServerPosToClientPos[serverPos];
      mDeck.HideBtnPrivateBlind(cPosPrivateBlind);
      mDeck.ShowRequestPrivateBlind(cPosPrivateBlind, koin);
      break;

      case EVENT_CONFIRM_PRIVATE_BLIND:
      // Payload [serverPos, amount]: the pot at that seat is redrawn with the false flag, and an
      // accepted status pops there.
      CommonVectorValue specialData1 = (CommonVectorValue) kEvent.dataObject;
	    List<long> listData1 = specialData1.lstIntValue;
	    int pos = (int) listData1[0];
	    long koin1 = listData1[1];
      int cPosPB = mapServerPosToClientPos[pos];
      mDeck.ShowPrivateBlindPot(cPosPB, koin1, false);
      mEffect.AddPopStatusToPos(cPosPB, "Đồng ý cược biên");
      break;

      case EVENT_CHANGE_BET:
      // Restores the current phase, mostly after a resume. Value 0 is the countdown, and
      // StaticData flags choose betting or flipping.
      CommonVectorValue specialData2 = (CommonVectorValue) kEvent.dataObject;
      List<long> listData2 = specialData2.lstIntValue;
      float defaultTime = listData2[0];
      TIME_BLIND = defaultTime;

      if (StaticData.isBlinding) {
        if (AmIHost()) {
          mActionBtnGroup.SetActiveGroup(GROUP_NONE, true);
        } else {
          mActionBtnGroup.SetActiveGroup(GROUP_BLIND, true);
        }
        mDeck.mRoundTime.ShowObject(true);
        mDeck.mRoundTime.SetTimeRunInfo("Đặt cược", TIME_BLIND);
        mDeck.mRoundTime.RunTimeCicle(0);

      } else if (StaticData.isFlipping) {
        // In the flipping phase, values 1 to 3 are the local card ids and value 4 is how many are
        // already face up.
        int card1 = (int) listData2[1];
        int card2 = (int) listData2[2];
        int card3 = (int) listData2[3];
        int cardShown = (int) listData2[4];
        mActionBtnGroup.SetActiveGroup(GROUP_FLIP_ALL, true);
        List<int> arrCardId = new List<int>();
        arrCardId.Add(-1);
        arrCardId.Add(-1);
        arrCardId.Add(-1);
        mCard6h.InitCard(arrCardId);
        
        List<int> arrNewCardId = new List<int>();
        arrNewCardId.Add(card1);
        arrNewCardId.Add(card2);
        arrNewCardId.Add(card3);
        List<int> arrFinalCardId = new List<int>();

        // Example: cards [30,40,20] with cardShown 1 flip [30] now and queue [40,20] for the
        // player.
        for (int i = 0; i < cardShown; i++) {
          arrFinalCardId.Add(arrNewCardId[0]);
          arrNewCardId.RemoveAt(0);
        }

        mCard6h.FlipCards(arrFinalCardId);
        mLstCardIdToFlip = arrNewCardId;
        
        mDeck.mRoundTime.ShowObject(true);
        mDeck.mRoundTime.SetTimeRunInfo("Lật bài", TIME_BLIND);
        mDeck.mRoundTime.RunTimeCicle(0);        
      }

      // Redraws every seat's bet. It offers private-bet buttons to other playing non-hosts when
      // the local user is not host. pbStatus 0 draws a pending pot, 1 a confirmed one, and any
      // other value draws none.
      foreach(BacayPlayer p in mArrBcPlayer) {
        mDeck.PlayerSetBlind(p.clientPos, p.blind);
        if(!IsMe(p.username) && !AmIHost() && !p.isHost && p.isPlaying) {
          mDeck.ShowBtnPrivateBlind(p.clientPos);  
        }
        if(p.pbStatus == 0) {
          mDeck.ShowPrivateBlindPot(p.clientPos, p.pbBlind, true);
        }
        if(p.pbStatus == 1) {
          mDeck.ShowPrivateBlindPot(p.clientPos, p.pbBlind, false);
        }
      }

      break;      

      

      // New round: clears both hands and all private-bet UI, then marks every seated player as
      // playing.
      case EVENT_START_GAME:
      mGamePlaying = true;
      mMePlaying = true;
      mNeedToRegisterLeaveTable = true;
      mCard6h.ClearCard();
      mDeck.ClearCard();
      mDeck.HideAllBtnPrivateBlind();
      mDeck.HideAllBindPot();
      mDeck.HideAllPrivateBlindPot();
      mDeck.HideAllRequestPrivateBlind();

      rallator.proto.CommonVectorValue specialData3 = (rallator.proto.CommonVectorValue) kEvent.dataObject;
      List<long> listData3 = specialData3.lstIntValue;
      foreach(BasePlayer p in mArrBcPlayer) {
        p.isPlaying =  true;
        SetNameOnAvatar(p.username);
        // Private-bet buttons appear on every other non-host seat, but only when the local user is
        // not the host.
        if (!IsMe(p.username) && !p.isHost && !AmIHost()) {
          mDeck.ShowBtnPrivateBlind(p.clientPos);
        }
      }

      // Payload is flat pairs [serverPos, bet, ...]. Example: [2,5000,3,8000] sets two seats; an
      // odd trailing value is ignored by the integer division.
      int blindSet = listData3.Count / 2;
      for (int i = 0; i < blindSet; i++) {
        int servPos = (int)listData3[i*2];
        long blind = listData3[i*2 + 1];
        int cPos = mapServerPosToClientPos[servPos];
        mDeck.PlayerSetBlind(cPos, blind);
      }
      CheckShowBlindPot();

      // The host does not bet, so they get no action buttons while the countdown runs.
      if (AmIHost()) {
        mActionBtnGroup.SetActiveGroup(GROUP_NONE, true);
      } else {
        mActionBtnGroup.SetActiveGroup(GROUP_BLIND, true);
      }

      mDeck.mRoundTime.ShowObject(true);
      mDeck.mRoundTime.SetTimeRunInfo("Đặt cược", TIME_BLIND);
      mDeck.mRoundTime.RunTimeCicle(0);

      break;

      case EVENT_START_CHUONG:
      // 6H & CHUONG
      mGamePlaying = true;
      mMePlaying = true;
      mNeedToRegisterLeaveTable = true;
      // Payload is the local hand's card ids, which become the flip queue. Other playing seats get
      // card backs in the deck; client seat 0 is the local hand, shown as three backs in mCard6h.
      mDeck.ClearCard();
      rallator.proto.CommonVectorValue specialData4 = (rallator.proto.CommonVectorValue) kEvent.dataObject;
      List<long> listData4 = specialData4.lstIntValue;
      foreach(BasePlayer p in mArrBcPlayer) {
				if (p.clientPos != 0 && p.isPlaying) {
					mDeck.PlayerInitCards(p.clientPos);
				}

        p.isReady = false;
      }
      mLstCardIdToFlip = BemUtil.ConvertListLongToInt(listData4);
      SoundMng.GetInstance().PlaySoundDeal3();
      mCard6h.InitCard(new List<int>(){-1, -1, -1});
      mActionBtnGroup.SetActiveGroup(GROUP_FLIP_ALL, true);

      mDeck.mRoundTime.ShowObject(true);
      mDeck.mRoundTime.SetTimeRunInfo("Lật bài", TIME_FLIP);
      mDeck.mRoundTime.RunTimeCicle(0);
      mDeck.HideAllBtnPrivateBlind();
      mDeck.HideAllRequestPrivateBlind();
      break;      



      case EVENT_OTHER_USER_JOIN:
      JoinTableResponse joinResp = (JoinTableResponse) kEvent.dataObject;
      ArrayList otherPlayerList =  TablesScene.ParseListPlayer(joinResp);
      // Only the first player parsed from the join response is added.
      if (otherPlayerList.Count > 0 ) {
        BacayPlayer bp = (BacayPlayer)otherPlayerList[0];
        PlayerJoin(bp);
      }
      break;

      case EVENT_SWITCH_HOST:
      // Payload index 1 is the old host's server seat and index 2 the new host's; index 0 is not
      // read here.
      rallator.proto.CommonVectorValue specialData5 = (rallator.proto.CommonVectorValue) kEvent.dataObject;
      List<long> spListData = specialData5.lstIntValue;
      int oldHost = (int) spListData[1];
      int newHost = (int) spListData[2];
      int oldHostCPos = mapServerPosToClientPos[oldHost];
      int newHostCPos = mapServerPosToClientPos[newHost];

      BasePlayer validHost = GetPlayer(oldHostCPos);
      BasePlayer newHostPlayer = GetPlayer(newHostCPos);
      string oldHostName = validHost.username;
      string newHostName = newHostPlayer.username;
      mHostName = newHostName;
      CheckShowHostIcon();

      // The local user was the old host, so the scene switches to the table list.
      if (IsMe(oldHostName)) {
        // kicked away
        StaticData.isKicked = false;
        Application.LoadLevel("SceneTables");
      } else {
        foreach(BasePlayer p in mArrBcPlayer) {
          if (p.username == oldHostName) {
            PlayerLeaveTable(p.clientPos);
            // The loop breaks right after Remove, so the enumerator is never advanced over the
            // changed list.
            mArrBcPlayer.Remove(p);
            break;
          }
        }
        foreach(BasePlayer p in mArrBcPlayer) {
          p.isHost =  (p.username == newHostName);
          if (p.isHost) {
            SetNameOnAvatar(p.username);
          }
        }
        CheckShowBlindPot();
      }
      CheckShowInvite();
      break;
      



      case EVENT_CHANGE_BET_SUCCESS:
      // Payload [serverPos, bet]: redraws that seat's bet and plays the change sound.
      rallator.proto.CommonVectorValue specialData6 = (rallator.proto.CommonVectorValue) kEvent.dataObject;
      List<long> listData6 = specialData6.lstIntValue;
      int changeBalPos = (int) listData6[0];
      int clientChangeBalPos = mapServerPosToClientPos[changeBalPos];
      long newBalance = listData6[1];
      SoundMng.GetInstance().PlaySoundBlindChange()	;
      mDeck.PlayerSetBlind(clientChangeBalPos, newBalance);
      break;         

      case EVENT_FLIP_CARD:
      rallator.proto.CommonVectorValue specialData7 = (rallator.proto.CommonVectorValue) kEvent.dataObject;
      // The first string is the flipper's username and the ints are card ids. Seat 0 is skipped
      // because the local hand flips itself through mCard6h.
      List<string> cardStringList7 = specialData7.lstStringValue;
      List<long> cardList7 = specialData7.lstIntValue;
      string flipUsername = cardStringList7[0];
      int cPosFlip = GetPlayer(flipUsername).clientPos;
      if (cPosFlip != 0) {
        mDeck.PlayerFlipCards(cPosFlip, BemUtil.ConvertListLongToInt(cardList7));
      }
      SoundMng.GetInstance().PlaySoundFlipCard();
      break;   

      case EVENT_GAMBLING_RESULT:
      rallator.proto.GambResultResponse gambResp10 = (rallator.proto.GambResultResponse)kEvent.dataObject;
      List<rallator.proto.GambPlayerResult> arrResult10 = gambResp10.lstResult;
      // An empty host name means the host is unchanged; otherwise the host flags move to that
      // player.
      if (gambResp10.hostPlayer != string.Empty) {
        int newHostPos = GetPlayer(gambResp10.hostPlayer).clientPos;
        foreach(BasePlayer p in mArrBcPlayer) {
          if (p.clientPos == newHostPos) {
            p.isHost = true;
          } else {
            p.isHost =false;
          }
        }
        mHostName = gambResp10.hostPlayer;
        CheckShowHostIcon();
      }
      // Reveals every hand: other seats through the deck and client seat 0 through the local
      // panel.
      foreach(rallator.proto.GambPlayerResult result in arrResult10) {
        string username = result.username;
        List<int> cardList = result.lstCardId;
        int cPos = GetPlayer(username).clientPos;
        if (cPos != 0) {
          mDeck.PlayerFlipCards(cPos, cardList);
        } else {
          mCard6h.FlipCards(cardList);
        }
      }

      // Round flags are cleared before the result coroutine starts. That coroutine waits two
      // seconds before showing money and points.
      mGamePlaying = false;
      mMePlaying = false;
      mNeedToRegisterLeaveTable = false;
      StartCoroutine(ShowGameResult(arrResult10));

      mDeck.mRoundTime.ShowObject(false);
      mActionBtnGroup.SetActiveGroup(GROUP_NONE, true);

      foreach(BasePlayer p in mArrBcPlayer) {
        p.isPlaying = false;
      }
      break;   

		}

	}

  /// <summary>
  /// Passes an empty name to clear every avatar's host icon, then marks the host seat on the deck.
  /// If mHostName matches no player, no seat is marked.
  /// </summary>
  override protected void CheckShowHostIcon() {
    //first hide all
    foreach(GameObject go in mapClientPosToAvatar.Values) {
      AvatarScript avatScript = go.GetComponent<AvatarScript>();
      avatScript.CheckShowHostIcon(string.Empty);
    }

    //show host icon to host avatar
    BasePlayer hostPlayer = GetPlayer(mHostName);
    if (hostPlayer != null) {
      mDeck.SetChuongPlayer(hostPlayer.clientPos);
    }
  }
  /// <summary>
  /// After two seconds, each result shows its money change, its points as status and its new
  /// balance at that player's seat. Pots are then refreshed, and a queued leave request runs last
  /// so the player sees the result first.
  /// </summary>
  public IEnumerator ShowGameResult(List<rallator.proto.GambPlayerResult> arrResult) {
    yield return new WaitForSeconds(2);
    SoundMng.GetInstance().PlaySoundWin();
    foreach (rallator.proto.GambPlayerResult result in arrResult) {
      int point = result.point;
      string username = result.username;
      long balance = result.balance;
      long balanceOffset = result.money;
      List<int> arrCardId = result.lstCardId;

      int cPos = GetClientPositionFromUsername(username);
      mEffect.AddKoinEffectToPos(cPos, balanceOffset);

      // add status
      string resultText = string.Format("{0} điểm", point);
      mEffect.AddPopStatusToPos(cPos, resultText);
      SetStatusOnAvatar(username, resultText);

      UpdatePlayerBalance(cPos, balance);

    }
    CheckShowBlindPot();
    if (mRegToLeaveTable) {
      ProcessRequestLeaveTable();
    }
  }
 #endregion 

}
