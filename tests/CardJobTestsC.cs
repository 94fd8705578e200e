using System.Collections.Generic;
using System.Linq;
using MultiverseCards.Kits;
using UnityEngine;
using Xunit;

namespace MultiverseCards.Tests
{
    /// <summary>Cards 34–45 played through the host, and the rules they rest on.</summary>
    public class CardJobTestsC
    {
        [Fact]
        public void OrbitalLaserBurnsAFarEnemyAfterTheImpact()
        {
            var play = new Play();
            string said = play.Run("map flat", "player 0 -15 1", "player 1 10 1", "pick 0 Orbital Laser",
                "pick 0 Orbital Strike", "pick 0 Orbital Laser", "aim 0 1 1", "block 0", "wait 2.4");
            Assert.Contains("player 0 may not take Orbital Laser", said);
            Assert.Equal(0, Play.Live("MV_OrbitalLaser"));
            // The shell lands near x = -2, out of its 6 radius from the enemy; the laser walks over.
            play.Run("wait 0.4");
            Assert.Equal(1, Play.Live("MV_OrbitalLaser"));
            Assert.Equal(100f, play.Health(1), 3);
            play.Run("wait 1.6");
            Assert.InRange(play.Health(1), 1f, 95f);
            Assert.Equal(100f, play.Health(0), 3);
        }

        [Theory]
        [InlineData(false, 100f, 100f)]
        [InlineData(true, 30f, 75f)]
        public void FiveHundredKiloBombFallsMidRunAndHurtsEveryoneInItsBlast(bool bomb, float enemyLow, float enemyHigh)
        {
            var play = new Play();
            play.Run("map flat", "player 0 -15 1", "player 1 -10.5 1", "pick 0 Eagle Airstrike");
            if (bomb) play.Run("pick 0 500kg Bomb");
            // Straight up: the small bombs burst 2 below their drops, out of reach of the enemy
            // 4.5 aside; the big one falls further and its 6 radius reaches both players.
            play.Run("aim 0 0 1", "block 0", "wait 2");
            Assert.InRange(play.Health(1), enemyLow, enemyHigh);
            // The lowest small bomb takes 45 off its caller; the big one finishes him.
            Assert.True(bomb ? play.P(0).data.dead : play.Health(0) == 55f);
        }

        [Fact]
        public void ShieldGeneratorStopsThreeBulletsTheFourthHitsThenItRechargesAfterQuiet()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 0 Eagle Airstrike", "pick 0 Shield Generator", "aim 1 -1 0");
            var shield = play.P(0).GetComponent<ShieldGeneratorEffect>();
            play.Run("shoot 1", "wait 0.5", "shoot 1", "wait 0.5", "shoot 1", "wait 0.5");
            Assert.Equal(0, shield.Charges);
            Assert.Equal(100f, play.Health(0), 3);
            // The magazine reloads; the fourth bullet lands 2.1 s after the last stopped one.
            play.Run("wait 1.6", "shoot 1", "wait 0.3");
            Assert.Equal(45f, play.Health(0), 3);
            Assert.Equal(0, shield.Charges);
            play.Run("wait 0.6");
            Assert.Equal(3, shield.Charges);
            play.Run("shoot 1", "wait 2", "shoot 1", "wait 1");
            // Each stopped bullet restarts the quiet: 1 s after the second stop it is still down.
            Assert.Equal(1, shield.Charges);
            Assert.Equal(45f, play.Health(0), 3);
            play.Run("wait 2");
            Assert.Equal(3, shield.Charges);
            // Next point: a team-mate's bullet is not stopped and spends no charge.
            play.Run("point start", "player 0 -8 1", "aim 2 1 0", "shoot 2", "wait 0.3");
            Assert.Equal(45f, play.Health(0), 3);
            Assert.Equal(3, shield.Charges);
        }

