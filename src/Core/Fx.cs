/*
 * Loads PNG textures embedded in the assembly and draws a few textures in code, caching each as a
 * sprite, and spawns short-lived world-space effects from them. Each spawn helper gets a
 * SpriteRenderer from Visuals.MakeWorldSprite, positions it and attaches one of the MonoBehaviours
 * below. That behaviour's Update adds Time.deltaTime to its age, sets scale, rotation and alpha
 * from age divided by life, and destroys its GameObject once age reaches life or the renderer is
 * gone. All callers share the static caches. StripSprite picks a pivot that PlaceStrip expects, so
 * the vertical flag it outputs must be passed on to PlaceStrip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HarmonyLib;
using UnityEngine;
using MultiverseCards.Util;

namespace MultiverseCards.Core
{
    /// <summary>
    /// Shared visuals — embedded textures, and a few sprites drawn in code.
    /// </summary>
    internal static class Fx
    {
        /// <summary>
        /// Keyed by name plus both pivots, so one texture can back several sprites that differ only
        /// in pivot.
        /// </summary>
        private static readonly Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();
        /// <summary>
        /// Names whose resource was absent or failed to decode, checked before loading so a miss is
        /// not retried and LoadTexture's warning is not logged again.
        /// </summary>
        private static readonly HashSet<string> MissingTextures = new HashSet<string>();
        private static readonly Dictionary<string, Texture2D> Textures = new Dictionary<string, Texture2D>();

        /// <summary>
        /// Built lazily by BeamSprite and RingSprite on first use.
        /// </summary>
        private static Sprite beamSprite;
        private static Sprite ringSprite;

        /// <summary>An embedded texture as a sprite, cached by name and pivot. The pivot is
        /// normalised UV.</summary>
        internal static Sprite Sprite(string name, float pivotX = 0.5f, float pivotY = 0.5f)
        {
            string key = name + "|" + pivotX + "|" + pivotY;
            Sprite s;
            // A destroyed Unity sprite compares equal to null, so a destroyed cached entry falls
            // through and is rebuilt, then overwritten by the assignment below.
            if (Sprites.TryGetValue(key, out s) && s != null) return s;
            Texture2D t = Texture(name);
            if (t == null) return null;
            // Pixels per unit equal the texture width, so every sprite is exactly one world unit
            // wide; a 256x64 texture becomes 1 x 0.25 units.
            s = UnityEngine.Sprite.Create(t,
                              new Rect(0, 0, t.width, t.height),
                              new Vector2(pivotX, pivotY),
                              t.width);
            s.name = "MV_" + name;
            return Sprites[key] = s;
        }

        /// <summary>A raw embedded texture, cached by name; missing ones are remembered.</summary>
        internal static Texture2D Texture(string name)
        {
            Texture2D t;
            if (Textures.TryGetValue(name, out t) && t != null) return t;
            // Checked only after the cache, so a texture that did load is never blocked by this
            // set.
            if (MissingTextures.Contains(name)) return null;
            // Manifest resource names join the namespace path with dots, so for a name n the
            // resource looked up is MultiverseCards.Fx.n.png.
            t = LoadTexture("MultiverseCards.Fx." + name + ".png");
            if (t == null) { MissingTextures.Add(name); return null; }
            return Textures[name] = t;
        }

        /// <summary>A strip sprite with its pivot already set to the appropriate end, so
        /// PlaceStrip lands the correct end on A regardless of axis.</summary>
        internal static Sprite StripSprite(string name, out bool vertical)
        {
            vertical = false;
            Texture2D t = Texture(name);
            if (t == null) return null;
            // A square texture counts as horizontal.
            vertical = t.height > t.width;
            // Vertical strips pivot at bottom centre and horizontal ones at left middle, so the
            // start of the strip sits on the transform position that PlaceStrip moves to A.
            return vertical ? Sprite(name, 0.5f, 0f) : Sprite(name, 0f, 0.5f);
        }

        /// <summary>Positions a strip renderer in world units from A to B with the given
        /// width. An absent renderer or sprite is a no-op.</summary>
        internal static void PlaceStrip(SpriteRenderer sr, bool vertical,
                                        Vector2 a, Vector2 b, float width)
        {
            if (sr == null || sr.sprite == null) return;
            Vector2 d = b - a;
            // The 0.01 floor keeps the scale nonzero when A and B coincide.
            float len = Mathf.Max(0.01f, d.magnitude);
            // Sprite bounds are in world units, so dividing the wanted world size by them gives
            // the scale factor: bounds 1 x 0.25, A to B length 5 and width 0.5 give a horizontal
            // scale of (5, 2).
            Vector2 src = sr.sprite.bounds.size;
            float angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
            sr.transform.position = new Vector3(a.x, a.y, 0f);
            if (vertical)
            {
                // A vertical strip runs along its local up axis, so 90 degrees are subtracted: for
                // B straight right of A the angle is 0, and a -90 turn points local up to world
                // right.
                sr.transform.rotation = Quaternion.Euler(0f, 0f, angle - 90f);
                // The 0.001 floors prevent division by zero for a degenerate sprite.
                sr.transform.localScale = new Vector3(width / Mathf.Max(0.001f, src.x),
                                                      len / Mathf.Max(0.001f, src.y), 1f);
            }
            else
            {
                sr.transform.rotation = Quaternion.Euler(0f, 0f, angle);
                sr.transform.localScale = new Vector3(len / Mathf.Max(0.001f, src.x),
                                                      width / Mathf.Max(0.001f, src.y), 1f);
            }
        }

        /// <summary>A bright dot that flies, fades and lets go.</summary>
        internal static void Spark(Vector2 at, Vector2 velocity, float size, Color color,
                                   float life, int order = 17)
        {
            // Velocity is in world units per second, since FxSpark adds velocity times deltaTime
            // to the position.
            SpriteRenderer sr = MakeSprite("MV_Spark", Visuals.DotSprite, color, order, null);
            sr.transform.position = new Vector3(at.x, at.y, 0f);
            sr.gameObject.AddComponent<FxSpark>().Init(sr, velocity, size, color, life);
        }

        /// <summary>A fan of <paramref name="count"/> sparks leaving
        /// <paramref name="at"/> along <paramref name="dir"/>.</summary>
        internal static void Sparks(Vector2 at, Vector2 dir, float spread, int count,
                                    float speedMin, float speedMax,
                                    Color color, float life, float size = 0.12f)
        {
            // A zero or near-zero direction falls back to 90 degrees, straight up.
            float facing = dir.sqrMagnitude > 0.0001f
                ? Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg
                : 90f;
            for (int i = 0; i < count; i++)
            {
                // Spread is the full cone width: spread 60 offsets each spark by up to 30 degrees
                // either side of facing.
                float a = (facing + UnityEngine.Random.Range(-spread, spread) * 0.5f)
                          * Mathf.Deg2Rad;
                Vector2 v = new Vector2(Mathf.Cos(a), Mathf.Sin(a))
                            * UnityEngine.Random.Range(speedMin, speedMax);
                // Size varies from 0.7 to 1.3 times and life from 0.7 to 1.2 times the given
                // values, so sparks in a burst do not shrink and fade in lockstep.
                Spark(at, v, size * UnityEngine.Random.Range(0.7f, 1.3f),
                      color, life * UnityEngine.Random.Range(0.7f, 1.2f));
            }
        }

        /// <summary>Directional screen shake through the game's GamefeelManager.</summary>
        internal static void Shake(Vector2 dirForce) { try { GamefeelManager.GameFeel(dirForce); } catch { } }


        /// <summary>A texture from this assembly's embedded resources.</summary>
        internal static Texture2D LoadTexture(string resource)
        {
            // The stream is null when no embedded resource has this exact name; the using block
            // disposes it otherwise.
            using (Stream stream = typeof(Fx).Assembly.GetManifestResourceStream(resource))
            {
                if (stream == null)
                {
                    Plugin.Log?.LogWarning("Missing resource '" + resource + "'.");
                    return null;
                }
                // LoadImage takes a byte array, so the whole resource is copied into memory first.
                using (MemoryStream buffer = new MemoryStream())
                {
                    stream.CopyTo(buffer);
                    // The 2x2 size is a placeholder; LoadImage replaces it with the PNG's own
                    // dimensions. No mipmaps are created.
                    Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                    if (!ImageConversion.LoadImage(texture, buffer.ToArray()))
                    {
                        // A null here makes Texture record the name in MissingTextures.
                        return null;
                    }
                    // Clamp stops bilinear sampling at an edge from blending in pixels from the
                    // opposite edge.
                    texture.wrapMode = TextureWrapMode.Clamp;
                    texture.filterMode = FilterMode.Bilinear;
                    return texture;
                }
            }
        }

        /// <summary>The bolt core: bright along the middle and gone at the edge with no
        /// hard border. Created once, shared by every bolt.</summary>
        internal static Sprite BeamSprite
        {
            get
            {
                if (beamSprite != null) return beamSprite;
                // Alpha depends on y alone and every column is identical, so stretching the sprite
                // along x leaves the cross-section unchanged.
                Texture2D t = new Texture2D(64, 64, TextureFormat.RGBA32, false);
                t.wrapMode = TextureWrapMode.Clamp;
                for (int y = 0; y < 64; y++)
                {
                    // 1.0 at the axis, 0 at the edge, with a hot centre.
                    float d = Mathf.Abs((y + 0.5f) / 64f - 0.5f) * 2f;
                    // Near the axis, row 31 gives d = 0.015625 and core about 0.955; at row 0 d =
                    // 0.984, core is 0 and the squared halo leaves alpha about 0.0001. At d = 0.35
                    // the core ends and the halo still gives about 0.24, which softens the edge.
                    float core = Mathf.Clamp01(1f - d / 0.35f);
                    float halo = Mathf.Clamp01(1f - d) * 0.6f;
                    float a = Mathf.Clamp01(Mathf.Max(core, halo * halo * 1.6f));
                    Color c = new Color(1f, 1f, 1f, a);
                    for (int x = 0; x < 64; x++) t.SetPixel(x, y, c);
                }
                t.Apply();
                // The left-middle pivot anchors the start at the transform position, and 64 pixels
                // per unit make the sprite one unit square, so Stretch's scale equals world length
                // and width directly.
                beamSprite = UnityEngine.Sprite.Create(t, new Rect(0, 0, 64, 64), new Vector2(0f, 0.5f), 64f);
                beamSprite.name = "MV_Beam";
                return beamSprite;
            }
        }

        /// <summary>A ground ring for launches: bright edge band, soft inside.</summary>
        internal static Sprite RingSprite
        {
            get
            {
                if (ringSprite != null) return ringSprite;
                int size = 128;
                Texture2D ring = new Texture2D(size, size, TextureFormat.RGBA32, false);
                ring.wrapMode = TextureWrapMode.Clamp;
                ring.filterMode = FilterMode.Bilinear;
                // half is 63.5, the midpoint between the two central pixels, and dist is
                // normalised so 1.0 touches the middle of each border.
                float half = (size - 1) / 2f;
                for (int y = 0; y < size; y++)
                    for (int x = 0; x < size; x++)
                    {
                        float dist = Mathf.Sqrt((x - half) * (x - half) + (y - half) * (y - half)) / half;
                        // The edge band peaks at dist 0.9 and is zero outside 0.84 to 0.96; the
                        // inner glow peaks at 0.88 with at most 0.35 alpha, so at dist 0.8 only
                        // the glow shows, about 0.21.
                        float edge = Mathf.Clamp01(1f - Mathf.Abs(dist - 0.9f) / 0.06f);
                        float inner = Mathf.Clamp01(1f - Mathf.Abs(dist - 0.88f) / 0.2f) * 0.35f;
                        ring.SetPixel(x, y, new Color(1f, 1f, 1f, Mathf.Clamp01(Mathf.Max(edge, inner))));
                    }
                ring.Apply();
                // 128 pixels per unit over a 128 texture make it one unit across, so an FxSprite
                // scale equals the ring's diameter in world units.
                ringSprite = UnityEngine.Sprite.Create(ring, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f), size);
                ringSprite.name = "MV_Ring";
                return ringSprite;
            }
        }

        /// <summary>A world-space sprite renderer.</summary>
        internal static SpriteRenderer MakeSprite(string name, Sprite sprite, Color color,
                                                  int order = 14, Transform parent = null)
        {
            return Visuals.MakeWorldSprite(name, parent, sprite, color, 0, order);
        }

        /// <summary>An expanding, fading burst at a point.</summary>
        internal static void Flash(Vector2 at, float size, Color color, float life = 0.16f)
        {
            // The burst grows from 40% of size to full size.
            Spawn(Visuals.GlowSprite, at, 0f, size * 0.4f, size, color, life, 13);
        }

        /// <summary>A ring on the ground that grows outward and fades.</summary>
        internal static void Ring(Vector2 at, float from, float to, Color color, float life = 0.3f)
        {
            Spawn(RingSprite, at, 0f, from, to, color, life, 13);
        }

        /// <summary>A four-point star burst.</summary>
        internal static void Star(Vector2 at, float size, Color color, float life = 0.3f)
        {
            // The star starts at 30% of size and gets a random rotation between 0 and 90 degrees
            // that stays fixed, because FxSprite never rotates.
            Spawn(Visuals.StarSprite, at, UnityEngine.Random.Range(0f, 90f),
                  size * 0.3f, size, color, life, 15);
        }

        /// <summary>
        /// Returns the animator so a caller can hold it, or null when the sprite is missing.
        /// </summary>
        internal static FxSprite Spawn(Sprite sprite, Vector2 at, float angle,
                                       float fromScale, float toScale, Color color,
                                       float life, int order)
        {
            if (sprite == null) return null;
            SpriteRenderer sr = MakeSprite("MV_Fx", sprite, color, order, null);
            sr.transform.position = new Vector3(at.x, at.y, 0f);
            sr.transform.rotation = Quaternion.Euler(0f, 0f, angle);
            FxSprite anim = sr.gameObject.AddComponent<FxSprite>();
            // Init applies the starting scale and colour at once, so the first rendered frame
            // already shows fromScale.
            anim.Init(sr, fromScale, toScale, color, life);
            return anim;
        }

        /// <summary>A streamer that drifts outward against damping, spins, and fades over
        /// <paramref name="life"/>. A null <paramref name="sprite"/> spawns nothing.</summary>
        internal static void Drift(Sprite sprite, Vector2 at, Vector2 velocity, float size,
                                   Color color, float life, float spin, int order = 15)
        {
            if (sprite == null) return;
            SpriteRenderer sr = MakeSprite("MV_Drift", sprite, color, order, null);
            sr.transform.position = new Vector3(at.x, at.y, 0f);
            // Set here because FxDrift.Init does not touch the transform and its first scale comes
            // only in Update.
            sr.transform.localScale = new Vector3(size, size, 1f);
            sr.gameObject.AddComponent<FxDrift>().Init(sr, velocity, size, color, life, spin);
        }

        /// <summary>A mark that opens, holds, closes and rotates steadily. A null
        /// <paramref name="sprite"/> spawns nothing.</summary>
        internal static void Spinner(Sprite sprite, Vector2 at,
                                     float size, Color color, float life,
                                     float degPerSec, int order = 16)
        {
            if (sprite == null) return;
            SpriteRenderer sr = MakeSprite("MV_Spinner", sprite, color, order, null);
            sr.transform.position = new Vector3(at.x, at.y, 0f);
            sr.gameObject.AddComponent<FxSpinner>().Init(sr, size, color, life, degPerSec);
        }

        /// <summary>A beam between two points that thins and fades
        /// while <paramref name="life"/> elapses, then destroys itself.</summary>
        internal static void Beam(Vector2 a, Vector2 b, float width, Color color, float life)
        {
            Vector2 d = b - a;
            // Beams shorter than 0.01 units spawn nothing, so Stretch's own length floor is never
            // reached from here.
            if (d.magnitude < 0.01f) return;
            SpriteRenderer sr = MakeSprite("MV_Beam", BeamSprite, color, 16, null);
            // The length and width passed in become the x and y scale, which equal world units
            // only because BeamSprite is one unit square with a left pivot.
            Stretch(sr, a, b, width);
            // FxBeam keeps the x scale that Stretch set and thins only y.
            sr.gameObject.AddComponent<FxBeam>().Init(sr, width, color, life);
        }

        /// <summary>Stretches a renderer from A to B with the given width.</summary>
        internal static void Stretch(SpriteRenderer sr, Vector2 a, Vector2 b, float width)
        {
            // Unlike PlaceStrip, this divides by no sprite size, so it assumes a one-unit sprite
            // pivoted at its left edge.
            Vector2 d = b - a;
            float len = Mathf.Max(0.01f, d.magnitude);
            sr.transform.position = new Vector3(a.x, a.y, 0f);
            sr.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
            sr.transform.localScale = new Vector3(len, width, 1f);
        }
    }

    /// <summary>Expands from a start scale to an end scale while fading, once.</summary>
    public class FxSprite : MonoBehaviour
    {
        private SpriteRenderer sr;
        private float from;
        private float to;
        private float life;
        private float age;
        private Color color;

        internal void Init(SpriteRenderer r, float fromScale, float toScale,
                           Color c, float lifetime)
        {
            sr = r;
            from = fromScale;
            to = toScale;
            color = c;
            // The 0.02 floor keeps age divided by life finite and lets a zero or negative lifetime
            // still show briefly.
            life = Mathf.Max(0.02f, lifetime);
            Apply();
        }

        private void Update()
        {
            age += Time.deltaTime;
            // The object is also destroyed when its renderer was removed elsewhere.
            if (age >= life || sr == null) { Destroy(gameObject); return; }
            Apply();
        }

        private void Apply()
        {
            if (sr == null) return;
            float k = age / life;
            // Ease-out growth: quick bloom, slower settle.
            float eased = Mathf.Lerp(from, to, 1f - (1f - k) * (1f - k));
            // An ease-out curve: with from 0.4 and to 1, k = 0.5 is already 75% of the way, giving
            // 0.85.
            transform.localScale = new Vector3(eased, eased, 1f);
            Color c = color;
            // Alpha falls as 1 - k squared, so it stays high early: 75% at the halfway point, then
            // drops quickly.
            c.a = color.a * (1f - k * k);
            sr.color = c;
        }
    }

    /// <summary>A streamer that keeps moving outward but bleeds its speed, spins,
    /// and fades.</summary>
    public class FxDrift : MonoBehaviour
    {
        private SpriteRenderer sr;
        private Vector2 vel;
        private float size;
        private float life;
        private float age;
        private float spin;
        private Color color;

        internal void Init(SpriteRenderer r, Vector2 velocity, float s, Color c,
                           float lifetime, float spinDeg)
        {
            sr = r;
            vel = velocity;
            size = s;
            color = c;
            life = Mathf.Max(0.02f, lifetime);
            spin = spinDeg;
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            age += dt;
            if (age >= life || sr == null) { Destroy(gameObject); return; }
            float k = age / life;
            // At 60 frames per second each frame keeps about 96.3% of the speed; the Max keeps a
            // single frame longer than about 0.45 seconds from reversing the direction.
            vel *= Mathf.Max(0f, 1f - 2.2f * dt);                   // damping
            transform.position = transform.position + (Vector3)(vel * dt);
            // Spin accumulates by reading back the current z angle each frame.
            transform.rotation = Quaternion.Euler(0f, 0f,
                transform.eulerAngles.z + spin * dt);
            // Grow in over the first part of life, hold, fade out.
            float grow = size * (0.6f + 0.4f * Mathf.Min(1f, k * 6f));
            // Scale rises from 60% to full over the first sixth of life, where k times 6 reaches
            // 1, then holds.
            transform.localScale = new Vector3(grow, grow, 1f);
            Color c = color;
            c.a = color.a * (1f - k * k);
            sr.color = c;
        }
    }

    /// <summary>
    /// A mark that opens, holds, then closes with eased ends, wobbling slightly
    /// and rotating steadily the whole time.
    /// </summary>
    public class FxSpinner : MonoBehaviour
    {
        private const float OpenTime = 0.12f;
        private const float CloseTime = 0.18f;

        private SpriteRenderer sr;
        private float size;
        private float life;
        private float age;
        private float spin;
        private Color color;

        internal void Init(SpriteRenderer r, float s, Color c,
                           float lifetime, float degPerSec)
        {
            sr = r;
            size = s;
            color = c;
            // The floor covers the open plus the close, so the two phases never overlap.
            life = Mathf.Max(OpenTime + CloseTime, lifetime);
            spin = degPerSec;
            // Zero scale keeps the mark invisible until its first Update.
            transform.localScale = Vector3.zero;
        }

        private void Update()
        {
            age += Time.deltaTime;
            if (age >= life || sr == null) { Destroy(gameObject); return; }
            float p;
            // With life 1 the mark opens over 0 to 0.12, holds, and closes from 0.82 to 1; the
            // floor in Init keeps these windows apart.
            if (age < OpenTime) p = age / OpenTime;
            else if (age > life - CloseTime) p = (life - age) / CloseTime;
            else p = 1f;
            // Smoothstep gives zero slope at both ends of each phase.
            p = p * p * (3f - 2f * p);                 // ease both ends
            // A shallow wobble — it reads as alive.
            float wob = 1f + 0.05f * Mathf.Sin(age * 25f);
            // x is multiplied and y divided by the wobble, so the mark squashes and stretches by
            // about 5% while keeping roughly the same area.
            transform.localScale = new Vector3(size * p * wob, size * p / wob, 1f);
            // Angle grows with age rather than accumulating, and the minus sign makes positive
            // degPerSec turn clockwise.
            transform.rotation = Quaternion.Euler(0f, 0f, -spin * age);
            Color c = color;
            // Alpha reaches full once p passes about 0.67, ahead of the scale.
            c.a = color.a * Mathf.Clamp01(p * 1.5f);
            sr.color = c;
        }
        }

    /// <summary>A beam, thinning as it goes.</summary>
    public class FxBeam : MonoBehaviour
    {
        private SpriteRenderer sr;
        private float width;
        private float life;
        private float age;
        private Color color;

        internal void Init(SpriteRenderer r, float w, Color c, float lifetime)
        {
            sr = r;
            width = w;
            color = c;
            life = Mathf.Max(0.02f, lifetime);
        }

        private void Update()
        {
            age += Time.deltaTime;
            if (age >= life || sr == null) { Destroy(gameObject); return; }
            float k = age / life;
            Vector3 s = transform.localScale;
            // Width narrows linearly to 30% of its start while alpha falls linearly to zero.
            transform.localScale = new Vector3(s.x, width * (1f - 0.7f * k), 1f);
            Color c = color;
            c.a = color.a * (1f - k);
            sr.color = c;
        }
    }

    /// <summary>
    /// A dot that moves along its velocity, is stretched and turned to face its travel, and shrinks
    /// to half size while fading to zero over its life.
    /// </summary>
    public class FxSpark : MonoBehaviour
    {
        private SpriteRenderer sr;
        private Vector2 vel;
        private float size;
        private float life;
        private float age;
        private Color color;

        internal void Init(SpriteRenderer r, Vector2 velocity, float s, Color c, float lifetime)
        {
            sr = r;
            vel = velocity;
            size = s;
            color = c;
            life = Mathf.Max(0.02f, lifetime);
            Apply();
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            age += dt;
            if (age >= life || sr == null) { Destroy(gameObject); return; }
            // The position moves with this frame's velocity before damping reduces it.
            transform.position += (Vector3)(vel * dt);
            // At 60 frames per second about 91.7% of the speed survives each frame; a frame of 0.2
            // seconds or longer stops the spark outright.
            vel *= Mathf.Clamp01(1f - 5f * dt);
            Apply();
        }

        private void Apply()
        {
            if (sr == null) return;
            float k = age / life;
            float speed = vel.magnitude;
            // Stretch along travel.
            float stretch = 1f + Mathf.Min(4f, speed * 0.12f);
            // Below 0.01 speed the spark keeps its last facing. Speed 10 stretches it 2.2 times
            // long, and the 4 cap gives at most 5 times from about speed 33 upward.
            if (speed > 0.01f)
            {
                float face = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0f, 0f, face);
            }
            // Size shrinks linearly to half by the end of life.
            float shrink = size * (1f - 0.5f * k);
            transform.localScale = new Vector3(shrink * stretch, shrink, 1f);
            Color c = color;
            c.a = color.a * (1f - k);
            sr.color = c;
        }
        }
}
