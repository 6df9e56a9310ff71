// Stands in for the Unity engine: Camera as a pinhole over Screen.width x Screen.height (draws nothing), and GUIUtility's copy buffer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, orthographicSize = 5f;
		public bool orthographic;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public TransparencySortMode transparencySortMode;
		Rect viewport = new Rect(0, 0, 1, 1);
		float fixedAspect = -1f;

		/// <summary>
		/// Empty in this stub; in Unity this call makes the given camera the current one.
		/// </summary>
		public static void SetupCurrent(Camera cur) { }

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
	}

	public static class GUIUtility
	{
		/// <summary>
		/// In this stub the buffer is only held in memory; Unity's reads and writes the system
		/// clipboard.
		/// </summary>
		public static string systemCopyBuffer { get; set; } = "";
	}
}
