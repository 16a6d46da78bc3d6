// Engine stand-in (plain, not the engine's physics): rigidbodies move by their velocity under
// gravity, colliders are boxes or spheres bounded by world-aligned boxes, and the terrain is a flat
// ground at a height the host sets. First touches call OnCollisionEnter or OnTriggerEnter once.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// Step never turns a body, so angularVelocity and freezeRotation have no effect in this
		/// stub, unlike Unity, where a body rotates by its angular velocity.
		/// </summary>
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool freezeRotation;
		public Vector3 position { get { return transform.position; } }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		internal virtual Vector3 Extents { get { return Vector3.zero; } }
		internal Vector3 Centre { get { return transform.position + center; } }

		public Vector3 ClosestPointOnBounds(Vector3 point)
		{
			Vector3 c = Centre, e = Extents;
			// Bounds here are the transform position plus center, widened by size or radius alone;
			// unlike Unity, the transform's scale and rotation never change them.
			return new Vector3(Mathf.Clamp(point.x, c.x - e.x, c.x + e.x), Mathf.Clamp(point.y, c.y - e.y, c.y + e.y), Mathf.Clamp(point.z, c.z - e.z, c.z + e.z));
		}

		internal bool Touches(Collider other)
		{
			if (this is SphereCollider s) return Vector3.Distance(other.ClosestPointOnBounds(Centre), Centre) <= s.radius;
			if (other is SphereCollider) return other.Touches(this);
			Vector3 d = other.Centre - Centre, e = Extents + other.Extents;
			return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y && Mathf.Abs(d.z) <= e.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents { get { return size / 2; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 Extents { get { return new Vector3(radius, radius, radius); } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
		public GameObject gameObject;
	}

	public class Terrain : Behaviour
	{
		public float height;
		public static Terrain activeTerrain { get { return (Terrain)Object.FindObjectOfType(typeof(Terrain)); } }
		public Vector3 GetPosition() { return transform.position; }
		// Height of the flat ground, relative to the terrain's position.
		public float SampleHeight(Vector3 worldPosition) { return height; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(Object, Object)> touching = new HashSet<(Object, Object)>();

		/// <summary>
		/// Unlike Unity's IgnoreCollision, this stub takes no third argument that could turn a pair
		/// back on; a pair stays ignored until Reset.
		/// </summary>
		public static void IgnoreCollision(Collider a, Collider b)
		{
			ignored.Add((a, b));
			ignored.Add((b, a));
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Engine.LiveComponents().OfType<Collider>().Where(c => Vector3.Distance(c.ClosestPointOnBounds(position), position) <= radius).ToArray();
		}

		internal static void Reset()
		{
			ignored.Clear();
			touching.Clear();
		}

		internal static void Step(float dt)
		{
			Component[] live = Engine.LiveComponents().ToArray();
			Rigidbody[] bodies = live.OfType<Rigidbody>().ToArray();
			Terrain terrain = Terrain.activeTerrain;
			var now = new HashSet<(Object, Object)>();
			foreach (Rigidbody body in bodies)
			{
				if (body.useGravity) body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				if (!terrain) continue;
				Collider own = body.collider;
				float ground = terrain.GetPosition().y + terrain.height;
				Vector3 bottom = own ? own.Centre - new Vector3(0, own.Extents.y, 0) : body.position;
				if (bottom.y > ground) continue;
				body.transform.position += new Vector3(0, ground - bottom.y, 0);
				if (body.velocity.y < 0) body.velocity.y = 0;
				// Friction of the default material (0.6): a body under gravity slows on the ground until it stops.
				Vector3 slide = new Vector3(body.velocity.x, 0, body.velocity.z);
				float stop = 0.6f * gravity.magnitude * dt;
				if (body.useGravity) body.velocity -= slide.magnitude > stop ? slide.normalized * stop : slide;
				if (Touch(now, body, terrain) && !body.gameObject.dying)
					Hit(body.gameObject, terrain.gameObject, new ContactPoint { point = new Vector3(bottom.x, ground, bottom.z), normal = Vector3.up });
			}
			var shapes = live.OfType<Collider>().Select(c => (collider: c, centre: c.Centre, extents: c.Extents, root: c.transform.root)).ToArray();
			// A grid of 10-unit cells on the ground plane, so each body looks only at the shapes near it.
			var grid = new Dictionary<(int, int), List<int>>();
			var everywhere = new List<int>();
			for (int i = 0; i < shapes.Length; i++)
			{
				var cells = Cells(shapes[i].centre, shapes[i].extents);
				if (cells == null) continue;
				if (cells.Count() > 100) { everywhere.Add(i); continue; }
				foreach (var cell in cells)
				{
					if (!grid.TryGetValue(cell, out List<int> list)) grid[cell] = list = new List<int>();
					list.Add(i);
				}
			}
			int[] seen = new int[shapes.Length];
			int stamp = 0;
			foreach (Rigidbody body in bodies)
			{
				Collider own = body.collider;
				if (!own || own.isTrigger) continue;
				Transform root = body.transform.root;
				Vector3 centre = own.Centre, extents = own.Extents;
				var near = Cells(centre, extents);
				if (near == null) continue;
				stamp++;
				foreach (int i in everywhere.Concat(near.SelectMany(cell => grid.TryGetValue(cell, out List<int> list) ? list : Enumerable.Empty<int>())))
				{
					if (seen[i] == stamp) continue;
					seen[i] = stamp;
					var shape = shapes[i];
					Vector3 d = shape.centre - centre, e = shape.extents + extents;
					if (Mathf.Abs(d.x) > e.x || Mathf.Abs(d.y) > e.y || Mathf.Abs(d.z) > e.z || ReferenceEquals(shape.root, root)) continue;
					Collider other = shape.collider;
					if (ignored.Contains((own, other)) || !own.Touches(other)) continue;
					if (!Touch(now, own, other) || body.gameObject.dying || other.gameObject.dying) continue;
					if (other.isTrigger)
					{
						body.gameObject.SendMessage("OnTriggerEnter", other);
						other.gameObject.SendMessage("OnTriggerEnter", own);
						continue;
					}
					// Unlike Unity, touching solid colliders are never pushed apart and keep their
					// velocities; only OnCollisionEnter is sent, with no OnCollisionStay or
					// OnCollisionExit.
					Vector3 point = other.ClosestPointOnBounds(centre);
					Vector3 normal = (centre - point).normalized;
					if (normal.magnitude == 0) normal = Vector3.up;
					Hit(body.gameObject, other.gameObject, new ContactPoint { point = point, normal = normal });
					Hit(other.gameObject, body.gameObject, new ContactPoint { point = point, normal = -normal });
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static IEnumerable<(int, int)> Cells(Vector3 centre, Vector3 extents)
		{
			float x0 = (centre.x - extents.x) / 10, x1 = (centre.x + extents.x) / 10, z0 = (centre.z - extents.z) / 10, z1 = (centre.z + extents.z) / 10;
			if (!(Mathf.Abs(x0) < 1e6f && Mathf.Abs(x1) < 1e6f && Mathf.Abs(z0) < 1e6f && Mathf.Abs(z1) < 1e6f)) return null;
			return from x in Enumerable.Range((int)System.Math.Floor(x0), (int)System.Math.Floor(x1) - (int)System.Math.Floor(x0) + 1)
				from z in Enumerable.Range((int)System.Math.Floor(z0), (int)System.Math.Floor(z1) - (int)System.Math.Floor(z0) + 1)
				select (x, z);
		}

		// Records a touch this step; true when it was not touching in the last one.
		static bool Touch(HashSet<(Object, Object)> now, Object a, Object b)
		{
			if (now.Contains((b, a))) return false;
			now.Add((a, b));
			return !touching.Contains((a, b)) && !touching.Contains((b, a));
		}

		static void Hit(GameObject receiver, GameObject other, ContactPoint contact)
		{
			receiver.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { contact }, gameObject = other });
		}
	}
}
