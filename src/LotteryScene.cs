/*
 * Drives a lottery results screen: on start it binds eight result cells, clears them and asks the
 * session for results, then reacts to server replies routed through OnDispatch. Event 411 fills
 * the date labels, navigation buttons, bet limits and win rates, and splits the flat result
 * strings into the cells. The prev and next buttons re-request results for the neighbouring dates
 * stored from that reply. Top, bet and history panels are built under UI Root from Resources
 * prefabs; the top panel is kept in mGoPanelTop so event 412 can fill it, and the bet panel in
 * mGoPanelBet so event 413 can destroy it.
 */
using System.Collections.Generic;
using rallator.proto;
using UnityEngine;
using Object = UnityEngine.Object;

public class LotteryScene : BaseScene
{
	/// <summary>
	/// Filled in Start with CellLotteryResult1 to 8 in prize order, so an index here matches
	/// lstPrizeTitle and the order of prize groups in event 411.
	/// </summary>
	[HideInInspector] public List<GameObject> mLstGoResult;
	public UILabel mLblPrevDay;
	public UILabel mLblNextDay;
	public UILabel mLblToday;

	public GameObject mBtnGoNext;
	public GameObject mBtnGoPrev;
	public GameObject mBtnGetReward;
	public GameObject mBtnBet;
	public GameObject mGroupResults;
	public GameObject mGoLblNoResult;

	private GameObject mGoPanelTop;
	private GameObject mGoPanelBet;

	/// <summary>
	/// Date strings from the last 411 reply, empty until then; an empty neighbour date hides its
	/// navigation button.
	/// </summary>
	private string mStrToday = string.Empty;
	private string mStrYesterday = string.Empty;
	private string mStrTommorow = string.Empty;

	/// <summary>
	/// Eight titles, one per result cell; index 0 goes to the cell marked as first in SetTitle.
	/// </summary>
	private List<string> lstPrizeTitle = new List<string>() {
		"Giải đặc biệt",
		"Giải nhất",
		"Giải nhì",
		"Giải ba",
		"Giải bốn",
		"Giải năm",
		"Giải sáu",
		"Giải bảy"
	};

	//gia tri cua cac bang
	private long koinStartLo = 1000;
	/// <summary>
	/// Defaults handed to the bet panel until a 411 reply overwrites them with server values.
	/// </summary>
	private long koinStartDe = 2000;
	private float rateWinLo = 2;
	private float rateWinLoXien2 = 2;
	private float rateWinLoXien3 = 3;
	private float rateWinLoXien4 = 4;
	private float rateWinDe = 5;
	private float rateWin3Cang = 6;

	public override void Start() {
		base.Start();

		RallatorContext.GetInstance().currentGameCode = "xoso";

		// Each of the eight named cells must exist in the scene, since Find returns null for a
		// missing one and the next call would then throw.
		for (int i = 1; i <= 8; i++) {
			GameObject goCell = GameObject.Find("CellLotteryResult" + i);
			goCell.GetComponent<CellLotteryResult>().SetTitle(lstPrizeTitle[i - 1], i == 1);
			mLstGoResult.Add(goCell);
		}
		// Results group, no-result label and bet button stay hidden until the first 411 reply
		// decides what to show.
		Clear();
		mGroupResults.SetActive(false);
		mGoLblNoResult.SetActive(false);
		mBtnBet.SetActive(false);

		// Asked with an empty date, unlike the navigation buttons, which pass a stored date; the
		// reply comes back as event 411.
		RallatorContext.GetInstance().session.LotteryGetResult(string.Empty);
	}

	public void Clear() {
		mLblPrevDay.text = string.Empty;
		mLblNextDay.text = string.Empty;
		mLblToday.text = string.Empty;
		foreach (GameObject go in mLstGoResult) {
			CellLotteryResult cell = go.GetComponent<CellLotteryResult>();
			if (cell != null) {
				cell.Clear();
			}
		}
	}

	public void ButtonGoNextClick() {
		// Sends the date from the last 411 reply; the button is hidden when that string is empty.
		RallatorContext.GetInstance().session.LotteryGetResult(mStrTommorow);
	}

	public void ButtonGoPrevClick() {
		RallatorContext.GetInstance().session.LotteryGetResult(mStrYesterday);
	}

	public void ButtonBackClick() {
		Application.LoadLevel("SceneGames");
	}

	public void ButtonGameHelpClick() {
		RallatorContext.GetInstance().session.RequestHelp("xoso");
	}

