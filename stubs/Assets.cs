// Stand-in for Unity's assets and services: Resources (files under Assets/Resources, the host's prefabs,
// blank placeholder art and sound), TextAsset, Sprite, AudioClip, AudioSource, Material, PlayerPrefs (kept in a
// file), WWW (http and file URLs), JsonUtility and SceneManager. Plain: only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes;
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public class Texture : Object { }

    // Blank placeholder art: a sprite only carries its name.
    public class Sprite : Object
    {
        public Texture texture = new Texture();
    }

    public class AudioClip : Object { }
    public class AnimationClip : Object { }
    public class AssetBundle : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public void SetTexture(string name, Texture value) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float spatialBlend, time;
        public void Play()
        {
            if (clip == null) return;
            Debug.Log("[sound] " + clip.name + (loop ? " (loop)" : ""));
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> mAssets = new Dictionary<string, Object>();
        public static string mRoot = "Assets/Resources/";

        // The host registers what Unity would find under Resources (prefabs).
        public static void Register(string path, Object obj)
        {
            if (obj is GameObject go) Engine.Asset(go);
            mAssets[path] = obj;
        }
        internal static void Clear() { mAssets.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Sprite)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (mAssets.TryGetValue(path, out Object obj)) return obj;
            string file = Directory.Exists(Path.GetDirectoryName(mRoot + path))
                ? Directory.GetFiles(Path.GetDirectoryName(mRoot + path), Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".meta"))
                : null;
            if (file != null && (type == typeof(TextAsset) || type == typeof(Sprite)) && !file.EndsWith(".png"))
                return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
            if (type == typeof(GameObject) || type == typeof(TextAsset)) return null;
            Object placeholder = type == typeof(AudioClip) ? new AudioClip() : new Sprite();
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }
    }

    // Kept in a file (the path is a setting: ALIENPLANET_PREFS, else prefs.json in the working directory).
    public static class PlayerPrefs
    {
        static Dictionary<string, string> mValues;
        public static string mFile = Environment.GetEnvironmentVariable("ALIENPLANET_PREFS") ?? "prefs.json";

        static Dictionary<string, string> Values
        {
            get
            {
                if (mValues == null)
                    mValues = File.Exists(mFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(mFile)) : new Dictionary<string, string>();
                return mValues;
            }
        }

        // Forgets what was read, so the next access reads the file again, as a restart does.
        public static void Reload() { mValues = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void Save() { File.WriteAllText(mFile, JsonSerializer.Serialize(Values)); }
    }

    // Fetches an http or file URL; done by the time the coroutine that yields it resumes.
    public class WWW
    {
        public string text = "", error;
        public WWW(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile) text = File.ReadAllText(uri.LocalPath);
                else using (HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) }) text = http.GetStringAsync(uri).Result;
            }
            catch (Exception e) { error = (e.InnerException ?? e).Message; Debug.LogWarning("WWW " + url + ": " + error); }
        }
    }

    public static class JsonUtility
    {
        // Public fields, as Unity's serializer reads them; an empty or broken text gives an error, as in Unity.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame: the roots not kept are destroyed and the host's loader builds the scene.
        public static void LoadScene(string sceneName) { Engine.mPendingScene = sceneName; }
    }
}
