// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): SpawnPoint, a place in a map where
// a player of team TEAMID starts a point; ID orders them.
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public int ID;
    public int TEAMID;
    public Vector3 localStartPos;
}
