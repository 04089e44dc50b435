// Stand-in for the Unity engine API (UnityEngine.Resources, TextAsset, Sprite, Texture, Texture2D, AudioClip): assets from the Resources folder beside the program.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    /// <summary>Blank placeholders: a name, no pixels and no sound.</summary>
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture?.name }; }
    }

    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Builds the prefab (an inactive template) for a path that has no file; the host sets it.</summary>
        public static Func<string, GameObject> PrefabProvider;


        /// <summary>The file whose name without extension is the path's last part.</summary>
        static string FindFile(string path)
        {
            string full = Path.Combine(root, path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == name)
                .OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        static Object Asset(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (type == typeof(Object)) type = ext == ".json" ? typeof(TextAsset) : typeof(Texture2D);
            if (type == typeof(Texture)) type = typeof(Texture2D);
            Object asset;
            if (type == typeof(TextAsset)) asset = ext == ".json" ? new TextAsset { bytes = File.ReadAllBytes(file) } : null;
            else if (type == typeof(Sprite) || type == typeof(Texture2D)) asset = (Object)Activator.CreateInstance(type);
            else return null;
            if (asset != null) asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            if (file != null) return Asset(file, type);
            return (type == typeof(Object) || type == typeof(GameObject)) && PrefabProvider != null ? PrefabProvider(path) : null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>Every asset of type T in the folder (and below), or the one file the path names.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, path);
            string[] files = Directory.Exists(dir)
                ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal).ToArray()
                : new[] { FindFile(path) }.Where(f => f != null).ToArray();
            return files.Select(f => Asset(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        /// <summary>Unity reloads an unloaded asset on its next use; the placeholders have nothing to free.</summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }
}
