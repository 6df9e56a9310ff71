// Stands in for the Unity engine: renderers, materials, lights, terrain and render settings as plain state (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
	}

	public class MaterialPropertyBlock
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) { floats[name] = value; }
		internal void CopyTo(MaterialPropertyBlock dest) { dest.floats.Clear(); foreach (var kv in floats) dest.floats[kv.Key] = kv.Value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
		// No cameras cull: a renderer is seen while it is enabled on an active object.
		public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public Material material { get { if (mat == null) mat = new Material(); return mat; } }
		public void SetPropertyBlock(MaterialPropertyBlock properties) { properties.CopyTo(block); }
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

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;
		// The height under a world point, relative to the terrain's position (0 without data or outside).
		public float SampleHeight(Vector3 worldPosition)
		{
			if (terrainData == null) return 0f;
			var l = worldPosition - transform.position;
			Vector3 s = terrainData.size;
			if (s.x <= 0f || s.z <= 0f || l.x < 0f || l.z < 0f || l.x > s.x || l.z > s.z) return 0f;
			return terrainData.GetInterpolatedHeight(l.x / s.x, l.z / s.z);
		}
	}

	// Heights as 0..1 of size.y on a square grid of heightmapResolution samples (row y, column x).
	public class TerrainData : Object
	{
		float[] h = new float[1];
		int res = 1;
		public Vector3 size = new Vector3(1000f, 600f, 1000f);
		public int heightmapResolution { get { return res; } set { res = Mathf.Max(1, value); h = new float[res * res]; } }
		float At(int x, int y) { return h[Mathf.Clamp(y, 0, res - 1) * res + Mathf.Clamp(x, 0, res - 1)]; }
		public void SetHeights(int xBase, int yBase, float[,] heights)
		{
			for (int y = 0; y < heights.GetLength(0); y++)
				for (int x = 0; x < heights.GetLength(1); x++) h[(yBase + y) * res + xBase + x] = heights[y, x];
		}
		// Bilinear between the four samples around (x, y) given as 0..1 of the size.
		public float GetInterpolatedHeight(float x, float y)
		{
			float fx = Mathf.Clamp01(x) * (res - 1), fy = Mathf.Clamp01(y) * (res - 1);
			int x0 = (int)fx, y0 = (int)fy;
			float a = Mathf.Lerp(At(x0, y0), At(x0 + 1, y0), fx - x0), b = Mathf.Lerp(At(x0, y0 + 1), At(x0 + 1, y0 + 1), fx - x0);
			return Mathf.Lerp(a, b, fy - y0) * size.y;
		}
	}

	public class ReflectionProbe : Behaviour { }

	public class Cloth : Component
	{
		public bool enabled = true;
	}
}
