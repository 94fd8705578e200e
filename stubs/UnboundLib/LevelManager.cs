// Stand-in for UnboundLib (the ROUNDS modding library), UnboundLib.Utils: LevelManager, the list of
// every level a match may be played on, by scene name with a category and a display name, and Level,
// one entry of it (its category). Registered levels are active, and the game's MapManager.levels
// follows the active ones.
using System.Collections.Generic;

namespace UnboundLib.Utils
{
    public class LevelManager
    {
        public static Dictionary<string, Level> levels = new Dictionary<string, Level>();

        /// <summary>The scene names registered, in order.</summary>
        private static readonly List<string> active = new List<string>();
        private static readonly Dictionary<string, string> visualNames = new Dictionary<string, string>();

        static LevelManager()
        {
            Stubs.Engine.Resetting += () =>
            {
                levels.Clear();
                active.Clear();
                visualNames.Clear();
            };
        }

        /// <summary>
        /// Adds each level (a scene name) under <paramref name="category"/>, shown by its name in
        /// <paramref name="mapNames"/>; a level already known is left as it is.
        /// </summary>
        public static void RegisterNamedMaps(IEnumerable<string> paths, IDictionary<string, string> mapNames, string category)
        {
            foreach (string path in paths)
            {
                if (levels.ContainsKey(path)) continue;
                levels.Add(path, new Level(category));
                active.Add(path);
            }
            foreach (KeyValuePair<string, string> name in mapNames)
            {
                visualNames[name.Key] = name.Value;
            }
            if (MapManager.instance != null) MapManager.instance.levels = active.ToArray();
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
        public string category;

        public Level(string category)
        {
            this.category = category;
        }
    }
}
