/*
 * In-game menu of bầu cua. Start sets the transfer-notice badge from the shared count and may hide
 * a menu item. Each button passes its id to callback and then destroys the panel, while an outside
 * tap only destroys it.
 */
using UnityEngine;

/// <summary>
/// Bau cua variant of the in-game menu; its koin actions use 20 and 21 and its history button 22.
/// </summary>
public class PanelInGameBaucuaMenu : MonoBehaviour {

    public const int BUTTON_BACK = 1;
	public const int BUTTON_SETTTING = 2;
	public const int BUTTON_HOME = 3;
	public const int BUTTON_FEEDBACK = 4;
    public const int BUTTON_NHAN_KOIN = 20;
    public const int BUTTON_RUT_KOIN = 21;
	public const int BUTTON_LICHSU = 22;
	public delegate void MenuBaucuaClickDelegate(int menuId);
	public MenuBaucuaClickDelegate callback;

	public UILabel mLblNotifyTranfer;
	public GameObject mGoNotifyTransfer;

	void Start () {
		// A count of zero or less hides the badge; any higher count is shown as its number.
		if (RallatorContext.GetInstance().numberNotifyTransfer <= 0) {
			mGoNotifyTransfer.SetActive(false);
		}
		else {
			mGoNotifyTransfer.SetActive(true);
			mLblNotifyTranfer.text = RallatorContext.GetInstance().numberNotifyTransfer + "";
		}
		MenuController menuController = GetComponent<MenuController>();
		// Runs only when koin transfer is hidden and a MenuController is attached.
		if (RallatorUtil.IsHideKoinTransfer () && menuController != null) {
			menuController.HideMenuItem(2);
			menuController.HideMenuItem(2);
		}
	}
	
	public void OutsideClick()
	{
		Destroy(gameObject);
	}

	public void ButtonNhanKoinClick()
	{
		OnMenuClick(BUTTON_NHAN_KOIN);
	}

    public void ButtonRutKoinClick()
    {
		OnMenuClick(BUTTON_RUT_KOIN);
    }

	public void ButtonBackClick()
	{
		OnMenuClick(BUTTON_BACK);
	}

	public void ButtonSettingClick()
	{
		OnMenuClick(BUTTON_SETTTING);
	}

	public void ButtonHomeClick()
	{
		OnMenuClick(BUTTON_HOME);
	}

	public void ButtonFeedbackClick()
	{
		OnMenuClick(BUTTON_FEEDBACK);
	}

	public void ButtonLichSuClick()
	{
		OnMenuClick(BUTTON_LICHSU);
	}

	private void OnMenuClick(int menuId)
	{
		// The callback runs before Destroy, which Unity defers to the end of the frame, so the
		// handler can still reach this panel.
		if (callback != null)
		{
			callback(menuId);
		}
		Destroy(gameObject);
	}

    public void SetButtonBackOnRegToLeaves(bool reg)
    {
        GameObject goBtnBack = transform.Find("ScrollView/ButtonBack").gameObject;
        if (goBtnBack != null)
        {
            // reg true shows the stand-down sprite, false the back sprite.
            goBtnBack.GetComponent<UISprite>().spriteName = reg ? "menu_standdown" : "menu_back";
        }
    }
}
