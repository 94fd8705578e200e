using System;
using System.IO;
using MultiverseHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MultiverseCards.Tests
{
    /// <summary>A game through the example host: a fresh world and BepInEx folder each time.</summary>
    internal sealed class Play
    {
        internal readonly StringWriter Output = new StringWriter();
        internal readonly Host Host;
        internal readonly string Root;

        internal Play(bool mapsExtended = true, string root = null)
        {
            Root = root ?? Path.Combine(Path.GetTempPath(), "mv-tests", Guid.NewGuid().ToString("N"));
            Host = new Host(Output, Root, mapsExtended);
        }

        /// <summary>Plays the lines and returns what they printed.</summary>
        internal string Run(params string[] lines)
        {
            int from = Output.GetStringBuilder().Length;
            foreach (string line in lines) Host.Run(line);
            return Output.ToString().Substring(from);
        }

        internal Player P(int id) => Host.Player(id);
    }
}
