/*
 * Each test starts a fresh Play host, drives it with text commands, and inspects what the map
 * manager loaded or what the terrain lets through. The creek tests match the loaded map's
 * children, by child order, against the pieces and layers that JungleCreekMap.Build returns. Two
 * tests relaunch or disable the MapsExtended side and check that the creek is then neither
 * registered nor written out as a .map file. The carving tests use a flat map and the Holes
 * helper, so only the strike being tested can open gaps in the floor.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using MultiverseCards.Core;
using MultiverseCards.Maps;
using MultiverseCards.Maps.Gen;
using UnboundLib.Utils;
using UnityEngine;
using Xunit;

namespace MultiverseCards.Tests
{
    public class MapTests
    {
        /// <summary>
        /// The level key that both the level registry and the config tests look up.
        /// </summary>
        private const string Creek = "MapsExtended:lel.mv.jungle_creek.v2";

        /// <summary>
        /// Read afresh on each call, so after a reload it returns the new map's root.
        /// </summary>
        private static Transform Loaded() => MapManager.instance.currentMap.Map.transform;

        /// <summary>
        /// Keeps the order of the children, which the tests depend on: they compare the i-th match
        /// with the i-th piece or layer.
        /// </summary>
        private static Transform[] Children(Func<Transform, bool> which) =>
            Enumerable.Range(0, Loaded().childCount).Select(i => Loaded().GetChild(i)).Where(which).ToArray();

        [Fact]
        public void CreekOfTheFallenIsOfferedAndLoadsItsPiecesSpawnsAndDress()
        {
            var play = new Play();
            Assert.Equal("MultiverseCards", LevelManager.levels[Creek].category);
            Assert.Equal("Creek of the Fallen", LevelManager.GetVisualName(Creek));
            play.Run("map creek");

            MapKitMap map = JungleCreekMap.Build();
            var pieces = Children(t => t.GetComponent<Collider2D>() != null);
            // Every child with a collider is a piece. Index i must line up with map.Pieces[i] for
            // the position and scale checks below.
            Assert.Equal(38, pieces.Length);
            for (int i = 0; i < pieces.Length; i++)
            {
                Assert.Equal(new Vector2(map.Pieces[i].X, map.Pieces[i].Y), (Vector2)pieces[i].localPosition);
                Assert.Equal(new Vector3(map.Pieces[i].W, map.Pieces[i].H, 1f), pieces[i].localScale);
            }
            Assert.Equal(6, Children(t => t.GetComponent<SpawnPoint>() != null).Length);
            // The sixth collider piece is the only child that carries the lava component.
            Assert.Single(Children(t => t.GetComponent<MapKitLava>() != null), pieces[5]);

            var dress = Children(t => t.name.StartsWith("MapKit_")).Select(t => t.GetComponent<SpriteRenderer>()).ToArray();
            Assert.Equal(map.Layers.Length, dress.Length);
            for (int i = 0; i < dress.Length; i++)
            {
                MapKitLayer layer = map.Layers[i];
                Assert.NotNull(dress[i].sprite);
                Assert.Equal(new Vector2(layer.X, layer.Y), (Vector2)dress[i].transform.localPosition);
                // A negative layer width means the sprite is mirrored.
                Assert.Equal(layer.W < 0f, dress[i].flipX);
                // Worked example: Layer 5 with Order 7 gives 2007, and Layer 1 with Order 0 gives
                // -2000, so layers stay apart as long as Order stays below 1000 in size.
                Assert.Equal((layer.Layer - 3) * 1000 + layer.Order, dress[i].sortingOrder);
            }
            // The theme's background particles are hidden while the map is shown, and come back after.
            Assert.False(ArtHandler.instance.arts[0].parts[0].gameObject.activeSelf);
            // Loads the flat map straight through the RPC. The particles are checked only after
            // 0.1 s of frames have run.
            MapManager.instance.RPCA_LoadLevel("flat");
            play.Run("wait 0.1");
            Assert.True(ArtHandler.instance.arts[0].parts[0].gameObject.activeSelf);
        }

        [Fact]
        public void CreekMoversFollowTheirKeyframesAndTheirSkinsFollowThem()
        {
            var play = new Play();
            play.Run("map creek");
            // The mover is picked by child index, so a change in child order changes which
            // transform this is.
            Transform mover = Loaded().GetChild(37);
            Transform skin = Children(t => t.name == "MapKit_skin2").Single();
            // The centre mover rests 4 s, rises to y 11.7 by 9.9 s, rests, then slides to x 11 by 14.3 s.
            play.Run("wait 2");
            Assert.Equal(new Vector2(0f, -5.9f), (Vector2)mover.localPosition);
            // At 10 s it has passed the 9.9 s end of its rise.
            play.Run("wait 8");
            Assert.Equal(0f, mover.localPosition.x, 2);
            Assert.Equal(11.7f, mover.localPosition.y, 2);
            // At 14.7 s it has passed the 14.3 s end of its slide; the skin must sit exactly on
            // it.
            play.Run("wait 4.7");
            Assert.Equal(11f, mover.localPosition.x, 2);
            Assert.Equal(mover.localPosition, skin.localPosition);
        }

        [Fact]
        public void APlayerTouchingTheCreekLavaDies()
        {
            var play = new Play();
            play.Run("map creek", "player 0 0 -13", "player 1 -27 -8", "wait 1");
            Assert.True(play.P(0).data.dead);
            Assert.False(play.P(1).data.dead);
        }

        [Fact]
        public void WithoutMapsExtendedThePluginLoadsAndOffersNoMap()
        {
            var play = new Play(mapsExtended: false);
            // The cards still load, 36 of them, even though no map is offered.
            Assert.Equal(36, CardChoice.instance.cards.Count(c => c.GetComponent<Cards.MVCard>() != null));
            Assert.DoesNotContain(Creek, LevelManager.levels.Keys);
            Assert.Empty(Directory.GetFiles(Paths.PluginPath, "*.map", SearchOption.AllDirectories));
            // The host answers a command it cannot carry out with a leading "?".
            Assert.StartsWith("? map creek", play.Run("map creek"));
        }

        [Fact]
        public void ACreekTurnedOffInTheConfigIsNoLongerOffered()
        {
            var first = new Play();
            Assert.Contains(Creek, LevelManager.levels.Keys);
            string cfg = Path.Combine(first.Root, "config", Plugin.ModId + ".cfg");
            // If the expected line is missing, Replace changes nothing and the assertions below
            // fail.
            File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("Creek of the Fallen = true", "Creek of the Fallen = false"));
            // The next launch, with the .map file the first one wrote still in the plug-in folder.
            new Play(root: first.Root);
            Assert.DoesNotContain(Creek, LevelManager.levels.Keys);
            Assert.Empty(Directory.GetFiles(Paths.PluginPath, "*.map", SearchOption.AllDirectories));
        }

        /// <summary>Where the flat floor (top at y = 0) lets a downward cast through, at each half unit from -10 to 30.</summary>
        private static float[] Holes()
        {
            // 81 samples give x from -10 to 30 in steps of 0.5. Each cast starts at y 5 and
            // reaches down to y -5, past the floor's top at y 0.
            return Enumerable.Range(0, 81).Select(i => -10f + i * 0.5f)
                .Where(x => !Technique.CastTerrainHit(new Vector2(x, 5f), Vector2.down, 10f, out _, out _)).ToArray();
        }

        /// <summary>Player 0 at x = -5 throws the beacon up and right: it lands at x ≈ 8.9, and the shell hits 1.6 s later.</summary>
        private static void Strike(bool carve)
        {
            var play = new Play();
            // Set after the host is built and before the beacon is thrown, so the setting applies
            // to this strike.
            Plugin.OrbitalCarveCraters.Value = carve;
            play.Run("map flat", "player 0 -5 1", "player 1 25 1", "pick 0 Orbital Strike", "aim 0 1 1", "block 0");
            // Before the shell lands, the floor is whole everywhere.
            Assert.Empty(Holes());
            play.Run("wait 4");
        }

        [Fact]
        public void OrbitalStrikeCarvesACraterAtTheImpactThatCastsFallThrough()
        {
            Strike(true);
            float[] holes = Holes();
            Assert.NotEmpty(holes);
            // One crater of radius 4.2 about the landing point, through the floor's 2 units.
            Assert.InRange(holes.Min(), 5f, 7f);
            Assert.InRange(holes.Max(), 11.5f, 13.5f);
            // With a 0.5 step, a gap-free run from 5.5 to 12.5 holds (7 / 0.5) + 1 = 15 samples;
            // any other count means more than one hole.
            Assert.Equal((int)((holes.Max() - holes.Min()) / 0.5f) + 1, holes.Length);
        }

        [Fact]
        public void OrbitalStrikeWithCarvingOffLeavesTheGroundWhole()
        {
            Strike(false);
            Assert.Empty(Holes());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OrbitalLaserCutsATrenchAlongItsSweepThatAPlayerFallsThrough(bool carve)
        {
            var play = new Play();
            // Crater carving is off, so only the laser's trench can open holes.
            Plugin.OrbitalCarveCraters.Value = false;
            Plugin.LaserCarve.Value = carve;
            // The shell lands near x = -2; the laser sweeps over to the enemy at 10 and burns the floor under it.
            play.Run("map flat", "player 0 -15 1", "player 1 10 1", "pick 0 Orbital Strike", "pick 0 Orbital Laser",
                "aim 0 1 1", "block 0", "wait 5");
            // Below y -2 means the player has passed under the floor's 2 units.
            Assert.Equal(carve, play.P(1).transform.position.y < -2f);
            Assert.Equal(carve, Holes().Length > 0);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RailcannonStrikePunchesAShaftThatItsTargetFallsThrough(bool carve)
        {
            var play = new Play();
            // Only the rail's carving changes between the two cases; the other two kinds of
            // carving stay off.
            Plugin.OrbitalCarveCraters.Value = false;
            Plugin.LaserCarve.Value = false;
            Plugin.RailCarve.Value = carve;
            // The enemy at 25, out of the laser's reach, is locked at the impact; the round throws it
            // straight up, and it comes down where the shaft is.
            play.Run("map flat", "player 0 -15 1", "player 1 25 1", "pick 1 Plumbus", "pick 1 Plumbus", "pick 0 Orbital Strike",
                "pick 0 Orbital Laser", "pick 0 Railcannon Strike", "aim 0 1 1", "block 0", "wait 8");
            Assert.Equal(carve, play.P(1).transform.position.y < -2f);
            Assert.Equal(carve, Holes().Length > 0);
        }
    }
}
