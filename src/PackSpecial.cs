/*
 * Runs the special packs tab. Start fills each pack view from remote config and begins a countdown
 * to midnight. The countdown writes hours, minutes and seconds into three labels once a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PackSpecial : MonoBehaviour {

    public List<InforPackSpecials> LstPack;

    public UILabel Hour;
    public UILabel Minute;
    public UILabel Second;

    public int PackID = 30;

    // Use this for initialization
    void Start () {
        SetUpDataPacksInfo();
        StartCoroutine(TimeDown());
    }

    public void SetUpDataPacksInfo(string value="")
    {
        InfoPackSpeacial[] lstPack = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetpackSpeacials(value);
        for (var i = 0; i < LstPack.Count; i++)
        {
            // Each config entry is copied into a new InfoPackSpeacial before it is passed to its
            // view. The config array must have at least LstPack.Count entries.
            LstPack[i].SetUpDataPack(new InfoPackSpeacial( 
               lstPack[i].min
              ,lstPack[i].max
              ,lstPack[i].real
              ,lstPack[i].card
              ,lstPack[i].koin
              ,lstPack[i].koinOld
              ,lstPack[i].productId
              ,lstPack[i].vipPoint));
        }
    }

    public IEnumerator TimeDown()
    {
        // The wait comes first, so the labels stay empty for the first second.
        yield return new WaitForSeconds(1f);
        // Values are shown without zero padding, unlike the daily deals countdown.
        Hour.text = (24 - System.DateTime.Now.Hour - 1).ToString();
        Minute.text = (60 - System.DateTime.Now.Minute - 1).ToString();
        Second.text = (60 - System.DateTime.Now.Second).ToString();
        StartCoroutine(TimeDown());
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
