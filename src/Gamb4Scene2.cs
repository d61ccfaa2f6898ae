using System.Collections;
using UnityEngine;
using rallator.proto;

/// <summary>
/// 4-seat table where a player may watch, sit down at a free seat and stand up again. The seat
/// the local player takes is drawn at 6; a watcher sees the seats as the server numbers them. A
/// round timer (mRoundEndGame) counts the time to the next round.
/// </summary>
public abstract class Gamb4Scene2 : Gamb4Scene
{
    protected bool mSitOnTable = false;

    protected TimerNextRound mRoundEndGame;

    private Hashtable mapClientPosToSitDown = new Hashtable();

    public override void Start()
    {
        mRoundEndGame = GameObject.Find("TimerNextRound").GetComponent<TimerNextRound>();
        mRoundEndGame.mScene = this;
        base.Start();
    }

    /// <summary>
    /// Adds the sit-down buttons SitDown0/3/6/9 to the 4-seat layout.
    /// </summary>
    protected override void SetupLayout()
    {
        base.SetupLayout();
        foreach (int clientPos in mapClientPosToAvatar.Keys)
        {
            mapClientPosToSitDown.Add(clientPos, GameObject.Find("SitDown" + clientPos));
        }
    }

    /// <summary>
    /// Turns the table so that serverPos is drawn at 6 (-1: watching, no turn) and gives every
    /// player their seat on screen. The avatars are drawn again only when moveAvatarAround.
    /// </summary>
    public virtual void TakeASeat(int serverPos, bool moveAvatarAround = true)
    {
        CalculateGamePostionMapping(serverPos == -1 ? MY_DECK_POS : serverPos);
        HideAllAvatar();
        if (mArrPlayer == null)
        {
            return;
        }
        foreach (BasePlayer player in mArrPlayer)
        {
            player.clientPos = GetClientPosFromServerPos(player.serverPos);
            if (moveAvatarAround)
            {
                ShowInfoOnAvatar(player);
            }
        }
        if (moveAvatarAround)
        {
            CheckShowInviteAndSitDown();
            CheckShowHostIcon();
        }
    }

    public virtual void TimerNextRoundReachZero()
    {
    }

    public int GetClientPosFromServerPos(int serverPos)
    {
        int clientPos;
        if (mapServerPosToClientPos.TryGetValue(serverPos, out clientPos))
        {
            return clientPos;
        }
        return -1;
    }

    protected AvatarScript GetAvatarScript(string username)
    {
        return GetAvatar(GetClientPositionFromUsername(username));
    }

    public Vector2 GetAvatarPositionFromClientPos(int clientPos)
    {
        return GetAvatarScreenPosition(clientPos);
    }

    protected void UpdatePlayerBalance(string username, long balance)
    {
        int clientPos = GetClientPositionFromUsername(username);
        if (clientPos != -1)
        {
            UpdatePlayerBalance(clientPos, balance);
        }
    }

    /// <summary>
    /// A free seat offers to invite someone to a seated player, and to sit down to a watcher.
    /// </summary>
    protected void CheckShowInviteAndSitDown()
    {
        foreach (int clientPos in mapClientPosToAvatar.Keys)
        {
            bool free = GetPlayer(clientPos) == null;
            ((GameObject)mapClientPosToSitDown[clientPos]).SetActive(free && !mSitOnTable);
            if (mapClientPosToInvite.ContainsKey(clientPos))
            {
                ((GameObject)mapClientPosToInvite[clientPos]).SetActive(free && mSitOnTable);
            }
        }
    }

    /// <summary>
    /// Sit down at the free seat whose button was tapped (SitDown0, SitDown3...).
    /// </summary>
    public void ButtonSitDownClick(GameObject goButton)
    {
        int clientPos = int.Parse(goButton.name.Substring("SitDown".Length));
        foreach (int serverPos in mapServerPosToClientPos.Keys)
        {
            if (mapServerPosToClientPos[serverPos] == clientPos)
            {
                RallatorContext.GetInstance().session.GameSitDown(serverPos);
                ShowDelayLoadingBox(1f);
                break;
            }
        }
    }

    public override void ButtonStandUpClick()
    {
        RallatorContext.GetInstance().session.GameStandUp();
    }

    /// <summary>
    /// The player leaves the seat and stays at the table as a watcher.
    /// </summary>
    protected void PlayerStandUp(string username)
    {
        BasePlayer player = GetPlayer(username);
        if (player == null)
        {
            return;
        }
        mArrPlayer.Remove(player);
        PlayerLeaveTable(player.clientPos);
        if (IsMe(username))
        {
            mSitOnTable = false;
            SetStandUpVisibility(false);
            TakeASeat(-1);
        }
        CheckShowInviteAndSitDown();
    }

    private void PlayerSitDown(BasePlayer player)
    {
        BasePlayer oldPlayer = GetPlayer(player.username);
        if (oldPlayer != null)
        {
            mArrPlayer.Remove(oldPlayer);
        }
        mArrPlayer.Add(player);
        if (IsMe(player.username))
        {
            mSitOnTable = true;
            SetStandUpVisibility(true);
            TakeASeat(player.serverPos);
        }
        else
        {
            player.clientPos = GetClientPosFromServerPos(player.serverPos);
            ShowInfoOnAvatar(player);
            CheckShowInviteAndSitDown();
        }
    }

    /// <summary>
    /// 7: a player sat down (or joined seated); 267: a player stood up, its name first.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        switch (kEvent.eventId)
        {
            case 7:
                foreach (BasePlayer player in TablesScene.ParseListPlayer((JoinTableResponse)kEvent.dataObject))
                {
                    PlayerSitDown(player);
                }
                break;
            case 267:
                PlayerStandUp(((CommonVectorValue)kEvent.dataObject).lstStringValue[0]);
                break;
        }
        base.OnDispatch(kEvent);
    }
}
