// Stand-in for the Unity engine's scenes (UnityEngine.SceneManagement): the host registers each scene as code that builds its
// objects (RegisterScene, host-facing); build index = registration order. Objects made during a build belong to that scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> done;
        internal Action activate;
        internal int frames;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else done += value; }
            remove { done -= value; }
        }

        internal void Finish()
        {
            progress = 1f;
            isDone = true;
            if (done != null) done(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int handle;

        public string name { get { SceneManager.Info i = SceneManager.InfoFor(handle); return i == null ? null : i.name; } }
        public int buildIndex { get { SceneManager.Info i = SceneManager.InfoFor(handle); return i == null ? -1 : i.buildIndex; } }

        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        internal sealed class Info
        {
            public int handle;
            public string name;
            public int buildIndex;
        }

        internal const int DontDestroyHandle = -1;
        static readonly List<KeyValuePair<string, Action>> registered = new List<KeyValuePair<string, Action>>();
        static readonly List<Info> loaded = new List<Info>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static readonly Info dontDestroy = new Info { handle = DontDestroyHandle, name = "DontDestroyOnLoad", buildIndex = -1 };
        static Info active, building;
        static int lastHandle;

        public static int sceneCount { get { return loaded.Count; } }

        // Host-facing: adds a scene to the build list; build makes its objects.
        public static void RegisterScene(string name, Action build)
        {
            registered.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(IndexOf(sceneName), mode); }
        /// <summary>
        /// The load happens inside this call: the old scene's root objects are destroyed and the
        /// build action runs before it returns. Unity's LoadScene completes only in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (Check(sceneBuildIndex)) Load(sceneBuildIndex, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(IndexOf(sceneName), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(IndexOf(sceneName), mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (!Check(sceneBuildIndex)) return null;
            AsyncOperation op = new AsyncOperation();
            op.activate = () => Load(sceneBuildIndex, mode);
            loading.Add(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return Unload(loaded.Find(i => i.buildIndex == sceneBuildIndex)); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Unload(loaded.Find(i => i.name == sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Unload(loaded.Find(i => i.handle == scene.handle)); }

        public static Scene GetSceneAt(int index) { return new Scene { handle = loaded[index].handle }; }
        public static Scene GetSceneByName(string name) { Info i = loaded.Find(s => s.name == name); return new Scene { handle = i == null ? 0 : i.handle }; }
        public static Scene GetActiveScene() { return new Scene { handle = active == null ? 0 : active.handle }; }

        public static bool SetActiveScene(Scene scene)
        {
            Info i = loaded.Find(s => s.handle == scene.handle);
            if (i == null) return false;
            active = i;
            return true;
        }

        internal static Info InfoFor(int handle)
        {
            return handle == DontDestroyHandle ? dontDestroy : loaded.Find(s => s.handle == handle);
        }

        internal static Scene SceneFor(int handle) { return new Scene { handle = handle }; }

        internal static int HandleForNewObject()
        {
            Info i = building ?? active;
            return i == null ? 0 : i.handle;
        }

        static int IndexOf(string name) { return registered.FindIndex(p => p.Key == name); }

        static bool Check(int index)
        {
            if (index >= 0 && index < registered.Count) return true;
            Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been registered.");
            return false;
        }

        static void Load(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Engine.objects.ToArray())
                    if (!go.destroyed && go.transform.parent == null && go.sceneHandle != DontDestroyHandle) Object.Destroy(go);
                loaded.Clear();
                active = null;
            }
            Info info = new Info { handle = ++lastHandle, name = registered[index].Key, buildIndex = index };
            loaded.Add(info);
            if (active == null) active = info;
            Info outer = building;
            building = info;
            try { registered[index].Value(); }
            finally { building = outer; }
        }

        /// <summary>
        /// Unloading finishes before the operation is returned, so isDone is already true and
        /// completed handlers added later run at once. Unity unloads over later frames and does not
        /// allow the last loaded scene to be unloaded.
        /// </summary>
        static AsyncOperation Unload(Info info)
        {
            if (info == null) return null;
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && go.sceneHandle == info.handle) Object.Destroy(go);
            loaded.Remove(info);
            if (active == info) active = loaded.Count > 0 ? loaded[0] : null;
            AsyncOperation op = new AsyncOperation();
            op.Finish();
            return op;
        }

        // Each frame a load rises 0.18 toward 0.9, holds there until allowSceneActivation, then builds the scene.
        internal static void Tick()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                op.frames++;
                op.progress = Math.Min(0.9f, op.frames * 0.18f);
                if (op.progress < 0.9f || !op.allowSceneActivation) continue;
                loading.Remove(op);
                op.activate();
                op.Finish();
            }
        }

        internal static void ResetAll()
        {
            registered.Clear();
            loaded.Clear();
            loading.Clear();
            active = building = null;
        }
    }
}
