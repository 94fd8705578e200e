using UnityEngine;
using UnityEngine.UI;
using MultiverseCards.Core;

namespace MultiverseCards.Util;

/// <summary>
/// Builds a card's animated art from its <see cref="ArtSpec"/> entry: one UI image per layer on
/// an 1100 × 880 canvas, each layer's motions played by a <see cref="CardArtLayer"/>. The game
/// copies the returned object for every card it shows.
/// </summary>
internal static class CardArt
{
    /// <summary>The size of the canvas the spec's rectangles and pivots are measured on.</summary>
    internal const float CanvasWidth = 1100f;
    internal const float CanvasHeight = 880f;

    /// <summary>The art object for a card key, or null (with a warning) for a key the spec does
    /// not know, so the card is built without art rather than failing.</summary>
    internal static GameObject Get(string key)
    {
        ArtSpec.Layer[] layers;
        if (!ArtSpec.Cards.TryGetValue(key, out layers))
        {
            Plugin.Log?.LogWarning("No card art for '" + key + "'.");
            return null;
        }
        GameObject root = new GameObject("CardArt_" + key, typeof(RectTransform));
        RectTransform canvas = root.GetComponent<RectTransform>();
        canvas.sizeDelta = new Vector2(CanvasWidth, CanvasHeight);
        // Added in spec order: UI draws later siblings on top, so the first layer is the back.
        for (int i = 0; i < layers.Length; i++)
        {
            ArtSpec.Layer layer = layers[i];
            GameObject go = new GameObject(layer.Name, typeof(RectTransform));
            RectTransform rt = go.GetComponent<RectTransform>();
            rt.SetParent(canvas, false);
            Place(rt, layer);
            Image image = go.AddComponent<Image>();
            image.sprite = LayerSprite(key, layer.Name);
            if (layer.Motions.Length > 0) go.AddComponent<CardArtLayer>().Init(key, i);
        }
        return root;
    }

    /// <summary>
    /// Puts a layer's rectangle where the spec draws it. The spec measures from the canvas's
    /// top-left corner with y down, so the layer hangs from that corner and y is negated; the
    /// pivot is a canvas point, so it is turned into a fraction of the rectangle (it may lie
    /// outside it) and the layer is positioned by that point.
    /// </summary>
    private static void Place(RectTransform rt, ArtSpec.Layer layer)
    {
        rt.anchorMin = new Vector2(0f, 1f);
        rt.anchorMax = new Vector2(0f, 1f);
        rt.sizeDelta = new Vector2(layer.W, layer.H);
        rt.pivot = new Vector2((layer.Px - layer.X) / layer.W, 1f - (layer.Py - layer.Y) / layer.H);
        rt.anchoredPosition = new Vector2(layer.Px, -layer.Py);
        rt.localRotation = Quaternion.identity;
        rt.localScale = Vector3.one;
    }

    /// <summary>The layer's embedded image, Art/&lt;key&gt;.&lt;layer&gt;.png; null (warned by
    /// the loader) when it is missing.</summary>
    private static Sprite LayerSprite(string key, string layer)
    {
        Texture2D t = Fx.LoadTexture("MultiverseCards.Art." + key + "." + layer + ".png");
        return t == null ? null : Visuals.MakeSprite(t, new Vector2(0.5f, 0.5f), "MV_Art_" + key + "." + layer);
    }
}

/// <summary>
/// Plays one art layer's motions. Only the card key and layer index are kept (serialized), and
/// the motions and resting place are read back from the spec, so a copy the game makes of the
/// art plays the same way from its own start, whatever pose the original was in.
/// </summary>
public class CardArtLayer : MonoBehaviour
{
    [SerializeField] private string key;
    [SerializeField] private int index;

    private ArtSpec.Layer layer;
    private RectTransform rt;
    private Image image;
    private float age;

    internal void Init(string cardKey, int layerIndex)
    {
        key = cardKey;
        index = layerIndex;
    }

    private void Start()
    {
        layer = ArtSpec.Cards[key][index];
        rt = GetComponent<RectTransform>();
        image = GetComponent<Image>();
        Apply();
    }

    private void Update()
    {
        // Unscaled, so the art keeps its own pace when the game slows time.
        age += Time.unscaledDeltaTime;
        Apply();
    }

