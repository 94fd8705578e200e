/*
 * Three stackable HELLDIVERS cards, each attaching its effect component while held. HellpodCard is
 * Rare and also changes card stats by setting respawns. OrbitalStrikeCard and EagleAirstrikeCard
 * are Uncommon and supply only text built from Plugin config.
 */
using UnityEngine;
using MultiverseCards.Kits;

namespace MultiverseCards.Cards
{
    public class OrbitalStrikeCard : ComponentCard<OrbitalStrikeEffect>
    {
        protected override string Art => "orbital_strike";
        protected override string Section => "HELLDIVERS";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Orbital Strike";
        protected override string GetDescription() => "Block: throw a beacon. A shell hits it soon after. Hurts everyone.";
        /// <summary>
        /// The per-copy cooldown is printed with a minus through S.Sec (0.5 -&gt; "-0.5s"), beside
        /// the base cooldown.
        /// </summary>
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Blast damage", Plugin.OrbitalDamage.Value.ToString("0")),
            S.Good("Cooldown", S.Sec(Plugin.OrbitalCooldown.Value)),
            S.Good("Cooldown/copy", "-" + S.Sec(Plugin.OrbitalCooldownPerCopy.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.FirepowerYellow;
    }

    public class HellpodCard : ComponentCard<HellpodEffect>
    {
        protected override string Art => "hellpod";
        protected override string Section => "HELLDIVERS";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
        protected override void Stats(Gun gun, CharacterStatModifiers stats, Block block)
        {
            // Math.Max floors the config at 0, so 2 sets 2 respawns and -1 sets 0.
            stats.respawns = Mathf.Max(0, Plugin.HellpodRespawns.Value);
        }
        protected override bool Stacks => true;
        protected override string GetTitle() => "Hellpod Reinforce";
        protected override string GetDescription() => "When you respawn, you drop from orbit in a pod onto your foes. Stacks.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Respawns", "+" + Plugin.HellpodRespawns.Value),
            S.Good("Pod impact", Plugin.HellpodImpactDamage.Value.ToString("0") + " dmg"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.TechWhite;
    }

    public class EagleAirstrikeCard : ComponentCard<EagleAirstrikeEffect>
    {
        protected override string Art => "eagle_airstrike";
        protected override string Section => "HELLDIVERS";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Eagle Airstrike";
        /// <summary>
        /// The bomb count is clamped to 1..12 here and in GetStats, so both texts agree: 20 reads
        /// as 12, and 0 as 1.
        /// </summary>
        protected override string GetDescription() => "Block: a jet strafes your aim line with " + Mathf.Clamp(Plugin.EagleBombs.Value, 1, 12) + " bombs. Hurts everyone.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Bombs", Mathf.Clamp(Plugin.EagleBombs.Value, 1, 12) + "x" + Plugin.EagleDamage.Value.ToString("0")),
            S.Good("Cooldown", S.Sec(Plugin.EagleCooldown.Value)),
            S.Good("Bombs/copy", "+" + Plugin.EagleBombsPerCopy.Value.ToString("0")),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.FirepowerYellow;
    }
}
