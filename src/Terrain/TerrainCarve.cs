using System.Collections.Generic;
using MultiverseCards.Core;
using UnityEngine;

namespace MultiverseCards.Terrain
{
    /// <summary>
    /// Cuts craters, trenches and shafts out of the map. Strikes call it on every client with the
    /// same shape, and the result depends only on that shape and the map, so the terrain stays the
    /// same everywhere without sending it over the network.
    /// </summary>
    internal static class TerrainCarve
    {
        // The name ScorchMark looks for: a collider with it belongs to its parent piece.
        const string TileName = "lel-carve";

        // Side of a tile in world units. Small enough that the thinnest platforms (0.6 to 0.8)
        // still get two rows and a 0.9 shaft is a few tiles wide, large enough that the biggest
        // ground piece of a map splits into hundreds of objects rather than thousands.
        const float TileSize = 0.5f;

        /// <summary>
        /// Removes the terrain within r of the point and returns how many tiles went, so a caller
        /// can log whether the blast hit anything.
        /// </summary>
        internal static int CarveCircle(Vector2 at, float r, CarveFilter filter, float thin = 1.3f)
        {
            return Carve(at, at, r, filter, thin);
        }

        /// <summary>
        /// Removes the terrain within r of the segment from a to b, so one call cuts a trench or a
        /// shaft with rounded ends; returns how many tiles went.
        /// </summary>
        internal static int CarveCapsule(Vector2 a, Vector2 b, float r, CarveFilter filter, float thin)
        {
            return Carve(a, b, r, filter, thin);
        }

        static int Carve(Vector2 a, Vector2 b, float r, CarveFilter filter, float thin)
        {
            // The box around the shape finds every piece it may touch; the exact test is made per
            // tile below, so a piece that only meets a corner of the box is left whole.
            var size = new Vector2(Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y)) + new Vector2(r, r) * 2f;
            var hits = Physics2D.OverlapBoxAll((a + b) * 0.5f, size, 0f, Technique.TerrainMask);
            var pieces = new List<Collider2D>();
            foreach (var col in hits)
            {
                if (col == null || col.isTrigger) continue;
                // Players and bullets can sit on the terrain layer, but they are never cut.
                if (col.GetComponentInParent<Player>() != null || col.GetComponentInParent<ProjectileHit>() != null) continue;
                var piece = col;
                // A tile stands for its piece, whose own collider was switched off by the first cut.
                if (col.name == TileName) piece = col.transform.parent != null ? col.transform.parent.GetComponent<Collider2D>() : null;
                if (piece == null || pieces.Contains(piece)) continue;
                pieces.Add(piece);
            }

            // Each tile is judged on its own, so the order the pieces were found in does not
            // change the result.
            int removed = 0;
            foreach (var piece in pieces)
            {
                if (filter == CarveFilter.ThinOnly && Thickness(piece) >= thin) continue;
                // Only an uncut piece still has its own collider on.
                if (piece.enabled && !Split(piece, a, b, r)) continue;
                removed += RemoveTiles(piece.transform, a, b, r);
            }
            return removed;
        }

