/*
 * Shows an event pack banner and handles its button. The banner image is taken from the AvatarMng
 * cache, or downloaded and then cached, and is placed on the scene object named TextureAvtIAP. A
 * click either opens the pack's event_data URL or, for a shop pack, asks PanelShopNew's payment
 * listener for products and buys ixnevio.type7 one second later.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventIAPs : MonoBehaviour
{
    private InforPackSceneGame inforPack;
    public int PackId;

    void Start()
    {
    }

    public void SetUpDataPack(InforPackSceneGame value)
    {
        inforPack = new InforPackSceneGame();
        inforPack = value;
        StartCoroutine(DownloadAndShowAvatar(inforPack.event_image));
    }

    IEnumerator DownloadAndShowAvatar(string urlAvt)
    {
        Debug.Log("url avatata" + urlAvt);
        Texture2D textureAvt = null;
        textureAvt = AvatarMng.GetInstance().GetAvatarTexture(urlAvt);

        if (textureAvt == null)
        {
            Debug.Log("-------- Url player avatar : " + urlAvt);
            WWW www = new WWW(urlAvt);
            yield return www;

            byte[] arr = www.bytes;

            Debug.Log("------ Load avatar ok - size:" + arr.Length);
            if (arr != null && arr.Length > 0)
            {
                // LoadImage replaces the 776x450 size with the decoded image's own size; the
                // texture is cached under its URL, so later calls skip the download.
                textureAvt = new Texture2D(776, 450);
                textureAvt.LoadImage(arr);
                AvatarMng.GetInstance().AddTexute(urlAvt, textureAvt);
            }
        }

        if (textureAvt != null)
        {
            var goEvent = GameObject.Find("TextureAvtIAP");
            var uiTexture = goEvent.GetComponent<UITexture>();
            uiTexture.mainTexture = textureAvt;
            RallatorUtil.AddAlphaEffectToObject(goEvent, 0.6f);
        }
    }

    public void ButtonClick()
    {
        int idEvent = inforPack.shop_pack_id;
        // A shop_pack_id of 0 means the button only opens a link.
        if (idEvent == 0)
        {
            Debug.LogError("open url" + inforPack.event_data);
            Application.OpenURL(inforPack.event_data);
        }
        else
        {
            SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.QueryProduct();
            // The purchase is sent after a fixed one-second delay, whether or not the product
            // query has returned.
            DOVirtual.DelayedCall(1.0f, () =>
            {
                SingletionMonoBehaviour<PanelShopNew>.Instance.mPaymentListener.PurchaseProduct("ixnevio.type7");
            });

        }
    }

    void Update()
    {
    }
}
