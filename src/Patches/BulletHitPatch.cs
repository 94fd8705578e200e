using HarmonyLib;
using MultiverseCards.Kits;
using Photon.Pun;
using UnityEngine;

namespace MultiverseCards.Patches
{
    /// <summary>
    /// Hands Deja Vu and the Shield Generator the enemy bullet that reaches their holder, before the
    /// hit lands. RPCA_DoHit runs on every client, so each one phases or stops the bullet alike.
    /// A hit on no player, a blocked hit, and own or team-mates' bullets run as before.
    /// </summary>
    [HarmonyPatch(typeof(ProjectileHit), "RPCA_DoHit")]
    internal static class BulletHitPatch
    {
        /// <summary>Returning false skips the hit: no damage, no hit effects, the bullet lives on unless stopped here.</summary>
        private static bool Prefix(ProjectileHit __instance, Vector2 hitPoint, Vector2 vel, int viewID, bool wasBlocked)
        {
            if (__instance == null || viewID == -1 || wasBlocked) return true;
            try
            {
                PhotonView view = PhotonView.Find(viewID);
                Player target = view != null ? view.GetComponent<Player>() : null;
                Player owner = __instance.ownPlayer;
                if (target == null) return true;
                // A bullet with no owner threatens everyone, as Bullets.IsEnemyOf reads it.
                if (owner != null && (owner == target || owner.teamID == target.teamID)) return true;

                // A bullet that phased through this holder once never hits them afterwards.
                DejaVuPhased phased = __instance.GetComponent<DejaVuPhased>();
                if (phased != null && phased.ViewIds.Contains(viewID)) return false;

                DejaVuEffect dejaVu = target.GetComponent<DejaVuEffect>();
                if (dejaVu != null && dejaVu.Ready)
                {
                    if (phased == null) phased = __instance.gameObject.AddComponent<DejaVuPhased>();
                    phased.ViewIds.Add(viewID);
                    dejaVu.Consume(hitPoint, vel);
                    return false;
                }

                ShieldGeneratorEffect shield = target.GetComponent<ShieldGeneratorEffect>();
                if (shield != null && shield.Up)
                {
                    shield.Absorb(hitPoint);
                    Object.Destroy(__instance.gameObject);
                    return false;
                }
            }
            catch (System.Exception e) { Plugin.Log?.LogWarning("Bullet hit hook: " + e.Message); }
            return true;
        }
    }
}
