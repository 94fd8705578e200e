using MultiverseCards.Core;
using MultiverseCards.Util;
using UnityEngine;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// The frozen pose: frost tint, a paused clock riding above the head, and a soft ring,
    /// riding the victim until the stun lapses. Purely local cosmetics; the mechanical
    /// freeze is the StunHandler stun.
    /// </summary>
    public class StasisMark : MonoBehaviour
    {
        private Player player;
        private float life;
        private float age;
        private SpriteRenderer frost;
        private SpriteRenderer face;
        private SpriteRenderer hand;

        internal static void Show(Player p, float seconds)
        {
            // One mark object per freeze; it removes itself and its sprites when the stun ends or
            // the body hides.
            var m = new GameObject("MV_StasisMark").AddComponent<StasisMark>();
            m.player = p;
            m.life = seconds;
            m.frost = Fx.MakeSprite("MV_StasisFrost", Util.Visuals.GlowSprite, StasisFieldEffect.Frost, 26);
            var clockArt = Core.Fx.Sprite("clock");
            // When the clock sprite cannot be found, a plain frost-tinted ring stands in for the
            // face.
            m.face = Fx.MakeSprite("MV_StasisClock",
                clockArt != null ? clockArt : Fx.RingSprite,
                clockArt != null ? new Color(1f, 1f, 1f, 0.85f) : StasisFieldEffect.Frost, 27);
            m.hand = Fx.MakeSprite("MV_StasisHand", Fx.BeamSprite, new Color(0.2f, 0.25f, 0.35f, 0.9f), 28);
            // the freeze lands with a cold ring and a flash
            Fx.Ring(p.transform.position, 3f, 0.4f, StasisFieldEffect.Frost, 0.3f);
            Fx.Flash(p.transform.position, 3f, new Color(0.85f, 0.95f, 1f, 0.8f), 0.2f);
        }

        private void Update()
        {
            age += Time.deltaTime;
            // Ends on lifetime, a lost player, or a hidden body; the closing ring plays only for a
            // natural expiry on a visible body.
            if (player == null || age >= life || !BodyVisibility.Visible(player))
            {
                if (player != null && age >= life && BodyVisibility.Visible(player))
                    Fx.Ring(player.transform.position, 0.5f, 3f, StasisFieldEffect.Frost, 0.25f);
                UnityEngine.Object.Destroy(gameObject);
                return;
            }

            var r = Players.Radius(player);
            var p = (Vector2)player.transform.position;
            // fade the mark in over a beat and out at the end
            var a = Mathf.Clamp01((life - age) / 0.2f) * Mathf.Clamp01(age / 0.08f);

            frost.transform.position = new Vector3(p.x, p.y, 0);
            frost.transform.localScale = new Vector3(r * 4.2f, r * 4.2f, 1);
            frost.color = new Color(0.75f, 0.9f, 1f, 0.55f * a);

            // The clock floats 0.75 above the top of the body, so it scales with body radius.
            var clockAt = p + Vector2.up * (r + 0.75f);
            face.transform.position = new Vector3(clockAt.x, clockAt.y, 0);
            face.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            var fc = face.color; fc.a = 0.9f * a; face.color = fc;

            // the hand sweep frozen in place: spins in, then stays ticked further on
            var sweep = age < 0.12f ? 90f - 300f * age : 54f;
            hand.transform.position = new Vector3(clockAt.x, clockAt.y, 0);
            hand.transform.rotation = Quaternion.Euler(0, 0, sweep);
            hand.transform.localScale = new Vector3(0.34f, 0.08f, 1);
            hand.color = new Color(0.2f, 0.25f, 0.35f, 0.9f * a);
        }

        private void OnDestroy()
        {
            // The sprites are separate objects not parented to the mark, so they must be destroyed
            // by hand.
            foreach (var sr in new[] { frost, face, hand })
                if (sr != null) UnityEngine.Object.Destroy(sr.gameObject);
        }
    }
}
