/*
 * Drives one Eagle Airstrike pass: a jet sprite flies along the aim line while a list of
 * pre-planned bombs falls, beeps on a fuse, and then explodes. Spawn fills in the run's settings
 * and builds the sprites, and each Update frame moves the jet and steps every bomb through
 * waiting, falling, landed and exploded. Every client plays the blast effects and carves craters,
 * but only the instance created with isOwner applies damage. A static registry lets ClearAll
 * remove every live run, and OnDestroy takes each run out of it again.
 */
using System;
using System.Collections.Generic;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnityEngine;
using Fx = MultiverseCards.Core.Fx;
using Players = MultiverseCards.Util.Players;
using Sfx = MultiverseCards.Util.Sfx;
using Visuals = MultiverseCards.Util.Visuals;

namespace MultiverseCards.Kits
{
    /// <summary>Eagle Airstrike's passing jet and its falling bombs; only the owner applies blast damage.</summary>
    public class EagleRun : MonoBehaviour
    {
        /// <summary>
        /// Process-wide flag, so only the first crater carved by any run is logged.
        /// </summary>
        static bool loggedCarve;
        Player owner; bool isOwner;
        Vector2 origin, aim; float lead, speed, fuse, bigFuse, age, travel;
        /// <summary>
        /// exploded, bombSprites and bombGlows are parallel to bombs and sized from it in Build, so
        /// the bombs list must not change length after Spawn.
        /// </summary>
        List<EagleAirstrikeEffect.Bomb> bombs; bool[] exploded;
        SpriteRenderer[] bombSprites, bombGlows;
        SpriteRenderer jet, jetGlow, trail; float angle; bool flip;

        static readonly List<EagleRun> All = new List<EagleRun>();

        internal static void Spawn(Player p, Vector2 origin, Vector2 aim, float lead, float speed, List<EagleAirstrikeEffect.Bomb> bombs, bool isOwner)
        {
            var o = new GameObject("MV_EagleRun").AddComponent<EagleRun>();
            o.owner = p; o.isOwner = isOwner; o.origin = origin;
            // A near-zero aim (squared length 0.01 or less) would give no usable direction, so the
            // run falls back to flying right.
            o.aim = aim.sqrMagnitude > 0.01f ? aim.normalized : Vector2.right;
            // Fuses have a 0.05 s floor, so a zero or negative config value still gives a short
            // visible fuse.
            o.lead = lead; o.speed = speed; o.fuse = Mathf.Max(0.05f, Plugin.EagleFuse.Value);
            o.bigFuse = Mathf.Max(0.05f, Plugin.BigBombFuse.Value);
            o.bombs = bombs;
            // Total jet distance, measured from its start point lead units behind origin. For
            // example, with lead 10 and an exit distance of 30, travel is 46, so at speed 20 the
            // jet is shown for 2.3 s.
            o.travel = lead + EagleAirstrikeEffect.ExitDistance(origin, o.aim, MapBounds.Get()) + 6f;
            o.Build(); All.Add(o);
        }

        /// <summary>Drop all in-flight jets.</summary>
        internal static void ClearAll()
        {
            // Loops over a copy because each run's OnDestroy removes itself from All.
            foreach (var r in All.ToArray()) if (r != null) Destroy(r.gameObject);
            All.Clear();
        }

        void Build()
        {
            // Rotation comes from the aim angle. When flying left, the negative Y scale mirrors
            // the sprite so the rotated art is not upside down.
            angle = Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg;
            flip = aim.x < 0;
            // Trail and glow start fully transparent and disabled; Update sets their colors and
            // turns them on only while the jet is passing.
            trail = Fx.MakeSprite("MV_EagleTrail", Fx.BeamSprite, new Color(1f, 1f, 1f, 0f), 20);
            jetGlow = Fx.MakeSprite("MV_EagleGlow", Visuals.GlowSprite, new Color(1f, 0.6f, 0.2f, 0f), 21);
            jet = Fx.MakeSprite("MV_EagleJet", Fx.Sprite("jet", 0.5f, 0.5f) ?? ProcSprites.Jet, Color.white, 22);
            jet.transform.rotation = Quaternion.Euler(0, 0, angle);
            jet.transform.localScale = new Vector3(3.2f, flip ? -3.2f : 3.2f, 1f);
            jet.enabled = false; trail.enabled = false; jetGlow.enabled = false;
            var n = bombs.Count;
            exploded = new bool[n]; bombSprites = new SpriteRenderer[n]; bombGlows = new SpriteRenderer[n];
            for (var i = 0; i < n; i++)
            {
                bombGlows[i] = Fx.MakeSprite("MV_EagleBombGlow", Visuals.GlowSprite, new Color(1f, 0.3f, 0.1f, 0f), 20);
                bombSprites[i] = Fx.MakeSprite("MV_EagleBomb", Visuals.DotSprite, new Color(0.18f, 0.18f, 0.2f, 1f), 21);
                // Big bombs are drawn about twice the size of normal ones.
                var s = bombs[i].Big ? 0.8f : 0.38f;
                bombSprites[i].transform.localScale = new Vector3(s, s, 1f);
                bombSprites[i].enabled = false; bombGlows[i].enabled = false;
            }
        }

