/*
 * Shows a user's avatar cropped to a circle and opens a player-info panel when clicked. SetInfo
 * stores the user and starts a coroutine that first looks for the image URL's texture in
 * AvatarMng. On a miss it downloads the bytes with WWW and saves them through UrlAvatar under the
 * user id. It then decodes them and adds the texture to AvatarMng. The circular texture is kept in
 * mTexture2D so TycoonClick can hand it to the panel; until a load finishes it is null.
 */
using rallator.proto;
using System.Collections;
using UnityEngine;

public class TycoonAvatar : MonoBehaviour
{
	[HideInInspector]
	public User mProtoUser;

	public UITexture mUITextureAvatar;

	private Texture2D mTexture2D;

	private void Start()
	{
	}

	public void TycoonClick()
	{
		if (mProtoUser != null)
		{
			GameObject gameObject = GameObject.Find("UI Root");
			Object prefab = Resources.Load("PanelPlayerInfo", typeof(Object));
			GameObject panelObject = NGUITools.AddChild(gameObject, (GameObject)(object)prefab);
			PanelPlayerInfo panelPlayerInfo = panelObject.GetComponent<PanelPlayerInfo>();
			panelPlayerInfo.SetPlayerInfo(mProtoUser, mTexture2D, true);
		}
	}

	public void SetInfo(User protoUser)
	{
		mProtoUser = protoUser;
		// This changes the passed User object itself.
		mProtoUser.gameName = string.Empty;
		LoadAvatarImage();
	}

	public void LoadAvatarImage()
	{
		string imgAvatar = mProtoUser.imgAvatar;
		// A null or empty imgAvatar starts no load and leaves the current texture as it is.
		if (imgAvatar != null && !(imgAvatar == string.Empty))
		{
			string urlAvt = RallatorUtil.GenAvatarImageUrl(imgAvatar, 200, 200);
			Transform transform = base.transform.Find("TextureAvatar");
			StartCoroutine(DownloadAndShowAvatar(transform, urlAvt));
		}
	}

	/// <summary>
	/// Waits 0.2 seconds, then decodes the given bytes and applies the same circle crop and alpha
	/// effect as a download.
	/// </summary>
	private IEnumerator ShowAvata(byte[] value)
	{
		yield return new WaitForSeconds(0.2f);
		Texture2D textureAvt = null;
		textureAvt = new Texture2D(200, 200);
		textureAvt.LoadImage(value);
		if (textureAvt != null)
		{
			Debug.Log("show avata in cache");
			mTexture2D = CalculateTexture(200, 200, 100f, 100f, 100f, textureAvt);
			mUITextureAvatar.mainTexture = mTexture2D;
			RallatorUtil.AddAlphaEffectToObject(mUITextureAvatar.gameObject, 0.8f);
		}
	}

	private IEnumerator DownloadAndShowAvatar(Transform transform, string urlAvt)
	{
		Texture2D textureAvt = null;
		textureAvt = AvatarMng.GetInstance().GetAvatarTexture(urlAvt);
		if (textureAvt == null)
		{
			Debug.Log("--------- Load avatar for tycoon: " + mProtoUser.username);
			Debug.Log("--------- Url: " + urlAvt);
			WWW www = new WWW(urlAvt);
			yield return www;
			byte[] arr = www.bytes;
			// The bytes are stored before the length check, so even an empty result is saved.
			SingletionMonoBehaviour<UrlAvatar>.Instance.SetUrlAvatarOtherClient(new LoadAvatar(mProtoUser.id.ToString(), arr));
			if (arr != null && arr.Length > 0)
			{
				textureAvt = new Texture2D(200, 200);
				textureAvt.LoadImage(arr);
				AvatarMng.GetInstance().AddTexute(urlAvt, textureAvt);
			}
		}
		if (textureAvt != null)
		{
			Debug.Log("Download and show ok");
			mTexture2D = CalculateTexture(200, 200, 100f, 100f, 100f, textureAvt);
			mUITextureAvatar.mainTexture = mTexture2D;
			RallatorUtil.AddAlphaEffectToObject(mUITextureAvatar.gameObject, 0.8f);
		}
	}

	/// <summary>
	/// Copies the pixels inside a circle of radius r centred at (cx, cy) and makes the rest
	/// transparent. Index i maps to row i / w and column i - row * w; for example, i = 250 with w =
	/// 200 gives row 1, column 50. Here the callers always pass 200 x 200 with r = 100 centred at
	/// (100, 100).
	/// </summary>
	private Texture2D CalculateTexture(int h, int w, float r, float cx, float cy, Texture2D sourceTex)
	{
		Color[] pixels = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);
		Texture2D texture2D = new Texture2D(h, w);
		for (int i = 0; i < h * w; i++)
		{
			int row = Mathf.FloorToInt(i / (float)w);
			int column = Mathf.FloorToInt(i - (float)(row * w));
			if (r * r >= (column - cx) * (column - cx) + (row - cy) * (row - cy))
			{
				texture2D.SetPixel(column, row, pixels[i]);
			}
			else
			{
				texture2D.SetPixel(column, row, Color.clear);
			}
		}
		texture2D.Apply();
		return texture2D;
	}
}