        [Fact]
        public void ExistenceIsPainLetsHelpersOutWhileAnEnemyIsInRangeAndFillsTheBox()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 15 1", "pick 0 Plumbus", "pick 0 Meeseeks Box",
                "pick 0 Existence Is Pain", "hurt 1 200 0", "wait 3");
            // No living enemy in range: the full timer waits, then springs on the next point.
            Assert.Equal(0, Play.Live("MV_Meeseeks"));
            play.Run("point start");
            Assert.Equal(1, Play.Live("MV_Meeseeks"));
            play.Run("wait 1.5", "block 0");
            // Two helpers of the box and two more of Existence Is Pain.
            Assert.Equal(4, Play.Live("MV_Meeseeks"));
        }

        [Fact]
        public void CausalLoopSavesOneKillingHitAPointThenLeavesTheOwnerUntouchable()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 0 Rewind", "pick 0 Paradox", "pick 0 Causal Loop",
                "hurt 0 30 1");
            // A hit that doesn't kill leaves the loop armed.
            Assert.Equal(70f, play.Health(0), 3);
            play.Run("hurt 0 150 1");
            Assert.False(play.P(0).data.dead);
            Assert.Equal(25f, play.Health(0), 3);
            play.Run("wait 0.3", "hurt 0 150 1");
            Assert.Equal(25f, play.Health(0), 3);
            play.Run("wait 0.7", "hurt 0 150 1");
            Assert.True(play.P(0).data.dead);
            play.Run("point end", "point start", "hurt 0 150 1");
            Assert.False(play.P(0).data.dead);
            Assert.Equal(25f, play.Health(0), 3);
        }

        [Fact]
        public void MomsKnifeCutsAnEnemyOnceOutAndOnceBack()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 3 1", "pick 1 Plumbus", "pick 1 Plumbus",
                "pick 0 Rock Bottom", "pick 0 Mom's Knife", "aim 0 1 0", "block 0", "wait 0.25");
            // The blade overlaps the enemy for several frames of each leg; 196 health, 10 regen.
            Assert.InRange(play.Health(1), 141f, 145f);
            play.Run("wait 0.75");
            Assert.Null(Object.FindObjectOfType<MomsKnifeThrow>());
            Assert.InRange(play.Health(1), 86f, 97f);
        }

        [Fact]
        public void EchoFormFiresEveryBlockEffectAgainAsOneEchoBlock()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -20 1", "player 1 25 1", "pick 0 Feed", "pick 0 Barricade",
                "pick 0 Echo Form", "pick 0 Portal Gun", "aim 0 1 0");
            var heard = new List<BlockTrigger.BlockTriggerType>();
            play.P(0).data.block.BlockAction += heard.Add;
            play.Run("block 0", "wait 0.25");
            Assert.Equal(-2f, play.P(0).transform.position.x, 1);
            Assert.Equal(20f, play.P(0).GetComponent<BarricadeEffect>().Armor, 3);
            play.Run("wait 0.2");
            Assert.Equal(16f, play.P(0).transform.position.x, 1);
            Assert.Equal(40f, play.P(0).GetComponent<BarricadeEffect>().Armor, 3);
            play.Run("wait 1");
            Assert.Equal(new[] { BlockTrigger.BlockTriggerType.Default, BlockTrigger.BlockTriggerType.Echo }, heard);
            Assert.Equal(16f, play.P(0).transform.position.x, 1);
        }

        [Fact]
        public void RailcannonLocksTheEnemyAtImpactAndItsRoundHitsItASecondLater()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -15 1", "player 1 10 1", "pick 1 Plumbus", "pick 1 Plumbus",
                "pick 0 Orbital Strike", "pick 0 Orbital Laser", "pick 0 Railcannon Strike");
            Assert.Equal(1.25f, play.P(0).data.weaponHandler.gun.projectileSpeed, 3);
            play.Run("aim 0 1 1", "block 0", "wait 2.7");
            Assert.Equal(1, Play.Live("MV_RailcannonLock"));
            float before = play.Health(1);
            for (int frame = 0; frame < 100 && Play.Live("MV_RailcannonLock") == 1; frame++)
            {
                before = play.Health(1);
                play.Run("wait 0.02");
            }
            // The frame the lock fires: 120 from the rail round, at most one laser tick of 8 besides.
            Assert.Equal(0, Play.Live("MV_RailcannonLock"));
            Assert.InRange(before - play.Health(1), 119f, 129f);
        }

        [Fact]
        public void StratagemBarrageSendsTheEagleAfterTheShellInsteadOfOnTheBlock()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -15 1", "player 1 8 1", "pick 0 Orbital Strike", "pick 0 Eagle Airstrike",
                "pick 0 Stratagem Barrage", "aim 0 1 1", "block 0");
            Assert.Equal(1, Play.Live("MV_OrbitalBeacon"));
            Assert.Equal(0, Play.Live("MV_EagleRun"));
            play.Run("wait 2.6");
            Assert.Equal(1, Play.Live("MV_EagleRun"));
            // Five bombs of the Eagle and two of the barrage; the Eagle's own recharge is untouched.
            Assert.Equal(7, Play.Live("MV_EagleBomb"));
            Assert.True(play.P(0).GetComponent<EagleAirstrikeEffect>().Ready);
            Assert.Equal(4f, play.P(0).GetComponent<OrbitalStrikeEffect>().Cooldown, 3);
        }

        [Fact]
        public void ChronoGateStopsTimeAtBothEndsOfThePortalJumpInsteadOfTheStopwatch()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -20 1", "player 1 25 1", "pick 0 Portal Gun", "pick 0 Stopwatch",
                "pick 0 Chrono Gate", "aim 0 1 0", "block 0", "wait 0.2");
            var stops = Object.FindObjectsOfType<TimeStopZone>().Select(z => z.transform.position.x).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { -20f, -2f }, stops);
            // Stopwatch's 2 s and the gate's 0.5 s more.
            play.Run("wait 2.2");
            Assert.Equal(2, Play.Live("MV_TimeStop"));
            play.Run("wait 0.2");
            Assert.Equal(0, Play.Live("MV_TimeStop"));
        }

        [Fact]
        public void DevaFormDoublesDemonStackingAndABlockMakesTheOwnerIntangible()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 1 Demon Form", "pick 0 Demon Form",
                "pick 0 Wraith Form", "pick 0 Deva Form", "wait 1.2");
            Assert.Equal(2, play.P(0).GetComponent<DemonFormEffect>().Stacks);
            Assert.Equal(1, play.P(1).GetComponent<DemonFormEffect>().Stacks);
            // Past the 0.3 s block window, inside the 1 s ghost.
            play.Run("block 0", "wait 0.4", "hurt 0 50 1");
            Assert.Equal(99f, play.Health(0), 3);
            play.Run("wait 0.8", "hurt 0 20 1");
            Assert.Equal(79f, play.Health(0), 3);
        }

        [Fact]
        public void MeeseeksChorusBlockBoomsOnceOpensTheBoxAndEachHelperPopsInABoom()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 4 1", "pick 0 Get Schwifty", "pick 0 Meeseeks Box",
                "pick 0 Meeseeks Chorus", "block 0");
            // 9 away: inside the boom only with the chorus's +2 radius; 15 + 10 damage.
            Assert.Equal(1, Play.Live("MV_SchwiftyWave"));
            Assert.Equal(75f, play.Health(1), 3);
            Assert.Equal(3, Play.Live("MV_Meeseeks"));
            play.Run("wait 3.5");
            Assert.Equal(0, Play.Live("MV_Meeseeks"));
            // Three mini booms of 20 down to 12 at their edge, instead of the helpers' own 30.
            Assert.InRange(75f - play.Health(1), 36f, 60f);
        }
    }
}
