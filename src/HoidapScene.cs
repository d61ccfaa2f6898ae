/*
 * Shows a question-and-answer conversation with an admin as a vertical list of message cells in a
 * scroll view. Start asks the session for history using the running line count, flag and newest
 * time, and hooks refresh to the drag-finished event so that pulling the view past a limit asks
 * again. Each 3001 response is appended to the parallel lstTotal lists, and when the line count
 * has grown, all cells are destroyed and rebuilt from those totals. ButtonChatClick clears the
 * cells and totals, resets the paging state and sends the typed message. ShowLoadingChat,
 * HideLoadingChat and Update together keep the loading group visible for at least half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoidapScene : BaseScene
{
    private float xPos = 0;
    /// <summary>
    /// Pull threshold: refresh sends a new request only when the scroll view's local y has dropped
    /// below this value.
    /// </summary>
    private float yMin = -50;
    /// <summary>
    /// The y of the next cell to place. Each placed cell lowers it by H_CHAT, and refresh and
    /// ButtonChatClick set it back to 125 before a rebuild.
    /// </summary>
    private float yPos = 125;
    /// <summary>
    /// Taken from the first integer of each 3001 response and sent back with every later request.
    /// </summary>
    private int flag = 0;
    /// <summary>
    /// Count of message types received so far, sent with each request. oldline holds its value at
    /// the last rebuild, so a response that adds nothing skips the rebuild.
    /// </summary>
    private int line = 0;
    public GameObject mGroupLoading;
    private int oldFlag = -1, oldline = -1;
    /// <summary>
    /// Newest time string seen, starting as "0". Responses replace it with any time that sorts
    /// after it as a string, not as a number.
    /// </summary>
    private string time = 0 + string.Empty;
    private const int H_CHAT = 120;
    private bool isShowBottom = true;
    private bool mShowLoading;
    private float mTimeShowLoading;

    public List<ServerMessage> lstServerMsg = new List<ServerMessage>();

    /// <summary>
    /// lstTotalType, lstTotalContent and lstTotalTime grow together, one entry per message, and are
    /// read by the same index when the cells are rebuilt.
    /// </summary>
    List<int> lstTotalType = new List<int>();
    List<string> lstTotalContent = new List<string>();
    List<string> lstTotalTime = new List<string>();

    // Use this for initialization
    override public void Start()
    {
        base.Start();
        mRunCheckConnection = false;
        lstServerMsg = RallatorContext.GetInstance().lstServerMsg;
        RallatorContext.GetInstance().session.hoidapRequest(line, flag, time);
        this.Init();
        // Opening this scene resets the unread admin chat counter to zero.
        RallatorContext.GetInstance().numberNotifyAdminChat = 0;

        GameObject go = GameObject.Find("UI Root/AnchorCenter/Scroll View");
        if (go == null)
        {
            return;
        }
        UIScrollView s = go.GetComponent<UIScrollView>();

        s.onDragFinished = new UIScrollView.OnDragNotification(refresh);
    }



    public void refresh()
    {
        GameObject go = GameObject.Find("UI Root/AnchorCenter/Scroll View");
        if (go == null)
        {
            return;
        }
        float y = go.transform.localPosition.y;
        // For example, a drag that ends at y = -80 is below -50, so the loader is shown and the
        // current line, flag and time are sent again. A drag that ends at y = -30 does nothing.
        if (y < yMin)
        {
            ShowLoadingChat();
            this.yPos = 125;
            RallatorContext.GetInstance().session.hoidapRequest(line, flag, time);
        }
    }
    private void Init()
    {

    }

    override protected void OnKeyBack()
    {
        ButtonBackClick();
    }
    public void ButtonChatClick()
    {

        // The text is trimmed but not checked, so an empty message is still passed to hoidapSend.
        UIInput textInput = this.transform.Find("AnchorCenter/TextChat").GetComponent<UIInput>();
        string message = textInput.value.Trim();
        GameObject goScrollView = GameObject.Find("UI Root/AnchorCenter/Scroll View");
        if (goScrollView == null)
        {
            return;
        }

        List<GameObject> lstRemoveObj = new List<GameObject>();
        UIDragScrollView[] item = gameObject.GetComponentsInChildren<UIDragScrollView>();
        foreach (UIDragScrollView c in item)
        {
            // Each cell is detached and deactivated first so it leaves the hierarchy and the
            // display at once, because the destroy call only takes effect later in the frame.
            c.gameObject.transform.parent = null;
            lstRemoveObj.Add(c.gameObject);
            c.gameObject.SetActive(false);
        }
        textInput.value = string.Empty;

        foreach (GameObject o in lstRemoveObj)
        {
            NGUITools.Destroy(o);
        }
        lstTotalContent.Clear();
        lstTotalTime.Clear();
        lstTotalType.Clear();
        Debug.Log("=================> line clear: " + lstTotalType.Count);
        // Setting line to 0 and oldline to -1 makes the next response count as new, so the list is
        // rebuilt from scratch and pinned to the bottom. flag and time are not reset.
        this.yPos = 125;
        this.yMin = -50;
        this.line = 0;
        this.oldline = -1;
        isShowBottom = true;
        RallatorContext.GetInstance().session.hoidapSend(message);
    }
    public void ButtonBackClick()
    {
        Application.LoadLevel("SceneGames");
    }

    public void ShowLoadingChat()
    {
        mGroupLoading.SetActive(true);
        mShowLoading = true;
        mTimeShowLoading = 0;
    }

    public void HideLoadingChat()
    {
        float timePass = 0.5f;
        float deleyTime = 0;
        // Keeps the loader up for at least 0.5 s in total. A response after 0.2 s waits another
        // 0.3 s, while one after 0.8 s hides the loader at once.
        if (mTimeShowLoading < timePass)
        {
            deleyTime = timePass - mTimeShowLoading;
        }

        StartCoroutine(DelayHideLoading(deleyTime));
    }

    IEnumerator DelayHideLoading(float delay)
    {
        yield return new WaitForSeconds(delay);
        mGroupLoading.SetActive(false);
        mShowLoading = false;
    }

    override public void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            case 3001: // q&a response
                {
                    Debug.Log("xxxxxx");
                    rallator.proto.CommonVectorValue result = (rallator.proto.CommonVectorValue)kEvent.dataObject;
                    List<long> lstIntValue = result.lstIntValue;
                    List<string> lstStringValue = result.lstStringValue;
                    List<int> lstLine = new List<int>();
                    List<string> lstContent = new List<string>();
                    List<string> lstTime = new List<string>();
                    if (lstStringValue.Count > 0)
                    {
                        for (int i = 0; i < lstStringValue.Count; i++)
                            Debug.Log("==============> time: " + lstStringValue.Count + "|" + lstStringValue[i]);
                    }
                    if (lstIntValue.Count > 0)
                    {
                        for (int i = 0; i < lstIntValue.Count; i++)
                            Debug.Log("==============> line: " + lstIntValue[i]);
                    }
                    // Strings arrive as message, time pairs, and with an odd count the last
                    // message gets an empty time. For example, [m1, t1, m2] yields m1 with t1 and
                    // m2 with an empty time.
                    for (int i = 0; i < lstStringValue.Count; i += 2)
                    {
                        string message = lstStringValue[i];
                        string time = string.Empty;
                        if (lstStringValue.Count > i + 1)
                        {
                            time = lstStringValue[i + 1];
                        }
                        lstContent.Add(message);
                        lstTime.Add(time);

                        lstTotalTime.Add(time);
                        lstTotalContent.Add(message);
                    }
                    // Index 0 holds the flag, so message types start at index 1. For example, [5,
                    // 1, 2] sets flag to 5, adds types 1 and 2, and grows line by 2.
                    for (int i = 1; i < lstIntValue.Count; i++)
                    {
                        int so = (int)lstIntValue[i];
                        lstLine.Add(so);
                        lstTotalType.Add(so);
                    }
                    if (lstIntValue.Count > 0)
                    {

                        this.flag = (int)lstIntValue[0];
                    }
                    if (lstLine != null)
                    {
                        this.line += lstLine.Count;
                    }
                    for (int i = 0; i < lstTime.Count; i++)
                    {
                        if (this.time.CompareTo(lstTime[i]) < 0)
                        {
                            this.time = lstTime[i];
                        }
                    }
                    Debug.Log("-------Count chat:" + lstTotalType.Count);
                    // The list is rebuilt only when new types arrived; otherwise only the loader
                    // is hidden.
                    if (this.oldline != this.line)
                    {
                        GameObject go = GameObject.Find("UI Root/AnchorCenter/Scroll View");
                        if (go == null)
                        {
                            return;
                        }
                        List<GameObject> lstDeleteObj = new List<GameObject>();
                        UIDragScrollView[] item = gameObject.GetComponentsInChildren<UIDragScrollView>();
                        foreach (UIDragScrollView c in item)
                        {
                            c.gameObject.transform.parent = null;
                            lstDeleteObj.Add(c.gameObject);
                            c.gameObject.SetActive(false);
                        }

                        foreach (GameObject o in lstDeleteObj)
                        {
                            NGUITools.Destroy(o);
                        }
                        GameObject goEnd = GameObject.Find("UI Root/AnchorCenter/Scroll View");
                        if (goEnd == null)
                        {
                            return;
                        }
                        // Cells are laid out from the last total entry to the first, each 120
                        // below the one before, so the last entry ends up at the top. Starting at
                        // 125, three entries land at 125, 5 and -115. The loop runs over the type
                        // count, so the content and time lists must hold at least as many entries.
                        for (int i = lstTotalType.Count - 1; i >= 0; i--)
                        {
                            Object objBtn = null;
                            GameObject goScrollView;
                            // Type 2 uses the CellHoidapAd prefab, and any other type uses
                            // CellHoidapUs.
                            if (lstTotalType[i] == 2)
                            {
                                objBtn = Resources.Load("CellHoidapAd", typeof(Object));

                                goScrollView = NGUITools.AddChild(goEnd, (GameObject)objBtn);
                                CellHoidapAd cellMessageScript = goScrollView.GetComponent<CellHoidapAd>();
                                cellMessageScript.SetMessage(new HoidapAdmin(lstTotalContent[i], lstTotalTime[i], lstTotalType[i]));
                                cellMessageScript.SetPosition(new Vector2(xPos, yPos));
                                yPos -= H_CHAT;
                            }
                            else
                            {
                                objBtn = Resources.Load("CellHoidapUs", typeof(Object));

                                goScrollView = NGUITools.AddChild(goEnd, (GameObject)objBtn);
                                CellHoiDapUs cellMessageScript = goScrollView.GetComponent<CellHoiDapUs>();
                                cellMessageScript.SetMessage(new HoidapAdmin(lstTotalContent[i], lstTotalTime[i], lstTotalType[i]));
                                cellMessageScript.SetPosition(new Vector2(xPos, yPos));
                                yPos -= H_CHAT;
                            }
                        }
                        this.HideLoadingChat();
                        oldline = this.line;
                        GameObject goEndEnd = GameObject.Find("UI Root/AnchorCenter/Scroll View");
                        if (goEndEnd == null)
                        {
                            return;
                        }
                        // The first rebuild after Start or after a sent message resets the view
                        // against the content's bottom-left corner. Later rebuilds reset it
                        // against the top-left.
                        if (isShowBottom == true)
                        {
                            UIScrollView s = goEndEnd.GetComponent<UIScrollView>();
                            s.contentPivot = UIWidget.Pivot.BottomLeft;
                            s.ResetPosition();
                            isShowBottom = false;
                        }
                        else
                        {
                            UIScrollView s = goEndEnd.GetComponent<UIScrollView>();
                            s.contentPivot = UIWidget.Pivot.TopLeft;
                            s.ResetPosition();
                        }

                    }
                    else
                    {
                        this.HideLoadingChat();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Adds up how long the loader has been visible, which HideLoadingChat uses to work out the
    /// remaining delay.
    /// </summary>
    public void Update()
    {
        base.Update();
        if (mShowLoading)
        {
            mTimeShowLoading += Time.deltaTime;
        }
    }

}
