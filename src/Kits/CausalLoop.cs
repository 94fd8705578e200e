using System.Collections.Generic;
using System.Linq;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnboundLib;
using UnboundLib.Networking;
using UnityEngine;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// Causal Loop: a killing blow leaves you at 1 HP instead, followed by a short
    /// grace window. With Rewind held the lost time is rewound; without it the
    /// health is topped up to the minimum directly. One use until re-armed.
    /// </summary>
    public class CausalLoopEffect : Technique
    {
        internal static readonly Color Loop = new Color(0.62f, 0.9f, 1f, 1f);

        /// <summary>
        /// Every live loop, so RearmAll can reset them all together.
        /// </summary>
        private static readonly List<CausalLoopEffect> All = new List<CausalLoopEffect>();

        private static bool loggedFirst;

        internal bool Available = true;
        private float invulnerableUntil = -1f;

        /// <summary>
        /// Stays false until Trigger, because invulnerableUntil starts at -1.
        /// </summary>
        internal bool Invulnerable { get { return Time.time < invulnerableUntil; } }

        /// <summary>Register this loop (Available starts true).</summary>
        protected override void Awake()
        {
            base.Awake();
            All.Add(this);
        }

        /// <summary>Every live loop back to armed with no grace window.</summary>
        internal static void RearmAll()
        {
            // Re-arms the charge and also ends any grace window still running.
            foreach (var c in All)
                if (c != null) { c.Available = true; c.invulnerableUntil = -1f; }
        }

        internal void Trigger()
        {
            Available = false;
            // Grace is clamped to 0.1–3 s whatever the setting.
            invulnerableUntil = Time.time + Mathf.Clamp(Plugin.LoopInvulnerable.Value, 0.1f, 3f);
        }

        /// <summary>Runs after a saved hit lands: loop VFX everywhere, then on the owner's
        /// client a rewind or a heal up to the minimum health.</summary>
        internal void AfterSave()
        {
            // VFX run on every client; the heal or rewind below runs only for the local owner.
            VFX();
            if (!IsLocal || data == null || player == null) return;
            var restore = Mathf.Clamp01(Plugin.LoopRestore.Value);
            var min = Mathf.Clamp01(Plugin.LoopMinHealth.Value);
            var rewind = GetComponent<RewindEffect>();
            // When Rewind handles the recovery, no direct heal is sent.
            var rewound = rewind != null && rewind.OwnerRewind(restore, min);
            if (!rewound)
            {
                // no rewind: heal up to the minimum health
                float heal = Mathf.Max(0f, data.maxHealth * min - data.health);
                // Applied locally, then sent to others so every client's health matches.
                RPCA_LoopHeal(player.playerID, heal);
                if (Players.Networked)
                    NetworkingManager.RPC_Others(typeof(CausalLoopEffect), nameof(RPCA_LoopHeal),
                        player.playerID, heal);
            }
            if (!loggedFirst)
            {
                loggedFirst = true;
                Plugin.Log?.LogInfo($"Causal Loop: first save (rewound: {rewound}, restore {restore:0.##}, min {min:0.##}).");
            }
        }

        [UnboundRPC]
        public static void RPCA_LoopHeal(int playerID, float heal)
        {
            var p = Players.ById(playerID);
            // Zero or negative heals, and dead or missing players, are ignored.
            if (p == null || p.data == null || p.data.dead || heal <= 0f
                || p.data.healthHandler == null) return;
            p.data.healthHandler.Heal(heal);
        }

        private void VFX()
        {
            try
            {
                var at = (Vector2)transform.position;
                Sfx.Play("loop", 1.0f);
                if (BodyVisibility.Visible(player))
                {
                    Fx.Flash(at, 4, new Color(0.85f, 0.97f, 1f, 0.95f), 0.25f);
                    Fx.Ring(at, 4.5f, 0.4f, Loop, 0.35f);
                    Fx.Ring(at, 0.4f, 3.2f, Color.white, 0.3f);
                    // a ring of sparkles around the body
                    for (var i = 0; i < 8; i++)
                    {
                        // Eight sparkles spaced 45° apart at radius 1.6.
                        var a = i * Mathf.PI / 4f;
                        Fx.Star(at + new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * 1.6f,
                                0.45f, Loop, 0.35f);
                    }
                }
                Fx.Shake(Vector2.up * 1.2f);
            }
            catch (System.Exception e) { Plugin.Log?.LogWarning("Causal Loop FX: " + e.Message); }
        }

        // ---------------------------------------------------- per-frame loop pip

        private SpriteRenderer pip, halo;

        /// <summary>Two small cosmetics that keep Causal Loop readable mid-fight: a cyan
        /// pip hanging just below the body while the loop is armed, and a shield halo
        /// while the post-save grace window is up.</summary>
        private void Update()
        {
            // The sprites are made the first time the player is visible in play and are then
            // reused.
            if (data == null) return;
            var playing = data.isPlaying && BodyVisibility.Visible(player);
            if (playing && pip == null)
            {
                pip = Fx.MakeSprite("MV_CausalLoopPip", Fx.RingSprite, Loop, 27);
                halo = Fx.MakeSprite("MV_CausalLoopHalo", Fx.RingSprite, Loop, 26);
            }
            if (pip == null) return;

            var armed = playing && Available;
            var grace = playing && Invulnerable;
            if (pip.enabled != armed) pip.enabled = armed;
            // Enabled flags are written only when they change.
            if (halo.enabled != grace) halo.enabled = grace;

            var r = Players.Radius(player);
            var p = (Vector2)transform.position;
            if (armed)
            {
                // Hangs 0.32 below the bottom of the body.
                pip.transform.position = new Vector3(p.x, p.y - r - 0.32f, 0);
                var bob = 0.32f + 0.03f * Mathf.Sin(Time.time * 3f);
                pip.transform.localScale = new Vector3(bob * 1.6f, bob * 0.7f, 1);
                // a slow yaw so it reads as "toroidal", with a twinkle in the alpha
                pip.transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(Time.time * 2f) * 8f);
                pip.color = new Color(Loop.r, Loop.g, Loop.b, 0.55f + 0.25f * Mathf.Sin(Time.time * 4f));
            }
            if (grace)
            {
                // chest-high shield bubble, pulsing fast so the window can't be missed
                var hd = r * 3f * (1f + 0.08f * Mathf.Sin(Time.time * 18f));
                halo.transform.position = new Vector3(p.x, p.y, 0);
                halo.transform.localScale = new Vector3(hd, hd, 1);
                halo.color = new Color(Loop.r, Loop.g, Loop.b, 0.7f);
            }
        }

        private void OnDisable()
        {
            // Hidden here; destroyed only in OnDestroy.
            if (pip != null) pip.enabled = false;
            if (halo != null) halo.enabled = false;
        }

        private void OnDestroy()
        {
            All.Remove(this);
            if (pip != null) UnityEngine.Object.Destroy(pip.gameObject);
            if (halo != null) UnityEngine.Object.Destroy(halo.gameObject);
        }
    }

    /// <summary>
    /// Prefix on HealthHandler.DoDamage: a killing blow is cut down to leave 1 HP and
    /// uses up the loop; during the grace window that follows, hits are skipped.
    /// The Postfix runs the save effects.
    /// </summary>
    [HarmonyLib.HarmonyPatch(typeof(HealthHandler), nameof(HealthHandler.DoDamage))]
    internal static class CausalLoopPatch
    {
        private static bool warned;

        /// <returns>__state is set when the hit was saved (read by the Postfix).</returns>
        [HarmonyLib.HarmonyPriority(HarmonyLib.Priority.VeryLow)]
        private static bool Prefix(HealthHandler __instance, CharacterData ___data, ref Vector2 damage,
            bool lethal, bool ignoreBlock, bool __runOriginal, out CausalLoopEffect __state)
        {
            __state = null;
            // Keeps another prefix's skip and does not spend the loop on a hit that never lands.
            if (!__runOriginal) return false; // another prefix already skipped this hit
            if (___data == null || ___data.player == null) return true;
            var eff = ___data.player.GetComponent<CausalLoopEffect>();
            if (eff == null) return true;
            try
            {
                if (damage == Vector2.zero || !___data.isPlaying || ___data.dead
                    || __instance.isRespawning) return true;
                // Blocked hits are left to the game and do not use the charge.
                if (!ignoreBlock && ___data.block != null && ___data.block.IsBlocking()) return true;
                // During grace, every unblocked hit on this player is cancelled.
                if (eff.Invulnerable) return false; // the post-loop window: nothing lands
                if (!eff.Available || !lethal) return true;
                // a hit that doesn't kill leaves the charge alone
                if (___data.health - damage.magnitude > 0f) return true;

                // The direction is kept and the length becomes health−1; at 7 HP that is 6, and it
                // never goes below 0.
                damage = damage.normalized * Mathf.Max(0f, ___data.health - 1f); // exactly to 1 HP
                eff.Trigger();
                __state = eff;
            }
            catch (System.Exception e)
            {
                if (!warned)
                {
                    warned = true;
                    Plugin.Log?.LogWarning("Causal Loop check failed (further errors hidden): " + e);
                }
            }
            // When the check throws, the hit goes through unchanged and the loop is not spent.
            return true;
        }

        private static void Postfix(CausalLoopEffect __state)
        {
            // Null unless this hit was the one that got saved.
            if (__state == null) return;
            try { __state.AfterSave(); }
            catch (System.Exception e) { Plugin.Log?.LogWarning("Causal Loop save failed: " + e.Message); }
        }
    }
}
