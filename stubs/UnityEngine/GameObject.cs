// Stand-in for the Unity engine's GameObject (UnityEngine); a plain replacement so the game's scripts run.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool active = true;
        internal bool destroying;
        internal int sceneHandle;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object", true) { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            this.active = active;
            sceneHandle = SceneManager.HandleForNewObject();
            Engine.objects.Add(this);
            transformRef = new Transform();
            transformRef.Attach(this);
        }

        public Transform transform { get { return transformRef; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroying || destroyed) return false;
                Transform p = transformRef.parentRef;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        public Scene scene { get { return SceneManager.SceneFor(transformRef.root.gameObject.sceneHandle); } }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        // Runs Awake/OnEnable (on) or OnDisable (off) depth-first over this object and its children.
        internal void Propagate(bool on)
        {
            if (activeInHierarchy != on) return;
            foreach (Component c in components.ToArray())
            {
                if (activeInHierarchy != on) return;
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed) continue;
                if (on) b.Activate();
                else
                {
                    b.Deactivate();
                    if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
                }
            }
            foreach (Transform child in transformRef.children.ToArray())
                if (child.gameObject.active) child.gameObject.Propagate(on);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transformRef is RectTransform)) Transform.MakeRect(this);
                return transformRef;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            if (c is Behaviour && activeInHierarchy) ((Behaviour)c).Activate();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in transformRef.children)
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transformRef.children) child.gameObject.CollectInChildren(found, includeInactive);
        }

        /// <summary>
        /// Inactive objects are searched here too, while Unity's GetComponentInParent by default
        /// finds components only on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // Receivers on an inactive object are called here too, while Unity sends no message to
            // an inactive object.
            bool found = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && LifeCycle.CallByName(c, methodName, value)) found = true;
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        public static GameObject Find(string name)
        {
            // A leading slash is dropped, so "/Name" matches an object of that name at any depth,
            // while in Unity it matches root objects only.
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != path[0]) continue;
                if (path.Length == 1) return go;
                Transform t = go.transformRef.Find(string.Join("/", path, 1, path.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
