using System.Linq;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnboundLib.Networking;
using UnityEngine;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// Chrono Gate: a Time-Stop around your spot, a smaller relay at the landing
    /// spot with a beam across the space moved, and both held a beat longer.
    /// </summary>
    public class ChronoGateEffect : Technique
    {
        private static readonly Color Gold = new Color(1.0f, 0.9f, 0.55f, 1.0f);
        private static bool loggedFirst;

        /// <summary>Called with a move's endpoints.</summary>
        internal void Open(Vector2 from, Vector2 to)
        {
            if (player == null || data == null || data.dead) return;
            // Starts from the owner's normal Stopwatch bubble, then adds GateExtraTime, which
            // cannot be negative.
            StopwatchEffect.Bubble(player, out var radius, out var seconds);
            seconds += Mathf.Max(0f, Plugin.GateExtraTime.Value);

            // main bubble where you stood
            StopwatchEffect.TimeStopAt(player, from, radius, seconds);

            // relay at the landing spot (skip when the move was a blink/short hop)
            var relayed = (to - from).sqrMagnitude >= 0.25f;
            if (relayed)
            {
                StopwatchEffect.TimeStopAt(player, to,
                    Mathf.Max(0.5f, radius * Mathf.Clamp(Plugin.GateExitRadius.Value, 0.3f, 2f)), seconds);
                Fx.Beam(from, to, 0.1f, new Color(Gold.r, Gold.g, Gold.b, 0.7f), 0.45f);
                Fx.Ring(to, 0.4f, radius * 1.2f, Gold, 0.3f);
            }
            if (!loggedFirst)
            {
                loggedFirst = true;
                Plugin.Log?.LogInfo($"Chrono Gate: first gate (radius {radius:0.#}, {seconds:0.##}s, two bubbles: {relayed}).");
            }
        }
    }
}
