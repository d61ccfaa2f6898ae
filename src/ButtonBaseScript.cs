/*
 * Runs a reusable UI button. A click is passed to the delegate in a ButtonBaseCallback, but only
 * while the button is enabled, and helper methods change its sprite, labels, depth and position.
 * Buttons flagged btnPlayWatting also cache three child sprites in SetUpData. SetFocusBtnForeTurn
 * and ChangeBtnByID later switch those sprites between the unchecked and confirmed looks, so
 * SetUpData must run first. SetFocus also moves the button through RefreshPosition, unless the
 * active game name is listed in SceneActiveNotChangeBtn.
 */
using UnityEngine;

public class ButtonBaseCallback
{
	/// <summary>
	/// The handler receives the button's own GameObject, so one handler can tell several buttons
	/// apart.
	/// </summary>
	public delegate void ButtonBaseClickDelegate
		(GameObject go);
	public ButtonBaseClickDelegate callbackClick;
	public ButtonBaseCallback
		(ButtonBaseClickDelegate callback)
	{
		callbackClick = callback;
	}
}

public class ButtonBaseScript : MonoBehaviour 
{
    /// <summary>
    /// Game names for which SetFocus leaves the button where it is instead of calling
    /// RefreshPosition.
    /// </summary>
    public string[] SceneActiveNotChangeBtn = new string[] { "solophom","phom"};
	public int buttonId = -1;
    public bool enable=true;
	public ButtonBaseCallback callback;
	public bool btnPlayWatting;
	public object mTag;
	GameObject focus;

    UISprite imgRootUnCheck;
    UISprite imgIconCheck;
    Vector2 oldPosition;
    UISprite imgConfimed;
	
	
    void Start()
    {
        // Without a "SpriteFocus" child, focus stays null and this start-up SetFocus call is
        // skipped; later SetFocus calls then only reposition the button.
        Transform tmpTran = this.transform.Find("SpriteFocus");
        if (tmpTran != null)
        {
            focus = tmpTran.gameObject;
            this.SetFocus(false);
        }
    }

    public Vector2 GetPosOld()
    {
        // Returns the zero vector until SetUpData has run on a btnPlayWatting button.
        return oldPosition;
    }

   

    public void SetUpData()
    {
        if(!btnPlayWatting) return;
        oldPosition = this.transform.localPosition;
        // Children are read by index, so children 1, 2 and 4 must each carry a UISprite; the
        // toggling methods use these cached references.
        imgRootUnCheck = gameObject.transform.GetChild(4).GetComponent<UISprite>();
        imgConfimed = gameObject.transform.GetChild(1).GetComponent<UISprite>();
        imgIconCheck = gameObject.transform.GetChild(2).GetComponent<UISprite>();
    }

	public void SetFocus(bool isFocus)
    {
        // The repositioning runs on every focus change, including the call from Start when a focus
        // child exists.
        if (!CheckSceneActive(SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GameActiveName))
        {
            RefreshPosition(CommonPreference.GetInstance().GetChangedBtnInGame());
        }

		if (focus != null) {
			focus.SetActive (isFocus);
		}
	}

    private bool CheckSceneActive(string valuename)
    {
        for (int i = 0; i < SceneActiveNotChangeBtn.Length; i++)
        {
            if (valuename == SceneActiveNotChangeBtn[i])
            {
                return true;
            }
        }
        return false;
    }

    // Disable and Enable Button ForeTurn

    public void SetFocusBtnForeTurn( bool value, int id)
    {
        if(btnPlayWatting)
        {
            // Resets to the unchecked look first, so only the button whose buttonId equals id ends
            // up showing the confirmed sprites.
            if ( value)
            {
                 imgRootUnCheck.enabled = true;
                 imgConfimed.enabled = false;
                 imgIconCheck.enabled = false;
                 this.ChangeBtnByID(id);
             }
            // Runs whether value is true or false, so false hides the button without touching its
            // sprites.
            gameObject.SetActive(value);

        }
    }

    public void ChangeBtnByID(int idBtn)
    {
        if(buttonId == idBtn)
        {
            imgRootUnCheck.enabled = false;
            imgConfimed.enabled = true;
            imgIconCheck.enabled = true;
        }
    }

    public void DisableBtn(bool value)
    {

        gameObject.SetActive(value);
    }

    void Update () 
    {
        // Do nothing
    }
	
	public void SetPostion(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	
	public void SetSprite(string strSprite)
	{
		UISprite img = gameObject.GetComponent<UISprite>();
		if (img != null) {
			img.spriteName = strSprite;
		}
	}
	
	public void SetLabel(string strTitle)
	{
		GameObject go = transform.Find("Label").gameObject;
		if (go != null) {
			go.GetComponent<UILabel>().text = strTitle;
		}
	}

    [SerializeField]
    private UILabel LabelValue;

    public void SetTextValue(string str)
    {
        if(LabelValue!= null)
        {
            LabelValue.text = str;
        }
    }
	
	public void SetKoin(string strTitle)
	{
		GameObject go = transform.Find("LabelKoin").gameObject;
		if (go != null) {
			go.GetComponent<UILabel>().text = strTitle;
		}
	}

    public int Getchils()
    {
        return gameObject.transform.childCount;
    }

    public Vector3 GetPosition()
    {
        return this.transform.localPosition;

    }

    public string GetLabel()
    {
        // Reads child 0, while SetLabel looks the label up by the name "Label"; RefreshPosition
        // compares this child's text.
        GameObject go = transform.GetChild(0).gameObject;
        return go.GetComponent<UILabel>().text;
       
    }
	
	public void ButtonClick () 
	{
        if(!enable)
        {
            return;
        }
		if (callback != null) {
			callback.callbackClick (gameObject);
		}
	}



    public void SetDepth(int depth)
    {

        UISprite img = gameObject.GetComponent<UISprite>();
        if (img != null)
        {
            img.depth = depth;
        }
    }

    public void SetEnable(bool en)
    {
        enable = en;
        // The flag gates ButtonClick, and the sprite switches between the active image and the
        // gray one.
        UISprite img = gameObject.GetComponent<UISprite>();
        if (enable == true ) 
        {
            img.spriteName = "btn_gamb_action";
        }
        else
        {
            img.spriteName = "action_bgr_gray";
        }
	
    }


    public void SetBackground(string bgr){
        UISprite img = gameObject.GetComponent<UISprite>();
        img.spriteName = bgr;
    }


    public void RefreshPosition(bool value)
    {
        Debug.LogWarning(value + "Gia trị thay đổi");
        // Gives the view width in UI units for a fixed height of 640, and curPos is half that
        // width minus 137. Example: a 16:9 aspect gives about 1137.8 wide and curPos about 431.9.
        float WightGame = 640 * UICamera.mainCamera.aspect;
        float curPos = ((WightGame / 2) + 87) - 224;

        // The two labelled buttons trade places. With value true, the first sits at curPos and the
        // second 214 units to its left; false reverses this. y stays at -278, and buttons with any
        // other label don't move.
        if( GetLabel() == "Bỏ lượt")
        {
            SetPostion( value == true ? new Vector2(curPos,-278) : new Vector2(curPos - 214, -278));
        }else if( GetLabel() == "Đánh bài")
        {
            SetPostion( value == true ? new Vector2(curPos - 214, -278) : new Vector2(curPos , -278));
        }
    }
	
}
