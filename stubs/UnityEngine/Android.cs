// Part of the Unity engine stand-in: the Android bridge, a device stand-in whose calls do nothing, never throw, and return blank objects or default values; the device-id plugin answers its callback with this device's id (SystemInfo.deviceUniqueIdentifier), the photo plugin with the picture UNITY_DEVICE_IMAGE, and the friend-request form accepts all.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        internal static T Blank<T>()
        {
            Type t = typeof(T);
            if (t == typeof(string))
                return (T)(object)string.Empty;
            if (t == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(string.Empty);
            if (t.IsArray)
                return (T)(object)Array.CreateInstance(t.GetElementType(), 0);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            // The device-id plugin asks for the phone-state permission; the user allows it and the
            // plugin hands this device's id to the callback proxy.
            if (methodName == "getDeviceIdOrImei")
                foreach (object a in args)
                    (a as AndroidJavaProxy)?.Invoke("onQuickLoginWithDeviceId", new object[] { SystemInfo.deviceUniqueIdentifier });
            // The photo plugin: the camera or the gallery gives the picture; the plugin tells the
            // callback its size, and getImageData gives its bytes.
            byte[] image = DeviceImage();
            if ((methodName == "requestImageCamera" || methodName == "requestImageGallery") && image != null)
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(image);
                foreach (object a in args)
                    (a as AndroidJavaProxy)?.Invoke("onImageData", new object[] { tex.width, tex.height });
            }
            // The friend-request form; the user accepts them all.
            if (methodName == "showFriendRequestForm")
                foreach (object a in args)
                    (a as AndroidJavaProxy)?.Invoke("onAcceptAll", new object[0]);
        }

        // The picture on this device: the file UNITY_DEVICE_IMAGE; without one the user backs out
        // of the camera and the gallery.
        static byte[] DeviceImage()
        {
            string path = Environment.GetEnvironmentVariable("UNITY_DEVICE_IMAGE");
            return path != null && System.IO.File.Exists(path) ? System.IO.File.ReadAllBytes(path) : null;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getImageData" && typeof(T) == typeof(byte[]))
                return (T)(object)(DeviceImage() ?? new byte[0]);
            return Blank<T>();
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Blank<T>();
        }

        public T Get<T>(string fieldName)
        {
            return Blank<T>();
        }

        public T GetStatic<T>(string fieldName)
        {
            return Blank<T>();
        }

        public IntPtr GetRawObject()
        {
            return IntPtr.Zero;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    // Java would call the interface's methods by name; on this device nothing calls them.
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        // A call from the Java side: the proxy's method of that name.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            System.Reflection.MethodInfo m = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic
                | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static);
            if (m != null)
                m.Invoke(m.IsStatic ? null : this, args);
            return null;
        }
    }

    public static class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array)
        {
            return AndroidJavaObject.Blank<ArrayType>();
        }
    }
}
