// Stand-in for the engine's cameras and physics raycast: screen/world conversion from the camera's
// transform, and a ray against the enabled box colliders of active objects.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public bool orthographic;

		public float orthographicSize = 5f;

		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public float fov
		{
			get { return fieldOfView; }
			set { fieldOfView = value; }
		}

		private float aspect
		{
			get { return Screen.width * rect.width / (Screen.height * rect.height); }
		}

		// Half the view's height at distance 1 (perspective) or in world units (orthographic).
		private float halfHeight
		{
			get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0); }
		}

		// Screen position to view offsets in -1..1 across the camera's rect.
		private Vector2 ToView(Vector3 p)
		{
			return new Vector2((p.x - rect.x * Screen.width) / (rect.width * Screen.width) * 2f - 1f, (p.y - rect.y * Screen.height) / (rect.height * Screen.height) * 2f - 1f);
		}

		private Vector3 Offset(Vector3 position)
		{
			Vector2 v = ToView(position);
			return transform.right * (v.x * halfHeight * aspect) + transform.up * (v.y * halfHeight);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 offset = Offset(position);
			// In perspective, the ray here starts at the camera's position. Unity's ray starts on
			// the near clip plane.
			return orthographic ? new Ray(transform.position + offset, transform.forward) : new Ray(transform.position, transform.forward + offset);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 offset = Offset(position);
			return orthographic ? transform.position + offset + transform.forward * position.z : transform.position + (transform.forward + offset) * position.z;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = position - transform.position;
			float depth = Vector3.Dot(local, transform.forward);
			float scale = orthographic ? 1f : depth;
			float vx = Vector3.Dot(local, transform.right) / (scale * halfHeight * aspect);
			float vy = Vector3.Dot(local, transform.up) / (scale * halfHeight);
			return new Vector3(rect.x * Screen.width + (vx + 1f) * 0.5f * rect.width * Screen.width, rect.y * Screen.height + (vy + 1f) * 0.5f * rect.height * Screen.height, depth);
		}
	}

	public struct Ray
	{
		public Vector3 origin;

		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;

		public float distance;

		public Collider collider;

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			float best = maxDistance;
			// Only box colliders are tested here. Unity tests colliders of every shape.
			foreach (BoxCollider box in Host.All().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components.OfType<BoxCollider>()))
			{
				if (!box.enabled || box.destroyed)
				{
					continue;
				}
				// In the box's own space the ray stays straight; one unit along `dir` is one world unit.
				Vector3 o = box.transform.InverseTransformPoint(ray.origin);
				Vector3 dir = box.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
				// Because enter starts at 0, a ray whose origin lies inside a box hits it at
				// distance 0 here. Unity does not detect a collider that contains the ray's
				// origin.
				float enter = 0f, exit = best;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float min = Get(box.center, axis) - Math.Abs(Get(box.size, axis)) / 2f, max = min + Math.Abs(Get(box.size, axis));
					float oa = Get(o, axis), da = Get(dir, axis);
					if (Math.Abs(da) < 1e-9f)
					{
						miss = oa < min || oa > max;
						continue;
					}
					float t1 = (min - oa) / da, t2 = (max - oa) / da;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
					miss = enter > exit;
				}
				if (!miss && enter <= best)
				{
					best = enter;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, distance = enter, collider = box };
				}
			}
			return hitInfo.collider != null;
		}

		private static float Get(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}
	}
}
