/*
 * Stamps a fading scorch sprite onto the first solid terrain piece within 0.6 units of a point,
 * parenting it there so it follows that piece, for 8 s.
 */
using System;
using MultiverseCards.Core;
using UnityEngine;

namespace MultiverseCards.Kits
{
    public class ScorchMark : MonoBehaviour
    {
        private const float Life = 8f;
        /// <summary>
        /// Shared overlap buffer; overlaps beyond 16 are ignored.
        /// </summary>
        private static readonly Collider2D[] Buffer = new Collider2D[16];

        private SpriteRenderer sr;
        private float age;
        private Color color;

        internal static void Spawn(Vector2 at, float size)
        {
            try
            {
                Transform host = null;
                Renderer hostRenderer = null;
                int count = Physics2D.OverlapCircleNonAlloc(at, 0.6f, Buffer, Technique.TerrainMask);
                // Triggers and anything under a player or projectile are skipped; the first
                // collider with a sprite renderer on itself or a child becomes host, and with none
                // nothing is drawn.
                for (int i = 0; i < count && host == null; i++)
                {
                    var col = Buffer[i];
                    if (col == null || col.isTrigger) continue;
                    if (col.GetComponentInParent<Player>() != null || col.GetComponentInParent<ProjectileHit>() != null) continue;
                    Transform t = col.transform;
                    if (t.name == "lel-carve" && t.parent != null) t = t.parent;
                    var r = t.GetComponent<SpriteRenderer>() ?? t.GetComponentInChildren<SpriteRenderer>();
                    if (r == null) continue;
                    host = t;
                    hostRenderer = r;
                }
                if (host == null) return;

                var art = Fx.Sprite("scorch", 0.5f, 0.5f);
                var s = Fx.MakeSprite("MV_Scorch", art ?? ProcSprites.Scorch, Color.white, 0);
                // Matching the host's sorting layer and order, with slightly lower z, keeps the
                // mark drawn with its terrain.
                s.sortingLayerID = hostRenderer.sortingLayerID;
                s.sortingOrder = hostRenderer.sortingOrder;
                s.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
                s.transform.position = new Vector3(at.x, at.y, hostRenderer.transform.position.z - 0.05f);
                s.transform.rotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f));
                s.transform.localScale = new Vector3(size * 2f, size * 2f, 1f);
                // World placement is kept while the mark becomes a child of the host.
                s.transform.SetParent(host, true);
                var n = s.gameObject.AddComponent<ScorchMark>();
                n.sr = s;
                n.color = art != null ? new Color(1f, 1f, 1f, 0.9f) : Color.white;
                s.color = n.color;
            }
            catch (Exception e)
            {
                // Failures are only logged, so a missing scorch never interrupts the caller.
                Plugin.Log?.LogWarning("Scorch: " + e.Message);
            }
        }

        private void Update()
        {
            age += Time.deltaTime;
            if (sr == null || age >= Life) { Destroy(gameObject); return; }
            var c = color;
            // Full opacity until the last 2 s, then a linear fade; at age 7 alpha is half its
            // start.
            c.a *= Mathf.Clamp01((Life - age) / 2f);
            sr.color = c;
        }
    }
}
