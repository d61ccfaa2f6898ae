/*
 * Builds rows of NGUI action buttons from ActionItem lists, stores each row under a group id, and
 * shows one group at a time. AddActionGroup creates every button hidden, and SetActiveGroup later
 * hides the current group's buttons and shows the requested group's. The lookup methods change
 * buttons by group id plus action id. RefreshGrpBtnWaitingTurn works on this object's children by
 * fixed child index and reads the scene's GameXito state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActionButtonGroup : MonoBehaviour
{
	public const int WIDTH_BTN = 150 + 24;
    public const int WIDTH_CHECK_BTN = 225;
	public const int HEIGHT_BTN = 72 + 2;
	/// <summary>
	/// Added after every button, checked or not, both when summing the row width and when advancing
	/// x, so the two stay in step.
	/// </summary>
	private const int BTN_SPACING = 16 + 24;
	private const int BTN_BOTTOM_PADDING = 5;
	public string SceneActiveChangeBtn = "SceneGame4";
	/// <summary>
	/// Values compared with RemoteConfigDataFake.GameActiveName; a match turns off the swapped
	/// layout in AddActionGroup.
	/// </summary>
	public string[] SceneActiveNotChangeBtn = new[] { "solophom", "phom" };
	/// <summary>
	/// Maps group id to its List&lt;GameObject&gt;; an unknown id reads as null, which every lookup
	/// method treats as nothing to do.
	/// </summary>
	private Hashtable htbActionGroup = new Hashtable();
	/// <summary>
	/// -1 means no group is shown yet.
	/// </summary>
	public int mCurrentGroup = -1;

	void Start()
	{
	}

	/// <summary>
	/// Lays out one row and registers it; the buttons stay inactive until SetActiveGroup shows this
	/// groupId.
	/// </summary>
	public void AddActionGroup(int groupId, List<ActionItem> lstAction, ButtonBaseCallback callback, bool isActionWatting=false)
	{
		float panelWidth = 640f;
		float panelHeight = 640f * UICamera.mainCamera.aspect;

		int numBtn = lstAction.Count;

		// With HEIGHT_BTN 74 (integer half 37): -320 + 5 + 37 = -278.
		float startY = -panelWidth / 2f + BTN_BOTTOM_PADDING + ActionButtonGroup.HEIGHT_BTN/2;

		// With aspect 16/9, panelHeight is about 1137.8, so startX is about 568.9 + 87 = 655.9
		// before the shift below.
		float startX = panelHeight / 2f + WIDTH_BTN / 2;

		float sumX = 0;
		// Each normal button takes 174 + 40 = 214 and each checked button 225 + 40 = 265.
		foreach (ActionItem actionItem in lstAction)
		{
			if (!actionItem.isCheckedButton)
			{
				sumX += ActionButtonGroup.WIDTH_BTN;
				sumX += ActionButtonGroup.BTN_SPACING;
			}
			else
			{
				sumX += ActionButtonGroup.WIDTH_CHECK_BTN;
				sumX += ActionButtonGroup.BTN_SPACING;
			}
		}

		// Two normal and one checked button give sumX 693, so startX is about 655.9 - 693 - 10 =
		// -47.1. After the loop x ends at the unshifted value minus 10.
		startX = startX - sumX - 10f;

		List<GameObject> lstBtn = new List<GameObject>();

		float x;
		x = startX;
		int wBtn = WIDTH_BTN;
		
		foreach (ActionItem actionItem in lstAction)
		{
			Object btnObj;
			if (!actionItem.isCheckedButton)
			{
				if (!isActionWatting)
				{
					btnObj = Resources.Load("ButtonAction", typeof(Object));
				}
				else
				{
					btnObj = Resources.Load("ButtonActionWaiting", typeof(Object));
				}

				wBtn = WIDTH_BTN;
			}
			else
			{
				btnObj = Resources.Load("ButtonCheckAction", typeof(Object));
				wBtn = WIDTH_CHECK_BTN;
			}

			GameObject btnGO = NGUITools.AddChild(gameObject, (GameObject) btnObj);
			ButtonBaseScript btnBase = btnGO.GetComponent<ButtonBaseScript>();
			btnBase.buttonId = actionItem.actionId;
			btnBase.SetLabel(actionItem.actionName);
			btnBase.SetTextValue(string.Empty);
			btnBase.callback = callback;
			btnBase.btnPlayWatting = isActionWatting;

			// This flag does not depend on the item, so it is the same for every button in the
			// row.
			bool changedBtn = CommonPreference.GetInstance().GetChangedBtnInGame()
				&& SceneManager.GetActiveScene().name == SceneActiveChangeBtn
				&& !CheckSceneActive(SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GameActiveName);

			if (changedBtn)
			{
				// Only the two named labels move: one to the first slot, the other to the second
				// slot measured with its own width. Any other label keeps its running x.
				switch (actionItem.actionName)
				{
					case "Bỏ lượt":
						btnBase.SetPostion(new Vector2(startX + BTN_SPACING + wBtn, startY));
						break;
					case "Đánh bài":
						btnBase.SetPostion(new Vector2(startX, startY));
						break;
					default:
						btnBase.SetPostion(new Vector2(x, startY));
						break;
				}
			}
			else
			{
				btnBase.SetPostion(new Vector2(x, startY));
				// SetUpData runs only in this branch, not in the swapped layout.
				btnBase.SetUpData();
			}

			// Advances by this button's own width, matching how sumX was built.
			x += BTN_SPACING + wBtn;
			btnGO.SetActive(false);
			lstBtn.Add(btnGO);
		}

		// Hashtable.Add throws if groupId is already registered.
		htbActionGroup.Add(groupId, lstBtn);
	}

	bool CheckSceneActive(string valuename)
	{
		for (int i = 0; i < SceneActiveNotChangeBtn.Length; i++)
		{
			if (valuename == SceneActiveNotChangeBtn[i])
			{
				return true;
			}
		}

		return false;
	}

	public void ChangeActionLabel(int groupId, int actionId, string value, string valueBet = "")
	{
		List<GameObject> lst = (List<GameObject>) htbActionGroup[groupId];
		if (null == lst)
			return;

		// Every button with a matching id is changed, not just the first.
		foreach (GameObject go in lst)
		{
			ButtonBaseScript btnBase = go.GetComponent<ButtonBaseScript>();
			if (btnBase.buttonId == actionId)
			{
				btnBase.SetLabel(value);
				btnBase.SetTextValue(valueBet);
			}
		}
	}

	public void ChangeBgrButton(int groupId, int actionId, string spriteName)
	{
		List<GameObject> lst = (List<GameObject>) htbActionGroup[groupId];
		if (null == lst)
			return;

		foreach (GameObject go in lst)
		{
			ButtonBaseScript btnBase = go.GetComponent<ButtonBaseScript>();
			if (btnBase.buttonId == actionId)
			{
				btnBase.SetBackground(spriteName);
			}
		}
	}

	public void EnbaleButton(int groupId, int actionId, bool enable)
	{
		List<GameObject> lst = (List<GameObject>) htbActionGroup[groupId];
		if (null == lst)
			return;

		foreach (GameObject go in lst)
		{
			ButtonBaseScript btnBase = go.GetComponent<ButtonBaseScript>();
			if (btnBase.buttonId == actionId)
			{
				btnBase.SetEnable(enable);
			}
		}
	}

	public void FocusAction(int groupId, int actionId)
	{
		List<GameObject> lst = (List<GameObject>) htbActionGroup[groupId];
		if (null == lst)
			return;

		foreach (GameObject go in lst)
		{
			ButtonBaseScript btnBase = go.GetComponent<ButtonBaseScript>();
			if (btnBase.buttonId == actionId)
			{
				btnBase.SetFocus(true);
			}
		}
	}

	public void UnFocusAction(int groupId)
	{
		List<GameObject> lst = (List<GameObject>) htbActionGroup[groupId];
		if (null == lst)
			return;

		foreach (GameObject go in lst)
		{
			ButtonBaseScript btnBase = go.GetComponent<ButtonBaseScript>();
			btnBase.SetFocus(false);
		}
	}

	/// <summary>
	/// Children 0 to 2 are never touched. Index 3 and above are treated as the turn buttons.
	/// </summary>
	public void RefreshGrpBtnWaitingTurn(bool value, int id = 100)
	{
		GameXito gameXito = FindObjectOfType<GameXito>();
		Debug.Log("RefreshBtnGroup");
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			if (i >= 3)
			{
				gameObject.transform.GetChild(i).GetComponent<ButtonBaseScript>().SetFocusBtnForeTurn(false, gameXito.IdBtnChose);
			}
		}

		if (!gameXito.isPlay)
		{
			return;
		}

		// With no bet, child 3 moves to child 5's position and children 4 and 5 get
		// DisableBtn(false). Otherwise child 3 returns to the position GetPosOld reports.
		if (gameXito.mCurrentBet == 0)
		{
			gameObject.transform.GetChild(3).GetComponent<ButtonBaseScript>().SetPostion(gameObject.transform.GetChild(5).GetComponent<ButtonBaseScript>().GetPosition());
			gameObject.transform.GetChild(4).GetComponent<ButtonBaseScript>().DisableBtn(false);
			gameObject.transform.GetChild(5).GetComponent<ButtonBaseScript>().DisableBtn(false);
		}
		else
		{
			gameObject.transform.GetChild(3).GetComponent<ButtonBaseScript>()
				.SetPostion(gameObject.transform.GetChild(3).GetComponent<ButtonBaseScript>().GetPosOld());
		}

		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			if (i >= 3)
			{
				if (value)
				{
					if (gameXito.mCurrentBet > 0)
					{
						gameObject.transform.GetChild(i).GetComponent<ButtonBaseScript>().SetFocusBtnForeTurn(value, gameXito.IdBtnChose);
					}
					else
					{
						// value true and a bet above zero focuses every child from index 3. With
						// no bet, only children 3 and 6 are focused. value false unfocuses them
						// all.
						gameObject.transform.GetChild(i).GetComponent<ButtonBaseScript>().SetFocusBtnForeTurn(i==3|| i == 6 ? true : false, gameXito.IdBtnChose);
					}
				}
				else
				{
					gameObject.transform.GetChild(i).GetComponent<ButtonBaseScript>().SetFocusBtnForeTurn(value, gameXito.IdBtnChose);
				}
			}
		}
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	/// <summary>
	/// value only picks the refresh call below. The group switch that follows happens whatever
	/// value is.
	/// </summary>
	public void SetActiveGroup(int groupId, bool value = true)
	{
		// The GameXito lookup in the next branch runs only when groupId is not 0 and value is
		// false, because of short-circuiting.
		if (!value && groupId == 0)
		{
			RefreshGrpBtnWaitingTurn(false);
		}
		else if (groupId != 0 && !value && FindObjectOfType<GameXito>().isPlay)
		{
			RefreshGrpBtnWaitingTurn(true);
		}

		// The refresh above still runs when the same group is requested again.
		if (groupId == mCurrentGroup)
			return;

		if (mCurrentGroup >= 0)
		{
			List<GameObject> lst = (List<GameObject>) htbActionGroup[mCurrentGroup];
			if (null != lst)
			{
				foreach (GameObject go in lst)
				{
					go.SetActive(false);
				}
			}
		}

		mCurrentGroup = groupId;

		// A negative groupId hides the current group and shows none.
		if (mCurrentGroup >= 0)
		{
			List<GameObject> lst = (List<GameObject>) htbActionGroup[mCurrentGroup];
			if (null != lst)
			{
				foreach (GameObject go in lst)
				{
					go.SetActive(true);
				}
			}
		}
	}
}
