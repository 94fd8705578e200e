using System;
using System.Collections.Generic;
using System.Linq;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnboundLib;
using UnboundLib.Networking;
using UnityEngine;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// Stasis Field: enemies caught in a time-stop radius are stunned in place,
    /// then stay immune to a fresh freeze for a moment after it wears off.
    /// </summary>
    public class StasisFieldEffect : Technique
    {
        /// <summary>Pale ice blue for the frozen rings.</summary>
        internal static readonly Color Frost = new Color(0.72f, 0.90f, 1f, 1f);

        /// <summary>Per player ID, the time until which a fresh freeze is ignored.</summary>
        private static readonly Dictionary<int, float> ImmuneUntil = new Dictionary<int, float>();

        private static bool loggedFirst;

        /// <summary>Pins every enemy inside the time-stop radius (half a body radius of grace).</summary>
        internal void OnTimeStop(Vector2 center, float radius)
        {
            // Only the caster's own client picks targets; the others just apply what the RPC
            // carries.
            if (!IsLocal || !Alive || PlayerManager.instance == null) return;

            var targets = new List<string>();
            foreach (var e in PlayerManager.instance.players)
            {
                if (!IsEnemy(e) || !e.gameObject.activeInHierarchy) continue;
                // A victim still inside its post-freeze immunity is skipped, so repeated
                // time-stops cannot chain-lock one player.
                if (ImmuneUntil.TryGetValue(e.playerID, out var until) && Time.time < until) continue;
                // The body half-radius is grace: a player whose center sits just outside the
                // circle but whose body overlaps still counts.
                if (Vector2.Distance(e.transform.position, center) > radius + Players.Radius(e) * 0.5f) continue;
                targets.Add(e.playerID.ToString());
            }
            if (targets.Count == 0) return;

            // Never below 0.1 s; with a 1.5 s base, 0.5 s per extra copy and two extra copies this
            // gives 2.5 s.
            var freeze = Mathf.Max(0.1f, Plugin.StasisFreeze.Value +
                                         Plugin.StasisFreezePerCopy.Value * Stacking.Extra(player, "Stasis Field"));
            // IDs travel as one comma-joined string, so a single RPC carries any number of
            // targets.
            var csv = string.Join(",", targets.ToArray());
            // Applied locally first, then sent to the other clients, so the caster does not wait
            // on the network.
            RPCA_Stasis(player.playerID, csv, freeze);
            if (Players.Networked)
                NetworkingManager.RPC_Others(typeof(StasisFieldEffect), nameof(RPCA_Stasis),
                    player.playerID, csv, freeze);
        }

        [UnboundRPC]
        public static void RPCA_Stasis(int ownerID, string targets, float seconds)
        {
            var count = 0;
            // A null list counts as empty; parts that are not numbers are dropped rather than
            // failing the whole freeze.
            foreach (var s in (targets ?? "").Split(','))
            {
                int id;
                if (!int.TryParse(s, out id)) continue;
                var p = Players.ById(id);
                if (p == null || p.data == null || p.data.dead || !p.gameObject.activeInHierarchy) continue;
                // Immunity runs one second past the stun, and every client records it, so
                // whichever client casts next sees the same window.
                ImmuneUntil[id] = Time.time + seconds + 1f;
                // A failing stun only logs; the mark and immunity still apply to that player.
                try { if (p.data.stunHandler != null) p.data.stunHandler.AddStun(seconds); }
                catch (Exception e) { Plugin.Log?.LogWarning("Stasis Field stun: " + e.Message); }
                StasisMark.Show(p, seconds);
                count++;
            }
            // Nobody was frozen on this client, so no sound and no log.
            if (count == 0) return;
            Sfx.Play("stasis", 0.9f, 1.0f);
            if (!loggedFirst)
            {
                loggedFirst = true;
                Plugin.Log?.LogInfo($"Stasis Field: first freeze ({count} player(s), {seconds:0.##}s, caster {ownerID}).");
            }
        }
    }
}
