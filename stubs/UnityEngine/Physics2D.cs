// Stand-in for Unity's 2D physics: colliders, Rigidbody2D and joints hold their values; Physics2D's
// queries are answered by plain geometry over the enabled colliders of active objects. No simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal abstract Vector2[] Outline();
		internal virtual float Radius => 0;

		internal float Distance(Vector2 p) => Distance(Outline(), p);

		internal float Distance(Vector2[] poly, Vector2 p)
		{
			if (poly.Length == 1) return Math.Max(0, Vector2.Distance(p, poly[0]) - Radius);
			return Inside(poly, p) ? 0 : Vector2.Distance(p, Closest(poly, p));
		}

		internal Vector2 ClosestPoint(Vector2 p)
		{
			Vector2[] poly = Outline();
			if (poly.Length == 1) return poly[0] + (p - poly[0]).normalized * Radius;
			return Closest(poly, p);
		}

		public Bounds bounds
		{
			get
			{
				Vector2[] poly = Outline();
				if (poly.Length == 0) return new Bounds(transform.position, Vector3.zero);
				float r = Radius;
				Vector2 min = new Vector2(poly.Min(v => v.x) - r, poly.Min(v => v.y) - r), max = new Vector2(poly.Max(v => v.x) + r, poly.Max(v => v.y) + r);
				return new Bounds((min + max) / 2, max - min);
			}
		}

		/// <summary>
		/// Decides by geometry on the current outlines, allowing a 0.01 gap. Unity's IsTouching
		/// instead reports contacts found in the last physics step.
		/// </summary>
		public bool IsTouching(Collider2D other)
		{
			if (other == null || !Physics2D.Active(this) || !Physics2D.Active(other)) return false;
			Vector2[] a = Outline(), b = other.Outline();
			float tolerance = 0.01f + Radius + other.Radius;
			foreach (Vector2 p in a) if (other.Distance(b, p) <= tolerance - other.Radius) return true;
			foreach (Vector2 p in b) if (Distance(a, p) <= tolerance - Radius) return true;
			for (int i = 0; i < a.Length && a.Length > 1; i++)
				for (int j = 0; j < b.Length && b.Length > 1; j++)
					if (Cross(a[i], a[(i + 1) % a.Length], b[j], b[(j + 1) % b.Length])) return true;
			return false;
		}

		internal Vector2 World(Vector2 p) => transform.TransformPoint(p);

		static bool Inside(Vector2[] poly, Vector2 p)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			return inside;
		}

		static Vector2 Closest(Vector2[] poly, Vector2 p)
		{
			Vector2 best = poly[0];
			float bestD = float.MaxValue;
			for (int i = 0; i < poly.Length; i++)
			{
				Vector2 a = poly[i], b = poly[(i + 1) % poly.Length], ab = b - a;
				float t = ab.sqrMagnitude < 1e-12f ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
				Vector2 c = a + ab * t;
				float d = (p - c).sqrMagnitude;
				if (d < bestD) { bestD = d; best = c; }
			}
			return best;
		}

		static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
		{
			float Side(Vector2 p, Vector2 q, Vector2 r) => (q.x - p.x) * (r.y - p.y) - (q.y - p.y) * (r.x - p.x);
			return Side(a, b, c) * Side(a, b, d) < 0 && Side(c, d, a) * Side(c, d, b) < 0;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2[] Outline() => new[] { World(Vector2.zero) };
		internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2[] Outline()
		{
			Vector2 h = size / 2;
			return new[] { World(new Vector2(-h.x, -h.y)), World(new Vector2(h.x, -h.y)), World(new Vector2(h.x, h.y)), World(new Vector2(-h.x, h.y)) };
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(0, 0.5f), new Vector2(0.5f, -0.5f), new Vector2(-0.5f, -0.5f) } };
		public int pathCount { get => paths.Count; set { while (paths.Count < value) paths.Add(new Vector2[0]); while (paths.Count > value) paths.RemoveAt(paths.Count - 1); } }
		public Vector2[] points { get => paths[0]; set => paths[0] = value; }
		public void SetPath(int index, Vector2[] path) { pathCount = Math.Max(pathCount, index + 1); paths[index] = path; }
		public Vector2[] GetPath(int index) => paths[index];
		/// <summary>
		/// Only the first path forms the shape. Unity's PolygonCollider2D collides with every path.
		/// </summary>
		internal override Vector2[] Outline() => paths[0].Select(World).ToArray();
		internal override Component CloneComponent()
		{
			PolygonCollider2D c = (PolygonCollider2D)base.CloneComponent();
			c.paths = paths.Select(p => (Vector2[])p.Clone()).ToList();
			return c;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
	}

	public static class Physics2D
	{
		internal static bool Active(Collider2D c) => c != null && c.enabled && c.gameObject.live && c.Outline().Length > 0;
		static IEnumerable<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().Where(Active);

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Colliders().Where(c => c.Distance(point) <= radius).ToArray();

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance)
		{
			direction = direction.normalized;
			distance = Math.Max(0, distance);
			// The cast is sampled in steps of 0.01 to 0.05 units, so hit distances and points are
			// approximate. Unity computes casts exactly.
			float step = Math.Max(0.01f, Math.Min(radius / 2, 0.05f));
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders())
			{
				Vector2[] poly = c.Outline();
				for (float d = 0; ; d = Math.Min(distance, d + step))
				{
					Vector2 center = origin + direction * d;
					float gap = c.Distance(poly, center);
					if (gap <= radius)
					{
						hits.Add(new RaycastHit2D { collider = c, distance = d, point = gap > 0 ? c.ClosestPoint(center) : center });
						break;
					}
					if (d >= distance) break;
				}
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) => CircleCastAll(origin, 0, direction, distance);
	}

	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public RigidbodyType2D bodyType;
		public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		/// <summary>
		/// Changes velocity by force / mass at once, as ForceMode2D.Impulse would. Unity's default
		/// force mode spreads the force over a physics step.
		/// </summary>
		public void AddForce(Vector2 force) => velocity += force / mass;
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
	}

	public class Joint2D : Behaviour { }

	public class WheelJoint2D : Joint2D
	{
		public JointMotor2D motor;
	}

	public class HingeJoint2D : Joint2D { }
}
