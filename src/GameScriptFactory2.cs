/*
 * Attaches the game script to "UI Root" when the scene starts and routes UI button clicks to it.
 * Only game code "bingnew" is supported: Start throws for any other code, and the click handlers
 * then find no script and do nothing.
 */
using UnityEngine;

public class GameScriptFactory2 : MonoBehaviour
{
    private float mLastInviteTime;

    private void Start()
    {
        GameObject gameObject = GameObject.Find("UI Root");
        Debug.Log("------ Attach commponent for game scene :" + RallatorContext.GetInstance().currentGameCode);
        string currentGameCode;
        currentGameCode = RallatorContext.GetInstance().currentGameCode;
        if (currentGameCode == "bingnew")
        {
            gameObject.AddComponent<GameMaubinh2>();
            return;
        }
        throw new UnityException("--- Not attach game script yet");
    }

    /// <summary>
    /// Looks the script up again on each click rather than caching it, and returns null for any
    /// code other than "bingnew".
    /// </summary>
    private GambCommon GetSceneScript()
    {
        GameObject gameObject = GameObject.Find("UI Root");
        string currentGameCode;
        currentGameCode = RallatorContext.GetInstance().currentGameCode;
        if (currentGameCode == "bingnew")
        {
            return gameObject.GetComponent<GameMaubinh2>();
        }
        return null;
    }

    public void ButtonBackClick()
    {
        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            sceneScript.ButtonMenuClick();
        }
    }

    public void ButtonChatClick()
    {
        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            sceneScript.ShowChatInput();
        }
    }

    public void ButtonStandUpClick()
    {
        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            sceneScript.ButtonStandUpClick();
        }
    }

    public void ButtonGuideClick()
    {
        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            sceneScript.ShowGuideBaucua();
        }
    }

    public void ButtonTopupClick()
    {
        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            sceneScript.ShowTopUpPanel();
        }
    }

    public void ButtonAvatarClick(int clientPos)
    {
    }

    /// <summary>
    /// Allows one invite request per 10 seconds. A zero timestamp means no invite has been sent
    /// yet. For example, a click at 105 s after one at 100 s is refused with a toast and does not
    /// reset the timer, while a click at 110 s goes through.
    /// </summary>
    public void ButtonInviteClick()
    {
        float num = 10f;
        if (mLastInviteTime != 0f && Time.time - mLastInviteTime < num)
        {
            if (RallatorContext.GetInstance().mCurrentScence != null)
            {
                RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi 10s để thực hiện tiếp thao tác này");
            }
            return;
        }
        mLastInviteTime = Time.time;
        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            sceneScript.LoadInviteList();
        }
    }
}
