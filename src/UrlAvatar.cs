/*
 * Stores avatar image bytes in PlayerPrefs as JSON LoadAvatar records. The local player's record
 * goes under "avatarMe" with id "1", and other users' records go under their id string. On Awake a
 * stored yyyyMMdd stamp is checked: if it is 90 or more days old, PlayerPrefs is wiped. If no
 * stamp exists, PlayerPrefs is wiped and today's stamp is written. Every setter calls
 * PlayerPrefs.Save at once.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UrlAvatar : SingletionMonoBehaviour<UrlAvatar>
{
	public byte[] TextureUrl;

	public Dictionary<string, List<LoadAvatar>> LstUrl = new Dictionary<string, List<LoadAvatar>>();

	public List<LoadAvatar> LstAvatarLoad = new List<LoadAvatar>();

	public string[] ListKey = new string[7]
	{
		"Profile",
		"BxhNew",
		"Tycoons",
		"InGame",
		"TopRich",
		"TopCaothu",
		"TopVip"
	};

	private Dictionary<string, object> result = new Dictionary<string, object>();

	private void Awake()
	{
		LoadAvatar();
	}

	private void Start()
	{
	}

	private void LoadAvatar()
	{
		if (PlayerPrefs.HasKey("StartSaveCacheURL"))
		{
			// ParseExact throws if the stored stamp is not in yyyyMMdd form.
			DateTime dateTime = DateTime.ParseExact(PlayerPrefs.GetString("StartSaveCacheURL"), "yyyyMMdd", CultureInfo.InvariantCulture);
			if ((DateTime.Now - dateTime).Days >= 90)
			{
				// ClearUrl also deletes this stamp, so the next Awake takes the else branch and
				// writes a fresh one.
				ClearUrl();
			}
		}
		else
		{
			ClearUrl();
			string today = DateTime.Now.ToString("yyyyMMdd");
			PlayerPrefs.SetString("StartSaveCacheURL", today);
			SaveData();
		}
	}

	private string fixJson(string value)
	{
		value = "{\"LstPack\":" + value + "}";
		return value;
	}

	public void ClearUrl()
	{
		// DeleteAll removes every PlayerPrefs key the app has, not only avatar records.
		PlayerPrefs.DeleteAll();
		SaveData();
	}

	public void AddUrlAvatarLoaded(LoadAvatar value)
	{
		LstAvatarLoad.Add(value);
	}

	public void SetUrlAvatarMe(byte[] arrValue)
	{
		LoadAvatar loadAvatar = new LoadAvatar("1", arrValue);
		string json = JsonUtility.ToJson(loadAvatar);
		PlayerPrefs.SetString("avatarMe", json);
		SaveData();
	}

	public byte[] GetUrlAvatar()
	{
		if (PlayerPrefs.HasKey("avatarMe"))
		{
			string json = PlayerPrefs.GetString("avatarMe");
			LoadAvatar loadAvatar = JsonUtility.FromJson<LoadAvatar>(json);
			return loadAvatar.UrlAvatar;
		}
		return null;
	}

	public void SetUrlAvatarOtherClient(LoadAvatar data)
	{
		string json = JsonUtility.ToJson(data);
		// Saving the same id again overwrites the earlier record.
		PlayerPrefs.SetString(data.IdClient.ToString(), json);
		SaveData();
	}

	public byte[] GetUrlAvatarOtherClient(string IdClient)
	{
		if (PlayerPrefs.HasKey(IdClient))
		{
			string json = PlayerPrefs.GetString(IdClient.ToString());
			LoadAvatar loadAvatar = JsonUtility.FromJson<LoadAvatar>(json);
			return loadAvatar.UrlAvatar;
		}
		return null;
	}

	private void SaveData()
	{
		PlayerPrefs.Save();
	}

	private LoadAvatar[] Load()
	{
		string json = SaveSystem.LoadData();
		return null;
	}

	private void SaveData(LoadAvatar data)
	{
		LoadAvatar[] avatars = Load();
		result.Clear();
		result.Add("data", avatars);
		string json = JsonConvert.SerializeObject(result);
		SaveSystem.Save(json);
	}
}
/// <summary>
/// Serializable so JsonUtility can write its public fields; UrlAvatar holds raw image bytes, not a
/// URL.
/// </summary>
[Serializable]
public class LoadAvatar
{
	public string IdClient;

	public byte[] UrlAvatar;

	public LoadAvatar(string id, byte[] url)
	{
		IdClient = id;
		UrlAvatar = url;
	}
}
