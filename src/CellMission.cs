using UnityEngine;

/// <summary>
/// Mission row: its message and, while not done, a button that reports the mission id.
/// </summary>
public class CellMission : MonoBehaviour
{
    public delegate void DoneClickDelegate(int id);

    public DoneClickDelegate callback;

    private Mission mMission;

    public void SetPosition(Vector2 vector)
    {
        gameObject.transform.localPosition = vector;
    }

    public void SetMission(Mission mission)
    {
        mMission = mission;
        transform.Find("LabelMessage").GetComponent<UILabel>().text = mission.msg;
        transform.Find("ButtonDo").gameObject.SetActive(mission.status != 1);
    }

    public void ButtonDoClick()
    {
        if (callback != null)
        {
            callback(mMission.id);
        }
    }
}
