/*
 * Runs a countdown ring on the "SpriteTime" child. RunTimeCicle shows it full and yellow, and
 * Update drains its fill over RUN_TIME seconds, turning it orange and then red with one ping
 * sound. When the fill reaches zero, StopTimeCircle hides it. SetTotalTimeRun changes the
 * duration, and InvisibleTime and VisibleTime hide and reshow the ring while the countdown keeps
 * going.
 */
using UnityEngine;

public class DiaView : MonoBehaviour
{
    private UISprite mSpriteTime;
    private float RUN_TIME = 15.0f;
    /// <summary>
    /// Fill drained per second, kept at 1 / RUN_TIME so a full ring empties in RUN_TIME seconds.
    /// </summary>
    private float FILL_SPEED = 1.0f / 15.0f;
    private float mElapsedTime = 0.0f;
    public bool invisibleTime = false;   
    private bool onRunTime = false;
    /// <summary>
    /// Allows one ping per run; StopTimeCircle re-arms it.
    /// </summary>
    private bool isPing = true;
    // Use this for initialization
    void Start()
    {
        Transform t = this.transform.Find("SpriteTime");
        if (t != null)
        {
            GameObject obj = t.gameObject;
            mSpriteTime = obj.GetComponent<UISprite>();
            obj.SetActive(false);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (mSpriteTime == null)
            return;
        if (!onRunTime)
            return;

        float dt = Time.deltaTime;
        mElapsedTime += dt;
        mSpriteTime.fillAmount -= FILL_SPEED * dt;
        // While hidden, the ring is deactivated again each frame, but its time and fill keep
        // advancing.
        if (invisibleTime)
        {
            Transform t = this.transform.Find("SpriteTime");
            if (t != null)
            {
                GameObject obj = t.gameObject;
                mSpriteTime = obj.GetComponent<UISprite>();
                obj.SetActive(false);
            }
        }
        // With the default 15 seconds, the ring turns orange after 6 seconds and red, with the
        // ping, after 10.5 seconds.
        if (mElapsedTime > 0.7f * RUN_TIME)
        {
            if (mSpriteTime.spriteName != "avatar_time_r")
            {
                mSpriteTime.spriteName = "avatar_time_r";
            
            }

            if (isPing)
            {
                SoundMng.GetInstance().PlayPing();
                isPing = false;
            }
        }
        else if (mElapsedTime > 0.4f * RUN_TIME)
        {
            if (mSpriteTime.spriteName != "avatar_time_o")
                mSpriteTime.spriteName = "avatar_time_o";

        }



        // fillAmount drains at FILL_SPEED, e.g. 1/15 per second for 15 seconds, so the stop fires
        // once the whole duration has passed.
        if (mSpriteTime.fillAmount <= 0.0f)
        {
            this.StopTimeCircle();
            mElapsedTime = 0.0f;
        }

    }

    public void RunTimeCicle()
    {
        onRunTime = true;
        mElapsedTime = 0.0f;
        GameObject obj = this.transform.Find("SpriteTime").gameObject;
        obj.SetActive(true);
        mSpriteTime.fillAmount = 1.0f;
        mSpriteTime.spriteName = "avatar_time_y";
        this.invisibleTime = false;        
    }

    public void StopTimeCircle()
    {
        onRunTime = false;
        isPing = true;
        GameObject obj = this.transform.Find("SpriteTime").gameObject;
        obj.SetActive(false);
    }

    /// <summary>
    /// Call before RunTimeCicle; e.g. 20 gives a fill speed of 0.05 per second and moves the color
    /// changes to 8 and 14 seconds.
    /// </summary>
    public void SetTotalTimeRun(float time)
    {
        RUN_TIME = time;
        FILL_SPEED = 1.0f / RUN_TIME;
        mSpriteTime.fillAmount = 1.0f;
    }

    public void InvisibleTime()
    {
        invisibleTime = true;
       
    }

    public void VisibleTime()
    {
        invisibleTime = false;
        // Only a running countdown is reshown; a stopped ring stays hidden.
        if (onRunTime)
        {
            Transform t = this.transform.Find("SpriteTime");
            if (t != null)
            {
                GameObject obj = t.gameObject;
                mSpriteTime = obj.GetComponent<UISprite>();
                obj.SetActive(true);
            }
        }
    }
}
