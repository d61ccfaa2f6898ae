/*
 * Adds the shared behaviour of a game-table scene: it sizes the table sprite, opens the in-game
 * menu that fits the current game code, and opens popups for chat, blind picking, guides and
 * feedback. Menu choices come back through ButtonInGameMenuClick as numeric button ids, which
 * either send session requests or open more panels. Server events reach OnDispatch, which decodes
 * flat string and integer vectors into panels for jackpot, safe-box withdrawal, history and
 * transfer messages. Subclasses supply the chat send, leave-table and balance handling through
 * abstract members. Start must run first because it caches the jackpot and stand-up buttons that
 * later methods use.
 */
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;
using System;

/// <summary>
/// Base for concrete game scenes; each popup is created by loading a prefab from Resources and
/// attaching it with NGUITools.AddChild under a named root object, and the popup does nothing if
/// that root is not in the scene.
/// </summary>
public abstract class GambCommon : BaseScene
{

    /// <summary>
    /// Preset chat lines handed to the chat panel; ShowChatInput adds to this list before opening
    /// the panel.
    /// </summary>
    protected List<string> mLstDefaultChat = new List<string>();

    [HideInInspector]
    public bool mRegToLeaveTable;//da dang ky roi ban
    /// <summary>
    /// Decides what the leave button does for the games listed in ButtonInGameMenuClick: when true,
    /// leaving is only registered or unregistered, and when false, the leave request is sent at
    /// once.
    /// </summary>
    [HideInInspector]
    public bool mNeedToRegisterLeaveTable;
    /// <summary>
    /// Mirrors mRegToLeaveTable after each toggle in ButtonInGameMenuClick, so it is true exactly
    /// when the last toggle registered a leave.
    /// </summary>
    public bool reToLeave;

    /// <summary>
    /// Cached in Start; the jackpot event in OnDispatch relies on it being set.
    /// </summary>
    private GameObject mGoButtonJackpot;

    /// <summary>
    /// Cached in Start and used only by SetStandUpVisibility.
    /// </summary>
    private GameObject mGoButtonStandUp;

    public override void Start()
    {
        // Base start-up runs first; the table name label is then cleared until a table-name event
        // arrives in OnDispatch.
        base.Start();
        SetTableName(string.Empty);
        GameObject goTable = GameObject.Find("SpriteTable");

        if (goTable != null)
        {
            UISprite tableSprite = goTable.GetComponent<UISprite>();

            // The width is scaled from a 780-unit design width, based on a 640-unit-high view
            // whose design width is 960.
            float spriteWidth = 780;
            // Visible width in UI units, derived from the camera aspect ratio at a fixed height of
            // 640.
            float screenWidth = 640 * UICamera.mainCamera.aspect;
            float factorToFitScreen = screenWidth / 960;

            // The scale is clamped to [0.9, 1.1]. At 16:9 the width is 1137.8, giving 1.185,
            // clamped to 1.1 and a width of 858. At 4:3 the width is 853.3, giving 0.889, clamped
            // to 0.9 and a width of 702. At 3:2 the width is exactly 960, giving a factor of 1.0
            // and a width of 780.
            if (factorToFitScreen > 1.1f)
            {
                factorToFitScreen = 1.1f;
            }
            if (factorToFitScreen < 0.9f)
            {
                factorToFitScreen = 0.9f;
            }

            float fitScreenWidth = spriteWidth * factorToFitScreen;
            // Truncated to int because UISprite.width is an integer pixel size.
            tableSprite.width = (int)fitScreenWidth;
        }

        int topType = CommonPreference.GetInstance().GetTopupType();

        mGoButtonJackpot = GameObject.Find("ButtonJackpot");
        if (mGoButtonJackpot != null)
        {
            ButtonJackpot buttonJackpot = mGoButtonJackpot.GetComponent<ButtonJackpot>();
            // The jackpot button starts hidden and stays hidden until the jackpot case in
            // OnDispatch calls Show on it.
            buttonJackpot.Hide();

            // Asks the server for the jackpot status of the game currently being played.
            BemContext.GetInstance().session.JackpotGetStatus(BemContext.GetInstance().currentGameCode);
        }
        mGoButtonStandUp = GameObject.Find("ButtonStandUp");
    }
    /// <summary>
    /// Needs Start to have found ButtonStandUp; no null check is made here.
    /// </summary>
    public void SetStandUpVisibility(bool show)
    {
        mGoButtonStandUp.SetActive(show);
    }
    /// <summary>
    /// Receives the text sent from the chat panel opened by ShowChatInput, which binds this method
    /// as the panel's callback.
    /// </summary>
    public abstract void Player6hChat(String msg);

