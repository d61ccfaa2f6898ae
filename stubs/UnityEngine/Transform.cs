// Part of the Unity engine stand-in: Transform, the place of an object in the tree (parent, children, position).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform mParent;
        [NonSerialized] internal readonly List<Transform> mChildren = new List<Transform>();
        Vector3 mLocalPosition;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
            set { mLocalRotation = Quaternion.Euler(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return mParent == null ? this : mParent.root; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == mParent)
                return;
            for (Transform t = p; t != null; t = t.mParent)
                if (t == this)
                    return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool was = mGameObject.activeInHierarchy;
            if (mParent != null)
                mParent.mChildren.Remove(this);
            else
                Engine.RemoveRoot(mGameObject);
            mParent = p;
            if (p != null)
            {
                p.mChildren.Add(this);
                Engine.SetScene(mGameObject, p.mGameObject.mScene);
            }
            else
                Engine.AddRoot(mGameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                mLocalScale = new Vector3(ps.x == 0f ? 0f : scale.x / ps.x, ps.y == 0f ? 0f : scale.y / ps.y, ps.z == 0f ? 0f : scale.z / ps.z);
            }
            if (was != mGameObject.activeInHierarchy)
                Engine.ActiveChanged(mGameObject, !was);
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        // A blank object makes the children a script asks for.
        public Transform GetChild(int index)
        {
            while (mGameObject.mBlank && index >= mChildren.Count && index < 100)
                Engine.MakeBlank("Child" + mChildren.Count, this);
            if (index < 0 || index >= mChildren.Count)
                throw new UnityException("Transform child out of bounds");
            return mChildren[index];
        }

        // Finds a child by name or "A/B" path, inactive ones included; on a blank object a missing
        // part is made blank.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = t.mChildren.Find(c => c.name == part);
                if (next == null)
                {
                    if (!t.mGameObject.mBlank)
                        return null;
                    next = Engine.MakeBlank(part, t).mTransform;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.mParent)
                if (t == p)
                    return true;
            return false;
        }

        public int GetSiblingIndex()
        {
            // A root object always gives 0 here, while Unity gives its place among the scene's
            // root objects.
            return mParent == null ? 0 : mParent.mChildren.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // A root object is left where it is here, while Unity reorders it among the scene's
            // root objects.
            if (mParent == null)
                return;
            mParent.mChildren.Remove(this);
            mParent.mChildren.Insert(Math.Clamp(index, 0, mParent.mChildren.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates a copy of the child list taken at the call, so children added or removed
            // during the loop are not seen; Unity's enumerator reads the live children by index.
            return mChildren.ToArray().GetEnumerator();
        }
    }
}
