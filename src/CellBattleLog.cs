using UnityEngine;

/// <summary>
/// Battle record row: its message and a share button that reports the record's action and id.
/// </summary>
public class CellBattleLog : MonoBehaviour
{
    private Mission mMission;
    private PanelBattleLog.DoShareCB mCallBack;

    public void SetPosition(Vector2 vector)
    {
        gameObject.transform.localPosition = vector;
    }

    public void initData(Mission mission)
    {
        mMission = mission;
        transform.Find("LabelMessage").GetComponent<UILabel>().text = mission.msg;
    }

    public void onCallBack(PanelBattleLog.DoShareCB callBack)
    {
        mCallBack = callBack;
    }

    public void ButtonShareClick()
    {
        if (mCallBack != null)
        {
            mCallBack(mMission.action, mMission.id);
        }
    }
}
