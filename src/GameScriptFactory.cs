/*
 * Attaches the game script that matches currentGameCode to UI Root when the scene starts. Later it
 * looks that script up again to route back, chat, guide, top-up and invite presses. An unknown
 * code throws in Start. GetSceneScript returns null for an unknown code, and the handlers then do
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameScriptFactory : MonoBehaviour
{
    private float mLastInviteTime;
    public GameScriptFactory() { }
    private void Start()
    {
        GameObject uiRootGo = GameObject.Find("UI Root");

        Debug.Log("------ Attach commponent for game scene :" + RallatorContext.GetInstance().currentGameCode);

        // The codes xocdia, baucua and catte attach nothing here, so GetSceneScript finds their
        // scripts only if they are already on UI Root.
        switch (RallatorContext.GetInstance().currentGameCode)
        {
            case "tienlenmn":
            case "solotienlenmn":
            case "tienlenmnnhatantat":
            case "tienlenmndc":
            case "solotienlenmndc":
                uiRootGo.AddComponent<GameTienlen>();
                break;

            case "solosam":
            case "sam":
                uiRootGo.AddComponent<GameSam>();
                break;

            case "phom":
            case "solophom":
                uiRootGo.AddComponent<GamePhom>();
                break;

            case "bacay":
                uiRootGo.AddComponent<GameBacay>();
                break;

            case "lieng":
                uiRootGo.AddComponent<GameLieng>();
                break;

            case "bing":
                uiRootGo.AddComponent<GameMaubinh>();
                break;

            case "bacaychuong":
                uiRootGo.AddComponent<GameBacayChuong>();
                break;

            case "lieng9p":
                uiRootGo.AddComponent<GameLieng9>();
                break;

            case "xocdia":
                break;

            case "baucua":
                break;

            case "poker":
                // Poker and xito expect both scripts on UI Root already. Each disables the other's
                // script. Poker adds GamePoker9 only if it is missing, while xito keeps its existing
                // GameXito.
                uiRootGo.GetComponent<GameXito>().enabled = false;
                if (uiRootGo.GetComponent<GamePoker9>() == null)
                {
                    uiRootGo.AddComponent<GamePoker9>();
                }
                break;

            case "xito":
                uiRootGo.GetComponent<GamePoker9>().enabled = false;
                break;

            case "catte":
                break;

            case "taixiu":
                uiRootGo.AddComponent<GameTaiXiu>();
                break;

            default:
                // An unknown game code stops Start with a UnityException, leaving no game script
                // attached.
                throw new UnityException("--- Not attach game script yet");
        }
    }

    private static Dictionary<string, int> sCacheFirst;
    private static Dictionary<string, int> sCacheSecond;



    /// <summary>
    /// Looks up UI Root and the script on every call rather than keeping a reference; it must list
    /// the same codes as Start for the buttons to reach the game.
    /// </summary>
    private GambCommon GetSceneScript()
    {
        Debug.Log("--------- gameCode " + RallatorContext.GetInstance().currentGameCode);
        GameObject uiRootGo = GameObject.Find("UI Root");
        switch (RallatorContext.GetInstance().currentGameCode)
        {
            case "tienlenmn":
            case "tienlenmndc":
            case "solotienlenmn":
            case "tienlenmnnhatantat":
            case "solotienlenmndc":
                return uiRootGo.GetComponent<GameTienlen>();

            case "sam":
            case "solosam":
                return uiRootGo.GetComponent<GameSam>();

            case "bacay":
                return uiRootGo.GetComponent<GameBacay>();

            case "lieng":
                return uiRootGo.GetComponent<GameLieng>();

            case "solophom":
            case "phom":
                return uiRootGo.GetComponent<GamePhom>();

            case "bing":
                return uiRootGo.GetComponent<GameMaubinh>();

            case "bacaychuong":
                return uiRootGo.GetComponent<GameBacayChuong>();

            case "lieng9p":
                return uiRootGo.GetComponent<GameLieng9>();

            case "xocdia":
                return uiRootGo.GetComponent<GameXocdia>();

            case "poker":
                return uiRootGo.GetComponent<GamePoker9>();

            case "xito":
                return uiRootGo.GetComponent<GameXito>();

            case "baucua":
                return uiRootGo.GetComponent<GameBaucua>();

            case "catte":
                return uiRootGo.GetComponent<GameCatte>();

            case "taixiu":
                return uiRootGo.GetComponent<GameTaiXiu>();
        }

        return null;
    }

    public void ButtonBackClick()
    {
        GambCommon gameScript = GetSceneScript();
        if (gameScript != null)
        {
            gameScript.ButtonMenuClick();
        }
    }



    public void ButtonChatClick()
    {
        GambCommon gameScript = GetSceneScript();
        if (gameScript != null)
        {
            gameScript.ShowChatInput();
        }
    }

    /// <summary>
    /// Calls ShowGuideBaucua on whichever game script is active, whatever the game code.
    /// </summary>
    public void ButtonGuideClick()
    {
        GambCommon gameScript = GetSceneScript();
        if (gameScript != null)
        {
            gameScript.ShowGuideBaucua();
        }
    }

    public void ButtonTopupClick()
    {
        GambCommon gameScript = GetSceneScript();
        if (gameScript != null)
        {
            gameScript.ShowTopUpPanel();
        }
    }

    public void ButtonAvatarClick(int clientPos)
    {
    }

    public void ButtonInviteClick()
    {
        float DELAY_INVITE_SECOND = 10f;
        // Ten-second cooldown. A zero timestamp lets the first press through. If a press is
        // accepted at 12.0, a press at 18.5 is refused with a toast and one at 22.1 passes.
        // Refused presses do not reset the timer.
        if (mLastInviteTime != 0 && Time.time - mLastInviteTime < DELAY_INVITE_SECOND)
        {
            if (RallatorContext.GetInstance().mCurrentScence != null)
            {
                RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi 10s để thực hiện tiếp thao tác này");
            }
            return;
        }

        // The time is recorded before the lookup, so the cooldown starts even if no game script is
        // found.
        mLastInviteTime = Time.time;
        GambCommon gameScript = GetSceneScript();
        if (gameScript != null)
        {
            gameScript.LoadInviteList();
        }
    }
}
