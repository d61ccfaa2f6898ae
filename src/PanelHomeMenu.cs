using UnityEngine;

/// <summary>
/// Lobby drop-down menu. Its items slide in, and a tap closes the menu and reports the item id:
/// 2 help, 3 feedback, 4 missions, 5 notices, 6 koin transfer.
/// </summary>
public class PanelHomeMenu : MonoBehaviour
{
    public delegate void HomeMenuClickDelegate(int btnId);

    public HomeMenuClickDelegate callback;

    void Start()
    {
        GetComponent<MenuController>().MakeSlide();
    }

    private void ItemClick(int btnId)
    {
        Destroy(gameObject);
        if (callback != null)
        {
            callback(btnId);
        }
    }

    public void ButtonHelpClick() { ItemClick(2); }
    public void ButtonFeedbackClick() { ItemClick(3); }
    public void ButtonMissionClick() { ItemClick(4); }
    public void ButtonNotifyClick() { ItemClick(5); }
    public void ButtonTransferClick() { ItemClick(6); }

    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }
}
