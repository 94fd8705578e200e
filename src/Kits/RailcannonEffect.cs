/*
 * Runs the strike in two networked stages. On the caster's client, OwnerStart picks the visible
 * living enemy nearest the aim point, runs the lock locally and sends it to other clients when
 * networked; RPCA_RailLock then spawns a RailcannonLock on each client. RPCA_RailFire tells
 * RailcannonLock the owner fired, draws the beam and impact effects and can carve a shaft.
 * OwnerHit deals damage and knockback on its own. Each effect and carve block is wrapped, so a
 * failure is logged rather than stopping the rest.
 */
using System;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnityEngine;

namespace MultiverseCards.Kits
{
    // "Railcannon Strike": marks the visible enemy nearest to the aim point
    // with a red cross-hair, then a thin beam strikes from the top of the
    // map. The caster's own client picks the target and broadcasts the
    // lock; the fire RPC plays the strike and carves a shaft, and the
    // damage is applied by the caster (OwnerHit).
    public class RailcannonEffect : MonoBehaviour
    {
        private static bool loggedLock;
        private static bool loggedFire;

        internal static readonly Color Red = new Color(1f, 0.15f, 0.12f, 1f);

        internal static void OwnerStart(Player owner, Vector2 impact)
        {
            if (owner == null || PlayerManager.instance == null) return;

            Player target = null;
            // Keeps the smallest distance found, and a tie keeps the player earlier in the list.
            // With no eligible enemy, nothing is locked and no RPC goes out.
            float best = float.MaxValue;
            foreach (var e in PlayerManager.instance.players)
            {
                if (e == null || e == owner || e.data == null || e.data.dead) continue;
                if (e.teamID == owner.teamID) continue;
                if (!e.gameObject.activeInHierarchy || !BodyVisibility.Visible(e)) continue;
                float dist = Vector2.Distance(e.transform.position, impact);
                if (dist < best)
                {
                    best = dist;
                    target = e;
                }
            }
            if (target == null) return;

            // Lock time is held to 0.3–5 s whatever the config says.
            float lockSeconds = Mathf.Clamp(Plugin.RailLockSeconds.Value, 0.3f, 5f);
            // The lock runs directly on this client because RPC_Others does not call the sender;
            // offline, this direct call is the only one.
            RPCA_RailLock(owner.playerID, target.playerID, lockSeconds);
            if (Players.Networked)
                UnboundLib.NetworkingManager.RPC_Others(typeof(RailcannonEffect),
                    nameof(RPCA_RailLock), owner.playerID, target.playerID, lockSeconds);
            if (!loggedLock)
            {
                loggedLock = true;
                Plugin.Log?.LogInfo($"Railcannon Strike: first lock (target {target.playerID}, {lockSeconds:0.##}s).");
            }
        }

        [UnboundLib.Networking.UnboundRPC]
        public static void RPCA_RailLock(int ownerID, int targetID, float lockSeconds)
        {
            Player owner  = Players.ById(ownerID);
            Player target = Players.ById(targetID);
            // If either id is unknown on this client, nothing is shown.
            if (owner == null || target == null) return;

            // The last argument tells the lock whether the owner is local to this client.
            RailcannonLock.Spawn(owner, target, lockSeconds, Players.IsLocal(owner.data));

            Sfx.Play("stratagem", 0.6f, 1.7f, 0f);
        }

