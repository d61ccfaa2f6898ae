// Part of the Unity engine stand-in: Component and Behaviour, the parts attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject?.mTransform; }
        }

        public override string name
        {
            get { return mGameObject != null ? mGameObject.name : base.name; }
            set { if (mGameObject != null) mGameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return mGameObject.GetComponent(type);
        }

        public bool TryGetComponent<T>(out T component)
        {
            return mGameObject.TryGetComponent(out component);
        }

        public T[] GetComponents<T>()
        {
            return mGameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return mGameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return mGameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return mGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return mGameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            mGameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            mGameObject.SendMessage(methodName, value);
        }

        public bool CompareTag(string value)
        {
            return mGameObject.CompareTag(value);
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                    return;
                mEnabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; }
        }
    }
}
