using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using BepInEx.Logging;
using MapsExt;
using MapsExt.MapObjects;
using MapsExt.Properties;
using MultiverseCards.Core;
using MultiverseCards.Terrain;
using MultiverseCards.Util;
using Sirenix.Serialization;
using UnityEngine;

namespace MultiverseCards.Maps;

/// <summary>
/// Offers the plug-in's maps through MapsExtended and dresses them when they are loaded.
/// MapsExtended is a soft dependency: without it the maps are simply not offered.
/// </summary>
internal static class MapKit
{
    internal const string MapsExtendedGuid = "io.olavim.rounds.mapsextended";

    /// <summary>
    /// The MapsExtended release whose file format the .map files follow; its loader reads
    /// versions starting with "1." as this format.
    /// </summary>
    private const string FormatVersion = "1.4.2";

    private static BaseUnityPlugin plugin;
    private static ConfigFile config;
    private static ManualLogSource log;
    private static string root;

    private static readonly List<MapKitMap> Maps = new List<MapKitMap>();
    private static readonly Dictionary<MapKitMap, ConfigEntry<bool>> Offered = new Dictionary<MapKitMap, ConfigEntry<bool>>();

    /// <summary>
    /// Keeps what the plug-in hands over, builds every [MapKitData] map and binds whether each
    /// is offered. Called after the plug-in's config reset, so these settings survive it.
    /// </summary>
    internal static void Init(BaseUnityPlugin plugin, ConfigFile config, ManualLogSource log, string root)
    {
        MapKit.plugin = plugin;
        MapKit.config = config;
        MapKit.log = log;
        MapKit.root = root;
        // A later load of the plug-in (a new Awake) starts from its own maps, not the last ones.
        Maps.Clear();
        Offered.Clear();
        foreach (Type type in plugin.GetType().Assembly.GetTypes())
        {
            if (!type.IsDefined(typeof(MapKitDataAttribute), false)) continue;
            MethodInfo build = type.GetMethod("Build", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
                                              null, Type.EmptyTypes, null);
            MapKitMap map = (MapKitMap)build.Invoke(null, null);
            Maps.Add(map);
            Offered[map] = config.Bind("Maps", map.Name, true,
                "Offer this map as a level through MapsExtended.");
        }
    }

    /// <summary>
    /// Writes each offered map where MapsExtended looks for .map files (the folder's name is the
    /// level category) and starts watching for the level to dress it.
    /// </summary>
    internal static void Start()
    {
        if (!Chainloader.PluginInfos.ContainsKey(MapsExtendedGuid))
        {
            log.LogInfo("MapsExtended is not loaded; the plug-in's maps are not offered.");
            return;
        }
        string folder = Path.Combine(Paths.PluginPath, root);
        Directory.CreateDirectory(folder);
        foreach (MapKitMap map in Maps)
        {
            string file = Path.Combine(folder, map.Key + ".map");
            // A file left from a launch that offered the map would still be found by MapsExtended.
            if (!Offered[map].Value)
            {
                File.Delete(file);
                continue;
            }
            File.WriteAllBytes(file, SerializationUtility.SerializeValue(ToCustomMap(map), DataFormat.JSON));
        }
        plugin.gameObject.AddComponent<MapKitDresser>();
    }

    /// <summary>The map as MapsExtended stores it: pieces, then spawns, then ropes.</summary>
    private static CustomMap ToCustomMap(MapKitMap map)
    {
        List<MapObjectData> objects = new List<MapObjectData>();
        foreach (MapKitPiece piece in map.Pieces)
        {
            SpatialMapObjectData data = PieceData(piece.Kind);
            data.Active = piece.Active;
            data.Position = new PositionProperty(piece.X, piece.Y);
            data.Scale = new ScaleProperty(piece.W, piece.H);
            data.Rotation = new RotationProperty(piece.Rotation);
            data.Animation = new AnimationProperty(Keyframes(piece.Keys));
            objects.Add(data);
        }
        foreach (MapKitSpawn spawn in map.Spawns)
        {
            objects.Add(new SpawnData
            {
                Id = new SpawnIDProperty(spawn.Id, spawn.Team),
                Position = new PositionProperty(spawn.X, spawn.Y),
            });
        }
        foreach (MapKitRope rope in map.Ropes)
        {
            objects.Add(new RopeData { Position = new RopePositionProperty(rope.Start, rope.End) });
        }
        CustomMapSettings settings = new CustomMapSettings(new Vector2(map.WidthPx, map.HeightPx), map.ViewportPx);
        return new CustomMap(map.Id, map.Name, FormatVersion, settings, objects.ToArray());
    }

    /// <summary>The MapsExtended object for a MapKitKind code.</summary>
    private static SpatialMapObjectData PieceData(int kind)
    {
        switch (kind)
        {
            case MapKitKind.GroundCircle: return new GroundCircleData();
            case MapKitKind.Box: return new BoxData();
            case MapKitKind.BoxDestructible: return new BoxDestructibleData();
            case MapKitKind.Saw: return new SawData();
            case MapKitKind.SawDynamic: return new SawDynamicData();
            case MapKitKind.Ball: return new BallData();
            default: return new GroundData();
        }
    }

