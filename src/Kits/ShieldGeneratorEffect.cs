/*
 * Gives the holder a bullet-stopping shield of a few charges. Absorb spends one charge per stopped
 * bullet and stamps the time. Update refills every charge once ShieldRecharge seconds pass with no
 * hit, then draws bubble sprites sized to the player and faded by remaining charge. Each instance
 * joins a shared list in Awake and leaves it in OnDestroy, so RearmAll can refill them all at
 * once.
 */
using System.Collections.Generic;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnityEngine;

namespace MultiverseCards.Kits
{
    // "Shield Generator": an energy bubble around the holder that stops a
    // limited number of bullets (each absorbed bullet spends one charge).
    // After a quiet spell without hits the charges refill to full. The
    // bubble is only drawn while the holder is playing and visible.
    public class ShieldGeneratorEffect : Technique
    {
        private static bool loggedFirst;

        internal int Charges;
        /// <summary>
        /// Starts far in the past, so a fresh or rearmed shield is never waiting on the recharge
        /// timer.
        /// </summary>
        private float lastHit = -100f;
        /// <summary>
        /// Hit pulse: Absorb sets it to 1 and Update decays it to 0 over 0.25 s, swelling the
        /// bubble and raising its alpha.
        /// </summary>
        private float ripple;
        private SpriteRenderer bubble, fill;
        internal static readonly Color Cyan = new Color(0.45f, 0.85f, 1f, 1f);
        private static readonly List<ShieldGeneratorEffect> All = new List<ShieldGeneratorEffect>();

        private int Max
        {
            get
            {
                // Charges are the base plus a per-copy bonus for each extra copy, clamped to 1–20,
                // and recomputed on every read from the current Stacking count.
                return Mathf.Clamp(Plugin.ShieldHits.Value
                    + Plugin.ShieldHitsPerCopy.Value * Stacking.Extra(player, "Shield Generator"), 1, 20);
            }
        }

        /// <summary>
        /// Blocking needs a live holder and at least one charge.
        /// </summary>
        internal bool Up { get { return data != null && !data.dead && Charges > 0; } }

        // Refills every shield to full charges.
        internal static void RearmAll()
        {
            foreach (var s in All)
            {
                if (s == null) continue;
                s.Charges = s.Max;
                s.lastHit = -100f;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            All.Add(this);
            Charges = Max;
        }

        // Spends one charge on a stopped bullet; the last charge bursts
        // the bubble.
        internal void Absorb(Vector2 hitPoint)
        {
            // Charges never go below zero, so a hit on an empty shield only restarts the recharge
            // wait.
            Charges = Mathf.Max(0, Charges - 1);
            lastHit = Time.time;
            ripple = 1f;
            bool visible = BodyVisibility.Visible(player);
            // A hit that leaves charges flashes and sparks at the impact point, aimed away from
            // the holder. The last charge instead plays a lower-pitched sound and a ring burst
            // around the holder. Visuals show only when the holder is visible.
            if (Charges > 0)
            {
                Sfx.Play("shield", 0.7f, UnityEngine.Random.Range(0.95f, 1.1f), 0f);
                if (visible)
                {
                    Fx.Flash(hitPoint, 1.2f, new Color(0.7f, 0.95f, 1f, 0.9f), 0.14f);
                    Fx.Sparks(hitPoint, hitPoint - (Vector2)transform.position, 120f, 5, 4f, 9f, Cyan, 0.25f, 0.1f);
                }
            }
            else
            {
                Sfx.Play("shield", 0.9f, 0.6f, 0f);
                if (visible)
                {
                    float r = Players.Radius(player) * 2.9f;
                    Fx.Ring(transform.position, r, r * 1.8f, Cyan, 0.3f);
                    Fx.Sparks(transform.position, Vector2.up, 360f, 14, 4f, 10f,
                        new Color(0.7f, 0.95f, 1f, 1f), 0.4f, 0.12f);
                }
            }

            if (!loggedFirst)
            {
                loggedFirst = true;
                Plugin.Log?.LogInfo($"Shield Generator: first bullet stopped (player {player.playerID}, {Charges} left).");
            }
        }

        private void Update()
        {
            if (data == null) return;

            // Refill is all at once, not gradual; e.g. with a 3 s recharge, a shield last hit at
            // 10 s is full again at 13 s.
            if (Charges < Max && Time.time - lastHit >= Mathf.Max(0.2f, Plugin.ShieldRecharge.Value))
            {
                Charges = Max;
                if (BodyVisibility.Visible(player))
                {
                    Sfx.Play("shield", 0.35f, 1.5f, 0f);
                    Fx.Ring(transform.position, 0.5f, Players.Radius(player) * 2.9f, Cyan, 0.3f);
                }
            }

            bool show = Charges > 0 && data.isPlaying && BodyVisibility.Visible(player);
            // The sprites are made the first time the bubble is shown and reused afterwards.
            if (show && bubble == null)
            {
                fill = Fx.MakeSprite("MV_ShieldFill", Visuals.GlowSprite, Cyan, 25);
                bubble = Fx.MakeSprite("MV_ShieldBubble", Fx.RingSprite, Cyan, 26);
            }
            if (bubble == null) return;

            // The sprites are disabled, not destroyed, while the shield is empty or the holder is
            // not playing or not visible.
            bubble.enabled = fill.enabled = show;
            if (!show) return;

            ripple = Mathf.MoveTowards(ripple, 0f, Time.deltaTime * 4f);
            // charge is the fraction left; 2 of 4 charges gives 0.5, so with no ripple the bubble
            // alpha is 0.575 and the fill alpha 0.10.
            float charge = (float)Charges / Max;
            // Scale is 2.9 times the player radius, breathing by 2.5% and swelling up to 8% right
            // after a hit.
            float scale = Players.Radius(player) * 2.9f
                * (1f + 0.025f * Mathf.Sin(Time.time * 4f) + 0.08f * ripple);
            Vector2 center = transform.position;
            var at = new Vector3(center.x, center.y, 0f);
            fill.transform.position = at;
            bubble.transform.position = at;
            bubble.transform.localScale = new Vector3(scale, scale, 1f);
            fill.transform.localScale = new Vector3(scale * 1.1f, scale * 1.1f, 1f);
            bubble.color = new Color(Cyan.r, Cyan.g, Cyan.b, Mathf.Clamp01(0.35f + 0.45f * charge + 0.3f * ripple));
            fill.color = new Color(Cyan.r, Cyan.g, Cyan.b, Mathf.Clamp01(0.06f + 0.08f * charge + 0.2f * ripple));
        }

        private void OnDisable()
        {
            // Update stops while disabled, so the sprites, which live on their own objects, are
            // hidden here.
            if (bubble != null) bubble.enabled = false;
            if (fill != null) fill.enabled = false;
        }

        private void OnDestroy()
        {
            All.Remove(this);
            if (bubble != null) Destroy(bubble.gameObject);
            if (fill != null) Destroy(fill.gameObject);
        }
    }
}
