// Stands in for the Unity engine: renderers, materials, lights, terrain and render settings as plain state (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class RenderTexture : Texture { }
	public class Mesh : Object { }
	public class Sprite : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Color color = Color.white;
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
	}

	public class MaterialPropertyBlock
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		internal void CopyTo(MaterialPropertyBlock dest) { dest.floats.Clear(); foreach (var kv in floats) dest.floats[kv.Key] = kv.Value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
		// No cameras cull: a renderer is seen while it is enabled on an active object.
		public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public Material material { get { if (mat == null) mat = new Material(); return mat; } set { mat = value; } }
		public void SetPropertyBlock(MaterialPropertyBlock properties) { properties.CopyTo(block); }
		public void GetPropertyBlock(MaterialPropertyBlock dest) { block.CopyTo(dest); }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f, range = 10f, shadowBias = 0.05f;
		public LightShadows shadows;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = Color.gray, ambientLight = Color.gray;
		public static float fogDensity = 0.01f;
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
		public static float shadowDistance = 40f;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
	}

	// A flat terrain: its height under any point is 0 (relative to the terrain's own position).
	public class Terrain : Behaviour
	{
		public float SampleHeight(Vector3 worldPosition) { return 0f; }
	}

	public class ReflectionProbe : Behaviour { }

	public class Cloth : Component
	{
		public bool enabled = true;
	}
}
