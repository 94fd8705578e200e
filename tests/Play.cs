using System.IO;
using System.Linq;
using MultiverseHost;
using UnityEngine;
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
            Root = root ?? Path.Combine(Path.GetTempPath(), "mv-tests", System.Guid.NewGuid().ToString("N"));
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

        internal float Health(int id) => P(id).data.health;

        /// <summary>How many active objects of that name the world holds.</summary>
        internal static int Live(string name) =>
            Object.FindObjectsOfType<Transform>().Count(t => t.name == name && t.gameObject.activeInHierarchy);

        /// <summary>A wall of map terrain (layer Default), one unit thick, as a map's box would be.</summary>
        internal static void Wall(float x, float bottom, float top)
        {
            var wall = new GameObject("Wall");
            wall.transform.position = new Vector3(x, (bottom + top) / 2f, 0f);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(1f, top - bottom);
        }
    }
}
