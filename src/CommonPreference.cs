/*
 * Wraps Unity's PlayerPrefs in one lazily created shared instance, so that settings, login details
 * and server-supplied values are read and written under fixed string keys. Each getter supplies
 * its own default when its key is absent, so callers get a value even before anything was saved.
 * Boolean settings are stored as the VALUE_ON and VALUE_OFF integers. SaveDeviceId is the one call
 * that does more than persist a value: it also updates RallatorContext and starts a quick login.
 */
using UnityEngine;

public class CommonPreference {

	private static CommonPreference mInstance = null;
	/// <summary>
	/// These integers store true and false for the boolean preferences below.
	/// </summary>
	public const int VALUE_ON = 1;
	public const int VALUE_OFF = 0;
	public const string KEY_DANHBAI= "Đánh bài";
	public const string KEY_BOLUOT= "Bỏ lượt";
	const string KEY_TOPUP="key_topup";
	const string KEY_SOUND = "key_sound";
	const string KEY_VIBRATION = "key_vibration";
	const string KEY_ONLY_FRIEND_MSG = "key_receive_msg";
	const string KEY_SHOW_TX_MINI = "key_show_tx_mini";
	const string KEY_BTN_CHANGE_INGAME = "key_ChangeBtnInGame";
	const string KEY_USERNAME = "key_username";
	const string KEY_PASSWORD = "key_password";
	const string KEY_GUID = "key_guid";
	const string KEY_DEVICE_ID = "key_device_id";
	const string KEY_CONFIG_VERSION = "key_config_vs";
	const string KEY_SUPPORT_PHONES = "key_support_phone";
	const string KEY_URL_ERROR_FB = "key_fb_error";
	const string KEY_URL_PREFIX_AVATAR = "key_pfx_avt";
	const string KEY_USERID_FB = "key_usid_fb";
	const string KEY_USERID_QUICK = "key_usid_quick";
	const string KEY_PASS_FB = "key_pass_fb";
	const string KEY_PLAYER_LOGIN_TYPE = "key_player_login_type";
	const string KEY_PLAYER_IMG_AVATAR_NAME = "key_player_avt_name";
	const string KEY_PLAYER_SCREEN_NAME = "key_player_screen_name";
	const string KEY_PLAYER_USER_NAME = "key_player_user_name";
	const string KEY_LAST_CONNECTED_SERVER = "key_last_connected_server";
	const string KEY_HELP_IAP_COUNTER = "key_help_iap_counter";

	CommonPreference(){
		//private constructor
	}
	
	/// <summary>
	/// Creates the instance on the first call and returns that same instance afterwards; the
	/// private constructor blocks creation from outside.
	/// </summary>
	public static CommonPreference GetInstance(){
		if(mInstance==null)
			mInstance=new CommonPreference();
		return mInstance;
	}
	public void SaveLastConnectedServer(string ipAndPort) {
		PlayerPrefs.SetString (KEY_LAST_CONNECTED_SERVER, ipAndPort);
	}

	/// <summary>
	/// Returns an empty string when no server has been saved yet.
	/// </summary>
	public string LoadLastConnectedServer() {
		return PlayerPrefs.GetString (KEY_LAST_CONNECTED_SERVER, string.Empty);
	}

	public void SaveLoginType(int type) {
		PlayerPrefs.SetInt (KEY_PLAYER_LOGIN_TYPE, type);
	}

	public int GetLoginType() {
		// Returns -1 until a login type has been saved.
		return PlayerPrefs.GetInt (KEY_PLAYER_LOGIN_TYPE, -1);
	}

	public void SaveImageAvatarName(string avtName) {
		PlayerPrefs.SetString (KEY_PLAYER_IMG_AVATAR_NAME, avtName);
	}

	public string GetImageAvatarName() {
		return PlayerPrefs.GetString (KEY_PLAYER_IMG_AVATAR_NAME, string.Empty);
	}

	public void SaveScreenName(string screenName) {
		PlayerPrefs.SetString (KEY_PLAYER_SCREEN_NAME, screenName);
	}

	public string GetScreenName() {
		return PlayerPrefs.GetString (KEY_PLAYER_SCREEN_NAME, string.Empty);
	}

	public void SaveUsername(string usn) {
		PlayerPrefs.SetString (KEY_USERNAME, usn);
	}
	
	public string GetUsername() {
		return PlayerPrefs.GetString (KEY_USERNAME, string.Empty);
	}
	
	public void SaveDeviceId(string deviceId) {
		//neu player dang ki bang email thì sẽ ko lưu device Id
		if (RallatorContext.GetInstance ().register) {			
			return;
		}

		//lastLoginType = quick play
		RallatorContext.GetInstance().mLastLoginType = 2;
		// The quick login starts before the id is written, so the id is persisted only if
		// LoginQuick returns without throwing.
		RallatorContext.GetInstance().session.LoginQuick(deviceId);
		
		PlayerPrefs.SetString (KEY_DEVICE_ID, deviceId);
	}

	public void SaveByte(string imgData){
		// Stored under the literal key "img", not under one of the constants above.
		PlayerPrefs.SetString ("img", imgData);
	}
	
	public void ChangeAvatar(string imgdata,int width,int height){
		
	}

	/// <summary>
	/// Stays empty until SaveDeviceId has run without an active registration.
	/// </summary>
	public string GetDeviceId() {
		return PlayerPrefs.GetString (KEY_DEVICE_ID, string.Empty);
	}
	
	public void SaveGUID(string guid) {
		PlayerPrefs.SetString (KEY_GUID, guid);
	}
	
