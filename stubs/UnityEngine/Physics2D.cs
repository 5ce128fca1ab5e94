// Stand-in for the engine's 2D physics: bodies moved each fixed step, circle and box overlaps, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float drag;
		[NonSerialized] internal Vector2 force;

		public void AddForce(Vector2 force)
		{
			this.force = this.force + force;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		internal Vector2 Center
		{
			get { return transform.position; }
		}

		internal virtual Vector2 HalfSize
		{
			get { return Vector2.zero; }
		}

		internal virtual float Radius
		{
			get { return -1f; }
		}

		internal bool Overlaps(Collider2D other)
		{
			if (Radius >= 0 && other.Radius >= 0)
				return Vector2.Distance(Center, other.Center) <= Radius + other.Radius;
			if (Radius >= 0)
				return CircleBox(Center, Radius, other);
			if (other.Radius >= 0)
				return CircleBox(other.Center, other.Radius, this);
			Vector2 d = Center - other.Center;
			// Boxes are compared as axis-aligned here, ignoring the transform's rotation, unlike
			// Unity, whose box colliders turn with their object.
			return Mathf.Abs(d.x) <= HalfSize.x + other.HalfSize.x && Mathf.Abs(d.y) <= HalfSize.y + other.HalfSize.y;
		}

		internal static bool CircleBox(Vector2 center, float radius, Collider2D box)
		{
			Vector2 c = box.Center;
			Vector2 h = box.HalfSize;
			Vector2 nearest = new Vector2(Mathf.Clamp(center.x, c.x - h.x, c.x + h.x), Mathf.Clamp(center.y, c.y - h.y, c.y + h.y));
			return Vector2.Distance(center, nearest) <= radius;
		}

		public bool IsTouching(Collider2D collider)
		{
			return collider && isActiveAndEnabled && collider.isActiveAndEnabled && Overlaps(collider);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float Radius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 HalfSize
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2);
			}
		}
	}

	public class Collision2D
	{
		internal Collider2D other;
		internal Vector2 relative;
		internal ContactPoint2D[] points;

		public GameObject gameObject
		{
			get { return other.attachedRigidbody != null ? other.attachedRigidbody.gameObject : other.gameObject; }
		}

		public Vector2 relativeVelocity
		{
			get { return relative; }
		}

		public ContactPoint2D[] contacts
		{
			get { return points; }
		}
	}

	public static class Physics2D
	{
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		private static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset()
		{
			touching.Clear();
			ignored.Clear();
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			ignored.Add((collider1, collider2));
			ignored.Add((collider2, collider1));
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius)
		{
			return OverlapCircleAll(point, radius).FirstOrDefault();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return Engine.Live<Collider2D>().Where(c => c.enabled && Hits(point, radius, c)).ToArray();
		}

		private static bool Hits(Vector2 point, float radius, Collider2D c)
		{
			return c.Radius >= 0 ? Vector2.Distance(point, c.Center) <= radius + c.Radius : Collider2D.CircleBox(point, radius, c);
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
			{
				// No gravity is applied in this stub; Unity's bodies fall under Physics2D.gravity
				// scaled by each body's gravityScale.
				body.velocity = (body.velocity + body.force * (dt / (body.mass <= 0 ? 1f : body.mass))) / (1f + body.drag * dt);
				body.force = Vector2.zero;
				body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
				if (body.angularVelocity != 0)
					body.transform.Rotate(Vector3.forward, body.angularVelocity * dt);
			}
			List<Collider2D> colliders = Engine.Live<Collider2D>().Where(c => c.enabled).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// Overlapping bodies only get messages in this stub and pass through one
					// another, whereas Unity's solver pushes colliding non-trigger bodies apart.
					if (ra == null && rb == null || ra == rb || ignored.Contains((a, b)) || !a.Overlaps(b))
						continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
						Contact(a, b, true);
				}
			}
			foreach ((Collider2D a, Collider2D b) in touching)
			{
				if (!now.Contains((a, b)) && a && b)
					Contact(a, b, false);
			}
			touching = now;
		}

		private static void Contact(Collider2D a, Collider2D b, bool enter)
		{
			if (a.isTrigger || b.isTrigger)
			{
				string message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
				Send(a, message, b);
				Send(b, message, a);
				return;
			}
			string collision = enter ? "OnCollisionEnter2D" : "OnCollisionExit2D";
			Vector2 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector2.zero;
			Vector2 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector2.zero;
			// A single contact at the midpoint of the two centres stands in for the points Unity
			// computes on the touching surfaces.
			ContactPoint2D[] points = { new ContactPoint2D((a.Center + b.Center) / 2) };
			Send(a, collision, new Collision2D { other = b, relative = vb - va, points = points });
			Send(b, collision, new Collision2D { other = a, relative = va - vb, points = points });
		}

		private static void Send(Collider2D target, string message, object arg)
		{
			List<GameObject> receivers = new List<GameObject> { target.gameObject };
			Rigidbody2D body = target.attachedRigidbody;
			if (body != null && body.gameObject != target.gameObject)
				receivers.Add(body.gameObject);
			foreach (GameObject go in receivers)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && go.activeInHierarchy)
						Engine.Call(mb, message, arg);
				}
			}
		}
	}
}
