// Stand-in for the Unity engine's message lookup (UnityEngine): finds Awake/Update/... and named methods by reflection, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class LifeCycle
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, LifeCycle> cache = new Dictionary<Type, LifeCycle>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> named = new Dictionary<(Type, string, bool), MethodInfo>();

        public Action<object> Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit;
        public Action<object, bool> OnApplicationPause;

        public static LifeCycle For(Type type)
        {
            LifeCycle l;
            if (cache.TryGetValue(type, out l)) return l;
            l = new LifeCycle();
            l.Awake = Make(Find(type, "Awake", Type.EmptyTypes));
            l.OnEnable = Make(Find(type, "OnEnable", Type.EmptyTypes));
            l.Start = Make(Find(type, "Start", Type.EmptyTypes));
            l.Update = Make(Find(type, "Update", Type.EmptyTypes));
            l.FixedUpdate = Make(Find(type, "FixedUpdate", Type.EmptyTypes));
            l.OnDisable = Make(Find(type, "OnDisable", Type.EmptyTypes));
            l.OnDestroy = Make(Find(type, "OnDestroy", Type.EmptyTypes));
            l.OnApplicationQuit = Make(Find(type, "OnApplicationQuit", Type.EmptyTypes));
            MethodInfo pause = Find(type, "OnApplicationPause", new[] { typeof(bool) });
            if (pause != null)
            {
                ParameterExpression o = Expression.Parameter(typeof(object)), b = Expression.Parameter(typeof(bool));
                l.OnApplicationPause = Expression.Lambda<Action<object, bool>>(
                    Expression.Call(Expression.Convert(o, pause.DeclaringType), pause, b), o, b).Compile();
            }
            cache[type] = l;
            return l;
        }

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Object);
        }

        // The most derived declaration wins, so a virtual method and its overrides count once.
        static MethodInfo Find(Type type, string name, Type[] args)
        {
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Flags, null, args, null);
                if (m != null) return m;
            }
            return null;
        }

        static Action<object> Make(MethodInfo m)
        {
            if (m == null) return null;
            ParameterExpression o = Expression.Parameter(typeof(object));
            Expression call = Expression.Call(Expression.Convert(o, m.DeclaringType), m);
            // Any lifecycle method that returns IEnumerator is started as a coroutine here, but
            // only on a MonoBehaviour, and this includes Awake, OnEnable, Update and FixedUpdate.
            // Unity runs Start as a coroutine but does not run Awake, Update or FixedUpdate that
            // way.
            if (m.ReturnType == typeof(IEnumerator))
            {
                Func<object, object> f = Expression.Lambda<Func<object, object>>(Expression.Convert(call, typeof(object)), o).Compile();
                return target =>
                {
                    IEnumerator e = (IEnumerator)f(target);
                    if (target is MonoBehaviour && e != null) ((MonoBehaviour)target).StartCoroutine(e);
                };
            }
            return Expression.Lambda<Action<object>>(call, o).Compile();
        }

        // Finds an instance method by name (any visibility, inherited) taking no argument or one.
        public static MethodInfo FindNamed(Type type, string name, bool withArgument)
        {
            var key = (type, name, withArgument);
            MethodInfo found;
            if (named.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && !IsEngineBase(t); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0)) { found = m; break; }
            named[key] = found;
            return found;
        }

        // Calls target.name() or target.name(value); false when there is no such method.
        public static bool CallByName(object target, string name, object value)
        {
            MethodInfo m = FindNamed(target.GetType(), name, false);
            object[] args = null;
            if (m == null || value != null)
            {
                MethodInfo withArg = FindNamed(target.GetType(), name, true);
                if (withArg != null) { m = withArg; args = new[] { value }; }
            }
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        public static void Call(Action<object> a, object target)
        {
            if (a == null) return;
            try { a(target); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
