// Stand-in for Unity's engine (UnityEngine.dll): assets (Sprite, Texture2D with real pixels,
// Material, Mesh, TextAsset, AudioClip), renderers, particles, audio, GUI and gizmos that keep their
// state and draw nothing, box-collider triggers with Rigidbody, and WWW (a real HTTP GET).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12 }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { Resize(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        internal void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
        public Color GetPixel(int x, int y)
        {
            // Coordinates outside the texture are always clamped to the edge here, where Unity
            // clamps or repeats them according to the texture's wrapMode.
            x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Sprite() { texture = new Texture2D(2, 2); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null && !string.IsNullOrEmpty(texture.name) ? texture.name : "sprite" };
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
        /// <summary>
        /// Only "_Color" is kept, as the color property, and other property names are dropped,
        /// where Unity stores every property on the material.
        /// </summary>
        public void SetColor(string property, Color c) { if (property == "_Color") color = c; }
    }

    public class Mesh : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>
    /// mesh and sharedMesh are one object here, whereas in Unity reading mesh gives the filter its
    /// own copy.
    /// </summary>
    public class MeshFilter : Component { public Mesh sharedMesh { get; set; } = new Mesh(); public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } } }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
        /// <summary>
        /// material and sharedMaterial are one object here, whereas in Unity reading material gives
        /// the renderer its own copy, so that edits made through it never reach other renderers
        /// that share the asset.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public string sortingLayerName { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor { get; set; }
        public Color endColor { get; set; }
        public float time { get; set; }
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace { get; set; }
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 p) { if (index < positions.Length) positions[index] = p; }
        public void SetWidth(float start, float end) { }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// The duration is always 1 here, whereas Unity returns the duration set on the system.
        /// </summary>
        public struct MainModule { internal ParticleSystem system; public float duration { get { return 1; } } }
        public struct Particle { }
        bool playing;
        public bool isPlaying { get { return playing; } }
        public MainModule main { get { return new MainModule { system = this }; } }
        public Color startColor { get; set; }
        public void Play() { playing = true; }
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior) { playing = false; }
        public void SetParticles(Particle[] particles, int size) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip c) { }

    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class GUIStyleState { public Color textColor { get; set; } }
    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
    public static class GUI { public static void Label(Rect r, string text, GUIStyle style) { } }
    public static class Gizmos { public static Color color { get; set; } public static void DrawLine(Vector3 a, Vector3 b) { } }
    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
    }

    public struct Bounds
    {
        public Vector3 min, max;
        public bool Overlaps(Bounds o) { return min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z <= o.max.z && o.min.z <= max.z; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Bounds Bounds() { var p = transform.position; return new Bounds { min = p, max = p }; }
    }

    /// <summary>An axis-aligned box (rotation ignored) scaled by the object's world scale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override Bounds Bounds()
        {
            var s = Vector3.Scale(transform.lossyScale, size);
            s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            var c = transform.position + Vector3.Scale(transform.lossyScale, center);
            return new Bounds { min = c - s / 2, max = c + s / 2 };
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        /// <summary>
        /// The move happens at once here, whereas Unity applies MovePosition during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
    }

    /// <summary>A real HTTP GET (or a local file); a coroutine that yields it resumes on the next frame.
    /// Images are not decoded: textures stay blank.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task task;
        byte[] data = new byte[0];
        public string url { get; private set; }
        public string error { get; private set; }
        /// <summary>The download is awaited when a coroutine first asks, so the game resumes on the next frame
        /// whatever the network's speed: frames are game time.</summary>
        public override bool keepWaiting { get { task.Wait(); return false; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }

        public WWW(string url)
        {
            this.url = url;
            task = Fetch(url);
        }

        async Task Fetch(string address)
        {
            try
            {
                if (string.IsNullOrEmpty(address)) throw new ArgumentException("empty url");
                if (address.StartsWith("file://")) data = File.ReadAllBytes(new Uri(address).LocalPath);
                else
                {
                    // A client per request, so the machine's proxy setting at that moment applies.
                    using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                    using (var response = await client.GetAsync(address).ConfigureAwait(false))
                    {
                        data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.GetBaseException().Message;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex) { }
        public void Dispose() { }
    }
}
