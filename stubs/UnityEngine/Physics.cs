// Stand-in for the Unity engine's physics queries: Physics.Raycast against the scene's box colliders,
// which are axis-aligned (center and size in world units, rotation and scale ignored). As in the engine,
// a collider that holds the ray's origin is not hit.
namespace UnityEngine
{
	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>Finds the nearest box collider on a layer in layerMask along the ray, within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			var dir = direction.normalized;
			foreach (var gameObject in GameObject._scene)
			{
				if (!gameObject.activeSelf || (layerMask & (1 << gameObject.layer)) == 0)
				{
					continue;
				}
				foreach (var box in gameObject.GetComponents<BoxCollider>())
				{
					float distance;
					int axis;
					if (Intersect(origin, dir, box.transform.position + box.center, box.size / 2f, out distance, out axis)
						&& distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance))
					{
						var normal = Vector3.zero;
						var sign = Axis(dir, axis) > 0 ? -1f : 1f;
						if (axis == 0) normal.x = sign; else if (axis == 1) normal.y = sign; else normal.z = sign;
						hitInfo = new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance, collider = box };
					}
				}
			}
			return hitInfo.collider != null;
		}

		private static float Axis(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}

		// Slab test; the ray enters the box at distance along the face across the given axis.
		private static bool Intersect(Vector3 origin, Vector3 dir, Vector3 center, Vector3 extents, out float distance, out int axis)
		{
			var near = float.NegativeInfinity;
			var far = float.PositiveInfinity;
			axis = 0;
			for (var i = 0; i < 3; i++)
			{
				var o = Axis(origin, i) - Axis(center, i);
				var d = Axis(dir, i);
				var e = Axis(extents, i);
				if (d == 0)
				{
					if (o < -e || o > e)
					{
						near = float.PositiveInfinity;
					}
					continue;
				}
				var t1 = (-e - o) / d;
				var t2 = (e - o) / d;
				if (t1 > t2)
				{
					var swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > near)
				{
					near = t1;
					axis = i;
				}
				far = t2 < far ? t2 : far;
			}
			distance = near;
			return near >= 0 && near <= far && !float.IsInfinity(near);
		}
	}
}
