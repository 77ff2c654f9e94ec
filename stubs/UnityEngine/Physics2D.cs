// Stand-in for the engine's 2D physics, kept plain: bodies fall with gravity, axis-aligned boxes stop
// them (a body's circle rolls off a box's edge; everything else is pushed out as boxes), triggers
// and first contacts are reported as messages to both objects, and OverlapCircle/Raycast query the colliders by layer mask. Also the
// pointer: OnMouseOver goes every frame to the nearest collider under the pointer the host set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float mass = 1f;

		public Rigidbody2D()
		{
			all.Add(this);
		}

		public void AddForce(Vector2 force)
		{
			// Velocity changes at once here, scaled by one fixed step. In Unity, the default force
			// mode only adds the force to the body, and the change shows in velocity after the
			// next physics step.
			velocity += force * (Engine.FixedTime / (mass > 0f ? mass : 1f));
		}
	}

	public class Collider2D : Component
	{
		internal static readonly List<Collider2D> all = new List<Collider2D>();
		public bool enabled = true;
		public bool isTrigger;

		public Collider2D()
		{
			all.Add(this);
		}

		internal virtual Vector2 HalfSize { get { return Vector2.zero; } }

		internal Vector2 Center
		{
			get { return transform.position; }
		}

		/// <summary>
		/// The transform's rotation is ignored, so every shape stays an axis-aligned box or circle.
		/// In Unity, 2D colliders turn with their transform.
		/// </summary>
		internal Vector2 Extents
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 h = HalfSize;
				return new Vector2(Math.Abs(h.x * s.x), Math.Abs(h.y * s.y));
			}
		}

		internal bool Active
		{
			get { return enabled && !destroyed && gameObject.live && gameObject.activeInHierarchy; }
		}

		internal Rigidbody2D Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D b = t.gameObject.GetComponent<Rigidbody2D>();
					if (b != null) return b;
				}
				return null;
			}
		}

		internal virtual bool Overlaps(Vector2 point, float radius)
		{
			Vector2 c = Center, e = Extents;
			float dx = Math.Max(Math.Abs(point.x - c.x) - e.x, 0f);
			float dy = Math.Max(Math.Abs(point.y - c.y) - e.y, 0f);
			return dx * dx + dy * dy <= radius * radius;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 HalfSize { get { return size * 0.5f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2 HalfSize { get { return new Vector2(radius, radius); } }

		internal override bool Overlaps(Vector2 point, float r)
		{
			float s = Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
			return (point - Center).magnitude <= radius * s + r;
		}
	}

	public class Collision2D
	{
		public Collider2D collider;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
	}

	public struct Ray2D
	{
		public Vector2 origin;

		/// <summary>
		/// The direction is dropped here, unlike Unity's Ray2D, which keeps it, normalized, as its
		/// direction.
		/// </summary>
		public Ray2D(Vector2 origin, Vector2 direction)
		{
			this.origin = origin;
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> Live()
		{
			Collider2D.all.RemoveAll(c => c.destroyed);
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in Collider2D.all)
				if (c.Active) list.Add(c);
			return list;
		}

		internal static void Step(float dt)
		{
			Rigidbody2D.all.RemoveAll(b => b.destroyed);
			List<Collider2D> colliders = Live();
			HashSet<(Collider2D, Collider2D)> newContacts = new HashSet<(Collider2D, Collider2D)>();
			foreach (Rigidbody2D body in Rigidbody2D.all.ToArray())
			{
				if (body.destroyed || !body.gameObject.live || !body.gameObject.activeInHierarchy) continue;
				body.velocity += gravity * (body.gravityScale * dt);
				List<Collider2D> own = new List<Collider2D>();
				foreach (Collider2D c in colliders)
					if (!c.isTrigger && c.Body == body) own.Add(c);
				Move(body, own, colliders, new Vector2(body.velocity.x * dt, 0f), newContacts);
				Move(body, own, colliders, new Vector2(0f, body.velocity.y * dt), newContacts);
			}
			// Only the first step of a contact sends a message. Unity also sends OnCollisionStay2D
			// and OnCollisionExit2D, which this stub never sends.
			foreach ((Collider2D, Collider2D) pair in newContacts)
				if (!contacts.Contains(pair)) Collide(pair.Item1, pair.Item2);
			contacts = newContacts;
			Triggers(Live());
		}

		static void Move(Rigidbody2D body, List<Collider2D> own, List<Collider2D> colliders, Vector2 delta, HashSet<(Collider2D, Collider2D)> newContacts)
		{
			if (delta == Vector2.zero && own.Count == 0) return;
			body.transform.position += (Vector3)delta;
			foreach (Collider2D mine in own)
			{
				foreach (Collider2D other in colliders)
				{
					if (other.isTrigger || other == mine || !other.Active || other.Body == body || !mine.Active) continue;
					Vector2 a = mine.Center, ae = mine.Extents, b = other.Center, be = other.Extents;
					float ox = ae.x + be.x - Math.Abs(a.x - b.x);
					float oy = ae.y + be.y - Math.Abs(a.y - b.y);
					if (ox < -1e-4f || oy < -1e-4f) continue;
					Vector2 push;
					if (!Separation(mine, other, ox, oy, out push)) continue;
					newContacts.Add((mine, other));
					if (push.magnitude <= 1e-4f) continue;
					// Pushed out along the shortest way, and the velocity into the other collider dropped.
					body.transform.position += (Vector3)push;
					Vector2 n = push.normalized;
					float into = body.velocity.x * n.x + body.velocity.y * n.y;
					// Only the moving body is pushed out and slowed. Another body it hits keeps
					// its own position and velocity, whereas Unity's solver also moves a second
					// dynamic body by mass.
					if (into < 0f) body.velocity -= n * into;
				}
			}
		}

		/// <summary>
		/// How far to move a collider out of another: boxes along the axis of least overlap; a circle
		/// off a box along the line from the box's nearest point, so it rolls off an edge.
		/// </summary>
		static bool Separation(Collider2D mine, Collider2D other, float ox, float oy, out Vector2 push)
		{
			Vector2 a = mine.Center, b = other.Center, be = other.Extents;
			CircleCollider2D circle = mine as CircleCollider2D;
			if (circle != null)
			{
				Vector2 near = new Vector2(Math.Max(b.x - be.x, Math.Min(a.x, b.x + be.x)), Math.Max(b.y - be.y, Math.Min(a.y, b.y + be.y)));
				Vector2 d = a - near;
				float r = mine.Extents.x, dist = d.magnitude;
				if (dist > 1e-5f)
				{
					push = dist < r ? d * ((r - dist) / dist) : Vector2.zero;
					return dist <= r + 1e-4f;
				}
			}
			if (ox <= oy) push = new Vector2(a.x < b.x ? -ox : ox, 0f);
			else push = new Vector2(0f, a.y < b.y ? -oy : oy);
			return true;
		}

		static void Collide(Collider2D a, Collider2D b)
		{
			Collision2D toA = new Collision2D { collider = b };
			Collision2D toB = new Collision2D { collider = a };
			a.gameObject.SendMessage("OnCollisionEnter2D", toA, SendMessageOptions.DontRequireReceiver);
			if (b.Active) b.gameObject.SendMessage("OnCollisionEnter2D", toB, SendMessageOptions.DontRequireReceiver);
		}

		static void Triggers(List<Collider2D> colliders)
		{
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<Collider2D> moving = new List<Collider2D>();
			foreach (Collider2D c in colliders)
				if (c.Body != null) moving.Add(c);
			foreach (Collider2D a in moving)
			{
				foreach (Collider2D b in colliders)
				{
					if (a == b || (!a.isTrigger && !b.isTrigger) || a.Body == b.Body) continue;
					if (b.Body != null && now.Contains((b, a))) continue;
					Vector2 ac = a.Center, ae = a.Extents, bc = b.Center, be = b.Extents;
					if (Math.Abs(ac.x - bc.x) > ae.x + be.x || Math.Abs(ac.y - bc.y) > ae.y + be.y) continue;
					now.Add((a, b));
				}
			}
			foreach ((Collider2D, Collider2D) pair in now)
				Pair(pair, touching.Contains(pair) || touching.Contains((pair.Item2, pair.Item1)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach ((Collider2D, Collider2D) pair in touching)
				if (!now.Contains(pair) && !now.Contains((pair.Item2, pair.Item1))) Pair(pair, "OnTriggerExit2D");
			touching = now;
		}

		static void Pair((Collider2D, Collider2D) pair, string message)
		{
			Collider2D a = pair.Item1, b = pair.Item2;
			if (a && a.gameObject.activeInHierarchy && b) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (b && b.gameObject.activeInHierarchy && a) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (Collider2D c in Live())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(point, radius)) return c;
			return null;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return Raycast(origin, direction, distance, -5);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			Vector2 d = direction.normalized;
			float bestT = float.MaxValue;
			foreach (Collider2D c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// Every collider is tested as its axis-aligned box, circles included. Unity tests
				// a circle's own shape.
				Vector2 mn = c.Center - c.Extents, mx = c.Center + c.Extents;
				float t0 = 0f, t1 = distance;
				if (!Slab(origin.x, d.x, mn.x, mx.x, ref t0, ref t1) || !Slab(origin.y, d.y, mn.y, mx.y, ref t0, ref t1)) continue;
				if (t0 < bestT)
				{
					bestT = t0;
					best.collider = c;
					best.point = origin + d * t0;
				}
			}
			return best;
		}

		static bool Slab(float o, float d, float mn, float mx, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1e-8f) return o >= mn && o <= mx;
			float a = (mn - o) / d, b = (mx - o) / d;
			if (a > b) { float t = a; a = b; b = t; }
			t0 = Math.Max(t0, a);
			t1 = Math.Min(t1, b);
			return t0 <= t1;
		}

		// As the engine's ray from the camera, which looks along +z: the first collider it meets.
		internal static void Pointer()
		{
			if (!Input.pointerSet) return;
			Vector2 p = Input.pointer;
			GameObject hit = null;
			float z = float.MaxValue;
			foreach (Collider2D c in Live())
				if (c.Overlaps(p, 0f) && c.transform.position.z < z) { z = c.transform.position.z; hit = c.gameObject; }
			foreach (BoxCollider b in BoxColliders())
			{
				Vector3 s = b.transform.lossyScale;
				Vector3 c = b.transform.position + Vector3.Scale(b.center, s);
				float front = c.z - Math.Abs(b.size.z * s.z) / 2f;
				if (Math.Abs(p.x - c.x) <= Math.Abs(b.size.x * s.x) / 2f && Math.Abs(p.y - c.y) <= Math.Abs(b.size.y * s.y) / 2f && front < z) { z = front; hit = b.gameObject; }
			}
			if (hit != null) hit.SendMessage("OnMouseOver", null, SendMessageOptions.DontRequireReceiver);
		}

		static IEnumerable<BoxCollider> BoxColliders()
		{
			BoxCollider.all.RemoveAll(b => b.destroyed);
			foreach (BoxCollider b in BoxCollider.all.ToArray())
				if (b.enabled && b.gameObject.live && b.gameObject.activeInHierarchy) yield return b;
		}
	}
}
