using UnityEngine;

/// <summary>
/// Modal "please wait" box. It closes itself after Show's seconds, or after TIME_MAX_SHOW when no
/// time was given.
/// </summary>
public class LoadingBoxScript : MonoBehaviour
{
    private const float TIME_MAX_SHOW = 15f;

    private float mTimeShow;
    private float mTimeClose = TIME_MAX_SHOW;

    public void Start()
    {
        mTimeShow = 0f;
    }

    void Update()
    {
        mTimeShow += Time.deltaTime;
        if (mTimeShow > mTimeClose)
        {
            CloseLoadingBox();
        }
    }

    public void SetMessage(string msg)
    {
        transform.Find("LabelMessage").GetComponent<UILabel>().text = msg;
    }

    public void Show(float seconds)
    {
        mTimeShow = 0f;
        mTimeClose = seconds;
    }

    public void CloseLoadingBox()
    {
        Destroy(gameObject);
    }
}
