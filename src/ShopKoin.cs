/*
 * Fills the fixed koin pack slots from card data that the remote config parses from JSON.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopKoin : MonoBehaviour
{
    public List<InforPackKoins> LstPack;
    public int PackID = 40;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void OnShow()
    {
        gameObject.SetActive(true);
        SetUpUIShopKoin();
    }

    public void SetUpUIShopKoin(string jsonValue = "")
    {
        // OnShow passes an empty string. The returned array needs at least LstPack.Count entries,
        // because slot i reads card[i].
        InforCard[] card = RemoteConfigDataFake.Instance.GetLstCardInPackKOIN(jsonValue);
        for (int i = 0; i < LstPack.Count; i++)
        {
            LstPack[i].SetupData(new InforCard(card[i].productId, card[i].vietnamdong, card[i].koinOld, card[i].koinReal));
        }
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
    }
}
