using UnityEngine;

/// <summary>
/// Base of the 9-seat tables. The server numbers the seats 0 to 8 and the local player is drawn at
/// client seat 0; the others follow in order. Everything else is shared with the 4-seat tables.
/// </summary>
public abstract class Gamb9Scene : Gamb4Scene
{
    private const int NUM_SEAT = 9;
    private const int DEPTH_ACTION_PANEL = 20;

    /// <summary>
    /// Avatar0..8 and Invite1..8 go into the seat maps and the action button panel is created
    /// before the stored time event is replayed, since its handlers use them.
    /// </summary>
    protected override void SetupLayout()
    {
        for (int i = 0; i < NUM_SEAT; i++)
        {
            GameObject goAvatar = GameObject.Find("Avatar" + i);
            goAvatar.GetComponent<AvatarScript>().SetCallBack(new AvatarCallback(ClickOnAvatar));
            mapClientPosToAvatar.Add(i, goAvatar);
            if (i > 0)
            {
                mapClientPosToInvite.Add(i, GameObject.Find("Invite" + i));
            }
        }
        CreateActionPanel(DEPTH_ACTION_PANEL);
        if (RallatorContext.GetInstance().currentGameCode.Equals("lieng9p"))
        {
            mTimeEachTurn = 20;
        }
        Debug.Log("------ set time:" + mTimeEachTurn);

        if (StaticData.kEventTimePlay != null)
        {
            OnDispatch(StaticData.kEventTimePlay);
        }
    }

    /// <summary>
    /// Server seat myServerPos becomes client seat 0.
    /// </summary>
    protected override void CalculateGamePostionMapping(int myServerPos)
    {
        mapServerPosToClientPos.Clear();
        for (int serverPos = 0; serverPos < NUM_SEAT; serverPos++)
        {
            mapServerPosToClientPos[serverPos] = (serverPos - myServerPos + NUM_SEAT) % NUM_SEAT;
        }
    }

    protected void setMoneyAvatar(int clientPos, long money)
    {
        AvatarScript avatar = GetAvatar(clientPos);
        if (avatar != null)
        {
            avatar.SetKoin(money);
        }
    }
}
