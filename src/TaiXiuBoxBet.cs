using UnityEngine;

/// <summary>
/// Box to bet on one side of tài xỉu mini: chip buttons add to the amount, up to the koin in the
/// tài xỉu account; Đặt sends the bet, Hủy clears it.
/// </summary>
public class TaiXiuBoxBet : MonoBehaviour {

	[HideInInspector]
	public PanelTaiXiuMini mPanelTxMini;

	private bool mIsTai;
	private long mBalance;
	private long mKoinBet;

	public void SetTai(bool isTai)
	{
		mIsTai = isTai;
	}

	/// <summary>
	/// Opens the box with an empty bet; balance is the koin in the tài xỉu account.
	/// </summary>
	public void SetInfo(long balance)
	{
		mBalance = balance;
		mKoinBet = 0;
		ShowKoinBet();
	}

	public void ButtonKoin1KClick()
	{
		AddKoinBet(1000);
	}

	public void ButtonKoin10KClick()
	{
		AddKoinBet(10000);
	}

	public void ButtonKoin100KClick()
	{
		AddKoinBet(100000);
	}

	public void ButtonKoin1MClick()
	{
		AddKoinBet(1000000);
	}

	public void ButtonAllInClick()
	{
		AddKoinBet(mBalance);
	}

	public void ButtonCancelClick()
	{
		mKoinBet = 0;
		ShowKoinBet();
	}

	public void ButtonBetClick()
	{
		if (mKoinBet > 0)
		{
			if (mIsTai)
			{
				RallatorContext.GetInstance().session.TaiXiuMiniBetTai(mKoinBet);
			}
			else
			{
				RallatorContext.GetInstance().session.TaiXiuMiniBetXiu(mKoinBet);
			}
		}
		gameObject.SetActive(false);
	}

	private void AddKoinBet(long koin)
	{
		mKoinBet += koin;
		if (mKoinBet > mBalance)
		{
			mKoinBet = mBalance;
		}
		ShowKoinBet();
	}

	private void ShowKoinBet()
	{
		transform.Find("LabelKoin").GetComponent<UILabel>().text = RallatorUtil.FormatCurrency(mKoinBet);
	}
}
