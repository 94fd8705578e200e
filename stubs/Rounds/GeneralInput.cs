// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): GeneralInput — what the player's
// controls say this frame. The held states (direction, aim, shoot/jump/shield held) are set by whoever
// drives the player; each frame, before the rest of the rig reads it (it is the rig's first part), the
// presses are derived from the held states, so a button held down fires once.
using UnityEngine;

public class GeneralInput : MonoBehaviour
{
    public Vector3 direction;
    public Vector3 aimDirection;

    public bool shootIsPressed;
    public bool shootWasPressed;
    public bool jumpIsPressed;
    public bool jumpWasPressed;
    /// <summary>Held block button (the game reads only its press, shieldWasPressed).</summary>
    public bool shieldIsPressed;
    public bool shieldWasPressed;

    public bool stunnedInput;

    private bool shootWasHeld;
    private bool jumpWasHeld;
    private bool shieldWasHeld;

    private void Update()
    {
        bool locked = stunnedInput;
        shootWasPressed = !locked && shootIsPressed && !shootWasHeld;
        jumpWasPressed = !locked && jumpIsPressed && !jumpWasHeld;
        shieldWasPressed = !locked && shieldIsPressed && !shieldWasHeld;
        shootWasHeld = shootIsPressed;
        jumpWasHeld = jumpIsPressed;
        shieldWasHeld = shieldIsPressed;
    }
}
