// Stand-in for the Unity engine (not rebuilt): 2D physics as far as the game uses it. Colliders are
// boxes or circles placed, scaled and turned by their transform; Physics2D answers point queries
// through layer masks; after each frame's LateUpdate, colliders that began or stopped overlapping
// (one of them a trigger) get OnTriggerEnter2D or OnTriggerExit2D with the other collider.
// Nothing moves by physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        /// <summary>The built-in layers by name; -1 for any other name.</summary>
        public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(builtIn, layerName); }
    }

    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public RigidbodyConstraints2D constraints { get; set; }
    }

    public abstract class Collider2D : Behaviour
    {
        static Collider2D() { Host.afterLateUpdate += Physics2D.SendTriggerMessages; }
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        internal bool Live { get { return !destroyed && enabledValue && go.activeInHierarchy; } }
        /// <summary>True if the world point lies inside the shape.</summary>
        public abstract bool OverlapPoint(Vector2 point);
        /// <summary>The world box around the shape.</summary>
        internal abstract Rect WorldBounds();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 p = transform.InverseTransformPoint(point);
            return Math.Abs(p.x - offset.x) <= size.x / 2f && Math.Abs(p.y - offset.y) <= size.y / 2f;
        }
        internal override Rect WorldBounds()
        {
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            for (int i = 0; i < 4; i++)
            {
                Vector3 c = transform.TransformPoint(new Vector3(offset.x + size.x * ((i & 1) - 0.5f), offset.y + size.y * ((i >> 1) - 0.5f)));
                x0 = Math.Min(x0, c.x); y0 = Math.Min(y0, c.y); x1 = Math.Max(x1, c.x); y1 = Math.Max(y1, c.y);
            }
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        public override bool OverlapPoint(Vector2 point) { return (point - Center).magnitude <= WorldRadius; }
        internal override Rect WorldBounds()
        {
            float r = WorldRadius;
            return new Rect(Center.x - r, Center.y - r, 2 * r, 2 * r);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = ~(1 << 2);
        static List<KeyValuePair<Collider2D, Collider2D>> touching = new List<KeyValuePair<Collider2D, Collider2D>>();

        /// <summary>The live colliders on the layers of the mask, in the order their objects were made.</summary>
        static List<Collider2D> Live(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Host.Objects())
                if ((layerMask & (1 << go.layer)) != 0)
                    foreach (Component c in go.components) if (c is Collider2D col && col.Live) list.Add(col);
            return list;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return Live(layerMask).FindAll(c => c.OverlapPoint(point)).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapPointAll(point, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Only the cast from a point is held (what the game calls: a zero direction or distance): the colliders at the origin.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            if (direction != Vector2.zero && distance != 0f) throw new NotSupportedException("Physics2D stand-in: only a cast from a point");
            return Array.ConvertAll(OverlapPointAll(origin, layerMask), c => new RaycastHit2D { collider = c, point = origin });
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb) return (ca.Center - cb.Center).magnitude <= ca.WorldRadius + cb.WorldRadius;
            Rect ra = a.WorldBounds(), rb = b.WorldBounds();
            return ra.xMin <= rb.xMax && rb.xMin <= ra.xMax && ra.yMin <= rb.yMax && rb.yMin <= ra.yMax;
        }

        static bool Has(List<KeyValuePair<Collider2D, Collider2D>> pairs, Collider2D a, Collider2D b)
        {
            return pairs.Exists(p => ReferenceEquals(p.Key, a) && ReferenceEquals(p.Value, b));
        }

        /// <summary>Run by Host after LateUpdate: enter and exit messages for the trigger pairs that changed.</summary>
        internal static void SendTriggerMessages()
        {
            List<Collider2D> live = Live(AllLayers);
            List<KeyValuePair<Collider2D, Collider2D>> now = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
                        now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                }
            List<KeyValuePair<Collider2D, Collider2D>> before = touching;
            touching = now;
            foreach (KeyValuePair<Collider2D, Collider2D> p in before)
                if (!Has(now, p.Key, p.Value)) Pair(p, "OnTriggerExit2D");
            foreach (KeyValuePair<Collider2D, Collider2D> p in now)
                if (!Has(before, p.Key, p.Value)) Pair(p, "OnTriggerEnter2D");
        }

        static void Pair(KeyValuePair<Collider2D, Collider2D> p, string message)
        {
            if (!p.Key.gameObject.destroyed) Host.Notify(p.Key.gameObject, message, p.Value);
            if (!p.Value.gameObject.destroyed) Host.Notify(p.Value.gameObject, message, p.Key);
        }
    }
}
