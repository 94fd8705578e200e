using UnityEngine;

namespace MultiverseCards.Core
{
    /// <summary>
    /// The playfield is what the camera shows: the game's camera is orthographic and frames the
    /// whole map (MapsExtended maps change its size), so its view is read each time rather than
    /// kept.
    /// </summary>
    internal static class MapBounds
    {
        /// <summary>The camera's view in world units: its centre ± orthographicSize × aspect across, ± orthographicSize up and down.</summary>
        internal static Rect Get()
        {
            Camera cam = Camera.main;
            float halfH = cam.orthographicSize;
            float halfW = halfH * cam.aspect;
            Vector2 c = cam.transform.position;
            return new Rect(c.x - halfW, c.y - halfH, halfW * 2f, halfH * 2f);
        }

        /// <summary>The top edge, where sky strikes come in from.</summary>
        internal static float Top
        {
            get { return Get().yMax; }
        }

        /// <summary>The nearest point at least <paramref name="inset"/> inside the edges.</summary>
        internal static Vector2 Clamp(Vector2 at, float inset)
        {
            Rect b = Get();
            return new Vector2(Mathf.Clamp(at.x, b.xMin + inset, b.xMax - inset),
                               Mathf.Clamp(at.y, b.yMin + inset, b.yMax - inset));
        }

        /// <summary>Inside the playfield grown by <paramref name="margin"/> on every side; a negative margin asks for that much room inside.</summary>
        internal static bool Contains(Vector2 at, float margin)
        {
            Rect b = Get();
            return at.x >= b.xMin - margin && at.x <= b.xMax + margin
                && at.y >= b.yMin - margin && at.y <= b.yMax + margin;
        }
    }
}
