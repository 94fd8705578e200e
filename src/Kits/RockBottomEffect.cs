/*
 * Keeps card stats from dropping for players with the marker component, using a Harmony prefix and
 * postfix on ApplyCardStats.ApplyStats. The prefix snapshots gun, ammo, movement and health values
 * and passes them through __state. The postfix restores any value the card made worse, then plays
 * feedback for two cards by name. A null state means no clamping. Exceptions in either hook are
 * logged and not rethrown, so applying a card still completes.
 */
using System;
using HarmonyLib;
using System.Reflection;
using MultiverseCards.Util;
using UnityEngine;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// Marker component. While present, applying a card cannot lower the player's damage,
    /// attack speed, reload, bullet speed, projectile count, maximum ammo, move speed, jump,
    /// or maximum health below their values from just before the card was applied.
    /// </summary>
    public class RockBottomEffect : MonoBehaviour
    {
    }

    [HarmonyPatch(typeof(ApplyCardStats), "ApplyStats")]
    internal static class RockBottomPatch
    {
        // CharacterStatModifiers.ConfigureMassAndSize is not public, so it is reflected once. If it
        // is missing, collider and mass simply stay at the card-applied value.
        private static readonly MethodInfo ConfigureMassAndSize =
            AccessTools.Method(typeof(CharacterStatModifiers), "ConfigureMassAndSize");

        /// <summary>Re-fit collider + mass to the current maxHealth.</summary>
        internal static void Resize(CharacterStatModifiers stats)
        {
            // Invoke wraps the target's exception, so the inner message is logged when there is
            // one.
            try { if (stats != null && ConfigureMassAndSize != null) ConfigureMassAndSize.Invoke(stats, null); }
            catch (Exception e) { Plugin.Log?.LogWarning($"Resize: {(e.InnerException ?? e).Message}"); }
        }

        /// <summary>
        /// The Has flags record which parts existed at snapshot time, so Clamp touches only those.
        /// MaxHealth has no flag and is always compared.
        /// </summary>
        internal sealed class Snap
        {
            public bool Clamp;
            public float Damage, AttackSpeed, ReloadMul, ReloadAdd, MaxHealth, Move, Jump;
            public float ProjSpeed;
            public int MaxAmmo, Projectiles;
            public bool HasGun, HasAmmo, HasStats;
        }

        /// <summary>
        /// Last priority runs this prefix after other prefixes, so the snapshot reflects their
        /// changes. The postfix also runs last, so later postfixes' losses are clamped too.
        /// </summary>
        [HarmonyPriority(Priority.Last)]
        private static void Prefix(Player ___playerToUpgrade, out Snap __state)
        {
            __state = null;
            try
            {
                var p = ___playerToUpgrade;
                // Players without the marker leave __state null, so the postfix skips the clamp
                // for them.
                if (p == null || p.data == null || p.GetComponent<RockBottomEffect>() == null) return;
                var d = p.data;

                var s = new Snap { Clamp = true, MaxHealth = d.maxHealth };
                var gun = d.weaponHandler != null ? d.weaponHandler.gun : null;
                if (gun != null)
                {
                    s.HasGun = true;
                    s.Damage = gun.damage;
                    s.AttackSpeed = gun.attackSpeed;
                    s.ProjSpeed = gun.projectileSpeed;
                    s.Projectiles = gun.numberOfProjectiles;
                    // Ammo stats are read from the GunAmmo component among the gun's children.
                    var ammo = gun.GetComponentInChildren<GunAmmo>();
                    if (ammo != null)
                    {
                        s.HasAmmo = true;
                        s.ReloadMul = ammo.reloadTimeMultiplier;
                        s.ReloadAdd = ammo.reloadTimeAdd;
                        s.MaxAmmo = ammo.maxAmmo;
                    }
                }

                if (d.stats != null)
                {
                    s.HasStats = true;
                    s.Move = d.stats.movementSpeed;
                    s.Jump = d.stats.jump;
                }

                __state = s;
            }
            catch (Exception e)
            {
                Plugin.Log?.LogWarning($"Rock Bottom snapshot: {e.Message}");
                __state = null;
            }
        }

        [HarmonyPriority(Priority.Last)]
        private static void Postfix(ApplyCardStats __instance, Player ___playerToUpgrade, Snap __state)
        {
            try
            {
                var p = ___playerToUpgrade;
                if (p == null || p.data == null) return;
                var d = p.data;

                if (__state != null && __state.Clamp) Clamp(p, d, __state);

                // Feedback fires after the clamp, so its numbers show the real (possibly kept) result.
                var card = __instance != null ? __instance.GetComponent<CardInfo>() : null;
                // This refill applies to any player receiving the card, marker or not, and uses
                // the possibly restored maximum.
                if (card != null && card.cardName == "Magic Mushroom")
                {
                    // Refill health to the new maximum.
                    if (!d.dead) d.health = d.maxHealth;
                    Sfx.Play("mushroom", 0.8f, 1f, 0f);
                }
                else if (card != null && card.cardName == "Rock Bottom")
                {
                    Sfx.Play("rock", 0.8f, 1f, 0f);
                }
            }
            catch (Exception e)
            {
                Plugin.Log?.LogWarning($"Rock Bottom clamp: {e.Message}");
            }
        }

        /// <summary>
        /// Restore every snapshotted stat that the card made worse. Improvements are kept.
        /// </summary>
        private static void Clamp(Player p, CharacterData d, Snap s)
        {
            int changed = 0;

            var gun = d.weaponHandler != null ? d.weaponHandler.gun : null;
            if (s.HasGun && gun != null)
            {
                // Damage, projectile speed, projectile count, max ammo, movement, jump and max
                // health count as worse when lower. Example: damage 55 cut to 40 by a card goes
                // back to 55, while a raise to 70 is kept.
                if (gun.damage < s.Damage) { gun.damage = s.Damage; changed++; }
                // attackSpeed, reloadTimeMultiplier and reloadTimeAdd count as worse when higher,
                // so they are capped from above.
                if (gun.attackSpeed > s.AttackSpeed) { gun.attackSpeed = s.AttackSpeed; changed++; }
                if (gun.projectileSpeed < s.ProjSpeed) { gun.projectileSpeed = s.ProjSpeed; changed++; }
                if (gun.numberOfProjectiles < s.Projectiles) { gun.numberOfProjectiles = s.Projectiles; changed++; }
                // The GunAmmo is fetched again from the current gun, and only if one existed at
                // snapshot time.
                var ammo = (s.HasAmmo && gun != null) ? gun.GetComponentInChildren<GunAmmo>() : null;
                if (ammo != null)
                {
                    if (ammo.reloadTimeMultiplier > s.ReloadMul) { ammo.reloadTimeMultiplier = s.ReloadMul; changed++; }
                    if (ammo.reloadTimeAdd > s.ReloadAdd) { ammo.reloadTimeAdd = s.ReloadAdd; changed++; }
                    if (ammo.maxAmmo < s.MaxAmmo) { ammo.maxAmmo = s.MaxAmmo; changed++; }
                }
            }

            if (s.HasStats && d.stats != null)
            {
                if (d.stats.movementSpeed < s.Move) { d.stats.movementSpeed = s.Move; changed++; }
                if (d.stats.jump < s.Jump) { d.stats.jump = s.Jump; changed++; }
            }

            if (d.maxHealth < s.MaxHealth)
            {
                d.maxHealth = s.MaxHealth;
                if (!d.dead) d.health = d.maxHealth;   // keep HP/maxHP commensurate
                Resize(d.stats);                       // mass scales on maxHealth — don't leave it mismatched
                changed++;
            }

            // A second, higher-pitched sound plays only when at least one stat was restored.
            if (changed > 0)
            {
                Plugin.Log?.LogDebug($"Rock Bottom kept {changed} stat(s) for player {p.playerID}.");
                Sfx.Play("rock", 0.6f, 1.1f, 0f);
            }
        }
    }
}
