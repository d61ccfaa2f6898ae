/*
 * Shows a paged help screen for one of two games, using BemContext's current game code to choose
 * the pages: three for "baucua" and four for "xocdia". Start sizes the background to the screen
 * and shows page 1. NextHistory and PreviewHistory then move indexHistory by one page and swap the
 * background, preview and next button sprites to match. For any other game code, Start shows the
 * first xocdia page and both stepping methods leave everything unchanged. CloseMessageBox resets
 * the page and destroys the panel.
 */
using UnityEngine;

public class PanelGameHelpHistoryXocdia : MonoBehaviour
{
	private EventDelegate mBoxCloseCallback;
    //HELP
    public GameObject next;
    public GameObject preview;
    public GameObject bgr;
    /// <summary>
    /// Current page, counted from 1. NextHistory and PreviewHistory keep it in 1..3 for baucua and
    /// 1..4 for xocdia.
    /// </summary>
    private int indexHistory = 1;
    private string spriteName2 = "bc_help2";
    private string spriteName1 = "bc_help1";
    private string spriteName3 = "bc_help3";
    private string spriteXd1 = "xd_help_1";
    private string spriteXd2 = "xd_help_2";
    private string spriteXd3 = "xd_help_3";
    private string spriteXd4 = "xd_help_4";

    /// <summary>
    /// The hover variant goes on the preview button while page 1 is shown, and on the next button
    /// while the last page is shown. Other pages use the plain sprites.
    /// </summary>
    private string previewSprite_hover = "xd_help_preview_hover";
    private string previewSprite = "xd_help_preview";
    private string nextSprite_hover = "xd_help_next_hover";
    private string nextSprite = "xd_help_next";
    // Use this for initialization


	void Start ()
	{
        // With a 640-unit height, the screen width in the same units is 640 × aspect. For example,
        // an aspect of 16:9 gives about 1137.8, which the cast cuts to 1137.
        float newResolusionWidth = 640 * UICamera.mainCamera.aspect;
        UISprite spriteTemp = bgr.GetComponent<UISprite>();
        spriteTemp.width = (int)newResolusionWidth;

        if (BemContext.GetInstance().currentGameCode.Equals("baucua"))
        {
            bgr.GetComponent<UISprite>().spriteName = spriteName1;
        }
        else 
        {
            bgr.GetComponent<UISprite>().spriteName = spriteXd1;
        }
	}
    void Update()
    {
    }
	/// <summary>
    /// Phương thức dùng để đóng tin nhắn khi click nút "Ok".
    /// </summary>
    public void CloseMessageBox()
    {
        // Destroy takes effect at the end of the frame, so the callback below still runs after
        // this call.
        indexHistory = 1;
        // Hủy bỏ đối tượng tin nhắn báo lỗi.
        Destroy(this.gameObject);
        // Nếu có chỉ định sự kiện khi đóng thì gọi.
        if (mBoxCloseCallback != null)
            mBoxCloseCallback.Execute();
    }
    
	/// <summary>
	/// Advances one page. On the last page it returns without changing anything.
	/// </summary>
	public void NextHistory()
	{
        if (BemContext.GetInstance().currentGameCode.Equals("baucua"))
        {
            // Baucua sets the sprites first and increments afterwards. From page 1 it shows page
            // 2; from page 2 it shows page 3 and puts the hover sprite on the next button.
            if (indexHistory == 1)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteName2;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite;
                indexHistory = indexHistory + 1;
            }
            else if (indexHistory == 2)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteName3;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite_hover;
                indexHistory = indexHistory + 1;
            }
            else if (indexHistory == 3)
            {
                return;
            }
        }
        else if (BemContext.GetInstance().currentGameCode.Equals("xocdia"))
        {
            // Xocdia checks the limit first, then increments and sets the sprites for the new
            // value. For example, from 3 it becomes 4 and shows xd_help_4.
            if (indexHistory >= 4)
                return;
            indexHistory = indexHistory + 1;
            if (indexHistory == 2)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteXd2;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite;
            }
            else if (indexHistory == 3)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteXd3;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite;
            }
            else if (indexHistory == 4)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteXd4;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite_hover;
            }
        }
	}
	
	/// <summary>
	/// Steps back one page. On page 1 nothing changes.
	/// </summary>
	public void PreviewHistory()
	{
        if (BemContext.GetInstance().currentGameCode.Equals("baucua"))
        {
            // Baucua maps each current page to the one before it and decrements after setting the
            // sprites.
            if (indexHistory == 1)
            {
            }
            else if (indexHistory == 2)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteName1;
                preview.GetComponent<UISprite>().spriteName = previewSprite_hover;
                next.GetComponent<UISprite>().spriteName = nextSprite;
                indexHistory = indexHistory - 1;
            }
            else if (indexHistory == 3)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteName2;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite_hover;
                indexHistory = indexHistory - 1;
            }
            else if (indexHistory == 4)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteName3;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite_hover;
                indexHistory = indexHistory - 1;
            }
        }
        else if (BemContext.GetInstance().currentGameCode.Equals("xocdia"))
        {
            // Same check-then-change order as NextHistory. For example, from 2 it becomes 1, shows
            // xd_help_1 and puts the hover sprite on the preview button.
            if (indexHistory <= 1)
                return;
            indexHistory = indexHistory - 1;
            if (indexHistory == 1)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteXd1;
                preview.GetComponent<UISprite>().spriteName = previewSprite_hover;
                next.GetComponent<UISprite>().spriteName = nextSprite;
            }
            else if (indexHistory == 2)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteXd2;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite;
            }
            else if (indexHistory == 3)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteXd3;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite;
            }
            else if (indexHistory == 4)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteXd4;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite_hover;
            }
        }
	}
}
