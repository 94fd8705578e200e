using UnityEngine;
using UnboundLib;
using UnboundLib.Networking;

namespace MultiverseCards.Kits
{
    // Portal Gun (block): tears a portal where the aim strikes within range -- the portal never
    // opens inside a wall. After a delay the rig steps through.
    public class PortalGunEffect : Core.BlockTechnique
    {
        internal static readonly Color PortalGreen = new Color(0.45f, 1f, 0.35f, 1f);

        protected override void OnBlock()
        {
            if (!IsLocal || !Alive) return;
            // The portal opens where the aim strikes within range.
            Vector2 aim = AimOwner();
            Vector2 from = transform.position;
            float radius = MultiverseCards.Util.Players.Radius(player);
            float range = Mathf.Max(0f, Plugin.PortalRange.Value + Plugin.PortalRangePerCopy.Value * Core.Stacking.Extra(player, "Portal Gun"));
            // Adds the rig's own radius so its body, not its centre, stops PortalWallGap short of
            // the wall.
            float gap = Mathf.Max(0f, Plugin.PortalWallGap.Value) + radius;   // keep the rig this far short of that wall
            // Dark Matter's portal wants to go FAR -- the map is only so wide: stretch the
            // cast by its own range bonus and finish it where it reaches the screen's edge.
            float dmBonus = Mathf.Max(0f, Plugin.DarkMatterExtraRange.Value);
            float cast, target;
            // Dark Matter ignores walls along the ray and clamps only to the map edge, inset by
            // radius plus 1.2.
            if (GetComponent<DarkMatterEffect>() != null)
            {
                range += dmBonus;
                target = DarkMatterEffect.InsideScreen(from, aim, range, radius + 1.2f);
            }
            else
            {
                cast = MultiverseCards.Core.Technique.CastTerrain(from, aim, range, out _);
                // A hit at 3 with gap 1 and range 10 gives target 2; a negative result is zeroed
                // next.
                target = cast < range ? cast - gap : range;          // a wall closer than range wins
            }
            // Zero means the portal opens at the rig's own position.
            target = Mathf.Max(0f, target);
            Vector2 to = from + aim * target;
            // backstop: never let the portal itself sit inside terrain
            while (target > 0f && MultiverseCards.Core.Technique.OverlapsTerrain(to, radius * 0.9f))
            { target = Mathf.Max(0f, target - 0.25f); to = from + aim * target; }
            // Positions are sent already resolved, so every peer plays the same endpoints instead
            // of recasting.
            RPCA_Portal(player.playerID, from.x, from.y, to.x, to.y);
            if (MultiverseCards.Util.Players.Networked)
                NetworkingManager.RPC_Others(typeof(PortalGunEffect), nameof(RPCA_Portal),
                    player.playerID, from.x, from.y, to.x, to.y);
        }

        [UnboundRPC]
        public static void RPCA_Portal(int playerID, float fx, float fy, float tx, float ty)
        {
            var p = MultiverseCards.Util.Players.ById(playerID);
            if (p == null) return;
            Vector2 from = new Vector2(fx, fy), to = new Vector2(tx, ty);
            float radius = MultiverseCards.Util.Players.Radius(p);
            Sprite ring = MultiverseCards.Core.Fx.Sprite("portal", 0.5f, 0.5f);
            // Without a "portal" sprite it falls back to a glow tinted green; a real sprite keeps
            // its own colours.
            Sprite spokes = ring ?? Util.Visuals.GlowSprite;
            Color ringColor = ring != null ? Color.white : PortalGreen;
            Util.Sfx.Play("portal", 0.9f, Random.Range(0.95f, 1.08f));
            Core.Fx.Spinner(spokes, from, radius * 3.2f, ringColor, 0.55f, 420f);
            Core.Fx.Flash(from, 1.4f, new Color(0.6f, 1f, 0.5f, 0.7f), 0.15f);
            var gate = p.GetComponent<ChronoGateEffect>();
            // Chrono Gate still gets its Open call before the early return below, even when there
            // is nowhere to go.
            if (gate != null) gate.Open(from, to);
            // Under 0.5 units of travel the warp is skipped and no Dark Matter blast happens.
            if ((to - from).sqrMagnitude < 0.25f) return;            // nowhere to go (aimed into a wall)
            Core.Fx.Beam(from, to, 0.16f, new Color(0.55f, 1f, 0.45f, 0.85f), 0.14f);
            Core.Fx.Spinner(spokes, to, radius * 3.6f, ringColor, 0.6f, 420f);
            bool blast = p.GetComponent<DarkMatterEffect>() != null;
            if (blast) Core.Fx.Spinner(Util.Visuals.GlowSprite, to, radius * 4.4f, DarkMatterEffect.Violet, 0.6f, -300f, 15);

            // After a short beat the rig steps through.
            var warp = new GameObject("MV_PortalWarp").AddComponent<PortalWarp>();
            // Every peer spawns its own PortalWarp; Arrive limits the damage to the owner's copy.
            warp.Init(p, to, Mathf.Max(0f, Plugin.PortalDelay.Value), blast);
        }
    }

    // After the delay, moves the rig to the portal's far end.
    // If the owner is gone or dead by then, it just fizzles.
    public class PortalWarp : MonoBehaviour
    {
        private Player target;
        private Vector2 to;
        private float delay, age;

        internal void Init(Player p, Vector2 dest, float wait, bool darkMatter = false)
        { target = p; to = dest; delay = wait; blast = darkMatter; }
        private bool blast;

        private void Update()
        {
            age += Time.deltaTime;
            if (age < delay) return;
            // Checked at landing time, since the owner may die or leave during the delay; the warp
            // object is destroyed either way.
            if (target != null && target.data != null && !target.data.dead && target.gameObject.activeInHierarchy)
            {
                Core.Warp.MoveTo(target, to);
                Core.Fx.Flash(to, 2f, new Color(0.6f, 1f, 0.5f, 0.8f), 0.2f);
                for (int i = 0; i < 6; i++)
                    Core.Fx.Drift(Util.Visuals.DotSprite, to,
                        Random.insideUnitCircle.normalized * Random.Range(3f, 6f), Random.Range(0.12f, 0.22f),
                        PortalGunEffect.PortalGreen, 0.4f, 0f, 15);
                if (blast) DarkMatterEffect.Arrive(target, to);   // the singularity's crush, on arrival
            }
            Destroy(gameObject);
        }
    }
}
