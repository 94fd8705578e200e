/*
 * Helpers for gun handling: LogOnce writes a message only the first time its key is seen, and
 * Reload refills the local player's gun ammo and logs each reason once.
 */
using System.Collections.Generic;
using HarmonyLib;
using MultiverseCards.Util;
using UnityEngine;
using Players = MultiverseCards.Util.Players;

namespace MultiverseCards.Kits
{
    internal static class GunPass
    {
        static readonly HashSet<string> Logged = new HashSet<string>();

        internal static void LogOnce(string key, string message) { if (Logged.Add(key)) Plugin.Log?.LogInfo(message); }

        internal static void Reload(Player p, string why)
        {
            // Only the local player's own gun is reloaded. Missing player data, a missing weapon
            // handler or a missing ammo component make it return without doing anything.
            if (p == null || p.data == null || !Players.IsLocal(p.data) || p.data.weaponHandler == null) return;
            var g = p.data.weaponHandler.gun;
            var ammo = g != null ? g.GetComponentInChildren<GunAmmo>() : null;
            if (ammo == null) return;
            ammo.ReloadAmmo(true);
            LogOnce("reload " + why, "Gun pass: " + why + " reloaded the gun for the first time.");
        }
    }
}
