using UnityEngine;

/// <summary>
/// One instance per class: the first one found in the scene (active or not), or a new object
/// carrying it when there is none.
/// </summary>
public class SingletionMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>(true);
                if (mInstance == null)
                {
                    mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return mInstance;
        }
    }
}
