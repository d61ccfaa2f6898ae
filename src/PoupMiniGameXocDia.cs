/*
 * Timed popup offering a mini game. Start begins a 5-second countdown shown in TxtTimeDown and an
 * endless punch rotation on Oclok. The popup closes when the countdown reaches 0. Accepting
 * requests the x2 reward and opens the mini-game panel; cancelling requests the normal reward.
 * Both choices close the popup.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using rallator.proto;
using DG.Tweening;

public class PoupMiniGameXocDia : MonoBehaviour {
    public UILabel TxtTimeDown;
    public Transform Oclok;
    // Use this for initialization
    void Start () {
        SetupData(5);
      
    }
	public void SetupData(float timeDown)
	{
		
        StartCoroutine(TimeDownSelectGameMini(timeDown));
		
        Oclok.DOPunchRotation(new Vector3(0, 0, 10), 1, 5, 1).SetLoops(-1,LoopType.Yoyo);
	}
    /// <summary>
    /// Each step shows the value and waits one second, then starts a new coroutine with value minus
    /// one. From 5 it shows 5, 4, 3, 2, 1 and 0, then closes.
    /// </summary>
    private IEnumerator TimeDownSelectGameMini(float value)
    {
        TxtTimeDown.text = value + "";
		if (value <= 0) {
			StopAllCoroutines ();
			ClosePupGame ();
		} else {
			value--;
			yield return new WaitForSeconds (1);
			StartCoroutine (TimeDownSelectGameMini (value));
		}
    }
    public void OnclickPlayMiniGame()
    {
        BemContext.GetInstance().session.getX2Rewarded();
        GameXocdia gameXocdia = FindObjectOfType(typeof(GameXocdia)) as GameXocdia;
        // The game is flagged before the UI Root check. If that root is missing, the method
        // returns and the popup stays open.
        gameXocdia.isPLayingMiniGame = true;
        GameObject uiroot = GameObject.Find("UI Root");
        if (uiroot == null)
        {
            return;
        }
       
        UnityEngine.Object prefab = Resources.Load("PanelMiniGameXocdia", typeof(UnityEngine.Object));
        NGUITools.AddChild(uiroot, prefab as GameObject);
        ClosePupGame();
     
    }
    public void OnClickCancel()
    {
        BemContext.GetInstance().session.getRewarded();
        ClosePupGame();
    }
    void ClosePupGame()
    {
        // Destroying the object also stops the countdown coroutine.
        Destroy(this.gameObject);
    }

}
