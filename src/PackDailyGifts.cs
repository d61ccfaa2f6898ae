/*
 * Fills the daily gift pack views from remote config, passing the i-th config entry's fields to
 * the i-th PacksInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class PackDailyGifts : MonoBehaviour {

    public List<PacksInfo> LstPack;

    public int PackID = 50;

    string[] packStates = { "Nhận" , "Gia Hạn" };
    
	// Use this for initialization
	void Start () {
        SetUpDataPacks();
	}

    public void SetUpDataPacks(string valueJs="")
    {
        DailyGiftInfo[] lststate = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetPackDailyBonusDay(valueJs);
        // The config array must hold at least LstPack.Count entries, since it is indexed by the
        // view count.
        for (var i = 0; i < LstPack.Count; i++)
        {
            LstPack[i].SetUpDataPacks(lststate[i].packDays, lststate[i].packState, lststate[i].cardValue,
                lststate[i].vipValue, lststate[i].koinTotal, lststate[i].koinDaily,lststate[i].koinFirstTime,
                lststate[i].productId,lststate[i].endDate);
        }
    }

    public void OnShow()
    {
        gameObject.SetActive(true);
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
    }
}
