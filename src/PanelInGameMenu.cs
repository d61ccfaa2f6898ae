/*
 * A pop-up in-game menu that reports which button was pressed and then closes. On start it shows
 * or hides the transfer-notification badge from the shared RallatorContext count, and it may hide
 * menu items when koin transfer is turned off. Each button handler passes its id to the callback
 * and then destroys the panel. If no callback has been assigned, a click only closes the menu.
 * OutsideClick closes the menu without reporting any id.
 */
using UnityEngine;

public class PanelInGameMenu : MonoBehaviour {

	public const int BUTTON_BACK = 1;
	public const int BUTTON_SETTTING = 2;
	public const int BUTTON_HOME = 3;
	public const int BUTTON_FEEDBACK = 4;
	public const int BUTTON_TUTORIAL = 6;
	public const int BUTTON_NHAN_KOIN = 10;//trong mini-poker 30
	public const int BUTTON_RUT_KOIN = 11;//trong mini-poker 31
	public const int BUTTON_LOG = 12;

	/// <summary>
	/// The owner assigns this delegate after creating the panel and switches on the id it receives,
	/// so the constants above are its contract.
	/// </summary>
	public delegate void MenuClickDelegate(int menuId);
	public MenuClickDelegate callback;

	public UILabel mLblNotifyTranfer;
	public GameObject mGoNotifyTransfer;
	
	void Start () {
		// A count of zero or less hides the badge. Any positive count is shown as its decimal
		// text, for example 3 becomes "3".
		if (RallatorContext.GetInstance().numberNotifyTransfer <= 0) {
            if (mGoNotifyTransfer != null)
            {
                mGoNotifyTransfer.SetActive(false);
            }
        }
		else {
			if(mGoNotifyTransfer!=null){
				mGoNotifyTransfer.SetActive(true);
				mLblNotifyTranfer.text = RallatorContext.GetInstance().numberNotifyTransfer + "";
			}
		}
		MenuController menuController=GetComponent<MenuController>();
		// The same index is hidden twice, once per koin-transfer entry. MenuController is used
		// without a null check here, so this component needs one on the same object.
		if (RallatorUtil.IsHideKoinTransfer ()) {
			menuController.HideMenuItem(1);
			menuController.HideMenuItem(1);
		}
	}
	
	public void OutsideClick() {
		Destroy(this.gameObject);
	}

	public void ButtonBackClick() {
		if (callback != null) {
			callback(BUTTON_BACK);
		}
		// The callback runs first, and Unity defers Destroy to the end of the frame, so the
		// handler can still touch this panel during the call.
		Destroy(this.gameObject);
	}

	public void ButtonSettingClick() {
		if (callback != null) {
			callback(BUTTON_SETTTING);
		}
		Destroy(this.gameObject);
	}

	public void ButtonHomeClick() {
		if (callback != null) {
			callback(BUTTON_HOME);
		}
		Destroy(this.gameObject);
	}

	public void ButtonFeedbackClick() {
		if (callback != null) {
			callback(BUTTON_FEEDBACK);
		}
		Destroy(this.gameObject);
	}

	public void ButtonTutorialClick() {
		if (callback != null) {
			callback(BUTTON_TUTORIAL);
		}
		Destroy(this.gameObject);
	}

    public void ButtonNhanKoinClick()
    {
        if (callback != null) {
            callback(BUTTON_NHAN_KOIN);
        }
		Destroy(this.gameObject);
    }

	public void ButtonLogClick(){
		if(callback!=null){
			callback(BUTTON_LOG);
		}
		Destroy(this.gameObject);
	}

    public void ButtonRutKoinClick()
    {
        if (callback != null) {
            callback(BUTTON_RUT_KOIN);
        }
		Destroy(this.gameObject);
    }

    /// <summary>
    /// Only true changes the sprite. False leaves the back button's current sprite as it is.
    /// </summary>
    public void SetButtonBackOnRegToLeave(bool reg)
    {
		if (reg) {
			// The button is found by its child path, so renaming ScrollView or ButtonBack in the
			// prefab breaks this lookup.
			GameObject goBtnBack = transform.Find ("ScrollView/ButtonBack").gameObject;
			if (goBtnBack != null) {
				goBtnBack.GetComponent<UISprite> ().spriteName = "menu_standdown";
			}
		}
    }
}
