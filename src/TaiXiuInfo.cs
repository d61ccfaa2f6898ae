/*
 * Shows one betting side with its player count, the player's own bet and the total bet. The
 * player's amount counts up: AddPrivateKoin sets a target and a per-second step, and Update
 * advances toward the target over about 0.5 s. SetData fits server values into this count-up. The
 * total is taken from the server only on the first SetData call; after that it changes through
 * AddTotalKoin, and SetKoinServerBeforeShaking copies in the latest server total. Update also
 * blinks the frame.
 */
using UnityEngine;


public class TaiXiuInfo : MonoBehaviour {

	public GameObject mGoSpriteTai;
	public GameObject mGoSpriteXiu;
	public UILabel mLblKoinPlayer;
	public UILabel mLblKoinTotal;
	public UILabel mLblNumPlayer;
	public GameObject mGoFrame;
	
	public PanelTaiXiuMini mPanelTx;
	
	public const int TYPE_TAI = 1;
	public const int TYPE_XIU = 2;
	private int mType = TYPE_TAI;
	
	public GameObject mGoBtnBet;

	private bool mFirstSetData = false;

	/// <summary>
	/// Last total reported by the server, kept apart from the displayed mTotalKoin.
	/// </summary>
	private long mKoinTotalServer = 0;
	
	private long mTotalKoin = 0;
	private long mPrivateKoin = 0;

	/// <summary>
	/// Target of the count-up; while mPrivateKoin is below it, Update keeps advancing.
	/// </summary>
	private long mPrivateKoinRunTo = 0;
	/// <summary>
	/// Amount added per second during the count-up.
	/// </summary>
	private long mPrivateKoinStep = 0;
	private const float TIME_RUN_KOIN = 0.5f;

	private bool mOnBlink = false;
	private float mCountTime = 0;
	private int mCountBlink = 0;
	private const float BLINK_INTERVAL = 0.15f;

	// Use this for initialization
	void Start () {
		
	}

	public void SetDataOld(int numPlayer, long koinPlayerBet, long koinTotal)
	{
		mKoinTotalServer = koinTotal;
		mLblNumPlayer.text = "(" + numPlayer + ")";

		// ==> User don wasn't present on UI => run-to koin
		if (koinPlayerBet > mPrivateKoinRunTo)
		{
			// Adds the difference from the amount currently shown.
			long addKoin = koinPlayerBet - mPrivateKoin;
			AddPrivateKoin(addKoin);
		}
		else if (mPrivateKoin >= mPrivateKoinRunTo)
		{
			mPrivateKoin = koinPlayerBet;
			mPrivateKoinRunTo = koinPlayerBet;
			string KoinUser = RallatorUtil.FormatCurrency(koinPlayerBet);
			mLblKoinPlayer.text = KoinUser;
		}

		// ==> Update tong so tien so bet vao khu vuc cuoc
		mTotalKoin = koinTotal;

		SetTotalKoinText(mTotalKoin);
	}

	public void SetData(int numPlayer, long koinPlayerBet, long koinTotal)
	{
		mKoinTotalServer = koinTotal;
		mLblNumPlayer.text = "(" + numPlayer + ")";
		
		// ==> User don wasn't present on UI => run-to koin
		if (koinPlayerBet > mPrivateKoinRunTo)
		{
			// The larger of the shown amount and the target is subtracted, so an amount already
			// scheduled is not added twice. Example: shown 200, target 1000, server 1500 gives an
			// addition of 500, and the new target is 1500.
			long addKoin = koinPlayerBet - System.Math.Max(mPrivateKoin, mPrivateKoinRunTo);
			AddPrivateKoin(addKoin);
		}
		
		// ==> Update koin of user on table
		// Update also when nhan ket qua
		else if (mPrivateKoin >= mPrivateKoinRunTo)
		{
			mPrivateKoin = koinPlayerBet;
			mPrivateKoinRunTo = koinPlayerBet;
			string KoinUser = RallatorUtil.FormatCurrency(koinPlayerBet);
			mLblKoinPlayer.text = KoinUser;
		}
		
		// ==> Update tong so tien so bet vao khu vuc cuoc
		if (!mFirstSetData)
		{
			mTotalKoin = koinTotal;
			SetTotalKoinText(mTotalKoin);
		}
		mFirstSetData = true;
	}

	public void AddTotalKoin(long koin)
	{
		mTotalKoin += koin;
		SetTotalKoinText(mTotalKoin);
	}

