using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shows one multi-day gift pack and handles its button. SetUpDataPacks fills the labels, keeps the
/// product id, card value, total koin and state, and starts a countdown when the pack has an end
/// date. RestButton turns the state into a button look. State 3 shows the price, 4 shows a claim
/// label and 5 shows a renewal price. OnBuy follows the same state: state 4 claims the day's bonus
/// through the session. Otherwise the pack is bought by IAP after a product query, or through the
/// card panel with the card value and total koin. Help closes any open help panels and then adds a
/// new one under goRoot showing the pack's total koin.
/// </summary>
public class PacksInfo : MonoBehaviour {

    public UILabel PackDays;
    public UILabel CardValue;
    public UILabel VipValue;
    public UILabel KoinTotal;
    public UILabel KoinDaily;
    public UILabel koinFirstTime;
    string productId;
    public UILabel DateTime_;
    int PackStates;
    long kointotal;
    public GameObject goRoot;
    public GameObject TimePack;
    long card;
    public UISprite BtnSprite;
    string endTime;
    // Use this for initialization
    void Start () {
		
	}


    public void SetUpDataPacks(int packday, int packstates,long cardValue,
        int vipValue,long koinTotal,long koinDaily,long koinFirst,string productid,string endDate)
    {
        kointotal = koinTotal;
        PackDays.text = "GÓI "+packday + " NGÀY";
        KoinTotal.text = RallatorUtil.FormatCurrency(koinTotal);
        KoinDaily.text = RallatorUtil.FormatCurrency(koinDaily) + " Koin";
        VipValue.text = RallatorUtil.FormatCurrencyAndRoundUp(vipValue, 1000) +" VIP";
        koinFirstTime.text = RallatorUtil.FormatCurrency(koinFirst);
        this.productId = productid;
        PackStates = packstates;
        card = cardValue;
        // An empty end date hides the timer; any other value must be a date string that
        // Convert.ToDateTime can parse, because TimeDown parses it on every tick.
        if(endDate ==string.Empty)
        {
            TimePack.SetActive(false);
        }else
        {
            TimePack.SetActive(true);
            endTime = endDate;
            // The countdown starts only here. A second SetUpDataPacks call with a date starts
            // another one.
            StartCoroutine(TimeDown());
        }
        
        RestButton(packstates);
    }

    public IEnumerator TimeDown()
    {
        System.DateTime date = System.Convert.ToDateTime(endTime);

        int H = 24 - System.DateTime.Now.Hour - 1;
        int M = 60 - System.DateTime.Now.Minute - 1;
        int S = 60 - System.DateTime.Now.Second;
        // The day count is 1 plus the whole days left until the end date. The clock part is the
        // time until midnight. With an end 3 days and 5 hours away at 20:00:00, this shows "4 ngày
        // 03:59:00".
        DateTime_.text =  (1+ (date - System.DateTime.Now).Days) +" ngày "
            + (H >= 10 ? H.ToString() : "0" + H.ToString()) + ":"
            + (M >= 10 ? M.ToString() : "0" + M.ToString()) + ":"
            + (S >= 10 ? S.ToString() : "0" + S.ToString());
        yield return new WaitForSeconds(1);   StartCoroutine(TimeDown());
    }

    public void RestButton(int packstates)
    {

        // States other than 3, 4 and 5 leave the sprite and label unchanged.
        switch(packstates)
        {
            case 3:
                BtnSprite.spriteName = "Rectangle 58";
                CardValue.text = RallatorUtil.FormatCurrency(card) + "đ";
                break;
            case 4:
                BtnSprite.spriteName = "Rectangle 48";
                CardValue.text ="Nhận";
                break;
            case 5:
                BtnSprite.spriteName = "Rectangle 58";
                CardValue.text = "Gia Hạn (" + RallatorUtil.FormatCurrency(card)+ "đ)";
                break;
        }
    }


    public void Help()
    {
        if(goRoot == null)
        {
            return;
        }

        // Every help panel already in the scene is hidden or destroyed first, so only the new one
        // stays visible.
        PanelHelpShop[] panelhelpshop = FindObjectsOfType<PanelHelpShop>();
        if (panelhelpshop != null)
        {
            for (var i = 0; i < panelhelpshop.Length; i++)
            {
                panelhelpshop[i].OnHidePanel();
            }
        }

        // The prefab is loaded from Resources by name and made a child of goRoot, which is why
        // Help does nothing without goRoot.
        Object ass = Resources.Load("PanelHelpShop", typeof(Object));
        GameObject mm = NGUITools.AddChild(goRoot, (GameObject)ass);
        PanelHelpShop panel = mm.GetComponent<PanelHelpShop>();
        if (panel != null) {
            panel.SetUI(kointotal);
        }
    }

    public void OnBuy()
    {
        if(PackStates ==4)
        {
            // A state 4 pack is claimed, not bought. The card value and 3389 go to the session,
            // and no payment starts.
            RallatorContext.GetInstance().session.ReceivedDialyBonusShopNew(card,3389);
            return;
        }

        if (SingletionMonoBehaviour<PanelShopNew>.Instance.CheckOnlyBtnIAPActive())
        {
            SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.QueryProduct();
            DOVirtual.DelayedCall(2f,delegate() {
                SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.PurchaseProduct(productId);
            });
            return;
        }

        // The 1 is the value of PanelConfirm.PackType.DailyBonusBuy.
        SingletionMonoBehaviour<PanelShopNew>.Instance.PanelCardShopNew.SetUpUI((int)card, kointotal, 1, productId);
    }
}
