/*
 * Shows the detail of one tai/xiu round: three dice, their total, the Tài or Xỉu result, and two
 * scrolling lists of player bets with summed bet and return totals for each side. ShowPhienDetail
 * builds a fresh list pool for each side, gives each pool its rows, reads the dice from one packed
 * integer and sums both lists. The two pool classes differ only in x position, which places the
 * two columns side by side.
 */
using System.Collections.Generic;
using UnityEngine;
using rallator.proto;

public class PanelDetailPhienTaiXiuMini : MonoBehaviour {
	public UIScrollView mScrollViewTai;
	public UIScrollView mScrollViewXiu;
	private TaiListPool mPoolTai; 
	private XiuListPool mPoolXiu; 
	public GameObject mGoDice1;
	public GameObject mGoDice2;
	public GameObject mGoDice3;
	public UILabel mLblPoint;
	public UILabel mLblTaiXiu;
	public UILabel mLblTaiReturn;
	public UILabel mLblTaiBet;
	public UILabel mLblXiuReturn;
	public UILabel mLblXiuBet;

	void Start () 
	{

	}

	public void ShowPhienDetail(int result, List<DetailTaiXiu> lstTai, List<DetailTaiXiu> lstXiu)
	{
		mPoolTai = new TaiListPool ();
		if (mScrollViewTai != null) {
			mPoolTai.InitPool(mScrollViewTai);
		}

		mPoolXiu = new XiuListPool ();
		if (mScrollViewXiu != null) {
			mPoolXiu.InitPool(mScrollViewXiu);
		}

		mPoolTai.SetListData (lstTai);
		mPoolXiu.SetListData (lstXiu);

		// The result packs the three dice as decimal digits. For example, 356 gives 3, 5 and 6, a
		// total of 14, so the round shows Tài. This works only while each die is a single digit.
		int dice1 = result / 100;
		int dice2 = result % 100 / 10;
		int dice3 = result % 100 % 10; 

		mGoDice1.GetComponent<DiceMini> ().SetDiceValue (dice1);
		mGoDice2.GetComponent<DiceMini> ().SetDiceValue (dice2);
		mGoDice3.GetComponent<DiceMini> ().SetDiceValue (dice3);

		int tongDice = dice1 + dice2 + dice3;
		// A total of 11 or more is Tài and 10 or less is Xỉu.
		if (tongDice >= 11) {
			mLblTaiXiu.text = "Tài";
		} else {
			mLblTaiXiu.text = "Xỉu";
		}

		mLblPoint.text = tongDice + string.Empty;

		long taiReturn = 0;
		long taiBet = 0;
		long xiuReturn = 0;
		long xiuBet = 0;

		// Both lists must be non-null, because foreach over null throws.
		foreach (DetailTaiXiu item in lstTai)
		{
			taiReturn += item.mKoinReturn;
			taiBet += item.mKoinBet;
		}

		foreach (DetailTaiXiu item in lstXiu)
		{
			xiuReturn += item.mKoinReturn;
			xiuBet += item.mKoinBet;
		}

		mLblTaiReturn.text = RallatorUtil.FormatCurrency (taiReturn);
		mLblTaiBet.text = RallatorUtil.FormatCurrency (taiBet);
		mLblXiuReturn.text = RallatorUtil.FormatCurrency (xiuReturn);
		mLblXiuBet.text = RallatorUtil.FormatCurrency (xiuBet);
	}
	
	void Update () 
	{

	}

	public void ButtonCloseClick()
	{
		Destroy (gameObject);
	}

	/// <summary>
	/// One bet row: time, player name, koin returned and koin bet.
	/// </summary>
	public class DetailTaiXiu
	{
		public string mTime = "";
		public string mName = "";
		public long mKoinReturn = 0;
		public long mKoinBet = 0;

		public DetailTaiXiu(string time, string name, long koinReturn, long koinBet)
		{
			mTime = time;
			mName = name;
			mKoinReturn = koinReturn;
			mKoinBet = koinBet;
		}
	}

	/// <summary>
	/// Layout values used by BaseScrollListPool for the Tài column: rows 50 apart starting at y 76,
	/// at x -210. SetItemData fills each cell from its row.
	/// </summary>
	private class TaiListPool : BaseScrollListPool<DetailTaiXiu> 
	{
		public override float GetItemHeight() {
			return 50;
		}

		public override string GetPrefabName()
		{
			return "CellDetailPhienTaiXiuMini";
		}

		public override float GetItemX()
		{
			return -210;
		}

		public override float GetFirstItemY()
		{
			return 76; 
		}

		public override void SetItemData (GameObject go, DetailTaiXiu mItem)
		{
			CellDetailPhienTaiXiuMini cell = go.GetComponent<CellDetailPhienTaiXiuMini> ();
			cell.SetData (mItem);

		}
	}

	/// <summary>
	/// Same layout as the Tài pool except for x 240, which puts this column to the right.
	/// </summary>
	private class XiuListPool : BaseScrollListPool<DetailTaiXiu> 
	{
		public override float GetItemHeight() {
			return 50;
		}

		public override string GetPrefabName()
		{
			return "CellDetailPhienTaiXiuMini";
		}

		public override float GetItemX()
		{
			return 240;
		}

		public override float GetFirstItemY()
		{
			return 76; 
		}

		public override void SetItemData (GameObject go, DetailTaiXiu mItem)
		{
			CellDetailPhienTaiXiuMini cell = go.GetComponent<CellDetailPhienTaiXiuMini> ();
			cell.SetData (mItem);

		}
	}
}
