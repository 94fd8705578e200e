/*
 * Tracks when a player's Deja Vu is ready again as a timestamp. When Consume is called after a
 * bullet is picked off, it restarts the recharge, arms the owner's next shot through
 * EmpoweredShot.Arm and spawns a violet burst around the player. Every instance joins a static
 * registry in Awake and leaves it in OnDestroy, which lets RearmAll make every live copy ready at
 * once. Each frame, Update builds a star icon and a glow halo the first time it needs them, and
 * shows and animates them above the head only while the effect is ready, the player is in play and
 * the body is visible.
 */
namespace MultiverseCards.Kits
{
    using MultiverseCards;
    using MultiverseCards.Core;
    using System.Collections.Generic;
    using Debug = UnityEngine.Debug;
    using Object = UnityEngine.Object;

    // Precog Deja Vu — pick the bullet off and come back with your own next shot supercharged.
    // When it triggers it blows a violet shockwave and arms the owner's next shot to be an
    // Empowered One. The recharge shortens for every extra copy. A star icon above the head
    // shows when it is ready.
    public class DejaVuEffect : Technique
    {
        internal static readonly UnityEngine.Color Purple = new UnityEngine.Color(0.72f, 0.4f, 1f, 1f);
        /// <summary>
        /// Registry of live instances, shared by every instance; RearmAll walks it.
        /// </summary>
        private static readonly List<DejaVuEffect> All = new List<DejaVuEffect>();

        private readonly List<UnityEngine.Renderer> body = new List<UnityEngine.Renderer>();
        /// <summary>
        /// Time.time at which Deja Vu is ready again; 0 means it is ready immediately.
        /// </summary>
        private float readyAt;
        private UnityEngine.SpriteRenderer icon, halo;
        /// <summary>
        /// Grow-in factor from 0 to 1; it is reset to 0 while the icon is hidden, so the icon pops
        /// in again each time it reappears.
        /// </summary>
        private float pop;
        /// <summary>
        /// Time at which BodyVisible next rescans the sprite renderers.
        /// </summary>
        private float nextBodyScan;

        /// <summary>
        /// A missing or dead player is never ready, however much time has passed.
        /// </summary>
        internal bool Ready => data != null && !data.dead && UnityEngine.Time.time >= readyAt;

        /// <summary>
        /// The null check skips registry entries whose objects Unity has already destroyed.
        /// </summary>
        internal static void RearmAll() { foreach (DejaVuEffect d in All) if (d != null) d.readyAt = 0f; }

        protected override void Awake()
        {
            base.Awake();
            All.Add(this);
        }

        // A bullet was picked off: start the recharge, arm the empowered shot and play the effect.
        internal void Consume(UnityEngine.Vector2 bulletPos, UnityEngine.Vector2 bulletVel)
        {
            float recharge = Stacking.Reduce(Plugin.DejaVuRecharge.Value, Plugin.DejaVuRechargePerCopy.Value, Stacking.Extra(player, "Deja Vu"), 1f);
            // The recharge is at least 0.1 s, even when the stacking reduction takes it to zero or
            // below.
            readyAt = UnityEngine.Time.time + UnityEngine.Mathf.Max(0.1f, recharge);
            Util.Sfx.Play("phase", 0.9f, UnityEngine.Random.Range(0.95f, 1.08f));
            EmpoweredShot.Arm(player, Plugin.DejaVuShotMultiplier.Value, Plugin.DejaVuShotWindow.Value, Purple, "Deja Vu");

            UnityEngine.Vector2 pos = transform.position;
            float r = Util.Players.Radius(player);
            // If the bullet's speed is 0.1 or less, the code uses right instead of normalising a
            // near-zero vector.
            UnityEngine.Vector2 fwd = bulletVel.sqrMagnitude > 0.01f ? bulletVel.normalized : UnityEngine.Vector2.right;
            // fwd turned 90° counterclockwise, so the two glows sit 0.6·r on either side of the
            // bullet's line.
            UnityEngine.Vector2 side = new UnityEngine.Vector2(-fwd.y, fwd.x);
            UnityEngine.Color dim = new UnityEngine.Color(Purple.r, Purple.g, Purple.b, 0.55f);
            Fx.Spawn(Util.Visuals.GlowSprite, pos + side * r * 0.6f, 0f, r * 2.4f, r * 2.8f, dim, 0.35f, 13);
            Fx.Spawn(Util.Visuals.GlowSprite, pos - side * r * 0.6f, 0f, r * 2.4f, r * 2.8f, dim, 0.35f, 13);
            Fx.Flash(pos, r * 4f, new UnityEngine.Color(0.8f, 0.55f, 1f, 0.7f), 0.2f);
            Fx.Ring(pos, r * 1.5f, r * 5f, Purple, 0.3f);
            for (int i = 0; i < 4; i++)
                Fx.Star(bulletPos + UnityEngine.Random.insideUnitCircle * 0.4f, UnityEngine.Random.Range(0.3f, 0.55f), new UnityEngine.Color(0.85f, 0.65f, 1f, 1f), 0.35f);
        }

