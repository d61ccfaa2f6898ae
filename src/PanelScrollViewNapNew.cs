/*
 * Singleton panel that pages through shop offers. Start reads the pack list from
 * RemoteConfigDataFake and fills a page for each pack id of 0 (event IAP, which also marks the
 * fanpage active), 10 (daily quest) or 30 (daily IAP day). Unknown ids are ignored, and each
 * recognised pack adds one to pageNext. The swiping component is then set up and told to
 * auto-advance across that many pages. pageNext stays the live page count: SetPageNext adds to it,
 * and CloseFanpage removes the fanpage or the whole panel depending on it.
 */
using UnityEngine;

public class PanelScrollViewNapNew : SingletionMonoBehaviour<PanelScrollViewNapNew>
{
    public Transform ScrollView;
    public EventIAPs EventIAP;
    public PanelDailyQuest PanelDailyQuest;
    public PanelDailyIAPDay panelDailyIAPDay;
    public GameObject Fanpage;
    public GameObject Background;
    private int pageNext = 0;
    public bool FanPageActive = false;

    public SwipingPage swiping;
    public GameObject IconCheckTurnOffDaily;
    private Vector3 pos;
    // Use this for initialization
    void Start()
    {
        pos = new Vector3(transform.position.x+600, 0,0);
        InforPackSceneGame[] listInforPack = RemoteConfigDataFake.Instance.GetListPackIAPScene();
        if (listInforPack != null)
        {
            for(int i = 0; i < listInforPack.Length; i++)
            {
                switch (listInforPack[i].shop_pack_id)
                {
                    case 0:
                        EventIAP.SetUpDataPack(listInforPack[i]);
                        pageNext++;
                        FanPageActive = true;
                        break;
                    case 10 :
                        PanelDailyQuest.SetupData(listInforPack[i]);
                        pageNext++;
                        break;
                    case 30:
                        panelDailyIAPDay.SetupData(listInforPack[i].event_data);
                        pageNext++;
                        break;

                }
            }
        }
        Debug.LogError("Page Can next " + pageNext);
        swiping.SetUPUI();
        swiping.AutoNextPage(pageNext); 
    }
    public void OnClickCheckTurnOff()
    {
        // The icon is shown only when the value read before this call's write is 0; the flag is
        // then set to 1 and the daily quest panel is marked closed.
        IconCheckTurnOffDaily.SetActive(RemoteConfigDataFake.Instance.GetCheckTurnOffDaily() == 0 ? true : false);
        RemoteConfigDataFake.Instance.isOpenPanelDailiQuest = false;
        RemoteConfigDataFake.Instance.SetCheckTurnOffDaily(1);
    }
    public int GetPageNext()
    {
        return pageNext;
    }
    public void SetPageNext(int value)
    {
        // Adds rather than assigns, so callers pass a delta such as -1 or 1; the page dots are
        // redrawn afterwards.
        pageNext += value;
        swiping.ChangeUIDot();
    }
    // Update is called once per frame
    void Update()
    {
   
    }
    public void SetLocalPostion(float value)
    {
        Debug.LogError("set pos" + pageNext);
        transform.localPosition = new Vector3(transform.localPosition.x + value, transform.localPosition.y,0);
        // When only one page is left, shifting it away closes the whole panel through
        // CloseFanpage.
        if(pageNext == 1)
        {
            CloseFanpage();
        }
    }
    public void CloseFanpage()
    {
        // With one page left, hides the background and destroys the panel. Otherwise it drops the
        // fanpage, decrements the count, and snaps the strip to x -834.
        switch(pageNext){
            case 1:
                Background.SetActive(false);
                Destroy(gameObject);
                break;
            default:
                pageNext--;
                Destroy(Fanpage);
                transform.localPosition = new Vector3(-834f, transform.localPosition.y,0f);
                Debug.LogError("set localposition" + transform.localPosition);
                FanPageActive = false;
                break;
                
        }
        
    }
    public void Onhide()
    {
        Background.SetActive(false);
        Destroy(gameObject);
    }
}
