using System.Collections.Generic;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnboundLib;
using UnityEngine;

namespace MultiverseCards.Kits
{
    // Brings a revived player back in a pod dropped from above the map.
    //
    // The local owner picks the landing spot straight below the point of death and sends
    // the drop to everyone. While the pod falls, the body is held on the column, the owner's
    // controls are locked, and the player cannot be hurt. When the pod lands, the owner
    // deals an impact to nearby players. The pod then fades out.
    public class HellpodDrop : MonoBehaviour
    {
        /// <summary>
        /// Every live drop, at most one per player in practice; removed in OnDestroy or Abort, so a
        /// lookup by player finds the current one.
        /// </summary>
        private static readonly List<HellpodDrop> All = new List<HellpodDrop>();
        /// <summary>
        /// Keyed by playerID and holding a Time.time deadline; an entry past its deadline no longer
        /// protects the player.
        /// </summary>
        private static readonly Dictionary<int, float> InvulnerableUntil = new Dictionary<int, float>();

        // How long a non-owner holds the body above the map while it waits for the owner's
        // drop. If no drop arrives in time, the plain respawn goes ahead.
        private const float WaitTimeout = 1.5f;
        // How long the pod stays on the ground afterwards.
        private const float PodLinger = 1.2f;
        // How far inside each side wall the drop column is kept.
        private const float WallInset = 1.5f;
        // How long before landing the impact sound starts.
        private const float ImpactAt = 0.6f;

        // ------------------------------------------------------------------ API

        internal static bool IsInvulnerable(Player p)
        {
            if (p == null) return false;
            float until;
            return InvulnerableUntil.TryGetValue(p.playerID, out until) && Time.time < until;
        }

        /// <summary>
        /// True while a drop is waiting or falling, so the body is still being positioned by this
        /// component; a landed pod no longer holds it.
        /// </summary>
        internal static bool IsHolding(Player p)
        {
            if (p == null) return false;
            for (var i = 0; i < All.Count; i++)
            {
                var d = All[i];
                if (d != null && d.player == p && d.phase != Phase.Landed) return true;
            }
            return false;
        }

        private static HellpodDrop For(Player p)
        {
            foreach (var d in All) if (d != null && d.player == p) return d;
            return null;
        }

        /// <summary>
        /// Copies the list before destroying, because OnDestroy removes each drop from All while it
        /// runs.
        /// </summary>
        internal static void ClearAll()
        {
            foreach (var d in All.ToArray()) if (d != null) Destroy(d.gameObject);
            All.Clear();
            InvulnerableUntil.Clear();
        }

        /// <summary>
        /// Unlike a drop that is destroyed normally, this always removes the player's
        /// invulnerability, whatever phase the drop had reached.
        /// </summary>
        internal static void Abort(Player p)
        {
            foreach (var d in All.ToArray())
            {
                if (d != null && d.player == p)
                {
                    All.Remove(d);
                    Destroy(d.gameObject);
                }
            }
            if (p != null) InvulnerableUntil.Remove(p.playerID);
        }

        /// <summary>
        /// Only ever extends the window: a shorter request never cuts an existing longer one. A
        /// negative duration counts as zero.
        /// </summary>
        private static void SetInvulnerable(Player p, float seconds)
        {
            if (p == null) return;
            float until = Time.time + Mathf.Max(0f, seconds);
            float existing;
            if (!InvulnerableUntil.TryGetValue(p.playerID, out existing) || existing < until)
                InvulnerableUntil[p.playerID] = until;
        }