    // Nhan tuong tac tu menu
    public void ShowInGameMenu(PanelInGameMenu.MenuClickDelegate callback)
    {
        Debug.Log("------- Show in game menu common");
        GameObject goPopupLeft = GameObject.Find("PanelPopup/AnchorLeft");

        if (goPopupLeft == null)
        {
            return;
        }

        UnityEngine.Object objPanel = Resources.Load("PanelInGameMenu", typeof(UnityEngine.Object));
        GameObject goPanel = NGUITools.AddChild(goPopupLeft, (GameObject)objPanel);

        PanelInGameMenu panelMenu = goPanel.GetComponent<PanelInGameMenu>();
        panelMenu.callback = callback;
        panelMenu.SetButtonBackOnRegToLeave(mRegToLeaveTable);
    }
    /// <summary>
    /// The xito menu uses the poker menu component with a separate prefab; the caller passes in the
    /// leave-registration flag.
    /// </summary>
    public void ShowInGameXitoMenu(PanelInGamePokerMenu.MenuPokerClickDelegate callback, bool checkLeaveTable)
    {
        Debug.Log("------- Show in game menu xito");
        GameObject goPopupLeft = GameObject.Find("PanelPopup/AnchorLeft");

        if (goPopupLeft == null)
        {
            return;
        }

        UnityEngine.Object objPanel = Resources.Load("PanelInGameXitoMenu", typeof(UnityEngine.Object));
        GameObject goPanel = NGUITools.AddChild(goPopupLeft, (GameObject)objPanel);

        PanelInGamePokerMenu panelMenu = goPanel.GetComponent<PanelInGamePokerMenu>();
        panelMenu.callback = callback;
        panelMenu.SetButtonBackOnRegToLeaves(checkLeaveTable);
    }
    /// <summary>
    /// The poker menu gets no leave-registration flag, unlike the other menus.
    /// </summary>
    public void ShowInGamePokerMenu(PanelInGamePokerMenu.MenuPokerClickDelegate callback)
    {
        Debug.Log("------- Show in game menu poker");
        GameObject goPopupLeft = GameObject.Find("PanelPopup/AnchorLeft");

        if (goPopupLeft == null)
        {
            return;
        }

        UnityEngine.Object objPanel = Resources.Load("PanelInGamePokerMenu", typeof(UnityEngine.Object));
        GameObject goPanel = NGUITools.AddChild(goPopupLeft, (GameObject)objPanel);

        PanelInGamePokerMenu panelMenu = goPanel.GetComponent<PanelInGamePokerMenu>();
        panelMenu.callback = callback;
    }
    /// <summary>
    /// Like the xito menu, but it loads the baucua prefab and its own delegate type.
    /// </summary>
    public void ShowInGameBaucuaMenu(PanelInGameBaucuaMenu.MenuBaucuaClickDelegate callback, bool checkLeaveTable)
    {
        Debug.Log("------- Show in game menu baucua");
        GameObject goPopupLeft = GameObject.Find("PanelPopup/AnchorLeft");

        if (goPopupLeft == null)
        {
            return;
        }

        UnityEngine.Object objPanel = Resources.Load("PanelInGameBaucuaMenu", typeof(UnityEngine.Object));
        GameObject goPanel = NGUITools.AddChild(goPopupLeft, (GameObject)objPanel);

        PanelInGameBaucuaMenu panelMenu = goPanel.GetComponent<PanelInGameBaucuaMenu>();
        panelMenu.callback = callback;
        panelMenu.SetButtonBackOnRegToLeaves(checkLeaveTable);
    }
    /// <summary>
    /// Loads the xocdia menu prefab; its back button reflects the checkLeaveTable flag.
    /// </summary>
    public void ShowInGameXocDiaMenu(PanelInGameXocDiaMenu.MenuXocdiaClickDelegate callback, bool checkLeaveTable)
    {
        Debug.Log("------- Show in game menu xocdia");
        GameObject goPopupLeft = GameObject.Find("PanelPopup/AnchorLeft");

        if (goPopupLeft == null)
        {
            return;
        }

        UnityEngine.Object objPanel = Resources.Load("PanelInGameXocDiaMenu", typeof(UnityEngine.Object));
        GameObject goPanel = NGUITools.AddChild(goPopupLeft, (GameObject)objPanel);

        PanelInGameXocDiaMenu panelMenu = goPanel.GetComponent<PanelInGameXocDiaMenu>();
        panelMenu.callback = callback;
        panelMenu.SetButtonBackOnRegToLeaves(checkLeaveTable);
    }
    /// <summary>
    /// Writes to the LabelTableInfo label if the scene has one; otherwise it does nothing.
    /// </summary>
    protected void SetTableInfo(string tableInfo)
    {
        GameObject goTableCode = GameObject.Find("LabelTableInfo");

        if (goTableCode == null)
        {
            return;
        }

        UILabel labelTableCode = goTableCode.GetComponent<UILabel>();
        labelTableCode.text = tableInfo;
    }

