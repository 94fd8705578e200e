/*
 * Harmony patches that connect the mod's card effects to the game's attack, projectile setup,
 * damage, block cooldown, revive and player physics methods. Each patch passes the relevant game
 * state to a static member of an effect class, and the effect class decides what happens. The
 * several DoDamage prefixes are ordered by priority and read __runOriginal. Hellpod runs first and
 * can cancel the hit, the Wraith clamp follows, and the Barricade and Wraith prefixes skip once an
 * earlier prefix has cancelled. Calls into effect code from the projectile, damage, revive and
 * physics patches are wrapped so that an exception logs a warning instead of escaping into the
 * game method.
 */
using HarmonyLib;
using MultiverseCards.Kits;
using UnityEngine;

namespace MultiverseCards.Patches
{
    /// <summary>
    /// Runs last among Attack prefixes so that __runOriginal already reflects any earlier prefix,
    /// such as AzazelTriggerPatch, that skipped the attack.
    /// </summary>
    [HarmonyPatch(typeof(WeaponHandler), nameof(WeaponHandler.Attack))]
    internal static class EchoTriggerPatch
    {
        // Remembers which gun fired for the duration of the attack.
        [HarmonyPriority(Priority.Last)]
        private static void Prefix(WeaponHandler __instance, bool __runOriginal)
        {
            // Null when the attack was cancelled, so a skipped attack records no gun.
            EchoRoundEffect.TriggerGun = __runOriginal && __instance != null ? __instance.gun : null;
        }

        private static void Finalizer()
        {
            // A finalizer runs whether Attack returns or throws, so TriggerGun never outlives the
            // attack.
            EchoRoundEffect.TriggerGun = null;
        }
    }

    [HarmonyPatch(typeof(Gun), nameof(Gun.ApplyProjectileStats))]
    internal static class ApplyProjectileStatsPatch
    {
        // The Echo look for rounds fired with the echo damage marker, then Demon Form's round damage multiplier.
        private static void Postfix(Gun __instance, GameObject obj, float damageM)
        {
            if (obj == null) return;
            try
            {
                // The marker is recognised by exact equality with the damage multiplier passed to
                // ApplyProjectileStats.
                if (damageM == EchoRoundEffect.Marker)
                    EchoRoundEffect.MakeEcho(obj, __instance != null ? __instance.player : null);
            }
            catch (System.Exception e) { Plugin.Log?.LogWarning("Echo look: " + e.Message); }

            try
            {
                float mult = __instance != null ? DemonFormEffect.Multiplier(__instance.player) : 1f;
                // A multiplier of 1 leaves the projectile's damage unchanged.
                if (mult != 1f)
                {
                    var hit = obj.GetComponent<ProjectileHit>();
                    if (hit != null) hit.damage *= mult;
                }
            }
            catch (System.Exception e) { Plugin.Log?.LogWarning("Demon Form: " + e.Message); }
        }
    }

    [HarmonyPatch(typeof(WeaponHandler), nameof(WeaponHandler.Attack))]
    internal static class AzazelTriggerPatch
    {
        private static bool Prefix(WeaponHandler __instance)
        {
            // Returning false skips Attack; with a null handler the original runs as usual.
            return __instance == null || !AzazelEffect.Suppresses(__instance.gun);
        }
    }

    [HarmonyPatch(typeof(HealthHandler), nameof(HealthHandler.DoDamage))]
    internal static class HellpodInvulnerablePatch
    {
        // While the shell is falling its owner takes no damage at all.
        [HarmonyPriority(Priority.First)]
        private static bool Prefix(CharacterData ___data, bool __runOriginal)
        {
            if (!__runOriginal) return false;     // an earlier prefix voided it; do not resurrect
            // First priority lets this cancel the hit before the other damage prefixes run. Those
            // prefixes see __runOriginal as false and do nothing.
            return ___data == null || !HellpodDrop.IsInvulnerable(___data.player);
        }
    }

    [HarmonyPatch(typeof(HealthHandler), nameof(HealthHandler.DoDamage))]
    internal static class WraithClampPatch
    {
        /// <summary>
        /// High priority places the clamp after the Hellpod check and before the normal-priority
        /// Barricade, so armor absorbs the damage that remains after clamping.
        /// </summary>
        [HarmonyPriority(Priority.High)]
        private static void Prefix(CharacterData ___data, ref Vector2 damage, bool __runOriginal)
        {
            if (!__runOriginal || ___data == null) return;
            try { WraithFormEffect.Clamp(___data.player, ref damage); }
            catch (System.Exception e) { Plugin.Log?.LogWarning("Wraith Form: " + e.Message); }
        }
    }

