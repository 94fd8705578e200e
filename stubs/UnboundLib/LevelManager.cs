// Stand-in for UnboundLib (the ROUNDS modding library), UnboundLib.Utils: LevelManager, the list of
// every level a match may be played on, by scene name with a category and a display name, and Level,
// one entry of it. Registered levels are active, and the game's MapManager.levels follows the active
// ones.
using System.Collections.Generic;
using System.Linq;

namespace UnboundLib.Utils
{
    public class LevelManager
    {
        public static Dictionary<string, Level> levels = new Dictionary<string, Level>();
        public static List<string> activeLevels = new List<string>();
        public static List<string> categories = new List<string>();

        private static readonly Dictionary<string, string> visualNames = new Dictionary<string, string>();

        static LevelManager()
        {
            Stubs.Engine.Resetting += () =>
            {
                levels.Clear();
                activeLevels.Clear();
                categories.Clear();
                visualNames.Clear();
            };
        }

        /// <summary>
        /// Adds each level (a scene name) under <paramref name="category"/>, shown by its name in
        /// <paramref name="mapNames"/>; a level already known is left as it is.
        /// </summary>
        public static void RegisterNamedMaps(IEnumerable<string> paths, IDictionary<string, string> mapNames, string category = "Modded")
        {
            foreach (string path in paths)
            {
                if (levels.ContainsKey(path)) continue;
                levels.Add(path, new Level(path, true, false, category));
                activeLevels.Add(path);
                if (!categories.Contains(category)) categories.Add(category);
            }
            foreach (KeyValuePair<string, string> name in mapNames)
            {
                visualNames[name.Key] = name.Value;
            }
            if (MapManager.instance != null) MapManager.instance.levels = activeLevels.ToArray();
        }

        /// <summary>The name a level is shown by: its registered name, else its scene name.</summary>
        public static string GetVisualName(string path)
        {
            string name;
            return visualNames.TryGetValue(path, out name) ? name : path;
        }
    }

    public class Level
    {
        public string name;
        public bool enabled;
        public bool selected;
        public string category;

        public Level(string name, bool enabled, bool selected = false, string category = "Vanilla")
        {
            this.name = name;
            this.enabled = enabled;
            this.selected = selected;
            this.category = category;
        }
    }
}