    /// <summary>Each key as a MapsExtended keyframe; none for a piece that stands still.</summary>
    private static AnimationKeyframe[] Keyframes(MapKitKey[] keys)
    {
        if (keys == null) return new AnimationKeyframe[0];
        AnimationKeyframe[] frames = new AnimationKeyframe[keys.Length];
        for (int i = 0; i < keys.Length; i++)
        {
            MapKitKey k = keys[i];
            frames[i] = new AnimationKeyframe(new PositionProperty(k.X, k.Y), new ScaleProperty(k.W, k.H),
                                              new RotationProperty(k.Rotation))
            {
                Duration = k.Seconds,
                CurveType = (CurveType)k.Curve,
            };
        }
        return frames;
    }

    /// <summary>
    /// Dresses a loaded MapsExtended map if it is one of ours and its objects are the ones the
    /// map was written with; returns the map, or null when nothing was attached.
    /// </summary>
    internal static MapKitMap Dress(Map loaded, CustomMap custom)
    {
        MapKitMap map = Maps.Find(m => m.Id == custom.Id);
        if (map == null) return null;
        Transform container = loaded.transform;
        // The dress and hazards are placed by object index, so a map whose objects were changed
        // or reordered after it was written would get them on the wrong pieces.
        bool ours = container.childCount == map.ObjectCount
            && Vector2.Distance(container.GetChild(map.RefObject).localPosition, new Vector2(map.RefX, map.RefY)) < 0.01f;
        if (!ours)
        {
            log.LogWarning("Map '" + map.Name + "' does not hold the objects it was written with; it is left undressed.");
            return null;
        }

        for (int i = 0; i < map.Pieces.Length; i++)
        {
            if (map.Pieces[i].Hazard == MapKitHazardType.Lava)
            {
                container.GetChild(i).gameObject.AddComponent<MapKitLava>();
            }
        }

        string folder = root + ".Maps." + (map.DressId ?? map.Key) + ".";
        foreach (MapKitLayer layer in map.Layers)
        {
            Sprite sprite = layer.Image == null ? CarveGfx.Square : DressSprite(folder + layer.Image + ".png");
            GameObject go = new GameObject("MapKit_" + (layer.Image ?? "square"));
            go.transform.SetParent(container, false);
            go.transform.localPosition = new Vector3(layer.X, layer.Y, 0f);
            go.transform.localRotation = Quaternion.Euler(0f, 0f, layer.Rotation);
            // The sprite is one unit wide, so the scale is the width in world units and the height
            // keeps the image's own aspect out of it.
            float aspect = sprite == null ? 1f : sprite.texture.width / (float)sprite.texture.height;
            go.transform.localScale = new Vector3(Mathf.Abs(layer.W), Mathf.Abs(layer.H) * aspect, 1f);
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = sprite;
            sr.flipX = layer.W < 0f;
            sr.flipY = layer.H < 0f;
            sr.color = Rgba(layer.Color);
            // Base and Back draw under the pieces (order 0), Paint and above over them.
            sr.sortingOrder = (layer.Layer - MapKitLayerKind.Paint) * 1000 + layer.Order;
            if (layer.Blend != MapKitBlendMode.Normal)
            {
                sr.material = BlendMaterial(layer.Blend);
            }
            if (layer.Follow >= 0)
            {
                go.AddComponent<MapKitFollow>().Init(container.GetChild(layer.Follow));
            }
        }
        return map;
    }

    /// <summary>An embedded dress image as a sprite one world unit wide.</summary>
    private static Sprite DressSprite(string resource)
    {
        Texture2D t = Fx.LoadTexture(resource);
        return t == null ? null : Visuals.MakeSprite(t, new Vector2(0.5f, 0.5f), "MapKit_" + resource);
    }

    private static Color Rgba(uint c)
    {
        return new Color((c >> 24 & 0xFF) / 255f, (c >> 16 & 0xFF) / 255f, (c >> 8 & 0xFF) / 255f, (c & 0xFF) / 255f);
    }

    /// <summary>
    /// A material whose blend state gives the mode; "Particles/Standard Unlit" reads its blend
    /// factors and operation from these properties.
    /// </summary>
    private static Material BlendMaterial(MapKitBlendMode blend)
    {
        UnityEngine.Rendering.BlendMode src = UnityEngine.Rendering.BlendMode.SrcAlpha;
        UnityEngine.Rendering.BlendMode dst = UnityEngine.Rendering.BlendMode.One;
        UnityEngine.Rendering.BlendOp op = UnityEngine.Rendering.BlendOp.Add;
        switch (blend)
        {
            case MapKitBlendMode.Lighten:
                src = UnityEngine.Rendering.BlendMode.One;
                op = UnityEngine.Rendering.BlendOp.Max;
                break;
            case MapKitBlendMode.Screen:
                src = UnityEngine.Rendering.BlendMode.One;
                dst = UnityEngine.Rendering.BlendMode.OneMinusSrcColor;
                break;
            case MapKitBlendMode.Overlay:
                src = UnityEngine.Rendering.BlendMode.DstColor;
                dst = UnityEngine.Rendering.BlendMode.SrcColor;
                break;
        }
        Material m = new Material(Shader.Find("Particles/Standard Unlit"));
        m.name = "MapKit_" + blend;
        m.SetInt("_SrcBlend", (int)src);
        m.SetInt("_DstBlend", (int)dst);
        m.SetInt("_BlendOp", (int)op);
        return m;
    }
}
