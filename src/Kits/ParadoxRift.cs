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
    /// Paradox: leaves an unstable rift where you stood. The rift gathers for
    /// a beat, then implodes (visible to everyone): enemies in the radius take damage
    /// and are dragged inward; bullets in it can be erased.
    /// </summary>
    public class ParadoxEffect : Technique
    {
        /// <summary>Called when the owner leaves a spot.</summary>
        internal void OwnerLeave(Vector2 at)
        {
            // Only the owner's client starts a rift; everyone else gets it through the RPC.
            if (!IsLocal || player == null) return;
            RPCA_Paradox(player.playerID, at.x, at.y);
            if (Players.Networked)
                NetworkingManager.RPC_Others(typeof(ParadoxEffect), nameof(RPCA_Paradox),
                    player.playerID, at.x, at.y);
        }

        [UnboundRPC]
        public static void RPCA_Paradox(int ownerID, float x, float y)
        {
            var owner = Players.ById(ownerID);
            if (owner == null) return;
            // Every client spawns the rift for visuals, but only the one local to the owner gets
            // isOwner, so damage is applied once.
            ParadoxRift.Spawn(owner, new Vector2(x, y), Players.IsLocal(owner.data));
        }
    }

    /// <summary>
    /// The rift: swirling core that grows in the fuse seconds, then implodes once.
    /// The owner's client resolves damage and pull; every copy shows the VFX.
    /// </summary>
    public class ParadoxRift : MonoBehaviour
    {
        /// <summary>Every live rift, so a run start can clear them.</summary>
        private static readonly List<ParadoxRift> All = new List<ParadoxRift>();

        /// <summary>Cosmetic palette.</summary>
        private static readonly Color Pale = new Color(0.85f, 0.95f, 1f, 1f);

        private static bool loggedFirst;

        private Player owner;
        private bool isOwner;
        private Vector2 at;
        private float fuse, radius;
        private int copies = 1;
        private float age, ringTimer;
        private SpriteRenderer core, swirl;

        /// <summary>Spawn a rift at a world point (owner-side; also driven by the RPC).</summary>
        internal static void Spawn(Player owner, Vector2 at, bool isOwner)
        {
            var go = new GameObject("MV_ParadoxRift");
            var rf = go.AddComponent<ParadoxRift>();
            rf.owner = owner;
            rf.isOwner = isOwner;
            rf.at = at;
            // Floors of 0.05 s fuse and 0.5 radius keep the fuse division and the pull lerp well
            // defined.
            rf.fuse = Mathf.Max(0.05f, Plugin.ParadoxFuse.Value);
            rf.copies = Stacking.Copies(owner, "Paradox");
            // The radius grows for each copy beyond the first; one copy gives exactly
            // ParadoxRadius.
            rf.radius = Mathf.Max(0.5f, Plugin.ParadoxRadius.Value + Plugin.ParadoxRadiusPerCopy.Value * (rf.copies - 1));
            rf.core = Fx.MakeSprite("MV_ParadoxCore", Visuals.GlowSprite, Pale, 18);
            rf.swirl = Fx.MakeSprite("MV_ParadoxSwirl", Visuals.StarSprite, new Color(0.7f, 0.85f, 1f, 0.8f), 19);
            rf.core.transform.position = rf.swirl.transform.position = new Vector3(at.x, at.y, 0);
            // Registered so ClearAll can remove rifts that are still fusing when a new run starts.
            All.Add(rf);
            Sfx.Play("paradox", 0.9f, 1.0f);
        }

        /// <summary>Run start: destroy every live rift.</summary>
        internal static void ClearAll()
        {
            // Iterates over a copy because Destroy eventually runs OnDestroy, which removes
            // entries from All.
            foreach (var r in All.ToArray())
                if (r != null) UnityEngine.Object.Destroy(r.gameObject);
            All.Clear();
        }

        private void Update()
        {
            age += Time.deltaTime;
            // 0→1 over the fuse; squaring it below makes the core swell slowly at first and fast
            // near the end.
            var f = Mathf.Clamp01(age / fuse);
            // gather: core swells and spins faster as the pull builds
            var s = Mathf.Lerp(0.6f, 2.6f, f * f);
            core.transform.localScale = new Vector3(s, s, 1);
            core.color = new Color(Pale.r, Pale.g, Pale.b, 0.35f + 0.45f * f);
            var ss = Mathf.Lerp(1.8f, 0.8f, f);
            swirl.transform.localScale = new Vector3(ss, ss, 1);
            swirl.transform.rotation = Quaternion.Euler(0, 0, -age * (720f)); // clockwise whirl
            // inward ring pulses for the whole fuse
            ringTimer -= Time.deltaTime;
            if (ringTimer <= 0f)
            {
                // A new inward ring every 0.1 s while the fuse burns.
                ringTimer = 0.1f;
                Fx.Ring(at, radius * 2f, 0.3f, new Color(Pale.r, Pale.g, Pale.b, 0.7f), 0.22f);
            }
            // Implode runs once, because the object is destroyed in the same frame.
            if (age >= fuse)
            {
                Implode();
                UnityEngine.Object.Destroy(gameObject);
            }
        }

        /// <summary>The collapse: VFX and bullet erase on every client; damage and pull
        /// on the owner's client only.</summary>
        private void Implode()
        {
            // Visuals and bullet erasing are wrapped so that an effect error cannot stop the
            // owner's damage pass below.
            try
            {
                Fx.Shake(Vector2.down * 1.4f);
                Fx.Flash(at, radius * 2.2f, new Color(0.95f, 0.98f, 1f, 0.95f), 0.16f);
                Fx.Flash(at, radius * 1.2f, new Color(0.35f, 0.5f, 0.9f, 0.7f), 0.35f);
                Fx.Ring(at, 0.3f, radius * 2.1f, Pale, 0.28f);
                Fx.Sparks(at, Vector2.up, 360f, 14, 5f, 14f,
                    new Color(0.8f, 0.92f, 1f, 1f), 0.4f, 0.12f);
                // Bullet erasing runs on every client, not only the owner's.
                if (Plugin.ParadoxEraseBullets.Value && owner != null)
                    Bullets.EraseInCapsule(at, at, radius, owner,
                        new Color(0.8f, 0.92f, 1f, 0.8f));
            }
            catch (Exception e) { Plugin.Log?.LogWarning("Paradox FX: " + e.Message); }

            // Everything below is authoritative and runs only on the owner's client.
            if (!isOwner || owner == null || PlayerManager.instance == null) return;
            if (!loggedFirst)
            {
                loggedFirst = true;
                Plugin.Log?.LogInfo($"Paradox: first implosion at {at}.");
            }
            foreach (var e in PlayerManager.instance.players)
            {
                if (e == null || e == owner || e.data == null || e.data.dead) continue;
                // Teammates and inactive players are spared; the owner was excluded above.
                if (e.teamID == owner.teamID || !e.gameObject.activeInHierarchy) continue;
                var rel = at - (Vector2)e.transform.position;
                var d = rel.magnitude;
                if (d > radius + Players.Radius(e) * 0.5f) continue;
                // A victim almost on the center gets an upward direction instead of a near-zero
                // divide.
                var dir = d > 0.05f ? rel / d : Vector2.up;
                // Damage scales linearly with copies; a negative setting counts as zero.
                Technique.HitAnyone(e, owner, dir, Mathf.Max(0, Plugin.ParadoxDamage.Value) * copies, 0f, 0.3f);
                // drag victims in (and a little up, off the heart): farther victims
                // get the stronger pull, close-in ones less
                if (d > 0.6f)
                {
                    // At the edge the full pull applies, at half the radius 0.8 of it, and close
                    // in it drops toward 0.6.
                    var pull = Mathf.Max(0f, Plugin.ParadoxPull.Value)
                               * Mathf.Lerp(0.6f, 1f, Mathf.Clamp01(d / radius));
                    Launch.Send(e, (dir + Vector2.up * 0.15f).normalized * pull, 0.3f);
                }
            }
        }

        private void OnDestroy()
        {
            // Rifts removed any way other than ClearAll still drop out of the list.
            All.Remove(this);
            if (core != null) UnityEngine.Object.Destroy(core.gameObject);
            if (swirl != null) UnityEngine.Object.Destroy(swirl.gameObject);
        }
    }
}
