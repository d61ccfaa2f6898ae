/*
 * Asks a native Android plugin for the device id and stores the answer. The current Unity activity
 * and a proxy that implements a Java callback interface go to the plugin's getDeviceIdOrImei
 * method. When the plugin calls back with a non-empty id, the id is placed in RallatorContext and
 * saved through CommonPreference. The plugin manager object is looked up once and then reused from
 * a static field.
 */
using UnityEngine;

public class BrarenixAndroidLib
{

    public static void RequestReadPhoneStatePermission() 
    {

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		// A new callback proxy is made for each request, so every call gets its own listener
		// object.
		getSdkCyronexInstance().Call("getDeviceIdOrImei", new object[]{currentActivity ,new AndroidPluginCallback()});

    }

    private class AndroidPluginCallback : AndroidJavaProxy {
		/// <summary>
		/// The base string names the Java interface this proxy implements, and plugin calls reach
		/// it through that name, so it must match the interface the plugin expects.
		/// </summary>
		public AndroidPluginCallback() : base ("com.sdkweme.permission_deviceid.IPermissionDeviceId"){

		}
		public static void onQuickLoginWithDeviceId(string device_id){
            // Only an empty string is treated as a failure; in that case the id is logged and
            // nothing is stored.
            if (device_id != string.Empty)
            {
                RallatorContext.GetInstance().deviceId = device_id;
                CommonPreference.GetInstance().SaveDeviceId(device_id);
            }
            else
            {
                Debug.Log("id device : rỗng");
            }
		}
	}

    //==============  SDK ================
    private static AndroidJavaObject mSdkCyronex = null;
    public static AndroidJavaObject getSdkCyronexInstance() 
    {
        // The plugin object is created on first use; later calls return the cached reference.
        if(mSdkCyronex == null) 
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.sdkweme.SDKPluginManager");
            mSdkCyronex = jc.CallStatic<AndroidJavaObject>("instance");
        }
        return mSdkCyronex;
    }
}
