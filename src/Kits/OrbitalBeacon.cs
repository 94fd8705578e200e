/*
 * Runs one orbital strike marker on a fixed timeline: the beacon flies a gravity arc to its
 * landing point and blinks, a light column rises, a laser drops from above the map top, then a
 * shell falls down the laser until impact. Spawn fixes every phase time once, and Update derives
 * all visuals from age alone. A static list of live beacons lets ClearAll wipe them and lets
 * Impacted match an impact report to one beacon.
 */
using System.Collections.Generic;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnboundLib;
using UnityEngine;

namespace MultiverseCards.Kits
{
    public class OrbitalBeacon : MonoBehaviour
    {
        private static readonly List<OrbitalBeacon> All = new List<OrbitalBeacon>();

        /// <summary>
        /// Phase times stack after landing, each config value clamped to zero or more; flight 0.8
        /// with delay 1, laser 0.5 and shell 0.3 gives laser at 1.8, shell at 2.3, impact at 2.6.
        /// The shell phase is at least 0.02 s, so impact always follows shell start.
        /// </summary>
        internal static void Spawn(Player p, Vector2 origin, Vector2 vel, Vector2 land, float flight, bool isOwner)
        {
            var go = new GameObject("MV_OrbitalBeacon");
            var beacon = go.AddComponent<OrbitalBeacon>();
            beacon.owner = p; beacon.ownerId = p.playerID; beacon.isOwner = isOwner;
            beacon.origin = origin; beacon.vel = vel; beacon.land = land; beacon.flight = flight;
            beacon.gravity = Mathf.Max(0f, Plugin.OrbitalThrowGravity.Value);
            beacon.tLaser = flight + Mathf.Max(0f, Plugin.OrbitalDelay.Value);
            beacon.tShell = beacon.tLaser + Mathf.Max(0f, Plugin.OrbitalLaserSeconds.Value);
            beacon.tImpact = beacon.tShell + Mathf.Max(0.02f, Plugin.OrbitalShellSeconds.Value);
            beacon.Build();
            All.Add(beacon);
        }

        internal static void ClearAll()
        {
            // Iterates a copy, and Clear afterwards also drops entries whose objects are already
            // gone.
            foreach (var beacon in All.ToArray()) if (beacon != null) Destroy(beacon.gameObject);
            All.Clear();
        }

        /// <summary>
        /// Takes this owner's unimpacted beacon closest to at, only if under 4 units away. The flag
        /// is set because Destroy is deferred to frame end, so the beacon stays listed and could
        /// otherwise match twice. The result reports whether its sound already started.
        /// </summary>
        internal static bool Impacted(int ownerId, Vector2 at)
        {
            OrbitalBeacon best = null; float bestDist = 4f;
            foreach (var beacon in All)
            {
                if (beacon == null || beacon.ownerId != ownerId || beacon.impacted) continue;
                float d = Vector2.Distance(beacon.land, at);
                if (d < bestDist) { best = beacon; bestDist = d; }
            }
            if (best == null) return false;
            best.impacted = true;
            Destroy(best.gameObject);
            return best.soundStarted;
        }

        private Player owner;
        private int ownerId;
        private bool isOwner, impacted, soundStarted;
        private bool shellArtVertical;
        private Vector2 origin, vel, land;
        private float flight, gravity, age, tLaser, tShell, tImpact;

        private SpriteRenderer dot, halo;
        private SpriteRenderer lightUp, laser, laserGlow;
        private SpriteRenderer shell, shellGlow;
        private Sprite beaconArt;
        internal const float BoomAt = 0.9f; // the kit sound leads each blast so it lands with the light
        private bool shellArtOn;

        /// <summary>
        /// Sorting orders put the light column lowest and the shell highest; beam sprites start
        /// hidden until their phase, and the fallback dot is scaled smaller than beacon art.
        /// </summary>
        private void Build()
        {
            halo = Fx.MakeSprite("MV_BeaconHalo", Visuals.GlowSprite, OrbitalStrikeEffect.Red, 19);
            beaconArt = Fx.Sprite("beacon", 0.5f, 0.5f);
            dot = Fx.MakeSprite("MV_BeaconDot", beaconArt ?? Visuals.DotSprite, new Color(1f, 0.35f, 0.3f, 1f), 20);

            lightUp = Fx.MakeSprite("MV_BeaconLight", Fx.BeamSprite, new Color(1f, 0.2f, 0.15f, 0f), 12);
            laserGlow = Fx.MakeSprite("MV_BeaconLaserGlow", Fx.BeamSprite, new Color(1f, 0.1f, 0.05f, 0f), 18);
            laser = Fx.MakeSprite("MV_BeaconLaser", Fx.BeamSprite, new Color(1f, 0.3f, 0.25f, 0f), 19);

            shellGlow = Fx.MakeSprite("MV_ShellGlow", Fx.BeamSprite, new Color(1f, 0.6f, 0.2f, 0f), 20);
            var shellArt = Fx.StripSprite("shell", out shellArtVertical);
            shellArtOn = shellArt != null;
            shell = Fx.MakeSprite("MV_Shell", shellArt ?? Fx.BeamSprite, new Color(1f, 1f, 0.9f, 0f), 21);

            foreach (var s in new[] { lightUp, laserGlow, laser, shellGlow, shell })
                s.enabled = false;
            float ds = beaconArt != null ? 0.6f : 0.22f;
            dot.transform.localScale = new Vector3(ds, ds, 1f);
        }

