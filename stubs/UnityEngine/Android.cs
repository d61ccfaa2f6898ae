// Part of the Unity engine stand-in: the Android bridge, a device stand-in whose calls do nothing, never throw, and return blank objects or default values.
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
        }

        public T Call<T>(string methodName, params object[] args)
        {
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
    }

    public static class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array)
        {
            return AndroidJavaObject.Blank<ArrayType>();
        }
    }
}
