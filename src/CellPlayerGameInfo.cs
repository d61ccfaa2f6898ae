using UnityEngine;
using rallator.proto;

/// <summary>
/// One game's record on the player info screen: the game, its level and the wins and losses.
/// </summary>
public class CellPlayerGameInfo : MonoBehaviour
{
    public UILabel mLblGame, mLblLevel, mLblWin, mLblLose;

    public void SetPosition(Vector2 vector)
    {
        gameObject.transform.localPosition = vector;
    }

    public void SetGameInfo(ExperienceInfo info)
    {
        mLblGame.text = RallatorUtil.GetShortGameTitleFromCode(info.gameCode);
        mLblLevel.text = info.level + string.Empty;
        mLblWin.text = info.winMatch + string.Empty;
        mLblLose.text = info.looseMatch + string.Empty;
    }
}
