/*
 * Avatar source picker. One button opens the camera and the other the gallery, both through
 * CameraAndroid, and each handler destroys the panel right after its call, as closePanel does.
 * getSdkWemeInstance creates a native plugin instance on first use and caches it. The nested
 * AndroidJavaProxy implements a native permission callback interface whose handlers open the
 * camera or gallery.
 */
using UnityEngine;

public class PanelChooseChangeAva : MonoBehaviour
{
    public delegate void PanelChooseAvaDelegate();

    public UIButton btnChangeAva;
    public UIButton btnChooseAva;
    public PanelChangeAvaDelegate callbackChangeAva;
    public PanelChooseAvaDelegate callbackChooseAva;

    /// <summary>
    /// Null until getSdkWemeInstance first runs, then reused.
    /// </summary>
    private AndroidJavaObject mSdkWeme;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void changeAvaClick()
    {
        CameraAndroid.openCamera();
        Destroy(this.gameObject);
    }

    public void chooseAvaClick()
    {
        CameraAndroid.openGallery();
        Destroy(this.gameObject);
    }

    public void closePanel()
    {
        Destroy(this.gameObject);
    }

    public AndroidJavaObject getSdkWemeInstance()
    {
        if (mSdkWeme == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.sdkweme.SDKPluginManager");
            mSdkWeme = jc.CallStatic<AndroidJavaObject>("instance");
        }

        return mSdkWeme;
    }

    public delegate void PanelChangeAvaDelegate();

    class AndroidPluginCallback : AndroidJavaProxy
    {
        public AndroidPluginCallback() : base("com.sdkweme.permission_photo.IPermissionCallback")
        {

        }

        public static void onHasPermissionCamera()
        {
            CameraAndroid.openCamera();
        }

        public static void onHasPermissionGallery()
        {
            CameraAndroid.openGallery();
        }
    }
}
