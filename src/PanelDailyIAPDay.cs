/*
 * Fills a row of daily purchase packs from RemoteConfigDataFake data and shows a countdown to
 * local midnight. It either fills the packs or, when no data comes back, moves
 * PanelScrollViewNapNew to its next page and removes itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class PanelDailyIAPDay : MonoBehaviour
{

	
	public List<PackIapDay> ListPackIAP;
	public UILabel Hour;
	public UILabel Minute;
	public UILabel Second;
	// Use this for initialization
	void Start ()
	{

	}

	public void SetUpDataListPack()
	{
		List<string> List = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetListStringIAPDay();
		Debug.LogError("ListPackIAP" + ListPackIAP.Count);
		for (int i = 0; i < ListPackIAP.Count; i++)
		{
			// Every pack reads from the first string of the list, and the loop index chooses the
			// entry, so the list must not be empty.
			InfoPackIAPDay infoPackIapDay = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetInfoPack(List[0], i);
			ListPackIAP[i].SetUpDataPack(infoPackIapDay.real, infoPackIapDay.koin, infoPackIapDay.koinOld, infoPackIapDay.card);
		}
	}

	public void SetupData(string value)
	{
		gameObject.SetActive(true);
		
		StartCoroutine(TimeDown());
		InfoPackSpeacial[] infoPackSpeacials = SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetInfoPackSpeacial(value);
		if (infoPackSpeacials != null)
		{
			if (SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.isOpenPanelDailiQuest == false || SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.GetPageNext()<3)
			{
				transform.localPosition = new Vector3(878,transform.localPosition.y,0);
			}
			// Needs at least three records and three pack views, because the loop does not check
			// the lengths.
			for (int i = 0; i < 3; i++)
			{
				InfoPackSpeacial data = infoPackSpeacials[i];
				ListPackIAP[i].SetUpDataPack(data.real, data.koin, data.koinOld, data.card);
			}

		}
		else
		{
			SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.SetPageNext(-1);
			Destroy(gameObject);
		}
	}

	IEnumerator TimeDown()
	{
		yield return new WaitForSeconds(1f);
		// Time left to local midnight. At 14:20:05 this shows 9 hours, 39 minutes and 55 seconds.
		Hour.text = (24-DateTime.Now.Hour - 1).ToString();
		Minute.text = (60 -DateTime.Now.Minute - 1).ToString();
		Second.text = (60 - DateTime.Now.Second).ToString();
		// Starting a fresh coroutine each second keeps the countdown running until the object is
		// destroyed.
		StartCoroutine(TimeDown());
	}

	public void OnHide()
	{
		SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.SetCheckTurnOffDailyDay(1);
		SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.SetLocalPostion(800);
		SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.SetPageNext(-1);
		Destroy(gameObject);
	}
}
