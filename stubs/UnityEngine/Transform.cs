// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine); a plain replacement so the game's scripts run.
// World position is the parent's world position plus localPosition (rotation and scale do not move children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Vector3 scale = Vector3.one;
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        public Vector3 position
        {
            get { return parentRef == null ? localPos : parentRef.position + localPos; }
            // Setting position subtracts only the parent's world position, so under a rotated or
            // scaled parent this stub stores a different localPosition than Unity, which maps the
            // point through the parent's inverse rotation and scale.
            set { localPos = parentRef == null ? value : value - parentRef.position; }
        }

        public Quaternion rotation
        {
            get { return parentRef == null ? localRot : parentRef.rotation * localRot; }
            set { localRot = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Transform parent { get { return parentRef; } set { SetParent(value, true); } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentRef != null) t = t.parentRef;
                return t;
            }
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentRef)) return;
            for (Transform t = p; t != null; t = t.parentRef)
                if (ReferenceEquals(t, this)) { Debug.LogError("Cannot parent a transform to its own child."); return; }
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 world = position;
            Quaternion worldRot = rotation;
            if (parentRef != null)
            {
                if (p == null) go.sceneHandle = root.gameObject.sceneHandle;
                parentRef.children.Remove(this);
            }
            parentRef = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) { position = world; rotation = worldRot; }
            if (was != go.activeInHierarchy) go.Propagate(!was);
        }

        // Finds a direct child by name, or a path of names separated by '/'.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        internal void CopyLocal(Transform from)
        {
            localPos = from.localPos;
            scale = from.scale;
            localRot = from.localRot;
        }

        // AddComponent<RectTransform>() swaps the object's Transform for a RectTransform in place.
        internal static void MakeRect(GameObject go)
        {
            Transform old = go.transformRef;
            RectTransform rt = new RectTransform();
            rt.CopyLocal(old);
            rt.parentRef = old.parentRef;
            if (old.parentRef != null) old.parentRef.children[old.parentRef.children.IndexOf(old)] = rt;
            foreach (Transform c in old.children) { c.parentRef = rt; rt.children.Add(c); }
            go.components.Remove(old);
            old.destroyed = true;
            go.transformRef = rt;
            rt.Attach(go);
            go.components.Remove(rt);
            go.components.Insert(0, rt);
        }
    }

    public class RectTransform : Transform { }
}
