/*
 * Fills a player profile popup from either an in-table BasePlayer or a User proto. It spaces the
 * visible action buttons in a centred row and crops the avatar into a circle. Whichever
 * SetPlayerInfo overload ran stores its source in mPlayer or mUserProto, and the button handlers
 * act on that. Make-friend uses either source, let-play needs the proto, and kick and report need
 * the BasePlayer. Friend requests share a 20-second cooldown through a static timestamp that spans
 * every instance.
 */
using UnityEngine;
using System.Collections.Generic;
using rallator.proto;

public class PanelPlayerInfo : MonoBehaviour 
{
	/// <summary>
	/// Set only by the BasePlayer overload; kick and report do nothing while it is null.
	/// </summary>
	private BasePlayer mPlayer;
	/// <summary>
	/// Set only by the proto overload; let-play reads the friend's room, table and game from it.
	/// </summary>
	private rallator.proto.User mUserProto;

	/// <summary>
	/// Assigned by the BasePlayer overload so HideBtnMakeFriend can reach it later.
	/// </summary>
	private GameObject goMakeFriend;
	public GameObject goButtonLetPlay;

	// Use this for initialization
	public void Start () 
	{
	
	}

	//---------------------------------------
	// set player info
	//---------------------------------------
	public void SetPlayerInfo (BasePlayer player, bool allowKick, Texture2D textureAvt)
	{
		// get all component
		UILabel labelName = transform.Find("Content/LabelName").GetComponent<UILabel>();
		UILabel labelKoin = transform.Find("Content/LabelKoin").GetComponent<UILabel>();
		UILabel labelStatus = transform.Find("Content/LabelPlaying").GetComponent<UILabel>();
		goMakeFriend = transform.Find("Content/ButtonMakeFriend").gameObject;
		
		// Only buttons added to this list are repositioned; the rest are deactivated. The
		// left-to-right order is make-friend, kick (only if allowKick), then report.
		List<GameObject> lstActiveButtons = new List<GameObject>();
		GameObject buttonMakeFriend = transform.Find("Content/ButtonMakeFriend").gameObject;
		lstActiveButtons.Add(buttonMakeFriend);
		GameObject buttonLetPlay = transform.Find("Content/ButtonLetPlay").gameObject;
		buttonLetPlay.SetActive(false);
		GameObject buttonKick = transform.Find("Content/ButtonKick").gameObject;
		if (allowKick)
		{
			lstActiveButtons.Add(buttonKick);	
		}
		else
		{
			buttonKick.SetActive(false);
		}  
		GameObject buttonReport = transform.Find("Content/ButtonReport").gameObject;
		lstActiveButtons.Add(buttonReport);
		
		// calculate all button position
		int width = 152;
		int padding = 10;
		int num = lstActiveButtons.Count;
		// Total row width for num buttons of 152 units with 10 between them. For 3 buttons it is
		// 476, the start is -238 + 76 = -162, and x becomes -162, 0, 162. For 2 buttons the result
		// is -81 and 81.
		int finalWidth = width * num + (num - 1) * padding;
		int startY = -finalWidth / 2 + width / 2;
		foreach (GameObject button in lstActiveButtons)
		{
			Vector2 pos = (Vector2)button.transform.localPosition;
			pos.x = startY;
			button.transform.localPosition = pos;
			startY += padding + width;
		}
		
		// The buttons are laid out even when player is null; the labels and avatar then keep their
		// prefab contents.
		if (player == null)
			return;
		
		mPlayer = player;

		// get screen name
		string screenName = player.screenName;
		// An empty or null screen name falls back to the login username.
		if (screenName == null || screenName == string.Empty)
		{
			screenName = player.username;
		}

		labelName.text = screenName;
		labelKoin.text = RallatorUtil.FormatCurrency(player.balance);
		labelStatus.text = "Đang chơi: " + RallatorUtil.GetGameTitleFromCode(RallatorContext.GetInstance().currentGameCode);

		if (textureAvt != null)
		{
			UITexture uiAvt = transform.Find("Content/TextureAvt").GetComponent<UITexture>();
			// Produces a 200x200 texture that keeps only the pixels within radius 100 of
			// (100,100), a circle filling the square.
			uiAvt.mainTexture = CalculateTexture(200, 200, 100, 100, 100, textureAvt);
		}

		SetVip(player.vipLevel);
	}

