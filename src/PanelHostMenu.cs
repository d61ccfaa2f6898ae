using UnityEngine;

/// <summary>
/// Menu of the table host: change the stake (1), kick a player (2), set a password (3), set the
/// number of seats (4) and toggle quick play (5). Each button reports its id and closes the menu.
/// </summary>
public class PanelHostMenu : MonoBehaviour {

	public const int BUTTON_CHANGE_BLIND = 1;
	public const int BUTTON_KICK = 2;
	public const int BUTTON_PASSWORD = 3;
	public const int BUTTON_NUM_PLAYER = 4;
	public const int BUTTON_QUICK_PLAY = 5;
	public delegate void HostMenuClickDelegate(int menuId);
	public HostMenuClickDelegate callback;

	public void OutsideClick()
	{
		Destroy(gameObject);
	}

	public void ButtonChangeBlindClick()
	{
		OnMenuClick(BUTTON_CHANGE_BLIND);
	}

	public void ButtonKickClick()
	{
		OnMenuClick(BUTTON_KICK);
	}

	public void ButtonPasswordClick()
	{
		OnMenuClick(BUTTON_PASSWORD);
	}

	public void ButtonNumPlayerClick()
	{
		OnMenuClick(BUTTON_NUM_PLAYER);
	}

	public void ButtonQuickPlayClick()
	{
		OnMenuClick(BUTTON_QUICK_PLAY);
	}

	private void OnMenuClick(int menuId)
	{
		if (callback != null)
		{
			callback(menuId);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Shows the check mark of the quick play button when the table plays quickly.
	/// </summary>
	public void ChangeQuickPlayState(bool quickPlay)
	{
		Transform check = transform.Find("ScrollView/ButtonQuickPlay/SpriteCheck");
		if (check != null)
		{
			check.gameObject.SetActive(quickPlay);
		}
	}
}
