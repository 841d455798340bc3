// Stand-ins for Unity's physics types: Collider, BoxCollider, the 2D colliders, Rigidbody2D,
// SliderJoint2D, Physics2D and LayerMask. Only the touch of 2D colliders is simulated: each fixed
// step, enabled boxes and circles of active objects that overlap (in world position and scale,
// rotation ignored) get OnTriggerEnter2D/Stay2D/Exit2D, both sides, and Physics2D.Raycast answers
// against the same shapes. Nothing moves: rigidbodies and joints hold their values.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class Collider2D : Behaviour
	{
		/// <summary>The shape's centre from the object's position, in its local scale.</summary>
		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		/// <summary>Half the world size on each axis (the radius both ways for a circle); none for a bare collider.</summary>
		internal virtual Vector2 Extents(Vector3 scale) { return Vector2.zero; }

		internal virtual bool IsCircle { get { return false; } }

		internal Physics2D.Shape Shape()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			Vector2 e = Extents(s);
			return new Physics2D.Shape { collider = this, body = attachedRigidbody, circle = IsCircle,
				x = p.x + offset.x * s.x, y = p.y + offset.y * s.y, hx = e.x, hy = e.y };
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override Vector2 Extents(Vector3 scale)
		{
			return new Vector2(Mathf.Abs(size.x * scale.x) / 2f, Mathf.Abs(size.y * scale.y) / 2f);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		/// <summary>Scaled by the larger of the x and y scales, as Unity does.</summary>
		internal override Vector2 Extents(Vector3 scale)
		{
			float r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
			return new Vector2(r, r);
		}

		internal override bool IsCircle { get { return true; } }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool fixedAngle { get; set; }
	}

	public struct JointTranslationLimits2D
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	public class SliderJoint2D : Behaviour
	{
		public JointTranslationLimits2D limits { get; set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		/// <summary>A collider's world shape at this step: a box of half sizes hx, hy, or a circle of radius hx.</summary>
		internal struct Shape
		{
			internal Collider2D collider;
			internal Rigidbody2D body;
			internal bool circle;
			internal float x, y, hx, hy;
		}

		/// <summary>A pair of colliders, whichever way round, by reference (destroyed colliders compare equal to null).</summary>
		sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
		{
			public bool Equals((Collider2D, Collider2D) p, (Collider2D, Collider2D) q)
			{
				return ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)
					|| ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1);
			}

			public int GetHashCode((Collider2D, Collider2D) p)
			{
				return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
			}
		}

		static readonly PairComparer pairs = new PairComparer();
		static List<(Collider2D a, Collider2D b)> contacts = new List<(Collider2D, Collider2D)>();

		internal static void Reset()
		{
			contacts = new List<(Collider2D, Collider2D)>();
		}

		static bool Touchable(Collider2D c)
		{
			return c && c.enabled && c.gameObject.activeInHierarchy;
		}

		static List<Shape> Shapes(int layerMask)
		{
			var shapes = new List<Shape>();
			foreach (Component c in World.AllComponents())
				if (c is Collider2D col && Touchable(col) && (layerMask & 1 << col.gameObject.layer) != 0) shapes.Add(col.Shape());
			return shapes;
		}

		/// <summary>
		/// One fixed step of touch: Exit for the pairs that have parted (or lost a side), then Enter for the
		/// new pairs and Stay for the others, in the order of the colliders' left edges.
		/// </summary>
		internal static void Simulate()
		{
			List<Shape> shapes = Shapes(~0).OrderBy(s => s.x - s.hx).ToList();
			var touching = new List<(Collider2D a, Collider2D b)>();
			for (int i = 0; i < shapes.Count; i++)
				for (int j = i + 1; j < shapes.Count && shapes[j].x - shapes[j].hx <= shapes[i].x + shapes[i].hx; j++)
				{
					Shape a = shapes[i], b = shapes[j];
					if (a.collider.gameObject == b.collider.gameObject || a.body != null && a.body == b.body) continue;
					if (Overlap(a, b)) touching.Add((a.collider, b.collider));
				}
			var before = new HashSet<(Collider2D, Collider2D)>(contacts, pairs);
			var now = new HashSet<(Collider2D, Collider2D)>(touching, pairs);
			List<(Collider2D a, Collider2D b)> previous = contacts;
			contacts = new List<(Collider2D, Collider2D)>();
			foreach (var p in previous)
				if (!now.Contains(p)) World.SendTrigger("OnTriggerExit2D", p.a, p.b);
			foreach (var p in touching)
			{
				bool stays = before.Contains(p);
				if (!Touchable(p.a) || !Touchable(p.b))
				{
					// A message of this step has taken a side away.
					if (stays) World.SendTrigger("OnTriggerExit2D", p.a, p.b);
					continue;
				}
				contacts.Add(p);
				World.SendTrigger(stays ? "OnTriggerStay2D" : "OnTriggerEnter2D", p.a, p.b);
			}
		}

		/// <summary>Shapes that touch at an edge overlap.</summary>
		static bool Overlap(Shape a, Shape b)
		{
			float dx = Mathf.Abs(a.x - b.x), dy = Mathf.Abs(a.y - b.y);
			if (dx > a.hx + b.hx || dy > a.hy + b.hy) return false;
			if (a.circle && b.circle) return dx * dx + dy * dy <= (a.hx + b.hx) * (a.hx + b.hx);
			if (!a.circle && !b.circle) return true;
			Shape box = a.circle ? b : a, circle = a.circle ? a : b;
			float ex = Mathf.Max(dx - box.hx, 0f), ey = Mathf.Max(dy - box.hy, 0f);
			return ex * ex + ey * ey <= circle.hx * circle.hx;
		}

		/// <summary>
		/// The nearest enabled collider of an active object on a layer of the mask that the ray meets within
		/// the distance, and where; a ray that starts inside a collider hits it at its origin, as Unity's does.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hit = new RaycastHit2D();
			float length = direction.magnitude;
			if (length == 0f) return hit;
			Vector2 d = direction / length;
			float nearest = float.PositiveInfinity;
			foreach (Shape s in Shapes(layerMask))
			{
				float t = s.circle ? RayCircle(s, origin.x - s.x, origin.y - s.y, d) : RayBox(s, origin.x - s.x, origin.y - s.y, d);
				if (t < 0f || t > distance || t >= nearest) continue;
				nearest = t;
				hit = new RaycastHit2D { collider = s.collider, point = origin + d * t };
			}
			return hit;
		}

		/// <summary>How far along the ray (from o, relative to the centre) it enters the box, or -1.</summary>
		static float RayBox(Shape s, float ox, float oy, Vector2 d)
		{
			float enter = 0f, leave = float.PositiveInfinity;
			return Slab(ox, d.x, s.hx, ref enter, ref leave) && Slab(oy, d.y, s.hy, ref enter, ref leave) ? enter : -1f;
		}

		static bool Slab(float o, float d, float half, ref float enter, ref float leave)
		{
			if (d == 0f) return Mathf.Abs(o) <= half;
			float t1 = (-half - o) / d, t2 = (half - o) / d;
			enter = Mathf.Max(enter, Mathf.Min(t1, t2));
			leave = Mathf.Min(leave, Mathf.Max(t1, t2));
			return enter <= leave;
		}

		static float RayCircle(Shape s, float ox, float oy, Vector2 d)
		{
			float c = ox * ox + oy * oy - s.hx * s.hx;
			if (c <= 0f) return 0f;
			float b = ox * d.x + oy * d.y;
			float disc = b * b - c;
			return b > 0f || disc < 0f ? -1f : -b - Mathf.Sqrt(disc);
		}
	}

	/// <summary>Layer names are project settings: Unity's built-in ones, plus those the host or a test names.</summary>
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI",
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null };

		/// <summary>Names a user layer, as the project's tag manager does.</summary>
		public static void SetLayerName(int layer, string name) { names[layer] = name; }

		public static int NameToLayer(string layerName) { return layerName == null ? -1 : System.Array.IndexOf(names, layerName); }
	}
}
