// Stand-in for the Unity engine's physics queries and camera, in the xy plane: z and rotation are
// ignored. Unity can't be had here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The world box: position plus center times the world scale, size times its absolute value.
		/// </summary>
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + Vector3.Scale(center, s),
					new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}

		internal Bounds box;
	}

	/// <summary>
	/// Data only: Unity's 3D queries ignore 2D colliders too.
	/// </summary>
	public class BoxCollider2D : Behaviour {
		public Vector2 size = new Vector2(1, 1);
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics {
		/// <summary>
		/// Enabled box colliders of active objects, with their world boxes worked out.
		/// </summary>
		internal static BoxCollider[] Colliders() {
			BoxCollider[] boxes = Engine.Live().SelectMany(go => go.components.OfType<BoxCollider>()).Where(b => b.enabled).ToArray();
			foreach (BoxCollider b in boxes) {
				b.box = b.bounds;
			}
			return boxes;
		}

		static bool Holds(Bounds b, Vector3 p) {
			return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
		}

		/// <summary>
		/// Hits the box under the ray's xy point whose near face is nearest to the camera (smallest min z).
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			BoxCollider hit = Colliders().Where(b => Holds(b.box, ray.origin)).OrderBy(b => b.box.min.z).FirstOrDefault();
			hitInfo = new RaycastHit { collider = hit };
			return hit != null;
		}

		/// <summary>
		/// The first box along the segment whose object's layer is in the mask; a box that holds the
		/// start point, edges included, is not hit.
		/// </summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) {
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (BoxCollider b in Colliders()) {
				float t;
				if ((layerMask & 1 << b.gameObject.layer) != 0 && !Holds(b.box, start) && Enters(b.box, start, end, out t) && t < best) {
					best = t;
					hitInfo.collider = b;
				}
			}
			// In the xy plane, as the stand-in ignores z.
			hitInfo.distance = best * (float)Math.Sqrt((end.x - start.x) * (end.x - start.x) + (end.y - start.y) * (end.y - start.y));
			return hitInfo.collider != null;
		}

		static bool Enters(Bounds b, Vector3 start, Vector3 end, out float t) {
			float from = 0, to = 1;
			t = 0;
			for (int axis = 0; axis < 2; axis++) {
				float s = axis == 0 ? start.x : start.y, d = (axis == 0 ? end.x : end.y) - s;
				float min = axis == 0 ? b.min.x : b.min.y, max = axis == 0 ? b.max.x : b.max.y;
				if (d == 0) {
					if (s < min || s > max) {
						return false;
					}
					continue;
				}
				float near = (min - s) / d, far = (max - s) / d;
				if (near > far) {
					float swap = near;
					near = far;
					far = swap;
				}
				from = Math.Max(from, near);
				to = Math.Min(to, far);
				if (from > to) {
					return false;
				}
			}
			t = from;
			return true;
		}
	}

	/// <summary>
	/// An orthographic camera looking along +z; it shows 2 x orthographicSize world units of height.
	/// </summary>
	public class Camera : Behaviour {
		public float orthographicSize = 240;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// The first active camera tagged "MainCamera".
		/// </summary>
		public static Camera main {
			get { return Engine.Live().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float height = 2 * orthographicSize, width = height * aspect;
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (position.x / Screen.width - 0.5f) * width, c.y + (position.y / Screen.height - 0.5f) * height, c.z),
				new Vector3(0, 0, 1));
		}
	}
}
