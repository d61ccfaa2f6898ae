/*
 * Builds a battle log list and relays share actions. initData hides existing cells, then turns
 * each group of three numbers and three strings into a Mission shown in a reused or new
 * CellBattleLog, stacked 110 units apart. Cell actions go to the DoShareCB set by onDoShare. A
 * completed Facebook share from DoShareFacebook passes the remembered battle id to the
 * ShareSuccessCB. Because initData clears both callbacks, onDoShare and onShareSuccess must be
 * called after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelBattleLog : MonoBehaviour
{
    public GameObject goScroll;
    public DoShareCB mDoShareCB;
    public ShareSuccessCB mShareSuccessCB;

    public delegate void DoShareCB(string action, int id);

    public delegate void ShareSuccessCB(int id);


    /// <summary>
    /// Battle id awaiting a share result; int.MinValue means none is pending.
    /// </summary>
    private int idBattle;

    public void initData(List<string> lstString, List<long> lstLong)
    {
        // A null list leaves the panel and its callbacks as they were.
        if (lstString == null || lstLong == null) return;
        mDoShareCB = null;
        mShareSuccessCB = null;
        idBattle = int.MinValue;

        float posX = 0;
        float posY = 0;

        // Hidden cells form the pool that findCellBattleLog draws from, so rows are reused rather
        // than destroyed.
        foreach (Transform item in goScroll.transform)
        {
            item.gameObject.SetActive(false);
        }

        UnityEngine.Object prefab = Resources.Load("CellBattleLog", typeof(UnityEngine.Object));
        if (prefab == null)
        {
            Debug.LogError("Null prefab");
        }
        // Entries i, i+1 and i+2 of both lists form one Mission. For example, six values in
        // lstLong give two cells, at y 0 and y -110.
        for (int i = 0; i < lstLong.Count; i = i + 3)
        {
            Mission b = new Mission((int)lstLong[i], (int)lstLong[i + 1], (int)lstLong[i + 2], lstString[i],
                                    lstString[i + 1], lstString[i + 2]);

            GameObject goCell = findCellBattleLog();
            if (goCell == null)
            {
                goCell = NGUITools.AddChild(goScroll, (GameObject)prefab);
            }
            goCell.SetActive(true);

            CellBattleLog cBattleCell = goCell.GetComponent<CellBattleLog>();
            cBattleCell.SetPosition(new Vector2(posX, posY));
            posY -= 110;

            cBattleCell.initData(b);
            // The lambda reads mDoShareCB when the cell fires, so a callback set after initData
            // still receives it.
            cBattleCell.onCallBack((action, id) =>
                                   {
                                       if (mDoShareCB != null)
                                       {
                                           mDoShareCB(action, id);
                                       }
                                   });
        }
    }

    private GameObject findCellBattleLog()
    {
        foreach (Transform item in goScroll.transform)
        {
            if (!item.gameObject.activeSelf)
            {
                return item.gameObject;
            }
        }
        return null;
    }

    public void backClick()
    {
        Destroy(gameObject);
    }

    public void onDoShare(DoShareCB callback)
    {
        mDoShareCB = callback;
    }

    public void onShareSuccess(ShareSuccessCB callBack)
    {
        mShareSuccessCB = callBack;
    }

    public void DoShareFacebook(int idBattle, string urlImage)
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                // When the user is not logged in, only a login is started and the share is not
                // retried, so the caller must call again.
                Facebook.Unity.FB.LogInWithReadPermissions(new List<string> {"public_profile", "email"});
            }
            else
            {
                Debug.Log("-------Url Image to Share: " + urlImage);
                this.idBattle = idBattle;
                Facebook.Unity.FB.FeedShare(string.Empty, new Uri(urlImage), string.Empty, string.Empty, string.Empty,
                                            null, string.Empty, ShareCallBack);
            }
        }
    }

    private void ShareCallBack(Facebook.Unity.IShareResult result)
    {
        Debug.Log("-------ShareCallBack");
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!String.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("ShareLink On= " + Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
            if (mShareSuccessCB != null && idBattle != int.MinValue)
            {
                mShareSuccessCB(idBattle);
                // Reset so that one share reports success only once.
                idBattle = int.MinValue;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