	public void ButtonTopClick() {
		GameObject goRootUI = GameObject.Find("UI Root");
		Object prefabTopUI = Resources.Load("Lottery/PanelTopLottery", typeof(Object));
		// Each click adds a new panel instance and the field keeps only the latest one, which
		// event 412 later fills.
		mGoPanelTop = NGUITools.AddChild(goRootUI, (GameObject)prefabTopUI);
		PanelTopLottery pnTopLot = mGoPanelTop.GetComponent<PanelTopLottery>();
		pnTopLot.SetTopDate(mStrToday);
	}

	public void ButtonHistoryClick() {
		// The loading box covers the wait for the history reply, event 415.
		ShowDelayLoadingBox(1);
		RallatorContext.GetInstance().session.LotteryGetHistory();
	}

	public void ButtonGetRewardClick() {
		ShowDelayLoadingBox(1);
		RallatorContext.GetInstance().session.LotteryGetReward();
	}

	public void ButtonBetClick() {
		GameObject goRootUI = GameObject.Find("UI Root");
		Object prefabBetUI = Resources.Load("Lottery/PanelBetLottery", typeof(Object));
		mGoPanelBet = NGUITools.AddChild(goRootUI, (GameObject)prefabBetUI);

		PanelBetLottery panel = mGoPanelBet.GetComponent<PanelBetLottery>();
		// Passes whatever values the last 411 reply left, or the defaults if none has arrived.
		panel.SetStartKoinAndWinRate(koinStartLo, koinStartDe, rateWinLo, rateWinLoXien2, rateWinLoXien3, rateWinLoXien4,
			rateWinDe, rateWin3Cang);
	}

