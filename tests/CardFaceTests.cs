/*
 * Tests how card faces are drawn. Long texts on this mod's cards shrink to fit, but no lower than
 * 55 percent, while another mod's card keeps its sizes. Each card's art layers follow their spec
 * in order, and the art animates frame by frame. Each test starts a Play and drives it by text
 * commands or by Engine.Frame, which advances one 0.02 s frame. Show copies a card, sets its
 * texts, activates the copy and runs one frame so its face is drawn before the test reads the font
 * sizes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MultiverseCards.Util;
using Stubs;
using TMPro;
using UnboundLib.Cards;
using UnityEngine;
using Xunit;

namespace MultiverseCards.Tests
{
    /// <summary>A card as a second mod would make it, with texts far too long for the face.</summary>
    public class OtherModCard : CustomCard
    {
        /// <summary>
        /// The title, label and description are long enough that fitting them would need more than
        /// the 55 percent shrink allows. The description is 21 characters repeated 40 times, 840 in
        /// all.
        /// </summary>
        internal const string Title = "Another Mod's Card With A Title Far Too Long";
        internal const string Label = "A stat label far too long";
        internal static readonly string Description = string.Concat(Enumerable.Repeat("Far too much to say. ", 40));

        protected override string GetTitle() => Title;
        protected override string GetDescription() => Description;
        protected override CardInfoStat[] GetStats() => new[] { new CardInfoStat { positive = true, stat = Label, amount = "+1000000%" } };
        protected override CardInfo.Rarity GetRarity() => CardInfo.Rarity.Rare;
        protected override GameObject GetCardArt() => null;
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.TechWhite;
        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats) { }
        /// <summary>
        /// This mod name differs from this mod's own. The second test expects faces of such cards
        /// to keep full sizes even with these texts.
        /// </summary>
        public override string GetModName() => "OtherMod";
    }

    public class CardFaceTests
    {
        /// <summary>The font size of each text the host's "card" command printed, by text.</summary>
        private static Dictionary<string, float> Sizes(string printed) =>
            printed.Split('\n').Where(l => l.StartsWith("  ") && l.TrimEnd().EndsWith("]"))
                .Select(l => l.Trim()).ToDictionary(l => l.Substring(0, l.LastIndexOf(" [")),
                    l => float.Parse(l.Substring(l.LastIndexOf('[') + 1).TrimEnd(']'), CultureInfo.InvariantCulture));

        /// <summary>Plays a copy of the card as the game does (its face drawn on start), with these texts, and returns its face.</summary>
        private static CardInfoDisplayer Show(CardInfo card, string title, string description, string stat)
        {
            // The texts are set on a copy, so the card itself is left as it was. They are set
            // before SetActive so the face, drawn on start, reads them. The frame that follows
            // lets that drawing run.
            var copy = Object.Instantiate(card.gameObject);
            var info = copy.GetComponent<CardInfo>();
            info.cardName = title;
            info.cardDestription = description;
            info.cardStats = new[] { new CardInfoStat { positive = true, stat = stat, amount = "+1000000%" } };
            copy.SetActive(true);
            Engine.Frame();
            return copy.GetComponentInChildren<CardInfoDisplayer>();
        }

        /// <summary>
        /// First throws if the grid has no text named "Stat".
        /// </summary>
        private static float Stat(CardInfoDisplayer face) =>
            face.grid.GetComponentsInChildren<TextMeshProUGUI>().First(t => t.name == "Stat").fontSize;

        [Fact]
        public void ALongTitleOfThisModShrinksToFitTheCard()
        {
            // "EXISTENCE IS PAIN" has 17 characters. The InRange check allows sizes from 16.5 (30
            // × 0.55) to 29, and the next assert tightens this to title ≤ 240 / (17 × 0.55) ≈
            // 25.67, so the title must really shrink. "Box helpers" fits and stays at 20.
            var sizes = Sizes(new Play().Run("card Existence Is Pain"));
            float title = sizes["EXISTENCE IS PAIN"];
            Assert.InRange(title, 16.5f, 29f);
            // 17 characters of 0.55 × the size fit the title's 240 units.
            Assert.True(17 * 0.55f * title <= 240f);
            Assert.Equal(20f, sizes["Box helpers"]);
        }

        [Fact]
        public void TooLongTextsShrinkNoLowerThan55PercentAndOtherModsCardsAreUntouched()
        {
            var play = new Play();
            // The card is built before the wait, which runs five 0.02 s frames, and is then looked
            // up by its title below.
            CustomCard.BuildCard<OtherModCard>();
            play.Run("wait 0.1");
            string title = OtherModCard.Title, description = OtherModCard.Description, label = OtherModCard.Label;

            var own = Show(play.Host.Card("Portal Gun"), title, description, label);
            // Both texts shrink only to the floor: 30 × 0.55 = 16.5 for the title and 20 × 0.55 =
            // 11 for the others, compared to 3 decimal places.
            Assert.Equal(30f * 0.55f, own.nameText.fontSize, 3);
            Assert.Equal(20f * 0.55f, own.effectText.fontSize, 3);
            Assert.Equal(20f * 0.55f, Stat(own), 3);

            // The same texts put on the other mod's card leave it at the full 30 and 20.
            var other = Show(play.Host.Card(title), title, description, label);
            Assert.Equal(30f, other.nameText.fontSize);
            Assert.Equal(20f, other.effectText.fontSize);
            Assert.Equal(20f, Stat(other));
        }

        [Fact]
        public void EveryCardsArtHoldsItsLayersInOrder()
        {
            var play = new Play();
            var cards = CardChoice.instance.cards.Where(c => c.GetComponent<Cards.MVCard>() != null).ToArray();
            // 36 cards carry the MVCard component, and every one of them must have art.
            Assert.Equal(36, cards.Length);
            foreach (var card in cards)
            {
                Assert.NotNull(card.cardArt);
                // The art object's name must start with "CardArt_". The rest is the ArtSpec key,
                // for example "CardArt_portal_gun" gives "portal_gun".
                string key = card.cardArt.name.Substring("CardArt_".Length);
                // Enumerating a transform yields its direct children in order, so this compares
                // the layer names with the spec's order, not only as a set.
                var layers = card.cardArt.transform.Cast<Transform>().ToArray();
                Assert.Equal(ArtSpec.Cards[key].Select(l => l.Name), layers.Select(t => t.name));
                Assert.All(layers, t => Assert.NotNull(t.GetComponent<UnityEngine.UI.Image>().sprite));
            }
            // A key with no spec gives no art.
            Assert.Null(CardArt.Get("no_such_card"));
        }

        [Fact]
        public void CardArtSpinsPulsesAndLoopsOverTime()
        {
            var play = new Play();
            var face = Show(play.Host.Card("Portal Gun"), "Portal Gun", "", "Range");
            // This picks the first RectTransform with that name anywhere under the art holder.
            RectTransform Layer(string name) => face.artHolder.GetComponentsInChildren<RectTransform>().First(t => t.name == name);
            RectTransform glow = Layer("glow"), swirl = Layer("swirl"), blobs = Layer("blobs");
            // swirl: Spin A -150 per 1 s; glow: Pulse A 0.06 over 1.2 s; blobs: Loopmove (-10, 0) to (200, 70) over 0.8 s.
            var spec = ArtSpec.Cards["portal_gun"].First(l => l.Name == "blobs");
            // The rest position takes the spec's x as is and negates its y.
            Vector2 rest = new Vector2(spec.Px, -spec.Py);
            float turn = swirl.localEulerAngles.z;
            var scales = new List<float>();
            var moves = new List<Vector2>();
            // The test runs 60 frames of 0.02 s, which is 1.2 s. That covers one whole pulse
            // period, 1.5 loops of the move and more than one spin period, so every extreme is
            // reached.
            for (int i = 1; i <= 60; i++)
            {
                Engine.Frame();
                scales.Add(glow.localScale.x);
                moves.Add(blobs.anchoredPosition - rest);
                // 150° a second, turned steadily across the period's end.
                Assert.Equal(-3f, Mathf.DeltaAngle(turn, swirl.localEulerAngles.z), 2);
                turn = swirl.localEulerAngles.z;
            }
            // The pulse swings scale 1 by ±0.06, reaching 1.06 and 0.94.
            Assert.Equal(1.06f, scales.Max(), 3);
            Assert.Equal(0.94f, scales.Min(), 3);
            // Sampled each 0.02 s, i.e. each 1/40 of the way.
            Assert.InRange(moves.Min(m => m.x), -10f, -4.5f);
            Assert.InRange(moves.Max(m => m.x), 194.5f, 200.01f);
            Assert.InRange(moves.Max(m => m.y), 68f, 70.01f);
        }
    }
}
