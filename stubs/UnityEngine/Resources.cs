// Stands in for the Unity engine part: Resources and TextAsset (files under Assets/Resources; blank placeholders for content the project lacks).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() { data = new byte[0]; }
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public byte[] bytes { get { return data; } }
        /// <summary>The file as UTF-8 text (a byte order mark is dropped).</summary>
        public string text
        {
            get
            {
                using (StreamReader r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd();
            }
        }
        public override string ToString() { return text; }
    }

    /// <summary>
    /// Loads text files from the project's Assets/Resources folder. A prefab, texture, clip, font,
    /// material or component the project does not have gives a blank placeholder named after the path.
    /// </summary>
    public static class Resources
    {
        internal static string root;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] imageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp" };
        static readonly string[] audioExt = { ".wav", ".mp3", ".ogg" };
        static readonly string[] knownExt = { ".txt", ".json", ".xml", ".bytes", ".csv", ".prefab", ".mat", ".asset", ".png", ".jpg", ".ttf", ".unity", ".wav", ".mp3", ".ogg" };

        internal static string Root
        {
            get
            {
                if (root != null) return root;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    {
                        string candidate = Path.Combine(d.FullName, "Assets", "Resources");
                        if (Directory.Exists(candidate)) return root = candidate;
                    }
                return root = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources");
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = systemTypeInstance.FullName + ":" + path;
            if (loaded.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object asset = FromFile(FindFile(Root, path), systemTypeInstance) ?? Placeholder(path, systemTypeInstance);
            if (asset != null) loaded[key] = asset;
            return asset;
        }

        /// <summary>The editor's loader: a path from the project folder, with extension; null when the file is not there.</summary>
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            if (assetPath == null) return null;
            string project = Path.GetDirectoryName(Path.GetDirectoryName(Root));
            string file = Path.Combine(project, assetPath);
            return File.Exists(file) ? FromFile(file, type) : null;
        }
        public static T LoadAssetAtPath<T>(string assetPath) where T : Object { return LoadAssetAtPath(assetPath, typeof(T)) as T; }

        /// <summary>
        /// No asset is unloaded here, and the loaded cache keeps every asset it holds, while Unity
        /// frees the assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        static string FindFile(string folder, string path)
        {
            string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir) || name.Length == 0) return null;
            foreach (string f in Directory.GetFiles(dir, name + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) return f;
            return null;
        }

        /// <summary>
        /// A prefab file gives null here, so Load falls back to a blank placeholder object, while
        /// Unity's Resources.Load gives the prefab with its content.
        /// </summary>
        static Object FromFile(string file, Type type)
        {
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            // An image gives a texture sized from the PNG header (2 by 2 for other formats) but
            // with no pixels from the file, while Unity loads the imported image.
            if (Array.IndexOf(imageExt, ext) >= 0) asset = Texture2D.FromFile(name, File.ReadAllBytes(file));
            else if (Array.IndexOf(audioExt, ext) >= 0) asset = new AudioClip { name = name };
            else if (ext == ".ttf" || ext == ".otf") asset = new Font(name);
            else if (ext == ".prefab") return null;
            else asset = new TextAsset(name, File.ReadAllBytes(file));
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Blank stand-in for content the project lacks; a missing text (or a path with a file extension) gives null.</summary>
        static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset) || Array.IndexOf(knownExt, Path.GetExtension(name).ToLowerInvariant()) >= 0) return null;
            Object asset;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, true, true);
                if (!typeof(Component).IsAssignableFrom(type)) asset = go;
                else if ((asset = go.GetComponent(type)) == null) return null;
            }
            else if (typeof(Texture).IsAssignableFrom(type) && type.IsAssignableFrom(typeof(Texture2D))) asset = new Texture2D(2, 2);
            else if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            else asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            asset.placeholderAsset = true;
            Debug.Log("[placeholder] resource " + path + " (" + type.Name + ")");
            return asset;
        }
    }
}
