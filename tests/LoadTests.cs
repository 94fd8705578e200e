/*
 * Checks what loading the plugin does: the test-build warning, registration, the card count, the
 * Harmony patch on the draw and the config stamp. It also checks that a config stamped below
 * version 8 is reset once, and how round hooks clear or rearm card effects. Each new Play starts a
 * fresh host; passing an earlier Root reloads over the same config folder, which is how
 * persistence across loads is tested. Edit and Stored work on the raw .cfg text, the way a player
 * would see it.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using HarmonyLib;
using MultiverseCards.Cards;
using MultiverseCards.Kits;
using UnityEngine;
using Xunit;

namespace MultiverseCards.Tests
{
    public class LoadTests
    {
        /// <summary>
        /// Paths.ConfigPath is BepInEx's static path, so this points into the folder of the host
        /// loaded most recently.
        /// </summary>
        private static string ConfigFile => Path.Combine(Paths.ConfigPath, Plugin.ModId + ".cfg");

        /// <summary>
        /// Keeps only cards carrying an MVCard component, so other mods' cards in the game's list
        /// are not counted.
        /// </summary>
        private static CardInfo[] OurCards() =>
            CardChoice.instance.cards.Where(c => c.GetComponent<MVCard>() != null).ToArray();

        /// <summary>Sets <paramref name="key"/> in <paramref name="section"/> of the .cfg file, as a player edits it.</summary>
        private static void Edit(string section, string key, string value)
        {
            string[] lines = File.ReadAllLines(ConfigFile);
            string current = null;
            for (int i = 0; i < lines.Length; i++)
            {
                // A "[...]" line sets the current section, and only a "key = " line inside that
                // section is replaced. A key that is absent leaves the file unchanged.
                if (lines[i].StartsWith("[")) current = lines[i].Trim('[', ']');
                else if (current == section && lines[i].StartsWith(key + " = ")) lines[i] = key + " = " + value;
            }
            File.WriteAllLines(ConfigFile, lines);
        }

        private static string Stored(string section, string key)
        {
            string text = File.ReadAllText(ConfigFile);
            int from = text.IndexOf("[" + section + "]", StringComparison.Ordinal);
            // Finds the section header, then the first "\nkey = " after it. Adding key.Length + 4
            // skips the newline and " = ", so for "Range" found at index i the value starts at i +
            // 9.
            int at = text.IndexOf("\n" + key + " = ", from, StringComparison.Ordinal) + key.Length + 4;
            // The value runs to the next newline, and Trim drops any trailing "\r".
            return text.Substring(at, text.IndexOf('\n', at) - at).Trim();
        }

        [Fact]
        public void LoadingBuildsEveryCardPatchesTheDrawAndWarnsOfTheTestBuild()
        {
            var console = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(console);
            Play play;
            // Console output is captured only while the host loads, and the finally block restores
            // it even if loading throws.
            try { play = new Play(); }
            finally { Console.SetOut(old); }

            Assert.Contains("TEST BUILD: every Multiverse card is Common.", console.ToString());
            Assert.True(Chainloader.PluginInfos.ContainsKey(Plugin.ModId));
            // The cards are counted by distinct name.
            Assert.Equal(36, OurCards().Select(c => c.cardName).Distinct().Count());
            Assert.Contains(Plugin.ModId, Harmony.GetPatchInfo(AccessTools.Method(typeof(CardChoice), "GetRanomCard")).Owners);
            Assert.Equal("8", Stored("Meta", "ConfigVersion"));
            Assert.Contains("map MapsExtended:lel.mv.jungle_creek.v2", play.Run("map creek"));
        }

        [Fact]
        public void EveryBuiltCardIsCommon()
        {
            new Play();
            Assert.All(OurCards(), c => Assert.Equal(CardInfo.Rarity.Common, c.rarity));
        }

        [Fact]
        public void AnOldConfigIsResetOnceAndALaterChangeSurvives()
        {
            var first = new Play();
            // A change made after the one reset is kept by the next load.
            Edit("R&M - Portal Gun", "Range", "30");
            Edit("HELLDIVERS - Hellpod Reinforce", "ExtraRespawns", "3");
            new Play(root: first.Root);
            // The edited Range of 30 survives the reload, so a file already at version 8 is not
            // reset.
            Assert.Equal(30f, Plugin.PortalRange.Value);

            // A file stamped below 8 is reset to the defaults, stamped 8 and saved.
            Edit("Meta", "ConfigVersion", "7");
            // The stamp of 7 makes this load reset both edited values to their defaults, 18 and 1,
            // and rewrite the stamp as 8.
            new Play(root: first.Root);
            Assert.Equal(18f, Plugin.PortalRange.Value);
            Assert.Equal(1, Plugin.HellpodRespawns.Value);
            Assert.Equal("8", Stored("Meta", "ConfigVersion"));
            Assert.Equal("18", Stored("R&M - Portal Gun", "Range"));
        }

        [Fact]
        public void PointEndClearsAThrownStrikeBeforeItLands()
        {
            var play = new Play();
            // Aiming and then blocking throws the strike, and its beacon shows in the world dump.
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 0 Orbital Strike", "aim 0 1 0.5", "block 0");
            Assert.Contains("MV_OrbitalBeacon", play.Run("show"));
            play.Run("point end");
            string after = play.Run("wait 3", "show");
            Assert.DoesNotContain("MV_OrbitalBeacon", after);
            // The beacon is gone 3 s after point end and player 1 is still at 100 health, so
            // nothing landed.
            Assert.Equal(100f, play.P(1).data.health);
        }

        [Theory]
        [InlineData("point end", false)]
        [InlineData("battle start", true)]
        public void OnlyBattleStartRearmsTheStrike(string hook, bool rearmed)
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 0 Orbital Strike", "aim 0 1 0.5", "block 0");
            // The block is ready again after 4 s, the strike's own cooldown only after 4.5 s.
            play.Run("wait 4.1", hook, "block 0");
            // At 4.1 s the block is ready but the strike's cooldown is not, so a beacon appears
            // only if the hook rearmed it.
            Assert.Equal(rearmed, play.Run("show").Contains("MV_OrbitalBeacon"));
        }

        [Fact]
        public void PointStartRearmsDejaVu()
        {
            var play = new Play();
            // Player 1 aims left, toward player 0, who holds Deja Vu.
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 0 Deja Vu", "aim 1 -1 0");
            play.Run("shoot 1", "wait 0.5");
            // The first bullet does no damage to player 0.
            Assert.Equal(100f, play.P(0).data.health);
            // Recharging: the next bullet hits.
            play.Run("shoot 1", "wait 0.5");
            Assert.True(play.P(0).data.health < 100f);
            play.Run("point start", "shoot 1", "wait 0.5");
            // After point start the next bullet again does no damage, so the hook recharged it
            // early.
            Assert.Equal(100f, play.P(0).data.health);
        }

        [Fact]
        public void BattleStartClearsTheRewindTimeline()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 20 1", "pick 0 Rewind", "wait 2.5", "hurt 0 40");
            // The samples from before the hurt are gone: the rewind has no lost health to heal.
            play.Run("battle start", "wait 0.5", "block 0");
            Assert.Equal(60f, play.P(0).data.health);
            // A timeline kept since then heals 70 % of what was lost.
            play.Run("wait 4.5", "hurt 0 20", "block 0");
            // The hurt takes 60 to 40, and 70 % of the 20 lost is 14, giving 54 to two decimal
            // places.
            Assert.Equal(54f, play.P(0).data.health, 2);
        }
    }
}
