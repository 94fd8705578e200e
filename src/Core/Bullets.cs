using System;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;
namespace MultiverseCards.Core
{
    /// <summary>
    /// Every live bullet in the game, in one list, built from Gun.BulletInit. A bullet that flies straight
    /// out of bounds is destroyed by the game without any event of its own, so stale entries are pruned
    /// when the list is read instead of on a timer.
    /// </summary>
    internal static class Bullets
    {
        internal sealed class Entry
        {
            public GameObject Go;
            public MoveTransform Move;
            public ProjectileHit Hit;
            public Player Owner;
            public int Id;
        }
        private static readonly List<Entry> Live = new List<Entry>();
        private static int lastPruneFrame = -1;

        internal static void Add(GameObject bullet, Player owner)
        {
            if (bullet == null) return;
            // Pruning only at 256 entries keeps adds cheap; reads prune as well.
            if (Live.Count >= 256) Prune();
            Live.Add(new Entry
            {
                Go = bullet,
                Move = bullet.GetComponent<MoveTransform>(),
                Hit = bullet.GetComponent<ProjectileHit>(),
                Owner = owner,
                Id = bullet.GetInstanceID()
            });
        }
        private static void Prune()
        {
            // At most one prune per frame, however many reads or adds come.
            if (lastPruneFrame == Time.frameCount) return;
            lastPruneFrame = Time.frameCount;
            // Inactive bullets are dropped as well as destroyed ones.
            Live.RemoveAll(e => e.Go == null || !e.Go.activeInHierarchy);
        }
        internal static List<Entry> All()
        {
            Prune();
            // A copy, so callers may destroy bullets while looping over it.
            return new List<Entry>(Live);
        }
        internal static List<Entry> AllNoCopy()
        {
            Prune();
            // The live list itself: callers must not add or destroy while looping, and must not
            // keep it.
            return Live;
        }
        /// <summary>True if this bullet is a threat to 'p': it has no owner, or its owner is another player on another team.</summary>
        internal static bool IsEnemyOf(Entry e, Player p)
        {
            if (e == null || p == null) return false;
            if (e.Owner == null) return true;
            // A player's own bullets never threaten them, even with team checks aside.
            if (e.Owner == p) return false;
            return e.Owner.teamID != p.teamID;
        }
        internal static void Erase(Entry e, Color poof)
        {
            if (e == null || e.Go == null) return;
            Fx.Flash(e.Go.transform.position, 0.7f, poof, 0.12f);
            UnityEngine.Object.Destroy(e.Go);
        }
        /// <summary>Destroys every tracked bullet within 'radius' of the segment a→b, except those that are no threat to the protected player.</summary>
        internal static int EraseInCapsule(Vector2 a, Vector2 b, float radius, Player protect, Color poof)
        {
            int n = 0;
            List<Entry> all = All();
            for (int i = 0; i < all.Count; i++)
            {
                Entry e = all[i];
                if (e.Go == null) continue;
                if (protect != null && !IsEnemyOf(e, protect)) continue;
                if (DistanceToSegment(e.Go.transform.position, a, b) > radius) continue;
                Erase(e, poof);
                n++;
            }
            return n;
        }
        internal static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len2 = ab.sqrMagnitude;
            // A near-zero segment is taken as the point a, which avoids dividing by nearly zero.
            if (len2 < 1e-6f) return Vector2.Distance(p, a);
            float t = Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2);
            return Vector2.Distance(p, a + ab * t);
        }
    }
    [HarmonyPatch(typeof(Gun), "BulletInit")]
    internal static class BulletInitPatch
    {
        /// <summary>
        /// The firing gun's player becomes the owner, or none when the gun is missing; errors are
        /// logged so firing goes on.
        /// </summary>
        private static void Postfix(Gun __instance, GameObject bullet)
        {
            try { Bullets.Add(bullet, __instance != null ? __instance.player : null); }
            catch (Exception e) { Plugin.Log?.LogWarning("Bullet registry: " + e.Message); }
        }
    }
}
