/*
 * Plays the later cards through the same Play host and reads health through Play.Health. Play.Live
 * counts live objects under a given name, so a test can watch a beacon, pod, helper or rift appear
 * and later be gone. A third number on "hurt" names the player that deals the damage; this is how
 * Feed's life steal and Wraith's cap are reached without real bullets. Several tests pick cards
 * together to check how effects layer: Wraith's cap before Barricade's armour, Paradox on Rewind
 * and Stopwatch, Limit Break on Demon Form.
 */
using UnityEngine;
using Xunit;

namespace MultiverseCards.Tests
{
    /// <summary>Cards 22–33 played through the host, and the rules they rest on.</summary>
    public class CardJobTestsB
    {
        [Fact]
        public void WraithFormCapsHitsAtBattleStartOnly()
        {
            var play = new Play();
            // Player 1 deals 50 to the holder right after the battle begins.
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 0 Wraith Form", "battle start", "hurt 0 50 1");
            // The hit is cut down to 1.
            Assert.Equal(99f, play.Health(0), 3);
            play.Run("wait 2", "hurt 0 50 1");
            // Two seconds later the full 50 gets through, so the cap lasts only a short window
            // after battle start.
            Assert.Equal(49f, play.Health(0), 3);
        }

        [Fact]
        public void FeedGrowsMaxHealthAndHealsEveryFiftyDamageDealt()
        {
            var play = new Play();
            // The holder is first cut to 60, then deals 30 to the enemy.
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 0 Feed", "hurt 0 40 1", "hurt 1 30 0");
            // Life steal 15% of 30; no step yet.
            Assert.Equal(64.5f, play.Health(0), 3);
            Assert.Equal(100f, play.P(0).data.maxHealth, 3);
            play.Run("hurt 1 30 0");
            // 60 dealt: one step, +5 max health and a 5 heal on top of the life steal.
            Assert.Equal(105f, play.P(0).data.maxHealth, 3);
            // 64.5 + 5 step heal + 4.5 life steal = 74.
            Assert.Equal(74f, play.Health(0), 3);
        }

        [Fact]
        public void OrbitalStrikeShellHurtsEveryoneNearTheBeaconThrowerIncluded()
        {
            var play = new Play();
            // Player 1 stands 7 ahead of the thrower, player 2 is 20 ahead.
            play.Run("map flat", "player 0 -5 1", "player 1 2 1", "player 1 15 1", "pick 0 Orbital Strike", "aim 0 1 0", "block 0", "wait 0.5");
            // The beacon lands about 4 ahead; the shell follows 1.6 s after the landing.
            Assert.True(Play.Live("MV_OrbitalBeacon") > 0);
            // Half a second in, the beacon is down but no shell has come yet.
            Assert.Equal(100f, play.Health(1), 3);
            play.Run("wait 1.5");
            // The beacon is gone once the shell has fallen.
            Assert.Equal(0, Play.Live("MV_OrbitalBeacon"));
            // 110 at the centre, falling off to 45% at the 6 rim.
            Assert.InRange(play.Health(0), 25f, 40f);
            Assert.InRange(play.Health(1), 10f, 30f);
            Assert.Equal(100f, play.Health(2), 3);
        }

        [Fact]
        public void HellpodRespawnDropsAPodThatHurtsThoseNearTheLanding()
        {
            var play = new Play();
            // The 150 damage would kill the holder outright; the card brings it back and drops it
            // in a pod instead.
            play.Run("map flat", "player 0 -5 1", "player 1 -3 1", "player 1 10 1", "pick 0 Hellpod Reinforce",
                "point start", "battle start", "hurt 0 150 1", "wait 2.6");
            Assert.False(play.P(0).data.dead);
            // At 2.6 s the holder is alive and still high up while the pod falls.
            Assert.True(play.P(0).transform.position.y > 5f);
            Assert.True(Play.Live("MV_Pod") > 0);
            play.Run("wait 0.6");
            // The pod lands at the holder's own x of -5.
            Assert.Equal(-5f, play.P(0).transform.position.x, 2);
            Assert.InRange(play.P(0).transform.position.y, 0.5f, 0.8f);
            // The enemy 2 from the landing takes 70.
            Assert.Equal(30f, play.Health(1), 3);
            Assert.Equal(100f, play.Health(2), 3);
        }

