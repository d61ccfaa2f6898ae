/*
 * Builds a single row of toggle tabs inside the ScrollViewGame panel, one per help topic, then
 * selects the phom topic. AddGameButton creates each tab, registers ButtonGameClick as its
 * callback with the topic code as tag, and keeps the tab in mLstBtnGame. A click switches on only
 * the tab whose tag matches and calls RequestHelp, which shows a loading box and asks the session
 * for that topic's text. The answer comes back as event 345 in OnDispatch, which clears the
 * loading boxes and passes the text to the TextAreaScript on mGoTextArea.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelpScene : BaseScene
{
    public GameObject mGoTextArea;
	
	/// <summary>
	/// Holds every tab created by AddGameButton, and ButtonGameClick walks it to set each tab on or
	/// off. InitScrollTab clears it first, so a rebuild does not keep entries from an earlier run.
	/// </summary>
	List<GameObject> mLstBtnGame = new List<GameObject>();

	override public void Start() 
    {
		base.Start();
        InitScrollTab();
	}

    public void InitScrollTab() 
    {
        mLstBtnGame.Clear();

        GameObject goScrollGame = GameObject.Find("ScrollViewGame");
        UIScrollView scrollViewGame = goScrollGame.GetComponent<UIScrollView>();
        float width = scrollViewGame.GetComponent<UIPanel>().width;
        // The first tab starts 45 units right of the panel's left edge, and each added tab moves
        // the next one 85 units right. For example, a width of 800 gives -400 + 45 = -355 for the
        // first tab and -270 for the second.
        float xPos = -width / 2 + 40 + 5;
        // All tabs share this y, so they form one row.
        float yPos = 157;
        float height = yPos;
        Debug.Log("--- width scroll :" + width);
        Debug.Log("--- y scroll :" + yPos);

		// A topic that RallatorUtil.DisableGame reports as disabled gets no tab and takes no slot,
		// so the later tabs close up the gap.
		if (!RallatorUtil.DisableGame("phom")) {
			AddGameButton ("tab_phom", "tab_phom_2", xPos, yPos, "phom");
			xPos += 85;
		}

		if (!RallatorUtil.DisableGame("xito")) {
			AddGameButton ("tab_xito", "tab_xito_hv", xPos, yPos, "xito");
			xPos += 85;
		}

		if (!RallatorUtil.DisableGame("tienlenmn")) {
			AddGameButton ("tab_tlmn", "tab_tlmn_2", xPos, yPos, "tienlenmn"); 
			xPos += 85;
		}

		if (!RallatorUtil.DisableGame("tienlenmndc")) {
			AddGameButton ("tab_tl_demla", "tab_tl_demla_2", xPos, yPos, "tienlenmndc");
			xPos += 85;
		}

		if (!RallatorUtil.DisableGame("tienlenmnnhatantat")) {
			AddGameButton ("tab_tlmn_nhat_antat", "tab_tlmn_nhat_antat_2", xPos, yPos, "tienlenmnnhatantat");
			xPos += 85;
		}

		if (!RallatorUtil.DisableGame("bacay")) {
			AddGameButton ("tab_bacay", "tab_bacay_2", xPos, yPos, "bacay");
			xPos += 85;
		}

		if (!RallatorUtil.DisableGame("bacaychuong")) {
			AddGameButton ("tab_bacay_9", "tab_bacay_9_2", xPos, yPos, "bacaychuong");
			xPos += 85;
		
		}

		if (!RallatorUtil.DisableGame("bing")) {
			AddGameButton ("tab_maubinh", "tab_maubinh_2", xPos, yPos, "bing");
			xPos += 85;	
		}

		if (!RallatorUtil.DisableGame("lieng")) {
			AddGameButton ("tab_lieng", "tab_lieng_2", xPos, yPos, "lieng");
			xPos += 85;	
		}
		if (!RallatorUtil.DisableGame("lieng9p")) {
			AddGameButton ("tab_lieng_9p", "tab_lieng_9p_2", xPos, yPos, "lieng9p");
			xPos += 85;	
		}

		if (!RallatorUtil.DisableGame("sam")) {
			AddGameButton ("tab_sam", "tab_sam_2", xPos, yPos, "sam");
			xPos += 85;
		}

		if (!RallatorUtil.DisableGame("catte")) {
			AddGameButton ("tab_catte", "tab_catte2", xPos, yPos, "catte");
			xPos += 85;
		}

		if (!RallatorUtil.DisableGame("taixiu")) {
			AddGameButton ("tab_taixiu", "tab_taixiu_2", xPos, yPos, "taixiu");
			xPos += 85;
		}


        // The terms tab has no DisableGame check, so it is always added and always comes last in
        // the row.
        AddGameButton("icon_dieukhoan", "icon_dieukhoan_hover", xPos, yPos, "dieukhoan");
        xPos += 85;

        // Selects phom and loads its help at once. If phom is disabled, no tab matches, so every
        // tab is switched off, but the request for phom is still sent.
        ButtonGameClick("phom");
        
    }

    private void AddGameButton(string spriteOn, string spriteOff, float xBtn, float yBtn, string gameCode)
    {
        // The prefab is loaded and ScrollViewGame is looked up by name on each call, so that
        // object must exist in the scene whenever a tab is added.
        Object objBtn = Resources.Load("ButtonToggleHelp", typeof(Object));

        GameObject goScrollGame = GameObject.Find("ScrollViewGame");

        GameObject buttonGame = NGUITools.AddChild(goScrollGame, (GameObject)objBtn);
        ButtonToggle buttonGameToggle = buttonGame.GetComponent<ButtonToggle>();
        // gameCode becomes the tab's tag, which ButtonGameClick later receives and compares
        // against each tab's mTag.
        buttonGameToggle.SetSprite(spriteOn, spriteOff, ButtonGameClick, gameCode);
        buttonGameToggle.SetPostion(new Vector2(xBtn, yBtn));

        mLstBtnGame.Add(buttonGame);
    }

    private void ButtonGameClick(object tag) 
    {
        // The tag is cast straight to string, so every tab must have been created with a string
        // code.
        string gameCode = (string)tag;
        Debug.Log("---- Click on: " + gameCode);
        foreach (GameObject objBtn in mLstBtnGame) 
        {
            ButtonToggle buttonTogle = objBtn.GetComponent<ButtonToggle>();
            string gcodeTag = (string)buttonTogle.mTag;
            if (gameCode == gcodeTag)
            {
                buttonTogle.SetOn();
            }
            else 
            {
                buttonTogle.SetOff();
            }

        }

        RequestHelp(gameCode);
    }

	
	
	public void RequestHelp(string gameCode) 
	{
		// The loading box is shown here and stays up until the help response (event 345) arrives.
		ShowLoadingBox();
		RallatorContext.GetInstance().session.RequestHelp(gameCode);
	}
	
	
	
	protected override void OnKeyBack() 
    {
		ButtonBackClick();
	}

	//--------- BUTTON FUNCTIONS ---------
	
	public void ButtonBackClick()
    {
        Application.LoadLevel("SceneGames");
	}
	

	private void SetTextContent(string str) 
	{
        // Writes the text into the label under ScrollViewContent, then resets that scroll view so
        // the new content is shown from its starting offset rather than from where the user last
        // dragged.
        GameObject labelContent = GameObject.Find("ScrollViewContent/LabelContent");
        UILabel labelComponent = labelContent.GetComponent<UILabel>();
        labelComponent.text = str;
        UIScrollView scrollView = GameObject.Find("ScrollViewContent").GetComponent<UIScrollView>();
        scrollView.ResetPosition();

	}
	
	override public void OnDispatch(KEvent kEvent)
	{
		base.OnDispatch(kEvent);
		
		switch(kEvent.eventId) 
		{
		case 345: // help response
			
			ClearAllLoadingBox();
			// The payload of event 345 is cast to CommonString, whose value is the help text. If
			// mGoTextArea is not assigned, the text is dropped but the loading boxes are still
			// cleared.
			rallator.proto.CommonString help = (rallator.proto.CommonString)kEvent.dataObject;  
			string message = help.value;

            if (mGoTextArea != null)
            {
                TextAreaScript textArScript = mGoTextArea.GetComponent<TextAreaScript>();
                textArScript.SetContent(message);
            }
			
			break;
		}
	}
	
	
}
