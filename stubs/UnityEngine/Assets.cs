// Stand-in for the Unity engine (not rebuilt): assets and the components that show or play them.
// There is no renderer and no audio device: textures hold real pixels (GetPixels, SetPixels,
// ReadPixels, EncodeToPNG, Graphics.Blit copy real data; RGB24 keeps alpha 1), materials keep
// their properties, an AudioSource plays for its clip's length of frame time, and a Camera maps
// screen to world linearly and, on Render, fills its target with its background colour.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Textures keep a Color array indexed y·width+x with y running upward, and GetPixel, SetPixel,
    /// ReadPixels, Blit and the PNG code all read or write that array directly. Materials keep a
    /// dictionary from property name to value. Camera and AudioSource work out their answers from
    /// the transform, the Screen size and Time.time.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum RenderTextureFormat { ARGB32, Default }

    public class Texture : Object
    {
        protected Color[] pixels;
        protected int w, h;
        public virtual int width { get { return w; } set { } }
        public virtual int height { get { return h; } set { } }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        internal Color[] Pixels { get { return pixels; } }
        internal void Init(int width, int height)
        {
            w = Math.Max(1, width); h = Math.Max(1, height);
            pixels = new Color[w * h];
        }
        internal override Object CloneAsset()
        {
            Texture t = (Texture)base.CloneAsset();
            t.pixels = (Color[])pixels.Clone();
            return t;
        }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public Texture2D(int width, int height) { Init(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { Init(width, height); this.format = format; SetPixels(pixels); }

        /// <summary>A format with no alpha (RGB24) keeps alpha 1.</summary>
        Color Stored(Color c) { if (format == TextureFormat.RGB24) c.a = 1f; return c; }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1);
            return pixels[y * w + x];
        }
        /// <summary>
        /// There is no filtering and no wrapping: u and v pick the nearest lower pixel, clamped to
        /// the edge, where Unity blends neighbouring pixels and follows wrapMode.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * w), (int)(v * h)); }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = Stored(c); }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int bw, int bh)
        {
            Color[] block = new Color[bw * bh];
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) block[j * bw + i] = GetPixel(x + i, y + j);
            return block;
        }
        public Color32[] GetPixels32()
        {
            Color32[] r = new Color32[pixels.Length];
            for (int i = 0; i < r.Length; i++) r[i] = pixels[i];
            return r;
        }
        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels: wrong array size");
            for (int i = 0; i < colors.Length; i++) pixels[i] = Stored(colors[i]);
        }
        public void SetPixels(int x, int y, int bw, int bh, Color[] colors)
        {
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) SetPixel(x + i, y + j, colors[j * bw + i]);
        }
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < colors.Length && i < pixels.Length; i++) pixels[i] = Stored(colors[i]); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int width, int height) { Init(width, height); return true; }

        /// <summary>Copies pixels of RenderTexture.active into this texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j;
                    Color c = rt != null && sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height ? rt.Pixels[sy * rt.width + sx] : Color.black;
                    SetPixel(destX + i, destY + j, c);
                }
        }

        /// <summary>A real PNG file of the pixels (8-bit RGBA).</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            BigEndian(ihdr, 0, w); BigEndian(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Reads back a PNG that EncodeToPNG wrote (8-bit RGBA, no filters).</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                int pos = 8, pw = 0, ph = 0;
                MemoryStream idat = new MemoryStream();
                while (pos < data.Length)
                {
                    int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                    string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    if (type == "IHDR")
                    {
                        pw = (data[pos + 8] << 24) | (data[pos + 9] << 16) | (data[pos + 10] << 8) | data[pos + 11];
                        ph = (data[pos + 12] << 24) | (data[pos + 13] << 16) | (data[pos + 14] << 8) | data[pos + 15];
                    }
                    else if (type == "IDAT") idat.Write(data, pos + 8, len);
                    pos += 12 + len;
                }
                idat.Position = 0;
                MemoryStream raw = new MemoryStream();
                using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
                byte[] b = raw.ToArray();
                Init(pw, ph);
                for (int y = 0; y < ph; y++)
                    for (int x = 0; x < pw; x++)
                    {
                        int o = (ph - 1 - y) * (pw * 4 + 1) + 1 + x * 4;
                        pixels[y * w + x] = new Color32(b[o], b[o + 1], b[o + 2], b[o + 3]);
                    }
                return true;
            }
            catch (Exception) { return false; }
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8); s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (byte x in data) crc = Crc(crc, x);
            byte[] c = new byte[4];
            BigEndian(c, 0, (int)(crc ^ 0xFFFFFFFF));
            s.Write(c, 0, 4);
        }
        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTextureFormat format { get; set; }
        public int depth { get; set; }
        public RenderTexture(int width, int height, int depth) { Init(width, height); this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public bool Create() { return true; }
        public void Release() { }
        public bool IsCreated() { return true; }
        public static RenderTexture GetTemporary(int width, int height, int depth = 0) { return new RenderTexture(width, height, depth); }
        public static void ReleaseTemporary(RenderTexture temp) { }
        internal void Fill(Color c) { for (int i = 0; i < pixels.Length; i++) pixels[i] = c; }
    }

    public static class Graphics
    {
        /// <summary>Copies the source pixels into the destination, scaled to its size.</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source == null || dest == null) return;
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    dest.Pixels[y * dest.width + x] = source.Pixels[(y * source.height / dest.height) * source.width + x * source.width / dest.width];
        }
        /// <summary>
        /// The material is ignored and the source is only copied, where Unity draws it through the
        /// material's shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }
        /// <summary>
        /// Centred on the origin whatever the pivot is; in Unity the centre is shifted by the
        /// pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        /// <summary>The pivot argument is normalised (0..1); the pivot property is in pixels, as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        /// <summary>
        /// z is not checked here, where Unity's Bounds.Contains tests all three axes.
        /// </summary>
        public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a shader, whatever the name, where Unity returns null for a name it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var p in source.props) props[p.Key] = p.Value; name = source.name; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        /// <summary>
        /// True only for properties set on this material, where Unity reports the properties its
        /// shader declares.
        /// </summary>
        public bool HasProperty(string name) { return props.ContainsKey(name); }
        public void SetColor(string name, Color c) { props[name] = c; }
        public Color GetColor(string name) { return props.TryGetValue(name, out object v) ? (Color)v : Color.white; }
        public void SetFloat(string name, float f) { props[name] = f; }
        public float GetFloat(string name) { return props.TryGetValue(name, out object v) ? (float)v : 0f; }
        public void SetInt(string name, int i) { props[name] = (float)i; }
        public void SetTexture(string name, Texture t) { props[name] = t; }
        public Texture GetTexture(string name) { return props.TryGetValue(name, out object v) ? (Texture)v : null; }
        public void SetVector(string name, Vector4 v) { props[name] = v; }
        internal override Object CloneAsset() { Material m = new Material(this); m.name = name + "(Clone)"; return m; }
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public Material sharedMaterial { get { return mat; } set { mat = value; } }
        /// <summary>As in Unity, reading material makes this renderer its own copy.</summary>
        public Material material
        {
            get
            {
                if (mat == null) mat = new Material((Shader)null);
                else if (!ownMaterial) mat = new Material(mat);
                ownMaterial = true;
                return mat;
            }
            set { mat = value; ownMaterial = true; }
        }
        bool ownMaterial;
        /// <summary>
        /// Zero size at the transform's position, where Unity gives the world-space extents of what
        /// is drawn.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays for its clip's length of game time (forever when looping); nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        float startTime = float.NaN, pausedAt = float.NaN;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public float time
        {
            get
            {
                if (float.IsNaN(startTime) || clip == null) return 0f;
                float t = (float.IsNaN(pausedAt) ? Time.time : pausedAt) - startTime;
                return loop && clip.length > 0 ? t % clip.length : Math.Min(t, clip.length);
            }
        }
        public bool isPlaying
        {
            get
            {
                if (float.IsNaN(startTime) || !float.IsNaN(pausedAt) || clip == null || destroyed) return false;
                return loop || Time.time - startTime < clip.length - 1e-5f;
            }
        }
        public void Play() { startTime = Time.time; pausedAt = float.NaN; }
        public void Stop() { startTime = float.NaN; pausedAt = float.NaN; }
        public void Pause() { if (isPlaying) pausedAt = Time.time; }
        public void UnPause() { if (!float.IsNaN(pausedAt)) { startTime += Time.time - pausedAt; pausedAt = float.NaN; } }
        /// <summary>
        /// Sets clip only when it is null and then restarts Play; Unity's PlayOneShot plays the
        /// given clip over any current sound and leaves clip unchanged.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { if (clip == null) clip = oneShot; Play(); }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>Maps screen to world linearly: the screen's height spans twice the orthographic size.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera") && c.enabled) return c;
                return null;
            }
        }
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        float UnitsPerPixel { get { return orthographicSize * 2f / pixelHeight; } }

        /// <summary>
        /// Rotation, projection and the orthographic flag are ignored, so a perspective camera is
        /// mapped the same linear way, unlike in Unity.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (p.y - c.y) / UnitsPerPixel + pixelHeight / 2f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        /// <summary>No renderer: the target is filled with the background colour.</summary>
        public void Render() { if (targetTexture != null) targetTexture.Fill(backgroundColor); }
    }
}
