// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): TimeHandler (the game's clock
// and time scale), GamefeelManager (screen shake) — and SFPolygon, the drop-shadow polygon of the
// SFSoftShadows package the game's art uses.
using UnityEngine;

/// <summary>The game's clock: the frame's time, scaled by the game's own time scale.</summary>
public class TimeHandler : MonoBehaviour
{
    public static float timeScale = 1f;

    public static float deltaTime => Time.deltaTime * timeScale;
    public static float fixedDeltaTime => Time.fixedDeltaTime * timeScale;

    static TimeHandler()
    {
        Stubs.Engine.Resetting += () => timeScale = 1f;
    }
}

/// <summary>Screen shake. Nothing is shown here, so a jolt changes nothing.</summary>
public class GamefeelManager : MonoBehaviour
{
    public static void GameFeel(Vector2 direction)
    {
    }
}

/// <summary>A shape that casts a soft drop shadow; switching it off removes the shadow.</summary>
public class SFPolygon : MonoBehaviour
{
}