        [Fact]
        public void EagleAirstrikeBombsARowAlongTheAimThenCoolsDownFiveSeconds()
        {
            var play = new Play();
            // Enemies stand at 2, 11 and 25 along the aim.
            play.Run("map flat", "player 0 -5 1", "player 1 2 1", "player 1 11 1", "player 1 25 1",
                "pick 0 Eagle Airstrike", "aim 0 1 0", "block 0", "wait 2");
            Assert.True(play.Health(1) < 100f);
            Assert.True(play.Health(2) < 100f);
            // The enemy at 25 is beyond the row of bombs, and the caller takes none of them.
            Assert.Equal(100f, play.Health(3), 3);
            Assert.Equal(100f, play.Health(0), 3);
            Assert.Equal(0, Play.Live("MV_EagleRun"));
            // The block is back after 4 s, the strike not before 5 s.
            play.Run("wait 2.2", "block 0");
            // A block at 4.2 s goes through, as sinceBlock was just reset.
            Assert.True(play.P(0).data.block.sinceBlock < 0.1f);
            Assert.Equal(0, Play.Live("MV_EagleRun"));
            // At 8.4 s the strike is allowed again and sends a new run.
            play.Run("wait 4.2", "block 0");
            Assert.True(Play.Live("MV_EagleRun") > 0);
        }

        [Fact]
        public void DarkMatterPortalGoesThroughAWallAndBlastsEnemiesWhereItArrives()
        {
            var play = new Play();
            // The second enemy at -12 is left behind on the starting side of the wall.
            play.Run("map flat", "player 0 -15 1", "player 1 6 1", "player 1 -12 1");
            Play.Wall(-8f, 0f, 10f);
            // Portal Gun's 18 plus Dark Matter's 6 take the holder from -15 to 9.
            play.Run("pick 0 Portal Gun", "pick 0 Dark Matter", "aim 0 1 0", "block 0", "wait 0.2");
            // 18 + 6 range, through the wall.
            Assert.InRange(play.P(0).transform.position.x, 8.5f, 9.5f);
            // It stays there: the body is not pulled back to the wall.
            play.Run("wait 1");
            Assert.InRange(play.P(0).transform.position.x, 8.5f, 9.5f);
            // 35 at the centre, half at the 4.5 rim; the enemy left behind is untouched.
            Assert.InRange(play.Health(1), 70f, 80f);
            Assert.Equal(100f, play.Health(2), 3);
        }

        [Fact]
        public void MeeseeksBoxHelpersFlyToTheNearestEnemyAndHitIt()
        {
            var play = new Play();
            // P(1) at 3 is the nearest enemy; P(2) at 30 is far off.
            play.Run("map flat", "player 0 -5 1", "player 1 3 1", "player 1 30 1", "pick 0 Plumbus", "pick 0 Meeseeks Box", "block 0");
            Assert.True(Play.Live("MV_Meeseeks") > 0);
            play.Run("wait 2.5");
            Assert.Equal(0, Play.Live("MV_Meeseeks"));
            // The nearest enemy takes 60 in all.
            Assert.Equal(40f, play.Health(1), 3);
            // The far enemy is untouched, so the helpers go only to the nearest enemy.
            Assert.Equal(100f, play.Health(2), 3);
        }