        private Vector2 Pos()
        {
            // Before landing this is projectile motion; in the last 0.06 s it blends toward land
            // so it arrives exactly, e.g. flight 0.5 at age 0.47 sits halfway between arc and
            // landing point.
            if (age >= flight) return land;
            Vector2 v = origin + vel * age + 0.5f * Vector2.down * gravity * age * age;
            float tw = Mathf.Clamp01(1f - (flight - age) / 0.06f);
            return Vector2.Lerp(v, land, tw);
        }

        private void Update()
        {
            age += Time.deltaTime;
            Vector2 p = Pos();
            float fireTop = MapBounds.Top + 1f;

            bool landed = age >= flight;
            float left = Mathf.Max(0f, tImpact - age);
            // In flight the blink is 6 per second; after landing it rises from 2.5 toward 12 as
            // impact nears, e.g. 1.8 s between landing and impact with 0.9 s left gives 7.25. The
            // 0.1 floor avoids dividing by zero.
            float blinkRate = landed
                ? Mathf.Lerp(12f, 2.5f, Mathf.Clamp01(left / Mathf.Max(0.1f, tImpact - flight))) : 6f;
            bool blinkOn = Mathf.Repeat(age * blinkRate, 1f) < 0.55f;
            dot.transform.position = new Vector3(p.x, p.y, 0f);
            halo.transform.position = dot.transform.position;
            float k = blinkOn ? 1.1f : 0.6f;
            halo.transform.localScale = new Vector3(k, k, 1f);
            halo.color = new Color(1f, 0.15f, 0.1f, blinkOn ? 0.85f : 0.35f);
            if (beaconArt != null)
                dot.color = blinkOn ? Color.white : new Color(0.6f, 0.45f, 0.45f, 1f);
            else
                dot.color = blinkOn ? new Color(1f, 0.55f, 0.5f, 1f) : new Color(0.7f, 0.1f, 0.08f, 1f);

            // The sound starts BoomAt seconds before impact; the last argument is how late this
            // frame is past that point, e.g. age 2.0 with impact at 2.6 gives 0.3.
            if (!soundStarted && age >= tImpact - BoomAt)
            {
                soundStarted = true;
                Sfx.Play("orbital", 1f, 1f, Mathf.Max(0f, BoomAt - (tImpact - age)));
            }

            if (landed && age < tLaser)
            {
                lightUp.enabled = true; Fx.Stretch(lightUp, p,
                    new Vector2(p.x, p.y + 6f), 0.28f);
                lightUp.color = new Color(1f, 0.2f, 0.15f, 0.18f + 0.08f * Mathf.Sin(age * 8f));
            }
            else lightUp.enabled = false;

            if (age >= tLaser && age < tImpact)
            {
                // Width flickers between 0.03 and 0.13, and the glow follows the same line five
                // times wider.
                float w = 0.08f + 0.05f * Mathf.Sin(age * 60f);
                laser.enabled = laserGlow.enabled = true;
                Fx.Stretch(laser, new Vector2(p.x, fireTop), p, w);
                Fx.Stretch(laserGlow, new Vector2(p.x, fireTop), p, w * 5f);
                laser.color = new Color(1f, 0.35f, 0.3f, 0.95f);
                laserGlow.color = new Color(1f, 0.1f, 0.05f, 0.3f);
            }
            else laser.enabled = laserGlow.enabled = false;

            if (age >= tShell && age < tImpact)
            {
                // Squaring progress makes the shell accelerate downward; the aim point 5 units
                // above, capped at firing height, gives the sprite its direction and length.
                float a = Mathf.Clamp01((age - tShell) / Mathf.Max(0.02f, tImpact - tShell));
                float y = Mathf.Lerp(fireTop, p.y, a * a);
                Vector2 from = new Vector2(p.x, y);
                Vector2 aim = new Vector2(p.x, Mathf.Min(fireTop, y + 5f));
                shell.enabled = shellGlow.enabled = true;
                if (shellArtOn) Fx.PlaceStrip(shell, shellArtVertical, from, aim, 0.45f);
                else Fx.Stretch(shell, aim, from, 0.22f);
                Fx.Stretch(shellGlow, aim, from, 0.8f);
                shell.color = shellArtOn ? Color.white : new Color(1f, 1f, 0.9f, 1f);
                shellGlow.color = new Color(1f, 0.55f, 0.15f, 0.55f);
            }
            else shell.enabled = shellGlow.enabled = false;

            // The owner's beacon reports its own impact and is destroyed; elsewhere it only hides
            // its marker and lingers up to 2.5 s, leaving Impacted to remove it on a matching
            // report.
            if (age >= tImpact && !impacted)
            {
                if (isOwner)
                {
                    OrbitalStrikeEffect.OwnerImpact(owner, ownerId, land);
                    impacted = true;
                    Destroy(gameObject);
                }
                else
                {
                    dot.enabled = halo.enabled = false;
                    if (age >= tImpact + 2.5f) Destroy(gameObject);
                }
            }
        }

        private void OnDestroy()
        {
            All.Remove(this);
            foreach (var s in new[] { dot, halo, lightUp, laser, laserGlow, shell, shellGlow })
                if (s != null) Destroy(s.gameObject);
        }
    }
}
