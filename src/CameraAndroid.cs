/*
 * Opens the Android camera or gallery through a native plugin and uploads the chosen picture as
 * the avatar. Both open methods pass the current activity and a callback proxy to the plugin. When
 * the plugin signals that image data is ready, the proxy reads the bytes back from the plugin. It
 * keeps the bytes and their length in static fields and hands them to the session for upload. The
 * static delegate and CallBack form a separate route that forwards string image data to whoever
 * assigned imageDelegate.
 */
using UnityEngine;

public class CameraAndroid : MonoBehaviour {
	public delegate void ImageDataReceived(string imageData, int width, int height);
	
	public static ImageDataReceived imageDelegate = null;
	public static string img; 
	public static byte[] bytesdata;
	public static int w;
	public static int lenghtBytes;

	/// <summary>
	/// imageDelegate starts as null, so it must be assigned before CallBack runs.
	/// </summary>
	public static void CallBack(string imgData, int w, int h)
	{
		imageDelegate(imgData,w, h);
	}

	public static void openCamera()
	{	
		Debug.Log("open camera");
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		getSdkCyronexInstance().Call("requestImageCamera", new object[]{currentActivity ,new AndroidPluginCallback()});
	}

	public static void openGallery()
	{	
        Debug.Log("openGallery");
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

		getSdkCyronexInstance().Call("requestImageGallery", new object[]{currentActivity ,new AndroidPluginCallback()});
	}

	private class AndroidPluginCallback : AndroidJavaProxy {
		public AndroidPluginCallback() : base ("com.sdkweme.avatar.ITakeImageCallback"){
		}
		public static void onImageData(int w, int h){
			// The image bytes do not come in as a callback argument; they are pulled from the
			// plugin with a second call, getImageData.
			byte[] data = getSdkCyronexInstance().Call<byte[]>("getImageData");
			lenghtBytes = data.Length;
			bytesdata = data;
			Debug.Log("Unity log callback");
			RallatorContext.GetInstance().session.UploadAvatarImage(data);
		}
	}


	//==============  SDK ================
	private static AndroidJavaObject mSdkCyronex = null;
	/// <summary>
	/// This cache is separate from the one in BrarenixAndroidLib, so each class holds its own
	/// reference.
	/// </summary>
	public static AndroidJavaObject getSdkCyronexInstance() 
	{
		// The plugin manager is created lazily on first use and cached in this class's own static
		// field.
		if(mSdkCyronex == null) 
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.sdkweme.SDKPluginManager");
			mSdkCyronex = jc.CallStatic<AndroidJavaObject>("instance");
		}
		return mSdkCyronex;
	}
}