        // Called on every client when a player respawns.
        internal static void OnRespawned(CharacterData d)
        {
            // Players without a HellpodEffect respawn normally.
            if (d == null || d.player == null || d.GetComponent<HellpodEffect>() == null) return;

            Player p = d.player;
            var already = For(p);
            // A drop already under way owns the body; a second respawn must not restart it.
            if (already != null && already.phase == Phase.Dropping) return;
            if (already != null && already.phase == Phase.Landed)
            {
                // The pod is still on the ground: put them back down on it rather than
                // starting another drop.
                Warp.MoveTo(p, already.land);
                Warp.ScaleVelocity(p, 0f);
                return;
            }
            // A waiting drop is replaced, so each player never has two drops at once.
            if (already != null) Abort(p);

            var b = MapBounds.Get();
            var died = (Vector2)p.transform.position;
            // The pod starts 2 units above the top of the map; the non-owner waits at the same
            // height.
            float topY = b.yMax + 2f;
            // The drop takes at least 0.1 s, which keeps the easing in DropPos from dividing by a
            // tiny time.
            float dropTime = Mathf.Max(0.1f, Plugin.HellpodDropSeconds.Value);

            // Only the owner picks the landing spot, so every client sees the body arrive
            // in the same place.
            if (Players.IsLocal(d))
            {
                Vector2 land = FindLanding(p, died, b);
                RPCA_HellpodDrop(p.playerID, land.x, land.y, topY, dropTime);
                if (Players.Networked)
                    NetworkingManager.RPC_Others(typeof(HellpodDrop), nameof(RPCA_HellpodDrop),
                        p.playerID, land.x, land.y, topY, dropTime);
            }
            else
            {
                // Other clients hold the body above the map until the owner's drop arrives.
                var drop = Create(p);
                drop.phase = Phase.Waiting;
                drop.waitLeft = WaitTimeout;
                // The x is pulled WallInset units inside each side wall, the same clamp
                // FindLanding uses, so the waiting body sits on the column where the owner's drop
                // will begin.
                drop.park = new Vector2(Mathf.Clamp(died.x, b.xMin + WallInset, b.xMax - WallInset), topY);
                // This covers the wait plus 0.2 s, so the body cannot be hit while it is parked;
                // Begin extends the window once the drop arrives.
                SetInvulnerable(p, WaitTimeout + 0.2f);
                drop.Hold(drop.park);
            }
        }

        // The RPC carries the column x, the ground and the timing, so every client builds
        // the same pod and positions the body identically. The ground is decided by the
        // owner, so nobody re-derives it.
        [UnboundLib.Networking.UnboundRPC]
        public static void RPCA_HellpodDrop(int playerID, float lx, float ly, float topY, float dropTime)
        {
            Player p = Players.ById(playerID);
            // A drop that arrives after the player has died again is ignored.
            if (p == null || p.data == null || p.data.dead) return;

            // This reuses the waiting drop when one exists, so the parked body moves straight onto
            // the falling column.
            var d = For(p) ?? Create(p);
            d.Begin(new Vector2(lx, topY), new Vector2(lx, ly), dropTime);
        }

        private static HellpodDrop Create(Player p)
        {
            var d = new GameObject("MV_HellpodDrop").AddComponent<HellpodDrop>();
            d.player = p;
            d.data = p.data;
            d.isOwner = Players.IsLocal(p.data);
            All.Add(d);
            return d;
        }

        // Straight down from the death point to the first ground, else from the top of the
        // map, else from columns stepping toward the middle.
        private static Vector2 FindLanding(Player p, Vector2 died, Rect b)
        {
            float r = Players.Radius(p);
            // The x uses the same inset as the wait position, so the column the owner lands on
            // matches the column other clients parked on.
            float x = Mathf.Clamp(died.x, b.xMin + WallInset, b.xMax - WallInset);
            // The cast starts 1.5 units above the point of death, which lets it find a floor just
            // under a body that died partly inside it.
            float y = Mathf.Clamp(died.y + 1.5f, b.yMin + 1f, b.yMax - 0.5f);
            Vector2 at;
            if (Ground(new Vector2(x, y), b.yMin - 1f, r, out at)) return at;
            if (Ground(new Vector2(x, b.yMax - 0.5f), b.yMin - 1f, r, out at)) return at;
            // Eight columns, each one-eighth closer to the map centre; with k = 8 the cast runs
            // straight down the centre.
            for (int k = 1; k <= 8; k++)
            {
                float sx = Mathf.Lerp(x, b.center.x, k / 8f);
                if (Ground(new Vector2(sx, b.yMax - 0.5f), b.yMin - 1f, r, out at)) return at;
            }
            // When no ground is found anywhere, the body lands at the point of death, kept 2 units
            // inside the map.
            return MapBounds.Clamp(new Vector2(x, died.y), 2f);
        }

        private static bool Ground(Vector2 from, float minY, float r, out Vector2 at)
        {
            at = from;
            // When the start is already at or below minY there is nothing to cast through.
            float len = from.y - minY;
            if (len <= 0f) return false;
            Vector2 h, n;
            if (!Technique.CastTerrainHit(from, Vector2.down, len, out h, out n)) return false;
            // The body's centre sits one radius plus a 0.05 margin above the hit, so it rests on
            // the surface.
            at = new Vector2(from.x, h.y + r + 0.05f);
            // When that spot is inside terrain, the cast restarts 0.3 below the hit and tries the
            // next surface down. The recursion stops once the start drops below minY.
            return !Technique.OverlapsTerrain(at, r * 0.85f)
                || Ground(new Vector2(from.x, h.y - 0.3f), minY, r, out at);
        }

        // ------------------------------------------------------------------ instance

        private enum Phase { Waiting, Dropping, Landed }

        private Player player;
        private CharacterData data;
        private bool isOwner;
        private bool locked;           // owner only: we are holding their controls
        private bool soundStarted;

