// Stand-in for the Unity engine, not Unity: values, settings, input, sound, art and terrain, with only
// the members the game's scripts call. What a phone would show or play outside the scene goes to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;
    }

    public static class Time
    {
        public static int frameCount;
        public static float time;
        public static float timeScale = 1f;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// GetKey is true only in the frame after Press, the same as GetKeyDown, unlike Unity,
        /// where GetKey stays true while a key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // The host's side: the key goes down for the next frame.
        public static void Press(KeyCode key) => down.Add(key);
    }

    /// <summary>
    /// Keeps its keys in a plain file in the working directory, so progress survives a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> keys;

        static Dictionary<string, string> Keys => keys ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Keys.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Keys.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Keys.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Keys[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Keys.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(file, Keys.Select(p => p.Key + "\t" + p.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("open url: " + url);

        public static void Quit()
        {
            Debug.Log("quit");
            foreach (var c in Engine.objects.SelectMany(g => g.components).ToList()) Engine.Send(c, "OnApplicationQuit");
            Engine.quit = true;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    // Every animation here is a blank placeholder one second long.
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = 1f };
    }

    public struct AnimatorStateInfo { public float length; }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play marks the source playing with or without a clip, and it stays so until Stop. In
        /// Unity, isPlaying turns false once the clip ends, and Play without a clip does nothing.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute) Debug.Log("sound: " + clip.name);
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Texture2D : Object
    {
        public int width, height;
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Row by row, from the bottom row up.
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
    }

    public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain;
        public TerrainData terrainData;

        void OnEnable() => activeTerrain = this;
    }

    /// <summary>
    /// Alphamaps are indexed [y, x, layer]; a new map is all first layer.
    /// </summary>
    public class TerrainData : Object
    {
        public int alphamapWidth, alphamapHeight, alphamapLayers;
        public Vector3 size;
        float[,,] maps;

        float[,,] Maps
        {
            get
            {
                if (maps != null) return maps;
                maps = new float[alphamapHeight, alphamapWidth, alphamapLayers];
                for (int y = 0; y < alphamapHeight; y++)
                    for (int x = 0; x < alphamapWidth; x++) maps[y, x, 0] = 1f;
                return maps;
            }
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var part = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++) part[j, i, l] = Maps[y + j, x + i, l];
            return part;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                    for (int l = 0; l < alphamapLayers; l++) Maps[y + j, x + i, l] = map[j, i, l];
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// This Button has no onClick event, unlike Unity's, so Host's tap calls a handler method by
    /// name instead.
    /// </summary>
    public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // LoadScene takes effect at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.load = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { }
}
