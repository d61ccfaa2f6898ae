/*
 * The xoc dia variant of the in-game pop-up menu. It has its own ids in the 40s for the koin and
 * history buttons. Start shows the transfer badge from the RallatorContext count and may hide two
 * menu items. Each button handler passes its id to the callback and then destroys the panel.
 * SetButtonBackOnRegToLeaves switches the back button between the stand-down and back sprites.
 */
using UnityEngine;

public class PanelInGameXocDiaMenu : MonoBehaviour {

    public const int BUTTON_BACK = 1;
	public const int BUTTON_SETTTING = 2;
	public const int BUTTON_HOME = 3;
	public const int BUTTON_FEEDBACK = 4;
	public const int BUTTON_TUTORIAL = 6;
    /// <summary>
    /// Ids 40 to 42 keep these buttons apart from the same buttons in the other menus, which use
    /// 10/11 and 30/31.
    /// </summary>
    public const int BUTTON_NHAN_KOIN = 40;
    public const int BUTTON_RUT_KOIN = 41;
	public const int BUTTON_LICHSU = 42;
	public delegate void MenuXocdiaClickDelegate(int menuId);
	public MenuXocdiaClickDelegate callback;

	public UILabel mLblNotifyTranfer;
	public GameObject mGoNotifyTransfer;
	void Start () {
		// There is no null check, so both badge references must be assigned in the inspector. A
		// missing one throws and ends Start before the menu-item step.
		if (RallatorContext.GetInstance().numberNotifyTransfer <= 0) {
			mGoNotifyTransfer.SetActive(false);
		}
		else {
			mGoNotifyTransfer.SetActive(true);
			mLblNotifyTranfer.text = RallatorContext.GetInstance().numberNotifyTransfer + "";
		}
		MenuController menuController = GetComponent<MenuController>();
		// The same index is hidden twice. This is skipped when no MenuController is attached.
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
	if (callback != null)
	{
		callback(BUTTON_NHAN_KOIN);
	}
	Destroy(gameObject);
	}

    public void ButtonRutKoinClick()
    {
        if (callback != null)
        {
            callback(BUTTON_RUT_KOIN);
        }
        Destroy(gameObject);
    }

	public void ButtonBackClick()
	{
		if (callback != null)
		{
			callback(BUTTON_BACK);
		}
		Destroy(gameObject);
	}

	public void ButtonSettingClick()
	{
		if (callback != null)
		{
			callback(BUTTON_SETTTING);
		}
		Destroy(gameObject);
	}

	public void ButtonHomeClick()
	{
		if (callback != null)
		{
			callback(BUTTON_HOME);
		}
		Destroy(gameObject);
	}

	public void ButtonFeedbackClick()
	{
		if (callback != null)
		{
			callback(BUTTON_FEEDBACK);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// This is the only handler for the history id, and it closes the menu like the others.
	/// </summary>
	public void ButtonLichSuClick()
	{
		if (callback != null)
		{
			callback(BUTTON_LICHSU);
		}
		Destroy(gameObject);
	}

	
    
    /// <summary>
    /// True shows the stand-down sprite and false restores menu_back.
    /// </summary>
    public void SetButtonBackOnRegToLeaves(bool reg)
    {
        if (reg)
        {
            GameObject goBtnBack = transform.Find("ScrollView/ButtonBack").gameObject;
            if (goBtnBack != null)
            {
                goBtnBack.GetComponent<UISprite>().spriteName = "menu_standdown";
            }
        }
        else
        {
            GameObject goBtnBack = transform.Find("ScrollView/ButtonBack").gameObject;
            if (goBtnBack != null)
            {
                goBtnBack.GetComponent<UISprite>().spriteName = "menu_back";
            }
        }
    }
}
