using UnityEngine;
using HarmonyLib;
namespace MultiverseCards.Core
{
    /// <summary>
    /// Tells whether a player's body can be seen right now, so mod visuals and effects can follow it:
    /// a dead, inactive or hidden player reads as not visible.
    /// </summary>
    public class BodyVisibility : MonoBehaviour
    {
        /// <summary>
        /// Found by name on first use; may be null until the player's art is built.
        /// </summary>
        private UnityEngine.Transform art;
        /// <summary>The part of the art this player's own size comes from — the silhouette, never an outline.</summary>
        private Renderer body;
        private float nextSearch;
        /// <summary>
        /// Returned during the quarter-second wait when there is no body renderer to look at.
        /// </summary>
        private bool lastResult = true;
        /// <summary>Can this player be seen right now?</summary>
        internal static bool Visible(Player p)
        {
            if (p == null || p.data == null || p.data.dead || !p.gameObject.activeInHierarchy) return false;
            // The component is added on first ask, so any player can be checked.
            return (p.GetComponent<BodyVisibility>() ?? p.gameObject.AddComponent<BodyVisibility>()).Check();
        }
        /// <summary>The renderer the Art is sized by, found the same way Visible finds it.</summary>
        internal static Renderer BodyRenderer(Player p)
        {
            if (p == null) return null;
            // Runs Check first so the renderer returned is fresh.
            BodyVisibility bv = p.GetComponent<BodyVisibility>() ?? p.gameObject.AddComponent<BodyVisibility>();
            bv.Check();
            return bv.body;
        }
        /// <summary>Whether the Art and its body renderer are showing; searches again at most every quarter second.</summary>
        private bool Check()
        {
            if (art == null) art = transform.Find("Art");
            if (art == null) return true;                 // not built yet — nothing to claim against
            if (!art.gameObject.activeInHierarchy) return false;
            if (body != null && body.gameObject.activeInHierarchy)
            {
                if (body.enabled) { lastResult = true; return true; }
                // The body is disabled: between searches it reads as hidden, after which a search
                // may find another enabled body.
                if (Time.unscaledTime < nextSearch) { lastResult = false; return false; }
                nextSearch = Time.unscaledTime + 0.25f;
                Renderer found = Find(out _);
                if (found != null) body = found;
                lastResult = found != null;
                return lastResult;
            }
            body = null;
            if (Time.unscaledTime < nextSearch) return lastResult;  // keep it until something answers
            nextSearch = Time.unscaledTime + 0.25f;
            bool anyRenderer;
            body = Find(out anyRenderer);
            // With no renderers at all the player reads as visible; renderers that exist but are
            // all off read as hidden.
            lastResult = body != null || !anyRenderer;    // present-but-dormant reads as hidden
            return lastResult;
        }
        /// <summary>Drawings made by this mod and its sibling kits.</summary>
        internal static bool IsModVisual(Component c)
        {
            string n = c.gameObject.name;
            // Matched by name prefix, so new mod objects must start with one of these to be left
            // out of body finds and sorting.
            return n.StartsWith("JJK_") || n.StartsWith("RR_") || n.StartsWith("MV_") || n.StartsWith("OV_") || n.StartsWith("AV_") || n.StartsWith("XV_") || n.StartsWith("SV_") || n.StartsWith("GV_");
        }
        /// <summary>
        /// The drawing that is the character: the largest enabled sprite under the Art. Only when there are
        /// no sprites at all does another renderer answer.
        /// </summary>
        private Renderer Find(out bool anyRenderer)
        {
            anyRenderer = false;
            Renderer best = null;
            float bestArea = 0f;
            SpriteRenderer[] srs = art.GetComponentsInChildren<SpriteRenderer>(false);
            for (int i = 0; i < srs.Length; i++)
            {
                SpriteRenderer sr = srs[i];
                // Mod sprites and empty sprites are skipped; any other sprite, even a disabled
                // one, keeps the generic pass from running.
                if (sr == null || IsModVisual(sr) || sr.sprite == null) continue;
                anyRenderer = true;
                if (!sr.enabled) continue;
                Vector3 sz = sr.sprite.bounds.size;
                Vector3 sc = sr.transform.lossyScale;
                // Area is sprite size times world scale; Abs handles a flipped sprite's negative
                // scale.
                float a = Mathf.Abs(sz.x * sc.x * sz.y * sc.y);
                if (best == null || a > bestArea) { best = sr; bestArea = a; }
            }
            // Only a player with no real sprites falls back to other renderer kinds.
            if (best != null || anyRenderer) return best;
            Renderer[] rs = art.GetComponentsInChildren<Renderer>(false);
            for (int i = 0; i < rs.Length; i++)
            {
                Renderer r = rs[i];
                if (r == null || IsModVisual(r)) continue;
                anyRenderer = true;
                if (!r.enabled) continue;
                Vector3 sz = r.bounds.size;
                float a = sz.x * sz.y;
                if (best == null || a > bestArea) { best = r; bestArea = a; }
            }
            return best;
        }
        /// <summary>
        /// Keeps a mod drawing behind everything, or just in front of, the player's own drawings: behind,
        /// just below the lowest of them; in front, just above the topmost.
        /// </summary>
        internal static void SortWithBody(Player p, SpriteRenderer sr, bool behind)
        {
            if (p == null || sr == null) return;
            Component root = p.transform.Find("Art");
            if (root == null) root = p.transform;
            bool any = false;
            int layerID = 0, lo = 0, hi = 0;
            SpriteRenderer[] srs = root.GetComponentsInChildren<SpriteRenderer>(true);
            for (int i = 0; i < srs.Length; i++)
            {
                SpriteRenderer o = srs[i];
                if (o == null || o == sr || IsModVisual(o)) continue;
                // The first sprite seeds layer, lowest and highest order; the rest widen the
                // range.
                if (!any) { layerID = o.sortingLayerID; lo = hi = o.sortingOrder; any = true; }
                else { if (o.sortingOrder < lo) lo = o.sortingOrder; if (o.sortingOrder > hi) hi = o.sortingOrder; }
            }
            Renderer body = BodyVisibility.BodyRenderer(p);
            // The body's layer wins over the first sprite found, so the drawing shares the
            // silhouette's layer.
            if (body != null) layerID = body.sortingLayerID;
            if (!any && body == null) return;             // the player has no sprites at all yet
            sr.sortingLayerID = layerID;
            // Sits one order below the lowest or above the highest, e.g. orders 2 to 5 give 1 or
            // 6.
            sr.sortingOrder = behind ? lo - 1 : hi + 1;
        }
    }
}
