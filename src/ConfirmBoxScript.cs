/*
 * Shows a yes/no confirmation box. SetBoxContent sets the label text and records an id and a
 * callback holder. Either button destroys the box and then reports the id and the choice through
 * callbackConfirmResult. ConfirmBoxCallback carries one of two delegate kinds, chosen by which
 * constructor is used.
 */
using UnityEngine;

public class ConfirmBoxCallback {

	public delegate void ConfirmBoxResultDelegate(int boxId, bool yesClick);
	public delegate void ConfirmBoxInviteResultDelegate(int boxId, int index);

	public ConfirmBoxResultDelegate callbackConfirmResult;
	public ConfirmBoxInviteResultDelegate callbackConfirmInviteResult;

	public ConfirmBoxCallback(ConfirmBoxResultDelegate callback) {
		callbackConfirmResult = callback;
	}

	public ConfirmBoxCallback(ConfirmBoxInviteResultDelegate callback1) {
		callbackConfirmInviteResult = callback1;
	}
}

public class ConfirmBoxScript : MonoBehaviour {
	ConfirmBoxCallback callback;
	/// <summary>
	/// Stays -1 when the shorter SetBoxContent overload is used.
	/// </summary>
	int boxId = -1;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ButtonNoClick () {
		// Unity delays the destruction until after the current frame's update, so the callback
		// below still runs.
		GameObject.Destroy (this.gameObject);
		if (callback != null) {
			callback.callbackConfirmResult(boxId, false);
		}
	}

	public void ButtonYesClick () {
		GameObject.Destroy (this.gameObject);
		if (callback != null) {
			callback.callbackConfirmResult(boxId, true);
		}
	}

	public void SetBoxContent(ConfirmBoxCallback callback, string content) {
		SetBoxContent (-1, callback, content);
	}

	public void SetBoxContent(int boxId, ConfirmBoxCallback callback, string content) {
		this.boxId = boxId;
		this.callback = callback;
		UILabel lbl = transform.Find ("Content/LabelContent").GetComponent<UILabel>();
		lbl.text = content;
	}

	public void SetBoxContent(int boxId, ConfirmBoxCallback callback, string content, string title) {
		this.boxId = boxId;
		this.callback = callback;
		UILabel lbl = transform.Find ("Content/LabelContent").GetComponent<UILabel>();
		lbl.text = content;

		UILabel lblTitle = transform.Find ("Content/SpriteTitle/LabelTitle").GetComponent<UILabel>();
		lblTitle.text = title;
	}
}
