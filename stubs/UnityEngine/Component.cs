// Stand-in for the Unity engine's Component and Behaviour (UnityEngine); a plain replacement so the game's scripts run.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner == null ? null : owner.transformRef; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        internal override string GetName() { return owner == null ? base.GetName() : owner.name; }
        internal override void SetName(string value) { if (owner == null) base.SetName(value); else owner.name = value; }

        internal void Attach(GameObject go)
        {
            owner = go;
            go.components.Add(this);
            OnAttached();
        }

        internal virtual void OnAttached() { }
        internal virtual void OnRemoved() { }

        /// <summary>
        /// Any string is compared here, while Unity reports an error when the tag is not defined in
        /// the project.
        /// </summary>
        public bool CompareTag(string t) { return owner.tag == t; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken;
        internal bool live;   // enabled and its object active in hierarchy, OnEnable called

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObject == null || destroyed || !awoken || !gameObject.activeInHierarchy) return;
                if (value) Activate(); else Deactivate();
            }
        }


        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                OnAwake();
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabledFlag && !live)
            {
                live = true;
                OnLive();
            }
        }

        internal void Deactivate()
        {
            if (!live) return;
            live = false;
            OnDead();
        }

        internal virtual void OnAwake() { }
        internal virtual void OnLive() { }
        internal virtual void OnDead() { }
    }
}