        private void Update()
        {
            if (data == null) return;
            bool show = Ready && data.isPlaying && BodyVisible();
            EnsureIcon();
            // No icon means nothing to draw.
            if (icon == null) return;
            icon.enabled = show;
            if (halo != null) halo.enabled = show;
            if (!show) { pop = 0f; return; }

            // pop rises 5 per second, so the icon reaches full size 0.2 s after it appears.
            pop = UnityEngine.Mathf.MoveTowards(pop, 1f, UnityEngine.Time.deltaTime * 5f);
            // Absolute value, so a player flipped on x still gets a positive size.
            float u = UnityEngine.Mathf.Abs(transform.lossyScale.x);
            // Size runs from 60% to 100% as pop grows, with a ±8% pulse; with u 1, pop 1 and sin 0
            // it is 0.45.
            float size = 0.45f * u * (0.6f + 0.4f * pop) * (1f + 0.08f * UnityEngine.Mathf.Sin(UnityEngine.Time.time * 4f));
            // The icon sits 1.25·u above the player and bobs by up to ±0.1.
            UnityEngine.Vector3 at = transform.position + UnityEngine.Vector3.up * (1.25f * u + 0.1f * UnityEngine.Mathf.Sin(UnityEngine.Time.time * 2.2f));
            icon.transform.position = at;
            icon.transform.localScale = new UnityEngine.Vector3(size, size, 1f);
            // The icon spins at 40° per second.
            icon.transform.rotation = UnityEngine.Quaternion.Euler(0f, 0f, UnityEngine.Time.time * 40f);
            if (halo != null)
            {
                halo.transform.position = at;
                halo.transform.localScale = new UnityEngine.Vector3(size * 2.2f, size * 2.2f, 1f);
            }
        }

        private void EnsureIcon()
        {
            if (icon != null) return;
            halo = Fx.MakeSprite("MV_DejaVuHalo", Util.Visuals.GlowSprite, new UnityEngine.Color(0.6f, 0.3f, 1f, 0.45f), 27);
            icon = Fx.MakeSprite("MV_DejaVuIcon", Util.Visuals.StarSprite, new UnityEngine.Color(0.85f, 0.6f, 1f, 1f), 28);
            icon.enabled = false;
            halo.enabled = false;
        }

        private bool BodyVisible()
        {
            // Rescans at most every 2 s, or at once while the cache is empty.
            if (UnityEngine.Time.time >= nextBodyScan || body.Count == 0)
            {
                nextBodyScan = UnityEngine.Time.time + 2f;
                List<UnityEngine.Renderer> rs = new List<UnityEngine.Renderer>();
                foreach (UnityEngine.SpriteRenderer sr in GetComponentsInChildren<UnityEngine.SpriteRenderer>(false))
                    if (sr != null && sr.enabled) rs.Add(sr);
                // The cache is replaced only when the scan found enabled renderers. When all of
                // them are disabled, the old list is kept, and the check below then reports the
                // body as hidden.
                if (rs.Count > 0) { body.Clear(); body.AddRange(rs); }
            }
            // With no renderers known, the body counts as visible.
            if (body.Count == 0) return true;
            foreach (UnityEngine.Renderer r in body)
                if (r != null && r.enabled && r.gameObject.activeInHierarchy) return true;
            return false;
        }

        private void OnDisable()
        {
            if (icon != null) icon.enabled = false;
            if (halo != null) halo.enabled = false;
        }

        private void OnDestroy()
        {
            // Leaving the registry keeps RearmAll from touching this instance; the icon and halo
            // objects are destroyed along with the effect.
            All.Remove(this);
            if (icon != null) Object.Destroy(icon.gameObject);
            if (halo != null) Object.Destroy(halo.gameObject);
        }
    }

    // Tracks the view ids of bullets phased by Deja Vu.
    public class DejaVuPhased : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// A set, so each view id is stored once.
        /// </summary>
        internal readonly HashSet<int> ViewIds = new HashSet<int>();
    }
}
