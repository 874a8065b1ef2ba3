// Stand-in for the Unity engine's Object.Instantiate copying (UnityEngine): clones a GameObject tree with its components.
// Fields are copied shallowly (delegates and [NonSerialized] fields are left as the new instance made them);
// references to objects inside the cloned tree, also inside arrays, lists and a UnityEvent's calls, are re-pointed to their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        public static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original is GameObject || original is Component)
            {
                GameObject src = original as GameObject ?? ((Component)original).gameObject;
                Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                List<KeyValuePair<GameObject, GameObject>> made = new List<KeyValuePair<GameObject, GameObject>>();
                GameObject root = CloneTree(src, map, made);
                root.name = src.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                Transform rt = root.transformRef;
                if (parent != null) rt.SetParent(parent, false);
                if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
                else if (parent == null || worldStays) { rt.position = src.transformRef.position; rt.rotation = src.transformRef.rotation; }
                foreach (KeyValuePair<GameObject, GameObject> pair in made) pair.Value.active = pair.Key.active;
                if (root.activeInHierarchy) root.Propagate(true);
                return original is GameObject ? (Object)root : (Object)map[original];
            }
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // Builds the tree inactive, so no life-cycle call runs before every field is copied.
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<GameObject, GameObject>> made)
        {
            GameObject go = new GameObject(src.name, false);
            go.layer = src.layer;
            go.tag = src.tag;
            made.Add(new KeyValuePair<GameObject, GameObject>(src, go));
            map[src] = go;
            if (src.transformRef is RectTransform) Transform.MakeRect(go);
            go.transformRef.CopyLocal(src.transformRef);
            map[src.transformRef] = go.transformRef;
            foreach (Component c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                map[c] = copy;
            }
            if (src.transformRef is RectTransform) CopyFields(src.transformRef, go.transformRef, map);
            foreach (Transform child in src.transformRef.children)
            {
                GameObject cc = CloneTree(child.gameObject, map, made);
                cc.transformRef.parentRef = go.transformRef;
                go.transformRef.children.Add(cc.transformRef);
            }
            return go;
        }

        static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            // Every instance field is taken, private ones included, unless it is readonly, a
            // delegate or marked NonSerialized; Unity's Instantiate copies only what it
            // serializes, so there private fields without SerializeField, and fields of types it
            // cannot serialize, keep the values the new instance made.
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            fieldCache[type] = list;
            return list;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
            if (src is Behaviour) ((Behaviour)dst).enabledFlag = ((Behaviour)src).enabledFlag;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return value;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Array)
            {
                Array a = (Array)((Array)value).Clone();
                if (a.Rank == 1) for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (value is Events.UnityEvent)
            {
                Events.UnityEvent copy = new Events.UnityEvent();
                foreach (Events.UnityAction call in ((Events.UnityEvent)value).calls)
                    copy.AddListener(call.Target != null && map.TryGetValue(call.Target, out mapped) ? (Events.UnityAction)Delegate.CreateDelegate(typeof(Events.UnityAction), mapped, call.Method) : call);
                return copy;
            }
            Type t = value.GetType();
            // Only List<T> is rebuilt; any other collection, such as a Dictionary, is shared with
            // the original, while Unity, which does not serialize dictionaries, leaves the clone
            // with its own.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)value) copy.Add(Remap(e, map));
                return copy;
            }
            return value;
        }
    }
}
