// Part of the NGUI replacement (stubs/NGUI): the UI's camera; a scene without one gets one on first use, as the scenes here bring none.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    private static Camera mCamera;

    public static Camera mainCamera
    {
        get
        {
            if (mCamera == null)
            {
                UICamera ui = FindObjectOfType<UICamera>();
                if (ui == null)
                {
                    ui = new GameObject("Camera").AddComponent<UICamera>();
                }
                mCamera = ui.GetComponent<Camera>();
                if (mCamera == null)
                {
                    mCamera = ui.gameObject.AddComponent<Camera>();
                }
            }
            return mCamera;
        }
    }
}
