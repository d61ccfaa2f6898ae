/*
 * Two-card choice panel for GameXito. setCard puts the first two ids on the card objects and fades
 * them in. A click on either card reports it to the scene through chooseCard, stores the other
 * card as cardIdHide, fades the unchosen card to half alpha and disables both buttons. isChoose
 * blocks a second pick until setCard runs again, and isClose keeps the close handler from
 * destroying twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelChooseCard : MonoBehaviour
{
	public delegate void PasswordInputDoneDelegate(string pwd);
    public PasswordInputDoneDelegate mPasswordInputDone;

	public GameXito mScence;

    public GameObject card1;
    public GameObject card2;
    public GameObject card1Check;
    public GameObject card2Check;
    public List<int> arrCards = new List<int>();
    private bool isClose = false;
    private bool isChoose = false;
    public void ButtonCloseClick()
    {
        if (!isClose)
        {
            Destroy(gameObject);
            isClose = true;
        }
    }
    /// <summary>
    /// arrCards must hold at least two entries. This parameter hides the field of the same name,
    /// which stays unchanged.
    /// </summary>
    public void setCard(List<int> arrCards)
    {
        CardScript c1 = card1.GetComponent<CardScript>();
        CardScript c2 = card2.GetComponent<CardScript>();

        c1.SetCardId(arrCards[0]);
        c2.SetCardId(arrCards[1]);

        Debug.Log("---------------- card 1 : " + arrCards[0] + "-----------------" + " card2 " + arrCards[1]);
        
        isChoose = false;

        card1.SetActive(true);
        card2.SetActive(true);

        // Both check markers start at half alpha, and the chosen card's marker rises to full on
        // click.
        TweenAlpha.Begin(card1Check, 0.2f, 0.5f);
        TweenAlpha.Begin(card2Check, 0.2f, 0.5f);

        TweenAlpha.Begin(card1, 0.2f, 1);
        TweenAlpha.Begin(card2, 0.2f, 1);
    }

    public void card1Click()
    {
        if (!isChoose)
        {
            CardScript c1 = card1.GetComponent<CardScript>();
            CardScript c2 = card2.GetComponent<CardScript>();


            // mScence must be assigned before any click; the choice is sent before any visual
            // change.
            mScence.chooseCard(c1.cardId);

            TweenAlpha.Begin(card1Check, 0.5f, 1);

            TweenAlpha.Begin(card2, 1f, 0.5f);

            isChoose = true;
            mScence.cardIdHide = c2.cardId;

            card1.GetComponent<UIButton>().enabled = false;
            card2.GetComponent<UIButton>().enabled = false;
        }
    }

    public void card2Click()
    {
        if (!isChoose)
        {
            CardScript c1 = card1.GetComponent<CardScript>();
            CardScript c2 = card2.GetComponent<CardScript>();

            mScence.chooseCard(c2.cardId);
            isChoose = true;

            TweenAlpha.Begin(card2Check, 0.2f, 1);
            TweenAlpha.Begin(card1, 0.2f, 0.5f);

            mScence.cardIdHide = c1.cardId;

            card1.GetComponent<UIButton>().enabled = false;
            card2.GetComponent<UIButton>().enabled = false;
        }
    }

}
