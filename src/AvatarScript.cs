/*
 * Fills a seat from SetAvatarInfo, loads its picture in a coroutine, and runs the turn ring frame
 * by frame in Update once RunTimeCicle starts it. Every part is reached through FindPart, so a
 * subclass that overrides it moves all lookups under another node at once. The ring's state is
 * shared by Update and the start, stop and visibility methods. Update reads RUN_TIME every frame,
 * so SetTotalTimeRun during a turn rescales the ring at once.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A seat avatar: picture, name (or a status shown in its place), koin, host and ready marks, and a
/// turn ring that drains over the turn time, turning orange at 40% and red at 70% of it.
/// </summary>
public class AvatarScript : MonoBehaviour
{
	protected int mPos;
	protected string mScreenName = string.Empty;
	protected string mUsername = string.Empty;

	[HideInInspector]
	public Texture2D textureAvt;

	private AvatarCallback mCallback;

	private float RUN_TIME = 15.0f;
	private float mElapsedTime = 0.0f;
	private bool onRunTime = false;
	private bool invisibleTime = false;
	private bool isPing = true;

	/// <summary>
	/// pos is handed back to the click callback.
	/// </summary>
	public void SetAvatarInfo(int pos, string screenName, string username, string avatarName, long koin, int vipLevel = 0)
	{
		mPos = pos;
		mUsername = username;
		// A null or empty screen name falls back to the username.
		mScreenName = (screenName == null || screenName == string.Empty) ? username : screenName;
		SetNameOnAvatar();
		SetKoin(koin);
		GetSprite("SpriteVip").spriteName = RallatorUtil.GetVipImageNameFromLevel(vipLevel);
		// Reset so textureAvt holds a picture only after this player's picture has loaded.
		textureAvt = null;
		string urlAvt = RallatorUtil.GenAvatarImageUrl(avatarName, 200, 200);
		// When the helper returns an empty address, nothing is downloaded.
		if (urlAvt != string.Empty)
		{
			StartCoroutine(DownloadAndShowAvatar(urlAvt));
		}
	}

	public void SetKoin(long koin)
	{
		GetLabel("LabelKoin").text = RallatorUtil.FormatCurrency(koin);
	}

	/// <summary>
	/// Shows a status in place of the name until SetNameOnAvatar.
	/// </summary>
	public void SetStatus(string status)
	{
		GetLabel("LabelName").text = status;
	}

	public void SetNameOnAvatar()
	{
		GetLabel("LabelName").text = mScreenName;
	}

	public void CheckShowHostIcon(string hostName)
	{
		// An empty host name never matches, even when the username is empty.
		FindPart("SpriteHost").gameObject.SetActive(hostName != string.Empty && hostName == mUsername);
	}

	public void SetReady(bool ready)
	{
		FindPart("SpriteReady").gameObject.SetActive(ready);
	}

	public void SetCallBack(AvatarCallback callback)
	{
		mCallback = callback;
	}

	public virtual void ButtonAvatarClick()
	{
		if (mCallback != null)
		{
			mCallback.callbackClick(mPos);
		}
	}

	#region Turn time

	void Update()
	{
		if (!onRunTime)
		{
			return;
		}
		UISprite spriteTime = GetSprite("SpriteTime");
		mElapsedTime += Time.deltaTime;
		// With RUN_TIME 15, the fill is 0.4 after 9 s and the ring is orange because 9 > 6. After
		// 10.5 s it turns red and the ping plays once.
		spriteTime.fillAmount = 1.0f - mElapsedTime / RUN_TIME;
		// While InvisibleTime is in effect, the ring is hidden but keeps counting.
		spriteTime.gameObject.SetActive(!invisibleTime);
		if (mElapsedTime > 0.7f * RUN_TIME)
		{
			spriteTime.spriteName = "avatar_time_r";
			if (isPing)
			{
				SoundMng.GetInstance().PlayPing();
				isPing = false;
			}
		}
		else if (mElapsedTime > 0.4f * RUN_TIME)
		{
			spriteTime.spriteName = "avatar_time_o";
		}
		// StopTimeCircle re-arms isPing, so the next turn pings again.
		if (mElapsedTime >= RUN_TIME)
		{
			StopTimeCircle();
		}
	}

	public void SetTotalTimeRun(float time)
	{
		RUN_TIME = time;
	}

	public void RunTimeCicle()
	{
		onRunTime = true;
		mElapsedTime = 0.0f;
		invisibleTime = false;
		UISprite spriteTime = GetSprite("SpriteTime");
		spriteTime.gameObject.SetActive(true);
		spriteTime.fillAmount = 1.0f;
		spriteTime.spriteName = "avatar_time_y";
	}

	public void StopTimeCircle()
	{
		onRunTime = false;
		isPing = true;
		FindPart("SpriteTime").gameObject.SetActive(false);
	}

	public void InvisibleTime()
	{
		invisibleTime = true;
	}

	public void VisibleTime()
	{
		invisibleTime = false;
		// The ring is shown again only if a turn is still running.
		FindPart("SpriteTime").gameObject.SetActive(onRunTime);
	}

	#endregion

	protected virtual Transform FindPart(string name)
	{
		return transform.Find(name);
	}

	protected UILabel GetLabel(string name)
	{
		return FindPart(name).GetComponent<UILabel>();
	}

	protected UISprite GetSprite(string name)
	{
		return FindPart(name).GetComponent<UISprite>();
	}

	/// <summary>
	/// Pictures are cached by address in AvatarMng, so each is downloaded once.
	/// </summary>
	private IEnumerator DownloadAndShowAvatar(string urlAvt)
	{
		Texture2D texture = AvatarMng.GetInstance().GetAvatarTexture(urlAvt);
		if (texture == null)
		{
			WWW www = new WWW(urlAvt);
			yield return www;
			byte[] arr = www.bytes;
			// An empty download leaves the picture as it was and caches nothing.
			if (arr != null && arr.Length > 0)
			{
				texture = new Texture2D(200, 200);
				texture.LoadImage(arr);
				AvatarMng.GetInstance().AddTexute(urlAvt, texture);
			}
		}
		if (texture != null)
		{
			textureAvt = texture;
			FindPart("TextureAvatar").GetComponent<UITexture>().mainTexture = texture;
		}
	}
}
