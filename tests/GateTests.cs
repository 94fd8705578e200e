/*
 * Checks that the card draw and the pick command keep to each Multiverse card's gate: a parent
 * card must be held, every required card must be held, copy limits apply, only one gun replacer is
 * allowed, a team draw follows one member's hand, and a shortened spawn interval has a floor. Duel
 * builds a two-player match through Play and asserts each opening pick went through. Offers then
 * samples many draws. A card that never shows up in those draws, and whose pick is refused, counts
 * as gated out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MultiverseCards.Kits;
using UnboundLib.Cards;
using UnityEngine;
using Xunit;

namespace MultiverseCards.Tests
{
    /// <summary>Another mod's gun replacer, registered through UnboundLib as that mod would.</summary>
    public class RazorCard : CustomCard
    {
        protected override string GetTitle() => "Razor";
        protected override string GetDescription() => "Your gun becomes a blade.";
        protected override CardInfoStat[] GetStats() => null;
        protected override CardInfo.Rarity GetRarity() => CardInfo.Rarity.Common;
        protected override GameObject GetCardArt() => null;
        protected override CardThemeColor.CardThemeColorType GetTheme() => default;
        /// <summary>
        /// The card adds nothing to the player; for these tests it only has to be held, so the gate
        /// sees a gun replacer from another mod.
        /// </summary>
        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats) { }
    }

    public class GateTests
    {
        /// <summary>Plays <paramref name="n"/> offers for player <paramref name="id"/> through the game's draw.</summary>
        private static List<string[]> Offers(Play play, int id, int n = 30)
        {
            var offers = new List<string[]>();
            for (int i = 0; i < n; i++)
            {
                // Each "draw" command prints one offer line, and the surrounding whitespace is
                // trimmed off before the prefix check.
                string line = play.Run("draw " + id).Trim();
                Assert.StartsWith("offer: ", line);
                // Strips the "offer: " prefix and splits on ", ", so each array entry is one card
                // name.
                offers.Add(line.Substring("offer: ".Length).Split(", "));
            }
            return offers;
        }

        private static Play Duel(params string[] picks)
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 40 1");
            // A pick that prints no "picked" fails the test here, so a test never goes on with a
            // hand other than the one it asked for.
            foreach (string card in picks) Assert.Contains("picked", play.Run("pick 0 " + card));
            return play;
        }

        [Fact]
        public void TheDrawRerollsACardWhoseParentIsNotHeld()
        {
            var play = Duel();
            // With no Portal Gun held, Dark Matter shows up in none of 30 offers, and picking it
            // outright is refused.
            Assert.DoesNotContain(Offers(play, 0), o => o.Contains("Dark Matter"));
            Assert.Contains("may not take Dark Matter", play.Run("pick 0 Dark Matter"));
            play.Run("pick 0 Portal Gun");
            Assert.Contains(Offers(play, 0), o => o.Contains("Dark Matter"));
        }

        [Theory]
        [InlineData("Orbital Strike", "Stratagem Barrage", false)]                 // RequiresAll: one is not enough
        [InlineData("Orbital Strike|Eagle Airstrike", "Stratagem Barrage", true)]
        [InlineData("Rock Bottom", "Rock Bottom", false)]                           // non-stacking, held
        [InlineData("Portal Gun|Portal Gun|Portal Gun", "Portal Gun", true)]      // MaxCopies 4: the fourth may come
        [InlineData("Portal Gun|Portal Gun|Portal Gun|Portal Gun", "Portal Gun", false)]
        public void TheDrawOffersACardOnlyWhenTheGateAllowsIt(string held, string card, bool offered)
        {
            // Splitting on '|' lets one case hold several cards; "Portal Gun|Portal Gun|Portal
            // Gun" picks three copies in turn.
            var play = Duel(held.Split('|'));
            // The draw and the pick command must agree: an allowed card turns up in at least one
            // of the 30 offers and can also be picked.
            Assert.Equal(offered, Offers(play, 0).Any(o => o.Contains(card)));
            Assert.Equal(offered, play.Run("pick 0 " + card).Contains("picked"));
        }

        [Fact]
        public void AnOfferNeverShowsTheSameCardOfOursTwice()
        {
            var offers = Offers(Duel(), 0, 40);
            // Every offer has five cards, and the distinct count equals the length, so no name
            // appears twice in one offer.
            Assert.All(offers, o => Assert.Equal(5, o.Length));
            Assert.All(offers, o => Assert.Equal(o.Length, o.Distinct().Count()));
        }

        [Fact]
        public void ASecondGunReplacerIsNeverOffered()
        {
            var play = Duel();
            // Razor is registered during the match, and the short wait runs before any draw.
            CustomCard.BuildCard<RazorCard>();
            play.Run("wait 0.1");
            Assert.Contains(Offers(play, 0), o => o.Contains("Azazel's Soul"));
            play.Run("pick 0 Razor");
            // Once Razor is held, Azazel's Soul drops out of the offers, though it was offered
            // before.
            Assert.DoesNotContain(Offers(play, 0), o => o.Contains("Azazel's Soul"));

            // The other way round: another mod's replacer is refused to an Azazel's Soul holder.
            play.Run("player 0 5 1", "pick 2 Azazel's Soul");
            // Player 2 has just joined on team 0 and holds Azazel's Soul, so Razor must be absent
            // from all 30 offers.
            Assert.DoesNotContain(Offers(play, 2), o => o.Contains("Razor"));
        }

        [Fact]
        public void ATeamDrawIsGatedByTheTeamsFirstMember()
        {
            var play = new Play();
            // The first argument of "player" is the team, so this order puts id 0 on team 1 and id
            // 1 on team 0.
            play.Run("map flat", "player 1 -5 1", "player 0 5 1", "pick 1 Portal Gun");
            var choice = CardChoice.instance;
            var seen = new List<string>();
            for (int i = 0; i < 30; i++)
            {
                // Each pass runs the game's own team pick, waits for the cards to spawn and
                // records their names, then calls Pick(null, true) before the next pass.
                choice.StartCoroutine(choice.DoPick(1, 0, PickerType.Team));
                play.Run("wait 0.02");
                seen.AddRange(choice.spawnedCards.Select(c => c.GetComponent<CardInfo>().cardName));
                choice.Pick(null, true);
            }
            // Player 1 (team 0) holds the Portal Gun; player 0, first in the list, is on team 1.
            Assert.Contains("Dark Matter", seen);
        }

        [Fact]
        public void AShortenedIntervalNeverFallsBelowOneSecond()
        {
            var play = Duel("Plumbus", "Meeseeks Box", "Existence Is Pain", "Existence Is Pain");
            play.Run("player 1 5 1");
            // 2.5 s − 2 s for the extra copy would leave 0.5 s; the floor keeps it at 1 s.
            Plugin.ExistenceIntervalPerCopy.Value = 2f;
            var helpers = new HashSet<MeeseeksHelper>();
            // 105 waits of 0.02 s cover 2.1 s. The floored 1 s interval fits two spawns in that
            // time, where 0.5 s would fit about four. The HashSet counts a helper found in several
            // frames only once.
            for (int i = 0; i < 105; i++)
            {
                play.Run("wait 0.02");
                helpers.UnionWith(UnityEngine.Object.FindObjectsOfType<MeeseeksHelper>());
            }
            Assert.Equal(2, helpers.Count);
        }
    }
}
