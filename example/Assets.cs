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
        static readonly Dictionary<string, UnityEngine.Object> loaded = new Dictionary<string, UnityEngine.Object>();

        public static T Load<T>(string path) where T : ScriptableObject
        {
            if (!loaded.TryGetValue(path, out var asset))
            {
                var instance = ScriptableObject.CreateInstance<T>();
                instance.name = Path.GetFileName(path);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(folder, path + ".json")), instance);
                loaded[path] = asset = instance;
            }
            return (T)asset;
        }

        public static List<T> LoadAll<T>(string subFolder) where T : ScriptableObject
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
                asset = make();
                asset.name = name;
                loaded[key] = asset;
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
