/*
 * Makes each locally fired shot produce a delayed, weaker copy fired toward the aim captured at
 * the moment of the shot. The effect subscribes to its gun's shoot event, debounces bursts, and
 * then a coroutine forces the gun's private shoot direction through reflection and calls Attack
 * with the Marker value. MakeEcho scales the new round's damage and adds EchoMark, which
 * ghost-tints its renderers and stops that round from starting another echo. The forced direction
 * is cleared only while it still holds the vector this effect wrote.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnityEngine;
using Fx = MultiverseCards.Core.Fx;
using Players = MultiverseCards.Util.Players;
using Sfx = MultiverseCards.Util.Sfx;
using Visuals = MultiverseCards.Util.Visuals;

namespace MultiverseCards.Kits
{
    /// <summary>Every shot carries: each round also fires a weaker copy after a short delay toward the current aim. The copy carries a marker so it never starts a chain.</summary>
    public class EchoRoundEffect : Technique
    {
        internal const float Marker = 0.4004883f;
        /// <summary>
        /// Compared in OnShoot: a shot only starts an echo when this gun is the bound gun.
        /// </summary>
        internal static Gun TriggerGun;
        static readonly FieldInfo ForceShootDirField = AccessTools.Field(typeof(Gun), "forceShootDir");

        Gun boundGun;
        float windowUntil = -10f;
        bool firingEcho;
        Vector3 lastDirSet;
        bool dirMaybeSet;

        /// <summary>
        /// Binding is also retried every 30 frames in Update, because the gun can be replaced after
        /// Start.
        /// </summary>
        void Start() { Bind(); }

        void Bind()
        {
            var g = Gun;
            if (g == boundGun) return;
            Unbind();
            boundGun = g;
            if (boundGun != null) boundGun.ShootPojectileAction += OnShoot;
        }

        void Unbind()
        {
            // Don't leave a stale forced direction on the gun a deck swap may keep.
            ResetDir(boundGun, lastDirSet);
            if (boundGun != null) boundGun.ShootPojectileAction -= OnShoot;
            boundGun = null;
        }

        void Update() { if (Time.frameCount % 30 == 0) Bind(); }

        void OnDisable() { StopAllCoroutines(); firingEcho = false; ResetDir(boundGun, lastDirSet); }
        void OnDestroy() { ResetDir(boundGun, lastDirSet); Unbind(); }

        void OnShoot(GameObject bullet)
        {
            try
            {
                // firingEcho blocks any shot event raised during this effect's own Attack call
                // from starting another echo.
                if (!IsLocal || !Alive || firingEcho || boundGun == null) return;
                if (TriggerGun != boundGun) return;
                if (bullet != null && bullet.GetComponent<EchoMark>() != null) return;
                if (Time.time < windowUntil) return;
                // For example, with bursts 3, 0.1 s between bullets and a debounce of 0.15, the
                // window is 0.15 + 0.2 = 0.35 s, so one burst gives one echo.
                var burstSpan = Mathf.Max(0, boundGun.bursts - 1) * Mathf.Max(0f, boundGun.timeBetweenBullets);
                windowUntil = Time.time + Mathf.Max(0f, Plugin.EchoDebounce.Value) + burstSpan;
                StartCoroutine(Echo(AimOwner()));
            }
            catch (Exception e) { Plugin.Log?.LogWarning("Echo Round: " + e.Message); }
        }

        IEnumerator Echo(Vector2 aim)
        {
            yield return new WaitForSeconds(Mathf.Max(0f, Plugin.EchoDelay.Value));
            var g = boundGun;
            if (!IsLocal || !Alive || g == null || ForceShootDirField == null) yield break;
            var echoDir = new Vector3(aim.x, aim.y, 0f).normalized;
            if (echoDir.sqrMagnitude < 0.01f) yield break;
            // The gun's sinceAttack is saved so the extra Attack doesn't leave the player with a
            // reset fire timer.
            var priorSinceAttack = g.sinceAttack;
            var repeats = g.bursts > 1;
            var burstSpan = Mathf.Max(0, g.bursts - 1) * Mathf.Max(0f, g.timeBetweenBullets);
            firingEcho = true;
            try
            {
                ForceShootDirField.SetValue(g, echoDir);
                lastDirSet = echoDir; dirMaybeSet = true;
                // Marker is passed to Attack as its third argument. MakeEcho later divides the
                // round's damage by the same constant.
                g.Attack(0f, true, Marker);
            }
            catch (Exception e) { Plugin.Log?.LogWarning("Echo Round attack: " + e.Message); }
            finally { firingEcho = false; }
            // A single-shot echo clears the direction at once and restores sinceAttack to at least
            // its earlier value.
            if (!repeats) { ResetDir(g, echoDir); g.sinceAttack = Mathf.Max(g.sinceAttack, priorSinceAttack); yield break; }
            var start = Time.time;
            var holdUntil = start + burstSpan + 0.05f;
            // For bursts, the forced direction and a zero sinceAttack are held through the burst
            // span plus 0.05 s. sinceAttack is then restored with the elapsed time added.
            while (Time.time < holdUntil && g != null)
            {
                g.sinceAttack = 0f;
                yield return null;
            }
            ResetDir(g, echoDir);
            if (g != null) g.sinceAttack = Mathf.Max(g.sinceAttack, priorSinceAttack + (Time.time - start));
        }

        // Only clear the gun's forced direction if it still holds OUR vector —
        // that field may belong to another mod or to another card's effect.
        void ResetDir(Gun g, Vector3 expected)
        {
            if (!dirMaybeSet) return;
            try
            {
                if (g == null || ForceShootDirField == null) return;
                var cur = (Vector3)ForceShootDirField.GetValue(g);
                // A direction that is already zero needs no reset, so the pending flag is cleared.
                if (cur == Vector3.zero) { dirMaybeSet = false; return; }
                if (cur == expected) { ForceShootDirField.SetValue(g, Vector3.zero); dirMaybeSet = false; }
            }
            catch (Exception e) { Plugin.Log?.LogWarning("Echo Round reset: " + e.Message); }
        }

        /// <summary>Weaken + tag a fresh round so neither itself nor any other copy starts a new chain.</summary>
        internal static void MakeEcho(GameObject bullet, Player shooter)
        {
            if (bullet == null || bullet.GetComponent<EchoMark>() != null) return;
            var ph = bullet.GetComponent<ProjectileHit>();
            // For example, with EchoDamage 0.5, EchoDamagePerCopy 0.25 and 2 extra copies, mult is
            // 1.0. The net damage factor is mult / Marker, and it never goes below zero.
            var mult = Mathf.Max(0f, Plugin.EchoDamage.Value + Plugin.EchoDamagePerCopy.Value * Stacking.Extra(shooter, "Echo Round"));
            if (ph != null) ph.damage *= mult / Marker;
            bullet.AddComponent<EchoMark>().Tint();
            // A 0.05s window keeps echoes fired together from stacking their sound.
            if (Time.time - lastEchoSound > 0.05f)
            {
                lastEchoSound = Time.time;
                Sfx.Play("echo", 0.6f, UnityEngine.Random.Range(0.95f, 1.05f));
            }
        }

        static float lastEchoSound = -10f;
    }

    /// <summary>Ghost tint for echo rounds: each renderer's color is blended toward a pale cyan once; colors already given are remembered so they are not tinted again.</summary>
    public class EchoMark : MonoBehaviour
    {
        static readonly Color Ghost = new Color(0.45f, 0.95f, 1f, 1f);
        const float Alpha = 0.5f;
        readonly Dictionary<Component, Color> given = new Dictionary<Component, Color>();
        SpriteRenderer glow;
        bool retinted;

        /// <summary>
        /// True when this component has not been tinted yet, or when its color has changed since
        /// the tint was applied.
        /// </summary>
        bool Fresh(Component c, Color now) { return !given.TryGetValue(c, out var g) || g != now; }

        internal void Tint()
        {
            foreach (var tr in GetComponentsInChildren<TrailRenderer>(true))
            {
                if (tr == null) continue;
                // The start color is recorded after tinting, so a later Tint pass sees a match and
                // leaves it alone.
                if (Fresh(tr, tr.startColor)) { tr.startColor = Ghosted(tr.startColor); tr.endColor = Ghosted(tr.endColor); given[tr] = tr.startColor; }
            }
            foreach (var lr in GetComponentsInChildren<LineRenderer>(true))
            {
                if (lr == null) continue;
                if (Fresh(lr, lr.startColor)) { lr.startColor = Ghosted(lr.startColor); lr.endColor = Ghosted(lr.endColor); given[lr] = lr.startColor; }
            }
            foreach (var sr in GetComponentsInChildren<SpriteRenderer>(true))
            {
                if (sr == null || sr == glow) continue; // glow is the mark itself
                if (Fresh(sr, sr.color)) { sr.color = Ghosted(sr.color); given[sr] = sr.color; }
            }
            foreach (var ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (ps == null) continue;
                // Only the gradient's single color is read and replaced with a plain ghosted
                // color.
                var main = ps.main;
                var c = main.startColor.color;
                if (Fresh(ps, c)) { var n = Ghosted(c); main.startColor = new ParticleSystem.MinMaxGradient(n); given[ps] = n; }
            }
        }

        static Color Ghosted(Color c)
        {
            // For example, opaque white becomes (0.615, 0.965, 1) with alpha 0.5: 70% of the way
            // toward Ghost, with alpha halved.
            var o = Color.Lerp(c, Ghost, 0.7f);
            o.a = c.a * Alpha;
            return o;
        }

        void Start()
        {
            glow = Visuals.MakeWorldSprite("MV_EchoGlow", transform, Visuals.GlowSprite, new Color(0.5f, 0.95f, 1f, 0.45f), sortingOrder: 12);
            glow.transform.localPosition = Vector3.zero;
            // Dividing by the bullet's world X scale keeps the glow near 0.9 world units on any
            // bullet size. The 0.05 floor avoids dividing by zero.
            var s = 0.9f / Mathf.Max(0.05f, Mathf.Abs(transform.lossyScale.x));
            glow.transform.localScale = new Vector3(s, s, 1f);
        }

        // Renderers are usually added after this bullet initializes; keep a one-shot
        // late pass so child effects added during the frame get the tint too.
        void LateUpdate()
        {
            if (retinted) return;
            retinted = true;
            Tint();
        }
    }
}
