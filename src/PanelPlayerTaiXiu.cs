/*
 * Slides a player list panel in and out. Start creates the pooled scroll list on mScrollView and
 * snaps the panel to mGoPointHide without animation. ShowPanel enables the touch blocker and
 * tweens the panel to the origin over 0.3 s. HidePanel disables the blocker and either tweens or
 * snaps back to the hide point. ShowLog passes the list to the pool, so it needs Start to have run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using rallator.proto;


public class PanelPlayerTaiXiu : MonoBehaviour 
{
	public UIScrollView mScrollView;
	private PlayerListPool mPool;
	
	public GameObject mGoPointHide;
	public GameObject mGoTouchBlocker;

	/// <summary>
	/// Pool layout: rows are 50 units tall at x 0, starting at y 255, each built from the
	/// CellPlayerTaiXiu prefab and filled through its SetData.
	/// </summary>
	private class PlayerListPool : BaseScrollListPool<BasePlayer>
	{
		public override float GetItemHeight() 
		{
			return 50.0f;
		}
		
		public override string GetPrefabName() 
		{
			return "PrefabsTaiXiu/CellPlayerTaiXiu";
		}
		
		public override float GetItemX()
		{
			return 0.0f;
		}
		
		public override float GetFirstItemY()
		{
			return 255.0f;
		}
		
		public override void SetItemData(GameObject go, BasePlayer mItem) 
		{
			CellPlayerTaiXiu cellPlayer = go.GetComponent<CellPlayerTaiXiu>();
			cellPlayer.SetData(mItem);
		}
	}

	void Awake ()
	{
		
	}

	// Use this for initialization
	void Start () 
	{
		// init pool
		mPool = new PlayerListPool();
		mPool.InitPool(mScrollView);
		
		// hide panel
		HidePanel(false);
	}

	//----------------------------------------
	// show list player log
	//----------------------------------------
	public void ShowLog (List<BasePlayer> lstLog)
	{
		mPool.SetListData(lstLog);
	}

	//-------------------------------------
	// show panel
	//-------------------------------------
	public void ShowPanel()
	{
		mGoTouchBlocker.SetActive(true);
		iTweenHelper.MoveGameObject(gameObject, Vector2.zero, 0.3f, iTween.EaseType.easeOutSine);
	}

	public void HidePanel(bool makeAni = true)
	{
		mGoTouchBlocker.SetActive(false);
		if (makeAni)
		{
			iTweenHelper.MoveGameObject(gameObject, (Vector2)mGoPointHide.transform.localPosition, 0.3f, iTween.EaseType.easeOutSine);
		}
		else
		{
			gameObject.transform.localPosition = mGoPointHide.transform.localPosition;
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void ButtonCloseClick()
	{
		Debug.Log("----btn close click");
		HidePanel(true);
	}
}
