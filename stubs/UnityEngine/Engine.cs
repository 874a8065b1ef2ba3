// Stand-in for the Unity engine's player loop (UnityEngine); host-facing, not Unity API: the console host and tests drive frames through it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameTime = 0.05f;
        public static event Action<float> Frame;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> fixedUpdaters = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Animator> animating = new List<Animator>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<MonoBehaviour> buffer = new List<MonoBehaviour>();
        internal static double time;
        static bool inFrame;

        sealed class Timer
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public Action action;
            public bool cancelled;
        }

        public static IEnumerable<GameObject> AllObjects { get { return objects.FindAll(go => !go.destroyed); } }

        public static void Step(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = deltaTime;
                Time.unscaledTime += deltaTime;
                Time.deltaTime = deltaTime * Time.timeScale;
                // FixedUpdate runs exactly once per Step with the frame's scaled delta, and
                // fixedDeltaTime follows that delta, while in Unity fixedDeltaTime is a separate
                // setting and FixedUpdate may run zero or several times in a frame.
                Time.fixedDeltaTime = Time.deltaTime;
                time += Time.deltaTime;
                Time.time = (float)time;

                RunStarts();
                RunUpdates(fixedUpdaters, true);
                RunUpdates(updaters, false);
                RunCoroutines();
                RunTimers();
                if (Frame != null)
                    foreach (Action<float> handler in Frame.GetInvocationList())
                    {
                        try { handler(Time.deltaTime); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
                Animator.Tick(Time.deltaTime);
                SceneManagement.SceneManager.Tick();
            }
            finally
            {
                inFrame = false;
            }
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        public static void Advance(float seconds)
        {
            double left = seconds;
            while (left > 1e-6)
            {
                float dt = (float)Math.Min(FrameTime, left);
                Step(dt);
                left -= dt;
            }
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in ActiveBehaviours())
                if (b.Life.OnApplicationPause != null && !b.destroyed)
                {
                    try { b.Life.OnApplicationPause(b, paused); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }

        public static void Quit()
        {
            // Only OnApplicationQuit is called here and nothing is destroyed, while Unity then
            // disables and destroys the objects, which calls OnDisable and OnDestroy.
            foreach (MonoBehaviour b in ActiveBehaviours())
                if (!b.destroyed) LifeCycle.Call(b.Life.OnApplicationQuit, b);
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        // Forgets every object without running their callbacks; time and scenes start over.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            updaters.Clear();
            fixedUpdaters.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            colliders.Clear();
            cameras.Clear();
            animating.Clear();
            timers.Clear();
            destroyQueue.Clear();
            time = 0;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            SceneManagement.SceneManager.ResetAll();
            PlayerPrefs.Unload();
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                buffer.Clear();
                buffer.AddRange(pendingStart);
                pendingStart.Clear();
                foreach (MonoBehaviour b in buffer)
                {
                    if (!b.live || b.started) continue;
                    b.started = true;
                    LifeCycle.Call(b.Life.Start, b);
                }
            }
        }

        static void RunUpdates(List<MonoBehaviour> list, bool fixedStep)
        {
            buffer.Clear();
            buffer.AddRange(list);
            foreach (MonoBehaviour b in buffer)
                if (b.live && b.started) LifeCycle.Call(fixedStep ? b.Life.FixedUpdate : b.Life.Update, b);
        }

        static void RunCoroutines()
        {
            int count = coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = coroutines[i];
                if (!c.finished && c.Ready()) c.Run();
            }
            coroutines.RemoveAll(c => c.finished);
        }

        static void RunTimers()
        {
            int count = timers.Count;
            for (int i = 0; i < count; i++)
            {
                Timer t = timers[i];
                if (t.cancelled || time < t.due - 1e-6) continue;
                if (t.owner != null && t.owner.destroyed) { t.cancelled = true; continue; }
                t.cancelled = true;
                try { t.action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            timers.RemoveAll(t => t.cancelled);
        }

        internal static void Schedule(MonoBehaviour owner, string name, float delay, Action action)
        {
            timers.Add(new Timer { owner = owner, name = name, due = time + delay, action = action });
        }

        internal static void CancelTimers(MonoBehaviour owner, string name)
        {
            foreach (Timer t in timers)
                if (ReferenceEquals(t.owner, owner) && (name == null || t.name == name)) t.cancelled = true;
        }

        internal static bool HasTimer(MonoBehaviour owner, string name)
        {
            foreach (Timer t in timers)
                if (!t.cancelled && ReferenceEquals(t.owner, owner) && (name == null || t.name == name)) return true;
            return false;
        }

        // Unity destroys at the end of the frame; outside a frame it happens at once.
        internal static void Destroy(Object o)
        {
            if (inFrame) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }
            else DestroyNow(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject)
            {
                GameObject go = (GameObject)o;
                bool was = go.activeInHierarchy;
                go.destroying = true;
                if (was) go.Propagate(false);
                Kill(go);
                Transform parent = go.transformRef.parentRef;
                if (parent != null) parent.children.Remove(go.transformRef);
            }
            else if (o is Transform) Debug.LogError("Destroying the Transform component is not permitted.");
            else if (o is Component) KillComponent((Component)o, true);
            else o.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (Transform child in go.transformRef.children.ToArray()) Kill(child.gameObject);
            foreach (Component c in go.components.ToArray()) KillComponent(c, false);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void KillComponent(Component c, bool detach)
        {
            if (c.destroyed) return;
            Behaviour b = c as Behaviour;
            if (b != null) b.Deactivate();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                CancelTimers(mb, null);
                if (mb.awoken) LifeCycle.Call(mb.Life.OnDestroy, mb);
            }
            c.OnRemoved();
            if (detach) c.gameObject.components.Remove(c);
            c.destroyed = true;
        }
    }
}
