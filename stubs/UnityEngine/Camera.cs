// Stands in for the Unity engine: Camera as a pinhole over Screen.width x Screen.height (draws nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public bool orthographic;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public TransparencySortMode transparencySortMode;
		Rect viewport = new Rect(0, 0, 1, 1);
		float fixedAspect = -1f;

		public static Camera current;
		public static void SetupCurrent(Camera cur) { current = cur; }

		/// <summary>Normalized viewport, clamped to 0..1 as Unity does.</summary>
		public Rect rect
		{
			get { return viewport; }
			set
			{
				float x0 = Mathf.Clamp01(value.xMin), y0 = Mathf.Clamp01(value.yMin), x1 = Mathf.Clamp01(value.xMax), y1 = Mathf.Clamp01(value.yMax);
				viewport = Rect.MinMaxRect(x0, y0, x1, y1);
			}
		}
		public Rect pixelRect
		{
			get { return new Rect(viewport.x * Screen.width, viewport.y * Screen.height, viewport.width * Screen.width, viewport.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float aspect
		{
			get { if (fixedAspect > 0f) return fixedAspect; var p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
			set { fixedAspect = value; }
		}
		public void ResetAspect() { fixedAspect = -1f; }

		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		Vector3 LocalAt(float vx, float vy, float z)
		{
			float sx = orthographic ? orthographicSize * aspect : TanHalf * aspect * z, sy = orthographic ? orthographicSize : TanHalf * z;
			return new Vector3((2f * vx - 1f) * sx, (2f * vy - 1f) * sy, z);
		}
		public Ray ViewportPointToRay(Vector3 pos)
		{
			var t = transform;
			var near = LocalAt(pos.x, pos.y, nearClipPlane);
			var dir = orthographic ? Vector3.forward : LocalAt(pos.x, pos.y, 1f);
			return new Ray(t.position + t.rotation * near, t.rotation * dir);
		}
		public Ray ScreenPointToRay(Vector3 pos) { return ViewportPointToRay(ScreenToViewportPoint(pos)); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { var r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v) { var t = transform; return t.position + t.rotation * LocalAt(v.x, v.y, v.z); }
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			var t = transform;
			var l = Quaternion.Inverse(t.rotation) * (w - t.position);
			float sx = orthographic ? orthographicSize * aspect : TanHalf * aspect * l.z, sy = orthographic ? orthographicSize : TanHalf * l.z;
			if (Math.Abs(sx) < 1e-9f || Math.Abs(sy) < 1e-9f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3((l.x / sx + 1f) * 0.5f, (l.y / sy + 1f) * 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = "";
	}
}