    /// <summary>
    /// Writes to the LabelTableName label if the scene has one; it is called with an empty string
    /// in Start and with the server value in OnDispatch.
    /// </summary>
    protected void SetTableName(string tableName)
    {
        GameObject goTableName = GameObject.Find("LabelTableName");

        if (goTableName == null)
        {
            return;
        }

        UILabel labelTableName = goTableName.GetComponent<UILabel>();
        labelTableName.text = tableName;
    }

    /// <summary>
    /// Opens the blind slider over the range from min to max, with the starting value given by
    /// blind.
    /// </summary>
    protected void ShowPanelSetBlindMinMax(string strTitle, long min, long max, long blind, PanelKoinSlider.KoinSelectDelegate callback)
    {
        GameObject goPopup = GameObject.Find("UI Root");

        if (goPopup == null)
        {
            return;
        }

        UnityEngine.Object objPanelPopup = Resources.Load("PanelSetBlind", typeof(UnityEngine.Object));
        GameObject goPanelPopup = NGUITools.AddChild(goPopup, (GameObject)objPanelPopup);

        PanelKoinSlider popupSetBlind = goPanelPopup.GetComponent<PanelKoinSlider>();
        popupSetBlind.SetSliderMinMaxNew(strTitle, min, max, blind, callback);
    }

    /// <summary>
    /// Same slider as ShowPanelSetBlindMinMax, but min is also passed as the starting blind.
    /// </summary>
    protected void ShowPanelSetBlind(string strTitle, long min, long max, PanelKoinSlider.KoinSelectDelegate callback)
    {
        GameObject goPopup = GameObject.Find("UI Root");

        if (goPopup == null)
        {
            return;
        }

        UnityEngine.Object objPanelPopup = Resources.Load("PanelSetBlind", typeof(UnityEngine.Object));
        GameObject goPanelPopup = NGUITools.AddChild(goPopup, (GameObject)objPanelPopup);

        PanelKoinSlider popupSetBlind = goPanelPopup.GetComponent<PanelKoinSlider>();
        popupSetBlind.SetSliderMinMaxNew(strTitle, min, max, min, callback);
    }
    /// <summary>
    /// Opens the same PanelSetBlind prefab in its fixed-value mode under a fixed title; the choice
    /// is returned through callback.
    /// </summary>
    protected void ShowPanelChangeBlind(PanelKoinSlider.KoinSelectDelegate callback)
    {
        GameObject goPopup = GameObject.Find("UI Root");

        if (goPopup == null)
        {
            return;
        }

        UnityEngine.Object objPanelPopup = Resources.Load("PanelSetBlind", typeof(UnityEngine.Object));
        GameObject goPanelPopup = NGUITools.AddChild(goPopup, (GameObject)objPanelPopup);

        PanelKoinSlider popupSetBlind = goPanelPopup.GetComponent<PanelKoinSlider>();
        popupSetBlind.ChangeBlindFixedValue("Đặt cược", callback);
    }

    /// <summary>
    /// Virtual so games can supply their own presets; the base version adds six preset lines, then
    /// opens the chat panel with them.
    /// </summary>
    public virtual void ShowChatInput()
    {
        mLstDefaultChat.Add("Chào mọi người!");
        mLstDefaultChat.Add("Kết bạn chơi cùng nhé!");
        mLstDefaultChat.Add("Tưởng thế nào!");
        mLstDefaultChat.Add("Nhanh đi đợi dài cả cổ!");
        mLstDefaultChat.Add("Được đấy!");
        mLstDefaultChat.Add("Cược to lên,sao phải xoắn!");
        GameObject goPopup = GameObject.Find("UI Root");

        if (goPopup == null)
        {
            return;
        }

        UnityEngine.Object objPanelPopup = Resources.Load("PanelChat", typeof(UnityEngine.Object));
        GameObject goPanelPopup = NGUITools.AddChild(goPopup, (GameObject)objPanelPopup);

        PanelChat popupChat = goPanelPopup.GetComponent<PanelChat>();
        // Binds the panel's send action to the subclass's Player6hChat.
        popupChat.callback = new PanelChat.PanelChatDelegate(Player6hChat);
        popupChat.SetDefaultChatString(mLstDefaultChat);
    }

