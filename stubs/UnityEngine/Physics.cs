// Stand-in for the engine's 2D physics (UnityEngine): axis-aligned box colliders, bodies under
// gravity and forces, contacts and triggers, Raycast and OverlapPoint. No rotation, no friction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		public bool isKinematic;
		internal Vector2 force;

		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) velocity += f * (1 / mass);
			else force += f;
		}
	}

	// A box of `size`, centred on the object and scaled with it.
	public class Collider2D : Component
	{
		public Vector2 size = Vector2.one;
		public bool isTrigger;
		internal Vector2 center => transform.position;
		internal Vector2 half
		{
			get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f; }
		}
	}

	/// <summary>
	/// In this stub it is the same axis-aligned box as Collider2D, while Unity's polygon collider
	/// follows its points.
	/// </summary>
	public class PolygonCollider2D : Collider2D { }

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
	}

	public struct LayerMask
	{
		public int value;
	}

	public static class Physics2D
	{
		static readonly Vector2 gravity = new Vector2(0, -9.81f);
		const float touching = 0.01f;
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		// Moves each body, pushes it out of the solid colliders it overlaps along the shallower
		// axis (sideways into another body, that body is pushed instead), then sends the messages.
		internal static void Step(float dt)
		{
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
			var now = new HashSet<(Collider2D, Collider2D)>();
			// Kinematic bodies are skipped entirely here, so they never move by their velocity, as
			// Unity's kinematic bodies do.
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => !b.isKinematic))
			{
				body.velocity += (gravity + body.force * (1 / body.mass)) * dt;
				body.force = Vector2.zero;
				body.transform.position += (Vector3)(body.velocity * dt);
				Collider2D a = body.GetComponent<Collider2D>();
				if (a == null) continue;
				foreach (Collider2D b in colliders.Where(c => c.gameObject != body.gameObject))
				{
					Vector2 d = a.center - b.center;
					Vector2 overlap = a.half + b.half - new Vector2(Math.Abs(d.x), Math.Abs(d.y));
					if (overlap.x < -touching || overlap.y < -touching || (overlap.x <= touching && overlap.y <= touching)) continue;
					now.Add(a.id < b.id ? (a, b) : (b, a));
					if (a.isTrigger || b.isTrigger || overlap.x <= 0 || overlap.y <= 0) continue;
					Rigidbody2D other = b.rigidbody2D;
					if (overlap.x < overlap.y)
					{
						float side = d.x >= 0 ? 1 : -1;
						if (other != null && !other.isKinematic)
							other.transform.position -= new Vector3(side * overlap.x, 0, 0);
						else
						{
							body.transform.position += new Vector3(side * overlap.x, 0, 0);
							if (body.velocity.x * side < 0) body.velocity.x = 0;
						}
					}
					else
					{
						float side = d.y >= 0 ? 1 : -1;
						body.transform.position += new Vector3(0, side * overlap.y, 0);
						if (body.velocity.y * side < 0) body.velocity.y = 0;
					}
				}
			}
			foreach (var (a, b) in now)
			{
				// In this stub trigger pairs get no OnTriggerEnter2D, only Stay each step and then
				// Exit. Solid pairs get only OnCollisionEnter2D, without the Stay and Exit
				// messages Unity also sends.
				if (a.isTrigger || b.isTrigger)
				{
					a.gameObject.SendMessage("OnTriggerStay2D", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerStay2D", a, SendMessageOptions.DontRequireReceiver);
				}
				else if (!contacts.Contains((a, b)))
				{
					a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
				}
			}
			foreach (var (a, b) in contacts.Where(k => !now.Contains(k) && k.Item1 && k.Item2 && (k.Item1.isTrigger || k.Item2.isTrigger)))
			{
				a.gameObject.SendMessage("OnTriggerExit2D", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTriggerExit2D", a, SendMessageOptions.DontRequireReceiver);
			}
			contacts = now;
		}

		// The nearest collider on the mask within the distance; one that holds the origin is met at 0.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = distance;
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				float enter = 0, leave = nearest;
				if (Slab(origin.x, direction.x, c.center.x, c.half.x, ref enter, ref leave)
					&& Slab(origin.y, direction.y, c.center.y, c.half.y, ref enter, ref leave)
					&& (hit.collider == null || enter < nearest))
				{
					nearest = enter;
					hit = new RaycastHit2D { collider = c, point = origin + direction * enter };
				}
			}
			return hit;
		}

		static bool Slab(float from, float dir, float center, float half, ref float enter, ref float leave)
		{
			if (dir == 0) return Math.Abs(from - center) <= half;
			float t0 = (center - half - from) / dir, t1 = (center + half - from) / dir;
			enter = Math.Max(enter, Math.Min(t0, t1));
			leave = Math.Min(leave, Math.Max(t0, t1));
			return enter <= leave;
		}

		public static Collider2D OverlapPoint(Vector2 point) =>
			Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c =>
				Math.Abs(point.x - c.center.x) <= c.half.x && Math.Abs(point.y - c.center.y) <= c.half.y);
	}
}