        private Phase phase = Phase.Waiting;
        private Vector2 start, land;   // the start and the end of the drop
        private Vector2 park;          // where it waits, above the map
        private float dropTime, age;
        private float waitLeft;

        private SpriteRenderer pod;
        private SpriteRenderer podGlow;
        private SpriteRenderer streak;

        private void Begin(Vector2 from, Vector2 to, float seconds)
        {
            phase = Phase.Dropping;
            start = from;
            land = to;
            dropTime = seconds;
            age = 0f;
            // Cover lasts the whole fall plus the landing window plus 0.1 s, so protection is
            // never interrupted between the two.
            SetInvulnerable(player, seconds + Mathf.Max(0f, Plugin.HellpodLandingInvulnerability.Value) + 0.1f);
            if (pod == null) BuildPod();
            Hold(start);
            soundStarted = false;
        }

        private void BuildPod()
        {
            Sprite art = Fx.Sprite("pod", 0.5f, 0f);
            streak = Fx.MakeSprite("MV_PodStreak", Fx.BeamSprite, new Color(1f, 0.75f, 0.4f, 0f), 18, null);
            podGlow = Fx.MakeSprite("MV_PodGlow", Visuals.GlowSprite, new Color(1f, 0.5f, 0.2f, 0f), 19, null);
            pod = Fx.MakeSprite("MV_Pod", art ?? ProcSprites.Pod, Color.white, 22, null);
            pod.enabled = false;
        }

        /// <summary>
        /// Update places the body once per frame; holding it here as well stops physics steps from
        /// moving it between frames.
        /// </summary>
        private void FixedUpdate()
        {
            if (player == null) return;
            if (phase == Phase.Waiting) { Hold(park); return; }

            // Dropping: the body rides the column down, held every physics step as well.
            if (phase == Phase.Dropping) Hold(DropPos());
        }

        private void Update()
        {
            if (player == null || data == null || data.dead) { Destroy(gameObject); return; }
            // Unscaled time, so the drop keeps to dropTime even when time scale is slowed or
            // paused.
            float dt = Time.unscaledDeltaTime;

            switch (phase)
            {
                case Phase.Waiting:
                {
                    waitLeft -= dt;
                    Hold(park);
                    if (waitLeft <= 0f) Destroy(gameObject);   // no pod, just a normal respawn
                    return;
                }

                case Phase.Dropping:
                {
                    age += dt;

                    // This is set every frame rather than once, so anything that clears
                    // stunnedInput during the fall is overridden again.
                    Lock(true);

                    // The impact sound starts ImpactAt before landing; on a shorter drop it
                    // starts part-way into the clip so it still ends on the landing.
                    if (!soundStarted && age >= dropTime - ImpactAt)
                    {
                        soundStarted = true;
                        // The last argument is a start offset. For example, with dropTime 0.4 and
                        // age 0 it is 0.6 − 0.4 = 0.2 s into the clip, so the clip still ends on
                        // landing.
                        Sfx.Play("hellpod", 1f, 1f,
                            Mathf.Max(0f, ImpactAt - (dropTime - age)));
                    }

                    var at = DropPos();
                    Hold(at);
                    DrawPod(at, true, 1f);

                    if (age >= dropTime) Land();
                    return;
                }

                case Phase.Landed:
                {
                    age += dt;
                    DrawPod(land, false, Mathf.Clamp01(1f - age / PodLinger));
                    if (age >= PodLinger) Destroy(gameObject);
                    return;
                }
            }
        }

        private Vector2 DropPos()
        {
            // Ease-in, so the first fall reads as a drop rather than a slide.
            float t = Mathf.Clamp01(age / Mathf.Max(0.05f, dropTime));
            // With t squared, the pod has covered only a quarter of the drop halfway through, then
            // speeds up.
            return Vector2.Lerp(start, land, t * t);
        }

        private void Hold(Vector2 pos)
        {
            if (player == null) return;
            Warp.MoveTo(player, pos);
            Warp.ScaleVelocity(player, 0f);
        }

        // ------------------------------------------------------------------ the pod

