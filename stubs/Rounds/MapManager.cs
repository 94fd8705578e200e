// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): MapManager, which holds the level
// list and loads a level by its scene name, and MapWrapper, the loaded map. In the game a level is a
// scene loaded additively; here a loaded level is one new root object named after the scene, holding
// its Map, and the previous level's root is destroyed. Mods (MapsExtended) fill the map they recognise.
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public static MapManager instance;

    /// <summary>The scene names a match picks from; UnboundLib's LevelManager keeps it in step with its active levels.</summary>
    public string[] levels = new string[0];

    /// <summary>The level now loaded; null before the first load.</summary>
    public MapWrapper currentMap;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>Loads levels[id].</summary>
    public void LoadLevelFromID(int id)
    {
        RPCA_LoadLevel(levels[id]);
    }

    public void RPCA_LoadLevel(string sceneName)
    {
        if (currentMap != null && currentMap.Map != null) Destroy(currentMap.Map.gameObject);
        GameObject root = new GameObject(sceneName);
        currentMap = new MapWrapper(root.AddComponent<Map>());
    }
}

/// <summary>
/// The loaded map. The game's also holds the Scene it came from; the stand-in has no scenes, and the
/// map's root object carries the scene's name instead.
/// </summary>
public class MapWrapper
{
    public Map Map;

    public MapWrapper(Map map)
    {
        Map = map;
    }
}
