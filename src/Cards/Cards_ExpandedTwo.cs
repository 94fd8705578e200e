using UnityEngine;
using MultiverseCards.Kits;

namespace MultiverseCards.Cards
{
    public class ExistenceIsPainCard : ComponentCard<ExistenceIsPainEffect>
    {
        protected override string Art => "existence_is_pain";
        protected override string Section => "DDLC!";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Existence Is Pain";
        /// <summary>
        /// The description and the first stat line both clamp ExistencePerLives to 4..12.
        /// </summary>
        protected override string GetDescription() => "A deleted note gifts a life for every " + Mathf.Clamp(Plugin.ExistencePerLives.Value, 4, 12) + ". Hits hide a rotating moment window.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Gift every", Mathf.Clamp(Plugin.ExistencePerLives.Value, 4, 12).ToString() + " deaths"),
            S.Good("Window", S.Sec(Plugin.ExistenceWindow.Value)),
            S.Good("Delay", S.Sec(Plugin.ExistenceDelay.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.MagicPink;
    }

    public class CausalLoopCard : ComponentCard<CausalLoopEffect>
    {
        protected override string Art => "causal_loop";
        protected override string Section => "DDLC!";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Just Keep Swimming";
        protected override string GetDescription() => "Finish the needed reflections in one point and the next point begins independently armed.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Kills needed", Mathf.Clamp(Plugin.LoopKillsNeeded.Value, 3, 6).ToString()),
            S.Good("Window", S.Sec(Plugin.LoopWindow.Value)),
            S.Good("Free arm", Plugin.LoopReward.Value.ToString("0") + " dmg"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.EvilPurple;
    }

    public class MomsKnifeCard : ComponentCard<MomsKnifeEffect>
    {
        protected override string Art => "moms_knife";
        protected override string Section => "DDLC!";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Mom's Knife";
        protected override string GetDescription() => "Damage taken becomes a draft. One hit sends a red wedge forward; two hits sweep all four directions.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Reach", Plugin.MomsKnifeReach.Value.ToString("0.#")),
            S.Good("Width", Plugin.MomsKnifeWidth.Value.ToString("0.#")),
            S.Good("Ready for", S.Sec(Plugin.MomsKnifeReady.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.DestructiveRed;
    }

    public class EchoFormCard : ComponentCard<EchoFormEffect>
    {
        protected override string Art => "echo_form";
        protected override string Section => "DDLC!";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Echo Form";
        protected override string GetDescription() => "First damage from each bullet becomes a delayed fading echo, up to half from one source.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Echo", Plugin.EchoFormFraction.Value.ToString("0") + "%"),
            S.Good("Cap", Plugin.EchoFormMax.Value.ToString("0")),
            S.Good("Delay", S.Sec(Plugin.EchoFormDelay.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.ColdBlue;
    }
}