	/// <summary>
	/// Requires the BasePlayer overload of SetPlayerInfo to have run first, since that is where
	/// goMakeFriend is assigned.
	/// </summary>
	public void HideBtnMakeFriend()
	{
		this.goMakeFriend.SetActive(false);
	}
	
	/// <summary>
	/// A level above zero shows the VIP sprite and title from RallatorUtil; zero or less hides the
	/// sprite and shows a fixed default rank text.
	/// </summary>
	public void SetVip(int god)
	{
		UILabel labelVip = transform.Find("Content/LabelVip").GetComponent<UILabel>();
		GameObject goVip = transform.Find ("Content/SpriteVip").gameObject;
		if (goVip == null)
			return;

		Debug.Log("------set vip =" + god);

		UISprite vipImage = goVip.GetComponent<UISprite> ();
		if (god > 0)
		{
			goVip.SetActive (true);
			vipImage.spriteName = RallatorUtil.GetVipImageNameFromLevel(god);
			labelVip.text = RallatorUtil.GetVipTittleFromLevel(god);
		} else
		{
			goVip.SetActive (false);
			labelVip.text = "Xếp hạng: Nguời chơi phổ thông";
		}
	}
	
	/// <summary>
	/// Walks the output row by row: index i maps to row i / w and column i - row * w. Each pixel
	/// within distance r of (cx, cy) copies pixels[i] and every other pixel becomes transparent.
	/// Because the source array is read with the same index, the source must hold at least h * w
	/// pixels and be w wide for the image to map unshifted. For example, with w = 200, i = 250 is
	/// row 1, column 50, whose squared distance of 12301 exceeds 10000, so it becomes clear.
	/// </summary>
	private Texture2D CalculateTexture(int h, int w, float r, float cx, float cy, Texture2D sourceTex)
	{
		Color[] pixels = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);
		Texture2D outputTex = new Texture2D(h, w);
		
		for(int i = 0; i < h*w; i++)
		{
			int rw = Mathf.FloorToInt(i / w);
			int cl = Mathf.FloorToInt(i - rw * w);
			
			if(r*r >= (cl - cx) * (cl - cx) + (rw - cy) * (rw - cy))
			{
				outputTex.SetPixel(cl, rw, pixels[i]);
			}
			else
			{
				outputTex.SetPixel(cl, rw, Color.clear);
			}
		}
		
