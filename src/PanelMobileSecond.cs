/*
 * Drives the SMS activation step. Start fills two labels from the activation syntax, short number
 * and phone number held on the shared RallatorContext singleton. Each button either closes the
 * panel, swaps it for the PanelMobileFirst number-entry prefab, or passes the syntax and short
 * number to an Android plugin that opens the SMS app. Every button handler sets
 * haveToShowFormActive2 on the context to false. The plugin object is fetched on first use and
 * cached in mMobileSdkAndroid.
 */
using UnityEngine;

public class PanelMobileSecond : MonoBehaviour 
{
	/// <summary>
	/// Plugin instance cached by getSdkInstance; null until the first send-SMS click.
	/// </summary>
	private AndroidJavaObject mMobileSdkAndroid;

	// Use this for initialization
	void Start () 
	{
		// get label syntax
		UILabel labelSyntax = transform.Find("Content/ButtonSMSContent/Label").GetComponent<UILabel>();
		// The syntax and the short number here must match what ButtonSendSMSClick passes to the
		// plugin, so both read the same two context fields.
		labelSyntax.text = RallatorContext.GetInstance().showFormActiveSyntax + " gửi " + RallatorContext.GetInstance().showFormActiveTongDai;

		// get label message
		UILabel labelMessage = transform.Find("Content/LabelMessage").GetComponent<UILabel>();
		labelMessage.text = "Dùng số điện thoại " + RallatorContext.GetInstance().showFormActiveNumber + " soạn tin nhắn theo cú pháp bên dưới để kích hoạt tài khoản (1000đ/tin)";
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	//----------------------------------------------
	// button close click
	//----------------------------------------------
	public void ButtonCloseClick ()
	{
		// Destroy takes effect at the end of the frame, so the flag update below still runs on
		// this component.
		GameObject.Destroy(gameObject);

		RallatorContext.GetInstance().haveToShowFormActive2 = false;
	}

	//----------------------------------------------
	// button change number click
	//----------------------------------------------
	public void ButtonChangeNumberClick ()
	{
		GameObject.Destroy(gameObject);

		RallatorContext.GetInstance().haveToShowFormActive2 = false;
		
		// Loads the number-entry prefab and parents it under "UI Root" with NGUITools.AddChild; if
		// no root exists, this panel is already destroyed and nothing replaces it.
		Object resource = Resources.Load("PanelMobileFirst", typeof( Object));
		GameObject uiRoot = GameObject.Find("UI Root");
		if (uiRoot == null)
			return;
		GameObject dainew = NGUITools.AddChild(uiRoot, (GameObject) resource);
	}

	//----------------------------------------------
	// button send sms click
	//----------------------------------------------
	public void ButtonSendSMSClick ()
	{
		// UnityPlayer.currentActivity is the running Android activity, which the plugin's
		// openSMSApp takes as its first argument.
		AndroidJavaClass mainActivityJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivityJO =	mainActivityJC.GetStatic<AndroidJavaObject>("currentActivity");
		
		getSdkInstance().Call("openSMSApp", currentActivityJO, RallatorContext.GetInstance().showFormActiveTongDai, RallatorContext.GetInstance().showFormActiveSyntax);
		
		RallatorContext.GetInstance().haveToShowFormActive2 = false;
	}

	//----------------------------------------------
	// get android sdk instance
	//----------------------------------------------
	private AndroidJavaObject getSdkInstance()
	{
		// The first call asks the plugin class for its static "instance"; later calls reuse the
		// cached object.
		if (mMobileSdkAndroid == null)
		{			
			AndroidJavaClass iosPluginClass = new AndroidJavaClass("com.sdkweme.SDKPluginManager");
			mMobileSdkAndroid = iosPluginClass.CallStatic<AndroidJavaObject>("instance");
		}
		
		return mMobileSdkAndroid;
	}
}
