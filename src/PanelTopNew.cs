/*
 * Builds a leaderboard for a chosen period. It lights the matching tab, reads the ranked users and
 * a koin table from RemoteConfigDataFake, shows or delays a loading box, hides the old rows, then
 * reuses or creates one row per user, stacked downward by H_CELL, and fills the pinned player row.
 * Avatars are then loaded in batches by a coroutine. lstUserTop and userTops are parallel lists:
 * each row object sits at the same index as the user it was created for.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class PanelTopNew : MonoBehaviour {

	public GameObject goScrollUser;
	public UIScrollView uiScroll;
	List<GameObject> lstUserTop = new List<GameObject>();
	List<UserTop> userTops = new List<UserTop>();
	public CellTopNew CellTopPlayer;
	public GameObject[] LstButtonActive;
	const float H_CELL = 90;

    BXHType XHType;

	// Use this for initialization
	void Start () {
		
	}

    CellTopNew[] lstTopNew;

    public GameObject[] PopupHelp;

    /// <summary>
    /// Waits 0.2 seconds, then starts image loading for at most 8 active rows still marked not
    /// loaded. It reschedules itself while the list holds more rows than this pass started, and
    /// stops as soon as a pass starts none.
    /// </summary>
    public IEnumerator LoadAvatar()
    {
        int count = 0;

        yield return new WaitForSeconds(0.2f);

        foreach (var item in lstUserTop)
        {
            if(item.activeSelf)
            {
                CellTopNew cell = item.GetComponent<CellTopNew>();

                if (!cell.mIsLoadAvtImage)
                {
                    if(count<8)
                    {
                        count++;
                        cell.LoadAvatarImage();
                    }
                  
                }
            }
          
        }

        if (count == 0) yield break;

        if(lstUserTop.Count - count>0)
        {
          
            StartCoroutine(LoadAvatar());
        }



    }



	public void OnTabShowDay()
	{
        OnShowTop(BXHType.Day,false);
	}

    public void OnTabShowWeek()
    {
        OnShowTop(BXHType.Week, false);
    }

  

    public void OnTabShowYesterday()
    {
        OnShowTop(BXHType.Yesterday,false);
    }

    void ClearUI()
    {
        // Finds every CellTopNew in the scene, not only this panel's rows, and hides each whose
        // IsMe is false, so the pinned player row stays visible.
        lstTopNew = FindObjectsOfType<CellTopNew>();

        for (int i = 0; i < lstTopNew.Length; i++)
        {
            if (!lstTopNew[i].IsMe)
            {
                lstTopNew[i].gameObject.SetActive(false);
            }
        }
    }

	public void OnShowTop(BXHType type,bool Open=false)
	{
        XHType = type;

        for (int i = 0; i < LstButtonActive.Length; i++)
        {
            // Button i is shown only when i equals the enum's integer value, so LstButtonActive
            // must follow BXHType's order.
            LstButtonActive[i].SetActive((int)type == i?true:false);
        }

		UserTop[] tops = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetListUserTop(type);

        int newType=0;

        // Week rankings read the koin table at BXHType value 5 and every other period reads it at
        // value 4; these are integer casts, so they depend on BXHType's numbering.
        if(type==BXHType.Week)
        {
            newType = 5;
        }
        else
        newType = 4;


        Dictionary<string, long> KoinDic = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetDailyKoinTop((BXHType)newType);

        // With Open, the panel is parked at y 1900 and moved back to the origin after 4 seconds,
        // closing a LoadingBoxScript if one exists. Otherwise a loading box prefab is added under
        // "UI Root" and shown with Show(1f).
        if (Open)
        {
            gameObject.transform.position = new Vector3(0, 1900, 0);
            DOVirtual.DelayedCall(4f, delegate {
              LoadingBoxScript loadingBoxScript = FindObjectOfType<LoadingBoxScript>();
                    if (loadingBoxScript != null)
                    {
                        loadingBoxScript.CloseLoadingBox();
                    }
                    gameObject.transform.position = Vector3.zero;
            });
         }
        else
        {
            Debug.LogError("Open normal");

             Object resourcePb = Resources.Load("PanelLoadingBox", typeof(Object));
            GameObject notification = GameObject.Find("UI Root");
            GameObject nof = NGUITools.AddChild(notification, (GameObject)resourcePb);
            LoadingBoxScript loading = nof.GetComponent<LoadingBoxScript>();
            loading.Show(1f);
        }



		gameObject.SetActive(true);


        ClearUI();

		UIPanel panel = goScrollUser.GetComponent<UIPanel>();
		float maxY = panel.GetViewSize().y;
        float spaceTop = -68;
		// For a view height of 600, yStart = 300 - 45 - 68 = 187 and the first row sits at y = 87.
		// Each next row is 90 lower, so the tenth is at -723.
		float yStart = maxY / 2 - 45 +spaceTop;
        float y= yStart- 100;

		float x = 0;

        bool CheckMe = false;

		for (int i = 0; i < tops.Length; i++)
		{
                 GameObject item=null;

                CellTopNew cell=null;

                 // An existing row is reused only when this username was seen before; the row
                 // created for that username is taken from lstUserTop.
                 if(lstTopNew.Length>1 && CheckUserTop(tops[i]))
                 {
                      // The username's index in userTops picks the matching object in lstUserTop;
                      // this works because both lists are appended together in the else branch.
                      item = lstUserTop[userTops.FindIndex(u => u.username == tops[i].username)];
                     cell = item.GetComponent<CellTopNew>();
                     cell.mIsLoadAvtImage = true;
                     item.SetActive(true);
                 }
                 else
                 {
                     Object resourcePb = Resources.Load("CellPlayerTopNew", typeof(Object));
                     item = NGUITools.AddChild(goScrollUser, (GameObject)resourcePb);
					cell = item.GetComponent<CellTopNew>();
                    cell.mIsLoadAvtImage = false;
					lstUserTop.Add(item);
					userTops.Add(tops [i]);
                 }

                long koin = 0;

                // Only the first ten ranks get a koin value, read by the keys "1" to "10"; a
                // missing key throws KeyNotFoundException. Rank 11 onward gets 0.
                if(i<10)
                {
                    koin  = KoinDic[(i + 1) + ""];



                }

                cell.SetUserGameInfo(tops[i], i, koin, false);
                cell.SetPosition(new Vector2(x, y));

                y -= H_CELL;

                // The pinned row shows the current user's entry when their screen_name matches. If
                // there is no match by the tenth row it is filled with null, and with fewer than
                // ten users and no match it is left unchanged.
                if (tops[i].screen_name == RallatorContext.GetInstance().screenname)
                {

                    CheckMe = true;
                    CellTopPlayer.SetUserGameInfo(tops[i], i, koin, true);
                }
                else  if(i==9 && !CheckMe)
                {
                    CellTopPlayer.SetUserGameInfo(null, i, koin, true);
                }
		}

         StartCoroutine(LoadAvatar());
      


    }

    public void LOAD()
    {
        StartCoroutine(LoadAvatar());
    }

    /// <summary>
    /// Linear username comparison; it gives the same answer as a FindIndex on userTops returning 0
    /// or more.
    /// </summary>
    public bool CheckUserTop(UserTop data)
    {
        if (userTops.Count <= 0) return false;

        for (int i = 0; i < userTops.Count; i++)
        {
            if(data.username==userTops[i].username)
            {
                return true;
            }

        }

        return false;
    }

	public void OnHide()
	{
		gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		
	}

    public void OnClickHelp()
    {
        // Week shows the second help popup; every other period shows the first.
        if(XHType!=BXHType.Week)
        {
            PopupHelp[0].SetActive(true);
            PopupHelp[1].SetActive(false);
        }
        else
        {
            PopupHelp[1].SetActive(true);
            PopupHelp[0].SetActive(false);
        }
    }
}
