using UnityEngine;
using UnboundLib;
using UnboundLib.Networking;

namespace MultiverseCards.Kits
{
    // Dark Matter: portals reach farther, out to the playfield's edge, and on arrival a blast
    // damages and launches nearby enemies.
    public class DarkMatterEffect : MonoBehaviour
    {
        internal static readonly Color Violet = new Color(0.62f, 0.3f, 1f, 1f);

        // The portal tears where the aim points, at `range`, finishing where that ray crosses the
        // playfield's edge (Core.MapBounds), inset by `margin`.
        internal static float InsideScreen(Vector2 origin, Vector2 dir, float range, float margin)
        {
            Rect b = MultiverseCards.Core.MapBounds.Get();
            float minX = b.xMin + margin, maxX = b.xMax - margin, minY = b.yMin + margin, maxY = b.yMax - margin;
            float t = range;
            // Smallest distance to an inset edge along each moving axis; axes with near-zero
            // direction are skipped to avoid dividing by zero.
            if (dir.x > 0.0001f) t = Mathf.Min(t, (maxX - origin.x) / dir.x);
            else if (dir.x < -0.0001f) t = Mathf.Min(t, (minX - origin.x) / dir.x);
            if (dir.y > 0.0001f) t = Mathf.Min(t, (maxY - origin.y) / dir.y);
            else if (dir.y < -0.0001f) t = Mathf.Min(t, (minY - origin.y) / dir.y);
            // Clamped to zero when the origin already lies outside the inset bounds.
            return Mathf.Clamp(t, 0f, range);
        }
        private static bool loggedFirst;

        // Run on every peer when the rig lands. The visuals are catch-all (garbage FX can't throw);
        // the area blast is the owner's -- its per-target hits replicate --
        // and the log line confirms the arrival handler is live.
        internal static void Arrive(Player p, Vector2 at)
        {
            if (p == null) return;
            float R = Mathf.Max(0.5f, Plugin.DarkMatterRadius.Value);
            try
            {
                Util.Sfx.Play("darkmatter", 0.95f, Random.Range(0.95f, 1.05f));
                Core.Fx.Shake(Vector2.up * 1.3f);
                Core.Fx.Flash(at, R * 2.2f, new Color(0.85f, 0.7f, 1f, 0.9f), 0.18f);
                Core.Fx.Flash(at, R * 1.4f, new Color(0.2f, 0.02f, 0.35f, 0.85f), 0.4f);
                Core.Fx.Ring(at, 0.4f, R * 2f, Violet, 0.3f);
                Core.Fx.Ring(at, R * 2.2f, 0.3f, new Color(0.45f, 1f, 0.35f, 0.8f), 0.35f);
                Core.Fx.Sparks(at, Vector2.up, 360f, 16, 6f, 16f, new Color(0.75f, 0.45f, 1f, 1f), 0.45f);
                for (int i = 0; i < 5; i++)
                    Core.Fx.Drift(Util.Visuals.GlowSprite, at + Random.insideUnitCircle * 0.5f,
                        Random.insideUnitCircle.normalized * Random.Range(1.5f, 3.5f),
                        Random.Range(0.8f, 1.3f), new Color(0.12f, 0.02f, 0.2f, 0.6f),
                        Random.Range(0.6f, 0.9f), 0f, 13);
            }
            catch (System.Exception e)
            {
                Plugin.Log?.LogWarning("Dark Matter FX: " + e.Message);
            }

            // The crush -- damage/launch are real synced effects, so only the owner's copy applies them.
            if (!MultiverseCards.Util.Players.IsLocal(p.data) || PlayerManager.instance == null) return;
            // Logs once per session on the owner's client.
            if (!loggedFirst) { loggedFirst = true; Plugin.Log?.LogInfo("Dark Matter: first blast at " + at + "."); }
            float edge = Mathf.Clamp01(Plugin.DarkMatterEdge.Value);
            foreach (Player q in PlayerManager.instance.players)
            {
                // Friendly fire is excluded by team, so teammates are spared along with the owner.
                if (q == null || q == p || q.data == null || q.data.dead || q.teamID == p.teamID || !q.gameObject.activeInHierarchy) continue;
                Vector2 d = (Vector2)q.transform.position - at;
                float dist = d.magnitude;
                // Only half the target's radius counts, so the reach is tighter than Schwifty's.
                if (dist > R + MultiverseCards.Util.Players.Radius(q) * 0.5f) continue;
                // Falloff scales both damage and launch, from full at the centre to `edge` at R.
                float falloff = Mathf.Lerp(1f, edge, Mathf.Clamp01(dist / R));
                Vector2 dir = ((dist > 0.05f ? d / dist : Vector2.up) + Vector2.up * 0.35f).normalized;
                Core.Technique.HitAnyone(q, p, dir, Mathf.Max(0f, Plugin.DarkMatterDamage.Value) * Core.Stacking.Copies(p, "Dark Matter") * falloff, 0f, 0.3f);
                Core.Launch.Send(q, dir * Mathf.Max(0f, Plugin.DarkMatterLaunch.Value) * falloff, 0.5f);
            }
        }
    }
}
