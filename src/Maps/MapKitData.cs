using System;
using UnityEngine;

namespace MultiverseCards.Maps;

/// <summary>
/// Marks a static class whose static Build() returns a <see cref="MapKitMap"/>, so MapKit.Init
/// finds every map of the plug-in without a list to keep in step.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
internal sealed class MapKitDataAttribute : Attribute
{
}

/// <summary>What a piece does besides standing there; 0 (None) is plain terrain.</summary>
internal enum MapKitHazardType
{
    None,
    Lava,
}

/// <summary>How a dress layer mixes with what is drawn under it.</summary>
internal enum MapKitBlendMode
{
    Normal,
    Add,
    Lighten,
    Screen,
    Overlay,
}

/// <summary>
/// One map as the plug-in describes it: the pieces, spawns and ropes MapsExtended builds, and
/// the dress MapKit lays over them once the level is loaded.
/// </summary>
internal sealed class MapKitMap
{
    /// <summary>Names the .map file and, unless DressId is set, the dress images' folder.</summary>
    internal string Key;
    /// <summary>The MapsExtended map id; the level is "MapsExtended:" + Id.</summary>
    internal string Id;
    internal string Name;
    /// <summary>Another map's dress folder to borrow; null uses Key.</summary>
    internal string DressId;
    internal int WidthPx;
    internal int HeightPx;
    internal int ViewportPx;
    /// <summary>
    /// How many objects the loaded map holds (pieces, spawns and ropes); with RefObject, RefX
    /// and RefY it tells that the loaded objects are this map's before the dress is attached.
    /// </summary>
    internal int ObjectCount;
    internal int RefObject;
    internal float RefX;
    internal float RefY;
    /// <summary>The dress replaces the game's background, so its particles would show through.</summary>
    internal bool HideThemeParticles;
    internal MapKitPiece[] Pieces;
    internal MapKitRope[] Ropes;
    internal MapKitSpawn[] Spawns;
    internal MapKitLayer[] Layers;
}

/// <summary>A piece of terrain; its index in Pieces is its index among the loaded objects.</summary>
internal sealed class MapKitPiece
{
    /// <summary>A MapKitKind code: which MapsExtended object the piece becomes.</summary>
    internal int Kind;
    internal MapKitHazardType Hazard;
    internal float X;
    internal float Y;
    internal float W;
    internal float H;
    /// <summary>Degrees.</summary>
    internal float Rotation;
    /// <summary>Null for a piece that stands still; the first key is the start state.</summary>
    internal MapKitKey[] Keys;
    internal bool Active;
}

/// <summary>One keyframe of a moving piece: where it is after Seconds of Curve.</summary>
internal sealed class MapKitKey
{
    internal float X;
    internal float Y;
    internal float W;
    internal float H;
    internal float Rotation;
    internal float Seconds;
    /// <summary>MapsExtended's CurveType: 0 Linear, 1 EaseIn, 2 EaseOut, 3 EaseInOut.</summary>
    internal int Curve;
}

internal sealed class MapKitSpawn
{
    internal int Id;
    internal int Team;
    internal float X;
    internal float Y;
}

internal sealed class MapKitRope
{
    internal Vector2 Start;
    internal Vector2 End;
}

/// <summary>One dress sprite, drawn in world units over the map.</summary>
internal sealed class MapKitLayer
{
    /// <summary>A MapKitLayerKind draw layer (Base, Back, Paint, Skin, Front).</summary>
    internal int Layer;
    /// <summary>The embedded image's name; null draws a plain square.</summary>
    internal string Image;
    internal float X;
    internal float Y;
    /// <summary>A negative width or height flips the image.</summary>
    internal float W;
    internal float H;
    internal float Rotation;
    /// <summary>Order within the draw layer.</summary>
    internal int Order;
    /// <summary>0xRRGGBBAA.</summary>
    internal uint Color;
    /// <summary>Index in Pieces of the piece the layer moves with, or -1.</summary>
    internal int Follow;
    internal MapKitBlendMode Blend;
    /// <summary>
    /// Kept with the layer as given; MK.L names no motion kind, so they move nothing and the
    /// layer stands still.
    /// </summary>
    internal float Amplitude;
    internal float Period;
    internal float Phase;
}

/// <summary>Short builders so a map reads as one line per object.</summary>
internal static class MK
{
    /// <summary>A ground piece, a hazard when <paramref name="hazard"/> is not None.</summary>
    internal static MapKitPiece P(MapKitHazardType hazard, float x, float y, float w, float h,
                                  float rotation, MapKitKey[] keys, bool active)
    {
        return new MapKitPiece
        {
            Kind = MapKitKind.Ground, Hazard = hazard, X = x, Y = y, W = w, H = h,
            Rotation = rotation, Keys = keys, Active = active,
        };
    }

    internal static MapKitKey K(float x, float y, float w, float h, float rotation, float seconds, int curve)
    {
        return new MapKitKey { X = x, Y = y, W = w, H = h, Rotation = rotation, Seconds = seconds, Curve = curve };
    }

    internal static MapKitSpawn S(int id, int team, float x, float y)
    {
        return new MapKitSpawn { Id = id, Team = team, X = x, Y = y };
    }

    internal static MapKitLayer L(int layer, string image, float x, float y, float w, float h,
                                  float rotation, int order, uint color, int follow,
                                  MapKitBlendMode blend, float amplitude, float period, float phase)
    {
        return new MapKitLayer
        {
            Layer = layer, Image = image, X = x, Y = y, W = w, H = h, Rotation = rotation,
            Order = order, Color = color, Follow = follow, Blend = blend,
            Amplitude = amplitude, Period = period, Phase = phase,
        };
    }
}
