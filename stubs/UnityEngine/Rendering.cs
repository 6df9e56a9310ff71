// Stands in for the Unity engine: renderers, materials, textures, meshes, lights and render settings as plain state (nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
	public enum ReflectionProbeMode { Baked, Realtime, Custom }
	public enum ReflectionProbeRefreshMode { OnAwake, EveryFrame, ViaScripting }
	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}

namespace UnityEngine
{
	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
	public enum ShadowQuality { Disable, HardOnly, All }
	public enum ShadowResolution { Low, Medium, High, VeryHigh }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }
	public enum SpriteDrawMode { Simple, Sliced, Tiled }
	public enum LineTextureMode { Stretch, Tile, DistributePerSegment, RepeatPerSegment }

	// Keeps the named values set on a material or a property block.
	public class ShaderProperties
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string Name(int id) { return Shader.IdName(id); }
		internal T Get<T>(string n, T fallback) { object v; return values.TryGetValue(n, out v) && v is T ? (T)v : fallback; }
	}

	public class Shader : Object
	{
		static readonly List<string> ids = new List<string>();
		public int renderQueue = 2000;
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { int i = ids.IndexOf(name); if (i < 0) { ids.Add(name); i = ids.Count - 1; } return i + 1; }
		internal static string IdName(int id) { return id >= 1 && id <= ids.Count ? ids[id - 1] : "#" + id; }
		public static void EnableKeyword(string keyword) { }
		public static void DisableKeyword(string keyword) { }
		public static void SetGlobalFloat(string name, float value) { }
		public static void SetGlobalColor(string name, Color value) { }
		public static void SetGlobalVector(string name, Vector4 value) { }
	}

	public class Material : Object
	{
		readonly ShaderProperties p = new ShaderProperties();
		readonly HashSet<string> keywords = new HashSet<string>();
		public Shader shader;
		int queue = -1;
		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; queue = source.queue;
			foreach (var kv in source.p.values) p.values[kv.Key] = kv.Value;
			keywords.UnionWith(source.keywords);
		}
		public int renderQueue { get { return queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; } set { queue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public string[] shaderKeywords { get { return new List<string>(keywords).ToArray(); } set { keywords.Clear(); keywords.UnionWith(value); } }
		public bool HasProperty(string name) { return p.values.ContainsKey(name); }
		public bool HasProperty(int nameID) { return HasProperty(Shader.IdName(nameID)); }
		public void SetColor(string name, Color value) { p.values[name] = value; }
		public void SetColor(int nameID, Color value) { SetColor(Shader.IdName(nameID), value); }
		public Color GetColor(string name) { return p.Get(name, Color.white); }
		public Color GetColor(int nameID) { return GetColor(Shader.IdName(nameID)); }
		public void SetFloat(string name, float value) { p.values[name] = value; }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.IdName(nameID), value); }
		public float GetFloat(string name) { return p.Get(name, 0f); }
		public float GetFloat(int nameID) { return GetFloat(Shader.IdName(nameID)); }
		public void SetInt(string name, int value) { SetFloat(name, value); }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetVector(string name, Vector4 value) { p.values[name] = value; }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdName(nameID), value); }
		public Vector4 GetVector(string name) { return p.Get(name, Vector4.zero); }
		public void SetTexture(string name, Texture value) { p.values[name] = value; }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IdName(nameID), value); }
		public Texture GetTexture(string name) { return p.Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 value) { p.values[name + "_ST.offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return p.Get(name + "_ST.offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { p.values[name + "_ST.scale"] = value; }
		public Vector2 GetTextureScale(string name) { return p.Get(name + "_ST.scale", Vector2.one); }
		public void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
		public void CopyPropertiesFromMaterial(Material mat) { foreach (var kv in mat.p.values) p.values[kv.Key] = kv.Value; }
		public void Lerp(Material start, Material end, float t) { color = Color.Lerp(start.color, end.color, t); }
	}

	public class MaterialPropertyBlock
	{
		internal readonly ShaderProperties p = new ShaderProperties();
		public bool isEmpty { get { return p.values.Count == 0; } }
		public void Clear() { p.values.Clear(); }
		public void SetFloat(string name, float value) { p.values[name] = value; }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.IdName(nameID), value); }
		public float GetFloat(string name) { return p.Get(name, 0f); }
		public float GetFloat(int nameID) { return GetFloat(Shader.IdName(nameID)); }
		public void SetColor(string name, Color value) { p.values[name] = value; }
		public void SetColor(int nameID, Color value) { SetColor(Shader.IdName(nameID), value); }
		public Color GetColor(string name) { return p.Get(name, Color.clear); }
		public Color GetColor(int nameID) { return GetColor(Shader.IdName(nameID)); }
		public void SetVector(string name, Vector4 value) { p.values[name] = value; }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdName(nameID), value); }
		public Vector4 GetVector(string name) { return p.Get(name, Vector4.zero); }
		public void SetTexture(string name, Texture value) { p.values[name] = value; }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IdName(nameID), value); }
		internal void CopyTo(MaterialPropertyBlock dest) { dest.p.values.Clear(); foreach (var kv in p.values) dest.p.values[kv.Key] = kv.Value; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
		public Vector2 texelSize { get { return new Vector2(width > 0 ? 1f / width : 0f, height > 0 ? 1f / height : 0f); } }
	}

	public class Texture2D : Texture
	{
		Color[] px;
		public TextureFormat format = TextureFormat.RGBA32;
		Texture2D() : this(0, 0) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; px = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
		public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.px[i] = Color.white; return t; } }
		public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.px[i] = Color.black; return t; } }
		int At(int x, int y) { return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1); }
		public Color GetPixel(int x, int y) { return px.Length == 0 ? Color.clear : px[At(x, y)]; }
		public void SetPixel(int x, int y, Color color) { if (px.Length > 0 && x >= 0 && y >= 0 && x < width && y < height) px[At(x, y)] = color; }
		public Color GetPixelBilinear(float u, float v) { return GetPixel(Mathf.FloorToInt(u * width), Mathf.FloorToInt(v * height)); }
		public Color[] GetPixels() { return (Color[])px.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, px, Math.Min(colors.Length, px.Length)); }
		public Color32[] GetPixels32() { return Array.ConvertAll(px, c => (Color32)c); }
		public void SetPixels32(Color32[] colors) { for (int i = 0; i < colors.Length && i < px.Length; i++) px[i] = colors[i]; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height) { this.width = width; this.height = height; px = new Color[width * height]; return true; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;
		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		public bool Create() { return true; }
		public void Release() { }
		public bool IsCreated() { return true; }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect, textureRect;
		public Vector2 pivot;
		public float pixelsPerUnit = 100f;
		public Vector4 border;
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, textureRect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public Color32[] colors32 = new Color32[0];
		public Bounds bounds;
		public int subMeshCount = 1;
		public bool isReadable = true;
		public Mesh() { }
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		public int vertexCount { get { return verts.Length; } }
		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout) { verts = new Vector3[0]; triangles = new int[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; tangents = new Vector4[0]; }
		public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
		public void SetTriangles(int[] tris, int submesh) { triangles = tris; }
		public void SetTriangles(List<int> tris, int submesh) { triangles = tris.ToArray(); }
		public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else uv2 = uvs.ToArray(); }
		public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
		public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
		public int[] GetTriangles(int submesh) { return triangles; }
		public void MarkDynamic() { }
		public void UploadMeshData(bool markNoLongerReadable) { }
		public void Optimize() { }
		public void RecalculateTangents() { }
		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			Vector3 lo = verts[0], hi = verts[0];
			foreach (var v in verts) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}
		public void RecalculateNormals()
		{
			var n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				var f = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		// Like Unity: reading mesh gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get { if (sharedMesh == null || !owned) { sharedMesh = sharedMesh == null ? new Mesh() : Copy(sharedMesh); owned = true; } return sharedMesh; }
			set { sharedMesh = value; owned = true; }
		}
		bool owned;
		static Mesh Copy(Mesh m)
		{
			var c = new Mesh { name = m.name + " Instance", vertices = m.vertices, triangles = (int[])m.triangles.Clone(), normals = (Vector3[])m.normals.Clone(), uv = (Vector2[])m.uv.Clone(), uv2 = (Vector2[])m.uv2.Clone(), colors = (Color[])m.colors.Clone(), colors32 = (Color32[])m.colors32.Clone(), bounds = m.bounds };
			return c;
		}
	}

	public class Renderer : Component
	{
		bool on = true;
		public virtual bool enabled { get { return on; } set { on = value; } }
		Material[] shared = new Material[0];
		bool instanced;
		readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
		public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
		public bool receiveShadows = true;
		public int sortingOrder, sortingLayerID, lightmapIndex = -1;
		public string sortingLayerName = "Default";
		public ReflectionProbeUsage reflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
		public bool isVisible { get { return on && gameObject != null && gameObject.activeInHierarchy; } }
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; } }
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = value != null ? (Material[])value.Clone() : new Material[0]; instanced = false; } }
		// Like Unity: reading material(s) gives this renderer its own copies.
		public Material material { get { var m = materials; return m.Length > 0 ? m[0] : null; } set { sharedMaterial = value; instanced = true; } }
		public Material[] materials
		{
			get
			{
				if (!instanced) { for (int i = 0; i < shared.Length; i++) if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" }; instanced = true; }
				if (shared.Length == 0) { shared = new[] { new Material((Shader)null) }; instanced = true; }
				return (Material[])shared.Clone();
			}
			set { sharedMaterials = value; instanced = true; }
		}
		public Bounds bounds
		{
			get
			{
				var f = GetComponent<MeshFilter>();
				if (f == null || f.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				var b = f.sharedMesh.bounds;
				var s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(b.center), new Vector3(Mathf.Abs(b.size.x * s.x), Mathf.Abs(b.size.y * s.y), Mathf.Abs(b.size.z * s.z)));
			}
		}
		public void SetPropertyBlock(MaterialPropertyBlock properties) { if (properties != null) properties.CopyTo(block); else block.Clear(); }
		public void GetPropertyBlock(MaterialPropertyBlock dest) { block.CopyTo(dest); }
		public bool HasPropertyBlock() { return !block.isEmpty; }
	}

	public class MeshRenderer : Renderer { public Mesh additionalVertexStreams; }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
		public bool updateWhenOffscreen, skinnedMotionVectors;
		readonly Dictionary<int, float> blend = new Dictionary<int, float>();
		public void SetBlendShapeWeight(int index, float value) { blend[index] = value; }
		public float GetBlendShapeWeight(int index) { float v; return blend.TryGetValue(index, out v) ? v : 0f; }
		public void BakeMesh(Mesh mesh) { }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public Vector2 size = Vector2.one;
		public SpriteDrawMode drawMode;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] pts = new Vector3[2];
		public float startWidth = 1f, endWidth = 1f, widthMultiplier = 1f;
		public Color startColor = Color.white, endColor = Color.white;
		public bool useWorldSpace = true, loop;
		public int numCapVertices, numCornerVertices;
		public LineTextureMode textureMode;
		public Gradient colorGradient;
		public int positionCount { get { return pts.Length; } set { Array.Resize(ref pts, Mathf.Max(0, value)); } }
		[Obsolete] public int numPositions { get { return positionCount; } set { positionCount = value; } }
		[Obsolete] public void SetVertexCount(int count) { positionCount = count; }
		[Obsolete] public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		[Obsolete] public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetPosition(int index, Vector3 position) { pts[index] = position; }
		public Vector3 GetPosition(int index) { return pts[index]; }
		public void SetPositions(Vector3[] positions) { Array.Copy(positions, pts, Math.Min(positions.Length, pts.Length)); }
		public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, pts.Length); Array.Copy(pts, positions, n); return n; }
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f, startWidth = 1f, endWidth = 1f, widthMultiplier = 1f, minVertexDistance = 0.1f;
		public Color startColor = Color.white, endColor = Color.white;
		public bool emitting = true, autodestruct;
		public Gradient colorGradient;
		public int positionCount { get { return 0; } }
		public void Clear() { }
	}

	public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f, lineSpacing = 1f, offsetZ;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Font font;
		public FontStyle fontStyle;
		public bool richText = true;
	}
	public enum TextAlignment { Left, Center, Right }

	public class LODGroup : Component
	{
		LOD[] lods = new LOD[0];
		public bool enabled = true, animateCrossFading;
		public int lodCount { get { return lods.Length; } }
		public LOD[] GetLODs() { return (LOD[])lods.Clone(); }
		public void SetLODs(LOD[] value) { lods = (LOD[])value.Clone(); }
		public void RecalculateBounds() { }
		public void ForceLOD(int index) { }
	}
	public struct LOD
	{
		public float screenRelativeTransitionHeight, fadeTransitionWidth;
		public Renderer[] renderers;
		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers) { this.screenRelativeTransitionHeight = screenRelativeTransitionHeight; this.renderers = renderers; fadeTransitionWidth = 0f; }
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f, range = 10f, spotAngle = 30f, shadowStrength = 1f, shadowBias = 0.05f, shadowNormalBias = 0.4f, bounceIntensity = 1f;
		public LightShadows shadows;
		public int cullingMask = -1;
		public Texture cookie;
		public Flare flare;
		public LightRenderMode renderMode;
	}
	public enum LightRenderMode { Auto, ForcePixel, ForceVertex }
	public class Flare : Object { }

	public class LensFlare : Behaviour
	{
		public float brightness = 1f, fadeSpeed = 3f;
		public Color color = Color.white;
		public Flare flare;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Color fogColor = Color.gray, ambientLight = Color.gray, ambientSkyColor = Color.gray, ambientEquatorColor = Color.gray, ambientGroundColor = Color.gray;
		public static float fogDensity = 0.01f, fogStartDistance, fogEndDistance = 300f, ambientIntensity = 1f, reflectionIntensity = 1f, haloStrength, flareStrength = 1f;
		public static Material skybox;
		public static Light sun;
		public static AmbientMode ambientMode;
		public static Texture customReflection;
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		public static int antiAliasing, pixelLightCount = 4, vSyncCount = 1, shadowCascades = 4, masterTextureLimit, maximumLODLevel, particleRaycastBudget = 256;
		public static ShadowQuality shadows = ShadowQuality.All;
		public static ShadowResolution shadowResolution = ShadowResolution.Medium;
		public static float shadowDistance = 40f, lodBias = 1f;
		public static bool softParticles, realtimeReflectionProbes = true, billboardsFaceCameraPosition;
		public static AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.Enable;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
		public static void IncreaseLevel(bool applyExpensiveChanges = false) { SetQualityLevel(level + 1); }
		public static void DecreaseLevel(bool applyExpensiveChanges = false) { SetQualityLevel(level - 1); }
	}
	public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static int graphicsShaderLevel { get { return 50; } }
		public static int systemMemorySize { get { return 8192; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int maxTextureSize { get { return 8192; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsShadows { get { return true; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsVibration { get { return false; } }
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
	}

	public class Terrain : Behaviour
	{
		public static Terrain activeTerrain;
		public static Terrain[] activeTerrains { get { return (Terrain[])FindObjectsOfType(typeof(Terrain)); } }
		public TerrainData terrainData;
		public bool drawTreesAndFoliage = true, drawHeightmap = true;
		public float detailObjectDistance = 80f, detailObjectDensity = 1f, treeDistance = 5000f, treeBillboardDistance = 50f, basemapDistance = 1000f, heightmapPixelError = 5f;
		public int heightmapMaximumLOD;
		public Material materialTemplate;
		void OnEnable() { if (activeTerrain == null) activeTerrain = this; }
		// The height of the terrain under a world position, relative to the terrain's own position.
		public float SampleHeight(Vector3 worldPosition)
		{
			if (terrainData == null) return 0f;
			var l = worldPosition - transform.position;
			return terrainData.GetInterpolatedHeight(terrainData.size.x > 0 ? l.x / terrainData.size.x : 0f, terrainData.size.z > 0 ? l.z / terrainData.size.z : 0f);
		}
		public Vector3 GetPosition() { return transform.position; }
		public void Flush() { }
	}

	public class TerrainData : Object
	{
		float[,] h = new float[1, 1];
		public Vector3 size = new Vector3(1000f, 600f, 1000f);
		public int heightmapResolution { get { return h.GetLength(0); } set { h = new float[value, value]; } }
		public int heightmapWidth { get { return h.GetLength(1); } }
		public int heightmapHeight { get { return h.GetLength(0); } }
		public int alphamapResolution = 512, detailResolution = 1024;
		// Heights are kept as 0..1 of size.y, indexed [y, x] as in Unity.
		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			var r = new float[height, width];
			for (int y = 0; y < height; y++) for (int x = 0; x < width; x++) r[y, x] = h[yBase + y, xBase + x];
			return r;
		}
		public void SetHeights(int xBase, int yBase, float[,] heights)
		{
			for (int y = 0; y < heights.GetLength(0); y++) for (int x = 0; x < heights.GetLength(1); x++) h[yBase + y, xBase + x] = heights[y, x];
		}
		public float GetHeight(int x, int y) { return h[Mathf.Clamp(y, 0, h.GetLength(0) - 1), Mathf.Clamp(x, 0, h.GetLength(1) - 1)] * size.y; }
		public float GetInterpolatedHeight(float x, float y)
		{
			int n = h.GetLength(0) - 1;
			if (n <= 0) return h[0, 0] * size.y;
			float fx = Mathf.Clamp01(x) * n, fy = Mathf.Clamp01(y) * n;
			int x0 = Mathf.Min((int)fx, n - 1), y0 = Mathf.Min((int)fy, n - 1);
			float tx = fx - x0, ty = fy - y0;
			float a = Mathf.Lerp(h[y0, x0], h[y0, x0 + 1], tx), b = Mathf.Lerp(h[y0 + 1, x0], h[y0 + 1, x0 + 1], tx);
			return Mathf.Lerp(a, b, ty) * size.y;
		}
	}

	public class ReflectionProbe : Behaviour
	{
		public ReflectionProbeMode mode;
		public ReflectionProbeRefreshMode refreshMode;
		public float intensity = 1f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public int importance = 1, resolution = 128, cullingMask = -1, renderCount;
		public Vector3 size = new Vector3(10f, 10f, 10f), center;
		public Texture customBakedTexture;
		public bool boxProjection, hdr = true;
		// Nothing is rendered: only counts the requests.
		public int RenderProbe() { return ++renderCount; }
		public int RenderProbe(RenderTexture targetTexture) { return ++renderCount; }
		public bool IsFinishedRendering(int renderId) { return true; }
	}

	public class Projector : Behaviour
	{
		public Material material;
		public float nearClipPlane = 0.1f, farClipPlane = 100f, fieldOfView = 60f, aspectRatio = 1f, orthographicSize = 10f;
		public bool orthographic;
		public int ignoreLayers;
	}

	public class Skybox : Behaviour { public Material material; }

	public class Cloth : Component
	{
		public bool enabled = true, useGravity = true;
		public float damping, stretchingStiffness = 1f, bendingStiffness = 1f, worldVelocityScale = 0.5f, worldAccelerationScale = 1f;
		public Vector3 externalAcceleration, randomAcceleration;
		public void ClearTransformMotion() { }
	}

	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		public GradientMode mode;
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
		public Color Evaluate(float time)
		{
			Color c = Key(colorKeys.Length, i => colorKeys[i].time, i => colorKeys[i].color, time, Color.white);
			Color a = Key(alphaKeys.Length, i => alphaKeys[i].time, i => new Color(0f, 0f, 0f, alphaKeys[i].alpha), time, Color.white);
			return new Color(c.r, c.g, c.b, a.a);
		}
		Color Key(int n, Func<int, float> t, Func<int, Color> v, float time, Color fallback)
		{
			if (n == 0) return fallback;
			if (time <= t(0)) return v(0);
			for (int i = 1; i < n; i++)
				if (time <= t(i)) return mode == GradientMode.Fixed ? v(i) : Color.Lerp(v(i - 1), v(i), (time - t(i - 1)) / Mathf.Max(1e-6f, t(i) - t(i - 1)));
			return v(n - 1);
		}
	}
	public enum GradientMode { Blend, Fixed }
	[Serializable] public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }
	[Serializable] public struct GradientAlphaKey { public float alpha, time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }
}
