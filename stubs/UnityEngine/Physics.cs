// A plain stand-in for the Unity engine: 2D physics of boxes, without gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		internal Vector2 force;
		public void AddForce(Vector2 force) { this.force += force; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		// How far the box, centred at c, reaches into this one along each axis (both positive when they overlap).
		internal Vector2 Depth(BoxCollider2D box, Vector2 c)
		{
			Vector2 d = c - (Vector2)transform.position;
			return new Vector2((size.x + box.size.x) / 2f - Math.Abs(d.x), (size.y + box.size.y) / 2f - Math.Abs(d.y));
		}

		internal bool Overlaps(BoxCollider2D box, Vector2 c) { Vector2 p = Depth(box, c); return p.x > 0f && p.y > 0f; }
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point, normal;
	}

	public static class Physics2D
	{
		static BoxCollider2D[] Boxes() { return Engine.All<BoxCollider2D>().Where(b => b.enabled).ToArray(); }

		// The pairs of boxes that overlapped at the end of the step before.
		static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		internal static void Step()
		{
			HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			foreach (Rigidbody2D body in Engine.All<Rigidbody2D>())
			{
				if (body.isKinematic)
				{
					body.force = Vector2.zero;
					continue;
				}
				// Force adds to velocity as for Unity's default mass of 1, but without the gravity
				// Unity would add each step.
				body.velocity += body.force * Time.deltaTime;
				body.force = Vector2.zero;
				BoxCollider2D box = body.GetComponent<BoxCollider2D>();
				Vector2 from = body.transform.position;
				body.transform.position = from + body.velocity * Time.deltaTime;
				foreach (BoxCollider2D other in Boxes().Where(b => b != box))
				{
					Vector2 at = body.transform.position;
					if (!other.Overlaps(box, at))
					{
						continue;
					}
					if (other.isTrigger)
					{
						if (!contacts.Contains((box, other)))
						{
							other.gameObject.Send("OnTriggerEnter2D", box);
						}
						touching.Add((box, other));
						continue;
					}
					Vector2 depth = other.Depth(box, at), before = other.Depth(box, from), side = at - (Vector2)other.transform.position;
					int axis = before.y > 0f && (before.x <= 0f || depth.x < depth.y) ? 0 : 1;
					Vector2 normal = Vector2.zero;
					normal[axis] = Math.Sign(side[axis]);
					// Reflects the full velocity, so hits bounce without losing speed; Unity's
					// default material has no bounce.
					body.velocity -= 2f * Vector2.Dot(body.velocity, normal) * normal;
					body.transform.position = at + normal * (depth[axis] + 0.001f);
					other.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = body.gameObject });
					body.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
				}
			}
			contacts = touching;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (BoxCollider2D box in Boxes())
			{
				Vector2 o = origin - (Vector2)box.transform.position, h = box.size * 0.5f;
				float enter = float.MinValue, exit = float.MaxValue;
				Vector2 normal = Vector2.zero;
				for (int axis = 0; axis < 2; axis++)
				{
					float d = direction[axis];
					if (d == 0f)
					{
						if (Math.Abs(o[axis]) >= h[axis]) exit = float.MinValue;
						continue;
					}
					float t1 = (-h[axis] - o[axis]) / d, t2 = (h[axis] - o[axis]) / d;
					if (Math.Min(t1, t2) > enter)
					{
						enter = Math.Min(t1, t2);
						normal = Vector2.zero;
						normal[axis] = -Math.Sign(d);
					}
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				// Because enter must be at least 0, a ray starting inside a box misses that box,
				// whereas Unity reports it by default.
				if (enter >= 0f && enter < exit && enter < nearest)
				{
					nearest = enter;
					hit = new RaycastHit2D { collider = box, point = origin + direction * enter, normal = normal };
				}
			}
			return hit;
		}
	}
}
