/*
 * Help panel controller: both close handlers destroy the panel's GameObject. ShowWebViewHelp takes
 * the current Unity activity and passes it, along with a title and a URL, to a native plugin's
 * showWebView method. The plugin instance is created on first use and then cached.
 */
using UnityEngine;

public class HelpIAPTelco : MonoBehaviour
{
    /// <summary>
    /// Null until getWebviewInstance first runs, then reused for later calls.
    /// </summary>
    AndroidJavaObject mMobileSdkAndroid;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CloseMessageBox()
    {
        Destroy(gameObject);
    }

    public void ClosePanelHelp()
    {
        Destroy(gameObject);
    }

    public void ShowWebViewHelp()
    {
        Debug.Log("show webview help");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The activity comes from UnityPlayer.currentActivity through the Android JNI bridge.
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        getWebviewInstance().Call("showWebView", jo, "Hướng dẫn nạp InApp", "https://portal.example/huong-dan-iap/");
    }

    private AndroidJavaObject getWebviewInstance()
    {
        if (mMobileSdkAndroid == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.sdkweme.SDKPluginManager");
            mMobileSdkAndroid = jc.CallStatic<AndroidJavaObject>("instance");
        }

        return mMobileSdkAndroid;
    }
}
