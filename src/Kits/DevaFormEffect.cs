using MultiverseCards.Core;
using MultiverseCards.Util;
using UnityEngine;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// Deva Form: a successful block also turns you intangible (the Wraith's
    /// treatment) for a moment. Needs Wraith Form; has its own internal cooldown.
    /// </summary>
    public class DevaFormEffect : BlockTechnique
    {
        /// <summary>Pale violet, tinting the ghost rings.</summary>
        internal static readonly Color Pale = new Color(0.85f, 0.75f, 1f, 1f);

        private static bool loggedFirst;
        private float readyAt;

        protected override void OnBlock()
        {
            // Dead owners and blocks during the cooldown do nothing.
            if (!Alive || Time.time < readyAt) return;
            var wraith = GetComponent<WraithFormEffect>();
            // Without Wraith Form nothing happens and the cooldown is not spent.
            if (wraith == null) return;

            // The cooldown is at least 0.5 s and starts at the block, not when intangibility ends.
            readyAt = Time.time
                + Mathf.Max(0.5f, Plugin.DevaGhostCooldown.Value);
            // Intangibility is clamped to 0.1–3 s.
            wraith.GrantIntangible(Mathf.Clamp(Plugin.DevaGhostSeconds.Value, 0.1f, 3f));

            if (BodyVisibility.Visible(player))
            {
                var p = (Vector2)transform.position;
                var r = Players.Radius(player);
                Fx.Ring(p, r * 4f, r * 1.2f, Pale, 0.3f);
                Fx.Ring(p, r * 1.2f, r * 4.5f, new Color(Pale.r, Pale.g, Pale.b, 0.8f), 0.35f);
            }

            if (!loggedFirst)
            {
                loggedFirst = true;
                Plugin.Log?.LogInfo($"Deva Form: first block Intangible (player {player.playerID}, {Plugin.DevaGhostSeconds.Value:0.##}s).");
            }
        }

        /// <summary>
        /// Re-enabling clears the cooldown, so the first block afterwards always triggers.
        /// </summary>
        private void OnEnable() { readyAt = 0f; } // re-enabled: the cooldown starts fresh
    }
}
