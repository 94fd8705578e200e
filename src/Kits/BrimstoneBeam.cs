using UnityEngine;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// One Brimstone lance: a glowing strip from the head out to the first wall, damaging every opponent in it over its lifetime.
    /// Runs on every machine (visuals, aim, wall and bullet erasure); the owner also deals the ticks.
    /// </summary>
    public class BrimstoneBeam : MonoBehaviour
    {
        private Player owner;
        private Vector2 dir;
        private float width;
        private float duration;
        private float age;
        private float phase;
        private bool isOwner;

        private int ticksDone;
        private int ticks;
        private float dmgPerTick;
        private float knockPerTick;

        // styled strips from the art files (placeholders when they are missing)
        private SpriteRenderer glow;
        private SpriteRenderer core;
        private SpriteRenderer hot;
        private SpriteRenderer mouth, impact; // the glow sprite pasted across the head and at the landing point
        private bool glowVertical, coreVertical, glowArt, coreArt;

        private const float Fade = 0.16f;
        private const float GlowScale = 1.8f;

        /// <summary>The lance's sound starts a third of the way into its file.</summary>
        private const float BrimstoneRoarAt = 0.33f;

        private static readonly Color BulletPoof = new Color(1f, 0.3f, 0.3f, 0.8f);

        internal static void Spawn(Player p, Vector2 dir, float width, float duration, float damageScale = 1f, bool quiet = false)
        {
            var beam = new GameObject("MV_Brimstone").AddComponent<BrimstoneBeam>();
            beam.owner = p;
            beam.dir = dir;
            beam.width = width;
            beam.duration = duration;
            beam.phase = Random.value * 10f;
            beam.isOwner = Util.Players.IsLocal(p.data);
            // Clamped to 1..20, so the per-tick division below never divides by zero and a bad
            // setting cannot flood a beam with ticks.
            beam.ticks = Mathf.Clamp(Plugin.AzazelBeamTicks.Value, 1, 20);
            // Damage and knockback are only worked out on the owner's machine, since only the
            // owner deals ticks; elsewhere they stay zero.
            if (beam.isOwner)
            {
                var gun = p.data.weaponHandler != null ? p.data.weaponHandler.gun : null;
                // the lance scales with the gun's damage and demon form; extra bullets add at most double
                var bulletBoost = 1f + Mathf.Min(1f, Mathf.Max(0f, Plugin.AzazelDamagePerBullet.Value) * AzazelEffect.ExtraBullets(gun));
                // Negative settings and a negative damageScale are floored at zero, so the lance
                // can never heal. Example: 30 base, gun scale 1.5, form 1, boost 1.5, scale 1
                // gives 67.5, or 13.5 per tick at 5 ticks.
                var total = Mathf.Max(0f, Plugin.AzazelBeamDamage.Value) * Core.Technique.DamageScale(gun) * DemonFormEffect.Multiplier(p) * bulletBoost * Mathf.Max(0f, damageScale);
                // The total is split evenly, so the tick count changes the pacing but not the
                // damage dealt over a full beam.
                beam.dmgPerTick = total / beam.ticks;
                beam.knockPerTick = Mathf.Max(0f, Plugin.AzazelBeamKnockback.Value) / beam.ticks;
            }
            beam.Build();

            if (quiet) return; // a quiet beam skips the sound and the flash
            var head = AzazelEffect.Head(p);
            Util.Sfx.Play("brimstone", 1f, UnityEngine.Random.Range(0.95f, 1.05f), BrimstoneRoarAt);
            // a brief bright flash only - the strip itself is the beam
            Core.Fx.Flash(head + dir * 0.4f, GlowScale + width * 2f, new Color(1f, 0.3f, 0.25f, 0.95f), Fade);
            Core.Fx.Ring(head + dir * 0.4f, 0.2f, 1.4f + width * 3f, AzazelEffect.Blood, 0.25f);
            Core.Fx.Shake(dir * 1.1f);
        }

        private void Build()
        {
            // art strips when present, flat sprites otherwise
            var glowSprite = Core.Fx.StripSprite("brimstone_glow", out glowVertical);
            var coreSprite = Core.Fx.StripSprite("brimstone_core", out coreVertical);
            glowArt = glowSprite != null;
            coreArt = coreSprite != null;
            glow = Core.Fx.MakeSprite("MV_BrimGlow", glowSprite ?? Core.Fx.BeamSprite, Color.white, 15);
            core = Core.Fx.MakeSprite("MV_BrimCore", coreSprite ?? Core.Fx.BeamSprite, Color.white, 16);
            hot = Core.Fx.MakeSprite("MV_BrimHot", Core.Fx.BeamSprite, Color.white, 17);
            // the head's glow rides the start of the beam (the sprite is round, so no direction needed); the landing
            // point's rides the end. One object each, retargeted in place like the strips.
            mouth = Core.Fx.MakeSprite("MV_BrimMouth", Util.Visuals.GlowSprite, Color.white, 18);
            impact = Core.Fx.MakeSprite("MV_BrimImpact", Util.Visuals.GlowSprite, Color.white, 18);
            Apply(first: true);
        }

        // Every frame: age the beam, drop it once the owner is gone or it has faded out, otherwise redraw it.
        private void Update()
        {
            age += Time.deltaTime;
            // The beam outlives its duration by Fade so the strips can fade out; it also dies at
            // once with its owner, even mid-tick.
            if (owner == null || owner.data == null || owner.data.dead || !owner.gameObject.activeInHierarchy || age >= duration + Fade)
            {
                Destroy(gameObject);
                return;
            }
            Apply(first: false);
        }

        private void Apply(bool first)
        {
            var radius = Util.Players.Radius(owner);
            var head = AzazelEffect.Head(owner);
            var range = AzazelEffect.Range(owner);
            // how far this beam actually reaches (walls, world bounds), up to that full range
            float length = Core.Technique.CastTerrain(head, dir, range, out var surface);
            // the strips start clear of the shooter's body
            var start = head + dir * Mathf.Min(length, radius * 0.55f);
            var end = head + dir * length;

            // Bullets are erased and ticks dealt only while live; during the fade tail the beam is
            // purely visual.
            var live = age <= duration;
            if (live)
            {
                // The erase capsule starts at the head rather than the strips' start, so bullets
                // right at the shooter are caught too.
                Core.Bullets.EraseInCapsule(head, end, HitHalfWidth + 0.2f, owner, BulletPoof);
                if (isOwner) DoTicks(head, end);
            }

            // life is 1 while live and falls linearly to 0 across Fade; at age = duration + Fade/2
            // it is 0.5.
            var life = live ? 1f : Mathf.Clamp01(1f - (age - duration) / Fade);
            var sharp = life * life * (3f - 2f * life); // smoothstep
            // The first frame opens at 35% so the beam shows at once; age/0.05 then reaches full
            // width in 0.05 s.
            var grow = first ? 0.35f : Mathf.Clamp01(age / 0.05f); // opens in about a frame
            var flicker = 1f + 0.08f * Mathf.Sin((age + phase) * 70f) + 0.05f * Mathf.Sin((age + phase) * 163f);
            var w = width * Mathf.Lerp(0.35f, 1f, grow);
            Place(glow, glowVertical, start, end, w * GlowScale * Mathf.Lerp(0.6f, 1f, sharp) * flicker,
                glowArt ? new Color(1f, 1f, 1f, 0.85f * life) : new Color(0.75f, 0.03f, 0.05f, 0.5f * life));
            Place(core, coreVertical, start, end, w * 1.05f * sharp * flicker,
                coreArt ? new Color(1f, 1f, 1f, life) : new Color(0.95f, 0.12f, 0.12f, 0.95f * life));
            // a brighter whisper down the middle, so it reads as a charge and not a painted block
            Place(hot, false, start, end, w * 0.3f * sharp * (2f - flicker), new Color(1f, 0.75f, 0.7f, 0.9f * life));

            // a round glow on the head: the flat ends of the strips left the emitter looking like a button
            if (mouth != null)
            {
                var m = w * 2.2f * flicker;
                mouth.transform.position = new Vector3(start.x, start.y, 0f);
                mouth.transform.localScale = new Vector3(m, m, 1f);
                mouth.color = new Color(1f, 0.25f, 0.2f, 0.8f * life);
            }
            // and one at the far end, brightest against a wall: the beam reads as dying there
            bool walled = length < range - 0.01f;
            if (impact != null)
            {
                var m = w * (walled ? 3f : 1.6f) * (1f + 0.15f * Mathf.Sin(age * 50f));
                impact.transform.position = new Vector3(end.x, end.y, 0f);
                impact.transform.localScale = new Vector3(m, m, 1f);
                impact.color = new Color(1f, 0.2f, 0.15f, (walled ? 0.85f : 0.4f) * life);
            }

            // burning bits that fly off the beam: a few at the strike point for the landing, a trickle down its length while it lives
            sparkTimer -= Time.deltaTime;
            // A spark burst at most every 0.035 s, whatever the frame rate; none during the fade.
            if (live && sparkTimer <= 0f)
            {
                sparkTimer = 0.035f;
                if (walled) Core.Fx.Sparks(end, -dir, 140f, 2, 5f, 12f, new Color(0.85f, 0.05f, 0.08f, 1f), 0.30f, 0.14f);
                var p = Vector2.Lerp(start, end, Random.value);
                var side = new Vector2(-dir.y, dir.x) * Random.Range(-0.4f, 0.4f) * w;
                Core.Fx.Spark(p + side, new Vector2(Random.Range(-1f, 1f), -Random.Range(2f, 6f)), 0.09f, new Color(0.7f, 0.02f, 0.05f, 0.9f), 0.35f, 14);
            }
        }

        private float sparkTimer;

        private void DoTicks(Vector2 head, Vector2 end)
        {
            // Tick k fires once age reaches k * duration/ticks, so tick 0 fires on the first frame
            // and the last at (ticks-1)/ticks of the duration.
            var interval = duration / ticks;
            // The loop catches up: one long frame can deal several ticks at once, but never more
            // than ticks in total.
            while (ticksDone < ticks && age >= ticksDone * interval)
            {
                ticksDone++;
                // A tick is still counted when there is no player manager, so a missing manager
                // skips damage rather than holding it back.
                if (PlayerManager.instance == null) continue;
                foreach (var t in PlayerManager.instance.players)
                {
                    // Teammates, the owner and dead players are skipped; the beam only hurts
                    // opponents.
                    if (t == null || t == owner || t.data == null || t.data.dead || t.teamID == owner.teamID) continue;
                    // Hit width matches the erase width without its 0.2 margin, plus 80% of the
                    // target's radius.
                    if (Core.Bullets.DistanceToSegment(t.transform.position, head, end) > HitHalfWidth + Util.Players.Radius(t) * 0.8f) continue;
                    Core.Technique.HitAnyone(t, owner, dir, dmgPerTick, knockPerTick, 0.2f);
                }
            }
        }

        /// <summary>
        /// Half the glow strip's drawn width at full size, ignoring grow and flicker.
        /// </summary>
        private float HitHalfWidth => width * GlowScale * 0.5f;

        private static void Place(SpriteRenderer sr, bool vertical, Vector2 a, Vector2 b, float w, Color c)
        {
            if (sr == null) return;
            // The width is kept above zero so a fully faded strip never gets a zero scale.
            Core.Fx.PlaceStrip(sr, vertical, a, b, Mathf.Max(0.001f, w));
            sr.color = c;
        }

        private void OnDestroy()
        {
            // The sprites are their own objects, not children of the beam, so they are destroyed
            // here or they would stay in the scene.
            foreach (var sr in new[] { glow, core, hot, mouth, impact })
                if (sr != null) Destroy(sr.gameObject);
        }
    }
}
