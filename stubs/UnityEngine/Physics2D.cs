// Stand-in for Unity's 2D physics (Collider2D, CircleCollider2D, Rigidbody2D, Physics2D raycasts,
// trigger messages, LayerMask): a plain replacement with circles only, not Unity itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal virtual bool Holds(Vector2 point) => false;
		internal virtual bool Overlaps(Collider2D other) => false;

		internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;

		internal Rigidbody2D Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb)
					{
						return rb;
					}
				}
				return null;
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		/// <summary>
		/// The radius scaled by the object's world scale.
		/// </summary>
		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
			}
		}

		internal override bool Holds(Vector2 point) => Vector3.Distance((Vector2)transform.position, point) <= WorldRadius;

		internal override bool Overlaps(Collider2D other) => other is CircleCollider2D c
			&& Vector3.Distance((Vector2)transform.position, (Vector2)c.transform.position) < WorldRadius + c.WorldRadius;
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1;
		public Vector2 velocity;
		public float angularVelocity;
		public bool fixedAngle;
		public float drag;
		public bool isKinematic;

		public void MovePosition(Vector2 pos)
		{
			transform.position = new Vector3(pos.x, pos.y, transform.position.z);
		}

		/// <summary>
		/// A body of mass 1: an impulse adds to the velocity at once, a force over the frame.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
		}
	}

	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform => collider.transform;
	}

	public static class Physics2D
	{
		internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// Every enabled collider on an active object, in the layer mask, that holds the origin (the
		/// scripts cast with a zero direction only), first made first.
		/// </summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Engine.components.OfType<Collider2D>()
				.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Holds(origin))
				.Select(c => new RaycastHit2D { collider = c })
				.ToArray();
		}

		/// <summary>
		/// Moves non-kinematic bodies by their velocity, then sends OnTriggerEnter2D, OnTriggerStay2D
		/// and OnTriggerExit2D to both objects of each pair where one is a trigger and one has a body.
		/// </summary>
		internal static void Step(float deltaTime)
		{
			foreach (Rigidbody2D rb in Engine.components.OfType<Rigidbody2D>().ToList())
			{
				if (!rb.isKinematic && rb.gameObject.activeInHierarchy && rb.velocity != Vector2.zero)
				{
					rb.transform.position += (Vector3)(rb.velocity * deltaTime);
				}
			}

			List<Collider2D> live = Engine.components.OfType<Collider2D>().Where(c => c.Live).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider2D a = live[i], b = live[j];
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger)
						&& (a.Body || b.Body) && a.Overlaps(b))
					{
						now.Add((a, b));
					}
				}
			}
			foreach ((Collider2D, Collider2D) pair in touching.Where(p => !now.Contains(p)).ToList())
			{
				Message(pair, "OnTriggerExit2D");
			}
			foreach ((Collider2D, Collider2D) pair in now)
			{
				Message(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Message((Collider2D a, Collider2D b) pair, string message)
		{
			if (!pair.a.destroyed)
			{
				Engine.Send(pair.a.gameObject, message, pair.b);
			}
			if (!pair.b.destroyed)
			{
				Engine.Send(pair.b.gameObject, message, pair.a);
			}
		}
	}

	public struct LayerMask
	{
		internal static readonly Dictionary<string, int> names = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };

		/// <summary>
		/// Unity's built-in layers and those the host adds; -1 when unknown.
		/// </summary>
		public static int NameToLayer(string layerName) => names.TryGetValue(layerName, out int i) ? i : -1;
	}
}
