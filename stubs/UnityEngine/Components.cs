// Stand-in for the Unity engine (not the engine itself): camera projections, sphere colliders,
// rigidbodies under gravity, renderers as boxes, and sounds printed as `sound: NAME`.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Component
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60;

		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		/// <summary>
		/// This gives the first camera found, whatever its tag, unlike Unity, which returns the
		/// first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(); } }

		/// <summary>
		/// Half the view's height at depth z.
		/// </summary>
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(p.z);
			return new Vector3((p.x / (h * aspect) + 1) * pixelWidth / 2, (p.y / h + 1) * pixelHeight / 2, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 p = new Vector3((position.x * 2 / pixelWidth - 1) * h * aspect, (position.y * 2 / pixelHeight - 1) * h, position.z);
			return transform.position + transform.rotation * p;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, 0.3f));
			return new Ray(near, ScreenToWorldPoint(new Vector3(position.x, position.y, 1.3f)) - near);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) { return ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
	}

	public class Collider : Component
	{
		/// <summary>
		/// A collider that is not a sphere has radius 0 here, so rays and contacts treat it as a
		/// single point, unlike Unity's shaped colliders.
		/// </summary>
		internal virtual float Radius { get { return 0; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 toCenter = transform.position - ray.origin;
			float along = Vector3.Dot(toCenter, ray.direction);
			float inside = Radius * Radius - (Vector3.Dot(toCenter, toCenter) - along * along);
			if (inside < 0) return false;
			float d = along - Mathf.Sqrt(inside);
			if (d < 0) d = along + Mathf.Sqrt(inside);
			if (d < 0 || d > distance) return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float Radius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Rigidbody, Collider)> touching = new HashSet<(Rigidbody, Collider)>();

		/// <summary>
		/// The nearest active collider on the ray.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = Mathf.Infinity };
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				RaycastHit hit;
				if (c.Raycast(ray, out hit, hitInfo.distance)) hitInfo = hit;
			}
			return hitInfo.collider != null;
		}

		/// <summary>
		/// Moves every active rigidbody, then tells each one whose sphere starts to touch another
		/// collider.
		/// </summary>
		internal static void Step()
		{
			// In this stub bodies never bounce or stop, and only the moving body receives
			// OnCollisionEnter, with no Stay or Exit. Unity resolves the contact and messages both
			// objects.
			Object[] colliders = Object.FindObjectsOfType(typeof(Collider));
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				if (body.useGravity) body.velocity += gravity * Time.deltaTime;
				body.position += body.velocity * Time.deltaTime;
				Collider own = body.collider;
				if (own == null) continue;
				foreach (Collider other in colliders.Cast<Collider>().Where(c => c.gameObject != body.gameObject))
				{
					bool near = (other.transform.position - body.position).magnitude <= own.Radius + other.Radius;
					if (near && touching.Add((body, other)))
					{
						Rigidbody otherBody = other.rigidbody;
						Vector3 relative = body.velocity - (otherBody != null ? otherBody.velocity : Vector3.zero);
						Collision collision = new Collision { gameObject = other.gameObject, relativeVelocity = relative };
						foreach (MonoBehaviour b in body.gameObject.components.OfType<MonoBehaviour>())
							b.Send("OnCollisionEnter", collision);
					}
					else if (!near) touching.Remove((body, other));
				}
			}
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public Vector3 velocity, angularVelocity;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	/// <summary>
	/// Drawn as a box: a unit cube at its position, scaled by the object's lossy scale.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;

		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth, endWidth;

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play() { PlayOneShot(clip); }
		/// <summary>
		/// Stop does nothing in this stub, whereas Unity halts the playing clip.
		/// </summary>
		public void Stop() { }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Console.WriteLine("sound: " + clip.name); }
	}
}