    /// <summary>
    /// Both the xocdia branch and the other branch open PanelGuide with the same three guide pages.
    /// </summary>
    public void ShowGuideBaucua()
    {
        GameObject goPopup = GameObject.Find("UI Root");

        if (goPopup == null)
        {

            return;
        }
        if (BemContext.GetInstance().currentGameCode.Equals("xocdia"))
        {

            if (goPopup == null)
            {
                return;
            }

            UnityEngine.Object objPanelPopup = Resources.Load("PanelGuide", typeof(UnityEngine.Object));
            GameObject goPanelPopup = NGUITools.AddChild(goPopup, (GameObject)objPanelPopup);

            PanelGuide popupTopUp = goPanelPopup.GetComponent<PanelGuide>();
            popupTopUp.AddGuide("Guide/Guide1");
            popupTopUp.AddGuide("Guide/Guide3");
            popupTopUp.AddGuide("Guide/Guide4");
        }
        else
        {
            if (goPopup == null)
            {
                return;
            }

            UnityEngine.Object objPanelPopup = Resources.Load("PanelGuide", typeof(UnityEngine.Object));
            GameObject goPanelPopup = NGUITools.AddChild(goPopup, (GameObject)objPanelPopup);

            PanelGuide popupTopUp = goPanelPopup.GetComponent<PanelGuide>();
            popupTopUp.AddGuide("Guide/Guide1");
            popupTopUp.AddGuide("Guide/Guide3");
            popupTopUp.AddGuide("Guide/Guide4");
        }
    }

    /// <summary>
    /// Logs at error level and then only asks the server for the shop configuration; no panel is
    /// opened here.
    /// </summary>
    public void ShowTopUpPanel()
    {
        Debug.LogError("Show Shop new ở đây");
        BemContext.GetInstance().session.SendToTakeDataConfigShop();

       
    }

    /// <summary>
    /// Sends a request for the invite list; nothing is shown here.
    /// </summary>
    public void LoadInviteList()
    {
        BemContext.GetInstance().session.RequestListInvite();
    }

    /// <summary>
    /// Picks the menu by the current game code. StaticData.goHome is reset first so that only the
    /// home choice (button 3) sets it back to true.
    /// </summary>
    public virtual void ButtonMenuClick()
    {
        StaticData.goHome = false;

        if (BemContext.GetInstance().currentGameCode.Equals("poker"))
        {
            ShowInGamePokerMenu(new PanelInGamePokerMenu.MenuPokerClickDelegate(ButtonInGameMenuClick));
        }
        else if(BemContext.GetInstance().currentGameCode.Equals("xito"))
        {
            // xito, baucua and xocdia receive the current leave registration, so their back button
            // matches a pending leave.
            ShowInGameXitoMenu(new PanelInGamePokerMenu.MenuPokerClickDelegate(ButtonInGameMenuClick), mRegToLeaveTable);
        }
        else if (BemContext.GetInstance().currentGameCode.Equals("baucua"))
        {
            ShowInGameBaucuaMenu(new PanelInGameBaucuaMenu.MenuBaucuaClickDelegate(ButtonInGameMenuClick), mRegToLeaveTable);
        }
        else if (BemContext.GetInstance().currentGameCode.Equals("xocdia"))
        {
            ShowInGameXocDiaMenu(new PanelInGameXocDiaMenu.MenuXocdiaClickDelegate(ButtonInGameMenuClick), mRegToLeaveTable);
        }
        else
        {
            ShowInGameMenu(new PanelInGameMenu.MenuClickDelegate(ButtonInGameMenuClick));
        }
    }

    /// <summary>
    /// Empty by default; games with a stand-up action override it.
    /// </summary>
    public virtual void ButtonStandUpClick()
    {
    }

