// Stand-in for Unity's asset bundles: a bundle is a folder of <name>.json (text or prefab), <name>.png (sprite) and
// <name>.wav (sound) files; loads are synchronous or finish on a later frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; private set; }
        /// <summary>
        /// Progress is 0 until the load finishes and then 1, with no values in between as Unity
        /// reports during a load.
        /// </summary>
        public float progress => isDone ? 1 : 0;

        internal void Finish() => isDone = true;
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>
    /// Holds only a name and no image data, unlike Unity's Sprite.
    /// </summary>
    public sealed class Sprite : Object
    {
    }

    /// <summary>
    /// Holds only a name and no sample data, so nothing can be played or measured from it, unlike
    /// Unity's AudioClip.
    /// </summary>
    public sealed class AudioClip : Object
    {
    }

    public sealed class AssetBundleManifest : Object
    {
    }

    public sealed class AssetBundle : Object
    {
        private readonly string m_Folder;
        private readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        public Object mainAsset { get; private set; }

        // The manifest bundle holds AssetBundleManifest.json, the list of the bundles.
        private AssetBundle(string folder)
        {
            m_Folder = folder;
            name = Path.GetFileName(folder);
            string manifest = Path.Combine(folder, "AssetBundleManifest.json");
            if (File.Exists(manifest))
            {
                mainAsset = new AssetBundleManifest { name = "AssetBundleManifest" };
            }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (Directory.Exists(path))
            {
                return new AssetBundle(path);
            }
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            StandInPlayer.Later(() =>
            {
                request.assetBundle = LoadFromFile(path);
                request.Finish();
            });
            return request;
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            AssetBundleRequest request = new AssetBundleRequest();
            StandInPlayer.Later(() =>
            {
                request.asset = LoadAsset(name, typeof(T));
                request.Finish();
            });
            return request;
        }

        // The same object each time; null when the bundle has no such asset.
        internal Object LoadAsset(string name, Type type)
        {
            bool prefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string ext = prefab || type == typeof(TextAsset) ? ".json" : type == typeof(Sprite) ? ".png" : type == typeof(AudioClip) ? ".wav"
                : File.Exists(Path.Combine(m_Folder, name + ".png")) ? ".png" : File.Exists(Path.Combine(m_Folder, name + ".wav")) ? ".wav" : ".json";
            string file = Path.Combine(m_Folder, name + ext);
            string key = (prefab ? "prefab:" : ext) + name;
            if (!m_Loaded.TryGetValue(key, out Object asset))
            {
                if (!File.Exists(file))
                {
                    return null;
                }
                asset = prefab ? PrefabLoader.Load(this, file, m_Loaded, key) : ext == ".png" ? new Sprite { name = name }
                    : ext == ".wav" ? new AudioClip { name = name } : new TextAsset { name = name, text = File.ReadAllText(file) };
                m_Loaded[key] = asset;
            }
            return typeof(Component).IsAssignableFrom(type) ? ((GameObject)asset).GetComponent(type) : asset;
        }
    }
}
