/*
 * Payment-method chooser for the daily-quest offer, routed to the PanelDailyQuestIAP singleton.
 * Google Play queries products and then calls IAPWEEK on the first IapButton found. The card
 * buttons open the quest card form for a type and hide this chooser.
 */
using UnityEngine;

public class PanelMoreIPA : MonoBehaviour
{

 public PanelMoreIPA()
    {

    }
	// Use this for initialization
	void Start () {
	
	}
    public void OnShow(bool show)
    {
        gameObject.SetActive(show);
    }
	public void OnClickGGPlay ()
	{
		SingletionMonoBehaviour<PanelDailyQuestIAP>.Instance.mPaymentListener.QueryProduct();
		IapButton Iap = FindObjectOfType<IapButton>();
		Iap.IAPWEEK();

	}
    public void OnClickVT()
    {
		SingletionMonoBehaviour<PanelDailyQuestIAP>.Instance.OnShow(CardType.VTT);
        gameObject.SetActive(false);
    }
    public void OnClickMobi()
    {
		SingletionMonoBehaviour<PanelDailyQuestIAP>.Instance.OnShow(CardType.MOBI);
        gameObject.SetActive(false);
    }
    public void OnClickVina()
    {
		SingletionMonoBehaviour<PanelDailyQuestIAP>.Instance.OnShow(CardType.VINA);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Despite the name, this opens the card form with the BIT type, like the other card buttons.
    /// </summary>
    public void OnClickBITOrBack()
    {
		SingletionMonoBehaviour<PanelDailyQuestIAP>.Instance.OnShow(CardType.BIT); 
        gameObject.SetActive(false);
    }
   

}