        // Replaces the piece's collider and masks with square tiles under it. Nothing changes
        // when no tile would be cut, so a near miss leaves the piece as it was.
        static bool Split(Collider2D piece, Vector2 a, Vector2 b, float r)
        {
            var t = piece.transform;
            var box = piece as BoxCollider2D;
            var rect = LocalRect(piece);
            var scale = t.lossyScale;
            // Tiles are laid out in the piece's own space, so they turn and move with it; their
            // local size is the world size divided by the piece's scale.
            float lx = TileSize / Mathf.Abs(scale.x);
            float ly = TileSize / Mathf.Abs(scale.y);
            // The small margin keeps a float error from adding a sliver column or row.
            int nx = Mathf.CeilToInt(rect.width / lx - 0.001f);
            int ny = Mathf.CeilToInt(rect.height / ly - 0.001f);

            var tiles = new List<Rect>();
            bool cuts = false;
            for (int j = 0; j < ny; j++)
            {
                for (int i = 0; i < nx; i++)
                {
                    // The last column and row are trimmed to the piece's edge, so the tiles
                    // cover exactly what the piece covered.
                    float x0 = rect.xMin + i * lx, y0 = rect.yMin + j * ly;
                    var tile = Rect.MinMaxRect(x0, y0, Mathf.Min(x0 + lx, rect.xMax), Mathf.Min(y0 + ly, rect.yMax));
                    Vector2 c = t.TransformPoint(tile.center);
                    // A box fills its rectangle; any other shape keeps the tiles whose centre it
                    // holds.
                    if (box == null && !piece.OverlapPoint(c)) continue;
                    tiles.Add(tile);
                    if (Inside(c, a, b, r)) cuts = true;
                }
            }
            if (!cuts) return false;

            var masks = CarveGfx.GetMasksInChildren(piece.gameObject);
            var mask = masks.Length > 0 ? masks[0] : null;
            foreach (var tile in tiles)
            {
                var go = new GameObject(TileName);
                go.layer = piece.gameObject.layer;
                go.transform.SetParent(t, false);
                go.transform.localPosition = new Vector3(tile.center.x, tile.center.y, 0f);
                // The unit square collider and mask sprite take the tile's size from the scale.
                go.transform.localScale = new Vector3(tile.width, tile.height, 1f);
                go.AddComponent<BoxCollider2D>().size = Vector2.one;
                // mapRange bounds each tile's mask to the map's particle fill, so the many small
                // masks do not hide other masked drawings.
                if (mask != null) CarveGfx.CloneMask(mask, go, CarveGfx.Square, true);
            }
            // The renderer stays on: the piece still draws, and scorch marks stay stuck to it.
            piece.enabled = false;
            foreach (var m in masks)
            {
                var mr = m as Renderer;
                if (mr != null) mr.enabled = false;
            }
            return true;
        }

        static int RemoveTiles(Transform piece, Vector2 a, Vector2 b, float r)
        {
            int removed = 0;
            for (int i = 0; i < piece.childCount; i++)
            {
                var tile = piece.GetChild(i);
                // A tile switched off earlier is waiting for its Destroy and is not counted again.
                if (tile.name != TileName || !tile.gameObject.activeSelf) continue;
                if (!Inside(tile.position, a, b, r)) continue;
                // Switched off at once, since Destroy waits for the end of the frame and a cast
                // made in between must already fall through.
                tile.gameObject.SetActive(false);
                Object.Destroy(tile.gameObject);
                removed++;
            }
            return removed;
        }

        // Whether p is closer than r to the segment from a to b (a point when a equals b).
        static bool Inside(Vector2 p, Vector2 a, Vector2 b, float r)
        {
            var ab = b - a;
            float len2 = ab.sqrMagnitude;
            float k = len2 > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2) : 0f;
            return (p - (a + ab * k)).sqrMagnitude < r * r;
        }

        // The piece's collider as a rectangle in its own space. Boxes and circles are read from
        // their shape, so the answer holds after the collider is switched off; other shapes use
        // the world bounds, which only an enabled collider has.
        static Rect LocalRect(Collider2D col)
        {
            var box = col as BoxCollider2D;
            if (box != null) return new Rect(box.offset - box.size * 0.5f, box.size);
            var t = col.transform;
            var circle = col as CircleCollider2D;
            if (circle != null)
            {
                // Unity scales a circle by the larger of the two axis scales.
                var s = t.lossyScale;
                float world = circle.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                var half = new Vector2(world / Mathf.Abs(s.x), world / Mathf.Abs(s.y));
                return new Rect(circle.offset - half, half * 2f);
            }
            var bounds = col.bounds;
            Vector2 lo = t.InverseTransformPoint(bounds.min), hi = lo;
            foreach (var corner in new[] { new Vector3(bounds.min.x, bounds.max.y), new Vector3(bounds.max.x, bounds.min.y), bounds.max })
            {
                Vector2 p = t.InverseTransformPoint(corner);
                lo = Vector2.Min(lo, p);
                hi = Vector2.Max(hi, p);
            }
            return Rect.MinMaxRect(lo.x, lo.y, hi.x, hi.y);
        }

        // The piece's smaller side in world units, which ThinOnly compares with its limit.
        static float Thickness(Collider2D piece)
        {
            var rect = LocalRect(piece);
            var s = piece.transform.lossyScale;
            return Mathf.Min(rect.width * Mathf.Abs(s.x), rect.height * Mathf.Abs(s.y));
        }
    }
}
