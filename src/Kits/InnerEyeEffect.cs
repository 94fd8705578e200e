using UnityEngine;
using MultiverseCards.Util;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// The Inner Eye: the part that lives here is the one-time log line for the first multi-beam Brimstone.
    /// </summary>
    public class InnerEyeEffect : MonoBehaviour
    {
        private static bool loggedFirst;

        /// <summary>
        /// Logs the first Brimstone fired with The Inner Eye, once: the beam count and the caster's playerID.
        /// </summary>
        internal static void LogFirst(Player p, int beams)
        {
            // Static, so it logs once per process across all players and rounds.
            if (loggedFirst) return;
            loggedFirst = true;
            Plugin.Log?.LogInfo($"The Inner Eye: first {beams}-beam Brimstone (player {(p != null ? p.playerID : -1)}).");
        }
    }
}
