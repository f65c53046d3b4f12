// Stand-in for the Unity engine's 2D physics, plain: circle colliders, rays against them, bodies that
// move by their velocity, and host calls that deliver the contacts the physics engine would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius
		{
			get { var s = transform.TransformPoint(Vector3.up) - transform.position; return radius * s.magnitude; }
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
		public float mass = 1;
		internal bool IsActiveAndEnabled { get { return !IsGone && gameObject.activeInHierarchy; } }
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point, normal;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
		{
			return RaycastAll(origin, direction, distance).FirstOrDefault();
		}

		/// <summary>Hits nearest first, and at the same distance the collider nearest the camera (lowest z).
		/// A zero direction finds the colliders under the point.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
		{
			var hits = new List<RaycastHit2D>();
			var d = direction.normalized;
			foreach (var c in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<CircleCollider2D>().Where(c => c.enabled))
			{
				Vector2 f = origin - (Vector2)c.transform.position;
				float r = c.WorldRadius, inside = Vector2.Dot(f, f) - r * r, t;
				if (inside <= 0) t = 0;
				else
				{
					float b = Vector2.Dot(f, d), disc = b * b - inside;
					if (d == Vector2.zero || disc < 0 || -b - Mathf.Sqrt(disc) < 0) continue;
					t = -b - Mathf.Sqrt(disc);
				}
				if (t <= distance) hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, distance = t });
			}
			return hits.OrderBy(h => h.distance).ThenBy(h => h.transform.position.z).ToArray();
		}

		/// <summary>Host call: delivers OnCollisionEnter2D to the target's scripts.</summary>
		public static void SendCollision(GameObject target, Collider2D other, Vector2 point, Vector2 normal)
		{
			Engine.Send(target, "OnCollisionEnter2D", new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = point, normal = normal } } });
		}

		/// <summary>Host call: delivers OnTriggerEnter2D to the target's scripts.</summary>
		public static void SendTrigger(GameObject target, Collider2D other)
		{
			Engine.Send(target, "OnTriggerEnter2D", other);
		}
	}
}
