// Stand-in for the engine's physics, boxes only: colliders are axis-aligned unit boxes around the object's
// world position scaled by its world scale; raycasts against them, and OnTriggerEnter when a trigger starts
// overlapping another collider and one of the two carries a Rigidbody (on itself or a parent).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		internal bool InPlay { get { return enabled && !destroyed && gameObject.live; } }
		internal Vector3 Min { get { return transform.position - Extents; } }
		internal Vector3 Max { get { return transform.position + Extents; } }
		Vector3 Extents {
			get { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f; }
		}
		internal Rigidbody Body {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					var r = t.gameObject.rigidbody;
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider { }

	public class Rigidbody : Component { }

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders() {
			return Engine.Live().SelectMany(o => o.components.OfType<Collider>()).Where(c => c.InPlay).ToList();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) {
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			foreach (var c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				// A ray whose origin is inside a box gets t = 0 from Slab and counts as a hit at
				// distance 0 here, whereas Unity's raycasts skip colliders that contain the
				// origin.
				if (Slab(origin, d, c.Min, c.Max, out t) && t <= distance)
					hits.Add(new RaycastHit { collider = c, distance = t, point = origin + d * t });
			}
			// Hits are sorted nearest first in this stub, while Unity's RaycastAll gives no
			// guaranteed order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) {
			return RaycastAll(origin, direction, distance, layerMask).Length > 0;
		}

		static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t) {
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(ds[i]) < 1e-9f) {
					if (os[i] < mins[i] || os[i] > maxs[i]) { t = 0; return false; }
					continue;
				}
				float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
				near = Mathf.Max(near, Mathf.Min(a, b));
				far = Mathf.Min(far, Mathf.Max(a, b));
			}
			t = Mathf.Max(near, 0);
			return near <= far && far >= 0;
		}

		static bool Overlap(Collider a, Collider b) {
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		/// <summary>Run once a frame by the engine, after Update.</summary>
		internal static void CheckTriggers() {
			var all = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in all) {
				Rigidbody body = a.Body;
				if (body == null) continue;
				foreach (var b in all) {
					if (a == b || b.Body == body || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
					var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					if (!now.Add(pair) || touching.Contains(pair)) continue;
					Enter(a.gameObject, b);
					Enter(b.gameObject, a);
				}
			}
			touching = now;
		}

		static void Enter(GameObject go, Collider other) {
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
				if (mb.isLive && !Engine.Send(mb, "OnTriggerEnter", other)) Engine.Send(mb, "OnTriggerEnter");
		}
	}
}
