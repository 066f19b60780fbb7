// Stand-in for Unity's UnityEngine.Resources and TextAsset: text files from <app>/Resources, prefabs from the registry, blank art.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public byte[] bytes => m_Bytes;
        public string text => Encoding.UTF8.GetString(m_Bytes);
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (type.IsAssignableFrom(typeof(GameObject)) && Engine.Prefab(path) is GameObject prefab) return prefab;
            if (type.IsAssignableFrom(typeof(TextAsset)) && ReadText(path) is TextAsset text) return text;
            // These types give a new empty object for any path, even one with no file behind it,
            // whereas Unity returns null for a missing asset.
            if (type == typeof(Sprite) || type == typeof(Texture) || type == typeof(AudioClip) || type == typeof(Material) || type == typeof(Font))
            {
                // Art and sound are blank placeholders named after the file.
                Object blank = (Object)Activator.CreateInstance(type, true);
                blank.name = Path.GetFileName(path);
                return blank;
            }
            // This stub logs each miss, unlike Unity, which returns null silently.
            Debug.Log($"Resources.Load: nothing at '{path}' ({type.Name})");
            return null;
        }

        // <AppContext.BaseDirectory>/Resources/<path>.<any extension>
        static TextAsset ReadText(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            return null;
        }
    }
}
