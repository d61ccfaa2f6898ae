/*
 * Scene listing VIP players in one scrolling column, following the same flow as the rich list.
 * Start requests the friend list, wires the "Scroll View" callbacks and sends the VIP request
 * through ReloadListTopRichUser. Each top-user reply adds CellPlayerTopVip cells 100 units apart
 * below those already shown, then after half a second loads avatars for active cells; scroll stops
 * repeat that pass and scroll updates toggle cells by visible range. Friend-list replies are
 * appended to listUserResponse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using rallator.proto;

public class TopVipScene : BaseScene 
{

	private const float H_CELL = 100f;

	private List<User> mListUser = new List<User>();
	
	/// <summary>
	/// Cell objects in display order; the scroll callbacks walk it for visibility and avatar
	/// loading.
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
                CellTopVip cell = go.GetComponent<CellTopVip>();
                // Loads only for active cells not yet loaded, so each avatar is requested once per
                // cell.
                if (!cell.mIsLoadAvtImage)
                {
                    cell.LoadAvatarImage();
                }
            }
        }
    }

    /// <summary>
    /// Cell k spans k*100 to k*100+100 shifted by the offset; it is hidden when the shifted bottom
    /// is below -100 or the shifted top beyond 640. At offset 300, cell 1 (bottom -100) stays
    /// active and cell 7 (top 400) too; first and last cells are not toggled.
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
    /// Despite its name this sends the VIP request; clearing both lists first makes the reply's
    /// cells start at the top with indices from 0.
    /// </summary>
    public void ReloadListTopRichUser()
    {
        mListUser.Clear() ;
        lstGoUser.Clear();
        BemContext.GetInstance().session.RequestTopVip();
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
                    // Poker joins use the poker table handler, the rest the general one.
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
                    // First-cell y is half the view height minus 50 minus 68, lowered 100 per user
                    // already listed; height 640 with 5 listed gives 320 - 50 - 68 - 500 = -298.
                    float y = (H_PANEL / 2f) - 50 + yHeader;
                    y = y - (mListUser.Count) * 100;

                    float x = 0;
                    foreach (User us in response.lstUser) 
                    {
                        Object prefab = Resources.Load("CellPlayerTopVip"
                                , typeof(Object));
                        GameObject go = null;

                        go = NGUITools.AddChild(scrollView, (GameObject)prefab);
                        CellTopVip cell = go.GetComponent<CellTopVip>();

                        int index = lstGoUser.Count;

                        cell.SetUserGameInfo(us, index);

                        cell.SetPosition(new Vector2(x, y));

                        ButtonBaseScript btnScript = go.GetComponent<ButtonBaseScript>();
                        btnScript.callback = new ButtonBaseCallback(this.TableCellPlayerClick);

                        y = y - H_CELL;

                        lstGoUser.Add(go);
                    }
                    // Added after the loop so the offset above reflected only earlier pages; the
                    // delayed avatar pass follows.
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
    /// Opens PanelPlayerInfo under UI Root with the tapped cell's user and avatar, passing false as
    /// the third argument where the other top scenes pass true.
    /// </summary>
    public void TableCellPlayerClick(GameObject go)
    {
        CellTopVip cell = go.GetComponent<CellTopVip>();
        User user = cell.protoUser;

        GameObject uiRoot = GameObject.Find("UI Root");

        if (uiRoot == null)
        {
            return;
        }

        Object mPrefab = Resources.Load("PanelPlayerInfo", typeof(Object));

        GameObject popup = NGUITools.AddChild(uiRoot, (GameObject)mPrefab);



        PanelPlayerInfo uiScript = popup.GetComponent<PanelPlayerInfo>();


		uiScript.SetPlayerInfo(user, cell.mTextureAvt, false);

    }

}
