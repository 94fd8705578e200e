/*
 * Turns a held fire button into a charged brimstone beam. Each Update binds to the player's
 * current gun. On the owner, TickOwner counts how long fire is held. It tells the other clients
 * once a hold passes a short threshold, and on release it fires only if the hold reached
 * ChargeTime. Fire runs RPCA_Brimstone locally and on the other clients, and each of them spawns
 * its own beam or Inner Eye fan. Non-owners estimate the charge from the announcement so DrawOrb
 * can show the orb everywhere. Bind hides the gun's handle and barrel and registers the gun for
 * Suppresses, and Unbind restores them.
 */
using System.Collections.Generic;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnboundLib;
using UnboundLib.Networking;
using UnityEngine;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// Marks a player as Azazel. Holding fire charges a brimstone beam that fires only on a
    /// full-charge release. The gun's handle and barrel are hidden while bound, a charge orb is
    /// drawn at the eye, and flight physics are adjusted before each physics step.
    /// </summary>
    public class AzazelEffect : Technique
    {
        // Holds shorter than this are neither drawn nor announced to other players.
        private const float ShowChargeAfter = 0.08f;
        /// <summary>
        /// Maps each gun to the instance bound to it. Bind overwrites the entry, and Unbind removes
        /// it only while it still points at this instance, so another instance's later binding of
        /// the same gun is not undone.
        /// </summary>
        internal static readonly Dictionary<Gun, AzazelEffect> ByGun = new Dictionary<Gun, AzazelEffect>();
        internal static readonly Color Blood = new Color(0.9f, 0.06f, 0.08f, 1f);
        internal static readonly Color DeepRed = new Color(0.55f, 0.02f, 0.04f, 1f);

        // Charge time scales with the gun's attack speed.
        internal float ChargeTime
        { get { return Mathf.Max(0.05f, Plugin.AzazelChargeSeconds.Value * AttackSpeedFactor(Gun)); } }

        /// <summary>
        /// The gun whose parts this instance has hidden. Update compares it with Gun every frame
        /// and rebinds when they differ.
        /// </summary>
        private Gun boundGun;
        // Owner-local state.
        private bool holding;
        private bool announced;          // has this hold been announced to others yet
        /// <summary>
        /// Set once the full-charge flash has played, so the flash plays once per charge. It is
        /// reset when a local hold starts and when a remote charging announcement arrives.
        /// </summary>
        private bool pulsedFull;
        /// <summary>
        /// Seconds the current hold has lasted, advanced by TimeHandler.deltaTime rather than
        /// Time.deltaTime.
        /// </summary>
        private float held;
        /// <summary>
        /// Time.time until which TickOwner cancels every hold. Fire sets it.
        /// </summary>
        private float busyUntil;
        // Remote-view of what is being charged.
        private bool remoteCharging;
        /// <summary>
        /// Starts at ShowChargeAfter when the announcement arrives, because the owner announces
        /// only after that much hold. This keeps the remote orb's growth roughly in step with the
        /// owner's.
        /// </summary>
        private float remoteHeld;
        private SpriteRenderer orb;
        private SpriteRenderer orbHalo;
        private DemonLook look;
        private float sparkTimer;
        /// <summary>
        /// Only renderers that Bind itself switched off are recorded, so Unbind never enables a
        /// part that was already disabled.
        /// </summary>
        private readonly List<Renderer> hidden = new List<Renderer>();
        private readonly List<Behaviour> hiddenShadows = new List<Behaviour>();

        /// <summary>
        /// The owner uses its real hold time and other clients use the RPC-driven estimate. The
        /// value is 0 whenever no charge is running, which keeps the orb hidden.
        /// </summary>
        private float VisibleHeld { get { return IsLocal ? (holding ? held : 0f) : (remoteCharging ? remoteHeld : 0f); } }

        private void Start()
        {
            // OnDestroy destroys this DemonLook, whether it was found here or added here.
            look = GetComponent<DemonLook>() ?? gameObject.AddComponent<DemonLook>();
        }

        /// <summary>
        /// Drops any hold and hides the orb, and Cancel also sends the stop message if a start was
        /// sent. The binding and hidden parts stay until OnDestroy.
        /// </summary>
        private void OnDisable() { Cancel(); remoteCharging = false; ShowOrb(false); }
        /// <summary>
        /// Unbind re-enables the hidden gun parts and destroys the orb sprites.
        /// </summary>
        private void OnDestroy() { Unbind(); if (look != null) Destroy(look); }

        private void Update()
        {
            if (data == null) return;
            var g = Gun;
            // Rebinding when the gun changes restores the old gun's parts before the new gun's are
            // hidden.
            if (g != boundGun) Bind(g);

            if (IsLocal) { TickOwner(); }
            else if (remoteCharging) { remoteHeld += TimeHandler.deltaTime; }
            // Runs on every client, so remote charges are drawn as well as local ones.
            DrawOrb();
        }

        private void TickOwner()
        {
            var input = data.input;
            // Any of these conditions ends the hold. During the busy window a held button cannot
            // build charge, so charging only begins once busyUntil has passed.
            if (input == null || !Alive || data.isStunned || data.isSilenced || input.stunnedInput ||
                Time.time < busyUntil) { Cancel(); return; }

            if (!holding)
            {
                // A hold starts on a fresh press or on a button that is already down. So if fire
                // is kept down as the busy window ends, a new charge begins at once.
                if (!input.shootWasPressed && !input.shootIsPressed) return;
                holding = true; held = 0f; announced = false; pulsedFull = false;
            }

            if (input.shootIsPressed)
            {
                held += TimeHandler.deltaTime;
                // The hold is announced once, at 0.08 s, so quick taps send no network traffic.
                if (!announced && held >= ShowChargeAfter)
                {
                    announced = true;
                    if (Players.Networked) NetworkingManager.RPC_Others(typeof(AzazelEffect), nameof(RPCA_Charging), player.playerID, true);
                }
                // While the button is down nothing else happens. The first frame it reads as up is
                // treated as the release.
                return;
            }
            // Release: only a full charge fires.
            var full = held >= ChargeTime;
            Cancel();
            if (full) Fire(AimOwner());
        }

        private void Cancel()
        {
            // A stop message is sent only if a start was sent, so other clients never receive an
            // unmatched stop.
            if (holding && announced && Players.Networked && player != null)
                NetworkingManager.RPC_Others(typeof(AzazelEffect), nameof(RPCA_Charging), player.playerID, false);
            holding = false; announced = false; held = 0f;
        }

        [UnboundRPC]
        public static void RPCA_Charging(int playerID, bool on)
        {
            // Runs on the receiving clients. It only updates the display state of that player's
            // instance and does nothing if the player or component is missing.
            var p = Players.ById(playerID);
            var a = p != null ? p.GetComponent<AzazelEffect>() : null;
            if (a == null) return;
            a.remoteCharging = on; a.remoteHeld = on ? ShowChargeAfter : 0f;
            if (on) a.pulsedFull = false;
        }

        private void Fire(Vector2 aim)
        {
            var duration = Mathf.Max(0.05f, Plugin.AzazelBeamSeconds.Value);
            // No new charge can start until the beam has ended and the refire delay has passed.
            busyUntil = Time.time + duration + Mathf.Max(0f, Plugin.AzazelRefireDelay.Value);
            // Each projectile beyond the first widens the beam, with the bonus capped at 40%.
            // Example: base 1, 0.1 per bullet and 3 projectiles gives 1 × (1 + min(0.4, 0.2)) =
            // 1.2.
            var width = Mathf.Max(0.1f, Plugin.AzazelBeamWidth.Value)
                * (1f + Mathf.Min(0.4f, Mathf.Max(0f, Plugin.AzazelWidthPerBullet.Value) * ExtraBullets(Gun)));
            // Called directly on the owner and sent through RPC to the others, so every client
            // spawns the beam from the same aim, width and duration.
            RPCA_Brimstone(player.playerID, aim.x, aim.y, width, duration);
            if (Players.Networked) NetworkingManager.RPC_Others(typeof(AzazelEffect), nameof(RPCA_Brimstone),
                                                               player.playerID, aim.x, aim.y, width, duration);
        }

        [UnboundRPC]
        public static void RPCA_Brimstone(int playerID, float ax, float ay, float width, float duration)
        {
            var owner = Players.ById(playerID);
            // A beam for a missing or dead owner is dropped.
            if (owner == null || owner.data == null || owner.data.dead) return;
            var azazel = owner.GetComponent<AzazelEffect>();
            // The beam ends the remote charge display on this client.
            if (azazel != null) { azazel.remoteCharging = false; azazel.remoteHeld = 0f; }
            var aim = new Vector2(ax, ay);
            // A zero-length aim falls back to pointing right, so Normalize never gets a zero
            // vector.
            if (aim.sqrMagnitude < 0.0001f) aim = Vector2.right;
            aim.Normalize();

            // Inner Eye fans the shot out into several beams, each with its own damage factor.
            if (owner.GetComponent<InnerEyeEffect>() != null)
            {
                // The beam count is clamped to 2–5, whatever the settings and copies add up to.
                var n = Mathf.Clamp(Plugin.InnerEyeBeams.Value
                                   + Plugin.InnerEyeBeamsPerCopy.Value * Stacking.Extra(owner, "The Inner Eye"), 2, 5);
                var spread = Mathf.Clamp(Plugin.InnerEyeSpread.Value, 0f, 60f);
                var damage = Mathf.Max(0f, Plugin.InnerEyeDamage.Value);
                for (var k = 0; k < n; k += 1)
                {
                    // The angles are spread evenly around the aim. Example: n=3 and spread 15
                    // gives -15, 0, 15, and n=4 gives -22.5, -7.5, 7.5, 22.5.
                    var angle = (k - (n - 1) * 0.5f) * spread;
                    var dir = (Vector2)(Quaternion.Euler(0f, 0f, angle) * (Vector3)aim);
                    // The last argument is false only for index n/2. That is the centre beam when
                    // n is odd, and the first beam past the centre when n is even.
                    BrimstoneBeam.Spawn(owner, dir.normalized, width, duration, damage, k != n / 2);
                }
                InnerEyeEffect.LogFirst(owner, n);
                return;
            }
            // Without Inner Eye the shot is one beam along the aim with damage factor 1.
            BrimstoneBeam.Spawn(owner, aim, width, duration, 1f, false);
        }

        /// <summary>
        /// Counts projectiles beyond the first, never below 0. A null gun gives 0.
        /// </summary>
        internal static int ExtraBullets(Gun g) { return g == null ? 0 : Mathf.Max(0, g.numberOfProjectiles - 1); }
        internal static float Range(Player p)
        {
            var g = p != null && p.data != null && p.data.weaponHandler != null ? p.data.weaponHandler.gun : null;
            // Projectile speed scales range within 0.75–1.5. Example: range 10 with speed 2 gives
            // 15.
            var speed = g != null ? Mathf.Clamp(g.projectileSpeed, 0.75f, 1.5f) : 1f;
            return Mathf.Max(0.5f, Plugin.AzazelBeamRange.Value) * speed;
        }

        /// <summary>Eye position: slightly above the player's centre, scaled with the player.</summary>
        internal static Vector2 Head(Player p)
        {
            // The absolute value keeps the eye above the centre even when the scale is flipped.
            var S = Mathf.Abs(p.transform.lossyScale.y);
            return (Vector2)p.transform.position + Vector2.up * 0.12f * S;
        }

        private Vector2 AimAny()
        {
            if (IsLocal) return AimOwner();
            var a = (Vector2)data.aimDirection;
            // On remote clients a near-zero aimDirection falls back to the gun's shoot direction,
            // and then to right.
            if (a.sqrMagnitude < 0.01f && boundGun != null && boundGun.shootPosition != null) a = boundGun.shootPosition.forward;
            return a.sqrMagnitude > 0.01f ? a.normalized : Vector2.right;
        }

        // ---- Local charge orb ------------------------------------------------
        private void ShowOrb(bool on)
        {
            if (orb != null) orb.enabled = on;
            if (orbHalo != null) orbHalo.enabled = on;
        }

        private void DrawOrb()
        {
            // The orb appears only after the announcement threshold and while BodyVisibility
            // reports the player visible.
            var showing = VisibleHeld >= ShowChargeAfter && BodyVisibility.Visible(player);
            // The sprites are created on first show. Unbind destroys them, so a later charge after
            // a rebind creates them again.
            if (showing && orb == null)
            {
                // A soft deep-red halo sits behind the blood-red orb.
                orbHalo = Fx.MakeSprite("MV_BrimstoneHalo", Visuals.GlowSprite, DeepRed, 26);
                orb = Fx.MakeSprite("MV_BrimstoneOrb", Visuals.GlowSprite, Blood, 27);
            }
            ShowOrb(showing);
            if (!showing || orb == null) return;

            // t is the charge fraction, and ready is treated as t ≥ 0.999 to absorb float error.
            var t = Mathf.Clamp01(VisibleHeld / ChargeTime);
            var ready = t >= 0.999f;
            var R = Players.Radius(player);
            var aim = AimAny();
            var at = Head(player) + aim * R * 0.8f;               // in front of the eye along the aim
            float size;
            {
                // Smoothstep easing. Example: t=0.5 gives u=0.5, so size 0.475, multiplied by
                // max(0.6, R/0.6), which is 1 for R=0.6.
                var u = t * t * (3f - 2f * t);
                size = Mathf.Lerp(0.2f, 0.75f, u) * Mathf.Max(0.6f, R / 0.6f);
                if (ready) size *= 1f + 0.12f * Mathf.Sin(Time.time * 36f);   // pulse once fully charged
            }

            orb.transform.position = new Vector3(at.x, at.y, 0);
            orb.transform.localScale = new Vector3(size, size, 1);
            orb.color = Color.Lerp(new Color(0.7f, 0.05f, 0.08f, 0.8f), new Color(1f, 0.35f, 0.3f, 1f), t);
            orbHalo.transform.position = orb.transform.position;
            // The halo is 2.2–2.5 times the orb size and wobbles faster once the charge is ready.
            var halo = size * (2.2f + 0.3f * Mathf.Sin(Time.time * (ready ? 28f : 10f)));
            orbHalo.transform.localScale = new Vector3(halo, halo, 1);
            orbHalo.color = new Color(DeepRed.r, DeepRed.g, DeepRed.b, Mathf.Lerp(0.15f, ready ? 0.6f : 0.35f, t));

            // Thin angry sparks drift off the orb as it builds
            sparkTimer -= Time.deltaTime;
            // Sparks spawn every 0.07 s while building and every 0.03 s once ready.
            if (sparkTimer <= 0f)
            {
                sparkTimer = ready ? 0.03f : 0.07f;
                // Each spark starts 1.6 orb-sizes out and is given a velocity pointing back toward
                // the orb centre.
                var off = at + Random.insideUnitCircle.normalized * size * 1.6f;
                Fx.Spark(off, (at - off) * 6f, 0.08f, new Color(1f, 0.2f, 0.2f, 0.9f), 0.15f, 26);
            }
            // The flash and ring play once per charge, guarded by pulsedFull.
            if (ready && !pulsedFull)
            {
                pulsedFull = true;
                Fx.Flash(at, 1.6f * size + 0.6f, new Color(1f, 0.4f, 0.35f, 0.9f), 0.16f);
                Fx.Ring(at, 0.2f, 1.8f * size + 0.5f, Blood, 0.22f);
            }
        }

        // ---- Render latch ----------------------------------------------------
        private void Bind(Gun g)
        {
            Unbind();
            boundGun = g;
            if (g == null) return;
            // The gun is registered even when no Spring child is found, so Suppresses applies to
            // it even if nothing is hidden.
            ByGun[g] = this;
            var spring = g.transform.Find("Spring");
            if (spring == null) return;
            foreach (var name in new[] { "Handle", "Barrel" })
            {
                var part = spring.Find(name);
                if (part == null) continue;
                // Inactive children are searched too, but only enabled renderers are switched off
                // and recorded.
                foreach (var r in part.GetComponentsInChildren<Renderer>(true))
                    if (r.enabled) { r.enabled = false; hidden.Add(r); }
                // Hide the matching drop-shadow polygons as well.
                foreach (var p in part.GetComponentsInChildren<SFPolygon>(true))
                    if (p.enabled) { p.enabled = false; hiddenShadows.Add(p); }
            }
        }

        private void Unbind()
        {
            foreach (var r in hidden) if (r != null) r.enabled = true;
            foreach (var p in hiddenShadows) if (p != null) p.enabled = true;
            hidden.Clear();
            hiddenShadows.Clear();
            AzazelEffect cur;
            // Removes the map entry only when it still belongs to this instance.
            if (boundGun != null && ByGun.TryGetValue(boundGun, out cur) && cur == this) ByGun.Remove(boundGun);
            boundGun = null;
            if (orb != null) Destroy(orb.gameObject);
            if (orbHalo != null) Destroy(orbHalo.gameObject);
            orb = null; orbHalo = null;
        }

        internal static bool Suppresses(Gun gun)
        {
            AzazelEffect e;
            // Only an active and enabled instance suppresses its gun. A disabled one still keeps
            // its gun's parts hidden until Unbind.
            return gun != null && ByGun.TryGetValue(gun, out e) && e != null && e.isActiveAndEnabled;
        }

        // ---- Brimstone flight ------------------------------------------------
        internal static void PrePhysics(CharacterData d, ref Vector2 v)
        {
            // Adjusts the velocity for one fixed step: reduced gravity, thrust while jump is held
            // up to a peak rise speed, faster descent when holding down, and a capped fall speed.
            var T = UnityEngine.Time.fixedDeltaTime * TimeHandler.timeScale;
            // With a zero time scale the step is skipped and the velocity is left unchanged.
            if (T <= 0f) return;
            var input = d.input;
            var down = input != null && input.direction.y < -0.5f;
            var up = input != null && !input.stunnedInput && !d.isStunned && input.jumpIsPressed;
            var peak = Mathf.Max(0f, Plugin.AzazelMaxRiseSpeed.Value);
            // Thrust applies only while jump is held without down and the upward speed is at most
            // the peak.
            var thrusting = up && !down && v.y <= peak + 0.01f;
            var baseGravity = Mathf.Clamp01(Plugin.AzazelGravityMultiplier.Value);
            var riseGravity = Mathf.Max(0f, Plugin.AzazelRiseGravity.Value);
            // Holding down, or rising without thrust, pulls the velocity down by riseGravity·T.
            // Otherwise an upward term 20·(1−multiplier)·T is added, which is zero at multiplier
            // 1. Example: multiplier 0.4 and T 0.02 gives +0.24.
            if (down || (v.y > 0f && !thrusting))
                v.y -= riseGravity * T;
            else
                v.y += 20f * (1f - baseGravity) * T;
            // Thrust never pushes the upward speed past the peak.
            if (thrusting && v.y < peak) v.y = Mathf.Min(peak, v.y + Mathf.Max(0f, Plugin.AzazelThrust.Value) * T);
            var cap = Mathf.Max(0.5f, Plugin.AzazelMaxFallSpeed.Value);
            // A fall faster than the cap is eased back toward it at 90 units/s. Holding down skips
            // the cap.
            if (!down && v.y < -cap) v.y = Mathf.MoveTowards(v.y, -cap, 90f * T);
        }
    }
}
