/*
 * Sizes one big blast on the caster's side and hits everyone it reaches. OwnerBlast works out the
 * radius and damage from config, with a bonus for each extra copy the owner holds, then walks
 * every live, active player in reach and hits and launches each one, scaled by distance. There is
 * no owner or team check, so the owner and allies in range are hit too.
 */
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnityEngine;

namespace MultiverseCards.Kits
{
    // "500kg Bomb": a large blast at the given point. Damage and knockback
    // fall off towards the edge of the radius; damage is owner-applied.
    public class Bomb500Effect : MonoBehaviour
    {
        private static bool loggedFirst;

        internal static void OwnerBlast(Player owner, Vector2 at)
        {
            if (PlayerManager.instance == null) return;

            if (!loggedFirst)
            {
                loggedFirst = true;
                Plugin.Log?.LogInfo($"500kg Bomb: first blast at {at}.");
            }

            int extra = Stacking.Extra(owner, "500kg Bomb");
            float radius = Mathf.Max(0.5f, Plugin.BigBombRadius.Value
                                         + Plugin.BigBombRadiusPerCopy.Value * extra);
            float dmg = Mathf.Max(0f, Plugin.BigBombDamage.Value
                                      + Plugin.BigBombDamagePerCopy.Value * extra);
            float edge = Mathf.Clamp01(Plugin.BigBombEdge.Value);

            foreach (var p in PlayerManager.instance.players)
            {
                if (p == null || p.data == null || p.data.dead) continue;
                if (!p.gameObject.activeInHierarchy) continue;
                Vector2 d = (Vector2)p.transform.position - at;
                float dist = d.magnitude;
                // A body counts if its centre lies within the radius plus half its own size, so a
                // player just past the edge is still caught.
                if (dist > radius + Players.Radius(p) * 0.5f) continue;

                // Falloff runs from 1 at the centre to edge at the radius; e.g. radius 4, edge
                // 0.4, dist 2 gives 0.7 for both damage and launch.
                float falloff = Mathf.Lerp(1f, edge, Mathf.Clamp01(dist / radius));
                // A player on the centre is pushed straight up instead of dividing by a near-zero
                // distance; the upward bias tilts every push skyward before normalising.
                Vector2 away = (dist > 0.05f ? d / dist : Vector2.up) + Vector2.up * 0.45f;
                away = away.normalized;

                Technique.HitAnyone(p, owner, away, dmg * falloff, 0f, 0.3f);
                Launch.Send(p, away * Mathf.Max(0f, Plugin.BigBombLaunch.Value) * falloff, 0.6f);
            }
        }
    }
}
