using UnityEngine;

/// <summary>
/// A seat of the poker-style tables. Besides the avatar it can show an empty seat to sit down at.
/// The object stays active in every status, so the table can always find it by name.
/// </summary>
public class AvatarPokerScript : AvatarScript
{
	public const int STATUS_NORMAL = 0;
	public const int STATUS_HIDDEN = 1;
	public const int STATUS_SITTING = 2;
	/// <summary>
	/// The local player's own seat, drawn by the separate 6 o'clock avatar instead.
	/// </summary>
	public const int STATUS_DEPTH_HIDDEN = 3;

	[HideInInspector]
	public int srvPos = -1;

	[HideInInspector]
	public int currentStatus = STATUS_NORMAL;

	private AvatarPokerCallback mPokerCallback;

	public void setStatus(int status)
	{
		currentStatus = status;
		transform.Find("Content").gameObject.SetActive(status == STATUS_NORMAL);
		transform.Find("ButtonSit").gameObject.SetActive(status == STATUS_SITTING);
	}

	public void SetCallBack(AvatarPokerCallback callback)
	{
		mPokerCallback = callback;
	}

	/// <summary>
	/// A click on an empty seat asks to sit down there; a click on a player opens their info.
	/// </summary>
	public override void ButtonAvatarClick()
	{
		if (mPokerCallback != null)
		{
			mPokerCallback.callbackPokerClick(currentStatus == STATUS_SITTING, srvPos);
		}
	}

	public void SetNameOnAvatar(bool show)
	{
		SetNameOnAvatar();
		FindPart("LabelName").gameObject.SetActive(show);
	}

	/// <summary>
	/// The avatar's parts lie under Content, which hides with the seat.
	/// </summary>
	protected override Transform FindPart(string name)
	{
		return transform.Find("Content/" + name);
	}

	public void MoveTo(Vector2 pos)
	{
		transform.localPosition = new Vector3(pos.x, pos.y, 0f);
	}
}
