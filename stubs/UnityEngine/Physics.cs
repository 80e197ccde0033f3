// A stand-in for the Unity engine, written for this project: box colliders in world space, Physics.Raycast
// against them, and trigger enter/exit messages between overlapping colliders, checked once per frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		static long s_NextId;
		[NonSerialized] internal readonly long m_Id = ++s_NextId;

		public bool enabled = true;
		public bool isTrigger;

		// The collider as an oriented box in world space.
		internal virtual bool GetBox(out Vector3 center, out Quaternion rotation, out Vector3 extents)
		{
			center = default;
			rotation = default;
			extents = default;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool GetBox(out Vector3 c, out Quaternion rotation, out Vector3 extents)
		{
			Transform t = transform;
			c = t.TransformPoint(center);
			rotation = t.rotation;
			Vector3 s = Vector3.Scale(size, t.lossyScale) * 0.5f;
			extents = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			return true;
		}
	}

	public static class Physics
	{
		/// <summary>Every layer but 2 ("Ignore Raycast").</summary>
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
			Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
			Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

		/// <summary>
		/// The nearest enabled collider of an active object on a layer of the mask that the ray enters within
		/// maxDistance. A collider the ray starts inside is not hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (!c.GetBox(out Vector3 center, out Quaternion rot, out Vector3 e)) continue;
				Quaternion inv = Quaternion.Inverse(rot);
				Vector3 o = inv * (ray.origin - center), d = inv * ray.direction;
				if (Enter(o.x, d.x, e.x, o.y, d.y, e.y, o.z, d.z, e.z, out float dist) && dist <= best)
				{
					best = dist;
					found = true;
					hitInfo = new RaycastHit { collider = c, m_Distance = dist, m_Point = ray.origin + ray.direction * dist };
				}
			}
			return found;
		}

		// Slab test against the box [-e, e] for a ray starting outside it; dist is where the ray enters.
		static bool Enter(float ox, float dx, float ex, float oy, float dy, float ey, float oz, float dz, float ez, out float dist)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			if (!Slab(ox, dx, ex, ref tmin, ref tmax) || !Slab(oy, dy, ey, ref tmin, ref tmax) || !Slab(oz, dz, ez, ref tmin, ref tmax))
			{
				dist = 0;
				return false;
			}
			dist = tmin;
			return tmin >= 0 && tmax >= tmin;
		}

		static bool Slab(float o, float d, float e, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1E-9f) return o >= -e && o <= e;
			float t1 = (-e - o) / d, t2 = (e - o) / d;
			if (t1 > t2) (t1, t2) = (t2, t1);
			tmin = Math.Max(tmin, t1);
			tmax = Math.Min(tmax, t2);
			return tmin <= tmax;
		}

		static List<Collider> LiveColliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Engine.Objects)
			{
				if (!go.IsLive) continue;
				foreach (Component c in go.m_Components)
				{
					if (c is Collider col && col.enabled) list.Add(col);
				}
			}
			return list;
		}

		static Dictionary<(long, long), (Collider, Collider)> s_Touching = new Dictionary<(long, long), (Collider, Collider)>();

		internal static void Reset() => s_Touching.Clear();

		/// <summary>
		/// Finds the pairs (one of them a trigger) that overlap now; sends OnTriggerEnter to both objects of each new
		/// pair and OnTriggerExit for each pair that stopped overlapping while both stayed enabled and active.
		/// </summary>
		internal static void Step(Action<GameObject, string, object> send)
		{
			List<Collider> cols = LiveColliders();
			var boxes = new List<(Collider c, Vector3 center, Quaternion rot, Vector3 e)>();
			foreach (Collider c in cols)
			{
				if (c.GetBox(out Vector3 center, out Quaternion rot, out Vector3 e)) boxes.Add((c, center, rot, e));
			}
			var now = new Dictionary<(long, long), (Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
			{
				var a = boxes[i];
				if (!a.c.isTrigger) continue;
				for (int j = 0; j < boxes.Count; j++)
				{
					var b = boxes[j];
					if (j == i || b.c.isTrigger && j < i) continue;
					if (!Overlap(a.center, a.rot, a.e, b.center, b.rot, b.e)) continue;
					now[Key(a.c, b.c)] = a.c.m_Id < b.c.m_Id ? (a.c, b.c) : (b.c, a.c);
				}
			}
			var live = new HashSet<Collider>(cols);
			var entered = new List<(Collider, Collider)>();
			var exited = new List<(Collider, Collider)>();
			foreach (var pair in now)
			{
				if (!s_Touching.ContainsKey(pair.Key)) entered.Add(pair.Value);
			}
			foreach (var pair in s_Touching)
			{
				if (!now.ContainsKey(pair.Key) && live.Contains(pair.Value.Item1) && live.Contains(pair.Value.Item2)) exited.Add(pair.Value);
			}
			s_Touching = now;
			foreach ((Collider a, Collider b) in entered)
			{
				send(a.gameObject, "OnTriggerEnter", b);
				send(b.gameObject, "OnTriggerEnter", a);
			}
			foreach ((Collider a, Collider b) in exited)
			{
				send(a.gameObject, "OnTriggerExit", b);
				send(b.gameObject, "OnTriggerExit", a);
			}
		}

		static (long, long) Key(Collider a, Collider b) => a.m_Id < b.m_Id ? (a.m_Id, b.m_Id) : (b.m_Id, a.m_Id);

		/// <summary>Separating-axis test of two oriented boxes; boxes that only touch (within 1e-4) don't overlap.</summary>
		static bool Overlap(Vector3 ca, Quaternion ra, Vector3 ea, Vector3 cb, Quaternion rb, Vector3 eb)
		{
			Vector3 d = cb - ca;
			if (d.magnitude >= ea.magnitude + eb.magnitude) return false;
			Vector3[] a = { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward };
			Vector3[] b = { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
			float[] ae = { ea.x, ea.y, ea.z }, be = { eb.x, eb.y, eb.z };
			var axes = new List<Vector3>(15);
			axes.AddRange(a);
			axes.AddRange(b);
			foreach (Vector3 u in a)
			{
				foreach (Vector3 v in b)
				{
					Vector3 n = Vector3.Cross(u, v);
					if (n.magnitude > 1E-05f) axes.Add(n.normalized);
				}
			}
			foreach (Vector3 n in axes)
			{
				float pa = 0, pb = 0;
				for (int k = 0; k < 3; k++)
				{
					pa += ae[k] * Math.Abs(Vector3.Dot(a[k], n));
					pb += be[k] * Math.Abs(Vector3.Dot(b[k], n));
				}
				if (Math.Abs(Vector3.Dot(d, n)) >= pa + pb - 1E-04f) return false;
			}
			return true;
		}
	}
}
