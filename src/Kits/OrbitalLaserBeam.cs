/*
 * Draws and drives one beam per cast. Spawn builds the object and its four sprites, registers it
 * in the shared list and plays the sound. Update then moves the beam foot along the point list at
 * one segment per step seconds. While the foot travels, Update carves the segments reached so far
 * and, where isOwner is set, ticks damage into the column. Afterwards the beam fades for Fade
 * seconds, carves what remains and destroys itself. OnDestroy drops it from the list and destroys
 * its sprites, and ClearAll destroys every live beam at once.
 */
using System;
using System.Collections.Generic;
using MultiverseCards.Core;
using MultiverseCards.Terrain;
using MultiverseCards.Util;
using UnityEngine;

namespace MultiverseCards.Kits
{
    // Orbital Laser beam: a sustained beam dropping from the top of the map
    // whose foot follows a precomputed path segment by segment, then fades
    // out. It carves a trench in the terrain it reaches.
    public class OrbitalLaserBeam : MonoBehaviour
    {
        internal static void Spawn(Player owner, float step, List<OrbitalLaserEffect.Point> pts, bool isOwner)
        {
            var beam = new GameObject("MV_OrbitalLaser").AddComponent<OrbitalLaserBeam>();
            beam.owner    = owner;
            beam.isOwner  = isOwner;
            beam.pts      = pts;
            beam.step     = step;
            // All four sprites start at zero alpha, so nothing shows until the first Update sets
            // their colours and stretch.
            beam.glow = Fx.MakeSprite("MV_LaserGlow", Fx.BeamSprite, new Color(1f, 0.10f, 0.05f, 0f), 18);
            beam.core = Fx.MakeSprite("MV_LaserCore", Fx.BeamSprite, new Color(1f, 0.3f, 0.2f, 0f), 19);
            beam.hot = Fx.MakeSprite("MV_LaserHot", Fx.BeamSprite, new Color(1f, 0.9f, 0.85f, 0f), 20);
            beam.foot = Fx.MakeSprite("MV_LaserFoot", Visuals.GlowSprite, new Color(1f, 0.55f, 0.2f, 0f), 21);
            All.Add(beam);
            Sfx.Play("laser", 0.85f, 1f);
        }

        // Drop every beam still burning; iterates a snapshot of the list.
        internal static void ClearAll()
        {
            foreach (var b in All.ToArray())
            {
                if (b != null) UnityEngine.Object.Destroy(b.gameObject);
            }
            // Unity destroys objects at the end of the frame, so the list is emptied here right
            // away; the later OnDestroy calls find nothing to remove.
            All.Clear();
        }

        private const float Fade = 0.3f;
        private const float Tick = 0.1f;

        private static readonly List<OrbitalLaserBeam> All = new List<OrbitalLaserBeam>();

        private Player owner;
        private bool isOwner;
        private List<OrbitalLaserEffect.Point> pts;
        private float step;
        private float age;
        private float tickTimer;
        private float sparkTimer;
        private int carved;
        private SpriteRenderer glow, core, hot, foot;

        /// <summary>
        /// Total travel time is one step per segment, so 5 points at step 0.2 gives 0.8 s; FootAt
        /// needs at least two points.
        /// </summary>
        private float Duration { get { return step * (pts.Count - 1); } }

        private Vector2 FootAt(float t)
        {
            // Turns time into a fractional segment index clamped to the path; e.g. step 0.2 and t
            // 0.5 give f 2.5, so the foot sits halfway between points 2 and 3. The Min keeps i + 1
            // in range when f lands exactly on the last point.
            float f = Mathf.Clamp(t / step, 0f, pts.Count - 1);
            int i = Mathf.Min(pts.Count - 2, Mathf.FloorToInt(f));
            return Vector2.Lerp(pts[i].At, pts[i + 1].At, f - i);
        }

        private void Update()
        {
            age += Time.deltaTime;
            float travel = Duration;
            // During descent age / step stays below the last index, so the final segment is carved
            // only here, after the fade ends.
            if (age >= travel + Fade)
            {
                CarveUpTo(pts.Count - 1);
                Destroy(gameObject);
                return;
            }

            bool descending = age < travel;
            Vector2 footPos = FootAt(age);
            float top = MapBounds.Top + 1f;
            float w = Mathf.Max(0.2f, Plugin.LaserWidth.Value);

            // alive ramps from 0 to 1 over the first 0.12 s, then after travel falls linearly to 0
            // over Fade; e.g. 0.15 s into the fade it is 0.5.
            float alive = descending ? Mathf.Clamp01(age / 0.12f)
                                     : Mathf.Clamp01(1f - (age - travel) / Fade);
            // Two sines at different rates give an uneven shimmer of up to about 18% in width.
            float flicker = 1f + 0.12f * Mathf.Sin(age * 55f) + 0.06f * Mathf.Sin(age * 131f);

            var start = new Vector2(footPos.x, top);
            Fx.Stretch(glow, start, footPos, w * 2.4f * flicker);
            Fx.Stretch(core, start, footPos, w * 0.95f * alive * flicker);
            Fx.Stretch(hot, start, footPos, w * 0.3f * alive);
            glow.color = new Color(1f, 0.10f, 0.05f, 0.35f * alive);
            core.color = new Color(1f, 0.28f, 0.18f, 0.95f * alive);
            hot.color = new Color(1f, 0.92f, 0.88f, 0.95f * alive);

            float fs = w * 2.6f * flicker;
            foot.transform.position = new Vector3(footPos.x, footPos.y, 0f);
            foot.transform.localScale = new Vector3(fs, fs, 1f);
            foot.color = new Color(1f, 0.55f, 0.2f, 0.8f * alive);

            if (descending)
            {
                // Carve every segment the beam foot has reached so far.
                CarveUpTo(Mathf.FloorToInt(age / step));

                sparkTimer -= Time.deltaTime;
                if (sparkTimer <= 0f)
                {
                    // Sparks fire at most once every 0.04 s and at most once per frame; about a
                    // quarter of bursts also release a drifting smoke puff.
                    sparkTimer = 0.04f;
                    Fx.Sparks(footPos, Vector2.up, 150f, 2, 6f, 15f,
                        new Color(1f, 0.65f, 0.25f, 1f), 0.35f, 0.13f);
                    if (UnityEngine.Random.value < 0.25f)
                    {
                        Fx.Drift(Visuals.GlowSprite, footPos,
                            new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(1.5f, 3f)),
                            UnityEngine.Random.Range(0.8f, 1.2f), new Color(0.3f, 0.25f, 0.22f, 0.45f), 0.9f, 0f, 13);
                    }
                }
                // Damage runs only where isOwner is set, which Spawn receives from its caller;
                // other clients only draw the beam.
                if (isOwner) DoTicks(footPos, top, w);
            }
        }

