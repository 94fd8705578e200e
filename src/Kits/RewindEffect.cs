using System.Collections.Generic;
using UnboundLib;
using UnboundLib.Networking;
using UnityEngine;

namespace MultiverseCards.Kits
{
    // Rewind. On block, the rig winds back to where it stood `RewindSeconds` ago.
    // Each owner keeps a short ring buffer of (time, position, health) samples.
    public class RewindEffect : Core.BlockTechnique
    {
        /// <summary>
        /// Timestamps are Time.time values; At(i).T falls as i rises, and entries past count are
        /// stale and never read.
        /// </summary>
        private struct Sample { public float T; public Vector2 Pos; public float Hp; }
        /// <summary>
        /// Sized to 64 only until the first Update, which reallocates it to Capacity.
        /// </summary>
        private Sample[] ring = new Sample[64];
        private int head, count;
        private float nextSample;

        internal static readonly Color TrailColor = new Color(0.8f, 0.95f, 1f, 0.85f);
        /// <summary>
        /// Every enabled instance registers itself so ClearAll can reach them all; OnDisable takes
        /// it off again.
        /// </summary>
        private static readonly List<RewindEffect> All = new List<RewindEffect>();

        // A new round is a fresh start -- old samples must not rewind the new round.
        internal static void ClearAll()
        {
            foreach (var r in All) if (r != null) r.Clear();
        }

        // The ring buffer is cleared whenever the clock restarts (round reset, death/respawn)
        // so a stale timeline can never be rewound into the new one.
        private void Clear() { count = 0; head = 0; nextSample = 0f; }
        private void OnEnable() { All.Add(this); Clear(); }
        private void OnDisable() { All.Remove(this); }

        /// <summary>
        /// Clamped so a zero or negative setting can't stall sampling or divide Capacity by zero;
        /// 0.5 s caps the coarseness.
        /// </summary>
        private float Interval => Mathf.Clamp(Plugin.RewindSampleInterval.Value, 0.01f, 0.5f);
        // Covers the configured rewind window (or the buffer length, whichever is larger) plus slack,
        // so the rewind reaches as far back as either slider asks.
        private int Capacity => Mathf.Clamp(
            Mathf.CeilToInt(Mathf.Max(Plugin.RewindBufferSeconds.Value, Plugin.RewindSeconds.Value + 0.1f) / Interval) + 2, 4, 2048);

        /// <summary>
        /// Samples at most once per Interval, not once per frame, so the buffer spans seconds
        /// rather than frames.
        /// </summary>
        private void Update()
        {
            if (data == null) return;
            if (!Alive) { Clear(); return; }              // dying / respawning: the clock restarts
            if (Time.time < nextSample) return;
            nextSample = Time.time + Interval;
            int cap = Capacity;
            // A slider change resizes the ring and drops every sample, since old indices would not
            // map onto the new length.
            if (ring.Length != cap) { ring = new Sample[cap]; head = 0; count = 0; }
            ring[head] = new Sample { T = Time.time, Pos = transform.position, Hp = data.health };
            head = (head + 1) % ring.Length;
            // Once full, count stays at ring.Length and head overwrites the oldest sample.
            count = Mathf.Min(count + 1, ring.Length);
        }

        // i-th most recent sample (0 = newest). Caller must keep i < count.
        private Sample At(int i) => ring[(((head - 1 - i) % ring.Length) + ring.Length) % ring.Length];

        // Block → rewind. `healFraction` of the health lost since the rewind point comes back,
        // improved further by extra copies. On a successful rewind the gun reloads.
        protected override void OnBlock()
        {
            // Only the owning client decides a rewind; peers just replay the RPC.
            if (!IsLocal || !Alive) return;
            if (OwnerRewind(Mathf.Clamp01(Plugin.RewindHealFraction.Value + Plugin.RewindHealPerCopy.Value * Core.Stacking.Extra(player, "Rewind")), -1f)
                && Plugin.RewindReloads.Value)
                GunPass.Reload(player, "Rewind");
        }

