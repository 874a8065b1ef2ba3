// Stand-in for Unity Addressables (UnityEngine.AddressableAssets); a plain replacement that loads data assets from Data/<key>.json.
using System.Collections.Generic;
using System.IO;
using UnityEngine.ResourceManagement;

namespace UnityEngine.AddressableAssets
{
    /// <summary>A reference to an asset by key (the serialized m_AssetGUID).</summary>
    [System.Serializable]
    public class AssetReference
    {
        [SerializeField] private string m_AssetGUID;

        public AssetReference() { }

        public AssetReference(string guid) { m_AssetGUID = guid; }

        public virtual object RuntimeKey { get { return m_AssetGUID; } }

        public virtual string AssetGUID { get { return m_AssetGUID; } }

        public IAsyncOperation<TObject> LoadAsset<TObject>() where TObject : Object
        {
            return Addressables.Load<TObject>(m_AssetGUID);
        }
    }

    [System.Serializable]
    public class AssetReferenceT<TObject> : AssetReference where TObject : Object
    {
        public AssetReferenceT() { }

        public AssetReferenceT(string guid) : base(guid) { }
    }

    public static class Addressables
    {
        private static readonly List<System.Action> pending = new List<System.Action>();

        /// <summary>Kept for the callers; the stand-in keeps its assets.</summary>
        public static void ReleaseAsset(object asset) { }

        /// <summary>
        /// ScriptableObjects come from &lt;AppContext.BaseDirectory&gt;/Data/&lt;key&gt;.json; other types
        /// are blank placeholders named by the key. Each load makes a fresh asset. The load finishes
        /// in the second Engine Frame event after the call (so always on a later frame), then Completed fires.
        /// </summary>
        internal static IAsyncOperation<TObject> Load<TObject>(string key) where TObject : Object
        {
            LoadOperation<TObject> operation = new LoadOperation<TObject>();
            System.Action finish = () =>
            {
                Object asset = Find(typeof(TObject), key);
                operation.Finish(asset as TObject, asset != null);
            };
            // The first tick queues the finish for the tick after it.
            Engine.Frame -= Tick;
            Engine.Frame += Tick;
            pending.Add(() => pending.Add(finish));
            return operation;
        }

        private static void Tick(float deltaTime)
        {
            System.Action[] now = pending.ToArray();
            pending.Clear();
            foreach (System.Action action in now) action();
        }

        private static Object Find(System.Type type, string key)
        {
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string path = Path.Combine(System.AppContext.BaseDirectory, "Data", key + ".json");
                if (string.IsNullOrEmpty(key) || !File.Exists(path))
                {
                    Debug.LogError("[Addressables] no data for key '" + key + "' (" + path + ")");
                    return null;
                }
                asset = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(path), asset);
            }
            else asset = (Object)System.Activator.CreateInstance(type, true);
            asset.name = key;
            return asset;
        }
    }
}
