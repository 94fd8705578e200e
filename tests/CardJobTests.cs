using UnityEngine;
using Xunit;

namespace MultiverseCards.Tests
{
    public class CardJobTests
    {
        [Fact]
        public void PortalGunBlockJumpsAlongTheAim()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "player 1 20 1", "pick 0 Portal Gun", "aim 0 1 0", "block 0", "wait 0.2");
            Assert.InRange(play.P(0).transform.position.x, 12.5f, 13.5f);
        }
    }
}
