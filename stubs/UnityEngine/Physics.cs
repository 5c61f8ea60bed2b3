// Stand-in for the Unity engine (UnityEngine): plain 2-D physics. A dynamic body falls with gravity
// times its gravity scale and moves by its velocity; kinematic bodies move only when scripts move
// them. Contacts come from overlapping collider shapes and are sent as OnTrigger*2D and
// OnCollision*2D messages. There is no collision response. Not the engine; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		/// <summary>
		/// In this stub, step never uses angular velocity, so no body turns. Unity rotates a
		/// dynamic body by its angular velocity each physics step.
		/// </summary>
		public float angularVelocity;
		public float gravityScale = 1f;
		public bool isKinematic;
	}

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f;
		public float bounciness;
	}

	/// <summary>
	/// This stub only holds the body it names, and step never keeps two bodies together. In Unity,
	/// a hinge joint pins the two bodies at its anchor.
	/// </summary>
	public class HingeJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}

	public class Collision2D
	{
		internal Collider2D _other;

		public GameObject gameObject { get { return _other.gameObject; } }
		public Transform transform { get { return _other.transform; } }
		public Collider2D collider { get { return _other; } }
	}

	/// <summary>
	/// A collider's shape in world space: a circle, or a chain of points that is closed (an area) or
	/// open (an edge).
	/// </summary>
	internal struct Shape
	{
		public bool isCircle;
		public Vector2 centre;
		public float radius;
		public Vector2[] points;
		public bool closed;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;

		internal abstract Shape shape { get; }

		public bool OverlapPoint(Vector2 point) { return enabled && Physics2D.contains(shape, point); }

		internal Shape chain(Vector2[] local, bool closed)
		{
			Vector2[] world = new Vector2[local.Length];
			for(int i = 0; i < local.Length; i++) world[i] = transform.TransformPoint(local[i]);
			return new Shape { points = world, closed = closed };
		}

		internal Vector2 spriteSize
		{
			get
			{
				SpriteRenderer sr = GetComponent<SpriteRenderer>();
				if(sr == null || sr.sprite == null) return new Vector2(1, 1);
				Bounds b = sr.sprite.bounds;
				return new Vector2(b.size.x, b.size.y);
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override void reset() { size = spriteSize; }

		internal override Shape shape
		{
			get
			{
				float hx = size.x * 0.5f, hy = size.y * 0.5f;
				return chain(new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) }, true);
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override void reset() { radius = spriteSize.x * 0.5f; }

		internal override Shape shape
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Shape { isCircle = true, centre = transform.position, radius = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
			}
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];

		internal override void reset()
		{
			Vector2 s = spriteSize * 0.5f;
			points = new[] { new Vector2(-s.x, -s.y), new Vector2(s.x, -s.y), new Vector2(s.x, s.y), new Vector2(-s.x, s.y) };
		}

		internal override Shape shape { get { return chain(points, true); } }
	}

	/// <summary>
	/// An open chain of segments: it touches only what crosses its segments.
	/// </summary>
	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

		internal override Shape shape { get { return chain(points, false); } }
	}

	internal static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

		public static void step(float dt)
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach(Component c in Engine.sceneComponents())
			{
				if(c is Rigidbody2D rb && !rb.isKinematic && live(rb))
				{
					rb.velocity = rb.velocity + gravity * (rb.gravityScale * dt);
					rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * dt);
				}
				else if(c is Collider2D col && col.enabled && live(col))
				{
					colliders.Add(col);
				}
			}

			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			Dictionary<Collider2D, Shape> shapes = new Dictionary<Collider2D, Shape>();
			foreach(Collider2D c in colliders) shapes[c] = c.shape;
			for(int i = 0; i < colliders.Count; i++)
			{
				for(int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if(a.gameObject == b.gameObject || !(dynamic(a) || dynamic(b))) continue;
					if(overlap(shapes[a], shapes[b])) now.Add((a, b));
				}
			}

			List<(Collider2D, Collider2D, string)> events = new List<(Collider2D, Collider2D, string)>();
			foreach((Collider2D, Collider2D) p in now) events.Add((p.Item1, p.Item2, _touching.Contains(p) ? "Stay" : "Enter"));
			foreach((Collider2D, Collider2D) p in _touching)
			{
				// In this stub, a pair that ends because either collider was destroyed or
				// deactivated gets no Exit message. Unity, through Physics2D.callbacksOnDisable
				// (on by default), still sends one.
				if(!now.Contains(p) && live(p.Item1) && live(p.Item2)) events.Add((p.Item1, p.Item2, "Exit"));
			}
			_touching = now;
			foreach((Collider2D a, Collider2D b, string phase) in events)
			{
				send(a, b, phase);
				send(b, a, phase);
			}
		}

		static bool live(Component c) { return !c._destroyed && c.gameObject.activeInHierarchy; }

		static bool dynamic(Collider2D c)
		{
			// This stub looks for a rigidbody only on the collider's own object. In Unity, a
			// collider also belongs to a Rigidbody2D on a parent object.
			Rigidbody2D rb = c.GetComponent<Rigidbody2D>();
			return rb != null && !rb.isKinematic;
		}

		static void send(Collider2D self, Collider2D other, string phase)
		{
			if(!live(self) || other._destroyed) return;
			if(self.isTrigger || other.isTrigger)
			{
				Engine.message(self.gameObject, "OnTrigger" + phase + "2D", other);
			}
			else
			{
				Engine.message(self.gameObject, "OnCollision" + phase + "2D", new Collision2D { _other = other });
			}
		}

		public static bool overlap(Shape a, Shape b)
		{
			if(a.isCircle && b.isCircle) return (a.centre - b.centre).magnitude < a.radius + b.radius;
			if(b.isCircle) return overlap(b, a);
			if(a.isCircle)
			{
				if(b.closed && inside(a.centre, b.points)) return true;
				foreach((Vector2 p, Vector2 q) in segments(b))
				{
					if(segmentDistance(a.centre, p, q) < a.radius) return true;
				}
				return false;
			}
			foreach((Vector2 p, Vector2 q) in segments(a))
			{
				foreach((Vector2 r, Vector2 s) in segments(b))
				{
					if(cross(p, q, r, s)) return true;
				}
			}
			return (a.closed && b.points.Length > 0 && inside(b.points[0], a.points))
				|| (b.closed && a.points.Length > 0 && inside(a.points[0], b.points));
		}

		/// <summary>
		/// True if the world point lies on the shape: inside an area or a circle, or on an edge.
		/// </summary>
		public static bool contains(Shape s, Vector2 p)
		{
			if(s.isCircle) return (p - s.centre).magnitude <= s.radius;
			if(s.closed) return inside(p, s.points);
			foreach((Vector2 a, Vector2 b) in segments(s))
			{
				if(segmentDistance(p, a, b) < 0.02f) return true;
			}
			return false;
		}

		static IEnumerable<(Vector2, Vector2)> segments(Shape s)
		{
			int n = s.points.Length;
			for(int i = 0; i + 1 < n; i++) yield return (s.points[i], s.points[i + 1]);
			if(s.closed && n > 2) yield return (s.points[n - 1], s.points[0]);
		}

		static bool inside(Vector2 p, Vector2[] poly)
		{
			bool c = false;
			for(int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
			{
				if((poly[i].y > p.y) != (poly[j].y > p.y)
					&& p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
				{
					c = !c;
				}
			}
			return c;
		}

		static float segmentDistance(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 ab = b - a;
			float len = ab.x * ab.x + ab.y * ab.y;
			float t = len == 0 ? 0 : Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / len);
			return (p - (a + ab * t)).magnitude;
		}

		static float side(Vector2 a, Vector2 b, Vector2 c) { return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x); }

		static bool cross(Vector2 p, Vector2 q, Vector2 r, Vector2 s)
		{
			float d1 = side(r, s, p), d2 = side(r, s, q), d3 = side(p, q, r), d4 = side(p, q, s);
			return ((d1 > 0) != (d2 > 0)) && ((d3 > 0) != (d4 > 0));
		}
	}
}
