/*
 * Scene listing the richest players in one scrolling column. Start requests the friend list, hooks
 * the "Scroll View" update and stop callbacks, then asks the session for the top-rich list. The
 * reply comes back through OnDispatch as a top-user event; its users become 100-unit cells
 * appended below any already shown, and half a second later, as after every scroll stop, active
 * cells without an avatar load one. Scroll updates switch cells on or off by visible range, and
 * friend-list replies accumulate into listUserResponse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using rallator.proto;

public class TopRichScene : BaseScene 
{
	private const float H_CELL = 100f;

	private List<User> mListUser = new List<User>();
	
	/// <summary>
	/// Cell objects in display order, walked by both scroll callbacks.
	/// </summary>
	public List<GameObject> lstGoUser = new List<GameObject>();


    private GameObject goScroll;
    private UIScrollView uiScroll;

    public ListUserResponse listUserResponse = new ListUserResponse();

    public override void Start()
    {
        base.Start();

        BemContext.GetInstance().session.RequestListFriend2(BemContext.GetInstance().username);

        goScroll = GameObject.Find("Scroll View");
        uiScroll = goScroll.GetComponent<UIScrollView>();
        uiScroll.mUpdateScrollCallback = ScrollUpdate;
        uiScroll.mScrollStopCallback = ScrollStop;

        ReloadListTopRichUser();
    }


    public void ScrollStop()
    {
        foreach (GameObject go in lstGoUser)
        {
            if (go.activeSelf)
            {
                CellTopRich cell = go.GetComponent<CellTopRich>();
                // Only active cells load, so hidden ones wait until a later stop brings them into
                // range.
                if (!cell.mIsLoadAvtImage)
                {
                    cell.LoadAvatarImage();
                }
            }
        }
    }

    /// <summary>
    /// Same rule as the top-level scene with 100-unit cells: at offset 0, cell 6 (top 600) stays
    /// active and cell 7 (top 700) is hidden; the first and last cells are not toggled.
    /// </summary>
    public void ScrollUpdate(float xScroll, float yScroll)
    {
        float hViewice = 640;
        float H_CELL = 100;

        float i = 0;
        int index = 0;

        float yItem = yScroll;
        foreach (GameObject go in lstGoUser)
        {
            if (index == 0 || index == lstGoUser.Count - 1)
            {
                i = i + H_CELL;
                index++;
                continue;
            }

            float yMin = i + H_CELL - yItem;
            float yMax = i - yItem;

            if (yMin < -100 || yMax > hViewice)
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


    /// <summary>
    /// Clears both lists so the reply's first cell goes at the top and indices restart at 0, then
    /// sends the request.
    /// </summary>
    public void ReloadListTopRichUser()
    {
        mListUser.Clear();
        lstGoUser.Clear();
        BemContext.GetInstance().session.RequestTopRich();
    }

	protected override void OnKeyBack()
	{
		this.ButtonBackClick();
	}
		
	public void ButtonBackClick()
	{
		Application.LoadLevel ("SceneGames");

	}

	public override void OnDispatch (KEvent kEvent)
	{
		base.OnDispatch (kEvent);

		switch (kEvent.eventId) 
			{
			case KBemGame.GameEvent.JOIN_TABLE_R:
				{
					JoinTableResponse joinRes = (JoinTableResponse)kEvent.dataObject;
                    // Poker joins go to the poker table handler, every other game to the general
                    // one.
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
                    GameObject scrollView = GameObject.Find("Scroll View");
                    UIPanel uiPanel = scrollView.GetComponent<UIPanel>();
                    float H_PANEL = uiPanel.GetViewSize().y;
                    float yHeader = -68;
                    // First-cell y: half the view height, minus half a cell (50), plus the header
                    // offset -68, then 100 lower per user already listed; view height 640 with
                    // none listed gives 202.
                    float y = (H_PANEL / 2f) - 50 + yHeader;
                    y = y - (mListUser.Count) * 100;

                    float x = 0;
                    foreach (User us in response.lstUser) 
                    {
                        Object prefab = Resources.Load("CellPlayerTopRich"
                                , typeof(Object));
                        GameObject go = null;

                        go = NGUITools.AddChild(scrollView, (GameObject)prefab);
                        CellTopRich cell = go.GetComponent<CellTopRich>();

                        // Taken before the Add below, so indices continue across replies.
                        int index = lstGoUser.Count;
                        cell.SetUserGameInfo(us, index);

                        cell.SetPosition(new Vector2(x, y));


                        ButtonBaseScript btnScript = go.GetComponent<ButtonBaseScript>();
                        btnScript.callback = new ButtonBaseCallback(this.TableCellPlayerClick);

                        y = y - H_CELL;

                        lstGoUser.Add(go);
                    }
                    // Added after the loop so the offset above counted only earlier pages; the
                    // avatar pass then follows 0.5 s later.
                    mListUser.AddRange(response.lstUser);
                    StartCoroutine(DelayFirstLoadAvatar());
				}
				
				break;		       
				
			case KBemGame.GameEvent.LIST_FRIEND_R :

				ListUserResponse resp = (ListUserResponse)kEvent.dataObject ;


				// Appended without clearing, so repeated replies accumulate.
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

        ScrollStop();
    }


    /// <summary>
    /// Shows the tapped cell's user and avatar texture in a PanelPlayerInfo popup under UI Root,
    /// with true as the third argument; nothing opens without UI Root.
    /// </summary>
    public void TableCellPlayerClick(GameObject go)
    {
        CellTopRich cell = go.GetComponent<CellTopRich>();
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
