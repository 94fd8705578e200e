// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): SpawnPoint, the mark of a place in
// a map where a player starts a point.
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
}
