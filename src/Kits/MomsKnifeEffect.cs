using System.Collections.Generic;
using UnityEngine;
using UnboundLib;
using UnboundLib.Networking;
using MultiverseCards.Util;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// Mom's Knife: press block and a knife flies forward to its range, then comes flying home to the thrower.
    /// It cuts each opponent once on the way out and once on the way back, and erases bullets it passes.
    /// The blade while thrown is the knife art when present, else a steel placeholder strip turned to its heading
    /// (MomsKnifeThrow).
    /// </summary>
    public class MomsKnifeEffect : Core.BlockTechnique
    {
        /// <summary>The placeholder blade's tint.</summary>
        internal static readonly Color Steel = new Color(0.9f, 0.93f, 1f, 1f);

        private static bool loggedFirst;
        private float readyAt;
        private int throws;

        protected override void OnBlock()
        {
            // Cooldown, liveness and locality are checked only on the thrower; others just replay
            // the RPC.
            if (!IsLocal || !Alive || Time.time < readyAt || HellpodDrop.IsHolding(player)) return;
            // The cooldown is floored at 0.1 s, so a zero or negative setting cannot allow a throw
            // every frame.
            readyAt = Time.time + Mathf.Max(0.1f, Plugin.KnifeCooldown.Value);

            var aim = AimOwner();
            var at = (Vector2)transform.position;
            throws++;
            // Gun damage scaling is limited to 0.5x..3x, so extreme gun builds move the knife only
            // within that band.
            float cutDamage = Mathf.Max(0f, Plugin.KnifeDamage.Value) * Mathf.Clamp(Core.Technique.DamageScale(Gun), 0.5f, 3f);

            // Run locally and sent to the others with the same arguments, so every machine spawns
            // a matching knife.
            RPCA_Knife(player.playerID, throws, at.x, at.y, aim.x, aim.y, cutDamage);
            if (Players.Networked)
                NetworkingManager.RPC_Others(typeof(MomsKnifeEffect), nameof(RPCA_Knife),
                    player.playerID, throws, at.x, at.y, aim.x, aim.y, cutDamage);

            if (!loggedFirst)
            {
                loggedFirst = true;
                Plugin.Log?.LogInfo($"Mom's Knife: first throw ({cutDamage:0} dmg per cut, range {Plugin.KnifeRange.Value:0.#}).");
            }
        }

        [UnboundLib.Networking.UnboundRPC]
        public static void RPCA_Knife(int ownerID, int throwId, float x, float y, float dx, float dy, float damage)
        {
            var owner = Players.ById(ownerID);
            if (owner == null) return;
            var dir = new Vector2(dx, dy);
            // A near-zero aim would not normalize; it is thrown to the right instead.
            if (dir.sqrMagnitude < 0.0001f) dir = Vector2.right;
            // Only the thrower's copy deals cuts; the others draw it and erase bullets.
            MomsKnifeThrow.Spawn(owner, new Vector2(x, y), dir.normalized, damage, Players.IsLocal(owner.data));
            Sfx.Play("knife", 0.85f, Random.Range(0.95f, 1.06f));
        }

        [UnboundLib.Networking.UnboundRPC]
        public static void RPCA_KnifeHit(float x, float y, float dx, float dy)
        {
            // everyone who can see the knife in that spot: the nick, the sparks, one clink
            var at = new Vector2(x, y);
            Core.Fx.Flash(at, 2f, new Color(1f, 0.85f, 0.85f, 0.9f), 0.14f);
            Core.Fx.Sparks(at, new Vector2(dx, dy), 90f, 10, 5f, 13f, new Color(0.85f, 0.08f, 0.12f, 1f), 0.40f, 0.14f);
            Core.Fx.Sparks(at, new Vector2(dx, dy), 60f, 5, 6f, 12f, Color.white, 0.25f, 0.10f);
            Sfx.Play("knife", 0.55f, 1.35f);
        }
    }

    /// <summary>One thrown knife: a blade forward across a segment, then flown back to its thrower.
    /// A missing art file leaves a visible placeholder.</summary>
    public class MomsKnifeThrow : MonoBehaviour
    {
        private Player owner;
        private bool isOwner, returning;
        private Vector2 pos, dir, start;
        private float damage, range, speed;
        private float age, travelled;
        private SpriteRenderer blade, glow;
        /// <summary>
        /// Separate sets per leg, so each opponent can be cut at most once going out and once
        /// coming back.
        /// </summary>
        private readonly HashSet<int> hitOut = new HashSet<int>();
        private readonly HashSet<int> hitBack = new HashSet<int>();

        internal static void Spawn(Player owner, Vector2 at, Vector2 dir, float damage, bool isOwner)
        {
            var k = new GameObject("MV_MomsKnife").AddComponent<MomsKnifeThrow>();
            k.owner = owner; k.isOwner = isOwner;
            k.pos = k.start = at; k.dir = dir; k.damage = damage;
            k.range = Mathf.Max(1f, Plugin.KnifeRange.Value);
            k.speed = Mathf.Max(5f, Plugin.KnifeSpeed.Value);

            var art = Core.Fx.Sprite("knife", 0.5f, 0.5f);
            k.blade = Core.Fx.MakeSprite("MV_MomsKnifeBlade", art ?? Core.Fx.BeamSprite,
                art != null ? Color.white : MomsKnifeEffect.Steel, 22);
            k.glow = Core.Fx.MakeSprite("MV_MomsKnifeGlow", Util.Visuals.GlowSprite,
                new Color(1f, 0.8f, 0.8f, 0.35f), 21);
            // Registered in All so ClearAll can remove knives still in flight.
            All.Add(k);
            k.Draw(dir);
        }

        internal static void ClearAll()
        {
            foreach (var k in All.ToArray())
                if (k != null) Destroy(k.gameObject);
            All.Clear();
        }

        /// <summary>
        /// Blade length from the settings.
        /// </summary>
        private static float Length => Mathf.Clamp(Plugin.KnifeLength.Value, 0.8f, 6f);

        private static float HalfWidth => Length * 0.14f;

        private void Update()
        {
            float dt = Time.deltaTime;
            age += dt;

            Vector2 prev = pos, heading = dir;
            bool back = returning;
            if (!returning)
            {
                float step = speed * dt;
                pos += dir * step;
                travelled += step;
                // Range counts path length, so the turn happens on the frame the step crosses it,
                // with up to one step of overshoot.
                if (travelled >= range) returning = true;
            }
            else
            {
                // Flies home to the thrower, or to the throw point if the thrower is gone or
                // inactive.
                var home = owner != null && owner.gameObject.activeInHierarchy ? (Vector2)owner.transform.position : start;
                var to = home - pos;
                float dist = to.magnitude;
                // The return is 15% faster than the throw.
                float step = speed * 1.15f * dt;
                // Caught when within 0.6 or one step, so it cannot overshoot and bounce; the 4 s
                // age cap ends a knife chasing a fast owner.
                if (dist <= Mathf.Max(0.6f, step) || age > 4f)
                {
                    Core.Fx.Flash(home, 1.4f, new Color(1f, 1f, 1f, 0.6f), 0.12f);
                    Destroy(gameObject);
                    return;
                }
                heading = to / dist;
                pos += heading * step;
            }

            Draw(heading);
            if (owner != null) Core.Bullets.EraseInCapsule(prev, pos, HalfWidth + 0.25f, owner, Poof);

            if (isOwner) Cut(prev, pos, heading, back);

            // a brightening whisper trail so the blade reads as moving, not as a sticker
            trailTimer -= dt;
            if (trailTimer <= 0f)
            {
                trailTimer = 0.03f;
                Core.Fx.Spawn(Util.Visuals.GlowSprite, pos - heading * Length * 0.3f,
                    0f, HalfWidth * 3f, HalfWidth, new Color(1f, 0.85f, 0.85f, 0.45f), 0.18f, 20);
            }
        }

        private float trailTimer;

        private void Draw(Vector2 heading)
        {
            float angle = Mathf.Atan2(heading.y, heading.x) * Mathf.Rad2Deg;
            blade.transform.position = new Vector3(pos.x, pos.y, 0f);
            blade.transform.rotation = Quaternion.Euler(0f, 0f, angle);
            // drawn art keeps its proportions; the placeholder strip is stretched into a thin blade
            bool art = blade.sprite != Core.Fx.BeamSprite;
            blade.transform.localScale = art ? new Vector3(Length, Length, 1f) : new Vector3(Length, HalfWidth * 2f, 1f);

            glow.transform.position = blade.transform.position;
            float gs = Length * 0.9f * (1f + 0.1f * Mathf.Sin(age * 40f));
            glow.transform.localScale = new Vector3(gs, gs * 0.45f, 1f);
            glow.transform.rotation = blade.transform.rotation;
        }

        private void Cut(Vector2 prev, Vector2 cur, Vector2 heading, bool back)
        {
            if (PlayerManager.instance == null || owner == null) return;

            var hits = back ? hitBack : hitOut;
            // The blade spans half a length either side of its position: the hurt test covers its sweep this frame,
            // so a target the knife passes reads as struck when the blade is in him.
            var tipStart = prev + heading * Length * 0.5f;
            var tipEnd = cur + heading * Length * 0.5f;
            foreach (var t in PlayerManager.instance.players)
            {
                if (t == null || t == owner || t.data == null || t.data.dead || t.teamID == owner.teamID)
                    continue;
                if (!t.gameObject.activeInHierarchy || hits.Contains(t.playerID)) continue;
                var tp = (Vector2)t.transform.position;
                float reach = HalfWidth + Players.Radius(t) * 0.8f;
                // Two tests: the whole blade's sweep from last tail to current tip, and the tip's
                // own path, so a fast frame cannot step past a target.
                if (Core.Bullets.DistanceToSegment(tp, prev - heading * Length * 0.5f, tipEnd) > reach
                    && Core.Bullets.DistanceToSegment(tp, tipStart, tipEnd) > reach) continue;
                // The target is marked before the block check, so a blocked cut still uses up this
                // leg.
                hits.Add(t.playerID);

                // a blocking target still counts as cut for this leg; it only takes nothing
                if (t.data.block == null || !t.data.block.IsBlocking())
                {
                    var kick = (heading + Vector2.up * 0.3f).normalized;
                    Core.Technique.HitAnyone(t, owner, heading, damage, 0f, 0.3f);
                    Core.Launch.Send(t, kick * Mathf.Max(0f, Plugin.KnifeLaunch.Value), 0.3f);

                    // Called directly here as well as sent to the others, so the thrower sees the
                    // hit effects too.
                    MomsKnifeEffect.RPCA_KnifeHit(tp.x, tp.y, heading.x, heading.y);
                    if (Players.Networked)
                        NetworkingManager.RPC_Others(typeof(MomsKnifeEffect), nameof(MomsKnifeEffect.RPCA_KnifeHit),
                            tp.x, tp.y, heading.x, heading.y);
                }
            }
        }

        private void OnDestroy()
        {
            // Dropped from All however the knife ends, so ClearAll never touches a destroyed
            // knife.
            All.Remove(this);
            if (blade != null) Destroy(blade.gameObject);
            if (glow != null) Destroy(glow.gameObject);
        }

        private static readonly List<MomsKnifeThrow> All = new List<MomsKnifeThrow>();
        private static readonly Color Poof = new Color(1f, 0.9f, 0.9f, 0.8f);
    }
}
