/*
 * Puts a target lock on a player that shrinks over a set time and then fires. Spawn creates the
 * lock with five sprites and adds it to a static list. Update ages the lock and follows the target
 * until FreezeAt, then keeps the point fixed. When life runs out, only the owner's lock fires
 * once: locally, through RPC to the others, and by calling OwnerHit. It then destroys itself at
 * once, while other clients' locks stay up to 1.5 s longer unless Fired clears them. Draw updates
 * the reticle and sky beam each frame before that, and OnDestroy removes the sprites and list
 * entry.
 */
using System.Collections.Generic;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnboundLib;
using UnityEngine;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// Railcannon target lock. Follows the target until the freeze point, then holds still.
    /// When the lock runs out, only the owner fires at the frozen point and tells the others.
    /// </summary>
    public class RailcannonLock : MonoBehaviour
    {
        /// <summary>
        /// Every live lock, used by ClearAll and Fired. OnDestroy removes entries.
        /// </summary>
        private static readonly List<RailcannonLock> All = new List<RailcannonLock>();
        private Player owner;
        private Player target;
        private int ownerId;
        private bool isOwner;
        /// <summary>
        /// Makes sure the owner fires at most once per lock.
        /// </summary>
        private bool fired;
        private float life;
        private float age;
        private Vector2 point;
        private SpriteRenderer ring, inner, beam, crossA, crossB;

        internal static void Spawn(Player owner, Player target, float seconds, bool isOwner)
        {
            var go = new GameObject("MV_RailcannonLock");
            var lk = go.AddComponent<RailcannonLock>();
            lk.owner = owner; lk.ownerId = owner.playerID; lk.target = target;
            lk.isOwner = isOwner; lk.life = seconds;
            // The starting point, used if the target is never valid to follow.
            lk.point = target.transform.position;
            lk.ring = Fx.MakeSprite("MV_RailRing", Fx.RingSprite, RailcannonEffect.Red, 28);
            lk.inner = Fx.MakeSprite("MV_RailInner", Fx.RingSprite, Color.white, 29);
            lk.beam = Fx.MakeSprite("MV_RailBeam", Fx.BeamSprite, new Color(1f, 0.1f, 0.1f, 0.25f), 17);
            lk.crossA = Fx.MakeSprite("MV_RailCrossA", Fx.BeamSprite, RailcannonEffect.Red, 29);
            lk.crossB = Fx.MakeSprite("MV_RailCrossB", Fx.BeamSprite, RailcannonEffect.Red, 29);
            All.Add(lk);
        }

        internal static void ClearAll()
        {
            // A copy is iterated and the list is cleared right away. Each lock's OnDestroy then
            // finds nothing left to remove.
            foreach (var lk in All.ToArray()) if (lk != null) Destroy(lk.gameObject);
            All.Clear();
        }

        internal static void Fired(int ownerId)
        {
            foreach (var lk in All.ToArray())
                if (lk != null && lk.ownerId == ownerId && lk.age >= lk.life - 0.6f) Destroy(lk.gameObject);
        }

        /// <summary>
        /// Example: life 2 and a freeze setting of 0.5 gives 1.5. The setting is clamped to the
        /// life, so FreezeAt never goes below 0.
        /// </summary>
        private float FreezeAt => Mathf.Max(0f, life - Mathf.Clamp(Plugin.RailFreezeSeconds.Value, 0.05f, life));

        private void Update()
        {
            age += Time.deltaTime;
            var frozen = age >= FreezeAt;
            // A dead, missing or inactive target is no longer followed, and the lock keeps its
            // last point.
            if (!frozen && target != null && target.data != null && !target.data.dead && target.gameObject.activeInHierarchy)
                point = target.transform.position;
            if (age >= life)
            {
                if (isOwner && !fired)
                {
                    fired = true;
                    RailcannonEffect.RPCA_RailFire(ownerId, point.x, point.y);
                    if (Players.Networked)
                        NetworkingManager.RPC_Others(typeof(RailcannonEffect), "RPCA_RailFire",
                            ownerId, point.x, point.y);
                    RailcannonEffect.OwnerHit(owner, point);
                }
                // A non-owner lock waits up to 1.5 s past its life, no longer redrawn, for Fired
                // to remove it.
                if (isOwner || age >= life + 1.5f) Destroy(gameObject);
                return;
            }
            Draw(frozen);
        }

        private void Draw(bool frozen)
        {
            // Example: at age 0.75 with FreezeAt 1.5, t=0.5, so the ring size is halfway from 4.2
            // to 1.9, about 3.05.
            var t = Mathf.Clamp01(age / Mathf.Max(0.01f, FreezeAt));
            // A frozen lock flickers hard between full and 0.35 alpha, and a tracking lock pulses
            // gently between 0.5 and 1.
            var pulse = frozen ? (Mathf.Sin(age * 60f) > 0f ? 1f : 0.35f)
                               : 0.75f + 0.25f * Mathf.Sin(age * 12f);
            var size = Mathf.Lerp(4.2f, 1.9f, t);
            var col = frozen ? new Color(1f, 0.95f, 0.9f, 1f) : RailcannonEffect.Red;

            ring.transform.position = inner.transform.position = new Vector3(point.x, point.y, 0f);
            ring.transform.localScale = new Vector3(size, size, 1f);
            ring.color = new Color(col.r, col.g, col.b, 0.9f * pulse);
            var inSize = size * 0.45f;
            inner.transform.localScale = new Vector3(inSize, inSize, 1f);
            inner.color = new Color(1f, 1f, 1f, 0.5f * pulse);
            var crossLen = size * 0.7f;
            Fx.Stretch(crossA, point + Vector2.left * crossLen, point + Vector2.right * crossLen, 0.07f);
            Fx.Stretch(crossB, point + Vector2.down * crossLen, point + Vector2.up * crossLen, 0.07f);
            crossA.color = crossB.color = new Color(col.r, col.g, col.b, 0.85f * pulse);
            // The beam runs from 1 unit above the map top down to the point.
            var top = MapBounds.Top + 1f;
            Fx.Stretch(beam, new Vector2(point.x, top), point, frozen ? 0.18f : 0.08f);
            beam.color = new Color(RailcannonEffect.Red.r, RailcannonEffect.Red.g, RailcannonEffect.Red.b, (frozen ? 0.6f : 0.25f) * pulse);
        }

        private void OnDestroy()
        {
            All.Remove(this);
            // The sprites are separate objects, so they are destroyed here along with the lock.
            foreach (var r in new SpriteRenderer[] { ring, inner, beam, crossA, crossB })
                if (r != null) Destroy(r.gameObject);
        }
    }
}
