using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's recent xóc đĩa, bầu cua and tài xỉu rounds: table, time and the two lines of
/// the result, one row each.
/// </summary>
public class PanelHistoryTaiXiu : MonoBehaviour {

	public UIScrollView mScrollView;

	private HistoryListPool mPool;

	public class HistoryTaiXiu
	{
		public string mTable;
		public string mTime;
		public string mContent1;
		public string mContent2;
		public long mType;

		public HistoryTaiXiu(string table, string time, string content1, string content2, long type)
		{
			mTable = table;
			mTime = time;
			mContent1 = content1;
			mContent2 = content2;
			mType = type;
		}
	}

	/// <summary>
	/// Called right after the panel is added, so the pool is made here rather than in Start.
	/// </summary>
	public void ShowData(List<HistoryTaiXiu> lstHistory)
	{
		mPool = new HistoryListPool();
		mPool.InitPool(mScrollView);
		mPool.SetListData(lstHistory);
	}

	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}

	class HistoryListPool : BaseScrollListPool<HistoryTaiXiu>
	{
		public override float GetItemHeight(){
			return 60f;
		}

		public override string GetPrefabName(){
			return "PrefabsTaiXiu/CellHistoryTaiXiu";
		}

		public override float GetItemX(){
			return 0;
		}

		public override float GetFirstItemY(){
			return 0;
		}

		public override void SetItemData(GameObject go, HistoryTaiXiu item){
			go.transform.Find("LabelTable").GetComponent<UILabel>().text = item.mTable;
			go.transform.Find("LabelTime").GetComponent<UILabel>().text = item.mTime;
			go.transform.Find("LabelContent1").GetComponent<UILabel>().text = item.mContent1;
			go.transform.Find("LabelContent2").GetComponent<UILabel>().text = item.mContent2;
		}
	}
}
