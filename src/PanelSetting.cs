/*
 * Settings panel with five ButtonToggle checkboxes. Start binds each one to ButtonToggleClick with
 * its own integer tag and sets it from CommonPreference. A click flips the toggle and saves the
 * new value. Some toggles do more: the message toggle sends a block flag to the server, the
 * mini-game toggle shows or hides its icon, and the button-change toggle swaps two preview images.
 * In SceneGame4 that last toggle also moves the real action buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelSetting : MonoBehaviour {

	private GameObject goSound;
	private GameObject goVib;
	private GameObject goReceive;

	/// <summary>
	/// These tags are passed to SetSprite and cast back in ButtonToggleClick to tell the toggles
	/// apart, so each must be unique.
	/// </summary>
	private const int TOGGLE_SOUND = 1;
	private const int TOGGLE_VIBRATION = 2;
	private const int TOGGLE_MESSAGE = 3;
	private const int TOGGLE_TX_MINI = 4;
	private const int TOGGLE_BTN_CHANGE = 5;

	public GameObject mGoToggleSound;
	public GameObject mGoToggleVibration;
	public GameObject mGoToggleMessage;
	public GameObject mLblVibration;
	public GameObject mBtnChangeInGame;
	public GameObject mGoToggleTxMini;

	public GameObject DanhBai;
	public GameObject Boluot;
	Vector3 oldPosImgDanhBai;
	Vector3 oldPosImgBoLuot;
	/// <summary>
	/// RefreshUI does not move the in-game action buttons when the current game's name is in this
	/// list.
	/// </summary>
	public string[] SceneActiveNotChangeBtn = new string[] { "solophom" ,"phom"};

	[SerializeField]
	private UIButtonController BtnClosePanel;
	// Use this for initialization
	void Start () {
		// These positions are captured once, before any swap, so RefreshUI always swaps between
		// the original spots and cannot drift.
		oldPosImgBoLuot = Boluot.transform.localPosition;
		oldPosImgDanhBai = DanhBai.transform.localPosition;
		ButtonToggle goSound = mGoToggleSound.GetComponent<ButtonToggle> ();
		goSound.SetSprite ("checkbox_on", "checkbox_off", ButtonToggleClick, TOGGLE_SOUND);
		bool soundSetting = CommonPreference.GetInstance ().GetSoundSetting ();
		if (soundSetting) {
			goSound.SetOn ();
		} else {
			goSound.SetOff ();
		}

		ButtonToggle goVib = mGoToggleVibration.GetComponent<ButtonToggle> ();
		goVib.SetSprite ("checkbox_on", "checkbox_off", ButtonToggleClick, TOGGLE_VIBRATION);
		bool vibSetting = CommonPreference.GetInstance ().GetVibrationSetting ();
		if (vibSetting) {
			goVib.SetOn ();
			// The vibration value just read is saved again unchanged.
			CommonPreference.GetInstance ().SaveVibrationSetting (true);
		} else {
			goVib.SetOff ();
			CommonPreference.GetInstance ().SaveVibrationSetting (false);
		}

		ButtonToggle goReceive = mGoToggleMessage.GetComponent<ButtonToggle> ();
		goReceive.SetSprite ("checkbox_on", "checkbox_off", ButtonToggleClick, TOGGLE_MESSAGE);
		bool onlyFriendMsg = CommonPreference.GetInstance ().GetOnlyFriendMessage ();
		if (onlyFriendMsg) {
			goReceive.SetOn ();
		} else {
			goReceive.SetOff ();
		}

		ButtonToggle goTx = mGoToggleTxMini.GetComponent<ButtonToggle> ();
		goTx.SetSprite ("checkbox_on", "checkbox_off", ButtonToggleClick, TOGGLE_TX_MINI);
		bool txMini = CommonPreference.GetInstance ().GetShowTxMiniSetting ();
		if (txMini) {
			goTx.SetOn ();
			// Every time the panel opens, Start joins or leaves the mini-game on the session to
			// match the saved setting.
			BemContext.GetInstance ().session.TaixiuMiniJoin ();
		} else {
			goTx.SetOff ();
			BemContext.GetInstance ().session.TaiXiuMiniLeave ();
		}
		ButtonToggle goChange = mBtnChangeInGame.GetComponent<ButtonToggle> ();
		goChange.SetSprite("checkbox_on", "checkbox_off",ButtonToggleClick,TOGGLE_BTN_CHANGE);
		bool isCurrentPos = CommonPreference.GetInstance ().GetChangedBtnInGame ();
		if (isCurrentPos) {
			goChange.SetOn ();
		} else {
			goChange.SetOff ();
		}
		// Called without isClick, RefreshUI only places the preview images and never touches the
		// in-game buttons.
		RefreshUI (isCurrentPos);
	}
	private void RefreshUI(bool value,bool isClick =false)
	{
		// Width in UI units for a 640-unit-tall view. At a 16:9 aspect it is about 1137.8, so posX
		// is about 568.9 + 87 - 224 = 431.9.
		float dlgWidth = 640 * UICamera.mainCamera.aspect;
		float posX = dlgWidth / 2 + 87 - 224;
        if (value) {
			
			// When value is true, each image takes the other's original position.
			Boluot.transform.localPosition = oldPosImgDanhBai;
			DanhBai.transform.localPosition = oldPosImgBoLuot;

        }
		else
		{
			
			Boluot.transform.localPosition = oldPosImgBoLuot;
			DanhBai.transform.localPosition = oldPosImgDanhBai;
		}
		// The buttons move only on a user click, in scene SceneGame4, and when the current game
		// name is not in SceneActiveNotChangeBtn.
		if (SceneManager.GetActiveScene ().name == "SceneGame4" && isClick
        && !CheckSceneActive (SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GameActiveName))
		{
			ActionButtonGroup actionBtnGroup = FindObjectOfType<ActionButtonGroup>();
			for (int i = 0; i < actionBtnGroup.gameObject.transform.childCount; i++)
			{
                // Buttons are matched by their label text, and any other child is left alone. When
                // value is true, "Bỏ lượt" goes to posX and "Đánh bài" goes 214 units left of it.
                // When value is false, the two swap places.
                if (actionBtnGroup.gameObject.transform.GetChild (i).GetComponent<ButtonBaseScript> ().GetLabel () == "Bỏ lượt") 
				{
					actionBtnGroup.gameObject.transform.GetChild (i).GetComponent<ButtonBaseScript> ().SetPostion (value ? new Vector2 (posX, -278) : new Vector2 (posX - 214, -278));
				}
				else if(actionBtnGroup.gameObject.transform.GetChild (i).GetComponent<ButtonBaseScript> ().GetLabel () == "Đánh bài")
				{
					actionBtnGroup.gameObject.transform.GetChild (i).GetComponent<ButtonBaseScript> ().SetPostion (value ? new Vector2 (posX - 214, -278) : new Vector2 (posX, -278));
				}
			}	
		}
	}
	private bool CheckSceneActive(string valuename)
	{
		// The match is exact and case-sensitive against each listed name.
		for(int i =0;i<SceneActiveNotChangeBtn.Length;i++)
		{
			if (valuename == SceneActiveNotChangeBtn[i])
				return true;
		}
		return false;
	}
	public void ButtonToggleClick(object tag)
	{
		Debug.Log ("--------- Button toggle click");
		// The tag must be the boxed int that was given to SetSprite in Start.
		int curtag = (int)tag;
		if (curtag == TOGGLE_SOUND) {
			ButtonToggle goSound = mGoToggleSound.GetComponent<ButtonToggle> ();
			if (goSound.mOn) {
				goSound.SetOff ();
			} else {
				goSound.SetOn ();
			}

			CommonPreference.GetInstance ().SaveSoundSetting (goSound.mOn);

		} else if (curtag == TOGGLE_MESSAGE) {
			ButtonToggle goReceive = mGoToggleMessage.GetComponent<ButtonToggle> ();
			if (goReceive.mOn) {
				goReceive.SetOff ();
			} else {
				goReceive.SetOn ();
			}
			CommonPreference.GetInstance ().SaveOnlyFriendMessage (goReceive.mOn);
			// Sends 1 to the server when only-friend messages is on, and 0 when it is off.
			BemContext.GetInstance ().session.BlockMsg (goReceive.mOn ? 1 : 0);
		} else if (curtag == TOGGLE_VIBRATION) {
			ButtonToggle goVib = mGoToggleVibration.GetComponent<ButtonToggle> ();
			if (goVib.mOn) {
				goVib.SetOff ();
				CommonPreference.GetInstance ().SaveVibrationSetting (false);
			} else {
				goVib.SetOn ();
				CommonPreference.GetInstance ().SaveVibrationSetting (true);
			}

		}  else if (curtag == TOGGLE_TX_MINI) {
			ButtonToggle goTx = mGoToggleTxMini.GetComponent<ButtonToggle> ();
			if (goTx.mOn) {
				goTx.SetOff ();
			} else {
				goTx.SetOn ();
			}

			CommonPreference.GetInstance ().SaveShowTxMiniSetting (goTx.mOn);

			// This reads mCurrentScence without a null check, unlike the other panels.
			GameObject goIconTaixiu = BemContext.GetInstance ().mCurrentScence.mGoPanelIconTaiXiu;
			if (goIconTaixiu != null) {
				if (goTx.mOn) {
					goIconTaixiu.SetActive (true);
				} else {
					goIconTaixiu.SetActive (false);
				}
			}
		}else if (curtag == TOGGLE_BTN_CHANGE) {
			ButtonToggle goTx = mBtnChangeInGame.GetComponent<ButtonToggle> ();
			if (goTx.mOn) {
				goTx.SetOff ();
			} else {
				goTx.SetOn ();
			}
			// RefreshUI uses the new toggle state before it is saved, and isClick=true allows the
			// in-game buttons to move.
			RefreshUI(goTx.mOn,true);
			CommonPreference.GetInstance ().SaveChangeBtnInGame (goTx.mOn);
		}
	}

	public void ButtonCloseClick()
	{
		Destroy (gameObject);
	}

	public void clickOut()
	{
		
	}
}
