// Stand-in for the game engine's physics queries (UnityEngine): box colliders whose overlaps raise
// OnTriggerEnter/OnTriggerExit (see Engine), 2D box colliders hit by Physics2D.Raycast, and the layer table.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); }
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = Vector2.one;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
	}

	public static class Physics2D
	{
		public static bool queriesHitTriggers = true;

		// the topmost (nearest to the camera) active 2D box under the point
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			BoxCollider2D best = null;
			foreach (GameObject g in Engine.live.Where(g => g.activeInHierarchy))
				foreach (BoxCollider2D b in g.GetComponents<BoxCollider2D>())
				{
					if (!b.enabled) continue;
					Vector3 s = b.transform.lossyScale, c = b.transform.TransformPoint(b.offset);
					if (Math.Abs(origin.x - c.x) <= Math.Abs(b.size.x * s.x) / 2 && Math.Abs(origin.y - c.y) <= Math.Abs(b.size.y * s.y) / 2
						&& (best == null || c.z < best.transform.position.z)) best = b;
				}
			return new RaycastHit2D { collider = best };
		}
	}

	public static class Physics
	{
		public static bool queriesHitTriggers = true;
	}

	public struct LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Traffic" };
		public static int NameToLayer(string name) { return Array.IndexOf(layers, name); }
	}
}