	public void SetTotalKoinText(long koin)
	{
		string totalKoinBet = string.Empty;
		// The stored total chooses the format: below 1,000,000 it uses FormatCurrency, otherwise
		// FormatCurrencyToK.
		if (mTotalKoin < 1000000)
		{
			totalKoinBet = RallatorUtil.FormatCurrency(koin);
		}
		else
		{
			totalKoinBet = RallatorUtil.FormatCurrencyToK(koin);
		}
		
		mLblKoinTotal.text = totalKoinBet;
	}

	public void AddPrivateKoin(long koin)
	{
		
		// A running count-up jumps straight to its target before the new amount is added.
		if (mPrivateKoin < mPrivateKoinRunTo)
		{
			mPrivateKoin = mPrivateKoinRunTo;
		}

		// Amounts under 100, such as 50, are added and shown at once with no count-up.
		if (koin < 100)
		{
			mPrivateKoin += koin;
			string KoinUser = RallatorUtil.FormatCurrency(mPrivateKoin);
			mLblKoinPlayer.text = KoinUser;
			return;
		}

		mPrivateKoinRunTo = mPrivateKoin + koin;
		// Example: adding 1000 gives a step of 2000 per second, so the target is reached in about
		// 0.5 s.
		mPrivateKoinStep = (long)(koin/TIME_RUN_KOIN);
	}
	
	public void Reset()
	{
		mLblNumPlayer.text = "(0)";
		mLblKoinTotal.text = "0";
		mLblKoinPlayer.text = "0";
		mTotalKoin = 0;
		mPrivateKoin = 0 ;
		mPrivateKoinRunTo = 0;
		mOnBlink = false;
		mGoFrame.SetActive(false);
	}
	
	public void SetTai()
	{
		mType = TYPE_TAI;
		mGoSpriteTai.SetActive(true);
		mGoSpriteXiu.SetActive(false);
	}
	
	public void SetXiu()
	{
		mType = TYPE_XIU;
		mGoSpriteTai.SetActive(false);
		mGoSpriteXiu.SetActive(true);
	}

	public void BlinkGoldFrame()
	{
		mOnBlink = true;
		mCountTime = 0f;
		mCountBlink = 0;
	}

	public void ButtonBetClick()
	{
		if (mPanelTx != null)
		{
			// Any type other than TYPE_TAI is routed to the xiu bet.
			if (mType == TYPE_TAI)
				mPanelTx.BetTaiClick();
			else 
				mPanelTx.BetXiuClick();
		}
	}
	
	public void HideButtonBet()
	{
		mGoBtnBet.SetActive(false);
	}

	public void SetKoinServerBeforeShaking()
	{
		// Replaces the client total with the last server total when they differ.
		if (mTotalKoin != mKoinTotalServer)
		{
			Debug.Log ("------- Koin server != koin client:" + mKoinTotalServer + "/" + mTotalKoin);
			mTotalKoin = mKoinTotalServer;
			SetTotalKoinText(mTotalKoin);
		}
		else{
			Debug.Log ("------- Koin server = koin client");
		}
	}

	public void ShowButtonBet()
	{
		mGoFrame.SetActive(false);
		mGoBtnBet.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {

		// ==> Call koin client to run-to
		if (mPrivateKoin < mPrivateKoinRunTo)
		{
			// The step is truncated to a whole number per frame: 2000 per second at a 0.016 s
			// frame adds 32. The result is clamped so it never passes the target.
			mPrivateKoin += (long)(mPrivateKoinStep*Time.deltaTime);
			if (mPrivateKoin > mPrivateKoinRunTo)
				mPrivateKoin = mPrivateKoinRunTo;
			{
				string KoinUser = RallatorUtil.FormatCurrency(mPrivateKoin);
				mLblKoinPlayer.text = KoinUser;
			}
		}

		// ==> Blink gold
		if (mOnBlink)
		{
			// mCountBlink counts toggles, one about every 0.15 s. After 21 toggles, roughly 3.2 s,
			// the blink stops and leaves the frame visible.
			if (mCountBlink > 20)
			{
				mOnBlink = false;
				mGoFrame.SetActive(true);
				return;
			}
			
			mCountTime += Time.deltaTime;
			if (mCountTime > BLINK_INTERVAL)
			{
				if (mGoFrame.activeSelf)
				{
					mGoFrame.SetActive(false);
				}
				else{
					mGoFrame.SetActive(true);
				}
				mCountTime = 0f;
				mCountBlink += 1;
			}
		}
	}
}
