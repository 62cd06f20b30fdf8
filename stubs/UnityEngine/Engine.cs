// Stand-in for the rest of the Unity engine that src/ calls: input, camera, rendering (nothing is
// drawn; renderers keep their state), physics, web requests, paths, and the Android host app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using StbImageSharp;

namespace UnityEngine
{
    public enum KeyCode { A, G, H, I, L, M, N, O, P, Q, Z, Alpha0, Alpha7, Alpha8, Alpha9, Space, F5, UpArrow, DownArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended }
    public enum ForceMode { Acceleration }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    /// <summary>
    /// Reads what the host set on Player for this frame.
    /// </summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Player.keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return Player.keysHeld.Contains(key); }
        public static int touchCount { get { return Player.touches.Length; } }
        public static Touch GetTouch(int index) { return Player.touches[index]; }
        public static Touch[] touches { get { return (Touch[])Player.touches.Clone(); } }
    }

    public static class Application
    {
        /// <summary>The StreamingAssets folder beside the built program.</summary>
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }

        /// <summary>The first active camera in the scene.</summary>
        public static Camera main
        {
            get
            {
                return Player.AllTransforms().Select(t => t.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled && c.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Takes the other camera's settings and pose, its target texture too.</summary>
        public void CopyFrom(Camera other)
        {
            targetTexture = other.targetTexture;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }
    }

    public class RenderTexture : Object
    {
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>A shader that exists from now on, found by its name.</summary>
        public Shader(string name)
        {
            this.name = name;
            known[name] = this;
        }

        public static Shader Find(string name)
        {
            Shader s;
            return known.TryGetValue(name, out s) && s ? s : null;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader) { }

        public Vector2 mainTextureOffset { get; set; }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(int nameID) { float v; return floats.TryGetValue(nameID, out v) ? v : 0f; }
    }

    public class Renderer : Component
    {
        Material m_Material;

        public Material material { get { return m_Material ?? (m_Material = new Material(null)); } }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>
    /// Records the world points its object passes while active: the route a visitor would see.
    /// </summary>
    public class TrailRenderer : Renderer
    {
        public readonly List<Vector3> points = new List<Vector3>();
        Vector3? seen;

        public void Clear() { points.Clear(); }

        /// <summary>Each frame: a trail starts where its object was when it begins to move.</summary>
        internal void Record(bool active)
        {
            Vector3 p = transform.position;
            if (active && seen.HasValue && Vector3.Distance(seen.Value, p) > 1e-4f)
            {
                if (points.Count == 0) points.Add(seen.Value);
                points.Add(p);
            }
            seen = active ? p : (Vector3?)null;
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Decodes a PNG or JPG and takes the image's size; other data leaves an 8x8 placeholder,
        /// as Unity's.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                if (!(data[0] == 0x89 && data[1] == 'P' || data[0] == 0xFF && data[1] == 0xD8)) throw new FormatException();
                var image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                return true;
            }
            catch (Exception)
            {
                width = height = 8;
                return false;
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    /// <summary>
    /// Reads a file:// or http:// URL when made; when that fails its texture is Unity's 8x8 placeholder.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public Texture2D texture { get; private set; }

        public WWW(string url)
        {
            texture = new Texture2D(8, 8);
            try
            {
                var uri = new Uri(url);
                byte[] bytes = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : http.GetByteArrayAsync(uri).Result;
                if (texture.LoadImage(bytes)) texture.name = Path.GetFileName(uri.LocalPath);
            }
            catch (Exception)
            {
                texture = new Texture2D(8, 8);
            }
        }
    }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity { get; set; } = 7f;
        public Vector3 angularVelocity { get; set; }

        /// <summary>A torque about the body's own axes; Acceleration ignores mass.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            Vector3 w = angularVelocity + transform.rotation * torque * Time.deltaTime;
            angularVelocity = w.magnitude > maxAngularVelocity ? w.normalized * maxAngularVelocity : w;
        }
    }

    /// <summary>Moves its object; nothing collides.</summary>
    public class CharacterController : Component
    {
        public void Move(Vector3 motion) { transform.position += motion; }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class AndroidJavaObject
    {
        /// <summary>Every call the scripts made to the host app, as name(args).</summary>
        public static readonly List<string> calls = new List<string>();

        /// <summary>The host activity prints and keeps each call.</summary>
        public void Call(string methodName, params object[] args)
        {
            string line = methodName + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a is bool ? a.ToString().ToLower() : a.ToString())) + ")";
            calls.Add(line);
            Player.Print("host: " + line);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
        {
            if (className != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity")
            {
                throw new InvalidOperationException("no static " + fieldName + " on " + className);
            }
            return new T();
        }
    }
}
