// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): CameraZoomHandler, on the game's
// camera rig. It frames the loaded map: each camera under it shows the map's size (its orthographic
// size). The game eases toward it over a few frames; the stand-in sets it each frame.
using UnityEngine;

public class CameraZoomHandler : MonoBehaviour
{
    private void Update()
    {
        if (MapManager.instance == null || MapManager.instance.currentMap == null || MapManager.instance.currentMap.Map == null) return;
        float size = MapManager.instance.currentMap.Map.size;
        foreach (Camera camera in GetComponentsInChildren<Camera>())
        {
            camera.orthographicSize = size;
        }
    }
}
