// Part of the Unity engine stand-in: UnityEngine.Object, the base of every engine object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool mDestroyed;
        [NonSerialized] string mName = string.Empty;
        [NonSerialized] static int sNextId;
        [NonSerialized] readonly int mId = ++sNextId;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public int GetInstanceID()
        {
            return mId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // A destroyed object compares equal to null, as in Unity.
        static bool IsNull(Object o)
        {
            return (object)o == null || o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return mDestroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return mId;
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity applies DontDestroyOnLoad only to a root object or a component on one and
            // warns about others; this stub instead moves the root of the target's tree, so a
            // child keeps its whole tree.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                Engine.SetScene(go.transform.root.gameObject, Engine.DontDestroyScene);
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone(original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Engine.Clone(original, parent);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = (T)Engine.Clone(original, parent, t => { t.position = position; t.rotation = rotation; });
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, null, t => { t.position = position; t.rotation = rotation; });
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            return (T)Engine.LiveComponents(typeof(T), includeInactive).FirstOrDefault();
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.LiveComponents(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.LiveComponents(typeof(T)).Cast<T>().ToArray();
        }

        // An array of that type, as Unity gives it (a script may cast it: "as GameObject[]").
        public static Object[] FindObjectsOfType(Type type)
        {
            Object[] found = Engine.LiveComponents(type).ToArray();
            Object[] typed = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return typed;
        }
    }
}
