/*
 * Defines four stackable CHRONO cards. Each attaches its effect component through ComponentCard
 * while the card is held, and builds its tooltip text from Plugin config values whenever that text
 * is built. Only StopwatchCard changes card stats, by setting gun slow. All four end up Uncommon:
 * two by override and two through MVCard's default.
 */
using UnityEngine;
using MultiverseCards.Kits;

namespace MultiverseCards.Cards
{
    public class RewindCard : ComponentCard<RewindEffect>
    {
        protected override string Art => "rewind";
        protected override string Section => "CHRONO";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Rewind";
        /// <summary>
        /// The wording depends on RewindReloads, so turning that option on switches the
        /// description; no stat row reflects it.
        /// </summary>
        protected override string GetDescription() =>
            Plugin.RewindReloads.Value
                ? "Block: snap back in time, undo most of the damage and reload."
                : "Block: snap back in time and undo most of the damage you took.";
        /// <summary>
        /// Seconds use "0.#" here rather than S.Sec's "0.##", so 1.24 reads "1.2s" where S.Sec
        /// would give "1.24s". Fractions are scaled by 100: a heal fraction of 0.6 reads "60%", and
        /// 0.1 per copy reads "+10%".
        /// </summary>
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Rewind", Plugin.RewindSeconds.Value.ToString("0.#") + "s"),
            S.Good("Damage undone", (Plugin.RewindHealFraction.Value * 100f).ToString("0") + "%"),
            S.Good("Undone/copy", "+" + (Plugin.RewindHealPerCopy.Value * 100f).ToString("0") + "%"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.TechWhite;
    }

    public class EchoRoundCard : ComponentCard<EchoRoundEffect>
    {
        protected override string Art => "echo_round";
        protected override string Section => "CHRONO";
        protected override bool Stacks => true;
        protected override string GetTitle() => "Echo Round";
        protected override string GetDescription() => "Every shot fires again a moment later as a ghostly echo.";
        /// <summary>
        /// Echo damage is a fraction shown as a percent (0.5 -&gt; "50%"), while the delay goes
        /// through S.Sec.
        /// </summary>
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Echo delay", S.Sec(Plugin.EchoDelay.Value)),
            S.Good("Echo damage", (Plugin.EchoDamage.Value * 100f).ToString("0") + "%"),
            S.Good("Damage/copy", "+" + (Plugin.EchoDamagePerCopy.Value * 100f).ToString("0") + "%"),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.ColdBlue;
    }

    public class StopwatchCard : ComponentCard<StopwatchEffect>
    {
        protected override string Art => "stopwatch";
        protected override string Section => "CHRONO";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override void Stats(Gun gun, CharacterStatModifiers stats, Block block)
        {
            // The config value is clamped to 0..0.9 before it reaches the gun, so 1.5 applies as
            // 0.9 and a negative value as 0.
            gun.slow = Mathf.Clamp(Plugin.StopwatchHitSlow.Value, 0f, 0.9f);
        }
        protected override string GetTitle() => "Stopwatch";
        protected override string GetDescription() =>
            Plugin.StopwatchReverse.Value
                ? "Block: stop time. Frozen enemy bullets fly back. Your hits slow foes."
                : "Block: stop time. Enemy bullets hang in the air. Your hits slow foes.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Time stop", S.Sec(Plugin.StopwatchDuration.Value)),
            S.Good("Hit slow", (Mathf.Clamp(Plugin.StopwatchHitSlow.Value, 0f, 0.9f) * 100f).ToString("0") + "%"),
            S.Good("Stop/copy", "+" + S.Sec(Plugin.StopwatchSecondsPerCopy.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.FirepowerYellow;
    }

    public class DejaVuCard : ComponentCard<DejaVuEffect>
    {
        protected override string Art => "deja_vu";
        protected override string Section => "CHRONO";
        protected override bool Stacks => true;
        protected override string GetTitle() => "Deja Vu";
        protected override string GetDescription()
        {
            // Any multiplier above 1 picks the wording that promises a stronger next shot; 1 or
            // less keeps the dodge-only text.
            return Plugin.DejaVuShotMultiplier.Value > 1f
                ? "The next bullet phases through you, and your next shot hits harder."
                : "You've seen this bullet before. The next one phases through you.";
        }
        /// <summary>
        /// The first row uses the same test as the description: 1.5 shows "x1.5", and 1 shows
        /// "Dodged". The per-copy recharge is printed with a leading minus.
        /// </summary>
        protected override CardInfoStat[] GetStats() => new[]
        {
            Plugin.DejaVuShotMultiplier.Value > 1f
                ? S.Good("Next shot", "x" + Plugin.DejaVuShotMultiplier.Value.ToString("0.##"))
                : S.Good("Next hit", "Dodged"),
            S.Good("Recharge", S.Sec(Plugin.DejaVuRecharge.Value)),
            S.Good("Recharge/copy", "-" + S.Sec(Plugin.DejaVuRechargePerCopy.Value)),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.EvilPurple;
    }
}
