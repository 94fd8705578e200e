using MultiverseCards.Core;
using MultiverseCards.Util;
using UnityEngine;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// Stratagem Barrage: logs the first Eagle follow-up once.
    /// </summary>
    public class StratagemBarrageEffect : MonoBehaviour
    {
        /// <summary>
        /// Shared by all instances, so the message appears once per session.
        /// </summary>
        private static bool loggedFirst;
        internal static void LogFirst(int bombs)
        {
            // Every later call returns here.
            if (loggedFirst) return;
            loggedFirst = true;
            Plugin.Log?.LogInfo($"Stratagem Barrage: first Eagle follow-up ({bombs} bombs).");
        }
    }
}