        // `minHealthFraction` < 0 means "just restore lost health"; otherwise the rewind also tops
        // health up to at least that fraction of max.
        internal bool OwnerRewind(float healFraction, float minHealthFraction)
        {
            // Needs two samples so there is a past point distinct from the newest one.
            if (!IsLocal || data == null || count < 2) return false;
            float target = Time.time - Mathf.Max(0.05f, Plugin.RewindSeconds.Value);
            // Defaults to the oldest sample when nothing is old enough, so a fresh buffer rewinds
            // as far as it can.
            int idx = count - 1;
            for (int i = 0; i < count; i++)
                if (At(i).T <= target) { idx = i; break; }
            // With RewindSeconds 1 and the best sample only 0.1 s old, the block does nothing and
            // returns false.
            if (Time.time - At(idx).T < 0.15f) return false;     // nothing meaningful to go back to
            // skip points where we'd phase into a wall
            float radius = MultiverseCards.Util.Players.Radius(player) * 0.9f;
            while (idx > 0 && Core.Technique.OverlapsTerrain(At(idx).Pos, radius)) idx--;
            // Walks toward newer samples; reaching index 0 leaves only the current spot, so no
            // rewind happens.
            if (idx == 0) return false;              // everything back there is inside terrain
            Sample s = At(idx);
            // Heals only health lost since the point, e.g. Hp 80 then, 50 now, fraction 0.5 gives
            // 15; being hurt less than then heals nothing.
            float heal = Mathf.Max(0f, s.Hp - data.health) * Mathf.Clamp01(healFraction);
            if (minHealthFraction >= 0f) heal = Mathf.Max(heal, data.maxHealth * Mathf.Clamp01(minHealthFraction) - data.health);
            Vector2 from = transform.position;
            // Run locally first, then sent to others; `ago` is negative, and DrawTrail negates it
            // back.
            RPCA_Rewind(player.playerID, s.Pos.x, s.Pos.y, heal, s.T - Time.time);
            if (MultiverseCards.Util.Players.Networked)
                NetworkingManager.RPC_Others(typeof(RewindEffect), nameof(RPCA_Rewind),
                    player.playerID, s.Pos.x, s.Pos.y, heal, s.T - Time.time);
            // Take the position before the RPC moves the rig, so the echo marks where it left.
            var paradox = GetComponent<ParadoxEffect>();         // Time Paradox: rewind leaves its echo
            if (paradox != null) paradox.OwnerLeave(from);
            return true;
        }

        [UnboundRPC]
        public static void RPCA_Rewind(int playerID, float x, float y, float heal, float ago)
        {
            var p = MultiverseCards.Util.Players.ById(playerID);
            // A dead player on a peer ignores the rewind, so a late RPC can't move or heal a
            // corpse.
            if (p == null || p.data == null || p.data.dead) return;
            Vector2 to = new Vector2(x, y), from = p.transform.position;
            var fx = p.GetComponent<RewindEffect>();
            // Drawn before MoveTo and before Clear, because the trail reads the current position
            // and the samples being discarded.
            if (fx != null) fx.DrawTrail(from, to, -ago);
            Core.Warp.MoveTo(p, to);
            // Zeroing velocity stops momentum from the present carrying into the restored
            // position.
            Core.Warp.ScaleVelocity(p, 0f);
            if (heal > 0f && p.data.healthHandler != null) p.data.healthHandler.Heal(heal);
            Util.Sfx.Play("rewind", 0.9f, 1f);
            Core.Fx.Flash(from, 1.6f, new Color(0.85f, 0.95f, 1f, 0.6f), 0.2f);
            Core.Fx.Flash(to, 2.2f, new Color(0.9f, 0.97f, 1f, 0.85f), 0.25f);
            Core.Fx.Ring(to, 2.6f, 0.4f, new Color(0.8f, 0.95f, 1f, 0.9f), 0.3f);
            if (fx != null) fx.Clear();        // the sample ring's timestamps are in the old timeline; don't mix the two
        }

        // The lost path drawn back to where the rig stood: a faint ghost line and the echo of where
        // the rig was -- visual only, everyone sees it, nothing is networked.
        private void DrawTrail(Vector2 from, Vector2 to, float seconds)
        {
            // Extra 0.05 s makes the trail reach a little past the rewind point so the oldest dot
            // sits on it.
            float until = Time.time - Mathf.Max(0.05f, seconds) - 0.05f;
            float radius = (player != null ? MultiverseCards.Util.Players.Radius(player) : 0.5f) * 0.55f;
            int kept = 0;
            while (kept < count && At(kept).T >= until) kept++;          // samples spanning the trail
            // At most about 40 dots however dense the buffer, e.g. 120 kept samples give stride 3.
            int stride = Mathf.Max(1, kept / 40);
            for (int i = 0; i < kept; i += stride)
            {
                var s = At(i);
                // i grows toward older samples, so older dots come out larger and more opaque.
                float age = kept > 1 ? (float)i / (kept - 1) : 1f;       // 1 = oldest, at the rewind point
                var col = TrailColor; col.a *= 0.3f + 0.6f * age;
                Core.Fx.Spawn(Util.Visuals.DotSprite, s.Pos, 0f, radius * (0.6f + 0.4f * age), radius * 0.2f, col, 0.25f + 0.5f * age, 12);
            }
            Core.Fx.Beam(to, from, 0.1f, new Color(0.8f, 0.95f, 1f, 0.35f), 0.25f);
        }
    }
}
