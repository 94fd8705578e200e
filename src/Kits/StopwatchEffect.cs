/*
 * Freezes enemy bullets around a player when they block. StopwatchEffect works out the bubble's
 * size and length from config and copy count, then spawns a TimeStopZone object. Each frame the
 * zone freezes enemy bullets inside its radius through TimeStop and pins them in LateUpdate. When
 * it ends or is destroyed, it releases them. TimeStop keeps one shared, reference-counted record
 * per bullet, so overlapping bubbles hold a bullet until the last one lets go, and only that last
 * release restores its motion and colours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using UnityEngine;
using MultiverseCards.Core;
using MultiverseCards.Util;
namespace MultiverseCards.Kits
{
    public class StopwatchEffect : BlockTechnique
    {
        protected override void OnBlock()
        {
            if (!Alive) return;
            // Any ChronoGateEffect on the same object suppresses this bubble entirely.
            if (GetComponent<ChronoGateEffect>() != null) return;
            float r, s;
            Bubble(player, out r, out s);
            TimeStopAt(player, transform.position, r, s);
        }
        /// <summary>
        /// Example: base radius 3, 1 per copy, 2 extra copies gives a radius of 5. The floors of
        /// 0.5 units and 0.05 seconds apply before Stasis Field adds its extras, which are clamped
        /// to be non-negative.
        /// </summary>
        internal static void Bubble(Player p, out float radius, out float seconds)
        {
            int n = Stacking.Extra(p, Names.Stopwatch);
            radius = Mathf.Max(0.5f, Plugin.StopwatchRadius.Value + Plugin.StopwatchRadiusPerCopy.Value * n);
            seconds = Mathf.Max(0.05f, Plugin.StopwatchDuration.Value + Plugin.StopwatchSecondsPerCopy.Value * n);
            // Stasis Field widens the stop.
            if (p != null && p.GetComponent<StasisFieldEffect>() != null)
            {
                radius += Mathf.Max(0f, Plugin.StasisExtraRadius.Value);
                seconds += Mathf.Max(0f, Plugin.StasisExtraTime.Value);
            }
        }
        internal static void TimeStopAt(Player p, Vector2 at, float radius, float seconds)
        {
            GameObject go = new GameObject("MV_TimeStop");
            go.transform.position = new Vector3(at.x, at.y, 0f);
            // Init freezes at once, so bullets already inside are caught on the same frame the
            // zone appears.
            go.AddComponent<TimeStopZone>().Init(p, radius, seconds);
            StasisFieldEffect sf = p != null ? p.GetComponent<StasisFieldEffect>() : null;
            if (sf != null) sf.OnTimeStop(at, radius);
        }
    }

    /// <summary>Time-stop plumbing: freezing bullets, greying them out and restoring them.</summary>
    internal static class TimeStop
    {
        private static readonly Color Grey = new Color(0.7f, 0.7f, 0.72f, 1f);
        private sealed class Frozen
        {
            public GameObject Go;
            public MoveTransform Move;
            public Vector3 Pos;
            public Vector3 Vel;
            public bool MoveWasEnabled;
            /// <summary>
            /// Counts the zones holding this bullet; the snapshot is restored only when this
            /// reaches zero.
            /// </summary>
            public int Refs;
            public readonly List<KeyValuePair<Component, Color>> Tints = new List<KeyValuePair<Component, Color>>();
            public readonly List<KeyValuePair<TrailRenderer, Color>> TrailEnds = new List<KeyValuePair<TrailRenderer, Color>>();
        }
        private static readonly Dictionary<int, Frozen> ById = new Dictionary<int, Frozen>();
        internal static bool IsFrozen(int id) { return ById.ContainsKey(id); }
        internal static void Freeze(Bullets.Entry e)
        {
            if (e == null || e.Go == null) return;
            Frozen fr;
            // A second zone only bumps the count and keeps the first snapshot; re-snapshotting
            // here would record the zeroed velocity and the greyed colours.
            if (ById.TryGetValue(e.Id, out fr)) { fr.Refs++; return; }  // already held by another bubble
            fr = new Frozen { Go = e.Go, Move = e.Move, Pos = e.Go.transform.position,
                Vel = e.Move != null ? e.Move.velocity : Vector3.zero,
                MoveWasEnabled = e.Move != null && e.Move.enabled, Refs = 1 };
            // The mover's prior enabled state was saved above, so a mover that was already off
            // stays off after release.
            if (e.Move != null) { e.Move.velocity = Vector3.zero; e.Move.enabled = false; }
            SpriteRenderer[] srs = e.Go.GetComponentsInChildren<SpriteRenderer>(true);
            for (int i = 0; i < srs.Length; i++)
            {
                SpriteRenderer sr = srs[i];
                if (sr == null) continue;
                fr.Tints.Add(new KeyValuePair<Component, Color>(sr, sr.color));
                sr.color = Greyed(sr.color);
            }
            TrailRenderer[] trs = e.Go.GetComponentsInChildren<TrailRenderer>(true);
            for (int i = 0; i < trs.Length; i++)
            {
                TrailRenderer tr = trs[i];
                if (tr == null) continue;
                fr.Tints.Add(new KeyValuePair<Component, Color>(tr, tr.startColor));
                // Trail end colours need their own list because each pair in Tints holds only one
                // colour.
                fr.TrailEnds.Add(new KeyValuePair<TrailRenderer, Color>(tr, tr.endColor));
                tr.startColor = Greyed(tr.startColor);
                tr.endColor = Greyed(tr.endColor);
            }
            ById[e.Id] = fr;
        }
        private static Color Greyed(Color c)
        {
            // Example: opaque white moves three quarters of the way to grey, giving (0.775, 0.775,
            // 0.79), and keeps its own alpha.
            Color g = Color.Lerp(c, Grey, 0.75f);
            g.a = c.a;
            return g;
        }
        internal static void Hold(int id)
        {
            Frozen fr;
            if (!ById.TryGetValue(id, out fr)) return;
            // Drops entries whose bullet was destroyed; a later Release for that id then finds
            // nothing and returns.
            if (fr.Go == null) { ById.Remove(id); return; }
            fr.Go.transform.position = fr.Pos;
            if (fr.Move != null) fr.Move.velocity = Vector3.zero;
        }
        internal static void Release(int id)
        {
            Frozen fr;
            if (!ById.TryGetValue(id, out fr)) return;
            // With two zones, Refs goes 2 to 1 and returns. The next release reaches 0 and
            // restores. A destroyed bullet is dropped at once, whatever its count.
            if (--fr.Refs > 0 && fr.Go != null) return;
            ById.Remove(id);
            if (fr.Go == null) return;
            fr.Go.transform.position = fr.Pos;
            if (fr.Move != null)
            {
                fr.Move.enabled = fr.MoveWasEnabled;
                bool rev = Plugin.StopwatchReverse.Value;
                // Reversing sends the bullet back along its path at the speed it had when first
                // frozen.
                fr.Move.velocity = rev ? -fr.Vel : fr.Vel;
                if (rev && !loggedReverse)
                {
                    loggedReverse = true;
                    Plugin.Log?.LogInfo("Stopwatch: first frozen bullet released reversed.");
                }
            }
            foreach (KeyValuePair<Component, Color> kv in fr.Tints)
            {
                SpriteRenderer sr = kv.Key as SpriteRenderer;
                // Sprites and trail starts share Tints; the type test routes each colour back to
                // the right property.
                if (sr != null) { sr.color = kv.Value; continue; }
                TrailRenderer tr = kv.Key as TrailRenderer;
                if (tr != null) tr.startColor = kv.Value;
            }
            foreach (KeyValuePair<TrailRenderer, Color> kv in fr.TrailEnds)
            {
                TrailRenderer tr = kv.Key;
                if (tr != null) tr.endColor = kv.Value;
            }
        }
        private static bool loggedReverse;
    }

    /// <summary>
    /// The stop: each enemy bullet inside the bubble, including any that enter while it lasts, is frozen
    /// on the spot until the bubble ends, then is let go at its original speed (reversed if so configured).
    /// A bullet inside two bubbles stays frozen until both have ended.
    /// </summary>
    public class TimeStopZone : MonoBehaviour
    {
        private Player owner;
        private float radius;
        private float duration;
        private float age;
        /// <summary>
        /// Ids this zone froze, each listed once, so each adds exactly one reference to TimeStop.
        /// </summary>
        private readonly List<int> mine = new List<int>();
        private SpriteRenderer face;
        private SpriteRenderer tint;
        private SpriteRenderer hand;
        private static readonly Color FallbackFace = new Color(1f, 0.93f, 0.7f, 0.55f);
        private Color faceColor;
        internal void Init(Player p, float r, float seconds)
        {
            owner = p;
            radius = r;
            duration = seconds;
            Vector2 at = transform.position;
            tint = Fx.MakeSprite("MV_TimeStopTint", Visuals.DotSprite, new Color(0.75f, 0.75f, 0.8f, 0.12f), 10, transform);
            tint.transform.localScale = Vector3.one * radius * 2f;
            Sprite clockArt = Fx.Sprite("clock", 0.5f, 0.5f);
            faceColor = clockArt != null ? new Color(1f, 1f, 1f, 0.8f) : FallbackFace;
            face = Fx.MakeSprite("MV_TimeStopFace", clockArt != null ? clockArt : Fx.RingSprite, faceColor, 11, transform);
            // The face and hand start at zero size, and Update grows them in.
            face.transform.localScale = Vector3.zero;
            hand = Fx.MakeSprite("MV_TimeStopHand", Fx.BeamSprite, new Color(1f, 0.95f, 0.8f, 0.8f), 12, transform);
            hand.transform.localScale = Vector3.zero;
            Sfx.Play("tick", 1f, 1f); // a clock winding to a stop
            Fx.Ring(at, 0.5f, radius * 2f, new Color(1f, 0.95f, 0.75f, 0.9f), 0.3f);
            FreezeInside();
        }
        private void FreezeInside()
        {
            float r2 = radius * radius;
            Vector2 at = transform.position;
            // Iterates the live list directly; Freeze never adds bullets, so the list is not
            // changed during the loop.
            List<Bullets.Entry> all = Bullets.AllNoCopy();
            for (int i = 0; i < all.Count; i++)
            {
                Bullets.Entry e = all[i];
                // Without this check, every frame would call Freeze again and raise Refs, and one
                // release would no longer free the bullet.
                if (e.Go == null || mine.Contains(e.Id)) continue;
                if (owner != null && !Bullets.IsEnemyOf(e, owner)) continue; // the thrower's own and allies' are left alone
                // Compares squared distances so no square root is needed.
                if (((Vector2)e.Go.transform.position - at).sqrMagnitude > r2) continue;
                TimeStop.Freeze(e);
                mine.Add(e.Id);
            }
        }
        private void Update()
        {
            // Uses scaled deltaTime, so a change in game time scale changes how long the stop
            // lasts.
            age += Time.deltaTime;
            if (age >= duration) { End(); return; }
            FreezeInside();
            float grow = Mathf.Clamp01(age / 0.15f);
            // Smoothstep over the first 0.15 s. Example: radius 3 at age 0.075 gives grow 0.5,
            // still 0.5 after easing, so size is 3. In the last 0.15 s, shrink fades the alpha to
            // zero but shrinks the face only to 90%.
            grow = grow * grow * (3f - 2f * grow);
            float shrink = Mathf.Clamp01((duration - age) / 0.15f);
            float size = radius * 2f * grow * (0.9f + 0.1f * shrink);
            if (face != null)
            {
                face.transform.localScale = new Vector3(size, size, 1f);
                Color c = faceColor;
                c.a *= shrink;
                face.color = c;
            }
            if (tint != null) tint.color = new Color(0.75f, 0.75f, 0.8f, 0.12f * grow * shrink);
            if (hand != null)
            {
                // A clock hand ticking round, quantized to 12 steps so it reads as a clock.
                const int steps = 12;
                // Example: duration 2, age 0.9 gives 5.4 steps, floored to 5; t = 5/12, so the
                // hand turns to 90 - 150 = -60 degrees.
                float t = Mathf.Floor((age / duration) * steps) / steps;
                hand.transform.localRotation = Quaternion.Euler(0f, 0f, 90f - 360f * t);
                hand.transform.localScale = new Vector3(radius * 0.8f * grow, 0.14f, 1f);
            }
        }
        private void LateUpdate()
        {
            if (released) return;
            // Runs after the frame's movement and puts each bullet back on its frozen spot, so
            // nothing drifts even if other code pushes it.
            for (int i = mine.Count - 1; i >= 0; i--) TimeStop.Hold(mine[i]);
        }
        private void End()
        {
            if (released) return;
            ReleaseAll();
            Sfx.Play("tick", 1f, 0.85f); // the clock winding back up
            Fx.Ring(transform.position, radius * 2f, 0.4f, new Color(1f, 0.95f, 0.75f, 0.9f), 0.25f);
            Destroy(gameObject);
        }
        /// <summary>
        /// Guards against a double release, since End calls ReleaseAll and then Destroy triggers
        /// OnDestroy, which calls it again.
        /// </summary>
        private bool released;
        private void ReleaseAll()
        {
            if (released) return;
            released = true;
            for (int i = 0; i < mine.Count; i++) TimeStop.Release(mine[i]);
            mine.Clear();
        }
        /// <summary>
        /// Releases the bullets this zone holds even when it is destroyed without reaching End.
        /// </summary>
        private void OnDestroy() { ReleaseAll(); }
    }
}
