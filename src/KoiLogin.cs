/*
 * Receives the Android runtime permission result as one string and sends it on to the active
 * scene. The input must look like "state|deviceId". For example, "allow|abc123" gives permission
 * "allow" and id "abc123". In login mode, a refusal or an empty id shows a toast. Otherwise the id
 * is stored and saved, and a quick login starts with it. In register mode, the id goes to the
 * register scene whatever the permission state.
 */
using UnityEngine;

public class KoiLogin : MonoBehaviour {

	private const string STATE_CONFIRM_NONE = "none";
	private const string STATE_CONFIRM_ALLOW = "allow";
	private const string STATE_CONFIRM_NOT_ALLOW = "not_allow";
		
    public enum KoiMode{
        SCENE_LOGIN = 0, //login scene
        SCENE_REGISTER   //register scene 
    }

    public KoiMode mKoiMode;
    //Android runtime permission
    public void PermissionReadPhoneStateConfirm(string ret) 
    {
		Debug.Log("-------- Permission confirm AAAAAAAAA: "+ ret);

		string[] s = ret.Split('|');
		// Any string without exactly one '|' is ignored, including ones with extra separators.
		if(s.Length!=2){
			return;
		}
		
		string permission = s[0];
		string sdid = s[1];
		
		// The scene component is looked up on the "UI Root" object; if that object or the
		// component is missing, the result is dropped.
		GameObject go = GameObject.Find("UI Root");
		if(go == null ){
			return;
		}

		if(mKoiMode == KoiMode.SCENE_LOGIN){
			LoginScene loginScene = go.GetComponent<LoginScene>();
			if(loginScene == null ){
                return;
            }
			// Only the not_allow state stops here; "none" and "allow" both go on to the id check.
			if(permission.Equals(STATE_CONFIRM_NOT_ALLOW)){
				loginScene.ShowToastMessage("Bạn cần phải cho phép quyền truy cập để chơi ngay");
				return;
			}
			
			if(sdid.Equals(string.Empty)){
				Debug.Log("deviceId : " + sdid);
				loginScene.ShowToastMessage("Thiết bị không hỗ trợ chức năng này");
				return;
			}
			
			// The id is set in the context and saved before the quick login is started.
			RallatorContext.GetInstance().deviceId = sdid;
			CommonPreference.GetInstance().SaveDeviceId(sdid);
			loginScene.DoLoginQuick(sdid);
			
		}else{
            RegisterScene registerScene = go.GetComponent<RegisterScene>();
			if(registerScene == null ){
                return;
            }
			// In register mode, refusals and empty ids are passed on too.
			registerScene.RegisterWithPreInputInformation(sdid);
		}
	}
}
