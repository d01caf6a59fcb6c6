// Stand-in for UnityEngine.BoundsInt and UnityEngine.Tilemaps (Tilemap, TileBase, Tile): a tilemap holds which cells
// have a tile and converts cells to world points with its cell size and transform. Nothing is drawn. Not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct BoundsInt
    {
        public Vector3Int position, size;
        public BoundsInt(Vector3Int position, Vector3Int size) { this.position = position; this.size = size; }
        public Vector3Int min => position;
        public Vector3Int max => position + size;

        public IEnumerable<Vector3Int> allPositionsWithin
        {
            get
            {
                for (int z = min.z; z < max.z; z++)
                    for (int y = min.y; y < max.y; y++)
                        for (int x = min.x; x < max.x; x++)
                            yield return new Vector3Int(x, y, z);
            }
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }
    public class Tile : TileBase { }

    public sealed class Tilemap : Behaviour
    {
        // Kept as two lists so that Instantiate copies them (it copies lists, not dictionaries); the index is rebuilt.
        private List<Vector3Int> _cells = new List<Vector3Int>();
        private List<TileBase> _cellTiles = new List<TileBase>();
        [System.NonSerialized] private Dictionary<Vector3Int, int> _index;

        private Dictionary<Vector3Int, int> Index()
        {
            if (_index != null && _index.Count == _cells.Count) return _index;
            _index = new Dictionary<Vector3Int, int>();
            for (int i = 0; i < _cells.Count; i++) _index[_cells[i]] = i;
            return _index;
        }

        public Vector3 cellSize { get; } = Vector3.one;

        // The tight box around the filled cells (as after CompressBounds).
        public BoundsInt cellBounds
        {
            get
            {
                if (_cells.Count == 0) return new BoundsInt();
                var cells = _cells;
                var min = new Vector3Int(cells.Min(c => c.x), cells.Min(c => c.y), cells.Min(c => c.z));
                var max = new Vector3Int(cells.Max(c => c.x), cells.Max(c => c.y), cells.Max(c => c.z));
                return new BoundsInt(min, max - min + new Vector3Int(1, 1, 1));
            }
        }

        internal IEnumerable<Vector3Int> FilledCells() => _cells.ToList();

        public void SetTile(Vector3Int position, TileBase tile)
        {
            var index = Index();
            if (index.TryGetValue(position, out int i))
            {
                if (tile != null) { _cellTiles[i] = tile; return; }
                int last = _cells.Count - 1;
                _cells[i] = _cells[last];
                _cellTiles[i] = _cellTiles[last];
                index[_cells[i]] = i;
                _cells.RemoveAt(last);
                _cellTiles.RemoveAt(last);
                index.Remove(position);
            }
            else if (tile != null)
            {
                index[position] = _cells.Count;
                _cells.Add(position);
                _cellTiles.Add(tile);
            }
        }

        public bool HasTile(Vector3Int position) => Index().ContainsKey(position);

        // The cell's corner (its origin), as Unity's CellToWorld gives.
        public Vector3 CellToWorld(Vector3Int cell) =>
            transform.TransformPoint(new Vector3(cell.x * cellSize.x, cell.y * cellSize.y, cell.z * cellSize.z));
    }
}
