/*
 * Four stackable R&M cards. PickleRickCard and PlumbusCard are StatCards that only rescale player
 * and gun stats. PortalGunCard and GetSchwiftyCard attach effect components, and GetSchwiftyCard
 * also sets gun knockback. Only PlumbusCard changes rarity, to Common; the rest take MVCard's
 * default Uncommon.
 */
using UnityEngine;
using MultiverseCards.Kits;

namespace MultiverseCards.Cards
{
    public class PortalGunCard : ComponentCard<PortalGunEffect>
    {
        protected override string Art => "portal_gun";
        protected override string Section => "R&M";
        protected override bool Stacks => true;
        protected override string GetTitle() => "Portal Gun";
        protected override string GetDescription() => "Block: shoot a portal along your aim and step through it.";
        /// <summary>
        /// Range values use "0.#", so 12 reads "12" and a per-copy 2.5 reads "+2.5"; the delay goes
        /// through S.Sec.
        /// </summary>
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Range", Plugin.PortalRange.Value.ToString("0.#")),
            S.Good("Range/copy", "+" + Plugin.PortalRangePerCopy.Value.ToString("0.#")),
            S.Good("Delay", S.Sec(Plugin.PortalDelay.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.PoisonGreen;
    }

    public class PickleRickCard : StatCard
    {
        protected override string Art => "pickle_rick";
        protected override string Section => "R&M";

        /// <summary>
        /// Size, speed, jump, health and damage come straight from config with no clamp. The
        /// tooltip lists only damage, speed and health.
        /// </summary>
        protected override void Stats(Gun gun, CharacterStatModifiers stats, Block block)
        {
            stats.sizeMultiplier = Plugin.PickleSize.Value;
            stats.movementSpeed = Plugin.PickleSpeed.Value;
            stats.jump = Plugin.PickleJump.Value;
            stats.health = Plugin.PickleHealth.Value;
            gun.damage = Plugin.PickleDamage.Value;
        }
        protected override bool Stacks => true;
        protected override string GetTitle() => "Pickle Rick";
        protected override string GetDescription() => "Become a pickle: tiny, quick, high-jumping, fragile. Stacks.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Damage", S.Pct(Plugin.PickleDamage.Value)),
            S.Good("Speed", S.Pct(Plugin.PickleSpeed.Value)),
            S.Bad("Health", S.Pct(Plugin.PickleHealth.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.PoisonGreen;
    }

    public class GetSchwiftyCard : ComponentCard<SchwiftyEffect>
    {
        protected override string Art => "get_schwifty";
        protected override string Section => "R&M";
        protected override bool Stacks => true;
        protected override void Stats(Gun gun, CharacterStatModifiers stats, Block block)
        {
            // Knockback is clamped to 0.5..4 before it reaches the gun, so 6 applies as 4 and 0.2
            // as 0.5.
            gun.knockback = Mathf.Clamp(Plugin.SchwiftyGunKnockback.Value, 0.5f, 4f);
        }
        protected override string GetTitle() => "Get Schwifty";
        protected override string GetDescription() => "Block: a sonic boom blasts foes and bullets away. Shots push harder.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Damage/copy", Plugin.SchwiftyDamage.Value.ToString("0")),
            S.Good("Radius", Plugin.SchwiftyRadius.Value.ToString("0.#")),
            S.Good("Knockback", S.Pct(Mathf.Clamp(Plugin.SchwiftyGunKnockback.Value, 0.5f, 4f))),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.MagicPink;
    }

    public class PlumbusCard : StatCard
    {
        protected override string Art => "plumbus";
        protected override string Section => "R&M";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Common;
        protected override void Stats(Gun gun, CharacterStatModifiers stats, Block block)
        {
            stats.health = Plugin.PlumbusHealth.Value;
            stats.regen = Plugin.PlumbusRegen.Value;
        }
        protected override bool Stacks => true;
        protected override string GetTitle() => "Plumbus";
        protected override string GetDescription() => "Everyone has one. Nobody knows why it helps. Stacks.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Health", S.Pct(Plugin.PlumbusHealth.Value)),
            S.Good("Regen", "+" + Plugin.PlumbusRegen.Value.ToString("0.#") + "/s"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.MagicPink;
    }
}