        // Carves the trench along every path segment up to the given point.
        private void CarveUpTo(int upTo)
        {
            // The clamp keeps carved + 1 a valid index. With carving off, the index still
            // advances, so those segments are never carved later.
            upTo = Mathf.Min(upTo, pts.Count - 1);
            if (!Plugin.LaserCarve.Value) { carved = Mathf.Max(carved, upTo); return; }

            float r = Mathf.Max(0.2f, Plugin.LaserTrenchRadius.Value);
            Vector2 down = Vector2.down * r * 0.6f;   // carve a little below the path
            while (carved < upTo)
            {
                var from = pts[carved];
                var to = pts[carved + 1];
                carved++;
                // Both ends on ground within three radii of height of each other get one joining
                // capsule (e.g. r 0.5 allows 1.5 units). A bigger drop gets only a circle at the
                // far end, and a single grounded end gets a circle there.
                if (!(from.Ground || to.Ground)) continue;   // neither end on ground: nothing to carve

                var fromAt = from.At;
                var toAt = to.At;
                // A failed carve is logged and skipped; carved has already advanced, so that
                // segment is not retried.
                try
                {
                    if (from.Ground && to.Ground && Mathf.Abs(fromAt.y - toAt.y) <= r * 3f)
                        TerrainCarve.CarveCapsule(fromAt + down, toAt + down, r, CarveFilter.All, 1.3f);
                    else if (from.Ground && to.Ground)
                        TerrainCarve.CarveCircle(toAt + down, r, CarveFilter.All, 1.3f);
                    else
                        TerrainCarve.CarveCircle((from.Ground ? fromAt : toAt) + down, r, CarveFilter.All, 1.3f);
                }
                catch (Exception e) { Plugin.Log?.LogWarning("Orbital Laser trench: " + e.Message); }
            }
        }

        // Sustained damage ticks, applied by the caster's client, to enemies
        // inside the beam column.
        private void DoTicks(Vector2 at, float top, float width)
        {
            tickTimer -= Time.deltaTime;
            // tickTimer counts down by frame time and gains one Tick per firing, so damage lands
            // about every 0.1 s. If it falls more than a Tick behind, it resets to 0, so a long
            // frame does not leave a backlog that fires on many frames in a row.
            if (tickTimer > 0f || PlayerManager.instance == null || owner == null) return;
            tickTimer += Tick;
            if (tickTimer < -Tick) tickTimer = 0f;

            // Per-tick damage is damage per second times Tick; e.g. 30 DPS plus 10 per copy with
            // one extra copy gives 40 × 0.1 = 4.
            float dmg = Mathf.Max(0f, Plugin.LaserDps.Value
                + Plugin.LaserDpsPerCopy.Value * Stacking.Extra(owner, "Orbital Laser")) * Tick;
            foreach (var e in PlayerManager.instance.players)
            {
                if (e == null || e == owner || e.data == null || e.data.dead) continue;
                if (e.teamID == owner.teamID) continue;
                if (!e.gameObject.activeInHierarchy) continue;
                Vector2 p = e.transform.position;
                float r = Players.Radius(e);
                // An enemy is in the column if its x lies within half the beam width plus 0.6 of
                // its radius, and its y lies between just below the foot and the beam top.
                if (Mathf.Abs(p.x - at.x) > width * 0.5f + r * 0.6f) continue;
                if (p.y < at.y - r - 0.3f) continue;   // below the beam foot
                if (p.y > top) continue;               // above the column
                Technique.HitAnyone(e, owner, Vector2.down, dmg, 0f, 0.3f);
            }
        }

        private void OnDestroy()
        {
            All.Remove(this);
            // The sprites are separate objects, so they are destroyed here along with the beam.
            foreach (var r in new[] { glow, core, hot, foot })
                if (r != null) Destroy(r.gameObject);
        }
    }
}
