using UnityEngine;

public class PaymentStatusScript : MonoBehaviour{
	public UISprite mSpriteStatus;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// -1 and 1 each choose a badge sprite. Any other status clears it, and a missing sprite skips
	/// the call.
	/// </summary>
	public void SetStatus(int status) {
		if (mSpriteStatus != null) {
			if (status == -1) {
				mSpriteStatus.spriteName = "btn_baotri";
			} else if (status == 1) {
				mSpriteStatus.spriteName = "btn_km"; 
			} else {
				mSpriteStatus.spriteName = string.Empty;
			}
		}
	}
}
