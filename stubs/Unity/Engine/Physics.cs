// Stand-in for the 2D and 3D physics components (Collider2D and its shapes, Collision2D, Rigidbody2D, Collider,
// BoxCollider) and LayerMask. They hold their shapes and settings; there is no simulation, so collision messages do
// not fire by themselves. IsTouching and OverlapPoint answer from the shapes' world-space boxes. Not the engine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        public Bounds bounds
        {
            get
            {
                Bounds? all = null;
                foreach (var b in WorldBoxes())
                {
                    var a = all ?? b;
                    a.Encapsulate(b.min);
                    a.Encapsulate(b.max);
                    all = a;
                }
                return all ?? new Bounds(transform.position, Vector3.zero);
            }
        }

        // The shape as world-space boxes; a plain collider is a point at its position.
        internal virtual IEnumerable<Bounds> WorldBoxes() { yield return new Bounds(transform.TransformPoint(offset), Vector3.zero); }

        internal static Bounds Flat(Bounds b) => new Bounds(new Vector3(b.center.x, b.center.y, 0), new Vector3(b.size.x, b.size.y, 0));

        // True when both are enabled and active and some box of one overlaps or touches some box of the other.
        public bool IsTouching(Collider2D collider)
        {
            if (collider == null || !isActiveAndEnabled || !collider.isActiveAndEnabled) return false;
            var theirs = collider.WorldBoxes().Select(Flat).ToList();
            return WorldBoxes().Select(Flat).Any(mine => theirs.Any(t => mine.Intersects(t)));
        }

        public bool OverlapPoint(Vector2 point) =>
            isActiveAndEnabled && WorldBoxes().Select(Flat).Any(b => b.Contains(new Vector3(point.x, point.y, 0)));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override IEnumerable<Bounds> WorldBoxes()
        {
            var s = transform.lossyScale;
            yield return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        private Vector2[] _points = { new Vector2(-0.5f, -0.5f), new Vector2(-0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, -0.5f) };
        public Vector2[] points { get => (Vector2[])_points.Clone(); set => _points = (Vector2[])value.Clone(); }

        internal override IEnumerable<Bounds> WorldBoxes()
        {
            if (_points.Length == 0) return base.WorldBoxes();
            var b = new Bounds(transform.TransformPoint(_points[0] + offset), Vector3.zero);
            foreach (var p in _points) b.Encapsulate(transform.TransformPoint(p + offset));
            return new[] { b };
        }
    }

    // The contact a script is told about. Nothing creates one here but a test or the host.
    public class Collision2D
    {
        public Collision2D() { }
        // Stand-in only: collider is the other object's, otherCollider the receiver's own, as Unity names them.
        public Collision2D(Collider2D collider, Collider2D otherCollider) { this.collider = collider; this.otherCollider = otherCollider; }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public GameObject gameObject => collider?.gameObject;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [System.Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public bool simulated { get; set; } = true;
    }

    public class Collider : Component { }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct LayerMask
    {
        // Unity's built-in layers; other names take the next free user layer (8 and up) the first time they are asked for.
        private static readonly List<string> Names = new List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            lock (Names)
            {
                if (string.IsNullOrEmpty(layerName)) return -1;
                int i = Names.IndexOf(layerName);
                if (i >= 0) return i;
                if (Names.Count >= 32) return -1;
                Names.Add(layerName);
                return Names.Count - 1;
            }
        }
    }
}

namespace UnityEngine.Tilemaps
{
    // The tilemap's filled cells as boxes.
    public class TilemapCollider2D : Collider2D
    {
        internal override IEnumerable<Bounds> WorldBoxes()
        {
            var map = GetComponent<Tilemap>();
            if (map == null) yield break;
            foreach (var cell in map.FilledCells())
                yield return new Bounds(map.CellToWorld(cell) + Vector3.Scale(map.cellSize, map.transform.lossyScale) * 0.5f,
                    Vector3.Scale(map.cellSize, map.transform.lossyScale));
        }
    }
}