        void Update()
        {
            age += Time.deltaTime;
            // The jet starts lead units behind origin along the aim. With lead 10 and speed 20, it
            // crosses origin at age 0.5 s.
            var traveled = -lead + speed * age;
            var passing = speed * age <= travel;
            if (jet != null)
            {
                jet.enabled = passing; jetGlow.enabled = passing; trail.enabled = passing;
                if (passing)
                {
                    // +X art exits toward the aim.
                    var c = origin + aim * traveled;
                    jet.transform.position = new Vector3(c.x, c.y, 0);
                    var tail = c - aim * 1.4f;
                    jetGlow.transform.position = new Vector3(tail.x, tail.y, 0);
                    var flicker = 0.9f + 0.2f * Mathf.Sin(age * 40);
                    jetGlow.transform.localScale = new Vector3(flicker, flicker, 1f);
                    jetGlow.color = new Color(1f, 0.6f, 0.2f, 0.8f);
                    Fx.Stretch(trail, tail - aim * 9f, tail, 0.22f);
                    trail.color = new Color(1f, 1f, 1f, 0.35f);
                }
            }
            // Any bomb not yet exploded counts as pending, including ones whose drop time hasn't
            // come, so the run stays alive until every bomb has gone off.
            var anyPending = false;
            for (var i = 0; i < bombs.Count; i++)
            {
                if (exploded[i]) continue;
                anyPending = true;
                var b = bombs[i];
                var since = age - b.TDrop;
                // Bombs are hidden until their own TDrop.
                if (since < 0) continue;
                if (since >= (b.Big ? bigFuse : fuse))
                {
                    // The bomb is marked before its blast runs, so it can't fire a second time on
                    // a later frame.
                    exploded[i] = true;
                    if (bombSprites[i] != null) bombSprites[i].enabled = false;
                    if (bombGlows[i] != null) bombGlows[i].enabled = false;
                    if (b.Big) BigBlast(b.Hit); else Blast(b.Hit);
                    continue;
                }
                // Before TFall, the position comes from BombPos along the aim. After that, the
                // bomb sits at its impact point until the fuse runs out.
                var at = since >= b.TFall ? b.Hit : EagleAirstrikeEffect.BombPos(b.Drop, aim, since);
                var s = bombSprites[i]; var g = bombGlows[i];
                if (s != null) { s.enabled = true; s.transform.position = new Vector3(at.x, at.y, 0); }
                if (g != null)
                {
                    // Live fuse: pulsing glow flipping on the trigger beep.
                    var beepOn = (since * 14f) % 1f < 0.5f;
                    g.enabled = true; g.transform.position = new Vector3(at.x, at.y, 0);
                    var gs = (beepOn ? 0.9f : 0.55f) * (b.Big ? 2.2f : 1f);
                    g.transform.localScale = new Vector3(gs, gs, 1f);
                    g.color = new Color(1f, 0.3f, 0.1f, beepOn ? 0.8f : 0.35f);
                }
            }
            // The run removes itself only once the jet has left and no bomb is still waiting.
            if (!anyPending && !passing) Destroy(gameObject);
        }

