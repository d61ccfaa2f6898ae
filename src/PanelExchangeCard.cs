/*
 * Offers three carrier choices and reports the chosen one as code 1, 2 or 3 through the callback
 * registered with onComplete. Cancel only destroys the panel.
 */
using UnityEngine;

public class PanelExchangeCard : MonoBehaviour {
    private const int VINA = 1;
    private const int MOBI = 2;
    private const int VIETTEL = 3;

    public delegate void CallBack(int data);
    public CallBack mCallBack;

    /// <summary>
    /// If no callback has been registered, the carrier buttons do nothing.
    /// </summary>
    public void vinaClick()
    {
        if (mCallBack != null)
        {
            mCallBack(VINA);
        }
    }

    public void mobiClick()
    {
        if (mCallBack != null)
        {
            mCallBack(MOBI);
        }
    }

    public void viettelClick()
    {
        if (mCallBack != null)
        {
            mCallBack(VIETTEL);
        }
    }

    public void cancelClick()
    {
        Destroy(gameObject);
    }

    public void onComplete( CallBack callBack)
    {
        mCallBack = callBack;
    }

    void Start () {
		
	}
	
	void Update () {
		
	}
}
