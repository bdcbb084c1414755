// Stand-in for the rest of Unity that the scripts call: PlayerPrefs kept in a file, Debug, Input, Animator,
// audio, camera, meshes and materials (no renderer: values are only kept), CanvasGroup and WWW (a real HTTP GET).
// Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Kept in a text file so that a restart keeps them: the path is FilePath, by default the setting
    /// PLAYERPREFS_FILE or else playerprefs.txt in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        /// <summary>Reads the file again, as a new start of the game does.</summary>
        public static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            int i;
            return values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value.Replace('\n', ' ')); }

        static void Set(string key, string value)
        {
            values[key] = value;
            Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print("log: " + message); }
    }

    public enum KeyCode { None, W, A, S, D }

    /// <summary>Keys held through the host (the start's hold command).</summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Host.IsHeld(key.ToString()); }
    }

    public enum HumanBodyBones { Hips, Spine, Chest, Head, LeftHand, RightHand }

    /// <summary>No animation runs: parameters and look-at values are kept for the scripts and the host to read.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float lookAtWeight;
        public Vector3 lookAtPosition;

        public void SetBool(string name, bool value) { bools[name] = value; }

        public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f)
        {
            lookAtWeight = weight;
        }

        public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing; what was played is counted.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool isPlaying;
        public AudioClip lastPlayed;
        public int plays;

        public void Play()
        {
            isPlaying = true;
            lastPlayed = clip;
            plays++;
        }

        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }

        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            lastPlayed = c;
            plays++;
        }
    }

    public class Camera : Behaviour { }

    public class Sprite : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        public int vertexCount { get { return vertices.Length; } }

        public void Clear()
        {
            vertices = new Vector3[0];
            colors = new Color[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] bool ownMesh;

        /// <summary>This filter's own copy of the shared mesh, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (!ownMesh)
                {
                    sharedMesh = sharedMesh ? Object.Instantiate(sharedMesh) : new Mesh();
                    ownMesh = true;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                ownMesh = true;
            }
        }
    }

    public class Material : Object
    {
        public readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.properties) properties[kv.Key] = kv.Value;
        }

        public void SetVector(string name, Vector4 value) { properties[name] = value; }

        public void SetFloat(string name, float value) { properties[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial ? new Material(sharedMaterial) : new Material();
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    /// <summary>
    /// A real HTTP GET through HttpClient, through the proxy that the setting http_proxy names when it is set
    /// (read at each request). A coroutine that yields it waits, at most Timeout, for the answer; error is null
    /// on success.
    /// </summary>
    public class WWW
    {
        public static TimeSpan Timeout = TimeSpan.FromSeconds(10);

        readonly Task task;
        public string url { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            task = Fetch();
        }

        async Task Fetch()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            var handler = new HttpClientHandler();
            if (!string.IsNullOrEmpty(proxy))
                handler.Proxy = new System.Net.WebProxy(proxy);
            try
            {
                using (var client = new HttpClient(handler) { Timeout = Timeout })
                {
                    var response = await client.GetAsync(url).ConfigureAwait(false);
                    text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) error = ((int)response.StatusCode) + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public bool isDone { get { return task.IsCompleted; } }

        internal void Wait()
        {
            if (!task.Wait(Timeout) && error == null) error = "timed out";
        }
    }
}
