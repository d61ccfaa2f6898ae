/*
 * Runs the daily deals tab. Start begins a once-a-second countdown to midnight and fills the
 * chests from remote config data. SetData pairs the i-th chest view with the i-th config entry and
 * shows the free-koin button or its disabled twin from a status flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PackDailyDeals : MonoBehaviour {


    public UILabel TimeDown;
    public List<ChestInfor> LstChest;
    public GameObject BtnFreeKoin;
    public GameObject DisableBtnFreeKoin;
    public int PackID = 20;

	// Use this for initialization
	void Start () {
        StartCoroutine(Time());
        SetData();
	}

    public IEnumerator Time()
    {
        // The time left until the next midnight is found from the local clock. At 14:25:10, H = 9,
        // M = 34 and S = 50, shown as "09:34:50".
        int H = 24 - System.DateTime.Now.Hour - 1;
        int M = 60 - System.DateTime.Now.Minute - 1;
        int S = 60 - System.DateTime.Now.Second;
        TimeDown.text = "Thời gian: " + (H >= 10 ? H.ToString() : "0" + H.ToString()) + ":"
            + (M >= 10 ? M.ToString() : "0" + M.ToString()) + ":"
            + (S >= 10 ? S.ToString() : "0" + S.ToString());
        // Each pass starts a fresh coroutine after one second instead of looping.
        yield return new WaitForSeconds(1);   StartCoroutine(Time());
    }



    public void SetData(string JsValue = "")
    {
        // The config array is indexed by the number of chest views, so it must have at least
        // LstChest.Count entries.
        ChestInfo[] Lstcontent = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetLstChestShop(JsValue);

        for (var i = 0; i < LstChest.Count; i++)
        {
            LstChest[i].SetupDataChest(Lstcontent[i].status, Lstcontent[i].productId, Lstcontent[i].name, Lstcontent[i].koin, Lstcontent[i].vipPoint, Lstcontent[i].money);
        }

        int statusFreeKoins = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetStatusFreeKoin(JsValue);
        // Exactly one of the two buttons is active: the live one when the status is 1, the
        // disabled one otherwise.
        BtnFreeKoin.SetActive(statusFreeKoins == 1 ? true : false);
        DisableBtnFreeKoin.SetActive(statusFreeKoins != 1 ? true : false);
    }
    public void OnShow()
    {
        gameObject.SetActive(true);
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
    }

    public void OnBtnKoinFree()
    {
        RallatorContext.GetInstance().session.GetKoinFree();
    }

}