        [UnboundLib.Networking.UnboundRPC]
        public static void RPCA_RailFire(int ownerID, float x, float y)
        {
            // The lock is notified before any effects run, outside the try block.
            RailcannonLock.Fired(ownerID);
            Vector2 impact = new Vector2(x, y);
            // The beam starts one unit above the map's top at the impact x, so it drops
            // vertically.
            float top = MapBounds.Top + 1f;
            float r = Mathf.Max(0.2f, Plugin.RailRadius.Value);
            try
            {
                // Three stacked beams, widest and faintest first, narrow to a white core; with
                // radius 1 the widths are 1.3, 0.55 and 0.2.
                Fx.Beam(new Vector2(x, top), impact, r * 1.3f, new Color(1f, 0.25f, 0.2f, 0.55f), 0.4f);
                Fx.Beam(new Vector2(x, top), impact, r * 0.55f, new Color(1f, 0.85f, 0.8f, 1f), 0.3f);
                Fx.Beam(new Vector2(x, top), impact, r * 0.2f, Color.white, 0.22f);
                Fx.Flash(impact, r * 5f, new Color(1f, 0.95f, 0.9f, 1f), 0.2f);
                Fx.Flash(impact, r * 3.5f, new Color(1f, 0.35f, 0.15f, 0.9f), 0.4f);
                Fx.Ring(impact, 0.3f, r * 5.5f, new Color(1f, 0.8f, 0.6f, 1f), 0.3f);
                Fx.Ring(impact, 0.3f, r * 3.5f, Red, 0.4f);
                Fx.Sparks(impact, Vector2.up, 140f, 20, 10f, 26f, new Color(1f, 0.7f, 0.35f, 1f), 0.45f, 0.15f);
                Fx.Shake(Vector2.down * 2.5f);
                Sfx.Play("railcannon", 1f, UnityEngine.Random.Range(0.97f, 1.03f), 0f);
                ScorchMark.Spawn(impact, r * 1.4f);
            }
            catch (Exception e) { Plugin.Log?.LogWarning("Railcannon FX: " + e.Message); }

            if (Plugin.RailCarve.Value)
            {
                try
                {
                    // Depth is held to 0–12 and shaft radius to 0.2–3. A positive depth carves a
                    // capsule from 0.4 above the impact down depth units, while zero depth carves
                    // only a circle.
                    float depth = Mathf.Clamp(Plugin.RailShaftDepth.Value, 0f, 12f);
                    float shaftR = Mathf.Clamp(Plugin.RailShaftRadius.Value, 0.2f, 3f);
                    if (depth > 0f)
                        Terrain.TerrainCarve.CarveCapsule(impact + Vector2.up * 0.4f,
                            impact + Vector2.down * depth, shaftR, Terrain.CarveFilter.All, 1.3f);
                    else
                        Terrain.TerrainCarve.CarveCircle(impact, shaftR, Terrain.CarveFilter.All, 1.3f);
                }
                catch (Exception e) { Plugin.Log?.LogWarning("Railcannon shaft: " + e.Message); }
            }
        }

        // Owner-applied damage and knockback to enemies around the impact
        // point, falling off towards the edge of the radius.
        internal static void OwnerHit(Player owner, Vector2 at)
        {
            if (owner == null || PlayerManager.instance == null) return;
            // Uses the same RailRadius setting, minimum 0.2, that RPCA_RailFire uses to size its
            // visuals.
            float r = Mathf.Max(0.2f, Plugin.RailRadius.Value);
            int hits = 0;

            foreach (var p in PlayerManager.instance.players)
            {
                if (p == null || p == owner || p.data == null || p.data.dead) continue;
                if (p.teamID == owner.teamID) continue;
                if (!p.gameObject.activeInHierarchy) continue;
                Vector2 d = (Vector2)p.transform.position - at;
                float dist = d.magnitude;
                // Reach is the radius plus 0.6 of the target's size.
                if (dist > r + Players.Radius(p) * 0.6f) continue;

                hits++;
                // Falloff only drops to 70% at the edge; e.g. r 2 and dist 1 give 0.85.
                float falloff = Mathf.Lerp(1f, 0.7f, Mathf.Clamp01(dist / r));
                // Knockback follows the outward direction with a strong upward bias, while the hit
                // itself is passed straight down.
                Vector2 away = (dist > 0.05f ? d / dist : Vector2.up) + Vector2.up * 0.6f;
                away = away.normalized;

                // Damage is the base plus a per-copy bonus for each extra copy, never below zero.
                float damage = Mathf.Max(0f, Plugin.RailDamage.Value
                                           + Plugin.RailDamagePerCopy.Value * Stacking.Extra(owner, "Railcannon Strike"));
                Technique.HitAnyone(p, owner, Vector2.down, damage * falloff, 0f, 0.3f);
                Launch.Send(p, away * Mathf.Max(0f, Plugin.RailLaunch.Value) * falloff, 0.6f);
            }

            if (!loggedFire)
            {
                loggedFire = true;
                // hits counts the enemies caught by this first round only.
                Plugin.Log?.LogInfo($"Railcannon Strike: first round at {at} ({hits} enemies hit).");
            }
        }
    }
}
