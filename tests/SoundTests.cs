/*
 * Checks that the portal sound plays at the clip's own volume scaled by the configured sound
 * volume, using a config file written before the first load.
 */
using System;
using System.IO;
using System.Linq;
using Stubs;
using Xunit;

namespace MultiverseCards.Tests
{
    public class SoundTests
    {
        [Fact]
        public void PortalSoundPlaysAtItsVolumeTimesTheConfiguredSoundVolume()
        {
            string root = Path.Combine(Path.GetTempPath(), "mv-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "config"));
            // The file is stamped version 8 so the load keeps it rather than resetting it, and
            // Volume 0.5 takes effect.
            File.WriteAllText(Path.Combine(root, "config", Plugin.ModId + ".cfg"),
                "[Meta]\nConfigVersion = 8\n[Sound]\nVolume = 0.5\n");
            var play = new Play(root: root);
            play.Run("map flat", "player 0 -5 1", "pick 0 Portal Gun", "aim 0 1 0", "block 0");
            // Single fails unless exactly one "portal" sound was logged.
            var portal = AudioLog.Sounds.Single(s => s.ClipName == "portal");
            // The portal clip's own 0.9, times the configured 0.5.
            Assert.Equal(0.45f, portal.Volume, 4);
        }
    }
}
