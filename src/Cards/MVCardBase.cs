/*
 * Base classes and tooltip helpers shared by the cards. MVCard maps each subclass's Stacks, Stats,
 * Art, Section and NormalRarity onto the library's setup, art, rarity and mod-name hooks.
 * ComponentCard<T> adds T to the player on add and removes it on remove, through Ensure and Drop.
 */
using System;
using UnboundLib;
using UnboundLib.Cards;
using UnityEngine;

namespace MultiverseCards.Cards
{
    // Shared card cores. Most new cards are pure stat shaping; cards with a behavior use
    // a ComponentCard<T> that attaches a MonoBehaviour to the player while the card is held.

    internal static class S
    {
        /// <summary>
        /// Good and Bad differ only in the positive flag. Both leave the simple amount unassigned
        /// and pass the stat name and amount text through unchanged.
        /// </summary>
        internal static CardInfoStat Good(string stat, string amount) =>
            new CardInfoStat { positive = true, stat = stat, amount = amount, simepleAmount = CardInfoStat.SimpleAmount.notAssigned };

        internal static CardInfoStat Bad(string stat, string amount) =>
            new CardInfoStat { positive = false, stat = stat, amount = amount, simepleAmount = CardInfoStat.SimpleAmount.notAssigned };

        /// <summary>
        /// Rounds to at most two decimals and drops trailing zeros: 0.5 -&gt; "0.5s", 2 -&gt; "2s",
        /// 1.234 -&gt; "1.23s".
        /// </summary>
        internal static string Sec(float v) => v.ToString("0.##") + "s";

        internal static string Pct(float multiplier) // 1.25 -> "+25%", 0.8 -> "-20%"
        {
            // A multiplier of exactly 1 gives p = 0, which takes the "+" branch and reads "+0%".
            float p = (multiplier - 1f) * 100f;
            return (p >= 0f ? "+" : "-") + Mathf.Abs(p).ToString("0") + "%";
        }
    }

    /// <summary>Shared plumbing for Multiverse cards.</summary>
    public abstract class MVCard : CustomCard
    {
        protected abstract string Art { get; }
        protected abstract string Section { get; }

        protected virtual CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected virtual bool Stacks => false;

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // allowMultiple is set from Stacks before Stats runs, so subclasses never touch
            // cardInfo themselves.
            cardInfo.allowMultiple = Stacks;
            Stats(gun, statModifiers, block);
        }

        /// <summary>Override to express the card mechanically - pure card-stat modification.</summary>
        protected virtual void Stats(Gun gun, CharacterStatModifiers stats, Block block) { }

        protected override GameObject GetCardArt() => Util.CardArt.Get(Art);
        protected override CardInfo.Rarity GetRarity() => Plugin.Rarity(NormalRarity);
        public override string GetModName() => Section;

        protected static T Ensure<T>(Player p) where T : Component
        {
            // Reusing an existing component means a second copy of the same card attaches no
            // second T.
            var existing = p.gameObject.GetComponent<T>();
            return existing ?? p.gameObject.AddComponent<T>();
        }

        protected static void Drop<T>(Player p) where T : Component
        {
            var comp = p.gameObject.GetComponent<T>();
            // DestroyImmediate removes the component at once rather than at frame end; a player
            // without one is skipped.
            if (comp != null) UnityEngine.Object.DestroyImmediate(comp);
        }
    }

    /// <summary>A card with no behavior; everything happens in Stats.</summary>
    public abstract class StatCard : MVCard
    {
        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats) { }
        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats) { }
    }

    /// <summary>A card that attaches a MonoBehaviour to the player while the card is held.</summary>
    public abstract class ComponentCard<T> : MVCard where T : Component
    {
        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            if (player != null) Ensure<T>(player);
        }
        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            if (player != null) Drop<T>(player);
        }
    }
}
