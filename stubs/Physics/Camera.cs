// Stand-in for the Unity engine (not Unity's code): Camera (perspective and orthographic projection, Camera.main,
// OnRenderImage calls) and TransparencySortMode.
using System.Linq;

namespace UnityEngine
{
	public enum TransparencySortMode
	{
		Default = 0,
		Perspective = 1,
		Orthographic = 2
	}

	public class Camera : Behaviour
	{
		internal float nearClipPlane = 0.3f;

		public float fieldOfView { get; set; } = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public float farClipPlane { get; set; } = 1000f;
		public TransparencySortMode transparencySortMode { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>Enabled cameras of active objects.</summary>
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); } }

		/// <summary>Half the view height at the given distance in front of the camera.</summary>
		private float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		/// <summary>Viewport position (0..1 across the screen) at a distance along the view direction, in world space.</summary>
		internal Vector3 ViewportToWorld(float viewportX, float viewportY, float distance)
		{
			float halfHeight = HalfHeight(distance);
			Vector3 local = new Vector3((viewportX * 2f - 1f) * halfHeight * aspect, (viewportY * 2f - 1f) * halfHeight, distance);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = HalfHeight(local.z);
			return new Vector3((local.x / (halfHeight * aspect) + 1f) * 0.5f * pixelWidth, (local.y / halfHeight + 1f) * 0.5f * pixelHeight, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorld(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		/// <summary>A ray from the near plane through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorld(position.x / pixelWidth, position.y / pixelHeight, nearClipPlane);
			return new Ray(origin, orthographic ? transform.rotation * Vector3.forward : origin - transform.position);
		}

		/// <summary>Called by the frame loop once per frame: OnRenderImage(blank, blank) on each enabled behaviour of each
		/// enabled camera's object, lowest depth first.</summary>
		internal static void RenderAll()
		{
			foreach (Camera camera in allCameras.OrderBy(c => c.depth))
				foreach (Component component in camera.gameObject.GetComponents<Component>())
					if (camera && camera.enabled && Player.Live(camera.gameObject) && component is Behaviour behaviour && behaviour && behaviour.enabled
						&& Player.Method(component.GetType(), "OnRenderImage", 2) != null)
						Player.Send(component, "OnRenderImage", new RenderTexture(camera.pixelWidth, camera.pixelHeight, 24, RenderTextureFormat.ARGB32), new RenderTexture(camera.pixelWidth, camera.pixelHeight, 24, RenderTextureFormat.ARGB32));
		}
	}
}
