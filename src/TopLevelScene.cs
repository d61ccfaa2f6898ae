/*
 * Scene listing top players per game. Start requests the friend list, hooks the player scroll
 * view's callbacks and builds a column of toggle buttons, one per enabled game; building ends by
 * selecting a default game, which clears the player list and asks the session for that game's top
 * list. Replies arrive as events in OnDispatch: top-user pages become cells appended below those
 * already shown, friend lists accumulate into listUserResponse, and join-table replies go to the
 * table scenes. Game switches share oldTimeTop, which limits them to one per five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using rallator.proto;

public class TopLevelScene : BaseScene 
{
	/// <summary>
	/// Height of one player cell; each cell from a top-user reply is placed this far below the
	/// previous one.
	/// </summary>
	private const float H_CELL = 80f;

	/// <summary>
	/// Users received for the current game; its count sets where the next reply's first cell goes,
	/// and it is emptied on each game switch.
	/// </summary>
	private List<User> mListUser = new List<User>();
	
	/// <summary>
	/// Player cell objects in display order; both scroll callbacks walk this list.
	/// </summary>
	private List<GameObject> mLstGoUser = new List<GameObject>();

	/// <summary>
	/// Game toggle buttons built by InitScrollTab; ButtonGameClick walks it to switch one on.
	/// </summary>
	private List<GameObject> mLstBtnGame = new List<GameObject>();

    private GameObject goScrollUser;
    private UIScrollView uiScroll;

    /// <summary>
    /// Millisecond time of the last accepted game switch; starting at 0 lets the first switch
    /// through.
    /// </summary>
    private long oldTimeTop = 0;

    /// <summary>
    /// Friends gathered from LIST_FRIEND_R events; entries are appended and not cleared in this
    /// class.
    /// </summary>
    public ListUserResponse listUserResponse = new ListUserResponse();

    public override void Start()
    {
        base.Start();

        BemContext.GetInstance().session.RequestListFriend2(BemContext.GetInstance().username);
        goScrollUser = GameObject.Find("ScrollViewPlayer");
        UIScrollView uisc = goScrollUser.GetComponent<UIScrollView>();
        // The scroll view calls these while scrolling and when it stops, driving cell visibility
        // and the avatar pass.
        uisc.mUpdateScrollCallback = ScrollPlayerUpdate;
        uisc.mScrollStopCallback = ScrollPlayerStop;

        // Also issues the first top-level request, through the default selection at the end of
        // InitScrollTab.
        InitScrollTab();
       
    }

    /// <summary>
    /// Each enabled game adds one button 120 units below the previous, starting at y 378: with the
    /// first three enabled they sit at 378, 258 and 138, and a disabled game leaves no gap. Buttons
    /// are placed at x 0.
    /// </summary>
    public void InitScrollTab()
    {
		mLstBtnGame.Clear ();
        GameObject goScroll = GameObject.Find("ScrollViewGame");
        UIScrollView uiScroll = goScroll.GetComponent<UIScrollView>();

        float wScroll = uiScroll.GetComponent<UIPanel>().width;
        float hScroll = uiScroll.GetComponent<UIPanel>().height;
        float oldH = 378;
        Debug.Log("--- width scroll :" + wScroll);
        Debug.Log("--- y scroll :" + oldH);

        float xBtn = -wScroll / 2 + 65;

        float yBtn = oldH;

        if (!BemUtil.DisableGame("baucua"))
        {
			AddGameButton("tab_baucua", "tab_baucua_hv", 0, yBtn, "baucua");
			yBtn -= 120;
        }

        if (!BemUtil.DisableGame("xito"))
        {
			AddGameButton("tab_xito", "tab_xito_hv", 0, yBtn, "xito");
			yBtn -= 120;
        }

        if (!BemUtil.DisableGame("tienlenmn"))
        {
			AddGameButton("tab_tlmn", "tab_tlmn_2", 0, yBtn, "tienlenmn");
			yBtn -= 120;
        }

        if (!BemUtil.DisableGame("tienlenmndc"))
        {
			AddGameButton("tab_tl_demla", "tab_tl_demla_2", 0, yBtn, "tienlenmndc");
			yBtn -= 120;
        }
        if (!BemUtil.DisableGame("bacaychuong"))
        {
			AddGameButton("tab_bacay_9", "tab_bacay_9_2", 0, yBtn, "bacaychuong");
			yBtn -= 120;
        }


        if (!BemUtil.DisableGame("phom"))
        {
			AddGameButton("tab_phom", "tab_phom_2", 0, yBtn, "phom");
			yBtn -= 120;
        }

        

        if (!BemUtil.DisableGame("lieng"))
        {
			AddGameButton("tab_lieng", "tab_lieng_2", 0, yBtn, "lieng");
			yBtn -= 120;
        }

        if (!BemUtil.DisableGame("bacay"))
        {
			AddGameButton("tab_bacay", "tab_bacay_2", 0, yBtn, "bacay");
			yBtn -= 120;
        }

        if (!BemUtil.DisableGame("sam"))
        {
			AddGameButton("tab_sam", "tab_sam_2", 0, yBtn, "sam");
			yBtn -= 120;
        }

        if (!BemUtil.DisableGame("bing"))
        {
			AddGameButton("tab_maubinh", "tab_maubinh_2", 0, yBtn, "bing");
			yBtn -= 120;
        }


        if (!BemUtil.DisableGame("xocdia"))
        {
			AddGameButton("tab_xocdia", "tab_xocdia_2", 0, yBtn, "xocdia");
			yBtn -= 120;
        }


        if (!BemUtil.DisableGame("poker"))
        {
			AddGameButton("tab_poker", "tab_poker_2", 0, yBtn, "poker");
			yBtn -= 120;
        }
        
        if (!BemUtil.DisableGame("taixiu"))
        {
			AddGameButton("tab_taixiu", "tab_taixiu_2", 0, yBtn, "taixiu");
			yBtn -= 120;
        }
        

        //default game

		ButtonGameClick ("baucua");

    }


    /// <summary>
    /// Adds one ButtonToggle under ScrollViewGame; the game code is stored as its tag and handed
    /// back to ButtonGameClick on click.
    /// </summary>
    void AddGameButton(string spriteOn, string spriteOff, float xBtn, float yBtn, string gameCode)
    {
        Object prefab = Resources.Load("ButtonToggle", typeof(Object));
        GameObject go = null;
        ButtonToggle btn = null;
        GameObject goScroll = GameObject.Find("ScrollViewGame");

        go = NGUITools.AddChild(goScroll, (GameObject)prefab);
        btn = go.GetComponent<ButtonToggle>();

        btn.SetSprite(spriteOn, spriteOff, ButtonGameClick, gameCode);
        btn.SetPostion(new Vector2(xBtn, yBtn));
        mLstBtnGame.Add(go);
    }

    void ButtonGameClick(object tag)
    {

        // Ticks are 100 ns each, so dividing by 10000 gives milliseconds and 5000 is five seconds.
        // Example: after a switch at 1000000 ms, a tap at 1003000 ms differs by 3000 and is
        // refused, one at 1006000 ms is accepted.
        long curTime = (System.DateTime.Now.Ticks / 10000);
        if ((curTime - oldTimeTop) > 5000)
        {
            string gamecode = (string)tag;
            Debug.Log("---- Click on: " + curTime);
            // The button whose tag equals the chosen code is turned on and every other one off.
            foreach (GameObject btn in mLstBtnGame)
            {
                ButtonToggle tgBtn = btn.GetComponent<ButtonToggle>();
                string btnTag = (string)tgBtn.mTag;
                if (gamecode == btnTag)
                {
                    tgBtn.SetOn();
                }
                else
                {
                    tgBtn.SetOff();
                }
            }
            RequestListTopLevel(gamecode);
            // Stamped only on an accepted switch, so refused taps do not extend the wait.
            oldTimeTop = curTime;
        }
        else
        {
            // A refused tap only shows a toast; no tab changes and no request is sent.
            ShowToastMessage("Chờ 5s để thao tác lại!");
        }


    }

    /// <summary>
    /// Runs when scrolling stops and again 0.5 s after a page of cells arrives; it visits active
    /// cells whose avatar is not loaded yet.
    /// </summary>
    public void ScrollPlayerStop()
    {
        foreach (GameObject go in mLstGoUser)
        {
            if (go.activeSelf)
            {
                CellTopLevel cell = go.GetComponent<CellTopLevel>();
                if (!cell.mIsLoadAvtImage)
                {
                    Debug.Log("load avatar ở đây này");
                }
            }
        }
    }


    /// <summary>
    /// Cell k's top sits at k*80 and its bottom at k*80+80, both shifted by the scroll offset; a
    /// cell is hidden when the shifted bottom is below -80 or the shifted top beyond 640. At offset
    /// 0, cell 8 (top 640) stays active and cell 9 (top 720) is hidden; at offset 400, cell 2
    /// (bottom -160) is hidden and cell 3 (bottom -80) stays active.
    /// </summary>
    public void ScrollPlayerUpdate(float xScroll, float yScroll)
    {
        float hViewice = 640;
        // This local shadows the class constant, with the same 80.
        float H_CELL = 80;

        float i = 0;
        int index = 0;
        {

            float yItem = yScroll;
            foreach (GameObject go in mLstGoUser)
            {
                // The first and last cells are not toggled; they still advance the running offset
                // so the cells between keep their positions.
                if (index == 0 || index == mLstGoUser.Count - 1)
                {
                    i = i + H_CELL;
                    index++;
                    continue;
                }

                float yMin = i + H_CELL - yItem;
                float yMax = i - yItem;

                if (yMin < -80 || yMax > hViewice)
                {
                    go.SetActive(false);
                }
                else
                   
                {
                    go.SetActive(true);
                }

                i = i + H_CELL;
                index++;
            }
        }
    }

    /// <summary>
    /// Destroys the current cells and clears both lists before requesting, so the reply's cells
    /// start at the top with indices from 0; Unity's Destroy takes effect at the end of the frame.
    /// </summary>
    public void RequestListTopLevel(string gameCode)
    {
        GameObject goScroll = GameObject.Find("ScrollViewPlayer");
        foreach (Transform tr in goScroll.transform)
        {
			Destroy (tr.gameObject);
        }

        mListUser.Clear();
        mLstGoUser.Clear();
        BemContext.GetInstance().session.RequestTopLevel(gameCode);
    }

    protected override void OnKeyBack()
    {
        this.ButtonBackClick();
    }

    public void ButtonBackClick()
    {
        // Back key and back button both load the SceneGames scene.
        Application.LoadLevel("SceneGames");

    }

    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            case KBemGame.GameEvent.JOIN_TABLE_R:
                {
                    JoinTableResponse joinRes = (JoinTableResponse)kEvent.dataObject;
                    // Poker joins go to the poker table scene's handler; every other game code
                    // uses the general one.
                    if (BemContext.GetInstance().currentGameCode.Equals("poker"))
                    {
                        TablesPokerScene.DoJoinTable(joinRes, false);
                    }
                    else
                    {
                        TablesScene.DoJoinTable(joinRes, false);
                    }
                }
                break;
            case BemConstants.EVENT_INVITE_RECEIVED:
                ShowInvitation((CommonVectorValue)kEvent.dataObject);
                break;
            case KBemGame.GameEvent.GAME_GET_TOP_USER_R:
                {
                    GameTopUser response = (GameTopUser)kEvent.dataObject;
                    GameObject scrollView = GameObject.Find("ScrollViewPlayer");
                    UIPanel uiPanel = scrollView.GetComponent<UIPanel>();
                    // First-cell y: half the visible panel height, minus half a cell (40), plus
                    // the header offset -86, then 80 lower per user already listed. Example: view
                    // height 640 with 10 users listed gives 320 - 40 - 86 - 800 = -606.
                    float H_PANEL = uiPanel.GetViewSize().y;
                    float yHeader = -86;
                    float y = (H_PANEL / 2f) - 40 + yHeader;
                    y = y - (mListUser.Count) * 80;

                    float x = 0;
                    foreach (User us in response.lstUser)
                    {
                        Object prefab = Resources.Load("CellPlayerTopLevel"
                                , typeof(Object));
                        GameObject go = null;

                        go = NGUITools.AddChild(scrollView, (GameObject)prefab);
                        CellTopLevel cell = go.GetComponent<CellTopLevel>();

                        // Taken before the Add below, so indices continue from earlier pages.
                        int index = mLstGoUser.Count;

                        cell.SetUserGameInfo(us, index);

                        cell.SetPosition(new Vector2(x, y));




                        ButtonBaseScript btnScript = go.GetComponent<ButtonBaseScript>();
                        // Tapping a cell opens the player info popup for that cell.
                        btnScript.callback = new ButtonBaseCallback(this.TableCellPlayerClick);



                        y = y - H_CELL;

                        mLstGoUser.Add(go);
                    }
                    // Appended after the loop, so the offset computed above counted only earlier
                    // pages.
                    mListUser.AddRange(response.lstUser);
                    // Runs the scroll-stop pass half a second later, so cells get the avatar pass
                    // without any scrolling.
                    StartCoroutine(DelayFirstLoadAvatar());
                }

                break;

			
		case KBemGame.GameEvent.LIST_FRIEND_R :

                    ListUserResponse resp = (ListUserResponse)kEvent.dataObject ;
                    // Each friend is appended, so repeated replies accumulate and the same user
                    // can appear twice.
                    for (int i = 0; i < resp.lstUser.Count ; i++)
				{
					listUserResponse.lstUser.Add (resp.lstUser [i] );
				}
                    
				
				break ;
			
            default:
                break;


        }

    }

    IEnumerator DelayFirstLoadAvatar()
    {
        yield return new WaitForSeconds(0.5f);

        ScrollPlayerStop();
    }


    /// <summary>
    /// Shows the tapped cell's stored user and avatar texture in a PanelPlayerInfo popup under UI
    /// Root, passing true as the third argument; nothing opens if UI Root is missing.
    /// </summary>
    public void TableCellPlayerClick(GameObject go)
    {
        CellTopLevel cell = go.GetComponent<CellTopLevel>();
        User user = cell.protoUser;

        GameObject uiRoot = GameObject.Find("UI Root");

        if (uiRoot == null)
        {
            return;
        }

        Object mPrefab = Resources.Load("PanelPlayerInfo", typeof(Object));

        GameObject popup = NGUITools.AddChild(uiRoot, (GameObject)mPrefab);



        PanelPlayerInfo uiScript = popup.GetComponent<PanelPlayerInfo>();

	
		uiScript.SetPlayerInfo(user, cell.mTextureAvt, true);

    }


   

}
