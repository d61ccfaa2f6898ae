/*
 * Lays out a framed scrolling text view from four margins. At Start the sprite frame is anchored
 * inset by the margins, and the scroll panel sits 20 units further inside. The label's width and
 * top-left position come from the screen size converted into NGUI virtual units.
 */
using UnityEngine;
using System.Collections;

public class FakeUniScript : MonoBehaviour {

	[SerializeField] public int top;
	[SerializeField] public int right;
	[SerializeField] public int bottom;
	[SerializeField] public int left;
	[SerializeField] public UIScrollView scroll;
	[SerializeField] UIPanel scrollPanel;
	[SerializeField] public UILabel label;
	[SerializeField] UI2DSprite sprite;
	public float w;
	public float h;
	// Use this for initialization
	void Start () {
		// Right and top anchors are negated because they count inward from the opposite edges.
		sprite.leftAnchor.absolute = left;
		sprite.rightAnchor.absolute = -right;
		sprite.bottomAnchor.absolute = bottom;
		sprite.topAnchor.absolute = -top;
		scrollPanel.leftAnchor.absolute = left + 20;
		scrollPanel.rightAnchor.absolute = -right - 20;
		scrollPanel.bottomAnchor.absolute = bottom + 20;
		scrollPanel.topAnchor.absolute = -top - 20;
		CalculateSize();
		// Only left and top are doubled, so the label size uses those margins for both sides. With
		// a 1280x720 screen, an active height of 720 and left = top = 50, width = 1280 - 100 - 96
		// = 1084 and height = 720 - 100 - 96 = 524. The label then sits at (-542, 262).
		float width = w - left*2 - 96;
		float height = h - top*2 - 96;
		Debug.Log(width + " " + height);
		label.width = (int)width;
		label.transform.localPosition = new Vector2(-width/2, height/2);
	}

	public void CalculateSize(){
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		// The ratio turns pixels into the UIRoot's virtual units, and Ceil rounds the results up.
		// This needs a UIRoot among the parents.
		float ratio = (float)root.activeHeight / Screen.height;
		w = Mathf.Ceil(Screen.width * ratio);
		h = Mathf.Ceil(Screen.height * ratio);
		Debug.Log(w + " " + h);
	}
	
	void initInfor(){
		// Here the size comes from the panel's clip range (z is width, w is height) rather than
		// from the screen.
		float width  = scrollPanel.clipRange.z;
		float height = scrollPanel.clipRange.w;
		Debug.Log(width + " " + height);
		label.width = (int)(width-20);
		label.transform.localPosition = new Vector2(-width/2, label.transform.localPosition.y);
	}

	public void resetPosition(){
		scroll.ResetPosition();
	}

	/// <summary>
	/// Must be started with StartCoroutine; it waits 0.1 seconds before resetting the scroll view.
	/// </summary>
	public IEnumerator resetPosition1(){
		yield return new WaitForSeconds(0.1f);
		scroll.ResetPosition();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
