/*
 * Shows four arrows in a row above a player for 1.1 s, switching them on 0.1 s apart, each growing
 * into size over 0.08 s, all fading in the final 0.25 s. Arrows are separate objects repositioned
 * every frame and hidden while BodyVisibility.Visible reports false.
 */
using System.Collections.Generic;
using MultiverseCards.Core;
using UnboundLib;
using UnityEngine;

namespace MultiverseCards.Kits
{
    public class StratagemArrows : MonoBehaviour
    {
        private const float Life = 1.1f;
        private const float Step = 0.1f;
        private const float ArrowArtAngle = 0f;
        private static readonly float[] Angles = { 0f, -90f, 180f, 180f };

        private Player player;
        private readonly List<SpriteRenderer> arrows = new List<SpriteRenderer>();
        private float age;

        internal static void Show(Player p)
        {
            if (p == null) return;
            var go = new GameObject("MV_StratagemArrows");
            var n = go.AddComponent<StratagemArrows>();
            n.player = p;
            var art = Fx.Sprite("arrow", 0.5f, 0.5f);
            for (int i = 0; i < Angles.Length; i++)
            {
                var a = Fx.MakeSprite("MV_StratagemArrow", art ?? ProcSprites.ArrowUp,
                    new Color(1f, 0.93f, 0.50f, 1f), 29);
                a.transform.rotation = Quaternion.Euler(0f,
                    0f, Angles[i] + (art != null ? ArrowArtAngle : 0f));
                a.enabled = false;
                n.arrows.Add(a);
            }
        }

        private void Update()
        {
            age += Time.deltaTime;
            // The component ends itself, and through OnDestroy its arrows, when the player is gone
            // or time runs out.
            if (player == null || age >= Life) { Destroy(gameObject); return; }
            bool visible = BodyVisibility.Visible(player);
            // Player scale, at least 0.8, lifts the row 2.25 units per unit of scale.
            float size = Mathf.Max(0.8f, Mathf.Abs(player.transform.lossyScale.x));
            Vector2 origin = (Vector2)player.transform.position + Vector2.up * (2.25f * size);
            float alpha = Mathf.Clamp01((Life - age) / 0.25f);
            for (int i = 0; i < arrows.Count; i++)
            {
                var s = arrows[i];
                if (s == null) continue;
                float t = age - i * Step;
                s.enabled = visible && t >= 0f;
                if (!s.enabled) continue;
                float sample = Mathf.Clamp01(t / 0.08f);
                // At sample 0 an arrow is 0.27 wide, settling at 0.36 once sample reaches 1.
                float scale = 0.36f * (0.6f + 0.4f * sample) * (1f + 0.25f * (1f - sample));
                // Offsets -0.63, -0.21, 0.21 and 0.63 centre the four arrows on the player.
                s.transform.position = new Vector3(origin.x + (i - 1.5f) * 0.42f, origin.y, 0f);
                s.transform.localScale = new Vector3(scale, scale, 1f);
                var c = s.color; c.a = alpha; s.color = c;
            }
        }

        private void OnDestroy()
        {
            foreach (var a in arrows)
                if (a != null) Destroy(a.gameObject);
        }
    }
}
