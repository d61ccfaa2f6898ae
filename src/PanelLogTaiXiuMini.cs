/*
 * Shows a one-off list of mini Tai Xiu bets in a scroll view. ShowLog builds a new pool that
 * creates a CellLogTaiXiuMini row for each LogTaiXiu record. The close button destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelLogTaiXiuMini : MonoBehaviour {

	/// <summary>
	/// One bet record: round id, time, chosen side, result, amount bet, amount returned and amount
	/// won. The ids and texts are strings and the amounts are longs.
	/// </summary>
	public class LogTaiXiu{
		public string mIdx;
		public string mTime;
		public string mCuaDat;
		public string mResult;
		public long mKoinBet;
		public long mKoinReturn;
		public long mKoinWin;
		public LogTaiXiu(string idx, string time, string cuaDat, string result, long koinBet, long koinReturn, long koinWin)
		{
			mIdx = idx;
			mTime = time;
			mCuaDat = cuaDat;
			mResult = result;
			mKoinBet = koinBet;
			mKoinReturn = koinReturn;
			mKoinWin = koinWin;
		}
	}
	
	public UIScrollView mScrollView;
	private LogTaiXiuListPool mPool;
	
	void Start () {
	}
	
	/// <summary>
	/// Each call makes a fresh pool, so the panel is normally shown once with its full list.
	/// </summary>
	public void ShowLog(List<LogTaiXiu> lstLog){
		mPool = new LogTaiXiuListPool();
		mPool.InitPool(mScrollView);
		mPool.SetListData(lstLog);
	}
	
	void Update () {
	
	}
	
	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}
	
	#region ListLog
	
	/// <summary>
	/// Rows are 80 units tall, taller than in the other logs, and start at local y 137.
	/// </summary>
	class LogTaiXiuListPool : BaseScrollListPool<LogTaiXiu>
	{
		public override float GetItemHeight(){
			return 80f;
		}
		
		public override string GetPrefabName(){
			return "CellLogTaiXiuMini";
		}
		
		public override float GetItemX(){
			return 0;
		}

		public override float GetFirstItemY(){
			return 137;
		}
		
		public override void SetItemData(GameObject go, LogTaiXiu mItem){
			CellLogTaiXiuMini cell = go.GetComponent<CellLogTaiXiuMini>();
			cell.SetData(mItem);
		}
	}
	#endregion

}
