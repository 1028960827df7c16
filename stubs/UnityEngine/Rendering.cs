// Stand-in for Unity's engine (UnityEngine): meshes, renderers, materials, textures, cameras, lights, particles, animators, canvases and audio sources as holders of values; nothing is drawn or heard. Texture2D.EncodeToPNG writes the pixels it holds as a real PNG.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] v = new Vector3[0], n = new Vector3[0];
        Vector2[] u = new Vector2[0];
        Color[] c = new Color[0];
        int[] t = new int[0];
        public Vector3[] vertices { get => (Vector3[])v.Clone(); set => v = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])n.Clone(); set => n = (Vector3[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])u.Clone(); set => u = (Vector2[])value.Clone(); }
        public Color[] colors { get => (Color[])c.Clone(); set => c = (Color[])value.Clone(); }
        public int[] triangles
        {
            get => (int[])t.Clone();
            set
            {
                if (Array.Exists(value, i => i < 0 || i >= v.Length)) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
                t = (int[])value.Clone();
            }
        }
        public int vertexCount => v.Length;
        /// <summary>
        /// Empty in this stub: the arrays stay readable even when markNoLongerReadable is true,
        /// while Unity uploads the data and then frees the CPU copy.
        /// </summary>
        public void UploadMeshData(bool markNoLongerReadable) { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Returns the shared mesh itself, whereas Unity's mesh getter first makes a copy of the
        /// shared mesh for this filter.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        Material mat = new Material { name = "Default-Material" };
        [NonSerialized] bool own;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get => mat; set { mat = value; own = false; } }
        public Material material
        {
            get
            {
                if (!own && mat) mat = new Material(mat) { name = mat.name + " (Instance)" };
                own = true;
                return mat;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // An unknown name gives a new shader in this stub, unlike Unity, which returns null.
            if (!found.TryGetValue(name, out var s) || !s) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset;
        }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
        public Vector2 mainTextureOffset { get; set; }
    }

    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] px;
        readonly TextureFormat format;
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // mipChain is ignored in this stub, so no mipmaps are made.
            this.width = width; this.height = height; format = textureFormat; px = new Color[width * height];
        }

        // The active render texture (or the screen) holds blank pixels: nothing is ever drawn into it.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            int sw = rt ? rt.width : Screen.width, sh = rt ? rt.height : Screen.height;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx >= 0 && sy >= 0 && sx < sw && sy < sh && dx >= 0 && dy >= 0 && dx < width && dy < height) px[dy * width + dx] = default;
                }
        }

        public byte[] EncodeToPNG()
        {
            int ch = format == TextureFormat.RGB24 ? 3 : 4, i = 0;
            var raw = new byte[(width * ch + 1) * height];
            static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
            for (int y = height - 1; y >= 0; y--)
            {
                raw[i++] = 0;
                for (int x = 0; x < width; x++)
                {
                    var p = px[y * width + x];
                    raw[i++] = B(p.r); raw[i++] = B(p.g); raw[i++] = B(p.b);
                    if (ch == 4) raw[i++] = B(p.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal)) zs.Write(raw);
            var o = new MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var hdr = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(hdr, width);
            BinaryPrimitives.WriteInt32BigEndian(hdr.AsSpan(4), height);
            hdr[8] = 8; hdr[9] = (byte)(ch == 4 ? 6 : 2);
            Chunk(o, "IHDR", hdr); Chunk(o, "IDAT", z.ToArray()); Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        static void Chunk(Stream o, string type, byte[] d)
        {
            var b = new byte[d.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(b, d.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            d.CopyTo(b, 8);
            uint c = ~0u;
            for (int i = 4; i < b.Length - 4; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++) c = c >> 1 ^ 0xEDB88320u & (0u - (c & 1));
            }
            BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(b.Length - 4), ~c);
            o.Write(b);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
    }

    public class Camera : Behaviour
    {
        float? asp;
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (!first) first = c;
                }
                // Falls back to the first active camera without the tag, while Unity returns null
                // when no enabled camera is tagged MainCamera.
                return first;
            }
        }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;
        public RenderTexture targetTexture { get; set; }
        int pw => targetTexture ? targetTexture.width : Screen.width;
        int ph => targetTexture ? targetTexture.height : Screen.height;
        public float aspect { get => asp ?? (float)pw / ph; set => asp = value; }
        /// <summary>
        /// Empty in this stub: nothing is drawn into targetTexture.
        /// </summary>
        public void Render() { }
        float Half(float depth) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * depth;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = Half(l.z);
            return new Vector3((l.x / (h * aspect) * 0.5f + 0.5f) * pw, (l.y / h * 0.5f + 0.5f) * ph, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = Half(position.z);
            var l = new Vector3((position.x / pw - 0.5f) * 2 * h * aspect, (position.y / ph - 0.5f) * 2 * h, position.z);
            return transform.position + transform.rotation * l;
        }
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        MinMaxGradient sc = new MinMaxGradient(Color.white);
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule { s = this };
        public void Play() { foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = true; }
        public void Stop() { foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = false; }

        public struct MainModule
        {
            internal ParticleSystem s;
            public MinMaxGradient startColor { get => s.sc; set => s.sc = value; }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }
            public Color color { get; set; }
            public Gradient gradient { get; set; }
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetTrigger(string name) => values[name] = true;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool blocksRaycasts { get; set; } = true;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            var s = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(s.x, s.y);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // Plays nothing; isPlaying lasts the clip's length in real time (forever when looping) after Play.
    public class AudioSource : Behaviour
    {
        float end = -1, vol = 1;
        public AudioClip clip { get; set; }
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying => clip && end >= 0 && (loop || Time.unscaledTime < end);
        public void Play() => end = clip ? Time.unscaledTime + clip.length : -1;
        public void Stop() => end = -1;
    }
}
