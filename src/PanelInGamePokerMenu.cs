/*
 * The poker variant of the in-game pop-up menu. It adds a stand-up button and uses its own ids, 30
 * and 31, for the koin buttons. Start refreshes the transfer badge from RallatorContext and may
 * hide menu items through MenuController. Every button reports its id to the callback and then
 * destroys the panel. The back button's sprite can be switched either way, between stand-down and
 * back, depending on whether the player has asked to leave.
 */
using UnityEngine;

public class PanelInGamePokerMenu : MonoBehaviour {

    public const int BUTTON_BACK = 1;
	public const int BUTTON_SETTTING = 2;
	public const int BUTTON_HOME = 3;
	public const int BUTTON_FEEDBACK = 4;
    /// <summary>
    /// This id exists only in this menu and is sent by ButtonStandupClick.
    /// </summary>
    public const int BUTTON_STANDUP = 5;
	public const int BUTTON_TUTORIAL = 6;
    public const int BUTTON_NHAN_KOIN = 30; //trong menu minigame 10
    public const int BUTTON_RUT_KOIN = 31;//trong menu minigame 11
	public delegate void MenuPokerClickDelegate(int menuId);
	public MenuPokerClickDelegate callback;

	public UILabel mLblNotifyTranfer;
	public GameObject mGoNotifyTransfer;
	void Start () {
        // Any exception from the badge update is swallowed, so a missing badge or label reference
        // leaves the badge as it was and Start still reaches the menu-item step.
        try
        {
			if (RallatorContext.GetInstance().numberNotifyTransfer <= 0)
			{
				mGoNotifyTransfer.SetActive(false);
			}
			else
			{
				mGoNotifyTransfer.SetActive(true);
				mLblNotifyTranfer.text = RallatorContext.GetInstance().numberNotifyTransfer + "";
			}
		}
		catch(System.Exception)
		{
		}
		MenuController menuController = GetComponent<MenuController>();
		// This menu hides index 2 instead of 1 and skips the step when no MenuController is
		// attached.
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

    public void ButtonStandupClick()
	{
		if (callback != null)
		{
            callback(BUTTON_STANDUP);
		}
		Destroy(gameObject);
	}

	public void ButtonTutorialClick()
	{
		if (callback != null)
		{
			callback(BUTTON_TUTORIAL);
		}
		Destroy(gameObject);
	}

    /// <summary>
    /// True selects the stand-down sprite and false restores menu_back, so repeated calls can
    /// toggle the button both ways.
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
