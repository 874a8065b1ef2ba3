// Stand-in for the Unity engine's coroutines and yield instructions (UnityEngine); a plain replacement so the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly Dictionary<Type, PropertyInfo> doneProperty = new Dictionary<Type, PropertyInfo>();

        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator root;
        internal bool finished;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitObject;
        PropertyInfo waitDone;
        double waitUntil;
        int yieldFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, methodName = methodName, root = routine };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Run();
            return c;
        }

        // A yield is done one frame later at the earliest.
        internal bool Ready()
        {
            if (Time.frameCount <= yieldFrame) return false;
            if (waitObject == null) return true;
            if (waitObject is WaitForSeconds) return Engine.time >= waitUntil - 1e-6;
            if (waitObject is Coroutine) return ((Coroutine)waitObject).finished;
            if (waitDone != null) return (bool)waitDone.GetValue(waitObject);
            // Any other yielded object resumes one frame later here, so a WaitForEndOfFrame does
            // not resume late in the frame it was yielded in, as it does in Unity.
            return true;
        }

        internal void Run()
        {
            while (!finished)
            {
                if ((object)owner == null || owner.destroyed) { finished = true; return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); finished = true; return; }
                if (finished) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { finished = true; return; }
                    continue;
                }
                object y = top.Current;
                PropertyInfo done = y == null ? null : DoneProperty(y.GetType());
                if (y is IEnumerator && done == null)
                {
                    stack.Push((IEnumerator)y);
                    continue;
                }
                waitObject = y;
                waitDone = done;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds) waitUntil = Engine.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        // AsyncOperation.isDone, or IsDone of a library's async operation (Addressables).
        static PropertyInfo DoneProperty(Type t)
        {
            PropertyInfo p;
            if (doneProperty.TryGetValue(t, out p)) return p;
            p = t.GetProperty("isDone") ?? t.GetProperty("IsDone");
            foreach (Type i in t.GetInterfaces()) if (p == null) p = i.GetProperty("IsDone");
            if (p != null && p.PropertyType != typeof(bool)) p = null;
            doneProperty[t] = p;
            return p;
        }
    }
}
