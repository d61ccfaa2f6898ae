/*
 * Shows the total koin of a pack in a help popup and closes it by destroying the object or only
 * hiding it.
 */
using UnityEngine;

public class PanelHelpShop : MonoBehaviour {

    public UILabel LabelKoin;
    public bool HelpShop = true;

    // Use this for initialization
    void Start () {
	}

    public void SetUI(long koinTotal)
    {
        LabelKoin.text = RallatorUtil.FormatCurrency( koinTotal )+ " Koin";
    }


    public void OnHidePanel()
    {
        // A panel with HelpShop set is destroyed; otherwise it is only deactivated and can be
        // shown again.
        if(HelpShop)
        {
            Destroy(this.gameObject);
        }else
        {
            gameObject.SetActive(false);
        }
        
    }
}
