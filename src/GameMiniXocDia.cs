/*
 * Runs a red-or-white pick popup: 1.5 seconds after Start it begins a 5-second countdown. A pick
 * sends 1 for red or 2 for white, and a timeout sends -1, through clickX2Reward. Either path
 * disables both buttons, hides the clock and sends XocdiaMiniGame a single "XocDia" message, with
 * isUserOnClik preventing a second send.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class GameMiniXocDia : MonoBehaviour
{
    public UILabel TxtTimeDown;
    public GameObject BtnRed;
    public GameObject BtnWhite;
    public Animator animation;
    public GameObject Oclock;
    /// <summary>
    /// Becomes true after a pick or a timeout, blocking further picks; BtnChose exposes it.
    /// </summary>
    bool isChose = false;
    public Transform parentKoin;
    /// <summary>
    /// Guards the clock hiding and the XocDia message so they happen once.
    /// </summary>
    bool isUserOnClik = false;
    private bool isSendEventAnalytic;
    private float TimeDelayFallingBowl = 1.5f;


    // Use this for initialization
    void Start()
    {
        DOVirtual.DelayedCall(TimeDelayFallingBowl, () => { StartCoroutine(TimeDown(5f)); });
    }
    private void LateUpdate()
    {
        if (!isSendEventAnalytic)
        {
            isSendEventAnalytic = true;
        }
    }
    public bool BtnChose()
    {

        return isChose;
    }
    public void BtnClickChoseWhite()
    {
        if (!isChose)
        {
            RallatorContext.GetInstance().session.clickX2Reward(2);
            ReseTUI(2);
        }

    }
    public void BtnClickChoseRed()
    {
        if (!isChose)
        {
            RallatorContext.GetInstance().session.clickX2Reward(1);
            ReseTUI(1);

        }
    }
    /// <summary>
    /// Each call shows the value, decrements it and, while it stays at or above 0, waits a second
    /// and starts the next call. The call that shows 1 sets time to 0, waits, starts the call
    /// showing 0, then sends the -1 timeout unless a pick came first.
    /// </summary>
    IEnumerator TimeDown(float time)
    {
        TxtTimeDown.text = time.ToString();
        time--;
        if (time >= 0)
        {

            yield return new WaitForSeconds(1f);
            StartCoroutine(TimeDown(time));
        }
        if (time == 0 && !isUserOnClik)
        {
            isChose = true;
            isUserOnClik = true;
            BtnRed.GetComponent<UIButton>().enabled = false;
            BtnWhite.GetComponent<UIButton>().enabled = false;
            Oclock.SetActive(false);
            RallatorContext.GetInstance().session.clickX2Reward(-1);
            FindObjectOfType<XocdiaMiniGame>().SendMessage("XocDia", 1);
        }
    }

    /// <summary>
    /// Spawns a coin label under parentKoin at 1.5 scale and moves it to (0, 180).
    /// </summary>
    public void KoinEffect(long KoinValue)
    {
        var path = "LabelKoin2";
        Object objectKoin = Resources.Load(path, typeof(Object));
        GameObject goEffect = NGUITools.AddChild(parentKoin.gameObject, (GameObject)objectKoin);


        // Add "TEXT" : hiển thị kết quả
        goEffect.transform.localScale = new Vector2(1.5f, 1.5f);
        LabelKoinScript2 les = goEffect.GetComponent<LabelKoinScript2>();
        les.SetKoin(KoinValue);
        les.Move(les.transform.localPosition, new Vector2(0, 180));
    }

    public void ReseTUI(int valueSelect)
    {
        isChose = true;
        if (!isUserOnClik)
        {
            Oclock.SetActive(false);
            isUserOnClik = true;
            FindObjectOfType<XocdiaMiniGame>().SendMessage("XocDia", 1);
        }
        // Highlights the picked color and greys the other; values other than 1 and 2 change no
        // sprites.
        switch (valueSelect)
        {
            case 1:
                BtnRed.GetComponent<UISprite>().spriteName = "selectdo";
                BtnWhite.GetComponent<UISprite>().spriteName = "outtrang";
                break;
            case 2:
                BtnWhite.GetComponent<UISprite>().spriteName = "selecttrang";
                BtnRed.GetComponent<UISprite>().spriteName = "outdo";
                break;
        }
        BtnRed.GetComponent<UIButton>().enabled = false;
        BtnWhite.GetComponent<UIButton>().enabled = false;

    }

    public void StopAnimation()
    {
        animation.enabled = false;
    }

    public void OnHide()
    {
        // Destroys the whole popup object.
        Destroy(gameObject);
    }
}
