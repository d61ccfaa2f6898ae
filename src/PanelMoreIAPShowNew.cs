/*
 * Builds and drives a two-column list of payment-method buttons, then forwards a click either to
 * the card-entry panel for a chosen card type or to an in-app purchase. Start fills lstBtn from
 * the remote card-shop config and instantiates one ButtonCard prefab per entry. The card handlers
 * open PanelNapCardShopNew and hide this list. The purchase handler uses the product id that
 * PanelNapCardShopNew.SetUpUI stored earlier.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PanelMoreIAPShowNew : MonoBehaviour
{
    public Transform BtnGroup;
    /// <summary>
    /// Holds buttons in display order. Entries are only ever appended, so each call to Start or
    /// SetupUI adds to what is already there.
    /// </summary>
    List<CARDTYPESHOP> lstBtn = new List<CARDTYPESHOP>();
    
    private static TweenCallback ta;

    // Start is called before the first frame update
    void Start()
    {
        // The order gives the layout: entries with status 1 first, then the hard-coded entry, then
        // entries with status 0. Entries with any other status are never shown.
        SetupUI(true);
        lstBtn.Add(new CARDTYPESHOP(1, "GGPLAY", "Google Play"));
        SetupUI(false);
        SetLstViewBtn(lstBtn);
    }

    public void SetupUI(bool checkActive)
    {
        CARDTYPESHOP[] b = RemoteConfigDataFake.Instance.GetListCardShop();
        for (int i = 0; i < b.Length; i++)
        {
            if (checkActive)
            {
                if (b[i].status == 1)
                {
                    lstBtn.Add(b[i]);
                }
            }
            else if (!checkActive)
            {
                if (b[i].status == 0)
                {
                    lstBtn.Add(b[i]);
                }      
            }

        }
    }

    /// <summary>
    /// Lays buttons out two per row. Even indexes go left at x -165 and odd indexes go right at x
    /// 165. The row is i / 2 in integer division, and y is 57.9 - 100 * row. For example, i = 3
    /// gives row 1 and position (165, -42.1).
    /// </summary>
    public void SetLstViewBtn(List<CARDTYPESHOP> lstBtn)
    {
        for (int i = 0; i < lstBtn.Count; i++)
        {
            Debug.Log(lstBtn[i].status + "__" + i);
            Object prefab = Resources.Load("ButtonCard", typeof(Object));
            GameObject newObject = NGUITools.AddChild(BtnGroup.gameObject, (GameObject)prefab);
            newObject.transform.localPosition = i % 2 == 0
                ? new Vector3(-165, 57.9f - 100 * (i / 2), 0f)
                : new Vector3(165, 57.9f - 100 * (i / 2), 0f);
            newObject.GetComponent<ButtonCardShop>().SetUp(lstBtn[i]);
        }
    }

    public void OnShow(bool show)
    {
        gameObject.SetActive(show);
    }

    public void OnClickAce()
    {
        PanelNapCardShopNew.Instance.OnShow(CardType.ACE);
        gameObject.SetActive(false);
    }

    public void OnClickVT()
    {
        PanelNapCardShopNew.Instance.OnShow(CardType.VTT);
        gameObject.SetActive(false);
    }

    public void OnClickMobi()
    {
        PanelNapCardShopNew.Instance.OnShow(CardType.MOBI);
        gameObject.SetActive(false);
    }

    public void OnClickVina()
    {
        PanelNapCardShopNew.Instance.OnShow(CardType.VINA);
        gameObject.SetActive(false);
    }

    public void OnClickBIT()
    {
        PanelNapCardShopNew.Instance.OnShow(CardType.BIT);
        gameObject.SetActive(false);
    }

    public void Back()
    {
        PanelNapCardShopNew.Instance.OnHide();
    }

    /// <summary>
    /// Queries the product catalogue first, then purchases two seconds later. The final true makes
    /// the delay ignore Unity's time scale.
    /// </summary>
    public void OnCickGGPlay()
    {
        PanelShopNew.Instance.mPaymentListener.QueryProduct();
        DOVirtual.DelayedCall(2f, () =>
        {
            PanelShopNew.Instance.mPaymentListener.PurchaseProduct(PanelNapCardShopNew.Instance.producID);
        }, true);
    }
}
