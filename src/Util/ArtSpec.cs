/*
 * Builds, once, a static lookup from card key strings to arrays of Layer records. Each Layer
 * carries a Name, the values X, Y, W, H, Px and Py, and its own array of Motion records tagged
 * with a MotionType. The whole table is a single collection initializer that runs as part of
 * ArtSpec's static initialization, no later than the first read of Cards. After that, every reader
 * shares it, and array index gives each card's layer order and each layer's motion order. A Motion
 * sets only the fields its entry lists and leaves the rest at Motion's defaults. Many values are
 * tied to partner entries by fixed equalities or offsets, noted beside each card, so editing one
 * entry often means editing its partners.
 */
using System.Collections.Generic;

namespace MultiverseCards.Util;

internal static partial class ArtSpec
{
    /// <summary>Card key -> its ordered animated layers.</summary>
    internal static readonly Dictionary<string, Layer[]> Cards = new Dictionary<string, Layer[]>
    {
        {
            "portal_gun", new[]
            {
                new Layer
                {
                    // Each { key, array } pair in the initializer calls Dictionary.Add, so a
                    // second card with an existing key throws ArgumentException while the field is
                    // built; callers then see TypeInitializationException and ArtSpec stays
                    // unusable. Lookups use the default string comparer, so a key matches only
                    // with exact case and spelling. In portal_gun, glow, swirl and rim share Px
                    // 790 and Py 390. For glow, X + W / 2 = 563.33 + 226.665 = 789.995, which is
                    // within 0.01 of Px. For rim, Y + H / 2 = 136.67 + 236.665 = 373.335, not 390,
                    // so Py is not derived from the other four values.
                    Name = "glow", X = 563.33f, Y = 163.33f, W = 453.33f, H = 453.33f,
                    Px = 790f, Py = 390f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.2f, A = 0.06f },
                    },
                },
                new Layer
                {
                    Name = "swirl", X = 601.67f, Y = 201.67f, W = 376.67f, H = 376.67f,
                    Px = 790f, Py = 390f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = -150f },
                    },
                },
                new Layer
                {
                    Name = "rim", X = 565f, Y = 136.67f, W = 450f, H = 473.33f,
                    Px = 790f, Py = 390f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 40f },
                        new Motion { Type = MotionType.Pulse, P = 0.6f, A = 0.02f },
                    },
                },
                new Layer
                {
                    Name = "blobs", X = 496.67f, Y = 441.67f, W = 141.67f, H = 95f,
                    Px = 567.5f, Py = 489.1667f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // Only P and the four X0/Y0/X1/Y1 values are set here, so A and Ph
                            // keep Motion's defaults. For blobs, Px and Py equal X + W / 2 =
                            // 496.67 + 70.835 = 567.505 and Y + H / 2 = 441.67 + 47.5 = 489.17
                            // within rounding, as many four-decimal Px/Py values in this table do.
                            // gun breaks that relation (98.33 + 242.5 = 340.83 against Px 380), so
                            // Px and Py cannot be recomputed from the other fields when a layer is
                            // moved. gun's Bob P 2.4 is three times its Jab P 0.8.
                            Type = MotionType.Loopmove, P = 0.8f,
                            X0 = -10f, Y0 = 0f, X1 = 200f, Y1 = 70f,
                        },
                    },
                },
                new Layer
                {
                    Name = "gun", X = 98.33f, Y = 370f, W = 485f, H = 313.33f,
                    Px = 380f, Py = 500f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Jab, P = 0.8f, A = -14f },
                        new Motion { Type = MotionType.Bob, P = 2.4f, A = 6f },
                    },
                },
            }
        },
        {
            "pickle_rick", new[]
            {
                new Layer
                {
                    // Every Spin entry in this table, this one included, uses P 1.0f; the entries
                    // differ only in A. Within pickle_rick, pickle's Sway P 3.2 is twice its Bob P
                    // 1.6, and sparkles' Fade P 1.8 is twice its Pulse P 0.9. pickle and sparkles
                    // share Px 560 and Py 440. rays uses Py 430, which is Y + H / 2 = 86.67 +
                    // 343.335 = 430.005.
                    Name = "rays", X = 216.67f, Y = 86.67f, W = 686.67f, H = 686.67f,
                    Px = 560f, Py = 430f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 10f },
                        new Motion { Type = MotionType.Pulse, P = 1.6f, A = 0.04f },
                    },
                },
                new Layer
                {
                    Name = "pickle", X = 366.67f, Y = 175f, W = 381.67f, H = 533.33f,
                    Px = 560f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 1.6f, A = 10f },
                        new Motion { Type = MotionType.Sway, P = 3.2f, A = 2f },
                    },
                },
                new Layer
                {
                    Name = "sparkles", X = 256.67f, Y = 193.33f, W = 625f, H = 495f,
                    Px = 560f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 0.9f, A = 0.25f },
                        new Motion { Type = MotionType.Fade, P = 1.8f, A = 0.5f },
                    },
                },
            }
        },
        {
            "get_schwifty", new[]
            {
                new Layer
                {
                    // get_schwifty has five layers: the two wave layers, then notes, speaker and
                    // woofer. Both wave layers use Px 510 although their X runs from 545 to
                    // 663.33, so Px lies outside that span. speaker and woofer share Px 395, which
                    // matches X + W / 2 for both (213.33 + 181.665 = 394.995 and 256.67 + 138.335
                    // = 395.005), while their Py values of 680 and 510 differ. The two carry
                    // identical Hit entries (P 0.5, A 0.03), and woofer's extra Pulse uses P 0.25,
                    // half of that.
                    Name = "wave_a", X = 545f, Y = 300f, W = 118.33f, H = 240f,
                    Px = 510f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // This Expand sets P, Ph, X0 and X1 only, so A, B, Y0 and Y1 keep
                            // Motion's defaults. Here X0 0.8 is below X1 2.8, whereas paradox's
                            // Expand entries later in the table list X0 above X1.
                            Type = MotionType.Expand, P = 1.0f,
                            Ph = 0.05f, X0 = 0.8f, X1 = 2.8f,
                        },
                    },
                },
                new Layer
                {
                    Name = "wave_b", X = 545f, Y = 300f, W = 118.33f, H = 240f,
                    Px = 510f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // wave_b repeats wave_a field for field except Ph, which is 0.55
                            // against 0.05, a gap of exactly 0.5. The same pair of Ph values
                            // reappears in meeseeks_chorus with X1 2.6. Editing the X, Y, W, H or
                            // P of one wave layer without the other breaks the match the two
                            // entries currently keep.
                            Type = MotionType.Expand, P = 1.0f,
                            Ph = 0.55f, X0 = 0.8f, X1 = 2.8f,
                        },
                    },
                },
                new Layer
                {
                    Name = "notes", X = 665f, Y = 180f, W = 275f, H = 470f,
                    Px = 780f, Py = 460f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // notes carries two motions, held in index order: a Loopmove with P
                            // 2.0 and a Sway with P 1.0, so the Loopmove P is twice the Sway P.
                            // meeseeks_chorus has a notes layer with the same P values and Sway A
                            // 6, but with Y0 -40 and Y1 100 instead of -50 and 110.
                            Type = MotionType.Loopmove, P = 2.0f,
                            X0 = -20f, Y0 = -50f, X1 = 40f, Y1 = 110f,
                        },
                        new Motion { Type = MotionType.Sway, P = 1.0f, A = 6f },
                    },
                },
                new Layer
                {
                    Name = "speaker", X = 213.33f, Y = 143.33f, W = 363.33f, H = 573.33f,
                    Px = 395f, Py = 680f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 0.5f, A = 0.03f },
                    },
                },
                new Layer
                {
                    Name = "woofer", X = 256.67f, Y = 371.67f, W = 276.67f, H = 276.67f,
                    Px = 395f, Py = 510f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 0.5f, A = 0.03f },
                        new Motion { Type = MotionType.Pulse, P = 0.25f, A = 0.06f },
                    },
                },
            }
        },
        {
            "plumbus", new[]
            {
                new Layer
                {
                    // plumbus has four layers: bubbles, gadget, dial and sparkle. gadget and dial
                    // carry identical Bob entries (P 2.4, A 8), so changing one without the other
                    // makes them differ. gadget adds a Sway with the same P 2.4 and Ph 0.25, and
                    // dial adds a Spin with A -120. sparkle's Fade P 2.2 is twice its Pulse P 1.1.
                    // gadget uses Py 660, while dial and sparkle use 490 and 430.
                    Name = "bubbles", X = 221.67f, Y = 221.67f, W = 711.67f, H = 210f,
                    Px = 577.5f, Py = 326.6667f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // bubbles' Px and Py match X + W / 2 = 221.67 + 355.835 = 577.505 and
                            // Y + H / 2 = 221.67 + 105 = 326.67 within rounding. The Loopmove sets
                            // all four of X0, Y0, X1 and Y1, with Y0 -30 and Y1 110, and leaves A
                            // and Ph at Motion's defaults.
                            Type = MotionType.Loopmove, P = 2.2f,
                            X0 = 0f, Y0 = -30f, X1 = 10f, Y1 = 110f,
                        },
                    },
                },
                new Layer
                {
                    Name = "gadget", X = 270f, Y = 76.67f, W = 588.33f, H = 633.33f,
                    Px = 560f, Py = 660f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.4f, A = 8f },
                        new Motion { Type = MotionType.Sway, P = 2.4f, A = 2f, Ph = 0.25f },
                    },
                },
                new Layer
                {
                    Name = "dial", X = 476.67f, Y = 406.67f, W = 166.67f, H = 166.67f,
                    Px = 560f, Py = 490f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.4f, A = 8f },
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = -120f },
                    },
                },
                new Layer
                {
                    Name = "sparkle", X = 381.67f, Y = 201.67f, W = 366.67f, H = 456.67f,
                    Px = 560f, Py = 430f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.1f, A = 0.25f },
                        new Motion { Type = MotionType.Fade, P = 2.2f, A = 0.6f },
                    },
                },
            }
        },
        {
            "rewind", new[]
            {
                new Layer
                {
                    // All five rewind layers share Px 550 and Py 420. For face and cap these equal
                    // X + W / 2 (318.33 + 231.665 = 549.995; 498.33 + 51.665 = 549.995). For hour,
                    // X + W / 2 is 436.67 + 79.165 = 515.835, so hour and minute use the shared
                    // value rather than their own midpoint. arrows, hour and minute each carry one
                    // Spin, with A 45, 30 and 320. cap has an empty Motion array instead of null,
                    // so a loop over its motions runs zero times.
                    Name = "arrows", X = 255f, Y = 126.67f, W = 590f, H = 586.67f,
                    Px = 550f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 45f },
                    },
                },
                new Layer
                {
                    Name = "face", X = 318.33f, Y = 188.33f, W = 463.33f, H = 463.33f,
                    Px = 550f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.6f, A = 0.015f },
                    },
                },
                new Layer
                {
                    Name = "hour", X = 436.67f, Y = 340f, W = 158.33f, H = 123.33f,
                    Px = 550f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 30f },
                    },
                },
                new Layer
                {
                    Name = "minute", X = 505f, Y = 261.67f, W = 191.67f, H = 210f,
                    Px = 550f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 320f },
                    },
                },
                new Layer
                {
                    Name = "cap", X = 498.33f, Y = 368.33f, W = 103.33f, H = 103.33f,
                    Px = 550f, Py = 420f,
                    Motions = new Motion[0],
                },
            }
        },
        {
            "echo_round", new[]
            {
                new Layer
                {
                    // echo_round's three ghost layers each have one Fade with P 1.2. In array
                    // order (ghost_3, ghost_2, ghost_1), A falls by 0.05 (0.9, 0.85, 0.8) and Ph
                    // rises by 0.12 (0, 0.12, 0.24). ghost_3 leaves Ph unset and so keeps Motion's
                    // default. Each ghost's Px and Py match X + W / 2 and Y + H / 2; for ghost_1
                    // these are 403.33 + 191.665 = 594.995 and 378.33 + 86.665 = 464.995.
                    Name = "ghost_3", X = 111.67f, Y = 476.67f, W = 280f, H = 136.67f,
                    Px = 251.6667f, Py = 545f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.9f },
                    },
                },
                new Layer
                {
                    Name = "ghost_2", X = 256.67f, Y = 426.67f, W = 333.33f, H = 156.67f,
                    Px = 423.3333f, Py = 505f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.85f, Ph = 0.12f },
                    },
                },
                new Layer
                {
                    Name = "ghost_1", X = 403.33f, Y = 378.33f, W = 383.33f, H = 173.33f,
                    Px = 595f, Py = 465f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.8f, Ph = 0.24f },
                    },
                },
                new Layer
                {
                    Name = "ripple", X = 970f, Y = 325f, W = 115f, H = 190f,
                    Px = 975f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // ripple's Py 420 equals 325 + 95, but its Px 975 is not X + W / 2,
                            // which is 970 + 57.5 = 1027.5. The Expand runs from X0 0.8 to X1 2.3
                            // with Ph 0.4. Every P in echo_round is 1.2 except the bullet's Bob at
                            // 2.4, twice that value. The bullet's Jab sets A 18 and Ph 0.7.
                            Type = MotionType.Expand, P = 1.2f,
                            Ph = 0.4f, X0 = 0.8f, X1 = 2.3f,
                        },
                    },
                },
                new Layer
                {
                    Name = "bullet", X = 553.33f, Y = 333.33f, W = 426.67f, H = 180f,
                    Px = 760f, Py = 430f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Jab, P = 1.2f, A = 18f, Ph = 0.7f },
                        new Motion { Type = MotionType.Bob, P = 2.4f, A = 5f },
                    },
                },
            }
        },
        {
            "stopwatch", new[]
            {
                new Layer
                {
                    // stopwatch has five layers: freeze, bullets, button, watch and hand. Every
                    // motion here uses P 2.0 except bullets' Bob at 2.6. freeze's Px and Py equal
                    // X + W / 2 = 306.67 + 243.335 = 550.005 and Y + H / 2 = 216.67 + 243.335 =
                    // 460.005. watch and hand reuse 550 and 460 although their own midpoints
                    // differ (for hand, 500 + 82.5 = 582.5).
                    Name = "freeze", X = 306.67f, Y = 216.67f, W = 486.67f, H = 486.67f,
                    Px = 550f, Py = 460f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // No Ph is set on this Expand, so it keeps Motion's default; X0 is
                            // 0.95 and X1 is 1.7. bullets below uses Px 568.3333, which matches
                            // 98.33 + 470 = 568.33.
                            Type = MotionType.Expand, P = 2.0f,
                            X0 = 0.95f, X1 = 1.7f,
                        },
                    },
                },
                new Layer
                {
                    Name = "bullets", X = 98.33f, Y = 166.67f, W = 940f, H = 556.67f,
                    Px = 568.3333f, Py = 445f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.6f, A = 5f },
                    },
                },
                new Layer
                {
                    Name = "button", X = 478.33f, Y = 118.33f, W = 143.33f, H = 148.33f,
                    Px = 550f, Py = 201f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // Every Strike entry in this table sets X0 and Y0 to 0 and gives an
                            // (X1, Y1) pair whose squares sum to 1 within rounding; here (0, -1)
                            // gives 0 + 1 = 1. button's Px 550 matches 478.33 + 71.665 = 549.995.
                            // Its Py 201 does not match Y + H / 2 = 118.33 + 74.165 = 192.495.
                            Type = MotionType.Strike, P = 2.0f, A = 14f,
                            X0 = 0f, Y0 = 0f, X1 = 0f, Y1 = -1f,
                        },
                    },
                },
                new Layer
                {
                    Name = "watch", X = 323.33f, Y = 191.67f, W = 453.33f, H = 495f,
                    Px = 550f, Py = 460f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // This Hit sets A 0.02 and a small Ph 0.02 alongside the card's shared
                            // P 2.0. hand's Swing below uses the same P with A -8.
                            Type = MotionType.Hit, P = 2.0f, A = 0.02f,
                            Ph = 0.02f,
                        },
                    },
                },
                new Layer
                {
                    Name = "hand", X = 500f, Y = 328.33f, W = 165f, H = 183.33f,
                    Px = 550f, Py = 460f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Swing, P = 2.0f, A = -8f },
                    },
                },
            }
        },
        {
            "deja_vu", new[]
            {
                new Layer
                {
                    // In deja_vu, ghost_a and ghost_b have the same Bob (P 1.6, A 10) and the same
                    // Fade (P 1.6, A 0.5). ghost_b's two Ph values are each 0.5 above ghost_a's: 0
                    // to 0.5 for Bob and 0.25 to 0.75 for Fade. Within each ghost, the Fade Ph is
                    // the Bob Ph plus 0.25. eye's Blink sets only P 3.2 and Ph 0.4, so its A stays
                    // at Motion's default. Every motion in this card uses P 1.6 except that Blink.
                    Name = "ghost_a", X = 293.33f, Y = 270f, W = 581.67f, H = 256.67f,
                    Px = 550f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 1.6f, A = 10f },
                        new Motion { Type = MotionType.Fade, P = 1.6f, A = 0.5f, Ph = 0.25f },
                    },
                },
                new Layer
                {
                    Name = "ghost_b", X = 230f, Y = 316.67f, W = 571.67f, H = 250f,
                    Px = 550f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 1.6f, A = 10f, Ph = 0.5f },
                        new Motion { Type = MotionType.Fade, P = 1.6f, A = 0.5f, Ph = 0.75f },
                    },
                },
                new Layer
                {
                    Name = "eye", X = 263.33f, Y = 293.33f, W = 573.33f, H = 253.33f,
                    Px = 550f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Blink, P = 3.2f, Ph = 0.4f },
                    },
                },
                new Layer
                {
                    Name = "bullet_ghost", X = 150f, Y = 371.67f, W = 263.33f, H = 123.33f,
                    Px = 281.6667f, Py = 433.3333f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // bullet_ghost's Loopmove is the bullet's below with Ph -0.07 added,
                            // so Ph can be negative in this data. Only X0 and X1 are set, leaving
                            // Y0 and Y1 at Motion's defaults. Px and Py match X + W / 2 = 150 +
                            // 131.665 = 281.665 and Y + H / 2 = 371.67 + 61.665 = 433.335.
                            Type = MotionType.Loopmove, P = 1.6f,
                            Ph = -0.07f, X0 = -80f, X1 = 560f,
                        },
                    },
                },
                new Layer
                {
                    Name = "bullet", X = 146.67f, Y = 370f, W = 268.33f, H = 128.33f,
                    Px = 280.8333f, Py = 434.1667f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // With no Ph, this Loopmove keeps Motion's default Ph. Its P, X0 and
                            // X1 equal bullet_ghost's, so the two entries differ only in that Ph.
                            // bullet's Px and Py, 146.67 + 134.165 = 280.835 and 370 + 64.165 =
                            // 434.165, again follow the midpoint relation.
                            Type = MotionType.Loopmove, P = 1.6f,
                            X0 = -80f, X1 = 560f,
                        },
                    },
                },
            }
        },
        {
            "magic_mushroom", new[]
            {
                new Layer
                {
                    // magic_mushroom's rays gives exact midpoints: 200 + 350 = 550 and 70 + 350 =
                    // 420. mushroom's Sway P 2.8 is twice its Hit P 1.4, and P 1.4 also appears on
                    // rays' Pulse and on both arrows layers. sparkles repeats pickle_rick's
                    // sparkles pattern (Pulse P 0.9, A 0.25; Fade P 1.8), with Fade A 0.55 instead
                    // of 0.5. mushroom uses Py 690, while its Y + H / 2 is 141.67 + 296.665 =
                    // 438.335.
                    Name = "rays", X = 200f, Y = 70f, W = 700f, H = 700f,
                    Px = 550f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 12f },
                        new Motion { Type = MotionType.Pulse, P = 1.4f, A = 0.04f },
                    },
                },
                new Layer
                {
                    Name = "mushroom", X = 278.33f, Y = 141.67f, W = 543.33f, H = 593.33f,
                    Px = 550f, Py = 690f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 1.4f, A = 0.05f },
                        new Motion { Type = MotionType.Sway, P = 2.8f, A = 1.5f },
                    },
                },
                new Layer
                {
                    Name = "arrows_a", X = 135f, Y = 410f, W = 825f, H = 225f,
                    Px = 547.5f, Py = 522.5f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // arrows_a's Loopmove keeps X0 and X1 at 0 and sets Y0 -30 and Y1 150.
                            // Its Px and Py match 135 + 412.5 = 547.5 and 410 + 112.5 = 522.5.
                            Type = MotionType.Loopmove, P = 1.4f,
                            X0 = 0f, Y0 = -30f, X1 = 0f, Y1 = 150f,
                        },
                    },
                },
                new Layer
                {
                    Name = "arrows_b", X = 110f, Y = 240f, W = 748.33f, H = 211.67f,
                    Px = 484.1667f, Py = 345.8333f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // arrows_b uses the same Loopmove values as arrows_a plus Ph 0.5, so
                            // the two layers differ in Ph and in their own X, Y, W and H. Px
                            // 484.1667 and Py 345.8333 match 110 + 374.165 and 240 + 105.835.
                            Type = MotionType.Loopmove, P = 1.4f,
                            Ph = 0.5f, X0 = 0f, Y0 = -30f, X1 = 0f, Y1 = 150f,
                        },
                    },
                },
                new Layer
                {
                    Name = "sparkles", X = 185f, Y = 73.33f, W = 736.67f, H = 711.67f,
                    Px = 550f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 0.9f, A = 0.25f },
                        new Motion { Type = MotionType.Fade, P = 1.8f, A = 0.55f },
                    },
                },
            }
        },
        {
            "rock_bottom", new[]
            {
                new Layer
                {
                    // rock_bottom's ground has an empty Motion array. The two arrow layers further
                    // down each carry three motions: two Bob entries with P 0.9 and 0.45 (half of
                    // 0.9), and a Hit with P 0.9 and A 0.16. arrow_l and arrow_r mirror each
                    // other: X 115 and 820 give Px 200 and 905 as X + 85. impact_l and impact_r
                    // reuse those Px values, since 61.67 + 138.335 = 200.005 and 766.67 + 138.335
                    // = 905.005.
                    Name = "ground", X = 83.33f, Y = 288.33f, W = 933.33f, H = 455f,
                    Px = 550f, Py = 662f,
                    Motions = new Motion[0],
                },
                new Layer
                {
                    Name = "impact_l", X = 61.67f, Y = 553.33f, W = 276.67f, H = 108.33f,
                    Px = 200f, Py = 648f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // impact_l's Burst has P 0.9, Ph 0.8, X0 0.85 and X1 1.35. arrow_l's
                            // Hit Ph 0.875 is 0.075 above this Ph. impact_r and arrow_r keep the
                            // same 0.075 gap at 1.3 and 1.375, so Ph values above 1.0 occur in
                            // this data.
                            Type = MotionType.Burst, P = 0.9f,
                            Ph = 0.8f, X0 = 0.85f, X1 = 1.35f,
                        },
                    },
                },
                new Layer
                {
                    Name = "impact_r", X = 766.67f, Y = 553.33f, W = 276.67f, H = 108.33f,
                    Px = 905f, Py = 648f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // impact_r differs from impact_l only in X, Px and Ph, and its Ph of
                            // 1.3 is exactly 0.5 more than 0.8. The arrows' first Bob Ph values
                            // are -0.25 and 0.25, also 0.5 apart; their second Bob Ph values are
                            // -0.25 and 0.75, 1.0 apart. These offsets tie the left and right
                            // layers together, so they are edited as a set.
                            Type = MotionType.Burst, P = 0.9f,
                            Ph = 1.3f, X0 = 0.85f, X1 = 1.35f,
                        },
                    },
                },
                new Layer
                {
                    Name = "arrow_l", X = 115f, Y = 321.67f, W = 170f, H = 213.33f,
                    Px = 200f, Py = 499f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 0.9f, A = 127.324f, Ph = -0.25f },
                        new Motion { Type = MotionType.Bob, P = 0.45f, A = 25.4648f, Ph = -0.25f },
                        new Motion { Type = MotionType.Hit, P = 0.9f, A = 0.16f, Ph = 0.875f },
                    },
                },
                new Layer
                {
                    Name = "arrow_r", X = 820f, Y = 321.67f, W = 170f, H = 213.33f,
                    Px = 905f, Py = 499f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 0.9f, A = 127.324f, Ph = 0.25f },
                        new Motion { Type = MotionType.Bob, P = 0.45f, A = 25.4648f, Ph = 0.75f },
                        new Motion { Type = MotionType.Hit, P = 0.9f, A = 0.16f, Ph = 1.375f },
                    },
                },
            }
        },
        {
            "azazels_soul", new[]
            {
                new Layer
                {
                    // In azazels_soul, wing_l and wing_r each carry one Sway with P 1.1, with A 8
                    // and -8 of opposite sign. Their Px values of 316 and 396 average 356, the Px
                    // shared by beam and core, and both wings use Py 468. beam's Flicker sets A
                    // 0.07 but no B, so B keeps Motion's default. core's Pulse uses P 0.4.
                    Name = "wing_l", X = 31.67f, Y = 156.67f, W = 325f, H = 410f,
                    Px = 316f, Py = 468f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Sway, P = 1.1f, A = 8f },
                    },
                },
                new Layer
                {
                    Name = "wing_r", X = 355f, Y = 156.67f, W = 326.67f, H = 410f,
                    Px = 396f, Py = 468f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Sway, P = 1.1f, A = -8f },
                    },
                },
                new Layer
                {
                    Name = "beam", X = 318.33f, Y = 310f, W = 781.67f, H = 358.33f,
                    Px = 356f, Py = 486f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Flicker, P = 0.2f, A = 0.07f },
                    },
                },
                new Layer
                {
                    Name = "rings", X = 413.33f, Y = 351.67f, W = 413.33f, H = 268.33f,
                    Px = 620f, Py = 485.8333f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // rings' Loopmove changes only X1, to 150, and sets Y0 and Y1 to 0
                            // explicitly. Px 620 and Py 485.8333 match 413.33 + 206.665 = 619.995
                            // and 351.67 + 134.165 = 485.835.
                            Type = MotionType.Loopmove, P = 0.45f,
                            X0 = 0f, Y0 = 0f, X1 = 150f, Y1 = 0f,
                        },
                    },
                },
                new Layer
                {
                    Name = "core", X = 191.67f, Y = 256.67f, W = 328.33f, H = 393.33f,
                    Px = 356f, Py = 486f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 0.4f, A = 0.05f },
                    },
                },
            }
        },
        {
            "demon_form", new[]
            {
                new Layer
                {
                    // demon_form's aura Flicker sets both A 0.12 and B 0.15, and deva_form's aura
                    // repeats these three numbers. chev_1, chev_2 and chev_3 share X 80, W 940 and
                    // a Fade with P 1.2 and A 0.85. Their Ph steps by -0.12 (0, -0.12, -0.24) as Y
                    // decreases by about 86.67 each time. Py follows Y + H / 2, e.g. 528.33 +
                    // 65.835 = 594.165. claw carries a Shake with P 1.0 and A 2.2 and a Hit with P
                    // 1.2 and Ph 0.35.
                    Name = "aura", X = 186.67f, Y = 36.67f, W = 720f, H = 728.33f,
                    Px = 550f, Py = 720f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Flicker, P = 0.38f, A = 0.12f, B = 0.15f },
                    },
                },
                new Layer
                {
                    Name = "chev_1", X = 80f, Y = 528.33f, W = 940f, H = 131.67f,
                    Px = 550f, Py = 594.1667f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.85f },
                    },
                },
                new Layer
                {
                    Name = "chev_2", X = 80f, Y = 441.67f, W = 940f, H = 131.67f,
                    Px = 550f, Py = 507.5f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.85f, Ph = -0.12f },
                    },
                },
                new Layer
                {
                    Name = "chev_3", X = 80f, Y = 355f, W = 940f, H = 133.33f,
                    Px = 550f, Py = 421.6667f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.85f, Ph = -0.24f },
                    },
                },
                new Layer
                {
                    Name = "claw", X = 360f, Y = 228.33f, W = 368.33f, H = 575f,
                    Px = 550f, Py = 740f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Shake, P = 1.0f, A = 2.2f },
                        new Motion { Type = MotionType.Hit, P = 1.2f, A = 0.025f, Ph = 0.35f },
                    },
                },
            }
        },
        {
            "wraith_form", new[]
            {
                new Layer
                {
                    // In wraith_form, echo's three motions all use P 2.4, with Ph 0.18, 0.5 and
                    // 0.25. shroud has the same Bob (P 2.4, A 14) as echo but no Ph. Its Fade A is
                    // 0.55 against echo's 0.95, and its Sway P 4.8 is twice 2.4. wisps, echo and
                    // shroud share Px 550, and shroud alone uses Py 300.
                    Name = "wisps", X = 156.67f, Y = 155f, W = 796.67f, H = 513.33f,
                    Px = 550f, Py = 460f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // wisps pairs a Loopmove with a Sway of the same P 2.2. The Loopmove
                            // sets X0 and X1 to 0, Y0 to -40 and Y1 to 110. wisps' Py 460 is not Y
                            // + H / 2, which is 155 + 256.665 = 411.665.
                            Type = MotionType.Loopmove, P = 2.2f,
                            X0 = 0f, Y0 = -40f, X1 = 0f, Y1 = 110f,
                        },
                        new Motion { Type = MotionType.Sway, P = 2.2f, A = 3f },
                    },
                },
                new Layer
                {
                    Name = "echo", X = 205f, Y = 85f, W = 690f, H = 741.67f,
                    Px = 550f, Py = 460f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.4f, A = 14f, Ph = 0.18f },
                        new Motion { Type = MotionType.Fade, P = 2.4f, A = 0.95f, Ph = 0.5f },
                        new Motion { Type = MotionType.Pulse, P = 2.4f, A = 0.04f, Ph = 0.25f },
                    },
                },
                new Layer
                {
                    Name = "shroud", X = 233.33f, Y = 113.33f, W = 633.33f, H = 680f,
                    Px = 550f, Py = 300f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.4f, A = 14f },
                        new Motion { Type = MotionType.Fade, P = 2.4f, A = 0.55f },
                        new Motion { Type = MotionType.Sway, P = 4.8f, A = 1.5f },
                    },
                },
                new Layer
                {
                    Name = "motes", X = 163.33f, Y = 185f, W = 706.67f, H = 621.67f,
                    Px = 516.6667f, Py = 495.8333f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // motes pairs a Loopmove (P 2.8, Y0 -30, Y1 90) with a Flicker that
                            // sets P 0.6 and B 0.5 but no A, so A keeps Motion's default.
                            // deva_form's motes uses exactly these values. Px 516.6667 and Py
                            // 495.8333 match 163.33 + 353.335 and 185 + 310.835.
                            Type = MotionType.Loopmove, P = 2.8f,
                            X0 = 0f, Y0 = -30f, X1 = 0f, Y1 = 90f,
                        },
                        new Motion { Type = MotionType.Flicker, P = 0.6f, B = 0.5f },
                    },
                },
            }
        },
        {
            "feed", new[]
            {
                new Layer
                {
                    // Every motion in feed uses P 1.4. halo's Px 550 equals 290 + 260, but its Py
                    // 450 differs from 210 + 222.5 = 432.5. heart carries a Hit and a Pulse with
                    // Ph 0.55, and heart's Py of 620 differs from halo's.
                    Name = "halo", X = 290f, Y = 210f, W = 520f, H = 445f,
                    Px = 550f, Py = 450f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // halo's Expand sets Ph 0.22 with X0 1.0 and X1 1.5, a smaller gap
                            // between X0 and X1 than the Expand entries earlier in the table.
                            Type = MotionType.Expand, P = 1.4f,
                            Ph = 0.22f, X0 = 1.0f, X1 = 1.5f,
                        },
                    },
                },
                new Layer
                {
                    Name = "heart", X = 283.33f, Y = 203.33f, W = 533.33f, H = 460f,
                    Px = 550f, Py = 620f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 1.4f, A = 0.07f },
                        new Motion { Type = MotionType.Pulse, P = 1.4f, A = 0.02f, Ph = 0.55f },
                    },
                },
                new Layer
                {
                    Name = "fangs", X = 355f, Y = 136.67f, W = 390f, H = 196.67f,
                    Px = 550f, Py = 220f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // fangs' Strike uses A 70, the same A as hellpod's two Strike entries,
                            // and the unit pair (0, -1) also used by stopwatch's button. fangs' Px
                            // 550 matches 355 + 195. Its Py 220 is not 136.67 + 98.335 = 235.005.
                            Type = MotionType.Strike, P = 1.4f, A = 70f,
                            X0 = 0f, Y0 = 0f, X1 = 0f, Y1 = -1f,
                        },
                    },
                },
                new Layer
                {
                    Name = "plus", X = 180f, Y = 280f, W = 733.33f, H = 413.33f,
                    Px = 546.6667f, Py = 486.6667f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // plus' Loopmove keeps X at 0, sets Y0 -20 and Y1 130, and adds Ph
                            // 0.1. Px 546.6667 and Py 486.6667 match 180 + 366.665 and 280 +
                            // 206.665.
                            Type = MotionType.Loopmove, P = 1.4f,
                            Ph = 0.1f, X0 = 0f, Y0 = -20f, X1 = 0f, Y1 = 130f,
                        },
                    },
                },
            }
        },
        {
            "orbital_strike", new[]
            {
                new Layer
                {
                    // In orbital_strike, reticle and ground share Px 550 and Py 668, and ground,
                    // at index 2, has an empty Motion array. beam's Flicker sets A 0.02 and B
                    // 0.35. light carries a Fade and a Pulse, both with P 0.5.
                    Name = "reticle", X = 195f, Y = 563.33f, W = 710f, H = 210f,
                    Px = 550f, Py = 668f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // This Expand leaves Ph at Motion's default and sets X0 0.45 and X1
                            // 1.25. Its P 1.1 matches the P of shell's Loopmove at the end of this
                            // card.
                            Type = MotionType.Expand, P = 1.1f,
                            X0 = 0.45f, X1 = 1.25f,
                        },
                    },
                },
                new Layer
                {
                    Name = "beam", X = 448.33f, Y = 0f, W = 203.33f, H = 563.33f,
                    Px = 550f, Py = 530f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Flicker, P = 0.24f, A = 0.02f, B = 0.35f },
                    },
                },
                new Layer
                {
                    Name = "ground", X = 108.33f, Y = 455f, W = 883.33f, H = 273.33f,
                    Px = 550f, Py = 668f,
                    Motions = new Motion[0],
                },
                new Layer
                {
                    Name = "light", X = 395f, Y = 363.33f, W = 310f, H = 310f,
                    Px = 550f, Py = 518f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 0.5f, A = 0.7f },
                        new Motion { Type = MotionType.Pulse, P = 0.5f, A = 0.1f },
                    },
                },
                new Layer
                {
                    Name = "shell", X = 441.67f, Y = 0f, W = 216.67f, H = 385f,
                    Px = 550f, Py = 192.5f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // shell's Loopmove sets Y0 200 above Y1 -190, with X0 and X1 at 0.
                            // Most other Loopmove entries in this table list the smaller Y first.
                            // shell's Px 550 and Py 192.5 match 441.67 + 108.335 = 550.005 and 0 +
                            // 192.5.
                            Type = MotionType.Loopmove, P = 1.1f,
                            X0 = 0f, Y0 = 200f, X1 = 0f, Y1 = -190f,
                        },
                    },
                },
            }
        },
        {
            "hellpod", new[]
            {
                new Layer
                {
                    // In hellpod, ground has an empty Motion array, and impact reuses ground's Px
                    // 475.8089 and Py 705 exactly. impact's own X + W / 2 is 208.33 + 270 =
                    // 478.33, so those two values are copied, not derived. impact's Burst leaves
                    // Ph at the default and sets X0 0.55 and X1 1.3, sharing P 1.3 with both
                    // Strike entries below.
                    Name = "ground", X = 148.33f, Y = 656.67f, W = 823.33f, H = 96.67f,
                    Px = 475.8089f, Py = 705f,
                    Motions = new Motion[0],
                },
                new Layer
                {
                    Name = "impact", X = 208.33f, Y = 460f, W = 540f, H = 338.33f,
                    Px = 475.8089f, Py = 705f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.3f, X0 = 0.55f, X1 = 1.3f },
                    },
                },
                new Layer
                {
                    Name = "trail", X = 543.33f, Y = 0f, W = 273.33f, H = 278.33f,
                    Px = 649.9838f, Py = 226.4584f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // trail's Strike uses the pair (-0.3420, -0.9397), whose squares give
                            // 0.1170 + 0.8830 = 1.0000, and pod repeats this Strike number for
                            // number, so the two change together. trail adds a Flicker with P 0.3,
                            // A 0.12 and B 0.1. Its four-decimal Px 649.9838 is not X + W / 2 =
                            // 543.33 + 136.665 = 679.995.
                            Type = MotionType.Strike, P = 1.3f, A = 70f,
                            X0 = 0f, Y0 = 0f, X1 = -0.3420f, Y1 = -0.9397f,
                        },
                        new Motion
                        {
                            Type = MotionType.Flicker, P = 0.3f,
                            A = 0.12f, B = 0.1f,
                        },
                    },
                },
                new Layer
                {
                    Name = "pod", X = 428.33f, Y = 136.67f, W = 383.33f, H = 501.67f,
                    Px = 585f, Py = 405f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // pod's Strike matches trail's in P, A and all four X0/Y0/X1/Y1
                            // values. Its second entry is a Shake with P 1.0 and A 2.5; every
                            // Shake in this table uses P 1.0.
                            Type = MotionType.Strike, P = 1.3f, A = 70f,
                            X0 = 0f, Y0 = 0f, X1 = -0.3420f, Y1 = -0.9397f,
                        },
                        new Motion { Type = MotionType.Shake, P = 1.0f, A = 2.5f },
                    },
                },
                new Layer
                {
                    Name = "speed", X = 226.67f, Y = 0f, W = 756.67f, H = 576.67f,
                    Px = 605f, Py = 288.3333f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // speed's Loopmove ends at the negation of its start, going from (-50,
                            // -140) to (50, 140), with P 0.6. Px 605 and Py 288.3333 match 226.67
                            // + 378.335 and 0 + 288.335.
                            Type = MotionType.Loopmove, P = 0.6f,
                            X0 = -50f, Y0 = -140f, X1 = 50f, Y1 = 140f,
                        },
                    },
                },
            }
        },
        {
            "eagle_airstrike", new[]
            {
                new Layer
                {
                    // In eagle_airstrike, ground equals bomb_500kg's ground in all six numbers,
                    // and both have empty Motion arrays. Each bomb and its blast share a Px (300,
                    // 550 or 800), and their Burst and Loopmove entries use P 1.8. Each blast's Ph
                    // is its bomb's Ph minus 0.2: 0.5 to 0.3, 0.35 to 0.15, and 0.2 to 0, where
                    // blast_2 leaves Ph unset. Each bomb also has a Sway with P 0.5 and A 4, and a
                    // Loopmove from Y0 330 to Y1 0.
                    Name = "ground", X = 96.67f, Y = 653.33f, W = 906.67f, H = 88.33f,
                    Px = 550f, Py = 700f,
                    Motions = new Motion[0],
                },
                new Layer
                {
                    Name = "blast_0", X = 178.33f, Y = 433.33f, W = 273.33f, H = 341.67f,
                    Px = 300f, Py = 680f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.8f, Ph = 0.3f, X0 = 0.4f, X1 = 1.25f },
                    },
                },
                new Layer
                {
                    Name = "bomb_0", X = 243.33f, Y = 508.33f, W = 113.33f, H = 186.67f,
                    Px = 300f, Py = 610f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.8f, Ph = 0.5f, X0 = 0f, Y0 = 330f, X1 = 0f, Y1 = 0f },
                        new Motion { Type = MotionType.Sway, P = 0.5f, A = 4f },
                    },
                },
                new Layer
                {
                    Name = "blast_1", X = 416.67f, Y = 448.33f, W = 268.33f, H = 318.33f,
                    Px = 550f, Py = 680f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.8f, Ph = 0.15f, X0 = 0.4f, X1 = 1.25f },
                    },
                },
                new Layer
                {
                    Name = "bomb_1", X = 493.33f, Y = 508.33f, W = 113.33f, H = 186.67f,
                    Px = 550f, Py = 610f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.8f, Ph = 0.35f, X0 = 0f, Y0 = 330f, X1 = 0f, Y1 = 0f },
                        new Motion { Type = MotionType.Sway, P = 0.5f, A = 4f },
                    },
                },
                new Layer
                {
                    Name = "blast_2", X = 631.67f, Y = 445f, W = 325f, H = 348.33f,
                    Px = 800f, Py = 680f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.8f, X0 = 0.4f, X1 = 1.25f },
                    },
                },
                new Layer
                {
                    Name = "bomb_2", X = 743.33f, Y = 508.33f, W = 113.33f, H = 186.67f,
                    Px = 800f, Py = 610f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.8f, Ph = 0.2f, X0 = 0f, Y0 = 330f, X1 = 0f, Y1 = 0f },
                        new Motion { Type = MotionType.Sway, P = 0.5f, A = 4f },
                    },
                },
                new Layer
                {
                    Name = "jet", X = 0f, Y = 88.33f, W = 778.33f, H = 265f,
                    Px = 550f, Py = 215f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // jet's Loopmove goes from X0 -720 to X1 720 with Y at 0 and P 1.8,
                            // the P of the bombs and blasts. Its Bob P 0.6 matches speed's
                            // Loopmove P. jet's Px 550 is not X + W / 2, which is 0 + 389.165.
                            Type = MotionType.Loopmove, P = 1.8f,
                            X0 = -720f, Y0 = 0f, X1 = 720f, Y1 = 0f,
                        },
                        new Motion { Type = MotionType.Bob, P = 0.6f, A = 4f },
                    },
                },
                new Layer
                {
                    Name = "speed", X = 168.33f, Y = 61.67f, W = 703.33f, H = 296.67f,
                    Px = 520f, Py = 210f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // speed sets only X0 -80 and X1 80, leaving Y0, Y1, A and Ph at
                            // Motion's defaults. Px 520 and Py 210 match 168.33 + 351.665 =
                            // 519.995 and 61.67 + 148.335 = 210.005.
                            Type = MotionType.Loopmove, P = 0.6f,
                            X0 = -80f, X1 = 80f,
                        },
                    },
                },
            }
        },
        {
            "dark_matter", new[]
            {
                new Layer
                {
                    // Every dark_matter layer uses Px 550. canister and core repeat the same Bob
                    // (P 2.2, A 8); canister's Sway P 4.4 is twice that, core's Pulse P 0.55 is a
                    // quarter, and aura's Pulse and Fade P 1.1 are half. motes pairs a Spin (A 40)
                    // with a Flicker that sets B 0.45 but no A. portal's X + W / 2 is 198.33 +
                    // 352.5 = 550.83, close to but not equal to its Px.
                    Name = "portal", X = 198.33f, Y = 90f, W = 705f, H = 691.67f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = -30f },
                        new Motion { Type = MotionType.Pulse, P = 1.6f, A = 0.03f },
                    },
                },
                new Layer
                {
                    Name = "aura", X = 290f, Y = 180f, W = 520f, H = 520f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.1f, A = 0.07f },
                        new Motion { Type = MotionType.Fade, P = 1.1f, A = 0.35f },
                    },
                },
                new Layer
                {
                    Name = "canister", X = 420f, Y = 181.67f, W = 260f, H = 485f,
                    Px = 550f, Py = 630f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.2f, A = 8f },
                        new Motion { Type = MotionType.Sway, P = 4.4f, A = 1.2f },
                    },
                },
                new Layer
                {
                    Name = "core", X = 453.33f, Y = 290f, W = 193.33f, H = 300f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.2f, A = 8f },
                        new Motion { Type = MotionType.Pulse, P = 0.55f, A = 0.06f },
                    },
                },
                new Layer
                {
                    Name = "motes", X = 240f, Y = 120f, W = 638.33f, H = 668.33f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 40f },
                        new Motion { Type = MotionType.Flicker, P = 0.7f, B = 0.45f },
                    },
                },
            }
        },
        {
            "meeseeks_box", new[]
            {
                new Layer
                {
                    // In meeseeks_box, glow's Px and Py equal 223.33 + 326.665 = 549.995 and
                    // 153.33 + 326.665 = 479.995. box's Hit and button's Strike share P 0.6. The
                    // orbs' Loopmove P 1.2 is twice that, and their Pulse P 0.3 is half. sparkles
                    // uses Pulse P 0.8 and Fade P 1.6.
                    Name = "glow", X = 223.33f, Y = 153.33f, W = 653.33f, H = 653.33f,
                    Px = 550f, Py = 480f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.2f, A = 0.05f },
                    },
                },
                new Layer
                {
                    Name = "orb_l", X = 268.33f, Y = 198.33f, W = 203.33f, H = 203.33f,
                    Px = 370f, Py = 300f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // orb_l's Loopmove goes from (90, -160) to (-60, 120) with no Ph. Px
                            // 370 and Py 300 match 268.33 + 101.665 and 198.33 + 101.665 within
                            // rounding.
                            Type = MotionType.Loopmove, P = 1.2f,
                            X0 = 90f, Y0 = -160f, X1 = -60f, Y1 = 120f,
                        },
                        new Motion { Type = MotionType.Pulse, P = 0.3f, A = 0.08f },
                    },
                },
                new Layer
                {
                    Name = "orb_r", X = 626.67f, Y = 146.67f, W = 226.67f, H = 226.67f,
                    Px = 740f, Py = 260f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // orb_r sets Ph 0.5 on both its Loopmove and its Pulse, so both of its
                            // entries are offset from orb_l's by the same 0.5. Its Loopmove X
                            // values have the opposite sign to orb_l's. Px 740 and Py 260 match
                            // 626.67 + 113.335 and 146.67 + 113.335.
                            Type = MotionType.Loopmove, P = 1.2f,
                            Ph = 0.5f, X0 = -100f, Y0 = -180f, X1 = 60f, Y1 = 130f,
                        },
                        new Motion { Type = MotionType.Pulse, P = 0.3f, A = 0.08f, Ph = 0.5f },
                    },
                },
                new Layer
                {
                    Name = "box", X = 291.67f, Y = 346.67f, W = 516.67f, H = 411.67f,
                    Px = 550f, Py = 722f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 0.6f, A = 0.04f },
                    },
                },
                new Layer
                {
                    Name = "button", X = 425f, Y = 261.67f, W = 251.67f, H = 171.67f,
                    Px = 550f, Py = 345f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // This Strike's pair is (0, 1), the opposite sign of the (0, -1) pairs
                            // in stopwatch and feed, with A 22 and the card's P 0.6. button's Px
                            // 550 is within 1 of 425 + 125.835 = 550.835, but not equal to it.
                            Type = MotionType.Strike, P = 0.6f, A = 22f,
                            X0 = 0f, Y0 = 0f, X1 = 0f, Y1 = 1f,
                        },
                    },
                },
                new Layer
                {
                    Name = "sparkles", X = 183.33f, Y = 161.67f, W = 735f, H = 403.33f,
                    Px = 550f, Py = 400f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 0.8f, A = 0.25f },
                        new Motion { Type = MotionType.Fade, P = 1.6f, A = 0.6f },
                    },
                },
            }
        },
        {
            "stasis_field", new[]
            {
                new Layer
                {
                    // Every stasis_field layer uses Px 550 and Py 440 except frozen_shots, at 555
                    // and 445; bubble's 206.67 + 343.335 = 550.005 matches. bubble's Pulse and
                    // Fade and ring's Expand share P 2.4, and ring's Expand has X0 0.55 below X1
                    // 1.15. clock carries a Shake with P 1.0 and A 1.2. crystals' Fade P 1.8 is
                    // half its Sway P 3.6.
                    Name = "bubble", X = 206.67f, Y = 96.67f, W = 686.67f, H = 686.67f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 2.4f, A = 0.03f },
                        new Motion { Type = MotionType.Fade, P = 2.4f, A = 0.25f },
                    },
                },
                new Layer
                {
                    Name = "ring", X = 210f, Y = 101.67f, W = 680f, H = 676.67f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Expand, P = 2.4f, X0 = 0.55f, X1 = 1.15f },
                    },
                },
                new Layer
                {
                    Name = "frozen_shots", X = 251.67f, Y = 223.33f, W = 606.67f, H = 443.33f,
                    Px = 555f, Py = 445f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 3.2f, A = 4f },
                    },
                },
                new Layer
                {
                    Name = "clock", X = 348.33f, Y = 236.67f, W = 403.33f, H = 405f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Shake, P = 1.0f, A = 1.2f },
                    },
                },
                new Layer
                {
                    Name = "crystals", X = 150f, Y = 178.33f, W = 786.67f, H = 536.67f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Sway, P = 3.6f, A = 3f },
                        new Motion { Type = MotionType.Fade, P = 1.8f, A = 0.35f },
                    },
                },
            }
        },
        {
            "paradox", new[]
            {
                new Layer
                {
                    // All six paradox layers use Px 550 and Py 440, matching core's 280 + 270 and
                    // 170 + 270. Its three Expand entries list X0 above X1 (1.25 to 0.25 twice,
                    // and 1.2 to 0.4), the reverse of the Expand entries in other cards. ring_b's
                    // Ph 0.5 and shards' Ph 0.25 offset them from ring_a. Most P values are 1.3;
                    // loop's Sway uses 2.6, twice that, and hourglass's Sway has A -8.
                    Name = "core", X = 280f, Y = 170f, W = 540f, H = 540f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.3f, A = 0.08f },
                    },
                },
                new Layer
                {
                    Name = "ring_a", X = 218.33f, Y = 110f, W = 663.33f, H = 660f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Expand, P = 1.3f, X0 = 1.25f, X1 = 0.25f },
                    },
                },
                new Layer
                {
                    Name = "ring_b", X = 221.67f, Y = 111.67f, W = 656.67f, H = 656.67f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Expand, P = 1.3f, Ph = 0.5f, X0 = 1.25f, X1 = 0.25f },
                    },
                },
                new Layer
                {
                    Name = "loop", X = 171.67f, Y = 275f, W = 756.67f, H = 330f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Sway, P = 2.6f, A = 4f },
                        new Motion { Type = MotionType.Pulse, P = 1.3f, A = 0.02f },
                    },
                },
                new Layer
                {
                    Name = "hourglass", X = 423.33f, Y = 261.67f, W = 253.33f, H = 356.67f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Sway, P = 1.3f, A = -8f },
                    },
                },
                new Layer
                {
                    Name = "shards", X = 173.33f, Y = 90f, W = 795f, H = 720f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Expand, P = 1.3f, Ph = 0.25f, X0 = 1.2f, X1 = 0.4f },
                    },
                },
            }
        },
        {
            "inner_eye", new[]
            {
                new Layer
                {
                    // In inner_eye, glow, beams and eye share Px 300 and Py 440. Glow matches
                    // (58.33 + 241.665), while beams' own X + W / 2 is 667.505. splash's Px 1000
                    // is 900 + 100. eye pairs a Blink (P 2.4, Ph 0.3, no A) with a Pulse at glow's
                    // P 0.5, and beams' Flicker uses splash's P 0.2. sparks sets only X0 -40 and
                    // X1 120 on its Loopmove and only B 0.4 on its Flicker. Its Px is 947.5 =
                    // 801.67 + 145.835.
                    Name = "glow", X = 58.33f, Y = 200f, W = 483.33f, H = 480f,
                    Px = 300f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 0.5f, A = 0.07f },
                    },
                },
                new Layer
                {
                    Name = "beams", X = 261.67f, Y = 108.33f, W = 811.67f, H = 665f,
                    Px = 300f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Flicker, P = 0.2f, A = 0.06f },
                    },
                },
                new Layer
                {
                    Name = "splash", X = 900f, Y = 33.33f, W = 200f, H = 808.33f,
                    Px = 1000f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 0.2f, A = 0.1f },
                    },
                },
                new Layer
                {
                    Name = "eye", X = 115f, Y = 260f, W = 370f, H = 360f,
                    Px = 300f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Blink, P = 2.4f, Ph = 0.3f },
                        new Motion { Type = MotionType.Pulse, P = 0.5f, A = 0.02f },
                    },
                },
                new Layer
                {
                    Name = "sparks", X = 801.67f, Y = 250f, W = 291.67f, H = 400f,
                    Px = 947.5f, Py = 450f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 0.5f, X0 = -40f, X1 = 120f },
                        new Motion { Type = MotionType.Flicker, P = 0.3f, B = 0.4f },
                    },
                },
            }
        },
        {
            "limit_break", new[]
            {
                new Layer
                {
                    // In limit_break, flames' Flicker sets A 0.1 and B 0.12. gauge and needle
                    // share Px 550 and Py 660, and both carry a Shake with P 1.0 (A 1.8 and 1.5).
                    // needle's Swing has A -200 and shares P 1.4 with shards' Burst and the arrows
                    // Loopmove. shards' Px 900 is not 750 + 170.835 = 920.835.
                    Name = "flames", X = 203.33f, Y = 136.67f, W = 686.67f, H = 568.33f,
                    Px = 550f, Py = 670f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Flicker, P = 0.35f, A = 0.1f, B = 0.12f },
                    },
                },
                new Layer
                {
                    Name = "gauge", X = 166.67f, Y = 283.33f, W = 766.67f, H = 435f,
                    Px = 550f, Py = 660f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Shake, P = 1.0f, A = 1.8f },
                    },
                },
                new Layer
                {
                    Name = "needle", X = 486.67f, Y = 596.67f, W = 388.33f, H = 126.67f,
                    Px = 550f, Py = 660f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Swing, P = 1.4f, A = -200f },
                        new Motion { Type = MotionType.Shake, P = 1.0f, A = 1.5f },
                    },
                },
                new Layer
                {
                    Name = "shards", X = 750f, Y = 435f, W = 341.67f, H = 298.33f,
                    Px = 900f, Py = 600f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.4f, X0 = 0.6f, X1 = 1.35f },
                    },
                },
                new Layer
                {
                    Name = "arrows", X = 66.67f, Y = 443.33f, W = 966.67f, H = 331.67f,
                    Px = 550f, Py = 609.1667f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // arrows' Loopmove keeps X at 0 and runs Y from -40 to 160. Px 550 and
                            // Py 609.1667 match 66.67 + 483.335 and 443.33 + 165.835.
                            Type = MotionType.Loopmove, P = 1.4f,
                            X0 = 0f, Y0 = -40f, X1 = 0f, Y1 = 160f,
                        },
                    },
                },
            }
        },
        {
            "barricade", new[]
            {
                new Layer
                {
                    // In barricade, glow and back share Px 560 and Py 420, which match glow's
                    // 221.67 + 338.335 = 560.005 and 81.67 + 338.335 = 420.005. shield's Hit and
                    // sparks' Burst share P 0.5, half the bullets' Loopmove P 1.0. shield uses Py
                    // 690.
                    Name = "glow", X = 221.67f, Y = 81.67f, W = 676.67f, H = 676.67f,
                    Px = 560f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.0f, A = 0.05f },
                    },
                },
                new Layer
                {
                    Name = "back", X = 225f, Y = 160f, W = 670f, H = 478.33f,
                    Px = 560f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.0f, A = 4f },
                    },
                },
                new Layer
                {
                    Name = "bullet_a", X = 18.33f, Y = 238.33f, W = 201.67f, H = 118.33f,
                    Px = 119.1667f, Py = 297.5f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // bullet_a's Loopmove goes from (-60, 20) to (150, -10). Px 119.1667
                            // and Py 297.5 match 18.33 + 100.835 and 238.33 + 59.165 within
                            // rounding.
                            Type = MotionType.Loopmove, P = 1.0f,
                            X0 = -60f, Y0 = 20f, X1 = 150f, Y1 = -10f,
                        },
                    },
                },
                new Layer
                {
                    Name = "bullet_b", X = 880f, Y = 503.33f, W = 201.67f, H = 118.33f,
                    Px = 980.8333f, Py = 562.5f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // bullet_b mirrors bullet_a: X0 and X1 are negated (60 and -150), Y0
                            // and Y1 stay 20 and -10, and Ph 0.5 is added. shield_generator's two
                            // bullets follow the same rule, so each pair is changed together. Px
                            // 980.8333 matches 880 + 100.835.
                            Type = MotionType.Loopmove, P = 1.0f,
                            Ph = 0.5f, X0 = 60f, Y0 = 20f, X1 = -150f, Y1 = -10f,
                        },
                    },
                },
                new Layer
                {
                    Name = "shield", X = 333.33f, Y = 153.33f, W = 453.33f, H = 568.33f,
                    Px = 560f, Py = 690f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 0.5f, A = 0.025f },
                    },
                },
                new Layer
                {
                    Name = "sparks", X = 251.67f, Y = 203.33f, W = 641.67f, H = 471.67f,
                    Px = 560f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 0.5f, X0 = 0.5f, X1 = 1.3f },
                    },
                },
            }
        },
        {
            "orbital_laser", new[]
            {
                new Layer
                {
                    // In orbital_laser, beam and molten share Px 550, Py 150 and the same Sway (P
                    // 2.4, A 5), although molten's Y of 515 puts its own midpoint at 680. beam's
                    // Flicker sets A 0.05 and B 0.25. ground, at index 1, has an empty Motion
                    // array. platform's Bob uses the same P 2.4, with Py 120.
                    Name = "beam", X = 456.67f, Y = 116.67f, W = 186.67f, H = 618.33f,
                    Px = 550f, Py = 150f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Flicker, P = 0.18f, A = 0.05f, B = 0.25f },
                        new Motion { Type = MotionType.Sway, P = 2.4f, A = 5f },
                    },
                },
                new Layer
                {
                    Name = "ground", X = 83.33f, Y = 598.33f, W = 933.33f, H = 228.33f,
                    Px = 550f, Py = 640f,
                    Motions = new Motion[0],
                },
                new Layer
                {
                    Name = "molten", X = 385f, Y = 515f, W = 330f, H = 330f,
                    Px = 550f, Py = 150f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 0.3f, A = 0.12f },
                        new Motion { Type = MotionType.Sway, P = 2.4f, A = 5f },
                    },
                },
                new Layer
                {
                    Name = "sparks", X = 386.67f, Y = 388.33f, W = 306.67f, H = 198.33f,
                    Px = 540f, Py = 487.5f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // sparks pairs a Loopmove (P 0.5, Y from -30 to 90) with a Flicker at
                            // half that P, 0.25, which sets B 0.4 and no A. Px 540 and Py 487.5
                            // match 386.67 + 153.335 and 388.33 + 99.165.
                            Type = MotionType.Loopmove, P = 0.5f,
                            X0 = 0f, Y0 = -30f, X1 = 0f, Y1 = 90f,
                        },
                        new Motion { Type = MotionType.Flicker, P = 0.25f, B = 0.4f },
                    },
                },
                new Layer
                {
                    Name = "platform", X = 288.33f, Y = 30f, W = 523.33f, H = 218.33f,
                    Px = 550f, Py = 120f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.4f, A = 6f },
                    },
                },
            }
        },
        {
            "bomb_500kg", new[]
            {
                new Layer
                {
                    // bomb_500kg's ground repeats eagle_airstrike's ground number for number, with
                    // an empty Motion array. shock, blast and bomb share P 1.6, with Ph 0.1, 0.12
                    // and 0.2. The bomb's Loopmove runs Y from 520 to -150, and its Sway uses P
                    // 0.6. speed's Loopmove P 0.4 is a quarter of 1.6 and runs Y from 60 to -60.
                    Name = "ground", X = 96.67f, Y = 653.33f, W = 906.67f, H = 88.33f,
                    Px = 550f, Py = 700f,
                    Motions = new Motion[0],
                },
                new Layer
                {
                    Name = "shock", X = 93.33f, Y = 588.33f, W = 913.33f, H = 223.33f,
                    Px = 550f, Py = 700f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.6f, Ph = 0.1f, X0 = 0.35f, X1 = 1.3f },
                    },
                },
                new Layer
                {
                    Name = "blast", X = 211.67f, Y = 236.67f, W = 710f, H = 628.33f,
                    Px = 550f, Py = 640f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.6f, Ph = 0.12f, X0 = 0.45f, X1 = 1.2f },
                    },
                },
                new Layer
                {
                    Name = "bomb", X = 383.33f, Y = 86.67f, W = 333.33f, H = 563.33f,
                    Px = 550f, Py = 370f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.6f, Ph = 0.2f, X0 = 0f, Y0 = 520f, X1 = 0f, Y1 = -150f },
                        new Motion { Type = MotionType.Sway, P = 0.6f, A = 2f },
                    },
                },
                new Layer
                {
                    Name = "speed", X = 348.33f, Y = 23.33f, W = 403.33f, H = 323.33f,
                    Px = 550f, Py = 185f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 0.4f, X0 = 0f, Y0 = 60f, X1 = 0f, Y1 = -60f },
                    },
                },
            }
        },
        {
            "shield_generator", new[]
            {
                new Layer
                {
                    // In shield_generator, dome's Px and Py match 211.67 + 338.335 = 550.005 and
                    // 91.67 + 338.335 = 430.005, and hex reuses them. dome's Fade P 1.8 is twice
                    // hex's 0.9. The bullets' Loopmove entries and the ripples' Burst entries all
                    // use P 1.0, and ripple_b's Ph 0.5 matches bullet_b's Ph. ripple_a's Px 285 is
                    // 188.33 + 96.665.
                    Name = "dome", X = 211.67f, Y = 91.67f, W = 676.67f, H = 676.67f,
                    Px = 550f, Py = 430f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.8f, A = 0.02f },
                        new Motion { Type = MotionType.Fade, P = 1.8f, A = 0.2f },
                    },
                },
                new Layer
                {
                    Name = "hex", X = 226.67f, Y = 143.33f, W = 646.67f, H = 573.33f,
                    Px = 550f, Py = 430f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 0.9f, A = 0.6f },
                    },
                },
                new Layer
                {
                    Name = "pack", X = 423.33f, Y = 458.33f, W = 253.33f, H = 318.33f,
                    Px = 550f, Py = 660f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.0f, A = 5f },
                    },
                },
                new Layer
                {
                    Name = "bullet_a", X = 0f, Y = 183.33f, W = 180f, H = 128.33f,
                    Px = 90f, Py = 247.5f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // bullet_a's Loopmove goes from (-40, 40) to (120, -40) with no Ph. Px
                            // 90 and Py 247.5 match 0 + 90 and 183.33 + 64.165.
                            Type = MotionType.Loopmove, P = 1.0f,
                            X0 = -40f, Y0 = 40f, X1 = 120f, Y1 = -40f,
                        },
                    },
                },
                new Layer
                {
                    Name = "bullet_b", X = 920f, Y = 263.33f, W = 180f, H = 128.33f,
                    Px = 1010f, Py = 327.5f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // As in barricade, bullet_b negates X0 and X1 (40 and -120), keeps Y0
                            // 40 and Y1 -40, and adds Ph 0.5. Px 1010 matches 920 + 90.
                            Type = MotionType.Loopmove, P = 1.0f,
                            Ph = 0.5f, X0 = 40f, Y0 = 40f, X1 = -120f, Y1 = -40f,
                        },
                    },
                },
                new Layer
                {
                    Name = "ripple_a", X = 188.33f, Y = 193.33f, W = 193.33f, H = 193.33f,
                    Px = 285f, Py = 290f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.0f, X0 = 0.4f, X1 = 1.4f },
                    },
                },
                new Layer
                {
                    Name = "ripple_b", X = 725f, Y = 213.33f, W = 193.33f, H = 193.33f,
                    Px = 822f, Py = 310f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.0f, Ph = 0.5f, X0 = 0.4f, X1 = 1.4f },
                    },
                },
            }
        },
        {
            "existence_is_pain", new[]
            {
                new Layer
                {
                    // orb_0 to orb_4 share Px 550 and Py 480. Each has a Loopmove starting at (0,
                    // 0) with P 1.0, plus a Pulse with P 0.25 whose Ph equals the Loopmove's. The
                    // Ph values step by 0.2 (0, 0.2, 0.4, 0.6, 0.8), five even steps across 1.0.
                    // Each orb's W shrinks by about 6.67 while X grows by about 3.33, which keeps
                    // X + W / 2 at 550 (455 + 95; 468.33 + 81.665). box's Hit and pops' Pulse use
                    // P 0.5.
                    Name = "glow", X = 246.67f, Y = 146.67f, W = 606.67f, H = 606.67f,
                    Px = 550f, Py = 450f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.0f, A = 0.05f },
                    },
                },
                new Layer
                {
                    Name = "orb_0", X = 455f, Y = 385f, W = 190f, H = 190f,
                    Px = 550f, Py = 480f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.0f, X0 = 0f, Y0 = 0f, X1 = -210f, Y1 = 330f },
                        new Motion { Type = MotionType.Pulse, P = 0.25f, A = 0.1f },
                    },
                },
                new Layer
                {
                    Name = "orb_1", X = 458.33f, Y = 388.33f, W = 183.33f, H = 183.33f,
                    Px = 550f, Py = 480f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.0f, Ph = 0.2f, X0 = 0f, Y0 = 0f, X1 = -40f, Y1 = 390f },
                        new Motion { Type = MotionType.Pulse, P = 0.25f, A = 0.1f, Ph = 0.2f },
                    },
                },
                new Layer
                {
                    Name = "orb_2", X = 461.67f, Y = 391.67f, W = 176.67f, H = 176.67f,
                    Px = 550f, Py = 480f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.0f, Ph = 0.4f, X0 = 0f, Y0 = 0f, X1 = 170f, Y1 = 350f },
                        new Motion { Type = MotionType.Pulse, P = 0.25f, A = 0.1f, Ph = 0.4f },
                    },
                },
                new Layer
                {
                    Name = "orb_3", X = 465f, Y = 395f, W = 170f, H = 170f,
                    Px = 550f, Py = 480f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.0f, Ph = 0.6f, X0 = 0f, Y0 = 0f, X1 = 290f, Y1 = 200f },
                        new Motion { Type = MotionType.Pulse, P = 0.25f, A = 0.1f, Ph = 0.6f },
                    },
                },
                new Layer
                {
                    Name = "orb_4", X = 468.33f, Y = 398.33f, W = 163.33f, H = 163.33f,
                    Px = 550f, Py = 480f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.0f, Ph = 0.8f, X0 = 0f, Y0 = 0f, X1 = -300f, Y1 = 160f },
                        new Motion { Type = MotionType.Pulse, P = 0.25f, A = 0.1f, Ph = 0.8f },
                    },
                },
                new Layer
                {
                    Name = "box", X = 325f, Y = 325f, W = 480f, H = 461.67f,
                    Px = 550f, Py = 750f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 0.5f, A = 0.05f },
                    },
                },
                new Layer
                {
                    Name = "pops", X = 153.33f, Y = 60f, W = 791.67f, H = 456.67f,
                    Px = 550f, Py = 330f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 0.5f, A = 0.3f },
                        new Motion { Type = MotionType.Fade, P = 1.0f, A = 0.7f },
                    },
                },
            }
        },
        {
            "causal_loop", new[]
            {
                new Layer
                {
                    // Every causal_loop layer uses Px 550 and Py 440 except rewind, at 560 and
                    // 720. loop and trail repeat the same Spin (A -70), while inner has A 110.
                    // heart and crack share a Pulse with P 0.8 and A 0.06. The Fade P values are
                    // 1.6 on glow and crack and 0.8 on trail and rewind, and rewind adds Ph 0.5.
                    Name = "glow", X = 211.67f, Y = 101.67f, W = 676.67f, H = 676.67f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.6f, A = 0.05f },
                        new Motion { Type = MotionType.Fade, P = 1.6f, A = 0.3f },
                    },
                },
                new Layer
                {
                    Name = "loop", X = 218.33f, Y = 86.67f, W = 685f, H = 706.67f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = -70f },
                    },
                },
                new Layer
                {
                    Name = "inner", X = 271.67f, Y = 161.67f, W = 536.67f, H = 556.67f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 110f },
                    },
                },
                new Layer
                {
                    Name = "trail", X = 201.67f, Y = 303.33f, W = 136.67f, H = 346.67f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = -70f },
                        new Motion { Type = MotionType.Fade, P = 0.8f, A = 0.5f },
                    },
                },
                new Layer
                {
                    Name = "heart", X = 348.33f, Y = 253.33f, W = 403.33f, H = 348.33f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 0.8f, A = 0.06f },
                    },
                },
                new Layer
                {
                    Name = "crack", X = 495f, Y = 288.33f, W = 106.67f, H = 273.33f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 0.8f, A = 0.06f },
                        new Motion { Type = MotionType.Fade, P = 1.6f, A = 0.9f },
                    },
                },
                new Layer
                {
                    Name = "rewind", X = 486.67f, Y = 665f, W = 158.33f, H = 110f,
                    Px = 560f, Py = 720f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 0.8f, A = 0.6f, Ph = 0.5f },
                    },
                },
            }
        },
        {
            "moms_knife", new[]
            {
                new Layer
                {
                    // path's Px 585 and Py 423.3333 match 163.33 + 421.665 and 130 + 293.335. Most
                    // motions in moms_knife use P 1.4 or a multiple of it: 0.35 (a quarter) and
                    // 2.8 (twice).
                    Name = "path", X = 163.33f, Y = 130f, W = 843.33f, H = 586.67f,
                    Px = 585f, Py = 423.3333f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.4f, A = 0.5f },
                    },
                },
                new Layer
                {
                    Name = "streaks", X = 86.67f, Y = 403.33f, W = 356.67f, H = 363.33f,
                    Px = 265f, Py = 585f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // streaks' Loopmove goes from (40, -30) to (-80, 60) with P 0.35, the
                            // same P as glint's Pulse. Px 265 and Py 585 match 86.67 + 178.335 and
                            // 403.33 + 181.665.
                            Type = MotionType.Loopmove, P = 0.35f,
                            X0 = 40f, Y0 = -30f, X1 = -80f, Y1 = 60f,
                        },
                    },
                },
                new Layer
                {
                    Name = "drops", X = 158.33f, Y = 516.67f, W = 243.33f, H = 216.67f,
                    Px = 280f, Py = 625f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // drops' Loopmove starts at (0, 0) and ends at (-60, -120) with P 1.4.
                            // Px 280 and Py 625 match 158.33 + 121.665 and 516.67 + 108.335.
                            Type = MotionType.Loopmove, P = 1.4f,
                            X0 = 0f, Y0 = 0f, X1 = -60f, Y1 = -120f,
                        },
                    },
                },
                new Layer
                {
                    Name = "knife", X = 235f, Y = 180f, W = 708.33f, H = 455f,
                    Px = 560f, Py = 430f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // knife's Strike pair (0.8829, 0.4695) gives 0.7795 + 0.2204 = 0.9999,
                            // unit length within rounding, with A 40. glint below repeats this
                            // Strike exactly, so the two change together. The Bob's P 2.8 is twice
                            // the Strike's P.
                            Type = MotionType.Strike, P = 1.4f, A = 40f,
                            X0 = 0f, Y0 = 0f, X1 = 0.8829f, Y1 = 0.4695f,
                        },
                        new Motion { Type = MotionType.Bob, P = 2.8f, A = 5f },
                    },
                },
                new Layer
                {
                    Name = "glint", X = 856.67f, Y = 160f, W = 145f, H = 146.67f,
                    Px = 929.0721f, Py = 233.7609f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // glint's Strike matches knife's in every field, and its Pulse uses P
                            // 0.35. glint's four-decimal Px 929.0721 and Py 233.7609 are not X + W
                            // / 2 = 929.17 or Y + H / 2 = 233.335, so they cannot be rebuilt from
                            // glint's other numbers.
                            Type = MotionType.Strike, P = 1.4f, A = 40f,
                            X0 = 0f, Y0 = 0f, X1 = 0.8829f, Y1 = 0.4695f,
                        },
                        new Motion { Type = MotionType.Pulse, P = 0.35f, A = 0.3f },
                    },
                },
            }
        },
        {
            "echo_form", new[]
            {
                new Layer
                {
                    // In echo_form, echo_b comes before echo_a in the array. echo_b sets Ph 0.3 on
                    // both its Fade and its Pulse, echo_a sets 0.15 on both, and their Fade A
                    // values are 0.85 and 0.8. For glow, echo_b and echo_a, Px equals X + W / 2
                    // (549.995, 729.995, 599.995). Every P is 1.2 except sparks' Pulse at 0.6.
                    // waves' Expand has X0 0.9 and X1 1.25 with no Ph.
                    Name = "glow", X = 188.33f, Y = 78.33f, W = 723.33f, H = 723.33f,
                    Px = 550f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.2f, A = 0.05f },
                    },
                },
                new Layer
                {
                    Name = "echo_b", X = 528.33f, Y = 238.33f, W = 403.33f, H = 403.33f,
                    Px = 730f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.85f, Ph = 0.3f },
                        new Motion { Type = MotionType.Pulse, P = 1.2f, A = 0.04f, Ph = 0.3f },
                    },
                },
                new Layer
                {
                    Name = "echo_a", X = 388.33f, Y = 230f, W = 423.33f, H = 420f,
                    Px = 600f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.8f, Ph = 0.15f },
                        new Motion { Type = MotionType.Pulse, P = 1.2f, A = 0.04f, Ph = 0.15f },
                    },
                },
                new Layer
                {
                    Name = "waves", X = 665f, Y = 260f, W = 235f, H = 360f,
                    Px = 700f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Expand, P = 1.2f, X0 = 0.9f, X1 = 1.25f },
                    },
                },
                new Layer
                {
                    Name = "shield", X = 265f, Y = 235f, W = 410f, H = 410f,
                    Px = 470f, Py = 610f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 1.2f, A = 0.04f },
                    },
                },
                new Layer
                {
                    Name = "sparks", X = 271.67f, Y = 200f, W = 658.33f, H = 475f,
                    Px = 570f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 0.6f, A = 0.25f },
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.6f },
                    },
                },
            }
        },
        {
            "railcannon_strike", new[]
            {
                new Layer
                {
                    // In railcannon_strike, ground carries a Hit (P 1.2, A 0.02) rather than an
                    // empty array. cannon's Jab sets only P 1.2, leaving A at Motion's default.
                    // coils shares cannon's Bob (P 2.4, A 6) and its Px 560 and Py 120. beam's
                    // Flicker uses P 0.16, and impact's Burst uses P 1.2 with X0 0.6 and X1 1.25.
                    Name = "ground", X = 83.33f, Y = 603.33f, W = 933.33f, H = 223.33f,
                    Px = 560f, Py = 790f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 1.2f, A = 0.02f },
                    },
                },
                new Layer
                {
                    Name = "reticle", X = 363.33f, Y = 445f, W = 393.33f, H = 313.33f,
                    Px = 560f, Py = 600f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 40f },
                        new Motion { Type = MotionType.Pulse, P = 0.6f, A = 0.06f },
                    },
                },
                new Layer
                {
                    Name = "beam", X = 485f, Y = 336.67f, W = 150f, H = 370f,
                    Px = 560f, Py = 330f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Flicker, P = 0.16f, A = 0.04f, B = 0.35f },
                    },
                },
                new Layer
                {
                    Name = "impact", X = 385f, Y = 460f, W = 375f, H = 343.33f,
                    Px = 560f, Py = 620f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.2f, X0 = 0.6f, X1 = 1.25f },
                    },
                },
                new Layer
                {
                    Name = "sparks", X = 401.67f, Y = 378.33f, W = 290f, H = 241.67f,
                    Px = 546.6667f, Py = 499.1667f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // sparks' Loopmove keeps X at 0 and runs Y from -20 to 80, paired with
                            // a Flicker (P 0.25, B 0.4, no A). Px 546.6667 and Py 499.1667 match
                            // 401.67 + 145 and 378.33 + 120.835.
                            Type = MotionType.Loopmove, P = 0.6f,
                            X0 = 0f, Y0 = -20f, X1 = 0f, Y1 = 80f,
                        },
                        new Motion { Type = MotionType.Flicker, P = 0.25f, B = 0.4f },
                    },
                },
                new Layer
                {
                    Name = "cannon", X = 223.33f, Y = 0f, W = 673.33f, H = 401.67f,
                    Px = 560f, Py = 120f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.4f, A = 6f },
                        new Motion { Type = MotionType.Jab, P = 1.2f },
                    },
                },
                new Layer
                {
                    Name = "coils", X = 455f, Y = 165f, W = 210f, H = 215f,
                    Px = 560f, Py = 120f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.4f, A = 6f },
                        new Motion { Type = MotionType.Fade, P = 0.3f, A = 0.8f },
                    },
                },
            }
        },
        {
            "stratagem_barrage", new[]
            {
                new Layer
                {
                    // In stratagem_barrage, beam and crater share Px 250, and ground, at index 1,
                    // has an empty array. The bomb Ph values step down by 0.12 (0.48, 0.36, 0.24),
                    // and each blast's Ph is its bomb's minus 0.2 (0.28, 0.16, 0.04), the same
                    // offset as in eagle_airstrike. Each bomb's Loopmove runs Y from 320 to 0,
                    // with a Sway of P 0.5 and A 4. Every Burst and Loopmove entry here uses P
                    // 1.6.
                    Name = "beam", X = 123.33f, Y = 11.67f, W = 253.33f, H = 695f,
                    Px = 250f, Py = 589.6f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Flicker, P = 0.24f, A = 0.03f, B = 0.35f },
                    },
                },
                new Layer
                {
                    Name = "ground", X = 86.67f, Y = 523.33f, W = 926.67f, H = 233.33f,
                    Px = 550f, Py = 700f,
                    Motions = new Motion[0],
                },
                new Layer
                {
                    Name = "crater", X = 83.33f, Y = 445f, W = 351.67f, H = 380f,
                    Px = 250f, Py = 680f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.6f, Ph = 0.55f, X0 = 0.5f, X1 = 1.3f },
                    },
                },
                new Layer
                {
                    Name = "blast_0", X = 278.33f, Y = 456.67f, W = 275f, H = 296.67f,
                    Px = 430f, Py = 680f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.6f, Ph = 0.28f, X0 = 0.4f, X1 = 1.25f },
                    },
                },
                new Layer
                {
                    Name = "bomb_0", X = 376.67f, Y = 510f, W = 106.67f, H = 173.33f,
                    Px = 430f, Py = 604f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.6f, Ph = 0.48f, X0 = 0f, Y0 = 320f, X1 = 0f, Y1 = 0f },
                        new Motion { Type = MotionType.Sway, P = 0.5f, A = 4f },
                    },
                },
                new Layer
                {
                    Name = "blast_1", X = 450f, Y = 475f, W = 303.33f, H = 290f,
                    Px = 610f, Py = 680f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.6f, Ph = 0.16f, X0 = 0.4f, X1 = 1.25f },
                    },
                },
                new Layer
                {
                    Name = "bomb_1", X = 556.67f, Y = 510f, W = 106.67f, H = 173.33f,
                    Px = 610f, Py = 604f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.6f, Ph = 0.36f, X0 = 0f, Y0 = 320f, X1 = 0f, Y1 = 0f },
                        new Motion { Type = MotionType.Sway, P = 0.5f, A = 4f },
                    },
                },
                new Layer
                {
                    Name = "blast_2", X = 670f, Y = 448.33f, W = 271.67f, H = 310f,
                    Px = 790f, Py = 680f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Burst, P = 1.6f, Ph = 0.04f, X0 = 0.4f, X1 = 1.25f },
                    },
                },
                new Layer
                {
                    Name = "bomb_2", X = 736.67f, Y = 510f, W = 106.67f, H = 173.33f,
                    Px = 790f, Py = 604f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Loopmove, P = 1.6f, Ph = 0.24f, X0 = 0f, Y0 = 320f, X1 = 0f, Y1 = 0f },
                        new Motion { Type = MotionType.Sway, P = 0.5f, A = 4f },
                    },
                },
                new Layer
                {
                    Name = "jet", X = 0f, Y = 83.33f, W = 756.67f, H = 245f,
                    Px = 550f, Py = 200f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // jet's Loopmove runs X from -700 to 700 with P 1.6, and its Bob uses
                            // P 0.6. arrows' Fade P 0.8 is half of 1.6, and its Bob P equals 1.6.
                            // jet's Px 550 is not 0 + 378.335.
                            Type = MotionType.Loopmove, P = 1.6f,
                            X0 = -700f, Y0 = 0f, X1 = 700f, Y1 = 0f,
                        },
                        new Motion { Type = MotionType.Bob, P = 0.6f, A = 4f },
                    },
                },
                new Layer
                {
                    Name = "arrows", X = 648.33f, Y = 26.67f, W = 313.33f, H = 126.67f,
                    Px = 805f, Py = 90f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 0.8f, A = 0.7f },
                        new Motion { Type = MotionType.Bob, P = 1.6f, A = 5f },
                    },
                },
            }
        },
        {
            "chrono_gate", new[]
            {
                new Layer
                {
                    // In chrono_gate, each _a layer uses Px 300 and Py 470, and each _b layer uses
                    // 800 and 400. Each _b layer's X is its _a partner's plus 500 and its Y is
                    // minus 70 (53.33 to 553.33; 223.33 to 153.33), so the pairs move together.
                    // Spin A values flip sign between partners (14 and -14; -140 and 140), and the
                    // _b Pulse and Hit entries add Ph 0.5. thread and frozen follow the midpoint
                    // relation: 256.67 + 293.335 = 550.005 and 58.33 + 489.165 = 547.495.
                    Name = "ring_a", X = 53.33f, Y = 223.33f, W = 495f, H = 493.33f,
                    Px = 300f, Py = 470f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 14f },
                        new Motion { Type = MotionType.Pulse, P = 2.0f, A = 0.03f },
                    },
                },
                new Layer
                {
                    Name = "ring_b", X = 553.33f, Y = 153.33f, W = 495f, H = 493.33f,
                    Px = 800f, Py = 400f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = -14f },
                        new Motion { Type = MotionType.Pulse, P = 2.0f, A = 0.03f, Ph = 0.5f },
                    },
                },
                new Layer
                {
                    Name = "portal_a", X = 75f, Y = 245f, W = 450f, H = 448.33f,
                    Px = 300f, Py = 470f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.2f, A = 0.04f },
                    },
                },
                new Layer
                {
                    Name = "portal_b", X = 575f, Y = 175f, W = 450f, H = 448.33f,
                    Px = 800f, Py = 400f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Pulse, P = 1.2f, A = 0.04f, Ph = 0.5f },
                    },
                },
                new Layer
                {
                    Name = "swirl_a", X = 118.33f, Y = 288.33f, W = 363.33f, H = 363.33f,
                    Px = 300f, Py = 470f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = -140f },
                    },
                },
                new Layer
                {
                    Name = "swirl_b", X = 618.33f, Y = 218.33f, W = 363.33f, H = 363.33f,
                    Px = 800f, Py = 400f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 140f },
                    },
                },
                new Layer
                {
                    Name = "thread", X = 256.67f, Y = 346.67f, W = 586.67f, H = 176.67f,
                    Px = 550f, Py = 435f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.0f, A = 0.3f },
                    },
                },
                new Layer
                {
                    Name = "clock_a", X = 156.67f, Y = 326.67f, W = 286.67f, H = 286.67f,
                    Px = 300f, Py = 470f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 2.0f, A = 0.03f },
                    },
                },
                new Layer
                {
                    Name = "clock_b", X = 656.67f, Y = 256.67f, W = 286.67f, H = 286.67f,
                    Px = 800f, Py = 400f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 2.0f, A = 0.03f, Ph = 0.5f },
                    },
                },
                new Layer
                {
                    Name = "frozen", X = 58.33f, Y = 146.67f, W = 978.33f, H = 603.33f,
                    Px = 547.5f, Py = 448.3333f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.6f, A = 4f },
                    },
                },
            }
        },
        {
            "deva_form", new[]
            {
                new Layer
                {
                    // deva_form reuses demon_form's aura Flicker (P 0.38, A 0.12, B 0.15) and its
                    // chevron Fade pattern (P 1.2, A 0.85, Ph 0, -0.12, -0.24), here with X 73.33
                    // and W 953.33. halo adds a Spin with A 30. shroud differs from wraith_form's
                    // shroud in Bob A 12 and Fade A 0.45, and keeps Sway P 4.8, twice 2.4.
                    // chev_1's Py 580.8333 matches 516.67 + 64.165.
                    Name = "aura", X = 186.67f, Y = 26.67f, W = 720f, H = 748.33f,
                    Px = 550f, Py = 730f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Flicker, P = 0.38f, A = 0.12f, B = 0.15f },
                    },
                },
                new Layer
                {
                    Name = "halo", X = 323.33f, Y = 75f, W = 453.33f, H = 451.67f,
                    Px = 550f, Py = 300f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Spin, P = 1.0f, A = 30f },
                        new Motion { Type = MotionType.Pulse, P = 1.2f, A = 0.04f },
                    },
                },
                new Layer
                {
                    Name = "chev_1", X = 73.33f, Y = 516.67f, W = 953.33f, H = 128.33f,
                    Px = 550f, Py = 580.8333f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.85f },
                    },
                },
                new Layer
                {
                    Name = "chev_2", X = 73.33f, Y = 433.33f, W = 953.33f, H = 126.67f,
                    Px = 550f, Py = 496.6667f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.85f, Ph = -0.12f },
                    },
                },
                new Layer
                {
                    Name = "chev_3", X = 73.33f, Y = 348.33f, W = 953.33f, H = 128.33f,
                    Px = 550f, Py = 412.5f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Fade, P = 1.2f, A = 0.85f, Ph = -0.24f },
                    },
                },
                new Layer
                {
                    Name = "shroud", X = 251.67f, Y = 58.33f, W = 596.67f, H = 716.67f,
                    Px = 550f, Py = 320f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 2.4f, A = 12f },
                        new Motion { Type = MotionType.Fade, P = 2.4f, A = 0.45f },
                        new Motion { Type = MotionType.Sway, P = 4.8f, A = 1.5f },
                    },
                },
                new Layer
                {
                    Name = "motes", X = 248.33f, Y = 166.67f, W = 640f, H = 648.33f,
                    Px = 568.3333f, Py = 490.8333f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // motes repeats wraith_form's motes motions exactly: a Loopmove with P
                            // 2.8 and Y from -30 to 90, and a Flicker with P 0.6 and B 0.5. Its Px
                            // 568.3333 and Py 490.8333 match 248.33 + 320 and 166.67 + 324.165.
                            Type = MotionType.Loopmove, P = 2.8f,
                            X0 = 0f, Y0 = -30f, X1 = 0f, Y1 = 90f,
                        },
                        new Motion { Type = MotionType.Flicker, P = 0.6f, B = 0.5f },
                    },
                },
            }
        },
        {
            "meeseeks_chorus", new[]
            {
                new Layer
                {
                    // In meeseeks_chorus, wave_a and wave_b copy get_schwifty's wave pattern (Ph
                    // 0.05 and 0.55) with X1 2.6 instead of 2.8. Each ring and orb pair shares Px
                    // and Py. Each ring's W is 20 larger and its X 10 smaller than its orb's, so
                    // both give the same X + W / 2 (571.67 + 108.335 = 581.67 + 98.335 = 680.005).
                    // The orb Ph values are 0, 0.33 and 0.66, with each orb's Pulse Ph matching
                    // its Bob Ph. Each ring's Expand Ph is its orb's plus 0.1 (0.1, 0.43, 0.76).
                    Name = "wave_a", X = 481.67f, Y = 351.67f, W = 121.67f, H = 256.67f,
                    Px = 440f, Py = 480f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Expand, P = 1.0f, Ph = 0.05f, X0 = 0.8f, X1 = 2.6f },
                    },
                },
                new Layer
                {
                    Name = "wave_b", X = 481.67f, Y = 351.67f, W = 121.67f, H = 256.67f,
                    Px = 440f, Py = 480f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Expand, P = 1.0f, Ph = 0.55f, X0 = 0.8f, X1 = 2.6f },
                    },
                },
                new Layer
                {
                    Name = "ring_0", X = 571.67f, Y = 141.67f, W = 216.67f, H = 216.67f,
                    Px = 680f, Py = 250f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Expand, P = 1.2f, Ph = 0.1f, X0 = 0.6f, X1 = 2.2f },
                    },
                },
                new Layer
                {
                    Name = "orb_0", X = 581.67f, Y = 151.67f, W = 196.67f, H = 196.67f,
                    Px = 680f, Py = 250f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 1.2f, A = 16f },
                        new Motion { Type = MotionType.Pulse, P = 0.3f, A = 0.1f },
                    },
                },
                new Layer
                {
                    Name = "ring_1", X = 711.67f, Y = 311.67f, W = 216.67f, H = 216.67f,
                    Px = 820f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Expand, P = 1.2f, Ph = 0.43f, X0 = 0.6f, X1 = 2.2f },
                    },
                },
                new Layer
                {
                    Name = "orb_1", X = 721.67f, Y = 321.67f, W = 196.67f, H = 196.67f,
                    Px = 820f, Py = 420f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 1.2f, A = 16f, Ph = 0.33f },
                        new Motion { Type = MotionType.Pulse, P = 0.3f, A = 0.1f, Ph = 0.33f },
                    },
                },
                new Layer
                {
                    Name = "ring_2", X = 591.67f, Y = 511.67f, W = 216.67f, H = 216.67f,
                    Px = 700f, Py = 620f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Expand, P = 1.2f, Ph = 0.76f, X0 = 0.6f, X1 = 2.2f },
                    },
                },
                new Layer
                {
                    Name = "orb_2", X = 601.67f, Y = 521.67f, W = 196.67f, H = 196.67f,
                    Px = 700f, Py = 620f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Bob, P = 1.2f, A = 16f, Ph = 0.66f },
                        new Motion { Type = MotionType.Pulse, P = 0.3f, A = 0.1f, Ph = 0.66f },
                    },
                },
                new Layer
                {
                    Name = "notes", X = 508.33f, Y = 63.33f, W = 538.33f, H = 623.33f,
                    Px = 760f, Py = 440f,
                    Motions = new[]
                    {
                        new Motion
                        {
                            // notes' Loopmove P 2.0 is twice its Sway P 1.0, as in get_schwifty.
                            // speaker and woofer share Px 330 and identical Hit entries (P 0.5, A
                            // 0.03). woofer's Py 590.4 is not 463.33 + 126.665 = 589.995, and its
                            // extra Pulse uses P 0.25. This card ends the initializer; a new card
                            // goes in as another { key, array } pair before the closing brace,
                            // with a key not used by any other card.
                            Type = MotionType.Loopmove, P = 2.0f,
                            X0 = -20f, Y0 = -40f, X1 = 40f, Y1 = 100f,
                        },
                        new Motion { Type = MotionType.Sway, P = 1.0f, A = 6f },
                    },
                },
                new Layer
                {
                    Name = "speaker", X = 163.33f, Y = 263.33f, W = 333.33f, H = 513.33f,
                    Px = 330f, Py = 740f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 0.5f, A = 0.03f },
                    },
                },
                new Layer
                {
                    Name = "woofer", X = 203.33f, Y = 463.33f, W = 253.33f, H = 253.33f,
                    Px = 330f, Py = 590.4f,
                    Motions = new[]
                    {
                        new Motion { Type = MotionType.Hit, P = 0.5f, A = 0.03f },
                        new Motion { Type = MotionType.Pulse, P = 0.25f, A = 0.06f },
                    },
                },
            }
        },
    };
}
