// Stand-in for MapsExtended (MapsExt, v1.4.2, plug-in io.olavim.rounds.mapsextended): the plug-in that
// turns .map files into levels. One frame after the main menu starts it reads every *.map under
// BepInEx's plug-in folder (recursively), deserialises each with Sirenix, and registers it with
// UnboundLib as the level "MapsExtended:" + Id in the category named by the file's folder (the part
// after its last "-"). When such a level is loaded, it builds the map's objects into the map, in file
// order. MapManagerExtensions.GetCurrentCustomMap tells which CustomMap is loaded.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BepInEx;
using MapsExt.MapObjects;
using MapsExt.Properties;
using Sirenix.Serialization;
using UnboundLib.Utils;
using UnityEngine;

namespace MapsExt
{
    [BepInDependency("com.willis.rounds.unbound", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin(ModId, ModName, Version)]
    public class MapsExtended : BaseUnityPlugin
    {
        private const string ModId = "io.olavim.rounds.mapsextended";
        private const string ModName = "MapsExtended";
        private const string Version = "1.4.2";
        private const string LevelPrefix = "MapsExtended:";

        internal static MapsExtended instance;

        /// <summary>The maps read at the last main menu, by Id.</summary>
        private readonly Dictionary<string, CustomMap> maps = new Dictionary<string, CustomMap>();
        private MainMenuHandler menuSeen;
        /// <summary>The loaded map last looked at, and the CustomMap built into it (null for another level).</summary>
        internal Map loadedMap;
        internal CustomMap loadedCustomMap;

        private void Awake()
        {
            instance = this;
        }

        private void Update()
        {
            if (MainMenuHandler.instance != null && MainMenuHandler.instance != menuSeen)
            {
                menuSeen = MainMenuHandler.instance;
                StartCoroutine(UpdateMapFilesNextFrame());
            }
            Map map = MapManager.instance != null && MapManager.instance.currentMap != null ? MapManager.instance.currentMap.Map : null;
            if (map != null && map != loadedMap)
            {
                loadedMap = map;
                loadedCustomMap = null;
                // The stand-in game names a loaded map's root after its scene.
                string scene = map.gameObject.name;
                CustomMap custom;
                if (scene.StartsWith(LevelPrefix) && maps.TryGetValue(scene.Substring(LevelPrefix.Length), out custom))
                {
                    LoadMap(map, custom);
                    loadedCustomMap = custom;
                }
            }
        }

        private IEnumerator UpdateMapFilesNextFrame()
        {
            yield return null;
            UpdateMapFiles();
        }

        /// <summary>Reads every .map file under the plug-in folder and registers each as a level.</summary>
        private void UpdateMapFiles()
        {
            maps.Clear();
            Dictionary<string, List<string>> byCategory = new Dictionary<string, List<string>>();
            Dictionary<string, string> names = new Dictionary<string, string>();
            List<string> files = new List<string>(Directory.GetFiles(Paths.PluginPath, "*.map", SearchOption.AllDirectories));
            files.Sort(System.StringComparer.Ordinal);
            foreach (string file in files)
            {
                CustomMap map = SerializationUtility.DeserializeValue<CustomMap>(File.ReadAllBytes(file), DataFormat.JSON);
                string folder = Path.GetFileName(Path.GetDirectoryName(file));
                string category = folder.Substring(folder.LastIndexOf('-') + 1);
                maps[map.Id] = map;
                List<string> levels;
                if (!byCategory.TryGetValue(category, out levels)) byCategory[category] = levels = new List<string>();
                levels.Add(LevelPrefix + map.Id);
                names[LevelPrefix + map.Id] = map.Name;
            }
            foreach (KeyValuePair<string, List<string>> category in byCategory)
            {
                LevelManager.RegisterNamedMaps(category.Value, names, category.Key);
            }
        }

        /// <summary>Builds every object of <paramref name="custom"/> as a child of the map, in order.</summary>
        private static void LoadMap(Map map, CustomMap custom)
        {
            // 1080 px of viewport are 40 world units; size is half of what the camera shows.
            map.size = custom.Settings.ViewportHeight / 1080f * 20f;
            foreach (MapObjectData data in custom.MapObjects)
            {
                GameObject go = Build(data);
                go.transform.SetParent(map.transform, false);
                if (data is SpatialMapObjectData spatial) Place(go.transform, spatial);
                go.SetActive(data.Active);
            }
        }

        private static GameObject Build(MapObjectData data)
        {
            if (data is SpawnData spawn)
            {
                GameObject go = new GameObject("Spawn Point");
                go.AddComponent<SpawnPoint>();
                go.transform.localPosition = spawn.Position.Value;
                return go;
            }
            if (data is RopeData rope)
            {
                // The rope hangs between its two anchors.
                GameObject go = new GameObject("Rope");
                Anchor(go.transform, "Start", rope.Position.StartPosition);
                Anchor(go.transform, "End", rope.Position.EndPosition);
                return go;
            }
            return BuildPiece((SpatialMapObjectData)data);
        }

        /// <summary>
        /// A piece: a one-unit sprite and collider scaled to its size, on the map's layer (0).
        /// Round kinds get a circle, and the kinds that move on their own a Rigidbody2D.
        /// </summary>
        private static GameObject BuildPiece(SpatialMapObjectData data)
        {
            bool round = data is GroundCircleData || data is SawData || data is SawDynamicData || data is BallData;
            bool dynamic = data is BoxData || data is BoxDestructibleData || data is SawDynamicData || data is BallData;
            GameObject go = new GameObject(data.GetType().Name.Replace("Data", ""));
            go.layer = 0;
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = PieceSprite;
            if (round) go.AddComponent<CircleCollider2D>().radius = 0.5f;
            else go.AddComponent<BoxCollider2D>().size = Vector2.one;
            if (dynamic) go.AddComponent<Rigidbody2D>();
            if (data.Animation.Keyframes.Count > 1)
            {
                go.AddComponent<MapObjectAnimation>().keyframes = data.Animation.Keyframes;
            }
            return go;
        }

        private static void Anchor(Transform rope, string name, Vector2 at)
        {
            GameObject anchor = new GameObject(name);
            anchor.transform.SetParent(rope, false);
            anchor.transform.localPosition = at;
        }

        private static void Place(Transform t, SpatialMapObjectData data)
        {
            t.localPosition = data.Position.Value;
            t.localScale = new Vector3(data.Scale.Value.x, data.Scale.Value.y, 1f);
            t.localRotation = Quaternion.Euler(0f, 0f, data.Rotation.Value);
        }

        private static Sprite pieceSprite;

        /// <summary>A piece's sprite, one world unit across (nothing is drawn, so round and square
        /// pieces share it).</summary>
        private static Sprite PieceSprite
        {
            get
            {
                if (pieceSprite == null)
                    pieceSprite = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16);
                return pieceSprite;
            }
        }
    }

    public static class MapManagerExtensions
    {
        /// <summary>The CustomMap now loaded; null for a level MapsExtended did not build.</summary>
        public static CustomMap GetCurrentCustomMap(this MapManager instance)
        {
            MapsExtended ext = MapsExtended.instance;
            if (ext == null || instance.currentMap == null || instance.currentMap.Map == null) return null;
            return ext.loadedMap == instance.currentMap.Map ? ext.loadedCustomMap : null;
        }
    }
}
