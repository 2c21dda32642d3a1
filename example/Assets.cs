using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The project's assets as Unity would load them: the data assets come from the JSON files that
    /// ship under src/Data, and the art is blank placeholders. Loaded once, shared by every scene.
    /// </summary>
    public static class Assets
    {
        static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Data");
        static readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        /// <summary>
        /// A data asset, or a [Serializable] setup that a component's list holds (an UpgradeInfo).
        /// </summary>
        public static T Load<T>(string path) where T : class
        {
            if (!loaded.TryGetValue(path, out var asset))
            {
                asset = Activator.CreateInstance(typeof(T), true);
                if (asset is ScriptableObject named)
                {
                    named.name = Path.GetFileName(path);
                }
                JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(folder, path + ".json")), asset);
                loaded[path] = asset;
            }
            return (T)asset;
        }

        /// <summary>
        /// The file URL of a file that ships under src/Data.
        /// </summary>
        public static string Url(string path)
        {
            return new Uri(Path.Combine(folder, path)).AbsoluteUri;
        }

        public static List<T> LoadAll<T>(string subFolder) where T : class
        {
            return Directory.GetFiles(Path.Combine(folder, subFolder), "*.json")
                .Select(Path.GetFileNameWithoutExtension)
                .OrderBy(name => name, StringComparer.Ordinal)
                .Select(name => Load<T>(Path.Combine(subFolder, name)))
                .ToList();
        }

        static T Blank<T>(string name, Func<T> make) where T : UnityEngine.Object
        {
            string key = typeof(T).Name + ":" + name;
            if (!loaded.TryGetValue(key, out var asset))
            {
                var made = make();
                made.name = name;
                loaded[key] = asset = made;
            }
            return (T)asset;
        }

        public static Material Material(string name)
        {
            return Blank(name, () => new Material(Shader.Find("Standard")));
        }

        public static Texture2D Texture(string name)
        {
            return Blank(name, () => new Texture2D(4, 4));
        }

        public static Sprite Sprite(string name)
        {
            return Blank(name, () => UnityEngine.Sprite.Create(Texture(name), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)));
        }

        public static Mesh Mesh(string name)
        {
            return Blank(name, () => new Mesh());
        }

        public static AudioClip Clip(string name)
        {
            return Blank(name, () => AudioClip.Create(name, 0, 1, 44100, false));
        }

        public static UnityEngine.Audio.AudioMixerGroup MixerGroup(string name)
        {
            return Blank(name, () => new UnityEngine.Audio.AudioMixerGroup());
        }
    }
}
