// Stand-in for UnityEngine.Camera: nothing is drawn, but it holds its settings and converts
// between world, viewport and screen points (perspective or orthographic) as Unity's does,
// over the whole Screen. Camera.main is the first enabled camera on an active object tagged
// "MainCamera".
using System.Linq;

namespace UnityEngine
{
	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public TransparencySortMode transparencySortMode;

		public static Camera main
		{
			get
			{
				return World.AllComponents().OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
			}
		}

		float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		/// <summary>Half the view's width and height at the given distance in front of the camera.</summary>
		Vector2 HalfExtents(float distance)
		{
			float h = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfExtents(local.z);
			if (half.x == 0f || half.y == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(0.5f + local.x / half.x * 0.5f, 0.5f + local.y / half.y * 0.5f, local.z);
		}

		Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtents(position.z);
			var local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(Screen.width == 0 ? 0f : position.x / Screen.width, Screen.height == 0 ? 0f : position.y / Screen.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		/// <summary>The point z units in front of the camera at the given screen position.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}
	}
}
