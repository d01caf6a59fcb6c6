// Stand-in for UnityEngine.Renderer, SpriteRenderer, SortingLayer, Camera, Canvas and RectTransformUtility: they hold
// the values the scripts set and read (sprite, colour, flip, sorting, camera size); screen points become world and
// local points by plain orthographic maths. Nothing is drawn. Not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public void ResetBounds() { }
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public class SpriteRenderer : Renderer
    {
        private Vector2 _size;
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public SpriteDrawMode drawMode { get; set; }

        // Simple mode follows the sprite's size; sliced and tiled keep the size set here.
        public Vector2 size
        {
            get => drawMode == SpriteDrawMode.Simple && sprite != null ? (Vector2)sprite.bounds.size : _size;
            set => _size = value;
        }

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var local = sprite.bounds;
                if (drawMode != SpriteDrawMode.Simple) local.size = new Vector3(_size.x, _size.y, 0);
                var scale = transform.lossyScale;
                var size = Vector3.Scale(local.size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                var offset = Vector3.Scale(local.center, new Vector3(flipX ? -scale.x : scale.x, scale.y, 0));
                return new Bounds(transform.position + offset, size);
            }
        }
    }

    public struct SortingLayer
    {
        // Layers are numbered in the order their names are first asked for; "Default" is 0.
        private static readonly List<string> Names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            lock (Names)
            {
                int i = Names.IndexOf(name);
                if (i < 0) { Names.Add(name); i = Names.Count - 1; }
                return i;
            }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main =>
            Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        // Orthographic: the screen's centre is the camera's position, its height 2 * orthographicSize world units.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * 2f * orthographicSize * aspect,
                c.y + (p.y / pixelHeight - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }
    }

    public sealed class Canvas : Behaviour { }

    public static class RectTransformUtility
    {
        // With no camera the screen point is taken as a world point (an overlay canvas); with one, it goes through
        // the camera first. The rectangle's plane is always hit, so this always answers true.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
