// Stand-in for UnityEngine.Camera: a pinhole camera on the fixed screen for rays and point conversions; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2 }

	public class Camera : Behaviour
	{
		Matrix4x4? _projection;

		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public TransparencySortMode transparencySortMode { get; set; }
		public int eventMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		// Normalized viewport rect on the screen
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		/// <summary>
		/// This is always sized from Screen, even with a targetTexture set, where Unity sizes the
		/// viewport from the texture.
		/// </summary>
		Rect PixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		public float aspect => PixelRect.height > 0f ? PixelRect.width / PixelRect.height : 1f;

		// The enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.tag == "MainCamera")
						return c;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Object o in FindAll(typeof(Camera), false))
					if (((Camera)o).enabled)
						list.Add((Camera)o);
				return list.ToArray();
			}
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (_projection.HasValue)
					return _projection.Value;
				if (!orthographic)
					return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
				float w = orthographicSize * aspect;
				return Matrix4x4.Ortho(-w, w, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
			}
			set => _projection = value;
		}

		public void ResetProjectionMatrix() => _projection = null;
		/// <summary>
		/// This draws nothing, unlike Unity's Render, which renders the camera once.
		/// </summary>
		public void Render() { }

		float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);

		// Camera-space point (x right, y up, z forward) at viewport (vx, vy) and depth z
		Vector3 ViewportToLocal(float vx, float vy, float z)
		{
			float sx = vx * 2f - 1f, sy = vy * 2f - 1f;
			if (orthographic)
				return new Vector3(sx * orthographicSize * aspect, sy * orthographicSize, z);
			return new Vector3(sx * TanHalf * aspect * z, sy * TanHalf * z, z);
		}

		Vector3 ScreenToViewport(Vector3 p)
		{
			Rect r = PixelRect;
			return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToViewport(position);
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
			=> transform.position + transform.rotation * ViewportToLocal(position.x, position.y, position.z);

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hw = orthographic ? orthographicSize * aspect : TanHalf * aspect * local.z;
			float hh = orthographic ? orthographicSize : TanHalf * local.z;
			return new Vector3(local.x / hw * 0.5f + 0.5f, local.y / hh * 0.5f + 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = PixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
	}
}