	public override void OnDispatch(KEvent kEvent) {
		base.OnDispatch(kEvent);

		switch (kEvent.eventId) {
			// History comes as pairs: ints gold and masterGold and strings text and date per
			// entry, so the entry count is half the int count; 6 ints give 3 entries reading
			// strings 0 to 5.
			case 415: {
					CommonVectorValue protoValue = (CommonVectorValue)kEvent.dataObject;
					List<string> lstStr = protoValue.lstStringValue;
					List<long> lstInt = protoValue.lstIntValue;
					int maxLen = lstInt.Count / 2;
					List<PanelHistoryLottery.HistoryLottery> lstData =
						new List<PanelHistoryLottery.HistoryLottery>();
					for (int idx = 0; idx < maxLen; idx++) {
						long gold = lstInt[idx * 2];
						long masterGold = lstInt[idx * 2 + 1];
						string txt = lstStr[idx * 2];
						string date = lstStr[idx * 2 + 1];
						PanelHistoryLottery.HistoryLottery objHist = new PanelHistoryLottery.HistoryLottery(txt, date,
							gold, masterGold);
						lstData.Add(objHist);
					}
					if (maxLen == 0) {
						ShowToastMessage("Bạn không có lịch sử đặt xổ số");
					} else {
						GameObject goRootUI = GameObject.Find("UI Root");
						Object prefabHistoryUI = Resources.Load("Lottery/PanelHistoryLottery", typeof(Object));
						GameObject goHistory = NGUITools.AddChild(goRootUI, (GameObject)prefabHistoryUI);
						PanelHistoryLottery panel = goHistory.GetComponent<PanelHistoryLottery>();
						panel.ShowData(lstData);
					}
					break;
				}
			// Bet reply: the first int becomes the balance and the first string is shown, then any
			// open bet panel is closed.
			case 413: {
					CommonVectorValue protoValue = (CommonVectorValue)kEvent.dataObject;
					List<string> lstStr = protoValue.lstStringValue;
					List<long> lstInt = protoValue.lstIntValue;
					long masterGold = lstInt[0];
					string mess = lstStr[0];
					RallatorContext.GetInstance().balance = masterGold;
					ShowMessageBox(mess);
					if (mGoPanelBet != null) {
						Destroy(mGoPanelBet);
						mGoPanelBet = null;
					}
					break;
				}
			// Reward reply: ints hold balance then reward; the reward button is hidden once
			// claimed.
			case 414: {
					CommonVectorValue protoValue = (CommonVectorValue)kEvent.dataObject;
					List<string> lstStr = protoValue.lstStringValue;
					List<long> lstInt = protoValue.lstIntValue;
					string mess = lstStr[0];
					long masterGold = lstInt[0];
					long goldReward = lstInt[1];
					ShowMessageBox(mess);
					RallatorContext.GetInstance().balance = masterGold;
					mBtnGetReward.SetActive(false);

					break;
				}
			// One int per row; names and addresses sit at strings 1+3*idx and 2+3*idx, so string 0
			// and every third after are skipped. With 2 ints, strings 1, 2 and 4, 5 are read, and
			// ranks are "1" and "2".
			case 412: {
					CommonVectorValue protoValue = (CommonVectorValue)kEvent.dataObject;
					List<string> lstStr = protoValue.lstStringValue;
					List<long> lstInt = protoValue.lstIntValue;
					int maxLen = lstInt.Count;
					List<PanelTopLottery.LogLottery> lstData = new List<PanelTopLottery.LogLottery>();
					for (int idx = 0; idx < maxLen; idx++) {
						long gold = lstInt[idx];
						string txtName = lstStr[1 + idx * 3];
						string txtAddr = lstStr[1 + idx * 3 + 1];
						PanelTopLottery.LogLottery objLog = new PanelTopLottery.LogLottery(
							(idx + 1) + string.Empty, txtName, txtAddr, gold);
						lstData.Add(objLog);
					}
					// Relies on ButtonTopClick having created the panel before this reply arrives.
					mGoPanelTop.GetComponent<PanelTopLottery>().LoadListTop(lstData);
					break;
				}
			case 411: {
					// Cells and labels are wiped first so a day with fewer prizes shows no
					// leftovers.
					Clear();
					CommonVectorValue protoValue = (CommonVectorValue)kEvent.dataObject;
					List<string> lstString = protoValue.lstStringValue;
					List<long> lstInt = protoValue.lstIntValue;

					RallatorUtil.PrintListLong(lstInt);
					Debug.Log("----- size lst str: " + lstString.Count);
					RallatorUtil.PrintListString(lstString);

					bool isCanSendBet = (lstInt[0] == 1);
					mBtnBet.SetActive(true);
					// Int layout: 0 bet flag, 1 and 2 start koin, 3 over 4 the lo rate, 5 to 9
					// whole-number rates.
					koinStartLo = lstInt[1];
					koinStartDe = lstInt[2];
					// Multiplying by 1f forces float division, so 19 and 10 give 1.9 instead of 1.
					rateWinLo = lstInt[3] * 1f / lstInt[4];
					rateWinLoXien2 = lstInt[5];
					rateWinLoXien3 = lstInt[6];
					rateWinLoXien4 = lstInt[7];
					rateWinDe = lstInt[8];
					rateWin3Cang = lstInt[9];

					// The first three strings are always the three dates; results start at index
					// 3.
					mStrYesterday = lstString[0];
					mStrToday = lstString[1];
					mStrTommorow = lstString[2];

					mLblPrevDay.text = mStrYesterday;
					mLblToday.text = mStrToday;
					mLblNextDay.text = mStrTommorow;

					mBtnGoPrev.SetActive(!(mStrYesterday.Equals(string.Empty)));
					mBtnGoNext.SetActive(!(mStrTommorow.Equals(string.Empty)));

					if (lstString.Count > 3) {
						// co du lieu
						int idResult = 0;
						string strResult = string.Empty;
						// Values join with " - " until "-1" or the last string closes a prize
						// group; for strings "12", "34", "-1", "56" cell 0 gets "12 - 34" and cell
						// 1 gets "56".
						for (int r = 3; r < lstString.Count; r++) {
							string val = lstString[r];
							if (!(val.Equals("-1"))) {
								strResult += val + " - ";
							}

							if (val.Equals("-1") || r == (lstString.Count - 1)) {
								//het ket qua cua 1 giai
								CellLotteryResult cellLot = mLstGoResult[idResult].GetComponent<CellLotteryResult>();
								// Length above 3 skips a group with no numbers, leaving that cell
								// cleared but still advancing idResult; cutting 3 characters drops
								// the trailing " - ".
								if (cellLot != null && strResult.Length > 3) {
									strResult = strResult.Substring(0, strResult.Length - 3);
									cellLot.SetResult(strResult);
								}

								idResult++;
								strResult = string.Empty;
								// Stops once all eight cells are filled, ignoring further groups.
								if (idResult > mLstGoResult.Count - 1) {
									break;
								}
							}
						}
						mGroupResults.SetActive(true);
						mGoLblNoResult.SetActive(false);

					} else {
						// khong co du liu
						mGroupResults.SetActive(false);
						mGoLblNoResult.SetActive(true);
					}

					break;
				}

				// Help reply for ButtonGameHelpClick; the text is shown in the game help box.
				case 345:
				CommonString protoString = (CommonString)(kEvent.dataObject);
				string mHelp = protoString.value;
				Debug.Log("Help=" + mHelp);
				ShowGameHelpBox(mHelp);
				break;
		}
	}
}