    /// <summary>Sums every motion's movement and turn, multiplies their scales and opacities,
    /// and sets the result over the layer's resting place.</summary>
    private void Apply()
    {
        if (layer == null || rt == null) return;
        Vector2 offset = Vector2.zero;
        Vector2 scale = Vector2.one;
        float angle = 0f;
        float alpha = 1f;
        ArtSpec.Motion[] motions = layer.Motions;
        for (int i = 0; i < motions.Length; i++)
        {
            ArtSpec.Motion m = motions[i];
            // cycles counts periods since the start, shifted by the phase; u is the part of the
            // current period gone by (0 to 1, also for a negative phase) and wave a sine over it.
            float cycles = age / m.P + m.Ph;
            float u = cycles - Mathf.Floor(cycles);
            float wave = Mathf.Sin(2f * Mathf.PI * cycles);
            switch (m.Type)
            {
                case ArtSpec.MotionType.Pulse:
                    scale *= 1f + m.A * wave;
                    break;
                case ArtSpec.MotionType.Spin:
                    angle += m.A * cycles;
                    break;
                case ArtSpec.MotionType.Loopmove:
                    offset += Vector2.Lerp(new Vector2(m.X0, m.Y0), new Vector2(m.X1, m.Y1), u);
                    break;
                case ArtSpec.MotionType.Jab:
                    offset.x += m.A * Thrust(u);
                    break;
                case ArtSpec.MotionType.Bob:
                    offset.y += m.A * wave;
                    break;
                case ArtSpec.MotionType.Sway:
                    angle += m.A * wave;
                    break;
                case ArtSpec.MotionType.Fade:
                    alpha *= 1f - m.A * (0.5f + 0.5f * wave);
                    break;
                case ArtSpec.MotionType.Expand:
                    scale *= Mathf.Lerp(m.X0, m.X1, u);
                    alpha *= 1f - u;
                    break;
                case ArtSpec.MotionType.Hit:
                {
                    // The kick is spent a quarter of the way through the period.
                    float k = 1f - Mathf.Min(1f, u / 0.25f);
                    scale *= 1f + m.A * k * k;
                    break;
                }
                case ArtSpec.MotionType.Strike:
                    offset += m.A * Vector2.Lerp(new Vector2(m.X0, m.Y0), new Vector2(m.X1, m.Y1), Thrust(u));
                    break;
                case ArtSpec.MotionType.Swing:
                    angle += m.A * (0.5f - 0.5f * Mathf.Cos(2f * Mathf.PI * cycles));
                    break;
                case ArtSpec.MotionType.Blink:
                    // Shut at 3% of the period and open again at 6%.
                    if (u < 0.06f) scale.y *= Mathf.Abs(1f - u / 0.03f);
                    break;
                case ArtSpec.MotionType.Burst:
                {
                    float k = 1f - u;
                    scale *= Mathf.Lerp(m.X0, m.X1, 1f - k * k);
                    alpha *= k * k;
                    break;
                }
                case ArtSpec.MotionType.Flicker:
                {
                    // One random draw per period, the same every run; the seed keeps layers and
                    // motions from flickering in step.
                    int step = Mathf.FloorToInt(cycles);
                    int seed = index * 131 + i * 17;
                    scale *= 1f + m.A * (Noise(step, seed) * 2f - 1f);
                    alpha *= 1f - m.B * Noise(step, seed + 1);
                    break;
                }
                case ArtSpec.MotionType.Shake:
                    // Two fast, unrelated sines give a tremor that never settles into a line.
                    offset += m.A * new Vector2(Mathf.Sin(2f * Mathf.PI * cycles * 11f),
                                                Mathf.Sin(2f * Mathf.PI * cycles * 7f + 1f));
                    break;
            }
        }
        rt.anchoredPosition = new Vector2(layer.Px, -layer.Py) + offset;
        rt.localRotation = Quaternion.Euler(0f, 0f, angle);
        rt.localScale = new Vector3(scale.x, scale.y, 1f);
        if (image != null)
        {
            Color c = image.color;
            c.a = alpha;
            image.color = c;
        }
    }

    /// <summary>A thrust over one period: out to 1 in the first 15%, then easing back to 0.</summary>
    private static float Thrust(float u)
    {
        if (u < 0.15f) return u / 0.15f;
        float back = 1f - (u - 0.15f) / 0.85f;
        return back * back;
    }

    /// <summary>A repeatable value in 0..1 for a step and seed.</summary>
    private static float Noise(int step, int seed)
    {
        unchecked
        {
            uint h = (uint)step * 374761393u + (uint)seed * 668265263u;
            h = (h ^ (h >> 13)) * 1274126177u;
            h ^= h >> 16;
            return (h & 0xFFFFFF) / 16777216f;
        }
    }
}
