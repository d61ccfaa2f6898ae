/*
 * Pages through help images for two games on one background sprite. Start stretches the background
 * to the screen width and shows page one. NextHistory and PreviewHistory then move the shared
 * indexHistory and swap the background and the two arrow sprites. Baucua has three pages and
 * xocdia four. Any other game code gets the first xocdia image, and the buttons then leave it
 * unchanged.
 */
using UnityEngine;
using System;

public class PanelGameHelpHistoryBaucua : MonoBehaviour
{
    /// <summary>
    /// Optional callback that CloseMessageBox runs after scheduling the panel for destruction.
    /// </summary>
    private EventDelegate mBoxCloseCallback;
    public GameObject next;
    public GameObject preview;
    public GameObject bgr;

    /// <summary>
    /// Current page, counted from 1. Both games share it and choose their sprites by its value.
    /// </summary>
    private int indexHistory = 1;
    private String spriteName2 = "bc_help2";
    private String spriteName1 = "bc_help1";
    private String spriteName3 = "bc_help3";
    private String spriteXd1 = "xd_help_1";
    private String spriteXd2 = "xd_help_2";
    private String spriteXd3 = "xd_help_3";
    private String spriteXd4 = "xd_help_4";

    /// <summary>
    /// Xocdia uses the hover variant for preview on page 1 and for next on page 4, the two ends of
    /// its range.
    /// </summary>
    private String previewSprite_hover = "xd_help_preview_hover";
    private String previewSprite = "xd_help_preview";
    private String nextSprite_hover = "xd_help_next_hover";
    private String nextSprite = "xd_help_next";

    // Use this for initialization
    void Start()
    {
        // Width is 640 times the camera aspect, truncated. At 16:9 that is 1137.77…, which becomes
        // 1137.
        float width = 640 * UICamera.mainCamera.aspect;
        UISprite sprite = bgr.GetComponent<UISprite>();
        sprite.width = (int)width;

        // Only "baucua" gets the bc set; every other code starts on the first xd image.
        if (RallatorContext.GetInstance().currentGameCode.Equals("baucua"))
        {
            bgr.GetComponent<UISprite>().spriteName = spriteName1;
        }
        else
        {
            bgr.GetComponent<UISprite>().spriteName = spriteXd1;
        }   
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CloseMessageBox()
    {
        indexHistory = 1;
        // Destroy takes effect at the end of the frame, so the callback below still runs while
        // this panel exists.
        Destroy(this.gameObject);
        if (mBoxCloseCallback != null)
        {
            mBoxCloseCallback.Execute();			
        }
    }

    public void NextHistory()
    {
        if (RallatorContext.GetInstance().currentGameCode.Equals("baucua"))
        {
         // Baucua moves one page per press: 1→2, then 2→3, and at 3 nothing changes, so its last
         // page is 3.
         if (indexHistory == 1)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteName2;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite;
                indexHistory++;

            }
            else if (indexHistory == 2)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteName3;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                // The next arrow switches to hover here because page 3 is baucua's last.
                next.GetComponent<UISprite>().spriteName = nextSprite_hover;
                indexHistory++;
            }
            else if (indexHistory == 3)
            {

            }
        }
        else if (RallatorContext.GetInstance().currentGameCode.Equals("xocdia"))
        {
            // For xocdia the index rises before the check on every press, but never beyond 4,
            // so page 4 stays as it is.
            indexHistory = Math.Min(indexHistory + 1, 4);
            // Example: from page 3, one press gives 4 and shows the last image. Further presses
            // keep 4 and set the same sprites again.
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

    public void PreviewHistory()
    {
        if (RallatorContext.GetInstance().currentGameCode.Equals("baucua"))
        {
            // On page 1 baucua does nothing, so the index cannot fall below 1.
            if (indexHistory == 1)
            {

            }
            else if (indexHistory == 2)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteName1;
                // The hover preview arrow marks the first page.
                preview.GetComponent<UISprite>().spriteName = previewSprite_hover;
                next.GetComponent<UISprite>().spriteName = nextSprite;
                indexHistory--;
            }
            else if (indexHistory == 3)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteName2;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite_hover;
                indexHistory--;

            }
            else if (indexHistory == 4)
            {
                bgr.GetComponent<UISprite>().spriteName = spriteName3;
                preview.GetComponent<UISprite>().spriteName = previewSprite;
                next.GetComponent<UISprite>().spriteName = nextSprite_hover;
                indexHistory--;

            }
        }
        else if (RallatorContext.GetInstance().currentGameCode.Equals("xocdia"))
        {
            // The index falls before the check, but never below 1, so page 1 stays as it is.
            indexHistory = Math.Max(indexHistory - 1, 1);
            // Pressing preview on page 2 lands here. Pressing it on page 1 stays at 1 and sets
            // page 1's sprites again.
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
