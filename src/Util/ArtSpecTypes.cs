namespace MultiverseCards.Util;

internal static partial class ArtSpec
{
    /// <summary>
    /// One image of a card's art, placed on the 1100 × 880 art canvas in canvas pixels with y
    /// down, as the art was drawn. Layers are drawn in list order, later ones on top.
    /// </summary>
    internal sealed class Layer
    {
        /// <summary>Names the layer's image: Art/&lt;card key&gt;.&lt;Name&gt;.png.</summary>
        internal string Name;
        /// <summary>The image's rectangle: top-left corner, width and height.</summary>
        internal float X, Y, W, H;
        /// <summary>The point the layer turns and scales about, on the canvas (not inside the
        /// rectangle), so several layers can share one centre.</summary>
        internal float Px, Py;
        /// <summary>Played together; an empty list is a still layer.</summary>
        internal Motion[] Motions;
    }

    /// <summary>
    /// One repeating movement of a layer. Every motion repeats each <see cref="P"/> seconds and
    /// is shifted by <see cref="Ph"/> periods; what A, B and the X0..Y1 pair mean depends on
    /// <see cref="Type"/> (see <see cref="MotionType"/>). Fields left out are 0.
    /// </summary>
    internal sealed class Motion
    {
        internal MotionType Type;
        /// <summary>Period in seconds.</summary>
        internal float P;
        /// <summary>Amplitude: pixels, degrees, or a fraction of scale or opacity.</summary>
        internal float A;
        /// <summary>A second amplitude, for the opacity of a Flicker.</summary>
        internal float B;
        /// <summary>Phase, as a fraction of the period (may be negative or above 1).</summary>
        internal float Ph;
        /// <summary>Ranges: a path from (X0, Y0) to (X1, Y1) in canvas pixels with y up, a
        /// direction for a Strike, or a scale range X0 to X1.</summary>
        internal float X0, Y0, X1, Y1;
    }

    /// <summary>
    /// What a motion does over each period, with u the time into the period as a fraction
    /// (0 to 1) and a wave the sine of a full turn over the period. Offsets are canvas pixels
    /// with y up; turns are degrees, positive anticlockwise.
    /// </summary>
    internal enum MotionType
    {
        /// <summary>Scale swings by ±A about 1 on a wave.</summary>
        Pulse,
        /// <summary>Turns steadily, A degrees each period.</summary>
        Spin,
        /// <summary>Travels from (X0, Y0) to (X1, Y1) over the period, then starts over.</summary>
        Loopmove,
        /// <summary>A quick thrust A pixels sideways at the start of the period, easing back.</summary>
        Jab,
        /// <summary>Rises and falls ±A pixels on a wave.</summary>
        Bob,
        /// <summary>Rocks ±A degrees on a wave.</summary>
        Sway,
        /// <summary>Opacity dips by A and back on a wave.</summary>
        Fade,
        /// <summary>Grows from scale X0 to X1 over the period while fading out, then starts over.</summary>
        Expand,
        /// <summary>A scale kick of A at the start of the period that settles back.</summary>
        Hit,
        /// <summary>A quick thrust along (X1, Y1) from (X0, Y0), A pixels per unit, easing back.</summary>
        Strike,
        /// <summary>Swings through A degrees and back over the period.</summary>
        Swing,
        /// <summary>Closes vertically and reopens, briefly, once each period.</summary>
        Blink,
        /// <summary>Bursts from scale X0 to X1, fast then slowing, while fading out.</summary>
        Burst,
        /// <summary>Steps to a new random scale (±A) and opacity (down to 1 − B) every period.</summary>
        Flicker,
        /// <summary>Trembles up to A pixels each way.</summary>
        Shake,
    }
}
