/*
 * Shows the jackpot rules: a title, a description, a note and a scrolling list of condition and
 * prize rows. ShowData fills the labels and builds a list pool that turns each JackpotPrize into a
 * CellJackpot row. The log button asks the session for the winner log of the current game and
 * leaves this panel open.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelJackpot : MonoBehaviour {

	public class JackpotPrize{
		public string mCondition;
		public string mKoinPrize;
		public JackpotPrize(string condition, string koinPrize)
		{
			mCondition = condition;
			mKoinPrize = koinPrize;
		}
	}

	public UIScrollView mScrollView;
	private JackpotPrizeListPool mPool;
	public UILabel mLblTitle;
	public UILabel mLblDesc;
	public UILabel mLblNote;
	
	void Start () {
	}

	/// <summary>
	/// Each call creates a new pool over the same scroll view rather than reusing the previous one.
	/// </summary>
	public void ShowData(string strTitle, string strDesc, string strNote, List<JackpotPrize> lstPrize){
		mPool = new JackpotPrizeListPool();
		mPool.InitPool(mScrollView);
		mPool.SetListData(lstPrize);
		mLblTitle.text = strTitle;
		mLblDesc.text = strDesc;
		mLblNote.text = strNote;
	}

	void Update () {
	
	}

	public void ButtonCloseClick()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// The game code is read from the shared context at click time, so the request follows
	/// whichever game is current.
	/// </summary>
	public void ButtonLogClick(){
		string gamecode = RallatorContext.GetInstance().currentGameCode;
		RallatorContext.GetInstance().session.JackpotGetLogWinner(gamecode);
	}

	#region ListPrize

	/// <summary>
	/// Row height 42 and first-row y 87 are local units of the scroll view and have to match the
	/// size of the CellJackpot prefab.
	/// </summary>
	class JackpotPrizeListPool : BaseScrollListPool<JackpotPrize>
	{
		public override float GetItemHeight(){
			return 42f;
		}

		public override string GetPrefabName(){
			return "CellJackpot";
		}

		public override float GetItemX(){
			return 0;
		}

		public override float GetFirstItemY(){
			return 87;
		}

		public override void SetItemData(GameObject go, JackpotPrize mItem){
			CellJackpot cell = go.GetComponent<CellJackpot>();
			cell.SetData(mItem);
		}
	}
	#endregion
}
