// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): TimeHandler (the game's clock
// and time scale), GamefeelManager (screen shake) — and SFPolygon, the drop-shadow polygon of the
// SFSoftShadows package the game's art uses.
using UnityEngine;

/// <summary>The game's clock: the frame's time, scaled by the game's own time scale.</summary>
public class TimeHandler : MonoBehaviour
{
    public static TimeHandler instance;
    public static float timeScale = 1f;

    public static float deltaTime => Time.deltaTime * timeScale;
    public static float fixedDeltaTime => Time.fixedDeltaTime * timeScale;

    static TimeHandler()
    {
        Stubs.Engine.Resetting += () => timeScale = 1f;
    }

    private void Awake()
    {
        instance = this;
    }
}

/// <summary>Screen shake: each jolt adds to a shake that dies away.</summary>
public class GamefeelManager : MonoBehaviour
{
    public static GamefeelManager instance;

    /// <summary>The camera offset the shake gives right now.</summary>
    public Vector2 shake;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        shake = Vector2.MoveTowards(shake, Vector2.zero, shake.magnitude * 10f * Time.unscaledDeltaTime + 0.01f);
    }

    public static void GameFeel(Vector2 direction)
    {
        if (instance != null) instance.AddGameFeel(direction);
    }

    public void AddGameFeel(Vector2 direction)
    {
        shake += direction;
    }
}

/// <summary>A shape that casts a soft drop shadow; switching it off removes the shadow.</summary>
public class SFPolygon : MonoBehaviour
{
}
