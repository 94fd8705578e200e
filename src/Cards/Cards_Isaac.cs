/*
 * Three Rare-or-Uncommon ISAAC cards. MagicMushroomCard is a pure StatCard that scales health,
 * speed, size and damage. RockBottomCard and AzazelsSoulCard attach effect components instead.
 * Only MagicMushroomCard stacks; the other two keep MVCard's default of one copy.
 */
using UnityEngine;
using MultiverseCards.Kits;

namespace MultiverseCards.Cards
{
    public class MagicMushroomCard : StatCard
    {
        protected override string Art => "magic_mushroom";
        protected override string Section => "ISAAC";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
        protected override void Stats(Gun gun, CharacterStatModifiers stats, Block block)
        {
            // Each config value goes straight into its stat as a multiplier with no clamp; S.Pct
            // later renders the same values as percent changes.
            stats.health = Plugin.MushroomHealth.Value;
            stats.movementSpeed = Plugin.MushroomSpeed.Value;
            stats.sizeMultiplier = Plugin.MushroomSize.Value;
            gun.damage = Plugin.MushroomDamage.Value;
        }
        protected override bool Stacks => true;
        protected override string GetTitle() => "Magic Mushroom";
        protected override string GetDescription() => "All stats up! Heals you fully. You get bigger, too. Stacks.";
        /// <summary>
        /// Size is applied in Stats but has no tooltip row. The three rows use S.Pct, so 1.5 reads
        /// "+50%".
        /// </summary>
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Health", S.Pct(Plugin.MushroomHealth.Value)),
            S.Good("Damage", S.Pct(Plugin.MushroomDamage.Value)),
            S.Good("Speed", S.Pct(Plugin.MushroomSpeed.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.DestructiveRed;
    }

    public class RockBottomCard : ComponentCard<RockBottomEffect>
    {
        protected override string Art => "rock_bottom";
        protected override string Section => "ISAAC";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
        /// <summary>
        /// There is no Stacks override, so SetupCard sets allowMultiple to false for this card.
        /// </summary>
        protected override string GetTitle() => "Rock Bottom";
        protected override string GetDescription() => "You've hit bottom. From now on your stats can only go up.";
        protected override CardInfoStat[] GetStats() => new[] { S.Good("Stat losses", "None") };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.NatureBrown;
    }

    public class AzazelsSoulCard : ComponentCard<AzazelEffect>
    {
        protected override string Art => "azazels_soul";
        protected override string Section => "ISAAC";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override string GetTitle() => "Azazel's Soul";
        protected override string GetDescription() => "Charged Brimstone beam; extra bullets power it. Hold jump: fly.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Brimstone", Plugin.AzazelBeamDamage.Value.ToString("0") + " dmg"),
            S.Good("Charge", Plugin.AzazelChargeSeconds.Value.ToString("0.##") + "s"),
            S.Bad("Your gun", "Lost"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.EvilPurple;
    }
}
