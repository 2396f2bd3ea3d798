// Stands in for the Unity engine part: rendering (Camera, renderers, materials, shaders, textures, meshes, text meshes, fonts) as plain state.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    /// <summary>A camera keeps what was set; the projection maths follow the engine's perspective camera.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        float? aspectValue;
        public float aspect { get { return aspectValue ?? (float)pixelWidth / pixelHeight; } set { aspectValue = value; } }
        public float pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public float pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        /// <summary>The first enabled camera tagged MainCamera; a placeholder scene gets a blank one.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects.ToArray())
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (Component c in go.components)
                            if (c is Camera cam && cam.enabled) return cam;
                if (!Engine.placeholderScene) return null;
                GameObject made = new GameObject("Main Camera", false, true) { tag = "MainCamera" };
                Debug.Log("[placeholder] scene object Main Camera");
                return made.AddComponent<Camera>();
            }
        }

        /// <summary>The ray from the camera through a screen point, along the camera's forward.</summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }

        /// <summary>
        /// Render does nothing in this stub, while Unity renders the camera's view into its target
        /// texture or onto the screen when it is called.
        /// </summary>
        public void Render() { }

        // Camera space: x right, y up, z forward from the camera's transform.
        Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
        Vector3 ToWorld(Vector3 cam) { return transform.position + transform.rotation * cam; }
        float HalfHeightAt(float z) { return z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = ToCamera(position);
            float h = HalfHeightAt(c.z), w = h * aspect;
            if (h == 0f) return new Vector3(0.5f, 0.5f, c.z);
            return new Vector3(0.5f + c.x / (2f * w), 0.5f + c.y / (2f * h), c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeightAt(position.z), w = h * aspect;
            return ToWorld(new Vector3((position.x - 0.5f) * 2f * w, (position.y - 0.5f) * 2f * h, position.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return ViewportToScreenPoint(v);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, even a name no project defines, while Unity's
        /// Shader.Find gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    /// <summary>Material properties are kept by name.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            props = new Dictionary<string, object>(source.props);
        }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
        public float GetFloat(string propertyName) { return props.TryGetValue(propertyName, out object v) && v is float f ? f : 0f; }
        public void SetColor(string propertyName, Color value) { props[propertyName] = value; }
        public Color GetColor(string propertyName) { return props.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.white; }
        public void SetTexture(string propertyName, Texture value) { props[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return props.TryGetValue(propertyName, out object v) ? v as Texture : null; }
        internal override Object CloneObject() { return new Material(this) { name = name + " (Instance)" }; }
    }

    public class Texture : Object
    {
        protected int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
    }

    /// <summary>Pixels are kept in memory; EncodeToPNG writes a real PNG of them.</summary>
    public class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        /// <summary>
        /// The mipmap flag is ignored and only one level of pixels is kept, while Unity allocates a
        /// mip chain for the texture when the flag is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width; h = height; this.format = format;
            pixels = new Color32[Math.Max(0, width * height)];
        }
        /// <summary>A texture read from an image file: its size comes from a PNG header when there is one.</summary>
        internal static Texture2D FromFile(string name, byte[] data)
        {
            int fw = 2, fh = 2;
            if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                fw = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                fh = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return new Texture2D(fw, fh) { name = name };
        }
        /// <summary>Pixels are kept as set; there is nothing to upload.</summary>
        public void Apply() { }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
        /// <summary>Reads from the active render target: nothing is drawn here, so the pixels come out black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            MemoryStream raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)   // PNG rows go top-down; texture rows bottom-up.
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            s.Write(tail, 0, 4);
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
        public static RenderTexture active { get; set; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            // A new texture is made on every call here, while Unity's GetTemporary reuses a
            // released texture from its pool when one matches.
            return new RenderTexture(width, height, depthBuffer);
        }
        /// <summary>
        /// Releasing does nothing in this stub, so no texture goes back to a pool as it does in
        /// Unity.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    /// <summary>A renderer keeps its materials; on a placeholder object two blank material slots are there from the start.</summary>
    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public Material sharedMaterial
        {
            get
            {
                return Blank().Length > 0 ? mats[0] : null;
            }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        /// <summary>The renderer's own copy of its first material, made on first use as in the engine.</summary>
        public Material material
        {
            get
            {
                if (ownMaterial == null)
                {
                    Material shared = sharedMaterial;
                    ownMaterial = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material(Shader.Find("Default"));
                    sharedMaterial = ownMaterial;
                }
                return ownMaterial;
            }
            set { ownMaterial = value; sharedMaterial = value; }
        }
        Material ownMaterial;
        Material[] Blank()
        {
            if (mats.Length == 0 && go != null && go.placeholder) mats = new[] { new Material(Shader.Find("Placeholder")), new Material(Shader.Find("Placeholder")) };
            return mats;
        }
        public Material[] sharedMaterials { get { return (Material[])Blank().Clone(); } set { mats = value ?? new Material[0]; } }
        /// <summary>
        /// materials gives a copy of the array but holds the same shared Material objects, while
        /// Unity's renderer.materials makes an instance of each material for this renderer.
        /// </summary>
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
        internal override Component CloneComponent()
        {
            Renderer r = (Renderer)base.CloneComponent();
            r.mats = (Material[])mats.Clone();
            r.ownMaterial = null;
            return r;
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public bool useWorldSpace { get; set; } = true;
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
        /// <summary>
        /// Every normal is set to Vector3.back whatever the triangles are, while Unity works each
        /// normal out from the triangles around the vertex.
        /// </summary>
        public void RecalculateNormals() { normals = new Vector3[vertices.Length]; for (int i = 0; i < normals.Length; i++) normals[i] = Vector3.back; }
    }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; } = new Material(Shader.Find("GUI/Text Shader"));
    }


    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
    }

    /// <summary>Immediate-mode drawing (editor tools, OnGUI): nothing is drawn here.</summary>
    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text) { }
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture) { }
    }

    /// <summary>Scene-view gizmos: the colour is kept, nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