	public string GetGUID() {
		return PlayerPrefs.GetString (KEY_GUID, string.Empty);
	}

	public void SavePassword(string pwd) {
		PlayerPrefs.SetString (KEY_PASSWORD, pwd);
	}
	
	public string GetPassword() {
		return PlayerPrefs.GetString (KEY_PASSWORD, string.Empty);
	}

	public void SaveSoundSetting(bool soundOn) {
		PlayerPrefs.SetInt (KEY_SOUND, soundOn ? CommonPreference.VALUE_ON : CommonPreference.VALUE_OFF);
	}
	
	public bool GetSoundSetting() {
		// With nothing saved, the VALUE_ON default makes sound read as enabled; only a stored 1
		// gives true, so any other integer reads as off.
		int soundVl = PlayerPrefs.GetInt (KEY_SOUND, VALUE_ON);
		return soundVl == VALUE_ON ? true : false;
	}

	public void SaveChangeBtnInGame(bool value){
		PlayerPrefs.SetInt (KEY_BTN_CHANGE_INGAME, value ? CommonPreference.VALUE_ON : CommonPreference.VALUE_OFF);
	}

	public bool GetChangedBtnInGame() {
		// Like sound, this setting and the TX mini and vibration settings read as on until they
		// are saved otherwise.
		int soundVl = PlayerPrefs.GetInt (KEY_BTN_CHANGE_INGAME, VALUE_ON);
		return soundVl == VALUE_ON ? true : false;
	}

	public void SaveShowTxMiniSetting(bool vOn) {
		PlayerPrefs.SetInt (KEY_SHOW_TX_MINI, vOn ? CommonPreference.VALUE_ON : CommonPreference.VALUE_OFF);
	}
	
	public bool GetShowTxMiniSetting() {
		int soundVl = PlayerPrefs.GetInt (KEY_SHOW_TX_MINI, VALUE_ON);
		return soundVl == VALUE_ON ? true : false;
	}
	
	public void SaveVibrationSetting(bool vOn) {
		PlayerPrefs.SetInt (KEY_VIBRATION, vOn ? CommonPreference.VALUE_ON : CommonPreference.VALUE_OFF);
	}
	
	public bool GetVibrationSetting() {
		int soundVl = PlayerPrefs.GetInt (KEY_VIBRATION, VALUE_ON);
		return soundVl == VALUE_ON ? true : false;
	}

	public void SaveOnlyFriendMessage(bool vOn) {
		PlayerPrefs.SetInt (KEY_ONLY_FRIEND_MSG, vOn ? CommonPreference.VALUE_ON : CommonPreference.VALUE_OFF);
	}
	
	public bool GetOnlyFriendMessage() {
		// Unlike the other flags, the default here is -1, which is not VALUE_ON, so this setting
		// reads as false until it is saved as on.
		int onlyFriend = PlayerPrefs.GetInt (KEY_ONLY_FRIEND_MSG, -1);//Default value is not receiving message
		return onlyFriend == VALUE_ON ? true : false;
	}

	public void SaveTopupType(int topupType) {
		PlayerPrefs.SetInt (KEY_TOPUP, topupType);
	}
	
	public int GetTopupType() {
		// Returns 0 when no topup type has been saved.
		return PlayerPrefs.GetInt (KEY_TOPUP, 0);
	}

	public void SaveConfigVersion(string configVersion) {
		PlayerPrefs.SetString (KEY_CONFIG_VERSION, configVersion);
	}

	public string GetConfigVersion() {
		// The default is the string "0", not an empty string, so a missing version still reads as
		// a value.
		return PlayerPrefs.GetString (KEY_CONFIG_VERSION, "0");
	}

	public void SaveSupportPhones(string strLstPhones) {
		PlayerPrefs.SetString (KEY_SUPPORT_PHONES, strLstPhones);
	}

	public string GetSupportPhones() {
		return PlayerPrefs.GetString (KEY_SUPPORT_PHONES, string.Empty);
	}

	public void SaveUrlFbError(string strUrl) {
		PlayerPrefs.SetString (KEY_URL_ERROR_FB, strUrl);
	}
	
	public string GetUrlFbError() {
		// Falls back to a built-in address when none has been saved.
		return PlayerPrefs.GetString (KEY_URL_ERROR_FB, "http://portal.example/fb");
	}

	public void SavePrefixUrlAvatar(string strUrl) {
		PlayerPrefs.SetString (KEY_URL_PREFIX_AVATAR, strUrl);
	}
	
	public string GetPrefixUrlAvatar() {
		// Falls back to a built-in prefix until one is saved.
		return PlayerPrefs.GetString (KEY_URL_PREFIX_AVATAR, "http://avatar.portal.example");
	}

	public void SavePassFb(string userId) {
		PlayerPrefs.SetString (KEY_PASS_FB, userId);	
	}

	public string GetPassFb() {
		return PlayerPrefs.GetString (KEY_PASS_FB, string.Empty);
	}

	public void SaveUserIdFb(string userId) {
		PlayerPrefs.SetString (KEY_USERID_FB, userId);
	}
	
	public string GetUserIdFb() {
		return PlayerPrefs.GetString (KEY_USERID_FB, string.Empty);
	}

	public void SaveUserIdQuick(string userId) {
		PlayerPrefs.SetString (KEY_USERID_QUICK, userId);
	}
	
	public string GetUserIdQuick() {
		return PlayerPrefs.GetString (KEY_USERID_QUICK, string.Empty);
	}

}