        void Blast(Vector2 at)
        {
            // Blast radius has a 0.3 floor and scales every flash, ring and scorch below.
            var r = Mathf.Max(0.3f, Plugin.EagleRadius.Value);
            // Effects have their own try, so a failing effect call can't stop the crater or the
            // damage that follow.
            try
            {
                Sfx.Play("orbital", 0.6f, UnityEngine.Random.Range(1.15f, 1.3f), 0.88f);
                Fx.Shake(Vector2.up * 1.2f);
                Fx.Flash(at, r * 3f, new Color(1f, 0.95f, 0.8f, 1), 0.18f);
                Fx.Flash(at, r * 2f, new Color(1f, 0.55f, 0.15f, 0.9f), 0.35f);
                Fx.Ring(at, 0.4f, r * 2.3f, new Color(1f, 0.8f, 0.45f, 1), 0.28f);
                Fx.Sparks(at, Vector2.up, 200, 12, 7f, 18f, new Color(1f, 0.7f, 0.3f, 1), 0.4f, 0.13f);
                Fx.Sparks(at, Vector2.up, 150, 6, 4f, 10f, new Color(0.35f, 0.28f, 0.22f, 1), 0.7f, 0.18f);
                for (var i = 0; i < 3; i++)
                {
                    var w = new Vector2(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(1.2f, 3.5f));
                    Fx.Drift(Visuals.GlowSprite, at + UnityEngine.Random.insideUnitCircle * r * 0.4f, w,
                        UnityEngine.Random.Range(1f, 1.6f), new Color(.25f, .22f, .2f, .5f), UnityEngine.Random.Range(.7f, 1.1f), 0f, 13);
                }
                ScorchMark.Spawn(at, r * 0.8f);
            }
            catch (Exception e) { Plugin.Log?.LogWarning("Eagle blast FX: " + e.Message); }

            // Crater carving is a config option and uses a separate radius from the visual blast
            // radius.
            if (Plugin.EagleCarveCraters.Value)
            {
                try
                {
                    var carved = Terrain.TerrainCarve.CarveCircle(at, Mathf.Max(0, Plugin.EagleCraterRadius.Value), Terrain.CarveFilter.All);
                    if (!loggedCarve) { loggedCarve = true; Plugin.Log?.LogInfo($"Eagle Airstrike: first crater at {at} (carve result {carved})."); }
                }
                catch (Exception e) { Plugin.Log?.LogWarning("Eagle crater: " + e.Message); }
            }
            // Damage is applied only by the owning instance, so each explosion is applied once and
            // not once per client.
            if (isOwner && owner != null)
            {
                try
                {
                    EagleAirstrikeEffect.OwnerBlast(owner, at);
                }
                catch (Exception e) { Plugin.Log?.LogWarning("Eagle damage: " + e.Message); }
            }
        }

        void BigBlast(Vector2 at)
        {
            // The big bomb follows the same three stages as Blast (effects, optional crater,
            // owner-only damage). It uses its own radius with a 0.5 floor, its own config and
            // Bomb500Effect's damage.
            var r = Mathf.Max(0.5f, Plugin.BigBombRadius.Value);
            try
            {
                Sfx.Play("orbital", 1f, 0.78f, 0.88f);
                Fx.Shake(Vector2.up * 3.5f);
                Fx.Flash(at, r * 3.4f, new Color(1f, 0.97f, 0.85f, 1), 0.25f);
                Fx.Flash(at, r * 2.2f, new Color(1f, 0.5f, 0.12f, 0.95f), 0.5f);
                Fx.Ring(at, 0.5f, r * 2.5f, new Color(1f, 0.85f, 0.5f, 1), 0.32f);
                Fx.Ring(at, 0.5f, r * 1.8f, new Color(1f, 0.4f, 0.1f, 0.9f), 0.5f);
                Fx.Ring(at, 0.3f, r * 3.3f, new Color(1f, 1f, 1f, 0.55f), 0.24f);
                Fx.Sparks(at, Vector2.up, 200, 26, 10f, 28f, new Color(1f, 0.7f, 0.3f, 1), 0.55f, 0.17f);
                Fx.Sparks(at, Vector2.up, 160, 14, 5f, 15f, new Color(0.35f, 0.28f, 0.22f, 1), 0.95f, 0.24f);
                for (var i = 0; i < 9; i++)
                {
                    var w = new Vector2(UnityEngine.Random.Range(-3.5f, 3.5f), UnityEngine.Random.Range(1.5f, 5.5f));
                    Fx.Drift(Visuals.GlowSprite, at + UnityEngine.Random.insideUnitCircle * r * 0.5f, w,
                        UnityEngine.Random.Range(1.6f, 2.6f), new Color(.25f, .22f, .2f, .55f), UnityEngine.Random.Range(1f, 1.5f), 0f, 13);
                }
                ScorchMark.Spawn(at, r * 1.1f);
            }
            catch (Exception e) { Plugin.Log?.LogWarning("500kg blast FX: " + e.Message); }

            if (Plugin.BigBombCarve.Value)
            {
                try { Terrain.TerrainCarve.CarveCircle(at, Mathf.Max(0, Plugin.BigBombCrater.Value), Terrain.CarveFilter.All); }
                catch (Exception e) { Plugin.Log?.LogWarning("500kg crater: " + e.Message); }
            }
            if (isOwner && owner != null)
            {
                try { Bomb500Effect.OwnerBlast(owner, at); }
                catch (Exception e) { Plugin.Log?.LogWarning("500kg damage: " + e.Message); }
            }
        }

        void OnDestroy()
        {
            // Each sprite was made as its own object, so they are destroyed one by one here. Null
            // checks cover sprites already destroyed and a Build that never ran.
            All.Remove(this);
            foreach (var s in new[] { jet, jetGlow, trail })
                if (s != null) Destroy(s.gameObject);
            if (bombSprites != null) foreach (var s in bombSprites) if (s != null) Destroy(s.gameObject);
            if (bombGlows != null) foreach (var s in bombGlows) if (s != null) Destroy(s.gameObject);
        }
    }
}