        [Fact]
        public void StasisFieldWidensTheTimeStopAndStunsEnemiesInside()
        {
            var play = new Play();
            // The enemy stands at 2.6, 7.6 from the holder at -5.
            play.Run("map flat", "player 0 -5 1", "player 1 2.6 1", "pick 0 Stopwatch", "pick 0 Stasis Field", "block 0");
            // 7.6 away: outside Stopwatch's own 7, inside the 8 of the stasis bubble.
            Assert.True(play.P(1).data.isStunned);
            play.Run("wait 1.5");
            // The stun has worn off within a second and a half.
            Assert.False(play.P(1).data.isStunned);
        }

        [Fact]
        public void ParadoxRiftImplodesWhereTheRewindLeftHurtingAndPullingEnemies()
        {
            var play = new Play();
            // Rewind is given 2.5 s of history, then the holder jumps and blocks half a second
            // later.
            play.Run("map flat", "player 0 -5 1", "player 1 -4 1", "pick 0 Rewind", "pick 0 Paradox", "wait 2.5", "jump 0", "wait 0.5", "block 0");
            // The block pulls the holder back down to where it stood before the jump.
            Assert.True(play.P(0).transform.position.y < 1f);
            Assert.True(Play.Live("MV_ParadoxRift") > 0);
            // The rift has appeared but not yet hurt the enemy.
            Assert.Equal(100f, play.Health(1), 3);
            play.Run("wait 0.5");
            Assert.Equal(0, Play.Live("MV_ParadoxRift"));
            // The implosion takes 45 off the enemy.
            Assert.Equal(55f, play.Health(1), 3);
            // The pull lifts the enemy off the ground, toward the rift left in the air.
            Assert.True(play.P(1).transform.position.y > 1f);
        }

        [Fact]
        public void InnerEyeFansTheBrimstoneIntoThreeBeams()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 3 1", "pick 0 Azazel's Soul", "pick 0 The Inner Eye", "aim 0 1 0", "shoot 0 0.5");
            // One charged shot makes three beam objects.
            Assert.Equal(3, Object.FindObjectsOfType<Kits.BrimstoneBeam>().Length);
            // 100 - 0.7 × 90 = 37.
            play.Run("wait 0.6");
            // Only the middle beam crosses the enemy, at 0.7 of Brimstone's 90.
            Assert.Equal(37f, play.Health(1), 3);
        }

        [Fact]
        public void LimitBreakBlockDoublesDemonStacksUpToADoubledCap()
        {
            var play = new Play();
            // After 3.1 s Demon Form has three stacks, which the block doubles.
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 0 Demon Form", "pick 0 Limit Break", "wait 3.1", "block 0");
            var demon = play.P(0).GetComponent<Kits.DemonFormEffect>();
            Assert.Equal(6, demon.Stacks);
            // Time adds up to Demon Form's own 5, plus the 3 banked: 8; the next block caps at 10, not 5.
            play.Run("wait 6", "block 0");
            Assert.Equal(10, demon.Stacks);
            // Ten stacks at 0.2 each give 1 + 10 × 0.2 = 3.
            Assert.Equal(3f, Kits.DemonFormEffect.Multiplier(play.P(0)), 3);
        }

        [Fact]
        public void BarricadeBlockAddsArmourThatSoaksDamageFirst()
        {
            var play = new Play();
            // One block gives 20 armour; of the 30 hit, 20 is soaked and 10 gets through.
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 0 Feed", "pick 0 Barricade", "block 0", "wait 0.5", "hurt 0 30 1");
            Assert.Equal(90f, play.Health(0), 3);
            play.Run("hurt 0 30 1");
            // With the armour spent, the whole second 30 lands.
            Assert.Equal(60f, play.Health(0), 3);
        }

