// Stand-in for the Unity engine's asset bundles: a bundle loads when its file exists, and
// LoadAsset answers what the host registered for that bundle file under the asset path
// (Engine.RegisterAsset). Requests are done at the next frame. WWW reads a local file.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundle : Object
    {
        internal static Dictionary<string, Dictionary<string, Object>> s_contents = new Dictionary<string, Dictionary<string, Object>>();
        internal static List<string> s_loaded = new List<string>();
        private Dictionary<string, Object> m_assets;
        private string m_file;

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            Engine.queueSceneOp(() =>
            {
                string file = Path.GetFullPath(path);
                if (File.Exists(file) && !s_loaded.Contains(file))
                {
                    Dictionary<string, Object> assets;
                    s_contents.TryGetValue(file, out assets);
                    s_loaded.Add(file);
                    request.assetBundle = new AssetBundle { name = path, m_file = file, m_assets = assets ?? new Dictionary<string, Object>() };
                }
                request.isDone = true;
            });
            return request;
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            // This stub ignores the bytes and leaves assetBundle null, whereas Unity loads a
            // bundle from them.
            Engine.queueSceneOp(() => request.isDone = true);
            return request;
        }

        public Object LoadAsset(string name)
        {
            Object o;
            return m_assets.TryGetValue(name, out o) ? o : null;
        }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name) as T; }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            AssetBundleRequest request = new AssetBundleRequest { asset = LoadAsset(name) };
            Engine.queueSceneOp(() => request.isDone = true);
            return request;
        }

        public string[] GetAllAssetNames() { return m_assets.Keys.ToArray(); }

        /// <summary>
        /// This stub always returns an empty array, unlike Unity, which lists the scenes in a scene
        /// bundle.
        /// </summary>
        public string[] GetAllScenePaths() { return new string[0]; }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // This stub ignores the flag; in Unity, true also destroys the objects loaded from the
            // bundle.
            s_loaded.Remove(m_file);
            m_assets = new Dictionary<string, Object>();
        }
    }

    public class WWW
    {
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }

        public WWW(string url)
        {
            if (File.Exists(url)) bytes = File.ReadAllBytes(url);
            else error = "not found: " + url;
            isDone = true;
        }

        public void Dispose() { }
    }
}
