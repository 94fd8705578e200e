// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): MainMenuHandler, the main menu.
// It is created when the menu starts (the game's main scene loads) and is then MainMenuHandler.instance;
// mods such as MapsExtended wait for it to appear.
using UnityEngine;

public class MainMenuHandler : MonoBehaviour
{
    public static MainMenuHandler instance;

    private void Awake()
    {
        instance = this;
    }
}
