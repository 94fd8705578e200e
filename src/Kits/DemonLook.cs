using UnityEngine;
using Math = System.Math;

namespace MultiverseCards.Kits
{
    /// <summary>
    /// Demon look: small dark wings on the back and dark horns, shown only while the player is visible.
    /// Purely cosmetic.
    /// </summary>
    public class DemonLook : MonoBehaviour
    {
        /// <summary>Muted crimson, not black, so it stays readable against dark maps.</summary>
        private static readonly Color WingTint = new Color(0.34f, 0.08f, 0.11f, 1f);

        /// <summary>The horns sit a touch brighter so they read against the head rather than merging with it.</summary>
        private static readonly Color HornTint = new Color(0.5f, 0.12f, 0.13f, 1f);

        private Player player;
        private CharacterData data;
        private Transform art;
        private SpriteRenderer wingsPair, hornsPair;          // drawn art: each pair in one image, no seam
        private SpriteRenderer wingL, wingR, hornL, hornR;    // procedural placeholders, used when the pair art is missing
        private float phase;
        private bool built;

        private void Awake()
        {
            player = GetComponent<Player>();
            data = GetComponent<CharacterData>();
        }

        /// <summary>
        /// Built lazily from the first LateUpdate rather than Awake, so the body's Art child is
        /// looked up once it is in place.
        /// </summary>
        private void Build()
        {
            built = true;
            // Unity objects overload ==, but ?? does not use it, so the fallback to the root only
            // holds when Find returns a real null.
            art = transform.Find("Art") ?? transform;
            int layer = gameObject.layer;

            // Each pair falls back to two mirrored procedural halves on its own, so wings and
            // horns can mix art and placeholder.
            var wingsArt = Core.Fx.Sprite("demon_wings", 0.5f, 0.5f);
            var hornsArt = Core.Fx.Sprite("demon_horns", 0.5f, 0f);

            if (wingsArt != null)
            {
                wingsPair = Util.Visuals.MakeWorldSprite("MV_DemonWings", art, wingsArt, WingTint, layer);
                wingsPair.transform.localPosition = new Vector3(0f, 0.10f, 0.02f); // behind the body, above centre
                // sorted behind the body
                Core.BodyVisibility.SortWithBody(player, wingsPair, behind: true);
            }
            else
            {
                wingL = MakeWing("MV_DemonWingL", -1f, layer);
                wingR = MakeWing("MV_DemonWingR", 1f, layer);
            }

            if (hornsArt != null)
            {
                hornsPair = Util.Visuals.MakeWorldSprite("MV_DemonHorns", art, hornsArt, HornTint, layer);
                hornsPair.transform.localPosition = new Vector3(0f, 0.42f, -0.01f);
                hornsPair.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
                // sorted in front of the head it rides on
                Core.BodyVisibility.SortWithBody(player, hornsPair, behind: false);
            }
            else
            {
                hornL = MakeHorn("MV_DemonHornL", -1f, layer);
                hornR = MakeHorn("MV_DemonHornR", 1f, layer);
            }
        }

        private SpriteRenderer MakeWing(string name, float side, int layer)
        {
            var sr = Util.Visuals.MakeWorldSprite(name, art, Core.ProcSprites.Wing, Color.white, layer);
            sr.transform.localPosition = new Vector3(side * 0.18f, 0.12f, 0.02f); // slightly behind the body centre
            // A negative x scale mirrors the left half, so one sprite serves both sides.
            sr.transform.localScale = new Vector3(side * 0.85f, 0.85f, 1f);
            Core.BodyVisibility.SortWithBody(player, sr, behind: true);
            return sr;
        }

        private SpriteRenderer MakeHorn(string name, float side, int layer)
        {
            var sr = Util.Visuals.MakeWorldSprite(name, art, Core.ProcSprites.Horn, Color.white, layer);
            sr.transform.localPosition = new Vector3(side * 0.24f, 0.40f, -0.01f); // beside the head, slightly forward
            sr.transform.localScale = new Vector3(side * 0.26f, 0.26f, 1f);
            // Tilted by -side * 18 degrees, so each horn leans away from the centre line.
            sr.transform.localRotation = Quaternion.Euler(0f, 0f, -side * 18f);    // points outward
            Core.BodyVisibility.SortWithBody(player, sr, behind: false);
            return sr;
        }

        private void LateUpdate()
        {
            if (player == null || data == null) return;
            if (!built) Build();

            bool visible = Core.BodyVisibility.Visible(player);
            SetOn(visible);
            if (!visible) return;

            // Wings flap faster while airborne; the horns just ride the head.
            bool flying = !data.isGrounded && data.sinceGrounded > 0.08f;
            phase += Time.deltaTime * (flying ? 16f : 5f);
            float flap = Mathf.Sin(phase);

            if (wingsPair != null)
            {
                // the whole pair scales: the span oscillates about its slightly-open resting width,
                // the height just breathes with it
                float span = 1.9f * (0.72f + 0.28f * (0.5f + 0.5f * flap));
                float height = 1.9f * (1f + 0.04f * flap);
                wingsPair.transform.localScale = new Vector3(span, height, 1f);
            }
            // The halves are mirrored, so opposite signs swing both wings the same way, over -14
            // to 30 degrees.
            if (wingL != null) wingL.transform.localRotation = Quaternion.Euler(0f, 0f, -(8f + 22f * flap));
            if (wingR != null) wingR.transform.localRotation = Quaternion.Euler(0f, 0f, 8f + 22f * flap);
        }

        private void SetOn(bool on)
        {
            foreach (var sr in new[] { wingsPair, hornsPair, wingL, wingR, hornL, hornR })
                if (sr != null && sr.enabled != on) sr.enabled = on;
        }

        private void OnDestroy()
        {
            // Destroyed explicitly, since the sprites sit under the player's art rather than under
            // this component.
            foreach (var sr in new[] { wingsPair, hornsPair, wingL, wingR, hornL, hornR })
                if (sr != null) Destroy(sr.gameObject);
        }
    }
}
