/*
 * Payment-method chooser for the daily offer, where each button forwards to the PanelNapCardDay
 * singleton. Google Play queries products, then starts the purchase. The carrier and BIT buttons
 * open the card form for that card type and hide this chooser.
 */
using UnityEngine;

public class PanelMoreIAPDay : MonoBehaviour
{  
	public PanelMoreIAPDay()
	{

	}
	void Start () 
	{
		
	}   

	public void OnShow(bool show)
    {
        gameObject.SetActive(show);
    }

	public void OnClickGGPlayDay ()//google play 
    {
		SingletionMonoBehaviour<PanelNapCardDay>.Instance.mPaymentListener.QueryProduct();
        SingletionMonoBehaviour<PanelNapCardDay>.Instance.MakePayment();
    }
	
	public void OnClickVTDay ()
    {
		SingletionMonoBehaviour<PanelNapCardDay>.Instance.OnShow(CardType.VTT);
        gameObject.SetActive(false);
    }
    public void OnClickMobiDay()
    {
		SingletionMonoBehaviour<PanelNapCardDay>.Instance.OnShow(CardType.MOBI);
        gameObject.SetActive(false);
    }
    public void OnClickVinaDay()
    {
		SingletionMonoBehaviour<PanelNapCardDay>.Instance.OnShow(CardType.VINA);
        gameObject.SetActive(false);
    }
    public void OnClickBIT()
    {
		SingletionMonoBehaviour<PanelNapCardDay>.Instance.OnShow(CardType.BIT);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Reopens the daily IAP panel in GamesScene and destroys the card-entry singleton through
    /// OnHide.
    /// </summary>
    public void Back()
    {
		FindObjectOfType<GamesScene>().ShowPanelIAPDay();
		SingletionMonoBehaviour<PanelNapCardDay>.Instance.OnHide();
        
    }
}