    [HarmonyPatch(typeof(HealthHandler), nameof(HealthHandler.DoDamage))]
    internal static class BarricadeArmorPatch
    {
        private static void Prefix(CharacterData ___data, ref Vector2 damage, bool __runOriginal)
        {
            // Dead targets are skipped, so armor is not spent on them.
            if (!__runOriginal || ___data == null || ___data.dead) return;
            try { BarricadeEffect.Absorb(___data.player, ref damage); }
            catch (System.Exception e) { Plugin.Log?.LogWarning("Barricade: " + e.Message); }
        }
    }

    [HarmonyPatch(typeof(Block), nameof(Block.Cooldown))]
    internal static class WraithBlockCooldownPatch
    {
        private static void Postfix(Block __instance, ref float __result)
        {
            if (__instance == null) return;
            // For example, a penalty of 1 on a block with cdMultiplier 0.5 adds 0.5 to the
            // returned cooldown.
            WraithFormEffect eff;
            // The penalty is scaled by the block's cooldown multiplier.
            if (WraithFormEffect.ByBlock.TryGetValue(__instance, out eff) && eff != null)
                __result += eff.Penalty * __instance.cdMultiplier;
        }
    }

    // Feeds the health a hit actually removed to the attacker's Feed effect.
    [HarmonyPatch(typeof(HealthHandler), nameof(HealthHandler.DoDamage))]
    internal static class FeedDamagePatch
    {
        /// <summary>
        /// The prefix runs last, and __state carries the pre-hit health into the Postfix.
        /// </summary>
        [HarmonyPriority(Priority.Last)]
        private static void Prefix(CharacterData ___data, out float __state)
        {
            // Health before the hit; negative means the Postfix must skip (dead target or no data).
            __state = ___data != null && !___data.dead ? ___data.health : -1f;
        }

        private static void Postfix(CharacterData ___data, Player damagingPlayer, float __state)
        {
            if (__state <= 0f || ___data == null || damagingPlayer == null) return;
            try
            {
                // Loss counts only health actually present: a target at 30 left at -20 feeds 30,
                // not 50. If a prefix cancelled the hit, health is unchanged and the loss is zero.
                float loss = __state - Mathf.Max(0f, ___data.health);
                if (loss > 0f) FeedEffect.OnDamage(damagingPlayer, ___data.player, loss);
            }
            catch (System.Exception e) { Plugin.Log?.LogWarning("Feed: " + e.Message); }
        }
    }
    
    [HarmonyPatch(typeof(HealthHandler), nameof(HealthHandler.Revive))]
    internal static class HellpodRevivePatch
    {
        private static void Prefix(HealthHandler __instance, out bool __state)
        {
            // Read before Revive runs, so the Postfix knows whether this revive is a respawn.
            __state = __instance != null && __instance.isRespawning;
        }

        private static void Postfix(CharacterData ___data, bool isFullRevive, bool __state)
        {
            // Only a respawn that is not a full revive drops the shell.
            if (!__state || isFullRevive || ___data == null) return;
            try { HellpodDrop.OnRespawned(___data); }
            catch (System.Exception e) { Plugin.Log?.LogWarning("Hellpod: " + e.Message); }
        }
    }

    [HarmonyPatch(typeof(PlayerVelocity), "FixedUpdate")]
    internal static class PlayerVelocityPatch
    {
        private static bool Prefix(
            ref Vector2 ___velocity,
            bool ___simulated,
            bool ___isKinematic,
            CharacterData ___data)
        {
            if (___data == null) return true;
            try
            {
                // While the player is held, velocity is zeroed and the original FixedUpdate is
                // skipped entirely.
                if (HellpodDrop.IsHolding(___data.player))
                {
                    ___velocity = Vector2.zero;
                    return false;
                }
                // Azazel adjusts velocity only for a playing, simulated, non-kinematic player; the
                // original FixedUpdate always runs afterwards.
                if (!___data.isPlaying || !___simulated || ___isKinematic) return true;
                var az = ___data.GetComponent<AzazelEffect>();
                if (az != null && az.isActiveAndEnabled) AzazelEffect.PrePhysics(___data, ref ___velocity);
            }
            catch (System.Exception e) { Plugin.Log?.LogWarning("Player physics: " + e.Message); }
            return true;
        }
    }
}
