// Stand-in for UnityEngine's rendering holders (Renderer & co, Material, Shader, textures, Sprite, Light,
// Camera, ParticleSystem, Font, TextMesh, Terrain): plain holders of the values set on them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        private static readonly List<string> propertyNames = new List<string>();

        public Shader() { }

        /// <summary>Every shader name is known: the same Shader for the same name.</summary>
        public static Shader Find(string name)
        {
            // Unity gives null for a shader it cannot find, but here any name gives a new Shader,
            // which is then reused for every later call with that name.
            if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
            return s;
        }

        public static int PropertyToID(string name)
        {
            // Ids are 0, 1, 2 and so on, in the order names are first asked for, and each lookup
            // scans the list. IdToName turns an id that never came from here into "#" plus the
            // number, so reads by such an id get the defaults.
            int i = propertyNames.IndexOf(name);
            if (i < 0) { propertyNames.Add(name); i = propertyNames.Count - 1; }
            return i;
        }

        internal static string IdToName(int id) { return id >= 0 && id < propertyNames.Count ? propertyNames[id] : "#" + id; }
    }

    /// <summary>Holds its shader properties by name; "_Color" is color and "_MainTex" is mainTexture.</summary>
    public class Material : Object
    {
        public Shader shader;
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Dictionary<string, float> floats = new Dictionary<string, float>();
        public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        [Newtonsoft.Json.JsonIgnore] public Dictionary<string, object> arrays = new Dictionary<string, object>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            arrays = new Dictionary<string, object>(source.arrays);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        /// <summary>White when the colour was never set (the usual shader default).</summary>
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
        public Color GetColor(int id) { return GetColor(Shader.IdToName(id)); }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetColor(int id, Color value) { SetColor(Shader.IdToName(id), value); }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
        public float GetFloat(int id) { return GetFloat(Shader.IdToName(id)); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetFloat(int id, float value) { SetFloat(Shader.IdToName(id), value); }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public void SetTexture(int id, Texture value) { SetTexture(Shader.IdToName(id), value); }
        public void SetFloatArray(string name, float[] values) { arrays[name] = values.ToArray(); }
        public void SetVectorArray(string name, Vector4[] values) { arrays[name] = values.ToArray(); }
    }

    /// <summary>
    /// Holds sharedMaterials. Like Unity, the first read of material/materials gives this renderer its own
    /// copies, so edits through them do not reach other renderers that share the asset.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] private bool instanced;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                }
                return sharedMaterials;
            }
            set { sharedMaterials = value ?? new Material[0]; instanced = true; }
        }

        /// <summary>The first own material; a blank one when the renderer has none.</summary>
        public Material material
        {
            get
            {
                Material[] m = materials;
                if (m.Length == 0 || m[0] == null) sharedMaterial = new Material { name = "Default-Material (Instance)" };
                return sharedMaterials[0];
            }
            set { sharedMaterial = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Vector3[] p = positions; Array.Resize(ref p, Math.Max(0, value)); positions = p; }
        }
        public Vector3 GetPosition(int index) { return positions[index]; }
        /// <summary>Sets as many points as fit in positionCount, as Unity does.</summary>
        public void SetPositions(Vector3[] points)
        {
            for (int i = 0; i < Math.Min(points.Length, positions.Length); i++) positions[i] = points[i];
        }
    }

    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        public int width, height;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public bool isPowerOfTwo, useMipMap, autoGenerateMips = true;

        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;

        /// <summary>pivot is given 0..1 of the rect, held in pixels as Unity reports it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite
            {
                name = texture != null ? texture.name : "",
                texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height)
            };
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws nothing in this stub, whereas Unity draws source into dest through the material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Font : Object { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class FlareLayer : Behaviour { }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>A perspective (or orthographic) camera looking down its transform's +z over the whole screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        /// <summary>Per-layer cull distances (0 = use farClipPlane), one for each of the 32 layers.</summary>
        public float[] layerCullDistances = new float[32];
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera[] all = FindObjectsOfType<Camera>();
                // Unity gives null when no enabled camera is tagged MainCamera, while this stub
                // falls back to the first camera found.
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }
        /// <summary>Unity's camera being rendered; here the main one.</summary>
        public static Camera current { get { return main; } }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        public void CopyFrom(Camera other)
        {
            if (other == null) return;
            fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
            orthographic = other.orthographic; orthographicSize = other.orthographicSize; depth = other.depth;
            cullingMask = other.cullingMask; clearFlags = other.clearFlags; backgroundColor = other.backgroundColor;
            targetTexture = other.targetTexture;
        }
        /// <summary>
        /// Renders nothing in this stub, whereas Unity renders the view with the replacement
        /// shader.
        /// </summary>
        public void RenderWithShader(Shader shader, string replacementTag) { }

        /// <summary>Half extents of the view at distance 1 (perspective) or at any distance (orthographic).</summary>
        private Vector2 HalfExtents()
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        /// <summary>x, y in 0..1 across the view; z the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents();
            float scale = orthographic ? 1f : (Math.Abs(local.z) < 1e-6f ? 1e6f : 1f / local.z);
            return new Vector3(0.5f + 0.5f * local.x * scale / half.x, 0.5f + 0.5f * local.y * scale / half.y, local.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }

    /// <summary>The particle system's settings; the modules are views onto it, so setting through a copy sticks.</summary>
    public class ParticleSystem : Component
    {
        public int maxParticles = 1000;
        public bool playOnAwake = true;
        public bool velocityOverLifetimeEnabled;
        public float velocityX, velocityY, velocityZ;
        [NonSerialized] private bool playing;

        public MainModule main { get { return new MainModule(this); } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }

        private void Awake() { if (playOnAwake) playing = true; }
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem system;
            internal VelocityOverLifetimeModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.velocityOverLifetimeEnabled; } set { system.velocityOverLifetimeEnabled = value; } }
            public MinMaxCurve x { get { return system.velocityX; } set { system.velocityX = value.constant; } }
            public MinMaxCurve y { get { return system.velocityY; } set { system.velocityY = value.constant; } }
            public MinMaxCurve z { get { return system.velocityZ; } set { system.velocityZ = value.constant; } }
        }
    }

    public class TerrainData : Object { }

    public class Terrain : Behaviour
    {
        public float detailObjectDistance = 80f;
        public bool collectDetailPatches = true;
        public float heightmapPixelError = 5f;
    }
}