		outputTex.Apply();
		return outputTex;
	}

	//---------------------------------------
	// update player info
	//---------------------------------------
	public void SetPlayerInfo (rallator.proto.User proto, Texture2D textureAvt, bool showVip = true)
	{
		// get all component
		UILabel labelName = transform.Find("Content/LabelName").GetComponent<UILabel>();
		UILabel labelKoin = transform.Find("Content/LabelKoin").GetComponent<UILabel>();
		UILabel labelVip = transform.Find("Content/LabelVip").GetComponent<UILabel>();
		UILabel labelStatus = transform.Find("Content/LabelPlaying").GetComponent<UILabel>();
		
		List<GameObject> lstActiveButtons = new List<GameObject>();
		GameObject buttonMakeFriend = transform.Find("Content/ButtonMakeFriend").gameObject;
		lstActiveButtons.Add(buttonMakeFriend);
		GameObject buttonKick = transform.Find("Content/ButtonKick").gameObject;
		buttonKick.SetActive(false);
		GameObject buttonReport = transform.Find("Content/ButtonReport").gameObject;
		buttonReport.SetActive(false);
		GameObject buttonLetPlay = transform.Find("Content/ButtonLetPlay").gameObject;    
        // With a game name, make-friend and let-play sit at -81 and 81. Without one, make-friend
        // alone gives -76 + 76 = 0, centred.
        if (!proto.gameName.Equals(string.Empty))
        {
            lstActiveButtons.Add(buttonLetPlay);
        }
        else
        {
            buttonLetPlay.SetActive(false);
        }
		
		// calculate all button position
		int width = 152;
		int padding = 10;
		int num = lstActiveButtons.Count;
		int finalWidth = width * num + (num - 1) * padding;
		int startY = -finalWidth / 2 + width / 2;
		foreach (GameObject button in lstActiveButtons)
		{
			Vector2 pos = (Vector2)button.transform.localPosition;
			pos.x = startY;
			button.transform.localPosition = pos;
			startY += padding + width;
		}

        if (!proto.gameName.Equals(string.Empty))
        {
            labelStatus.text = "Đang chơi: " + RallatorUtil.GetGameTitleFromCode(proto.gameName);
        }
        else
        {
            // When not in a game, the status is online only when proto.online equals 1; any other
            // value counts as offline.
            if (proto.online == 1)
            {
                labelStatus.text = "Đang online";
            }
            else
            {
                labelStatus.text = "Đang offline";
            }
        }

		GameObject goVip = transform.Find ("Content/SpriteVip").gameObject;

		// With showVip set, the sprite's active state is left as in the prefab and only its sprite
		// name and the rank text change.
		if (showVip)
		{
			UISprite vipImage = goVip.GetComponent<UISprite> ();
			
			string vipName = RallatorUtil.GetVipTittleFromLevel (proto.god);
			string vipSpriteName = RallatorUtil.GetVipImageNameFromLevel (proto.god);
			
			labelVip.text = "Xếp hạng: " + vipName;
			vipImage.spriteName = vipSpriteName;
		} else
		{
			goVip.SetActive (false);
			labelVip.text = string.Empty;
		}
		
		mUserProto = proto;

		// get screen name
		string screenName = proto.screenName;
		if (screenName == null || screenName == string.Empty)
		{
			screenName = proto.username;
		}

		labelName.text = screenName;
		labelKoin.text = RallatorUtil.FormatCurrency(proto.balance); 

		if (textureAvt != null)
		{
			UITexture uiAvt = transform.Find("Content/TextureAvt").GetComponent<UITexture>();
			uiAvt.mainTexture = CalculateTexture(200, 200, 100, 100, 100, textureAvt);
		}
	}

	//---------------------------------------
	// button close click
	//---------------------------------------
	public void ButtonCloseClick()
	{
		GameObject.Destroy(gameObject);
	}

	//---------------------------------------
	// button make friends click
	//---------------------------------------

	static float mLastTimeSendMakeFriend = 0;//20s duoc send 1 lan

	/// <summary>
	/// Time.time is seconds since startup, and zero in the static means no request has been sent
	/// yet. For example, after a send at 100 s, a click at 112 s is refused with a toast and leaves
	/// the panel open, while a click at 121 s goes through.
	/// </summary>
	public void ButtonMakeFriendClick()
	{
		float delayMakeFriend = 20.0f;
		if (mLastTimeSendMakeFriend != 0 && (Time.time-mLastTimeSendMakeFriend) < delayMakeFriend)
		{
			if (RallatorContext.GetInstance().mCurrentScence != null)
			{
				RallatorContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi " + delayMakeFriend + "s để thực hiện tiếp thao tác này");
			}
			return;
		}

		// The timestamp is stored before the source is checked, so a click with neither mPlayer
		// nor mUserProto still starts the cooldown.
		mLastTimeSendMakeFriend = Time.time;
		if (mPlayer != null)
		{
			RallatorContext.GetInstance().session.MakeFriend(mPlayer.username);
		}
		else if (mUserProto != null)
		{
			RallatorContext.GetInstance().session.MakeFriend(mUserProto.username);
		}

		// hide
		GameObject.Destroy(gameObject);
	}

	//---------------------------------------
	// button let play click
	//---------------------------------------
	public void ButtonLetPlayClick()
	{
		if (mUserProto != null)
		{
            // Sets the current game code before joining so the context names the friend's game;
            // this panel stays open.
            RallatorContext.GetInstance().currentGameCode = mUserProto.gameName;

			// join table
			RallatorContext.GetInstance().session.JoinTable(mUserProto.roomId, mUserProto.tableId);
		}
	}

	//---------------------------------------
	// button kick click
	//---------------------------------------
	public void ButtonKickClick()
	{
		if (mPlayer != null)
		{
			RallatorContext.GetInstance().session.KickPlayer(mPlayer.username);
		}
	}

	//---------------------------------------
	// button report click
	//---------------------------------------
	public void ButtonReportClick()
	{
		Debug.Log("--------- Report click !!!!");
		
		if (mPlayer != null)
		{
			// Spawns the report form and gives it the target username, which PanelReport sends
			// with its report; this popup closes whether or not a report was opened.
			Object resource = Resources.Load("PanelReport", typeof( Object));
			
			GameObject dainew = NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject) resource);
			
			PanelReport report = dainew.GetComponent<PanelReport>();
			report.mUsernameReported = mPlayer.username;
		}
		
		GameObject.Destroy(gameObject);
	}
}