        private void DrawPod(Vector2 at, bool falling, float alpha)
        {
            if (pod == null) return;
            float r = Players.Radius(player);
            // The body's position is its centre, so the pod is drawn one radius lower, where the
            // feet are.
            var centre = at + Vector2.down * r;
            float size = Mathf.Max(1.1f, r * 2.3f);
            pod.enabled = true;
            pod.color = new Color(1f, 1f, 1f, alpha);
            pod.transform.position = new Vector3(centre.x, centre.y, 0f);
            pod.transform.localScale = new Vector3(size, size, 1f);

            if (podGlow != null)
            {
                float g = size * (falling ? 1.6f : 1.2f);
                podGlow.transform.position = new Vector3(centre.x, centre.y + size * 0.2f, 0f);
                podGlow.transform.localScale = new Vector3(g, g, 1f);
                podGlow.color = new Color(1f, 0.5f, 0.2f, (falling ? 0.7f : 0.25f) * alpha);
            }

            // The trail goes up the column from where the body is — a comet falling.
            if (streak != null)
            {
                streak.enabled = falling;
                if (falling)
                {
                    float topY = MapBounds.Top + 2f;
                    // The trail reaches at most 7 units above the body and never past the pod's
                    // starting height.
                    var tail = new Vector2(at.x, Mathf.Min(topY, at.y + 7f));
                    Fx.Stretch(streak, tail, at + Vector2.up * size, size * 0.55f);
                    streak.color = new Color(1f, 0.8f, 0.5f, 0.55f);
                }
            }
        }

        private void Land()
        {
            phase = Phase.Landed;
            age = 0f;
            // Hold snaps the body exactly onto the landing spot, whatever position the last eased
            // frame left.
            Hold(land);
            // The controls are unlocked before the landing code returns early on non-owners; Lock
            // itself does nothing there.
            Lock(false);

            // The landing keeps the player safe for a short while.
            if (data != null) data.sinceGrounded = 0f;
            // The window is measured from the landing. SetInvulnerable only extends, so the window
            // already set by Begin is never shortened.
            SetInvulnerable(player, Mathf.Max(0f, Plugin.HellpodLandingInvulnerability.Value));

            float impact = Mathf.Max(0.3f, Plugin.HellpodImpactRadius.Value);
            var at = land + Vector2.down * Players.Radius(player);
            Fx.Shake(Vector2.down * 2f);
            Fx.Flash(at, impact * 2.4f, new Color(1f, 0.85f, 0.6f, 0.9f), 0.2f);
            Fx.Ring(at, 0.4f, impact * 2.2f, new Color(1f, 0.8f, 0.5f, 0.95f), 0.3f);
            Fx.Ring(at, 0.3f, impact * 1.4f, new Color(0.9f, 0.9f, 0.9f, 0.6f), 0.4f);
            Fx.Sparks(at, Vector2.up, 170f, 14, 6f, 16f, new Color(0.55f, 0.47f, 0.4f, 1f), 0.6f, 0.16f);
            Fx.Sparks(at, Vector2.up, 120f, 10, 8f, 20f, new Color(1f, 0.7f, 0.35f, 1f), 0.35f, 0.12f);

            // The impact hits every other living player in range. Only the owner deals it.
            if (!isOwner || PlayerManager.instance == null) return;
            bool friendlyFire = Plugin.HellpodFriendlyFire.Value;
            foreach (var t in PlayerManager.instance.players)
            {
                if (t == null || t == player || t.data == null || t.data.dead) continue;
                if (!t.gameObject.activeInHierarchy) continue;
                if (!friendlyFire && t.teamID == player.teamID) continue;

                var from = (Vector2)t.transform.position - land;
                float dist = from.magnitude;
                // Half the target's radius is added, so a player whose edge is in range is still
                // hit.
                if (dist > impact + Players.Radius(t) * 0.5f) continue;

                // A target standing on the landing spot has no direction to push along, so it is
                // knocked straight up.
                Vector2 away = dist > 0.05f ? from / dist : Vector2.up;
                // An upward bias, so every hit lifts the target as well as pushing it away.
                Vector2 dir = away + Vector2.up * 0.5f;
                Technique.HitAnyone(t, player, dir,
                    Plugin.HellpodImpactDamage.Value, Plugin.HellpodImpactKnockback.Value, 0.5f);
            }
        }

        // While the owner's body drops, their controls are locked. On release the flag goes
        // back to whatever the player's own stun state says.
        private void Lock(bool on)
        {
            if (!isOwner || data == null || data.input == null) return;
            if (on) { data.input.stunnedInput = true; locked = true; return; }
            // Control is only handed back if this drop took it, which leaves a stun applied
            // elsewhere alone.
            if (locked) { data.input.stunnedInput = data.isStunned; locked = false; }
        }

        private void OnDestroy()
        {
            Lock(false);
            All.Remove(this);
            // An aborted drop must not leave an invulnerability window behind — the next
            // death of the same player would inherit it — unless a newer drop now holds the player.
            if (phase != Phase.Landed && player != null && For(player) == null) InvulnerableUntil.Remove(player.playerID);
            foreach (var r in new[] { pod, podGlow, streak })
                if (r != null) Destroy(r.gameObject);
        }
    }
}