        [Fact]
        public void WraithBlockCooldownGrowsEachBattleUpToItsCap()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 0 Wraith Form", "battle start");
            var block = play.P(0).data.block;
            // After one battle the cooldown is the plain 4.
            Assert.Equal(4f, block.Cooldown(), 3);
            play.Run("battle start", "battle start");
            // After three battles it is 4.1, a step of 0.05 for each battle after the first.
            Assert.Equal(4.1f, block.Cooldown(), 3);
            for (int i = 0; i < 12; i++) play.Run("battle start");
            // Fifteen battles would reach 4.7 at that step, so 4.5 is the cap.
            Assert.Equal(4.5f, block.Cooldown(), 3);
            // The enemy without the card keeps the plain 4.
            Assert.Equal(4f, play.P(1).data.block.Cooldown(), 3);
        }

        [Fact]
        public void FeedCountsOnlyHealthTakenFromEnemies()
        {
            var play = new Play();
            // Player 1 is the holder's team-mate, so 80 dealt to it counts for nothing.
            play.Run("map flat", "player 0 -5 1", "player 0 -3 1", "player 1 5 1", "pick 0 Feed", "hurt 1 80 0");
            Assert.Equal(100f, play.P(0).data.maxHealth, 3);
            // An overkill of 300 takes only the 100 health there was: two steps.
            play.Run("hurt 2 300 0");
            Assert.True(play.P(2).data.dead);
            // The 100 counted gives two steps of 5.
            Assert.Equal(110f, play.P(0).data.maxHealth, 3);
        }

        [Fact]
        public void HellpodOwnerCannotBeHurtWhileDroppingAndThePodHitsTeammates()
        {
            var play = new Play();
            // The second 150 lands while the holder is still dropping.
            play.Run("map flat", "player 0 -5 1", "player 0 -3 1", "pick 0 Hellpod Reinforce",
                "point start", "hurt 0 150 1", "wait 2.6", "hurt 0 150 1");
            Assert.False(play.P(0).data.dead);
            // The holder is still at full health after that hit.
            Assert.Equal(100f, play.Health(0), 3);
            play.Run("wait 0.6");
            // The team-mate 2 from the landing takes 70 all the same.
            Assert.Equal(30f, play.Health(1), 3);
        }

        [Fact]
        public void ParadoxImplosionErasesEnemyBulletsInside()
        {
            var play = new Play();
            // The enemy at 0.5 fires toward the holder right after the block, so Stopwatch holds
            // the bullet near it.
            play.Run("map flat", "player 0 -5 1", "player 1 0.5 1", "pick 0 Stopwatch", "pick 0 Rewind", "pick 0 Paradox",
                "aim 1 -1 0", "wait 2.5", "block 0", "shoot 1", "wait 0.1");
            // Stopwatch holds the bullet inside the rift's reach...
            Assert.Single(Object.FindObjectsOfType<ProjectileHit>());
            play.Run("wait 0.4");
            // ...until the implosion erases it.
            Assert.Empty(Object.FindObjectsOfType<ProjectileHit>());
            // The held bullet never reaches the holder.
            Assert.Equal(100f, play.Health(0), 3);
        }

        [Fact]
        public void BarricadeArmourSoaksWhatWraithLetsThroughAndIsCapped()
        {
            var play = new Play();
            // Wraith's cap is live because the battle has just started when the hit comes.
            play.Run("map flat", "player 0 -5 1", "player 1 5 1", "pick 0 Wraith Form", "pick 0 Barricade", "battle start",
                "block 0", "wait 0.5", "hurt 0 50 1");
            var armour = play.P(0).GetComponent<Kits.BarricadeEffect>();
            // Wraith caps the hit to 1 first; the armour soaks that 1.
            Assert.Equal(100f, play.Health(0), 3);
            // The 20 of one block less the 1 soaked.
            Assert.Equal(19f, armour.Armor, 3);
            // Each block waits 4 s for the cooldown; five more blocks would reach 119.
            for (int i = 0; i < 5; i++) play.Run("wait 4", "block 0");
            // The armour stops at 80.
            Assert.Equal(80f, armour.Armor, 3);
            play.Run("battle start");
            // A new battle clears the armour.
            Assert.Equal(0f, armour.Armor, 3);
        }
    }
}
