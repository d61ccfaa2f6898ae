/*
 * Keeps the list of game servers in a lazily created singleton and fills it either from a remote
 * JSON config or from a single fallback entry. LoadConfig runs DownloadAndParse as a coroutine on
 * the caller's MonoBehaviour. After a 4-second wait it downloads the config, rebuilds the list,
 * sets mConfigLoaded and stores further settings in CommonPreference and RallatorContext; an empty
 * response sets mErrorLoadingConfig instead. SetDefaultConfig builds a one-entry list from the
 * last connected server or a built-in one. Both getters return null until a loaded, non-empty list
 * exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.Text;
using UnityEngine;

public class ServerManager
{
	private static ServerManager instance;
	private List<ServerInfo> mLstServer = new List<ServerInfo>();

	public bool mAllowSelectServer = false;
	/// <summary>
	/// SelectServer stores any index unchecked; GetServerInfo returns null when it falls outside
	/// the list.
	/// </summary>
	private int mIndexSelectServer = 0;

	public bool mConfigLoaded = false;
	public bool mErrorLoadingConfig = false;

	private ServerManager() {
	}

	public void SelectServer(int index){
		mIndexSelectServer = index;
	}

	public static ServerManager GetInstance(){
		if (instance == null) {
			instance = new ServerManager ();
		}
		return instance;
	}

	/// <summary>
	/// Clears the list and both flags, so the getters return null until a config loads again.
	/// </summary>
	public void Reset(){
		mConfigLoaded = false;
		mErrorLoadingConfig = false;
		mLstServer.Clear ();
	}

	public void LoadConfig(MonoBehaviour scene){
		scene.StartCoroutine (DownloadAndParse (scene));
	}

	public void SetDefaultConfig(){
		mConfigLoaded = true;
		mLstServer.Clear ();

		string lastServer = CommonPreference.GetInstance ().LoadLastConnectedServer ();
		Debug.Log ("--- Last connected server:  " + lastServer);
		// The saved value is expected as host:port; anything that does not split into exactly two
		// parts falls back to the built-in host and port.
		string[] pairServerLog = lastServer.Split (':');

		string serverIp = "203.0.113.10";
		string serverPort = "6767";
		if (pairServerLog.Length == 2) {
			Debug.Log ("--------- Load last CONNECTED server");
			serverIp = pairServerLog [0];
			serverPort = pairServerLog [1];
		} else {
			Debug.Log ("---------- Load DEFAULT server");
		}

		// int.Parse throws if the stored port is not a number.
		int tempServerPort = int.Parse (serverPort);
		mLstServer.Add (new ServerInfo (serverIp, tempServerPort, 1, "Server 1", 0));
	}

	public ServerInfo GetServerInfo(){
		if (!mConfigLoaded)
			return null;

		if (this.mLstServer == null || this.mLstServer.Count == 0)
			return null;
		if (this.mIndexSelectServer >= 0 && this.mIndexSelectServer < this.mLstServer.Count) {
			return this.mLstServer [this.mIndexSelectServer];
		}
		return null;
	}

	public List<ServerInfo> GetListServerInfo(){
		if (!mConfigLoaded) {
			return null;
		}

		if (this.mLstServer == null || this.mLstServer.Count == 0){
			return null;
		}
		// Returns the internal list itself, so changes made by a caller change the manager's list.
		return this.mLstServer;
	}

	public IEnumerator DownloadAndParse(MonoBehaviour scene){
		string strCfVersion = CommonPreference.GetInstance ().GetConfigVersion ();
		if (strCfVersion.Equals (string.Empty)) {
			strCfVersion = "0";
		}
		string strUrl = string.Format ("https://config.example/server/config.php?os={0}&vs={1}&cp={2}&pl={3}&pn={4}", "unity", "4.3.81", RallatorConstants.CP_CODE, "android", RallatorConstants.PACKAGE_NAME);
		Debug.Log ("Url: " + strUrl);
		// The coroutine runs on the caller's MonoBehaviour, so the wait and the download end if
		// that object is destroyed.
		yield return new WaitForSeconds (4);
		WWW www = new WWW(strUrl);
		yield return www;
		byte[] bytes = www.bytes;
		// An empty body sets mErrorLoadingConfig and leaves the list and mConfigLoaded unchanged.
		if(bytes != null && bytes.Length > 0){
			string sd = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			var node = JSON.Parse(sd);
			
			var lstserver = node["server"].AsArray;
			
			/***B1: Xoa toan bo danh sách server cũ***/
			mLstServer.Clear();
			// The old list is cleared and marked loaded before the new entries are read.
			mConfigLoaded = true;
			/***B2: Lặp qua danh sách mới***/
			foreach(JSONNode n in lstserver){
				int id          = n["id"].AsInt;
				string name     = n["n"].Value;
				string ip       = n["ip"].Value;
				Debug.Log(ip);
				int state       = n["st"].AsInt;
				
				// Each ip must be host:port, e.g. "h:6767" gives host h and port 6767. A value
				// without a colon throws here, outside any try block, and ends the coroutine with
				// the list partly filled.
				string[] pairServerLog = ip.Split(':');
				int serverPort = int.Parse(pairServerLog[1]);
				ServerInfo s =  new ServerInfo(pairServerLog[0], serverPort, id, name, state);
				mLstServer.Add(s);
			}
			
			// Each optional block below has its own try, so a failure in one does not stop the
			// later ones.
			try{
				int tempShow = node["show"].AsInt;
				RallatorContext.GetInstance().clientIp = node["ip"].Value;
				
				// Only a show value of 1 enables server selection.
				if(tempShow == 1){
					this.mAllowSelectServer = true;
				}
				else{
					this.mAllowSelectServer = false;
				}
			}
			catch(Exception e){
				
			}
			
			try{
				int temnHide = node["dis"].AsInt;
				// Only a dis value of 1 sets submitServer.
				if(temnHide == 1){
					RallatorContext.GetInstance().submitServer = true;
				}
				else{
					RallatorContext.GetInstance().submitServer = false;
				}
				
			}catch(Exception e){ 
			}
			
			
			//config
			try{
				
				var cfObj = node["config"];
				
				if(cfObj != null){
					
					var scPhones = cfObj["cskh_tel"].AsArray;
					
					string tmPhones = string.Empty;
					
					int i = 0;
					
					// Phone numbers are joined with " - ", so [a, b, c] gives "a - b - c"; an
					// empty array saves an empty string.
					foreach(JSONNode scNode in scPhones){
						
						if(i != 0){
							tmPhones += " - " + scNode.Value;
						}
						else{
							tmPhones += scNode.Value;
						}
						
						i ++;
					}
					
					CommonPreference.GetInstance().SaveSupportPhones(tmPhones);

					string urlFb = cfObj["fbpwd"].Value;

					CommonPreference.GetInstance().SaveUrlFbError(urlFb);

					//URL Avatar cua table
					string urlAvatar = cfObj["avatar"].Value;
					CommonPreference.GetInstance().SavePrefixUrlAvatar(urlAvatar);
					
					string rv = cfObj["rv"].Value;
					
					// Saved as the version that DownloadAndParse reads at its start, where an
					// empty value becomes "0".
					CommonPreference.GetInstance().SaveConfigVersion(rv);
				}				
			}
			catch(Exception e){}
		}
		else{
			Debug.Log("------ Error loading url config");
			this.mErrorLoadingConfig = true;
		}
	}
}