    /// <summary>
    /// Central handler for every in-game menu panel. The id chooses the action, and ids that have
    /// no case are ignored.
    /// </summary>
    public void ButtonInGameMenuClick(int btnId)
    {
        Debug.Log("------- Button Game Menu Click:" + btnId);

        switch (btnId)
        {
            // Leave table: for the listed game codes, the leave can be deferred by registration;
            // every other game leaves at once.
            case 1:
                if (BemContext.GetInstance().currentGameCode.Equals("lieng9p") || BemContext.GetInstance().currentGameCode.Equals("baucua")
                    || BemContext.GetInstance().currentGameCode.Equals("xito") || BemContext.GetInstance().currentGameCode.Equals("xocdia")
                    || BemContext.GetInstance().currentGameCode.Equals("catte") || BemContext.GetInstance().currentGameCode.Equals("bacaychuong")
                    || BemContext.GetInstance().currentGameCode.Equals("taixiu") || BemContext.GetInstance().currentGameCode.Equals("bingnew"))
                {
                    // Each press toggles the registration and shows a matching toast. reToLeave is
                    // kept equal to the new value of mRegToLeaveTable.
                    if (mNeedToRegisterLeaveTable)
                    {
                        mRegToLeaveTable = !mRegToLeaveTable;
                        if (mRegToLeaveTable)
                        {
                            ShowToastMessage("Đăng ký rời bàn thành công.");
                            reToLeave = true;
                        }

                        else
                        {
                            reToLeave = false;
                            ShowToastMessage("Bỏ  đăng ký rời bàn thành công.");
                        }

                    }
                    else
                    {
                        // No registration is needed, so the subclass sends the leave at once.
                        ProcessRequestLeaveTable();
                    }
                }
                else
                {
                    ProcessRequestLeaveTable();
                }
                break;
            // Stand up: forwarded to the poker stand-up request for any game.
            case 5:
                ProcessRequestStandup();
                break;

            // Asks for the history detail; the reply is handled elsewhere.
            case 12:
                BemContext.GetInstance().session.GetHistoryDetail();
                break;

            case 2:
                ShowSetting();
                break;
            // Opens the feedback panel under UI Root; it returns early if there is no UI Root.
            case 4:

                GameObject goPopup = GameObject.Find("UI Root");

                if (goPopup == null)
                {
                    return;
                }

                UnityEngine.Object objPanelPopup = Resources.Load("PanelFeedback", typeof(UnityEngine.Object));
                NGUITools.AddChild(goPopup, (GameObject)objPanelPopup);
                break;
            // Go home: shows the loading box, marks goHome, loads SceneGames and then sends
            // LeaveTable to the server.
            case 3:
                ShowLoadingBox();
                StaticData.goHome = true;
                Application.LoadLevel("SceneGames");
                BemContext.GetInstance().session.LeaveTable();
                break;
            // Help: xocdia opens a local help prefab, and every other game asks the server for
            // help text for its game code.
            case 6:
                if (BemContext.GetInstance().currentGameCode.Equals("xocdia"))
                {
                    GameObject goPopupLeft = GameObject.Find("UI Root");
                    if (goPopupLeft == null)
                    {
                        return;
                    }

                    UnityEngine.Object objPanel = Resources.Load("PanelGameHelpBaucua", typeof(UnityEngine.Object));
                    GameObject goPanel = NGUITools.AddChild(goPopupLeft, (GameObject)objPanel);
                }
                else {
                    BemContext.GetInstance().session.RequestHelp(BemContext.GetInstance().currentGameCode);
                }
                break;

            // These four ids all map to the same safe-box update request.
            case 11:
            case 21:
            case 41:
            case 31:
                BemContext.GetInstance().session.UpdateSafeBox();
                break;

            // These four ids request the received-koin log and reset the pending transfer
            // notification count to zero.
            case 10:
            case 20:
            case 40:
            case 30:
                BemContext.GetInstance().session.RequestLogReceiveKoin();
                BemContext.GetInstance().numberNotifyTransfer = 0;
                break;
            // Both ids request the combined taixiu/xocdia/baucua history detail.
            case 22:
            case 42:
                BemContext.GetInstance().session.TaiXiuXocDiaBauCuaGetHistoryDetail();
                break;
        }
    }

