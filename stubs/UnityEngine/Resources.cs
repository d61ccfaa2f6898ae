// Part of the Unity engine stand-in: Resources.Load gives blank prefabs (carrying the script named like the prefab) and blank placeholder assets.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.LoadResource(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return Engine.LoadResource(path, systemTypeInstance);
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Engine.LoadResource(path, typeof(T));
        }
    }
}
