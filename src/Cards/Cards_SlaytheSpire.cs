/*
 * Three stackable SPIRE cards, each attaching an effect component while held. DemonFormCard and
 * WraithFormCard are Uncommon by override, and FeedCard is Uncommon by MVCard's default. FeedCard
 * alone also changes a card stat, life steal. All three build their tooltip rows from Plugin
 * config when displayed.
 */
using System.Collections;
using UnityEngine;
using MultiverseCards.Kits;

namespace MultiverseCards.Cards
{
    public class DemonFormCard : ComponentCard<DemonFormEffect>
    {
        protected override string Art => "demon_form";
        protected override string Section => "SPIRE";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Demon Form";
        protected override string GetDescription() => "The longer you stay alive in a point, the harder you hit.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Every " + Plugin.DemonInterval.Value.ToString("0.#") + "s", "+" + (Plugin.DemonPerStack.Value * 100f).ToString("0") + "%"),
            S.Good("Max bonus", "+" + (Plugin.DemonPerStack.Value * Plugin.DemonMaxStacks.Value * 100f).ToString("0") + "%"),
            S.Good("Stack/copy", "+" + (Plugin.DemonPerStackPerCopy.Value * 100f).ToString("0") + "%"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.DestructiveRed;
    }

    public class WraithFormCard : ComponentCard<WraithFormEffect>
    {
        protected override string Art => "wraith_form";
        protected override string Section => "SPIRE";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Wraith Form";
        protected override string GetDescription() => "Start each point Intangible: hits deal at most 1 damage.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Intangible", S.Sec(Plugin.WraithSeconds.Value)),
            S.Good("Extra copy", "+" + S.Sec(Plugin.WraithSecondsPerCopy.Value)),
            S.Bad("Block cd/point", "+" + S.Sec(Plugin.WraithBlockCooldownPerBattle.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.ColdBlue;
    }

    public class FeedCard : ComponentCard<FeedEffect>
    {
        protected override string Art => "feed";
        protected override string Section => "SPIRE";
        protected override bool Stacks => true;
        protected override void Stats(Gun gun, CharacterStatModifiers stats, Block block)
        {
            // Life steal is clamped to 0..2, so 3 applies as 2 and -0.5 as 0.
            stats.lifeSteal = Mathf.Clamp(Plugin.FeedLifeSteal.Value, 0f, 2f);
        }
        protected override string GetTitle() => "Feed";
        protected override string GetDescription() => "The damage you deal feeds you: max health for the whole game.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Per " + Plugin.FeedDamagePerStep.Value.ToString("0") + " damage", "+" + Plugin.FeedMaxHealth.Value.ToString("0") + " HP"),
            S.Good("Life steal", "+" + (Mathf.Clamp(Plugin.FeedLifeSteal.Value, 0f, 2f) * 100f).ToString("0") + "%"),
            S.Good("Cap per copy", "+" + Plugin.FeedMaxGain.Value.ToString("0")),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.EvilPurple;
    }
}
