/*
 * Builds one fixed map description entirely from literals: Build fills a new MapKitMap with its
 * naming and size fields, then assigns the piece, rope, spawn and layer arrays and returns the
 * object. It takes no input and touches no shared state, so each call yields a fresh, identical
 * map. The arrays are linked only through numbers. The reference point repeats the first piece's
 * position, and several layers refer to pieces by their position in the piece array, so the order
 * of Pieces matters.
 */
using MapsExt;

namespace MultiverseCards.Maps.Gen
{
    /// <summary>
    /// Has no fields and a single method, so nothing must be set up before Build is called.
    /// </summary>
    [MapKitData]
    internal static class JungleCreekMap
    {
        /// <summary>
        /// Every value below is written out in place, so the result never varies between calls and
        /// nothing is cached between them.
        /// </summary>
        internal static MapKitMap Build()
        {
            // RefObject 0 with RefX -32.775 and RefY -8 repeats the x and y of the first entry in
            // Pieces, so moving that piece without updating these leaves them apart. WidthPx over
            // HeightPx, 1920/1080, equals the first layer's 568.8889/320.
            var m = new MapKitMap
            {
                Key = "jungle_creek",
                Id = "lel.mv.jungle_creek.v2",
                Name = "Creek of the Fallen",
                DressId = null,
                WidthPx = 1920,
                HeightPx = 1080,
                ViewportPx = 1080,
                ObjectCount = 44,
                RefObject = 0,
                RefX = -32.775f,
                RefY = -8f,
                HideThemeParticles = true,
            };
            // Holds 38 entries. Indices 0–3 and 7–19 sit on the left, and 20–36 repeat them in the
            // same order with x and rotation negated, e.g. -30.9638 at index 3 becomes 30.9638 at
            // 23. Indices 4, 5, 6 and 37 sit at x 0. Only index 5 passes a hazard type (Lava); the
            // rest pass 0. The five keyed entries are 15, 19, 32, 36 and 37. In 15 and 32 every
            // key keeps the piece's x and y and only the fifth value swings 0, 5, 0, -5 (mirrored
            // on the right). In 19, 36 and 37 the last key returns to the piece's own x and y.
            m.Pieces = new[] {
                MK.P(0, -32.775f, -8f, 5.55f, 5f, 0f, null, true),
                MK.P(0, -25.275f, -14.975f, 20.55f, 9.95f, 0f, null, true),
                MK.P(0, -10.75f, -16.475f, 9.5f, 6.95f, 0f, null, true),
                MK.P(0, -13.2717f, -12.7862f, 5.831f, 3f, -30.9638f, null, true),
                MK.P(0, 0f, -18.475f, 12f, 2.95f, 0f, null, true),
                MK.P(MapKitHazardType.Lava, 0f, -16.45f, 2.4f, 2.4f, 0f, null, true),
                MK.P(0, 0f, -9.9f, 10f, 0.8f, 0f, null, true),
                MK.P(0, -12f, -6.4f, 3f, 0.8f, 0f, null, true),
                MK.P(0, -24f, -6.4f, 3f, 0.8f, 0f, null, true),
                MK.P(0, -7f, -2.4f, 3f, 0.8f, 0f, null, true),
                MK.P(0, -30f, -2.4f, 3.6f, 0.8f, 0f, null, true),
                MK.P(0, -12f, 1.6f, 3f, 0.8f, 0f, null, true),
                MK.P(0, -24f, 1.6f, 3f, 0.8f, 0f, null, true),
                MK.P(0, -7f, 5.6f, 3f, 0.8f, 0f, null, true),
                MK.P(0, -30f, 5.6f, 3.6f, 0.8f, 0f, null, true),
                MK.P(0, -23f, 9.6f, 3f, 0.8f, 0f, new MapKitKey[] { MK.K(-23f, 9.6f, 3f, 0.8f, 0f, 1f, 0), MK.K(-23f, 9.6f, 3f, 0.8f, 5f, 1.25f, 2), MK.K(-23f, 9.6f, 3f, 0.8f, 0f, 1.25f, 1), MK.K(-23f, 9.6f, 3f, 0.8f, -5f, 1.25f, 2), MK.K(-23f, 9.6f, 3f, 0.8f, 0f, 1.25f, 1) }, true),
                MK.P(0, -35.05f, 3.55f, 1f, 18.1f, 0f, null, true),
                MK.P(0, -30.7f, 10.4f, 1f, 3.2f, 0f, null, true),
                MK.P(0, -29.1f, 12.3f, 4.2f, 0.6f, 0f, null, true),
                MK.P(0, -18f, 10.6f, 2.2f, 3.4f, 0f, new MapKitKey[] { MK.K(-18f, 10.6f, 2.2f, 3.4f, 0f, 1f, 0), MK.K(-18f, 10.6f, 2.2f, 3.4f, 0f, 2.6f, 0), MK.K(-18f, 10.9f, 2.2f, 3.4f, 0f, 0.3f, 2), MK.K(-18f, 10.72f, 2.2f, 3.4f, 0f, 0.3f, 3), MK.K(-18f, 11.08f, 2.2f, 3.4f, 0f, 0.3f, 2), MK.K(-18f, -6.9f, 2.2f, 3.4f, 0f, 1f, 1), MK.K(-18f, -6.9f, 2.2f, 3.4f, 0f, 2.2f, 0), MK.K(-18f, 10.6f, 2.2f, 3.4f, 0f, 5.5f, 3) }, true),
                MK.P(0, 32.775f, -8f, 5.55f, 5f, 0f, null, true),
                MK.P(0, 25.275f, -14.975f, 20.55f, 9.95f, 0f, null, true),
                MK.P(0, 10.75f, -16.475f, 9.5f, 6.95f, 0f, null, true),
                MK.P(0, 13.2717f, -12.7862f, 5.831f, 3f, 30.9638f, null, true),
                MK.P(0, 12f, -6.4f, 3f, 0.8f, 0f, null, true),
                MK.P(0, 24f, -6.4f, 3f, 0.8f, 0f, null, true),
                MK.P(0, 7f, -2.4f, 3f, 0.8f, 0f, null, true),
                MK.P(0, 30f, -2.4f, 3.6f, 0.8f, 0f, null, true),
                MK.P(0, 12f, 1.6f, 3f, 0.8f, 0f, null, true),
                MK.P(0, 24f, 1.6f, 3f, 0.8f, 0f, null, true),
                MK.P(0, 7f, 5.6f, 3f, 0.8f, 0f, null, true),
                MK.P(0, 30f, 5.6f, 3.6f, 0.8f, 0f, null, true),
                MK.P(0, 23f, 9.6f, 3f, 0.8f, 0f, new MapKitKey[] { MK.K(23f, 9.6f, 3f, 0.8f, 0f, 1f, 0), MK.K(23f, 9.6f, 3f, 0.8f, -5f, 1.25f, 2), MK.K(23f, 9.6f, 3f, 0.8f, 0f, 1.25f, 1), MK.K(23f, 9.6f, 3f, 0.8f, 5f, 1.25f, 2), MK.K(23f, 9.6f, 3f, 0.8f, 0f, 1.25f, 1) }, true),
                MK.P(0, 35.05f, 3.55f, 1f, 18.1f, 0f, null, true),
                MK.P(0, 30.7f, 10.4f, 1f, 3.2f, 0f, null, true),
                MK.P(0, 29.1f, 12.3f, 4.2f, 0.6f, 0f, null, true),
                MK.P(0, 18f, 10.6f, 2.2f, 3.4f, 0f, new MapKitKey[] { MK.K(18f, 10.6f, 2.2f, 3.4f, 0f, 1f, 0), MK.K(18f, 10.6f, 2.2f, 3.4f, 0f, 2.6f, 0), MK.K(18f, 10.9f, 2.2f, 3.4f, 0f, 0.3f, 2), MK.K(18f, 10.72f, 2.2f, 3.4f, 0f, 0.3f, 3), MK.K(18f, 11.08f, 2.2f, 3.4f, 0f, 0.3f, 2), MK.K(18f, -6.9f, 2.2f, 3.4f, 0f, 1f, 1), MK.K(18f, -6.9f, 2.2f, 3.4f, 0f, 2.2f, 0), MK.K(18f, 10.6f, 2.2f, 3.4f, 0f, 5.5f, 3) }, true),
                MK.P(0, 0f, -5.9f, 7.5f, 2f, 0f, new MapKitKey[] { MK.K(0f, -5.9f, 7.5f, 2f, 0f, 1f, 0), MK.K(0f, -5.9f, 7.5f, 2f, 0f, 4f, 0), MK.K(0f, 11.7f, 7.5f, 2f, 0f, 5.8667f, 3), MK.K(0f, 11.7f, 7.5f, 2f, 0f, 0.8f, 0), MK.K(11f, 11.7f, 7.5f, 2f, 0f, 3.6667f, 3), MK.K(11f, 11.7f, 7.5f, 2f, 0f, 1f, 0), MK.K(-11f, 11.7f, 7.5f, 2f, 0f, 7.3333f, 3), MK.K(-11f, 11.7f, 7.5f, 2f, 0f, 1f, 0), MK.K(0f, 11.7f, 7.5f, 2f, 0f, 3.6667f, 3), MK.K(0f, 11.7f, 7.5f, 2f, 0f, 0.8f, 0), MK.K(0f, -5.9f, 7.5f, 2f, 0f, 5.8667f, 3) }, true),
            };
            // No ropes are used; an empty array is assigned rather than null.
            m.Ropes = new MapKitRope[] { };
            // Six spawns. The first argument runs 0 to 5, and the second alternates 0 for negative
            // x and 1 for the mirrored positive x. Each y is 1.1 above a piece's y plus half its
            // height. For example, index 10 at y -2.4 with height 0.8 gives -2.4 + 0.4 + 1.1 =
            // -0.9. Index 1 at -14.975 with height 9.95 gives -14.975 + 4.975 + 1.1 = -8.9.
            m.Spawns = new[] {
                MK.S(0, 0, -27f, -8.9f),
                MK.S(1, 1, 27f, -8.9f),
                MK.S(2, 0, -30f, -0.9f),
                MK.S(3, 1, 30f, -0.9f),
                MK.S(4, 0, -29f, 7.1f),
                MK.S(5, 1, 29f, 7.1f),
            };
            // Entries are grouped by first argument in ascending order: 0, 1, 3, 4, 5. Kind 1 ids
            // run 100 to 119 in listing order, and kind 5 ids run 0 to 3. Each right-hand twin
            // repeats its left entry with x and width negated, and vines and crown also flip the
            // twelfth argument. The five kind 4 entries pass 15, 19, 32, 36 and 37, and all other
            // entries pass -1. Each of those indices is a keyed piece with the same x, y, width
            // and height. Inserting or removing a piece before index 37 therefore makes these
            // numbers point at different pieces. The water layer spans x 0, width 12, matching
            // floor piece 4.
            m.Layers = new[] {
                MK.L(0, null, 0f, 0f, 568.8889f, 320f, 0f, 0, 117771519, -1, MapKitBlendMode.Normal, 0f, 0f, 0f),
                MK.L(1, "bg", 0f, 0f, 77.1111f, 46f, 0f, 0, 4294967295, -1, MapKitBlendMode.Normal, 0f, 0f, 0f),
                MK.L(1, "stack", -32.8f, -2f, 5.6f, 7f, 0f, 100, 4294967295, -1, MapKitBlendMode.Normal, 0f, 0f, 0f),
                MK.L(1, "stack", 32.8f, -2f, -5.6f, 7f, 0f, 101, 4294967295, -1, MapKitBlendMode.Normal, 0f, 0f, 0f),
                MK.L(1, "strike", -18.6298f, -0.3491f, 2.4f, 25f, -12f, 102, 4294967193, -1, MapKitBlendMode.Add, 0.92f, 3.1f, 0f),
                MK.L(1, "strike", 9.2834f, -2.7404f, 2.4f, 25f, -9f, 103, 4294967193, -1, MapKitBlendMode.Add, 0.92f, 4.3f, 1.7f),
                MK.L(1, "strike", 29.4505f, -0.4884f, 2.4f, 25f, -15f, 104, 4294967193, -1, MapKitBlendMode.Add, 0.92f, 3.7f, 3.4f),
                MK.L(1, "blast", -21.5f, -5.4f, 4.4f, 2.6f, 0f, 105, 4294967193, -1, MapKitBlendMode.Lighten, 0.25f, 2.3f, 0f),
                MK.L(1, "blast", 9.5f, -5.1f, 4.4f, 2.6f, 0f, 106, 4294967193, -1, MapKitBlendMode.Lighten, 0.25f, 3.1f, 1f),
                MK.L(1, "blast", 30f, -5.2f, 4.4f, 2.6f, 0f, 107, 4294967193, -1, MapKitBlendMode.Lighten, 0.25f, 3.9f, 2f),
                MK.L(1, "tracer", -12f, -4.4f, 8f, 1f, 0f, 108, 4294967218, -1, MapKitBlendMode.Add, 0.85f, 1.3f, 0f),
                MK.L(1, "tracer", 16f, -3.6f, 8f, 1f, 0f, 109, 4294967218, -1, MapKitBlendMode.Add, 0.85f, 1.7f, 2f),
                MK.L(1, "smoke", -32f, 4.5f, 4f, 9f, 0f, 110, 4294967218, -1, MapKitBlendMode.Screen, 0.4f, 7f, 0f),
                MK.L(1, "smoke", 32f, 4.5f, -4f, 9f, 0f, 111, 4294967218, -1, MapKitBlendMode.Screen, 0.4f, 7f, 0f),
                MK.L(1, "vines", -15f, 13.5f, 9f, 13f, 0f, 112, 4294967270, -1, MapKitBlendMode.Overlay, 2f, 6f, 0f),
                MK.L(1, "vines", 15f, 13.5f, -9f, 13f, 0f, 113, 4294967270, -1, MapKitBlendMode.Overlay, -2f, 6f, 0f),
                MK.L(1, "beacon", -18f, -1.5f, 1.6f, 17f, 0f, 114, 4294967180, -1, MapKitBlendMode.Lighten, 0.12f, 1.6f, 0f),
                MK.L(1, "beacon", 18f, -1.5f, -1.6f, 17f, 0f, 115, 4294967180, -1, MapKitBlendMode.Lighten, 0.12f, 1.6f, 0f),
                MK.L(1, "lz", 0f, -5.5f, 6f, 8f, 0f, 116, 4294967193, -1, MapKitBlendMode.Add, 0.3f, 0.9f, 0f),
                MK.L(1, "fireflies", 0f, -11f, 60f, 6f, 0f, 117, 4294967193, -1, MapKitBlendMode.Screen, 0.4f, 6f, 0f),
                MK.L(1, "crown", -29.5f, 15.2f, 13f, 8f, 0f, 118, 4294967282, -1, MapKitBlendMode.Overlay, 1.2f, 7f, 0f),
                MK.L(1, "crown", 29.5f, 15.2f, -13f, 8f, 0f, 119, 4294967282, -1, MapKitBlendMode.Overlay, -1.2f, 7f, 0f),
                MK.L(3, "paint", 0f, -3.675f, 71.7f, 33.15f, 0f, 0, 4294967295, -1, MapKitBlendMode.Normal, 0f, 0f, 0f),
                MK.L(4, "skin0", -23f, 9.6f, 3f, 0.8f, 0f, 0, 4294967295, 15, MapKitBlendMode.Normal, 0f, 0f, 0f),
                MK.L(4, "skin1", -18f, 10.6f, 2.2f, 3.4f, 0f, 0, 4294967295, 19, MapKitBlendMode.Normal, 0f, 0f, 0f),
                MK.L(4, "skin0", 23f, 9.6f, 3f, 0.8f, 0f, 0, 4294967295, 32, MapKitBlendMode.Normal, 0f, 0f, 0f),
                MK.L(4, "skin1", 18f, 10.6f, 2.2f, 3.4f, 0f, 0, 4294967295, 36, MapKitBlendMode.Normal, 0f, 0f, 0f),
                MK.L(4, "skin2", 0f, -5.9f, 7.5f, 2f, 0f, 0, 4294967295, 37, MapKitBlendMode.Normal, 0f, 0f, 0f),
                MK.L(5, "water", 0f, -16.55f, 12f, 1.1f, 0f, 0, 4294967122, -1, MapKitBlendMode.Screen, 0.05f, 2.4f, 0f),
                MK.L(5, "rain", 0f, 0f, 71f, 40f, 0f, 1, 4294967081, -1, MapKitBlendMode.Screen, 0.5f, 0.45f, 0f),
                MK.L(5, "embers", -28f, -1f, 12f, 16f, 0f, 2, 4294967096, -1, MapKitBlendMode.Screen, 0.9f, 5f, 0f),
                MK.L(5, "embers", 28f, -1f, -12f, 16f, 0f, 3, 4294967096, -1, MapKitBlendMode.Screen, 0.9f, 5f, 0f),
            };
            // Nothing here checks that the layer indices still match Pieces, so they must be kept
            // in step by hand when pieces are reordered.
            return m;
        }
    }
}
