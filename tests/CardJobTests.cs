/*
 * Plays each card through the Play host and checks the players afterwards. A test builds a fresh
 * Play and feeds it text commands: a flat map, players placed, cards picked, aim, shoot, block,
 * hurt and wait. It then reads positions, health and stats from the players that P returns. The
 * first number of "player" is a team, while P counts players in the order they were placed, as the
 * Schwifty team-mate test shows with P(1) standing at x = 3. Run can be called again on the same
 * Play, so a test can read state between steps. The later tests pin the rules the cards rest on:
 * wall stops, stacking copies, cooldowns, team filters, stat floors and caps.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace MultiverseCards.Tests
{
    /// <summary>
    /// Each fact starts from its own Play, so no player, bullet or card carries over from one test
    /// to the next.
    /// </summary>
    public class CardJobTests
    {
        [Fact]
        public void PortalGunBlockJumpsAlongTheAim()
        {
            var play = new Play();
            // Only player 0 holds the card; player 1 stands far off at x = 20, so the jump does
            // not run into it.
            play.Run("map flat", "player 0 -5 1", "player 1 20 1", "pick 0 Portal Gun", "aim 0 1 0", "block 0", "wait 0.2");
            // Starting at -5 with an 18 reach along the aim puts the holder at -5 + 18 = 13; the
            // range allows a little for frame steps.
            Assert.InRange(play.P(0).transform.position.x, 12.5f, 13.5f);
        }

        /// <summary>The live bullets in flight (the gun's bullet template is inactive).</summary>
        private static MoveTransform[] Bullets() => Object.FindObjectsOfType<MoveTransform>();

        [Fact]
        public void PickleRickMakesThePlayerSmallQuickAndFragile()
        {
            var play = new Play();
            play.Run("map flat", "player 0 0 1");
            // The scale is read before the pick, so the shrink is measured against the same
            // player's own starting size.
            float scale = play.P(0).transform.localScale.x;
            play.Run("pick 0 Pickle Rick");
            var d = play.P(0).data;
            Assert.Equal(0.6f, d.stats.sizeMultiplier, 3);
            // The transform must end strictly below 0.6 of its old scale, so the size multiplier
            // reaches the body and not only the stats.
            Assert.True(play.P(0).transform.localScale.x < scale * 0.6f);
            Assert.Equal(1.25f, d.stats.movementSpeed, 3);
            Assert.Equal(1.15f, d.stats.jump, 3);
            Assert.Equal(80f, d.maxHealth, 3);
            Assert.Equal(1.3f, d.weaponHandler.gun.damage, 3);
        }

        [Fact]
        public void GetSchwiftyBlockBlastsAnEnemyAndFlingsItsBullet()
        {
            var play = new Play();
            play.Run("map flat", "player 0 0 1", "player 1 5 1", "pick 0 Get Schwifty");
            Assert.Equal(1.35f, play.P(0).data.weaponHandler.gun.knockback, 3);
            // Player 1 at x = 5 shoots toward negative x, at the holder, so the bullet starts with
            // a negative velocity.
            play.Run("aim 1 -1 0", "shoot 1");
            Assert.True(Bullets().Single().velocity.x < 0f);
            play.Run("block 0");
            // After the block the same single bullet moves toward positive x, away from the
            // holder.
            Assert.True(Bullets().Single().velocity.x > 0f);
            play.Run("wait 0.5");
            // 85 is 100 less the 15 of the boom.
            Assert.Equal(85f, play.P(1).data.health, 3);
            Assert.True(play.P(1).transform.position.x > 8f);
            // The holder ends at full health, so the flung bullet does not hurt it.
            Assert.Equal(100f, play.P(0).data.health, 3);
        }

        [Fact]
        public void PlumbusRaisesHealthAndRegenerates()
        {
            var play = new Play();
            play.Run("map flat", "player 0 0 1", "pick 0 Plumbus");
            var d = play.P(0).data;
            Assert.Equal(140f, d.maxHealth, 3);
            play.Run("hurt 0 60");
            // The health after the hurt is kept so that only the regeneration that follows is
            // measured.
            float hurt = d.health;
            play.Run("wait 2");
            // Two seconds giving 10 is about 5 health a second; the narrow band leaves room for
            // frame steps.
            Assert.InRange(d.health - hurt, 9.9f, 10.1f);
        }

        [Fact]
        public void RewindBlockReturnsToTwoSecondsAgoHealsAndReloads()
        {
            var play = new Play();
            // The enemy's boom throws the holder away (15 damage); then 40 more and an emptied magazine.
            play.Run("map flat", "player 0 0 1", "player 1 5 1", "pick 0 Rewind", "pick 1 Get Schwifty", "wait 0.5",
                "block 1", "hurt 0 40", "aim 0 -1 0", "shoot 0", "wait 0.3", "shoot 0", "wait 0.3", "shoot 0");
            // The holder's health is 100 - 15 - 40 = 45 once the boom and the hurt are in.
            var d = play.P(0).data;
            var ammo = d.weaponHandler.gun.GetComponentInChildren<GunAmmo>();
            // Three shots leave the magazine empty, so it holds three rounds, the count the rewind
            // restores below.
            Assert.Equal(0, ammo.currentAmmo);
            Assert.Equal(45f, d.health, 3);
            play.Run("wait 0.8");
            // By now the boom has carried the holder past x = -5, well away from where it stood at
            // x = 0.
            Assert.True(play.P(0).transform.position.x < -5f);
            play.Run("block 0");
            // Back where it stood before the boom, 70% of the 55 lost since then healed.
            Assert.InRange(play.P(0).transform.position.x, -0.1f, 0.1f);
            // 45 + 0.7 × 55 = 83.5.
            Assert.Equal(45f + 0.7f * 55f, d.health, 3);
            // The magazine is full again at 3 with no reload wait.
            Assert.Equal(3, ammo.currentAmmo);
        }

        [Fact]
        public void EchoRoundEchoesAShotOnceAtReducedDamage()
        {
            var play = new Play();
            // The wait of 0.28 s lets the first bullet land but not yet its echo.
            play.Run("map flat", "player 0 0 1", "player 1 5 1", "pick 0 Echo Round", "aim 0 1 0", "shoot 0", "wait 0.28");
            var d = play.P(1).data;
            // 45 is 100 less one plain hit of 55.
            Assert.Equal(45f, d.health, 3);
            play.Run("wait 0.3");
            // The echo deals 0.55 × 55 = 30.25, leaving 14.75.
            Assert.Equal(45f - 0.55f * 55f, d.health, 3);
            play.Run("wait 2");
            // Two more seconds change nothing, so an echo is not echoed again.
            Assert.Equal(45f - 0.55f * 55f, d.health, 3);
        }

        [Fact]
        public void StopwatchBlockFreezesEnemyBulletsThenSendsThemBack()
        {
            var play = new Play();
            play.Run("map flat", "player 0 0 1", "player 1 10 1", "pick 0 Stopwatch");
            Assert.Equal(0.2f, play.P(0).data.weaponHandler.gun.slow, 3);
            // Player 1 at x = 10 fires toward the holder, and the block comes straight after the
            // shot.
            play.Run("aim 1 -1 0", "shoot 1", "block 0", "wait 0.3");
            var bullet = Bullets().Single();
            Vector3 held = bullet.transform.position;
            // The bullet is held somewhere between the two players, short of the holder at x = 0.
            Assert.InRange(held.x, 1f, 7.1f);
            play.Run("wait 1");
            // Exact equality after a full second shows the bullet does not move at all while held.
            Assert.Equal(held, bullet.transform.position);
            play.Run("wait 1");
            // Once released it heads toward positive x, back toward the player who fired it.
            Assert.True(bullet.velocity.x > 0f);
            Assert.Equal(100f, play.P(0).data.health, 3);
        }

        [Fact]
        public void MagicMushroomRaisesStatsAndRefillsHealth()
        {
            var play = new Play();
            // The hurt comes before the pick, so the refill below is tested from 40 health.
            play.Run("map flat", "player 0 0 1", "hurt 0 60", "pick 0 Magic Mushroom");
            var d = play.P(0).data;
            Assert.Equal(150f, d.maxHealth, 3);
            // Health equals the new maximum of 150, so the card fills health completely and does
            // not only add the 50 of raised maximum.
            Assert.Equal(150f, d.health, 3);
            Assert.Equal(1.6f, d.weaponHandler.gun.damage, 3);
            Assert.Equal(1.15f, d.stats.movementSpeed, 3);
            Assert.Equal(1.25f, d.stats.sizeMultiplier, 3);
        }

        [Fact]
        public void AzazelFiresAChargedBeamInsteadOfBulletsAndFlies()
        {
            var play = new Play();
            // The trailing number on shoot is how long the shot is held; the charge test below
            // compares 0.2 with 0.5.
            play.Run("map flat", "player 0 0 1", "player 1 6 1", "pick 0 Azazel's Soul", "aim 0 1 0", "shoot 0 0.5");
            // A charged Azazel shot leaves no bullets in flight.
            Assert.Empty(Bullets());
            play.Run("wait 0.6");
            // 10 is 100 less one beam of 90.
            Assert.Equal(10f, play.P(1).data.health, 3);
            play.Run("jump 0 1");
            Assert.True(play.P(0).transform.position.y > 8f);
            // A plain fall from there would land within a second; the glide keeps it up.
            play.Run("wait 1");
            Assert.True(play.P(0).transform.position.y > 8f);
        }

        [Fact]
        public void DemonFormShotsGrowStrongerTheLongerTheHolderLives()
        {
            var play = new Play();
            // After 2.5 s the holder has two stacks; at 0.2 each that gives ×1.4, and the cap
            // test's ×2 at five stacks fits the same step.
            play.Run("map flat", "player 0 0 1", "player 1 5 1", "pick 0 Demon Form", "wait 2.5", "aim 0 1 0", "shoot 0", "wait 0.3");
            // 100 - 1.4 × 55 = 23.
            Assert.Equal(100f - 1.4f * 55f, play.P(1).data.health, 3);
        }

        // ---- The rules these cards rest on ----

        [Fact]
        public void PortalGunStopsShortOfAWall()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "pick 0 Portal Gun", "aim 0 1 0");
            Play.Wall(5.5f, 0f, 6f);
            play.Run("block 0", "wait 0.2");
            // Its face is at x = 5: the body (radius ≈ 0.62) stays the 0.3 gap short of it.
            float radius = play.P(0).GetComponent<CircleCollider2D>().radius * play.P(0).transform.lossyScale.x;
            // With a radius of about 0.62 this is about 5 - 0.3 - 0.62 = 4.08.
            Assert.Equal(5f - 0.3f - radius, play.P(0).transform.position.x, 2);
        }

        [Fact]
        public void PortalGunReachesFourFartherPerExtraCopy()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "pick 0 Portal Gun", "pick 0 Portal Gun", "pick 0 Portal Gun", "aim 0 1 0", "block 0", "wait 0.2");
            // Three copies: -5 + 18 + 2 × 4 = 21.
            Assert.Equal(-5f + 18f + 4f * 2, play.P(0).transform.position.x, 2);
        }

        [Fact]
        public void ABlockWithinTheCooldownIsRefused()
        {
            var play = new Play();
            // From -20 the first jump lands at -20 + 18 = -2.
            play.Run("map flat", "player 0 -20 1", "pick 0 Portal Gun", "aim 0 1 0", "block 0", "wait 1");
            Assert.Equal(-2f, play.P(0).transform.position.x, 2);
            // This block comes about a second after the first and is refused, so the holder stays
            // at -2.
            play.Run("block 0", "wait 1");
            Assert.Equal(-2f, play.P(0).transform.position.x, 2);
            // About four seconds after the first block a jump is allowed again and goes from -2 to
            // 16.
            play.Run("wait 2", "block 0", "wait 0.2");
            Assert.Equal(16f, play.P(0).transform.position.x, 2);
        }

        [Fact]
        public void GetSchwiftySparesTeamMatesAndEnemiesOutOfRange()
        {
            var play = new Play();
            // P(1) is a team-mate 3 away, P(2) an enemy 6 away and P(3) an enemy 15 away.
            play.Run("map flat", "player 0 0 1", "player 0 3 1", "player 1 -6 1", "player 1 15 1", "pick 0 Get Schwifty", "block 0", "wait 0.5");
            Assert.Equal(85f, play.P(2).data.health, 3);
            // The blast also pushes the enemy at -6 further out, past -7.
            Assert.True(play.P(2).transform.position.x < -7f);
            foreach (int id in new[] { 1, 3 })
            {
                Assert.Equal(100f, play.P(id).data.health, 3);
                // The team-mate and the far enemy keep both their health and their exact x.
                Assert.Equal(id == 1 ? 3f : 15f, play.P(id).transform.position.x, 3);
            }
        }

        [Fact]
        public void DejaVuRechargesAfterAPhaseAndEmpowersOneShotOnly()
        {
            // The first enemy bullet phases through; the second lands for 88.
            var play = new Play();
            // The enemy's mushroom: 150 health, bullets of 88.
            play.Run("map flat", "player 0 0 1", "player 1 5 1", "pick 1 Magic Mushroom", "pick 0 Deja Vu", "aim 1 -1 0",
                "shoot 1", "wait 0.5", "shoot 1", "wait 0.3");
            // The second bullet comes while Deja Vu recharges (3 s).
            Assert.Equal(100f - 88f, play.P(0).data.health, 3);
            // The holder's first shot after the phase is empowered and the second is plain: 150 -
            // 77 - 55 = 18.
            play.Run("aim 0 1 0", "shoot 0", "wait 0.3", "shoot 0", "wait 0.3");
            Assert.Equal(150f - 1.4f * 55f - 55f, play.P(1).data.health, 3);
            play.Run("wait 2.5", "shoot 1", "wait 0.3");
            // The holder's health has not moved, so this bullet phased too; Deja Vu was armed
            // again by then.
            Assert.Equal(100f - 88f, play.P(0).data.health, 3);
            // Next point, Deja Vu rearmed: a team-mate's bullet hits, and the enemy's next still phases.
            play.Run("point start", "player 0 -3 1", "aim 2 1 0", "shoot 2", "wait 0.3");
            // The new team-mate's bullet is not phased and takes 55 off a fresh 100.
            Assert.Equal(100f - 55f, play.P(0).data.health, 3);
            play.Run("shoot 1", "wait 0.3");
            Assert.Equal(100f - 55f, play.P(0).data.health, 3);
        }

        [Fact]
        public void RockBottomKeepsEveryListedStatALaterCardLowers()
        {
            // A Pickle Rick that lowers damage, speed and jump as well as health.
            string root = Path.Combine(Path.GetTempPath(), "mv-tests", System.Guid.NewGuid().ToString("N"));
            // The config file goes into a fresh temporary folder, which Play reads through its
            // root argument.
            Directory.CreateDirectory(Path.Combine(root, "config"));
            File.WriteAllText(Path.Combine(root, "config", Plugin.ModId + ".cfg"),
                "[Meta]\nConfigVersion = 8\n[R&M - Pickle Rick]\nDamageMultiplier = 0.5\nMovementSpeedMultiplier = 0.8\n" +
                "JumpMultiplier = 0.7\nHealthMultiplier = 0.6\n");
            // Rock Bottom is picked before Pickle Rick, so the lowered values come in afterwards
            // and are held at their old level.
            var play = new Play(root: root);
            play.Run("map flat", "player 0 0 1", "pick 0 Rock Bottom", "pick 0 Pickle Rick");
            var d = play.P(0).data;
            Assert.Equal(1f, d.weaponHandler.gun.damage, 3);
            Assert.Equal(1f, d.stats.movementSpeed, 3);
            Assert.Equal(1f, d.stats.jump, 3);
            Assert.Equal(100f, d.maxHealth, 3);
        }

        [Fact]
        public void AzazelBeamNeedsAFullChargeAndHurtsOnlyEnemiesInLine()
        {
            var play = new Play();
            // P(1) is an enemy in line at 6, P(2) an enemy behind at -6 and P(3) a team-mate in
            // line at 3.
            play.Run("map flat", "player 0 0 1", "player 1 6 1", "player 1 -6 1", "player 0 3 1", "pick 0 Azazel's Soul", "aim 0 1 0",
                "shoot 0", "shoot 0 0.2", "wait 0.6");
            // A plain tap and a 0.2 s charge both leave the enemy whole.
            Assert.Equal(100f, play.P(1).data.health, 3);
            play.Run("shoot 0 0.5", "wait 0.6");
            Assert.Equal(10f, play.P(1).data.health, 3);
            Assert.Equal(100f, play.P(2).data.health, 3);
            // The team-mate is in the beam's path but takes nothing.
            Assert.Equal(100f, play.P(3).data.health, 3);
        }

        [Fact]
        public void DemonFormStopsAtFiveStacksAndStartsOverEachBattle()
        {
            var play = new Play();
            // The enemy's Magic Mushroom raises its health to 150, so even a ×2 shot of 110 leaves
            // it alive.
            play.Run("map flat", "player 0 0 1", "player 1 5 1", "pick 1 Magic Mushroom", "pick 0 Demon Form", "wait 8",
                "aim 0 1 0", "shoot 0", "wait 0.3");
            // Five stacks at most: ×2, not ×2.6.
            Assert.Equal(150f - 2f * 55f, play.P(1).data.health, 3);
            // A new battle drops the stacks, so the next shot is a plain 55, leaving 95.
            play.Run("battle start", "point start", "shoot 0", "wait 0.3");
            Assert.Equal(150f - 55f, play.P(1).data.health, 3);
        }
    }
}
