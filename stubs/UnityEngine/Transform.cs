// Stands in for the Unity engine part: Transform (parent/children tree, local and world position, rotation, scale, Find by path).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal void CopyLocal(Transform other)
        {
            localPos = other.localPos;
            localRot = other.localRot;
            localScl = other.localScl;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
            set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
            set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
        }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
        }

        /// <summary>Setting the parent keeps the world position, rotation and scale, as in the engine.</summary>
        public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr) return;
            for (Transform t = p; t != null; t = t.parentTr)
                if (t == this) { Debug.LogError("Cannot make a transform a child of itself."); return; }
            Vector3 pos = position, scl = lossyScale;
            Quaternion rot = rotation;
            if (parentTr != null) parentTr.children.Remove(this);
            parentTr = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(ps.x != 0f ? scl.x / ps.x : scl.x, ps.y != 0f ? scl.y / ps.y : scl.y, ps.z != 0f ? scl.z / ps.z : scl.z);
            }
            Engine.RefreshTree(go);
        }
        public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTr) if (t == p) return true; return false; }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// This stub enumerates a copy of the child list taken when the loop starts, so adding,
        /// removing or reparenting children inside a foreach leaves the walk unchanged. Unity
        /// instead reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>
        /// Finds a child by name or relative path (inactive children too). Under a placeholder a
        /// missing child is created blank on demand; under the game's own objects it is null.
        /// </summary>
        public Transform Find(string name)
        {
            // Unlike Unity, whose Find gives null for a missing child, this stub creates each
            // missing part of the path as a new blank child when the object being searched is a
            // placeholder. A step under an object that is not a placeholder still gives null.
            // Empty parts, such as those from doubled slashes, are skipped.
            Transform found = FindPath(name, false);
            if (found != null || !go.placeholder || name == null) return found;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.children.Find(c => c.name == part);
                if (next == null)
                {
                    if (!t.go.placeholder) return null;
                    GameObject child = new GameObject(part, t.go.isAsset, true);
                    child.layer = t.go.layer;
                    child.tr.parentTr = t;
                    t.children.Add(child.tr);
                    next = child.tr;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
        internal Transform FindPath(string path, bool activeOnly)
        {
            if (path == null) return null;
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.children.Find(c => c.name == part && (!activeOnly || c.go.activeSelf));
                if (t == null) return null;
            }
            return t;
        }
    }
}
