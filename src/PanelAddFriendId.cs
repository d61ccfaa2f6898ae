/*
 * Dialog for adding a friend by ID. SetInfo sets the title and stores a username. ButtonSendClick
 * reads the ID field: if it is empty, it shows a toast and keeps the dialog open; otherwise it
 * sends a friend request through the session and closes.
 */
using UnityEngine;

public class PanelAddFriendId : MonoBehaviour
{
    private string mToUser = string.Empty;

    public void SetInfo(string title, string username)
    {
        UILabel lblTitle = transform.Find("Content/LabelDlgTitle").GetComponent<UILabel>();
        lblTitle.text = title;
        mToUser = username;
    }

    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }

    public void ButtonSendClick()
    {
        UIInput idInput = transform.Find("Content/TextIdFriend").GetComponent<UIInput>();
        string userFriend = idInput.value;
        if (string.IsNullOrEmpty(userFriend))
        {
            BaseScene curScene = BemContext.GetInstance().mCurrentScence;
            if (curScene != null)
            {
                curScene.ShowToastMessage("Điền ID bạn bè!");
            }
            return;
        }

        BemContext.GetInstance().session.MakeFriend(userFriend);
        Destroy(gameObject);
    }

}
