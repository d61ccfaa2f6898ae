// Part of the Unity engine stand-in: GameObject, a named holder of components in the object tree.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> mComponents = new List<Component>();
        [NonSerialized] internal Transform mTransform;
        [NonSerialized] internal bool mActiveSelf = true;
        // Blank content (scene objects, prefabs and their copies): a missing part or component
        // that a script looks up is made on demand.
        [NonSerialized] internal bool mBlank;
        // A prefab's copy, or made blank inside one (not a scene object).
        [NonSerialized] internal bool mCopy;
        // Made up for a lookup (GameObject.Find) that found nothing.
        [NonSerialized] internal bool mMadeUp;
        [NonSerialized] internal int mScene;

        public int layer;
        public string tag = "Untagged";

        public override string name
        {
            get { return base.name; }
            set
            {
                base.name = value;
                // A name the code gives after making the object (for made-up objects' lookups).
                if (mTransform != null)
                    Engine.sRenamed.Add(value);
            }
        }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, Engine.ActiveScene, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, int scene, bool blank)
        {
            this.name = name;
            mScene = scene;
            mBlank = blank;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            Engine.AddRoot(this);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = mTransform.mParent;
                return mActiveSelf && !mDestroyed && (p == null || p.mGameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value || mDestroyed)
                return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            if (was != activeInHierarchy)
                Engine.ActiveChanged(this, !was);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c))
                    return c;
            if (mBlank && !mDestroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                return Engine.AddBlankComponent(this, type);
            return null;
        }

        // Never makes a blank component: a plain question whether the object has one.
        public bool TryGetComponent<T>(out T component)
        {
            component = mComponents.OfType<T>().FirstOrDefault();
            return component != null;
        }

        public Component GetComponent(string type)
        {
            return mComponents.FirstOrDefault(c => c.GetType().Name == type);
        }

        public T[] GetComponents<T>()
        {
            return mComponents.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            list.AddRange(go.mComponents.OfType<T>());
            foreach (Transform child in go.mTransform.mChildren.ToArray())
                Collect(child.mGameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = mTransform; t != null; t = t.mParent)
            {
                if (!t.mGameObject.activeInHierarchy)
                    continue;
                T c = t.mGameObject.mComponents.OfType<T>().FirstOrDefault();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return Engine.AddComponent(this, type, false);
        }

        public void SendMessage(string methodName)
        {
            Engine.SendMessage(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.SendMessage(this, methodName, value, true);
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        // A path "A/B" names an object B whose parent is A; only active objects are found. A
        // missing object is made blank in the scene, unless an inactive one of that path exists.
        public static GameObject Find(string name)
        {
            return Engine.FindObject(name);
        }
    }
}
