using System.Collections;
using UnityEngine;

/// <summary>
/// The 9-seat ba cây chương table: BacayDeck with the local player at client seat 0, the banker's
/// mark, the phase timer, and the side bets (cược biên) between two players: a button by each
/// seat to offer one ("ButtonPrivateBlind"), an offer to accept ("RequestPrivateBlind") and the
/// side bet's pot ("PrivateBlindPot").
/// </summary>
public class BacayChuongDeck : BacayDeck
{
    public RoundTimeScript mRoundTime;
    public GameBacayChuong mScene;

    private GameObject mGoChuong;
    private Hashtable mapClientPosToBtnPrivateBlind = new Hashtable();
    private Hashtable mapClientPosToRequestPrivateBlind = new Hashtable();
    private Hashtable mapClientPosToPrivateBlindPot = new Hashtable();

    protected override int MyClientPos
    {
        get { return 0; }
    }

    void Awake()
    {
        GameObject goRoundTime = NGUITools.AddChild(gameObject, Resources.Load("RoundRunTime") as GameObject);
        mRoundTime = goRoundTime.GetComponent<RoundTimeScript>();
    }

    /// <summary>
    /// The banker (chương) mark moves to the seat.
    /// </summary>
    public void SetChuongPlayer(int clientPos)
    {
        if (mGoChuong == null)
        {
            mGoChuong = NGUITools.AddChild(gameObject, Resources.Load("IconChuong") as GameObject);
        }
        mGoChuong.SetActive(true);
        mGoChuong.transform.localPosition = GetAvatarScreenPointFromClientPos(clientPos) * 0.8f;
    }

    public void ShowBtnPrivateBlind(int clientPos)
    {
        GameObject go = GetSeatObject(mapClientPosToBtnPrivateBlind, clientPos, "ButtonPrivateBlind", GetAvatarScreenPointFromClientPos(clientPos) * 0.7f);
        go.SetActive(true);
        UIEventListener.Get(go).onClick = ButtonPrivateBlindClick;
    }

    public void HideBtnPrivateBlind(int clientPos)
    {
        GameObject go = (GameObject)mapClientPosToBtnPrivateBlind[clientPos];
        if (go != null)
        {
            go.SetActive(false);
        }
    }

    public void HideAllBtnPrivateBlind()
    {
        HideAll(mapClientPosToBtnPrivateBlind);
    }

    /// <summary>
    /// Offers a side bet against the player of the tapped seat.
    /// </summary>
    public void ButtonPrivateBlindClick(GameObject go)
    {
        mScene.showPanelPrivateBlind(KeyOf(mapClientPosToBtnPrivateBlind, go), StaticData.maxPrivateBet);
    }

    /// <summary>
    /// The player of the seat offers a side bet of koin to the local player.
    /// </summary>
    public void ShowRequestPrivateBlind(int clientPos, long koin)
    {
        GameObject go = GetSeatObject(mapClientPosToRequestPrivateBlind, clientPos, "RequestPrivateBlind", GetAvatarScreenPointFromClientPos(clientPos) * 0.7f);
        SetKoinLabel(go, koin);
        UIEventListener.Get(go).onClick = ButtonAcceptPrivateBlindClick;
    }

    public void HideRequestPrivateBlind(int clientPos)
    {
        GameObject go = (GameObject)mapClientPosToRequestPrivateBlind[clientPos];
        if (go != null)
        {
            go.SetActive(false);
        }
    }

    public void HideAllRequestPrivateBlind()
    {
        HideAll(mapClientPosToRequestPrivateBlind);
    }

    /// <summary>
    /// Accepts the side bet offered by the player of the tapped seat.
    /// </summary>
    public void ButtonAcceptPrivateBlindClick(GameObject go)
    {
        mScene.confirmPrivateBlind(KeyOf(mapClientPosToRequestPrivateBlind, go));
    }

    /// <summary>
    /// The side bet with the seat's player; waiting while the other player has not accepted yet.
    /// </summary>
    public void ShowPrivateBlindPot(int clientPos, long koin, bool waiting)
    {
        GameObject go = GetSeatObject(mapClientPosToPrivateBlindPot, clientPos, "PrivateBlindPot", GetAvatarScreenPointFromClientPos(clientPos) * 0.5f);
        SetKoinLabel(go, koin);
        go.transform.Find("SpriteWaiting").gameObject.SetActive(waiting);
    }

    public void HideAllPrivateBlindPot()
    {
        HideAll(mapClientPosToPrivateBlindPot);
    }

    private static int KeyOf(Hashtable table, GameObject go)
    {
        foreach (DictionaryEntry entry in table)
        {
            if ((GameObject)entry.Value == go)
            {
                return (int)entry.Key;
            }
        }
        return -1;
    }
}