    /// <summary>
    /// The back key opens the same menus as ButtonMenuClick but does not reset StaticData.goHome.
    /// xito has no branch here, so it gets the generic menu.
    /// </summary>
    protected override void OnKeyBack()
    {
        if (BemContext.GetInstance().currentGameCode.Equals("poker"))
        {
            ShowInGamePokerMenu(new PanelInGamePokerMenu.MenuPokerClickDelegate(ButtonInGameMenuClick));
        }
        else if (BemContext.GetInstance().currentGameCode.Equals("baucua"))
        {
            ShowInGameBaucuaMenu(new PanelInGameBaucuaMenu.MenuBaucuaClickDelegate(ButtonInGameMenuClick), mRegToLeaveTable);
        }
        else if (BemContext.GetInstance().currentGameCode.Equals("xocdia"))
        {
            ShowInGameXocDiaMenu(new PanelInGameXocDiaMenu.MenuXocdiaClickDelegate(ButtonInGameMenuClick), mRegToLeaveTable);
        }
        else
        {
            ShowInGameMenu(new PanelInGameMenu.MenuClickDelegate(ButtonInGameMenuClick));
        }
    }

    /// <summary>
    /// Always sends the poker stand-up request, whatever the game code is.
    /// </summary>
    protected void ProcessRequestStandup()
    {
        Debug.Log("ProcessRequestStandup");
        
        BemContext.GetInstance().session.PokerStandUp();
    }

    /// <summary>
    /// Implemented by each game to send its own leave-table request.
    /// </summary>
    protected abstract void ProcessRequestLeaveTable();

    /// <summary>
    /// True when username equals the logged-in user's name under ordinary string equality; a null
    /// argument gives false unless the stored name is also null.
    /// </summary>
    protected bool IsMe(string username)
    {
        return BemContext.GetInstance().username == username;
    }

    /// <summary>
    /// Receives the new balance taken from the balance event in OnDispatch.
    /// </summary>
    protected abstract void UpdateBalanceFromServer(long newBalance);

