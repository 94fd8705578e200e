using System;
using System.IO;
using System.Linq;
using MultiverseCards.Core;
using MultiverseCards.Util;
using Stubs;
using UnityEngine;
using Xunit;

namespace MultiverseCards.Tests
{
    public class SoundTests
    {
        [Theory]
        [InlineData(null, 0.9f)]
        [InlineData("0.5", 0.45f)]
        public void PortalSoundPlaysAtItsVolumeTimesTheConfiguredSoundVolume(string configured, float heard)
        {
            string root = Path.Combine(Path.GetTempPath(), "mv-tests", Guid.NewGuid().ToString("N"));
            if (configured != null)
            {
                Directory.CreateDirectory(Path.Combine(root, "config"));
                File.WriteAllText(Path.Combine(root, "config", Plugin.ModId + ".cfg"),
                    "[Meta]\nConfigVersion = 8\n[Sound]\nVolume = " + configured + "\n");
            }
            var play = new Play(root: root);
            play.Run("map flat", "player 0 -5 1", "pick 0 Portal Gun", "aim 0 1 0", "block 0");
            var portal = AudioLog.Sounds.Single(s => s.ClipName == "portal");
            Assert.Equal(heard, portal.Volume, 4);
        }

        [Fact]
        public void AMissingClipIsLoggedOnceAndSkipped()
        {
            new Play();
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Sfx.Play("no_such_clip");
                Sfx.Play("no_such_clip");
                Engine.Frame();
            }
            finally { Console.SetOut(console); }
            Assert.Single(log.ToString().Split('\n'), l => l.Contains("MultiverseCards.Sounds.no_such_clip.wav"));
            Assert.Empty(AudioLog.Sounds);
            Assert.Null(GameObject.Find("MV_Sfx_no_such_clip"));
        }

        [Fact]
        public void TheOrbitalBeaconDrawsTheCodesSpritesWithTheirColoursAndOrders()
        {
            var play = new Play();
            play.Run("map flat", "player 0 -5 1", "pick 0 Orbital Strike", "aim 0 1 1", "block 0");
            SpriteRenderer Find(string name) => UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().First(r => r.name == name);
            // The beacon image is absent, so its dot falls back to the code's dot.
            Assert.Same(Visuals.DotSprite, Find("MV_BeaconDot").sprite);
            Assert.Equal(20, Find("MV_BeaconDot").sortingOrder);
            Assert.Same(Visuals.GlowSprite, Find("MV_BeaconHalo").sprite);
            Assert.Equal(19, Find("MV_BeaconHalo").sortingOrder);
            Assert.Same(Visuals.GlowSprite, Find("MV_OrbitalPipCore").sprite);
            Assert.Equal(28, Find("MV_OrbitalPipCore").sortingOrder);
            // Cooling down after the throw: the core is dim.
            Assert.Equal(new Color(0.6f, 0.2f, 0.15f, 0.5f), Find("MV_OrbitalPipCore").color);
        }
    }
}
