// Stand-in for Unity's physics as the scripts use it: trigger boxes. Enabled colliders on active
// objects whose world boxes overlap send OnTriggerEnter once and OnTriggerExit when they part, to
// the MonoBehaviours of both objects, when at least one of the two has a Rigidbody.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() => touching.Clear();

		internal static void Simulate()
		{
			var colliders = Player.LiveObjects().Where(g => g.activeInHierarchy && !g.pendingDestroy)
				.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.attachedRigidbody != null || b.attachedRigidbody != null) && a.Overlaps(b))
						now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
				}
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
			{
				touching.Remove(pair);
				if (colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2)) Send(pair, "OnTriggerExit");
			}
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
			{
				touching.Add(pair);
				Send(pair, "OnTriggerEnter");
			}
		}

		static void Send((Collider a, Collider b) pair, string message)
		{
			foreach (var m in pair.a.GetComponents<MonoBehaviour>())
				if (pair.a && pair.b) Player.Call(m, message, pair.b);
			foreach (var m in pair.b.GetComponents<MonoBehaviour>())
				if (pair.a && pair.b) Player.Call(m, message, pair.a);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
				return null;
			}
		}

		internal virtual (Vector3 min, Vector3 max) Bounds => (transform.position, transform.position);

		internal bool Overlaps(Collider other)
		{
			var (amin, amax) = Bounds;
			var (bmin, bmax) = other.Bounds;
			// Only x and y are compared, so boxes apart along z still overlap in this stub, unlike
			// Unity, which tests all three axes.
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box stays axis-aligned and ignores the transform's rotation, unlike Unity's box
		/// collider, which turns with its object.
		/// </summary>
		internal override (Vector3 min, Vector3 max) Bounds
		{
			get
			{
				var s = transform.lossyScale;
				var half = new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) / 2f;
				var c = transform.TransformPoint(center);
				return (c - half, c + half);
			}
		}
	}

	/// <summary>Marks an object that takes part in trigger contacts.</summary>
	public class Rigidbody : Component { }
}