    /// <summary>
    /// The base handler runs first, so shared scene events are processed before the table-specific
    /// cases. Cases that return early end the whole method, which is the same as break here because
    /// nothing follows the switch.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
	{
		base.OnDispatch(kEvent);

		switch(kEvent.eventId)
		{
		    // The first string in the vector is taken as the table name; an empty list would
		    // throw.
		    case 53:
                CommonVectorValue vvData = (CommonVectorValue)kEvent.dataObject;
                List<string> values = vvData.lstStringValue;
                string tableName = values[0];
                SetTableName(tableName);
		        break;
			// The server balance arrives as CommonInt.value and is handed to the subclass.
			case 32:
				CommonInt intObj = (CommonInt)kEvent.dataObject;
				long newBalance = intObj.value;
				Debug.Log("---------- BALANCE UPDATED: "+ newBalance);
				UpdateBalanceFromServer(newBalance);
				break;
			// Safe-box withdrawal: uses ints 0, 4 and 5 as balance, minimum and maximum, so the
			// vector must hold at least six ints.
			case 35120:
				CommonVectorValue vectorValue = (CommonVectorValue) kEvent.dataObject;
				List<long> intVal = vectorValue.lstIntValue;
				List<string> stringVal = vectorValue.lstStringValue;

				long balanceSafeBox = intVal[0];
				int statusSafeBox = (int)intVal[1];
				long minSafeBox = intVal[4];
				long maxSafeBox = intVal[5];
				
				// With no balance in the box, only a toast is shown and no panel is opened.
				if(balanceSafeBox <= 0)
				{
					ShowToastMessage("Không còn Koin trong két");
					return ;
				}
				UnityEngine.Object objPanelRutkoin = Resources.Load("PanelRutKoin2", typeof(UnityEngine.Object));
				GameObject goPopup = GameObject.Find("UI Root");
				GameObject goPanelPopup = NGUITools.AddChild(goPopup, (GameObject)objPanelRutkoin);
				PanelRutKoinKet panelRutkoin = goPanelPopup.GetComponent<PanelRutKoinKet>();
				 // Nine steps give ten slider stops in total: the minimum, eight intermediate
				 // values and the maximum.
				 int numberStep = 9;

                // Safe-box withdrawal: the range from intVal[4] to intVal[5] is cut into 9 steps,
                // and the step is then rounded down to whole thousands. With min 0 and max
                // 9,000,000, the slider values run 0, 1,000,000, ..., 8,000,000, 9,000,000. The
                // last stop is always the raw max.
                long bettingValue = (maxSafeBox - minSafeBox) / numberStep;
                bettingValue = bettingValue / 1000 * 1000;

                List<long> lstValue = new List<long>();
                lstValue.Add(minSafeBox);
                for (int i = 1; i <= numberStep - 1; i++)
                {
                    lstValue.Add(minSafeBox + i * bettingValue);
                }
                lstValue.Add(maxSafeBox);

                panelRutkoin.SetSliderFixedValue(lstValue);
				break;
            // Shows the transfer messages from the response in the collect-koin panel.
            case 371:
                ListMessageResponse listMessageResponse = (ListMessageResponse)kEvent.dataObject;

                GameObject goPopupListMessage = GameObject.Find("UI Root");
                UnityEngine.Object objPanelPopupListMessage = Resources.Load("PanelCollectTransferKoin", typeof(UnityEngine.Object));
                GameObject goPanelPopupListMessage = NGUITools.AddChild(goPopupListMessage, (GameObject)objPanelPopupListMessage);

                PanelCollectTransferKoin panelCollectKoin = goPanelPopupListMessage.GetComponent<PanelCollectTransferKoin>();
                panelCollectKoin.ShowListData(listMessageResponse.lstMessage);
                
				break;
			// Game history: the ints come in records of six and the strings in records of three.
			// With 12 ints there are 2 records, and record 1 reads ints 7, 8 and 10 and string 3.
			case 391:
				CommonVectorValue vvData391 = (CommonVectorValue)kEvent.dataObject;
				List<long> lstInt391 = vvData391.lstIntValue;
				List<string> lstString391 = vvData391.lstStringValue;
				
				// Integer division drops any trailing partial record of ints; the strings must
				// still hold at least three per record.
				int numberChildHistory = lstInt391.Count / 6;
				
				List<PanelHistoryGame.HistoryGame> lstHistory391 = new List<PanelHistoryGame.HistoryGame>();
				
				for (int i = 0; i < numberChildHistory; i++)
				{
					// Offset 1 becomes the session label shown with a leading '#'.
					string session = lstInt391[i*6 + 1] + "";
					long ktimeT = lstInt391[i*6 + 2];
					long changeKoin = lstInt391[i*6 + 4];
					
					
					DateTime time = BemUtil.ConvertLongToDateTime(ktimeT);
					// "hh" is the 12-hour clock in .NET formatting, so the time carries no AM/PM
					// marker.
					string ktime = time.ToString("hh:mm");

                    
					string contentHistory = lstString391[i*3];
					
					
					lstHistory391.Add(new PanelHistoryGame.HistoryGame("#"+session, ktime, contentHistory, changeKoin));
				}
				
				GameObject goPopup391 = GameObject.Find("UI Root");
				UnityEngine.Object objPanel391 = Resources.Load("PanelHistoryGame", typeof(UnityEngine.Object));
				GameObject goPanel391 = NGUITools.AddChild(goPopup391, (GameObject)objPanel391);
				PanelHistoryGame panel391 = goPanel391.GetComponent<PanelHistoryGame>();
				panel391.ShowData(lstHistory391);
				break;
			// Taixiu history uses the same record layout as the game history, but also reads the
			// second string of each record and shows the time and date on two lines.
			case 390:
				CommonVectorValue vvData390 = (CommonVectorValue)kEvent.dataObject;
				List<long> lstInt390 = vvData390.lstIntValue;
				List<string> lstString390 = vvData390.lstStringValue;
				
				
				List<PanelHistoryTaiXiu.HistoryTaiXiu> lstHistory390 = new List<PanelHistoryTaiXiu.HistoryTaiXiu>();
				int numberChildHistory390 = lstInt390.Count / 6;
				for (int i = 0; i < numberChildHistory390; i++)
				{
					// Offset 1 is shown after the table prefix, and offset 4 is passed to the
					// panel as the row type.
					long ktableCodre = lstInt390[i*6 + 1];
					long ktimeK = lstInt390[i*6 + 2];
					long typehistory = lstInt390[i*6 + 4];
					
					string contentHistory = lstString390[i * 3];
					string contentHistory2 = lstString390[i * 3 + 1];
					
					
					DateTime time = BemUtil.ConvertLongToDateTime(ktimeK);
					string ktime = time.ToString("hh:mm \n yyyy/MM/dd");
					
					lstHistory390.Add(new PanelHistoryTaiXiu.HistoryTaiXiu("Bàn " + ktableCodre, ktime, contentHistory, contentHistory2, typehistory));
				}
				
				GameObject goPopup390 = GameObject.Find("UI Root");
				UnityEngine.Object objPanel390 = Resources.Load("PrefabsTaiXiu/PanelHistoryTaiXiu", typeof(UnityEngine.Object));
				GameObject goPanel390 = NGUITools.AddChild(goPopup390, (GameObject)objPanel390);
				PanelHistoryTaiXiu panel390 = goPanel390.GetComponent<PanelHistoryTaiXiu>();
				panel390.ShowData(lstHistory390);
				break;
			// Jackpot status: strings 1 to 3 hold the prize texts and ints 0 to 2 hold status,
			// value and closing; string 0 is not read.
			case 401:
				CommonVectorValue vvData401 = (CommonVectorValue)kEvent.dataObject;
				List<string> lstString401 = vvData401.lstStringValue;
				List<long> lstInt401 = vvData401.lstIntValue;

                // Too short a vector drops the event without touching the button.
                if (lstString401.Count < 4 || lstInt401.Count < 3)
                {
                    return;
                }


				List<PanelJackpot.JackpotPrize> lstPrize = new List<PanelJackpot.JackpotPrize>();
				

				string gamePrize = lstString401[1];
				string jackpotPrize = lstString401[2];
				string totalGamePrize = lstString401[3];
				
				// The remaining strings form pairs of prize data and winner. With 9 strings, n =
				// 2, reading strings 4 to 7; the odd last string is ignored.
				int n = (lstString401.Count - 4) / 2;

                for (int i = 0; i < n; i++)
                {
                    string dataPrize = lstString401[4 + i * 2];
                    string winnerPrize = lstString401[4 + i * 2 + 1];
                    lstPrize.Add(new PanelJackpot.JackpotPrize(dataPrize, winnerPrize));
                }


				int statusJacpot = (int)lstInt401[0];
				long jacpotValue = lstInt401[1];
				long closingJackpot = lstInt401[2];
				
				// Relies on the jackpot button that Start cached; it is not searched for again
				// here.
				ButtonJackpot buttonJackpot = mGoButtonJackpot.GetComponent<ButtonJackpot>();
				
		
				// A positive closing value switches the button into closing mode with the value
				// divided by 1000 (45000 gives 45); otherwise the full prize data is shown.
				if(closingJackpot >0)
				{
					long remain = closingJackpot / 1000;
					
					buttonJackpot.SetDataClosing(remain);
					
				}else
				{
					buttonJackpot.SetData(jacpotValue, gamePrize, jackpotPrize,totalGamePrize, lstPrize);
				}
				
				// The button is only shown if it is still inactive, so repeated events just
				// refresh its data.
				if(!mGoButtonJackpot.activeSelf)
				{
					buttonJackpot.Show();
				}
				
				break;
			// Jackpot winners: string 0 is skipped, so each later string is one winner. The ints
			// hold a pair (amount, time) per winner, so 3 strings need at least 4 ints.
			case 402:
				
				CommonVectorValue vvData402 = (CommonVectorValue)kEvent.dataObject;
				
				List<string> lstString402 = vvData402.lstStringValue;
				List<long> lstInt402 = vvData402.lstIntValue;
				
				List<PanelJackpotLog.JackpotWinner> lstWinner = new List<PanelJackpotLog.JackpotWinner>();
				
				int numJpWinner = lstString402.Count - 1;
				
				for (int i = 0; i < numJpWinner; i++)
				{
					string username = lstString402[1 + i];
					long win = lstInt402[i * 2];
					long timeWin = lstInt402[i * 2 + 1];
					DateTime time = BemUtil.ConvertLongToDateTime(timeWin);
					// Day/month with a 12-hour time, for a short row label.
					string strTime = time.ToString("dd/MM hh:mm");
					
					lstWinner.Add(new PanelJackpotLog.JackpotWinner(username, strTime, win));
				}
				// An empty winner list shows a toast in place of the log panel.
				if (lstWinner.Count > 0)
				{
					GameObject goPopup402 = GameObject.Find("UI Root");
					if (goPopup402 == null)
					{
						return;
					}
					
					UnityEngine.Object objPanelJackpot = Resources.Load("PanelJackpotLog", typeof(UnityEngine.Object));
					GameObject goPanelJackpot = NGUITools.AddChild(goPopup402, (GameObject)objPanelJackpot);
					
					PanelJackpotLog panelJackpotLog = goPanelJackpot.GetComponent<PanelJackpotLog>();
					panelJackpotLog.ShowData(lstWinner);
				}
				else
				{
					ShowToastMessage("Chưa có người chơi nào ăn Jackpot");
				}
				break;
		}
	}
}
