/*
 * Lists past jackpot winners in a scroll view. ShowData wraps the given list in a pool that
 * creates a CellJackpotWinner row per entry. The close button destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelJackpotLog : MonoBehaviour {

	public class JackpotWinner{
		public string mPlayerName;
		public string mTime;
		/// <summary>
		/// Unlike the prize amounts in PanelJackpot, which are strings, winnings are kept as a
		/// number.
		/// </summary>
		public long mKoin;
		public JackpotWinner(string playername, string time, long koin)
		{
			mPlayerName = playername;
			mTime = time;
			mKoin = koin;
		}
	}
	
	public UIScrollView mScrollView;
	private JackpotWinnerListPool mPool;
	
	void Start () {
	}
	
	public void ShowData(List<JackpotWinner> lstWinner){
		mPool = new JackpotWinnerListPool();
		mPool.InitPool(mScrollView);
		mPool.SetListData(lstWinner);
	}

	void Update () {
	
	}
	
	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}

	#region ListWinner

	/// <summary>
	/// Rows are 40 units tall and start at local y 83.
	/// </summary>
	class JackpotWinnerListPool : BaseScrollListPool<JackpotWinner>
	{
		public override float GetItemHeight(){
			return 40f;
		}

		public override string GetPrefabName(){
			return "CellJackpotWinner";
		}

		public override float GetItemX(){
			return 0;
		}

		public override float GetFirstItemY(){
			return 83;
		}

		public override void SetItemData(GameObject go, JackpotWinner mItem){
			CellJackpotWinner cell = go.GetComponent<CellJackpotWinner>();
			cell.SetData(mItem);
		}
	}
	#endregion

}
