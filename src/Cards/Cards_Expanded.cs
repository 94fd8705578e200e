/*
 * Adds three stackable effect cards, two in R&M and one in CHRONO. Each attaches its component
 * through ComponentCard and fills its tooltip from Plugin config. DarkMatterCard and
 * MeeseeksBoxCard take MVCard's default Uncommon rarity, and StasisFieldCard sets Uncommon
 * explicitly. None overrides Stats, so no card stats change directly.
 */
using UnityEngine;
using MultiverseCards.Kits;

namespace MultiverseCards.Cards
{
    /// <summary>Portals that ignore walls and reach farther; exit in a dark blast.</summary>
    public class DarkMatterCard : ComponentCard<DarkMatterEffect>
    {
        protected override string Art => "dark_matter";
        protected override string Section => "R&M";
        protected override bool Stacks => true;
        protected override string GetTitle() => "Dark Matter";
        protected override string GetDescription() => "Portals ignore walls and reach farther. You exit in a dark blast.";
        /// <summary>
        /// Range is printed with a plus and "0.#", so 2.5 reads "+2.5"; the wall row is fixed text.
        /// </summary>
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Portal range", "+" + Plugin.DarkMatterExtraRange.Value.ToString("0.#")),
            S.Good("Blast dmg/copy", Plugin.DarkMatterDamage.Value.ToString("0")),
            S.Good("Through walls", "Yes"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.EvilPurple;
    }

    /// <summary>Summon helpers that chase and burst.</summary>
    public class MeeseeksBoxCard : ComponentCard<MeeseeksBoxEffect>
    {
        protected override string Art => "meeseeks_box";
        protected override string Section => "R&M";
        protected override bool Stacks => true;
        protected override string GetTitle() => "Meeseeks Box";
        /// <summary>
        /// The cooldown is spliced into the description each time it is built, so 4 gives "Block,
        /// every 4s: ...".
        /// </summary>
        protected override string GetDescription() => "Block, every " + Plugin.MeeseeksCooldown.Value.ToString("0.#") + "s: helpers chase the nearest enemy and burst on them.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Helpers", Mathf.Clamp(Plugin.MeeseeksCount.Value, 1, 6).ToString()),
            S.Good("Helpers/copy", "+" + Plugin.MeeseeksPerCopy.Value),
            S.Good("Pop damage", Plugin.MeeseeksDamage.Value.ToString("0")),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.ColdBlue;
    }

    /// <summary>The time stop grows and freezes enemies caught inside it.</summary>
    public class StasisFieldCard : ComponentCard<StasisFieldEffect>
    {
        protected override string Art => "stasis_field";
        protected override string Section => "CHRONO";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Stasis Field";
        protected override string GetDescription() => "Your time stop grows and freezes the enemies caught inside it.";
        /// <summary>
        /// All three rows use S.Sec, and the two added amounts carry a leading plus: 0.5 -&gt;
        /// "+0.5s".
        /// </summary>
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Enemy freeze", S.Sec(Plugin.StasisFreeze.Value)),
            S.Good("Freeze/copy", "+" + S.Sec(Plugin.StasisFreezePerCopy.Value)),
            S.Good("Time stop", "+" + S.Sec(Plugin.StasisExtraTime.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.ColdBlue;
    }
}
