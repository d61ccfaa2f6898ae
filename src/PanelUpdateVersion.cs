/*
 * Version prompt. OnShow stores the download URL, sets the text and activates the panel; the
 * update button opens that stored URL.
 */
using UnityEngine;

public class PanelUpdateVersion : MonoBehaviour {
    public UILabel LabelContent;

    private string URLGame;

    // Use this for initialization
    void Start () {
		
	}
	
	/// <summary>
	/// Must be called before OnclickUpdate, since it is the only place URLGame is set.
	/// </summary>
	public void OnShow (string content, string url) {
        URLGame = url;
        LabelContent.text = content;
        Debug.LogError("content" + content);
        gameObject.SetActive(true);
    }
    public void OnclickUpdate()
    {
        Debug.Log("Click Update");
        Application.OpenURL(URLGame);
    }
}
