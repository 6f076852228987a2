// Stand-in for the Unity engine (UnityEngine): Camera (orthographic projection maths).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float depth;
		public int cullingMask = -1;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float nearClipPlane = 0.3f;

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float aspect { get { Rect r = pixelRect; return r.height > 0 ? r.width / r.height : 1f; } }

		// Screen pixels (x, y) and distance z in front of the camera -> world.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// This always uses the orthographic projection, even when orthographic is false,
			// unlike Unity, which projects in perspective then.
			Rect r = pixelRect;
			float lx = ((p.x - r.x) / r.width * 2f - 1f) * orthographicSize * aspect;
			float ly = ((p.y - r.y) / r.height * 2f - 1f) * orthographicSize;
			return transform.position + transform.rotation * new Vector3(lx, ly, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(r.x + (l.x / (orthographicSize * aspect) + 1f) * 0.5f * r.width,
				r.y + (l.y / orthographicSize + 1f) * 0.5f * r.height, l.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * Vector3.forward);
		}
	}
}
