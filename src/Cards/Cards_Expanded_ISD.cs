using UnityEngine;
using MultiverseCards.Kits;

namespace MultiverseCards.Cards
{
    public class ParadoxCard : ComponentCard<ParadoxEffect>
    {
        protected override string Art => "paradox";
        protected override string Section => "CHRONO";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Paradox";
        /// <summary>
        /// The charge time appears in both the description and the first stat line, so both change
        /// with ParadoxCharge.
        /// </summary>
        protected override string GetDescription() => "Each point you lose arms a timestop that recharges every " + Plugin.ParadoxCharge.Value.ToString("0.#") + "s.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Charge", S.Sec(Plugin.ParadoxCharge.Value)),
            S.Good("Time stop", S.Sec(Plugin.ParadoxSeconds.Value)),
            S.Good("Stop/copy", "+" + S.Sec(Plugin.ParadoxSecondsPerCopy.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.ColdBlue;
    }

    public class InnerEyeCard : ComponentCard<InnerEyeEffect>
    {
        protected override string Art => "inner_eye";
        protected override string Section => "ISAAC";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
        protected override bool Stacks => true;
        protected override string GetTitle() => "The Inner Eye";
        protected override string GetDescription() => "Your triple shot. Every gun gains stacking extra projectiles.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Trio projectiles", Mathf.Clamp(Plugin.InnerEyeTrio.Value, 2, 10).ToString()),
            S.Good("Extra/copy", "+" + Plugin.InnerEyePerCopy.Value),
            S.Good("Damage penalty", "None"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.DestructiveRed;
    }

    public class LimitBreakCard : ComponentCard<LimitBreakEffect>
    {
        protected override string Art => "limit_break";
        protected override string Section => "ISAAC";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Limit Break";
        protected override string GetDescription() => "Health vanishes fast at first, but your bullets gain penetration, bounce and faith. Each risk point helps.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Decay", Plugin.LimitBreakDecayPerSecond.Value.ToString("0") + "/s"),
            S.Good("Burst/copy", "+" + (Plugin.LimitBreakBonusPerCopy.Value * 100f).ToString("0") + "%"),
            S.Good("Shape", Plugin.LimitBreakBounces.Value + " bounces/pierce"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.DestructiveRed;
    }

    public class BarricadeCard : ComponentCard<BarricadeEffect>
    {
        protected override string Art => "barricade";
        protected override string Section => "ISAAC";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Tainted Barricade";
        protected override string GetDescription() => "Block spawns orbital bricks that rotate around you, block shots and push intruders away.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Duration", Plugin.BarricadeRounds.Value + " rounds"),
            S.Good("Bricks", Plugin.BarricadeCount.Value.ToString()),
            S.Good("Hit damage", Plugin.BarricadeHitDamage.Value.ToString("0")),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.NatureBrown;
    }

    public class OrbitalLaserCard : ComponentCard<OrbitalLaserEffect>
    {
        protected override string Art => "orbital_laser";
        protected override string Section => "ISAAC";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Orbital Laser";
        protected override string GetDescription() => "Block arms a fast charged Brimstone ball. Every ammo it has becomes damage.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Base damage", Plugin.OrbitalDamage.Value.ToString("0")),
            S.Good("Cooldown", S.Sec(Plugin.OrbitalCooldown.Value)),
            S.Good("Cooldown/copy", "-" + S.Sec(Plugin.OrbitalCooldownPerCopy.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.FirepowerYellow;
    }

    public class Bomb500Card : ComponentCard<Bomb500Effect>
    {
        protected override string Art => "bomb_500";
        protected override string Section => "R&M";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
        protected override bool Stacks => true;
        protected override string GetTitle() => "500 Rickoshots";
        protected override string GetDescription() => "After " + Plugin.BombShots.Value + " shots, your next shot becomes a portable summoning bomb.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Shots", Plugin.BombShots.Value.ToString()),
            S.Good("Helpers", Mathf.Clamp(Plugin.BombChars.Value, 1, 5).ToString()),
            S.Good("Avatar hits", Plugin.BombPops.Value.ToString()),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.MagicPink;
    }

    public class ShieldGeneratorCard : ComponentCard<ShieldGeneratorEffect>
    {
        protected override string Art => "shield_generator";
        protected override string Section => "HELLDIVERS";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Tactical Shield Generator";
        /// <summary>
        /// Duration is formatted with "0.#" in the description but with S.Sec in the stats, so 2.25
        /// shows as "2.3s" and "2.25s".
        /// </summary>
        protected override string GetDescription() => "After taking damage, two magnetic felt shields protect you for " + Plugin.ShieldDuration.Value.ToString("0.#") + "s.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Shields", Mathf.Clamp(Plugin.ShieldCount.Value, 1, 6).ToString()),
            S.Good("Radius", Plugin.ShieldRadius.Value.ToString("0.0")),
            S.Good("Duration", S.Sec(Plugin.ShieldDuration.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.ColdBlue;
    }
}
