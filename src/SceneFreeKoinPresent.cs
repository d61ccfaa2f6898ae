/*
 * Shows a present panel built from three PlayerPrefs keys. Start reads the keys, passes them to
 * doSomething and then deletes them, so the same values are not shown twice. Only an id of -12
 * fills the panel: the action string is split on "@@@" into head, body and attention texts, and
 * the colliders and the divider line are laid out from the label heights. The share button sends
 * the third text through an Android share intent. The exchange button opens a popup whose result
 * is reported as mission completion under idMission.
 */
using UnityEngine;
using System;
using rallator.proto;

public class SceneFreeKoinPresent : BaseScene
{
	/// <summary>
	/// The present go.
	/// </summary>
	public GameObject presentGo;
	public GameObject present_line;
	public UILabel present_headLbl, present_bodyLbl, present_attentionLbl;
	/// <summary>
	/// Read in Start and defaults to 0 when the key is missing. It is sent with the exchange
	/// result.
	/// </summary>
	private int idMission;
	/// <summary>
	/// Stays null until doSomething receives id -12, which is why presentShareCode checks it before
	/// use.
	/// </summary>
	private string[] presentContent;

	private void doSomething (int id, string action)
	{
		if (id == -12) {
			// The action must split into at least three parts, for example "A@@@B@@@C"; with fewer
			// parts the index reads below throw.
			presentContent = action.Split (new string[]{ "@@@" }, StringSplitOptions.None);
			presentGo.SetActive (true);
			present_headLbl.text = presentContent [0];
			present_bodyLbl.text = presentContent [1];
			present_attentionLbl.text = presentContent [2];
			// Each collider is sized to its label. The center is shifted down by half the height
			// so the box reaches downward from the label's position.
			present_bodyLbl.GetComponent<BoxCollider>().size = new Vector3(present_bodyLbl.width, present_bodyLbl.height);
			present_bodyLbl.GetComponent<BoxCollider>().center = new Vector3(0, -present_bodyLbl.height / 2f);
			// The labels are stacked with 15-unit gaps. For example, with a body height of 200 the
			// line sits at y -215 and the attention label at y -230.
			present_line.transform.localPosition = new Vector3(0, -present_bodyLbl.height - 15);
			present_attentionLbl.transform.localPosition = new Vector3(0, present_line.transform.localPosition.y - 15);
			present_attentionLbl.GetComponent<BoxCollider>().size = new Vector3(present_attentionLbl.width, present_attentionLbl.height);
			present_attentionLbl.GetComponent<BoxCollider>().center = new Vector3(0, -present_attentionLbl.height / 2f);
		}
	}


	public void backClick ()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene ("SceneFreeKoin");
	}

	/// <summary>
	/// Presents the exchange card click.
	/// </summary>
	public void presentExchangeCardClick ()
	{
		showExchangeCard ();
	}

	/// <summary>
	/// Presents the share code.
	/// </summary>
	public void presentShareCode ()
	{
		// The third part is the same text shown in the attention label.
		if (presentContent != null && presentContent.Length > 2) {
			shareText (presentContent [2]);
		}
	}

	/// <summary>
	/// Shares the text/link.
	/// </summary>
	private void shareText(string msgNeedShare){
		// Builds an ACTION_SEND intent with type text/plain, a subject extra and a text extra,
		// then starts it from Unity's current activity. These calls go through Android's Java
		// classes.
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "Cyronex");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), msgNeedShare);

		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer") ;
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("startActivity", intentObject);
	}

	/// <summary>
	/// Shows the exchange card popup.
	/// </summary>
	private void showExchangeCard(){
		UnityEngine.Object prefab = Resources.Load("PanelExchangeCardBox", typeof(UnityEngine.Object));
		// Test nil
		if (prefab == null)
		{
			Debug.LogError("Null prefab");
		}
		GameObject panel = NGUITools.AddChild(gameObject, (GameObject)prefab);
		// The callback receives an int, turns it into a string by concatenation and reports it
		// together with idMission. It then destroys the popup.
		panel.GetComponent<PanelExchangeCard> ().onComplete (delegate(int data) {
			RallatorContext.GetInstance().session.MissionCompleted(idMission, data + "");
			UnityEngine.Object.Destroy (panel);
		});
	}

	public override void Start ()
	{
		base.Start ();

		// When the keys are missing, id becomes 0 and doSomething leaves the panel untouched.
		idMission = PlayerPrefs.GetInt ("SceneFreeKoinPresent#IdMission", 0);
		int id = PlayerPrefs.GetInt ("SceneFreeKoinPresent#Id", 0);
		string action = PlayerPrefs.GetString ("SceneFreeKoinPresent#Action", string.Empty);
		doSomething (id, action);

		PlayerPrefs.DeleteKey ("SceneFreeKoinPresent#IdMission");
		PlayerPrefs.DeleteKey ("SceneFreeKoinPresent#Id");
		PlayerPrefs.DeleteKey ("SceneFreeKoinPresent#Action");
	}
}
