using UnityEngine;
using MultiverseCards.Kits;

namespace MultiverseCards.Cards
{
    public class ChronoGateCard : ComponentCard<ChronoGateEffect>
    {
        protected override string Art => "chrono_gate";
        protected override string Section => "CHRONO";
        protected override bool Stacks => true;
        protected override string GetTitle() => "Chrono Gate";
        protected override string GetDescription() => "Block, then jump out of the time stop: rise, then surge forward or down. Time freezes while you travel.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Charge", S.Sec(Plugin.GateSeconds.Value) + " max"),
            S.Good("Surge", (Plugin.GateVertical.Value * 100f).ToString("0") + "%"),
            S.Good("Cooldown", S.Sec(Plugin.GateCooldown.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.ColdBlue;
    }

    public class DevaFormCard : ComponentCard<DevaFormEffect>
    {
        protected override string Art => "deva_form";
        protected override string Section => "SPIRE";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Deva Form";
        /// <summary>
        /// The "30%" in the description is fixed text, while the stat line shows
        /// DevaBlockReduction, so the two can disagree.
        /// </summary>
        protected override string GetDescription() => "Every " + Plugin.DevaInterval.Value.ToString("0.#") + "s, alternate Vigor stacks with 30% less Block cooldown.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Damage/stack", (Plugin.DevaDamagePerStack.Value * 100f).ToString("0") + "%"),
            S.Good("Max stacks", Plugin.DevaMaxStacks.Value.ToString()),
            S.Good("Block cooldown", "-" + (Plugin.DevaBlockReduction.Value * 100f).ToString("0") + "%"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.DestructiveRed;
    }

    public class MeeseeksChorusCard : ComponentCard<MeeseeksChorusEffect>
    {
        protected override string Art => "meeseeks_chorus";
        protected override string Section => "R&M";
        protected override bool Stacks => true;
        protected override string GetTitle() => "Meeseeks Chorus";
        /// <summary>
        /// The "Two" in the description is fixed text, while the count shown comes from
        /// MeeseeksChorusCount.
        /// </summary>
        protected override string GetDescription() => "Two hoppy Meeseeks burst on enemies. Their Kill or Die button restores " + (Plugin.MeeseeksChorusHeal.Value * 100f).ToString("0") + "% of its max health.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Meeseeks", Plugin.MeeseeksChorusCount.Value.ToString()),
            S.Good("Burst", Plugin.MeeseeksChorusDamage.Value.ToString("0")),
            S.Good("Heal", (Plugin.MeeseeksChorusHeal.Value * 100f).ToString("0") + "% max HP"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.MagicPink;
    }
}
