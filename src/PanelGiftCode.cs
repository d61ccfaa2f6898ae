using UnityEngine;

public class PanelGiftCode : MonoBehaviour
{

    public UIInput CodeGift;

	// Use this for initialization
	void Start ()
	{
	
	}

    /// <summary>
    /// Đóng
    /// </summary>
    public void OnClickClose()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Sự kiện click nhận code
    /// </summary>
    public void OnClickReceived()
    {
        // Empty input only shows a toast: no loading box opens and no code is sent.
        if (string.IsNullOrEmpty(CodeGift.value))
        {
            FindObjectOfType<GamesScene>().ShowToastMessage("Vui lòng nhập mã trước!");
            return;
        }

        //Hien thi Loading
        FindObjectOfType<GamesScene>().ShowLoadingBox(string.Empty);

        // The loading box opened above stays up after this send, since nothing in this class hides
        // it.
        RallatorContext.GetInstance().session.SendGiftCode(CodeGift.value);
    }
}
