using System;
using UnityEngine;

namespace MultiverseCards.Util;

/// <summary>
/// The plain shapes every effect is built from, drawn in code so no effect depends on an image
/// that may be missing, and the one way a world sprite is made.
/// </summary>
internal static class Visuals
{
    private static Sprite dotSprite;
    private static Sprite glowSprite;
    private static Sprite starSprite;

    /// <summary>A solid round dot with a soft rim, one world unit across. Drawn once, shared by
    /// every spark, bomb and veil.</summary>
    internal static Sprite DotSprite => Draw(ref dotSprite, 64, 64, new Vector2(0.5f, 0.5f), "MV_Dot", (x, y) =>
    {
        // dist is 0 at the centre and 1 at the edge of the inscribed circle. Full
        // alpha out to 0.8, then a linear fall to nothing at the edge, so the disc
        // reads as solid without a jagged border.
        float dist = Distance(x, y, 32f);
        float a = Mathf.Clamp01((1f - dist) / 0.2f);
        return new Color(1f, 1f, 1f, a);
    });

    /// <summary>A soft light: bright in the middle, fading smoothly to nothing at the rim, one
    /// world unit across. Drawn once, shared by every flash and aura.</summary>
    internal static Sprite GlowSprite => Draw(ref glowSprite, 128, 128, new Vector2(0.5f, 0.5f), "MV_Glow", (x, y) =>
    {
        // Squaring the linear falloff keeps a bright heart and a long faint tail; at
        // half the radius alpha is already down to a quarter.
        float k = Mathf.Clamp01(1f - Distance(x, y, 64f));
        return new Color(1f, 1f, 1f, k * k);
    });

    /// <summary>A four-point star: thin rays along both axes that taper to points at the
    /// edges, over a small soft core. One world unit across, drawn once.</summary>
    internal static Sprite StarSprite => Draw(ref starSprite, 128, 128, new Vector2(0.5f, 0.5f), "MV_Star", (x, y) =>
    {
        float half = 64f;
        float dx = Mathf.Abs((x + 0.5f - half) / half);
        float dy = Mathf.Abs((y + 0.5f - half) / half);
        // A ray's half-width shrinks linearly from 0.14 at the centre to 0 at the
        // tip, so each arm is a long thin wedge; the pixel belongs to the arm whose
        // wedge it falls in, softened over its outer part.
        float along = Mathf.Max(dx, dy);
        float across = Mathf.Min(dx, dy);
        float width = 0.14f * (1f - along);
        float ray = width > 0f ? Mathf.Clamp01(1f - across / width) : 0f;
        // The core fills the crossing so the arms meet in a bright centre.
        float core = Mathf.Clamp01(1f - Mathf.Sqrt(dx * dx + dy * dy) / 0.25f);
        float a = Mathf.Clamp01(Mathf.Max(ray * ray * 1.5f, core));
        return new Color(1f, 1f, 1f, a);
    });

    /// <summary>A new object with a sprite renderer, under <paramref name="parent"/> (in the
    /// world when null) at its origin. Callers name their objects "MV_..." so BodyVisibility
    /// can tell them from the player's own drawings.</summary>
    internal static SpriteRenderer MakeWorldSprite(string name, Transform parent, Sprite sprite, Color color,
                                                   int layer = 0, int sortingOrder = 0)
    {
        GameObject go = new GameObject(name);
        go.layer = layer;
        // Local values are kept, so the sprite starts on the parent's origin and the caller
        // places it from there.
        if (parent != null) go.transform.SetParent(parent, false);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = sprite;
        sr.color = color;
        sr.sortingOrder = sortingOrder;
        return sr;
    }

    /// <summary>The one way a shape is drawn in code: a w × h texture, clamped and smoothed,
    /// whose pixels <paramref name="pixel"/> colours from their column and row, made into a
    /// sprite once and kept in <paramref name="cache"/>.</summary>
    internal static Sprite Draw(ref Sprite cache, int w, int h, Vector2 pivot, string name, Func<int, int, Color> pixel)
    {
        if (cache != null) return cache;
        Texture2D t = new Texture2D(w, h, TextureFormat.RGBA32, false);
        t.wrapMode = TextureWrapMode.Clamp;
        t.filterMode = FilterMode.Bilinear;
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                t.SetPixel(x, y, pixel(x, y));
        t.Apply();
        cache = MakeSprite(t, pivot, name);
        return cache;
    }

    /// <summary>A pixel centre's distance from the middle of the texture, 1 at the inscribed
    /// circle.</summary>
    private static float Distance(int x, int y, float half)
    {
        float dx = x + 0.5f - half;
        float dy = y + 0.5f - half;
        return Mathf.Sqrt(dx * dx + dy * dy) / half;
    }

    /// <summary>Pixels per unit equal to the width, as Fx does, so the sprite is one world unit
    /// across and a scale is a size in world units.</summary>
    internal static Sprite MakeSprite(Texture2D t, Vector2 pivot, string name)
    {
        Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), pivot, t.width);
        s.name = name;
        return s;
    }
}
