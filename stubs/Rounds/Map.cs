// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): Map, the root of a loaded level;
// the level's objects (terrain, SpawnPoints, ...) are its children. size is the camera's orthographic
// size (half the height the camera shows, in world units) while the map is played.
using UnityEngine;

public class Map : MonoBehaviour
{
    public float size = 15f;
}
