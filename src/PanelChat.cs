/*
 * Chat panel. Start tweens the panel up from y -320 to the origin, finds the scene, and rebuilds
 * the history by adding a cover overlay and one label per stored message. SetDefaultChatString
 * wires up to six preset buttons. A preset click or a send invokes the optional callback, sends
 * the message through the session, appends "username : message" to the scene's list, and destroys
 * both the cover and the panel. Preset chats share a 5-second cooldown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelChat : MonoBehaviour
{
    public delegate void PanelChatDelegate(string msg);

    public PanelChatDelegate callback;
    public List<GameObject> mLstDfChatBtn;
    public GameObject Cover;
    public GameObject ScrollChatHistory;

    /// <summary>
    /// Static, so the cooldown holds across panel instances. Because it starts at 0, presets are
    /// also refused in the first 5 s of play.
    /// </summary>
    private static float mLastUseDefaultChat = 0;

    private BaseScene Base;
    private float timeCount;

    public void Start()
    {
        float height = 640;
        Vector3 posStart = new Vector3(0, -height / 2, 0);
        Vector3 posEnd = Vector3.zero;

        TweenPosition tweenPosition = GetComponent<TweenPosition>();
        gameObject.transform.localPosition = posStart;

        if (tweenPosition != null)
        {
            tweenPosition.duration = 0.3f;
            tweenPosition.from = posStart;
            tweenPosition.to = posEnd;
            tweenPosition.PlayForward();
        }

        Base = FindObjectOfType<BaseScene>();
        ResetUIChat();
    }

    public void ResetUIChat()
    {
        // The cover is created before the empty check, so it exists even with no history. It sits
        // under UI Root, which is why each close path destroys it as well.
        ShowCoverChatHistory();
        if (Base.GetListChat().Count <= 0)
        {
            return;
        }
        for (int l = 0; l < Base.GetListChat().Count; l++)
        {
            // Lines stack downward from y 270 in 40-unit steps; for example, the third line is at
            // y 190.
            CreateLabelChat(Base.GetListChat()[l], new Vector3(-500, 270 - (l * 40), 0));
        }
    }

    public void ShowCoverChatHistory()
    {
        var root = GameObject.Find("UI Root");
        if (root == null)
        {
            return;
        }

        UnityEngine.Object prefab = Resources.Load("CoverPanelChat", typeof (UnityEngine.Object));
        Cover = NGUITools.AddChild(root, (GameObject) prefab);
    }

    public void CreateLabelChat(string value, Vector3 Pos)
    {
        UnityEngine.Object prefab = Resources.Load("LabelChat", typeof (UnityEngine.Object));
        GameObject goCell = NGUITools.AddChild(ScrollChatHistory, (GameObject) prefab);
        goCell.GetComponent<LabelChatHistory>().SetText(value);
        goCell.transform.localPosition = Pos;
    }

    public void SetDefaultChatString(List<string> lstStrChat)
    {
        if (lstStrChat == null)
        {
            return;
        }
        Debug.Log("chat count ====== " + lstStrChat.Count);

        mLstDfChatBtn = new List<GameObject>();
        // Buttons are found by path suffix 1 to 6, and missing ones are skipped, so the list can
        // hold fewer than six.
        for (int i = 1; i <= 6; i++)
        {
            string name = "AnchorDefaultChat/ButtonDefaultChat" + i;
            Transform tBtn = transform.Find(name);
            GameObject goBtn = tBtn != null ? tBtn.gameObject : null;
            if (goBtn == null)
            {
                continue;
            }

            ButtonBaseScript baseCb = goBtn.GetComponent<ButtonBaseScript>();
            baseCb.callback = new ButtonBaseCallback(ButtonDefaultChatClick);

            mLstDfChatBtn.Add(goBtn);
        }

        // Only as many strings as found buttons are used. For example, eight strings and six
        // buttons label six buttons; any extra buttons keep their labels.
        int size = lstStrChat.Count;
        if (size > mLstDfChatBtn.Count)
        {
            size = mLstDfChatBtn.Count;
        }
        for (int i = 0; i < size; i++)
        {
            GameObject goBtn = mLstDfChatBtn[i];
            ButtonBaseScript baseCb = goBtn.GetComponent<ButtonBaseScript>();
            baseCb.SetLabel(lstStrChat[i]);
        }
    }

    public void ButtonDefaultChatClick(GameObject goBtn)
    {
        float time = Time.time;
        // For example, a preset at 12 s followed by one at 15 s is refused with a toast; the next
        // preset is accepted from 17 s.
        if (time - mLastUseDefaultChat < 5f)
        {
            BemContext.GetInstance().mCurrentScence.ShowToastMessage("Hãy đợi 5s để thực hiện tiếp chat mặc định");
            return;
        }
        mLastUseDefaultChat = time;

        string msg = goBtn.transform.Find("Label").GetComponent<UILabel>().text;
        if (callback != null)
        {
            callback(msg);
        }
        BemContext.GetInstance().session.SendChatMessage(msg);
        Base.AddListChat(BemContext.GetInstance().username + " : " + msg);
        Destroy(Cover);
        Destroy(gameObject);
    }

    public void BackgroundClick()
    {
        Destroy(Cover);
        Destroy(gameObject);
    }

    public void ButtonSendClick()
    {
        // The input is found by a scene-wide search, not within this panel. Empty text sends
        // nothing, but the panel still closes.
        GameObject goInput = UnityEngine.GameObject.Find("TextChat/Label");
        UILabel input = goInput.GetComponent<UILabel>();
        string msg = input.text;
        if (msg != string.Empty)
        {
            if (callback != null)
            {
                callback(msg);
            }
            BemContext.GetInstance().session.SendChatMessage(msg);
            Base.AddListChat(BemContext.GetInstance().username + " : " + msg);
        }
        Destroy(Cover);
        Destroy(gameObject);
    }
}
