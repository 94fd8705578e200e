/*
 * Resizes the text on this mod's own cards after the game's CardInfoDisplayer.DrawCard has laid
 * them out. The Postfix first confirms the card's CustomCard comes from this assembly, then
 * FitCard fits the title, the description and the stat rows in separate try blocks, so a failure
 * in one part does not stop the others. Every size is computed against a base size cached per text
 * instance in BaseSizes, so redrawing the same card starts from the original size rather than
 * shrinking it again. Single lines are measured by TextMeshPro preferred width, the description by
 * preferred height over a line budget, and texts with no usable width fall back to a length
 * heuristic. Warn reports only the first exception, and only the first fitted card's measurements
 * are logged.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using TMPro;
using UnboundLib.Cards;
using UnityEngine;
using UnityEngine.UI;

namespace MultiverseCards.Patches
{
    // Shrinks the title, description and stat texts of this mod's own cards so they fit their rows.
    // Runs after CardInfoDisplayer.DrawCard and only ever scales a text below its base size.
    [HarmonyPatch(typeof(CardInfoDisplayer), "DrawCard")]
    static class CardTextFitPatch
    {
        /// <summary>
        /// Lower bound on every fitted size relative to the base, so a base of 20 never goes below
        /// 11.
        /// </summary>
        const float MinScale = 0.55f;

        /// <summary>
        /// Reference character counts for HeuristicScale. For example, a 28-character title gets
        /// 14/28 = 0.5, which is clamped up to MinScale.
        /// </summary>
        const int TitleChars = 14;
        const int LabelChars = 14;
        const int AmountChars = 6;

        /// <summary>
        /// Reference length for the square-root description heuristic in FitDescription.
        /// </summary>
        const int DescriptionChars = 70;

        /// <summary>
        /// Keyed by Unity instance ID and filled the first time each text is seen.
        /// </summary>
        static readonly Dictionary<int, float> BaseSizes = new Dictionary<int, float>();

        /// <summary>
        /// Static flags that make Warn and the first-card log fire once per process.
        /// </summary>
        static bool warned;
        static bool logged;

        static void Postfix(CardInfoDisplayer __instance, CardInfoStat[] stats)
        {
            try
            {
                if (__instance == null || !IsOwnCard(__instance.transform)) return;
                // The stat count is passed on so the description's line budget can depend on how
                // many stat rows the card has.
                FitCard(__instance, stats != null ? stats.Length : 0);
            }
            catch (Exception ex) { Warn(ex); }
        }

        static void Warn(Exception ex)
        {
            if (warned) return;
            warned = true;
            Plugin.Log?.LogWarning("Card text fit skipped: " + ex);
        }

        // The displayer is shared, so only cards whose CustomCard comes from this assembly are fitted.
        static bool IsOwnCard(Transform t)
        {
            var own = typeof(CardTextFitPatch).Assembly;
            // Checks the transform itself and up to seven ancestors. The first CustomCard found,
            // or the first CardInfo whose sourceCard carries one, decides the result.
            for (int depth = 0; t != null && depth < 8; depth++, t = t.parent)
            {
                var custom = t.GetComponent<CustomCard>();
                if (custom != null) return custom.GetType().Assembly == own;

                var info = t.GetComponent<CardInfo>();
                if (info != null && info.sourceCard != null)
                {
                    var source = info.sourceCard.GetComponent<CustomCard>();
                    if (source != null) return source.GetType().Assembly == own;
                }
            }
            return false;
        }

        // Logs the measurements of the first fitted card only.
        static void FitCard(CardInfoDisplayer d, int statCount)
        {
            // A null builder turns off every log?.Append further down, so only the call that
            // creates one records measurements.
            var log = logged ? null : new System.Text.StringBuilder();

            try
            {
                if (d.nameText != null && !string.IsNullOrEmpty(d.nameText.text))
                {
                    // A width override of -1 makes MeasureLine fall back to UsableWidth.
                    float scale = MeasureLine(d.nameText, TitleChars, -1f, log, "title");
                    ApplyLine(d.nameText, scale, isTitle: true);
                }
            }
            catch (Exception ex) { Warn(ex); }

            try
            {
                var body = d.effectText;
                // Four or more stat rows leave room for two description lines; fewer rows allow
                // three.
                if (body != null && body.gameObject.activeSelf && !string.IsNullOrEmpty(body.text))
                    FitDescription(body, statCount >= 4 ? 2 : 3, log);
            }
            catch (Exception ex) { Warn(ex); }

            try
            {
                if (d.grid != null) FitStats(d, log);
            }
            catch (Exception ex) { Warn(ex); }

            if (log != null)
            {
                // Set before logging so that later cards skip measurement logging even if this
                // call fails.
                logged = true;
                var layout = "none";
                try
                {
                    if (d.grid != null)
                    {
                        // If reading the layout group throws, the empty catch leaves the label as
                        // "none".
                        var group = d.grid.GetComponent<LayoutGroup>();
                        if (group != null) layout = group.GetType().Name;
                    }
                }
                catch { }
                Plugin.Log?.LogInfo(string.Format(
                    "Card text fit active (DrawCard postfix). First card: grid layout {0}; {1}",
                    layout, log));
            }
        }

        // ----- stat rows --

        // Labels and amounts are fitted as two independent columns.
        static void FitStats(CardInfoDisplayer d, System.Text.StringBuilder log)
        {
            var labels = new List<TMP_Text>();
            var amounts = new List<TMP_Text>();

            var parent = d.grid.transform;
            for (int i = 0; i < parent.childCount; i++)
            {
                var cell = parent.GetChild(i);
                if (cell == null || !cell.gameObject.activeSelf) continue;
                // A stat cell needs at least two children: the first holds the label text and the
                // second the amount text.
                if (cell.childCount < 2) continue;

                // Skip the displayer's own stat, charge and effect objects.
                if (d.statObject != null && cell.gameObject == d.statObject) continue;
                if (d.chargeObj != null && cell.gameObject == d.chargeObj) continue;
                if (d.effectText != null && cell == d.effectText.transform) continue;

                var label = cell.GetChild(0).GetComponent<TMP_Text>();
                var amount = cell.GetChild(1).GetComponent<TMP_Text>();
                if (label == null || amount == null) continue;

                labels.Add(label);
                amounts.Add(amount);
            }
            if (labels.Count == 0) return;

            // In content-driven rows, labels measure against 60% of the row width and amounts
            // against 40%.
            FitUniform(labels, LabelChars, 0.6f, log, "stat label");
            FitUniform(amounts, AmountChars, 0.4f, log, "stat amount");
        }

        // Every text in a column gets the same scale, the smallest any of them needs.
        static void FitUniform(List<TMP_Text> texts, int refChars, float rowShare,
                               System.Text.StringBuilder log, string what)
        {
            // The scale starts at 1 and only ever drops, so a column never grows past its base
            // size.
            float scale = 1f;
            var baseSizes = new List<KeyValuePair<TMP_Text, float>>();
            for (int i = 0; i < texts.Count; i++)
            {
                var t = texts[i];
                if (t == null || string.IsNullOrEmpty(t.text)) continue;
                float b = BaseSize(t);
                if (b <= 0f) continue;

                float width = -1f;
                // When the text's own width follows its content, its rect says nothing about the
                // room available, so the parent row's width is split instead.
                if (WidthIsContentDriven(t.rectTransform))
                {
                    var parent = t.rectTransform.parent as RectTransform;
                    if (parent != null)
                    {
                        var hv = parent.GetComponent<HorizontalOrVerticalLayoutGroup>();
                        // For example, a parent 200 wide with horizontal padding 20 and spacing 10
                        // gives (200 - 30) * 0.6 = 102 for labels.
                        width = (parent.rect.width - (hv != null ? hv.padding.horizontal + hv.spacing : 0f)) * rowShare;
                    }
                }

                // Only the text at index 0 passes the log, so each column writes at most one log
                // entry.
                float s = MeasureLine(t, refChars, width, i == 0 ? log : null, what);
                // For example, labels with base 20 that measure 15 and 18 give ratios 0.75 and
                // 0.9, and every label ends at 0.75 of its own base.
                scale = Mathf.Min(scale, s / b);
                // ApplyLine gets the base size times the shared scale.
                baseSizes.Add(new KeyValuePair<TMP_Text, float>(t, b));
            }
            // ApplyLine clamps each size again to the range from MinScale times the base up to the
            // base.
            foreach (var kv in baseSizes) ApplyLine(kv.Key, kv.Value * scale, false);
        }

        // Returns the font size at which the single line fits its width. The text is left at its base size.
        static float MeasureLine(TMP_Text t, int refChars, float widthOverride,
                                 System.Text.StringBuilder log, string what)
        {
            float b = BaseSize(t);
            var raw = t.text;
            // A positive override, such as the row share from FitUniform, takes the place of the
            // text's own usable width.
            float width = widthOverride > 0f ? widthOverride : UsableWidth(t.rectTransform, t);

            float size;
            bool byWidth = false;
            t.enableAutoSizing = false;
            t.fontSize = b;
            // Widths no more than 1.5 times the base are taken as unmeasurable, and the length
            // heuristic is used for them.
            if (width > b * 1.5f)
            {
                var real = t.GetPreferredValues(raw, float.PositiveInfinity, float.PositiveInfinity);
                if (real.x > 0.01f)
                {
                    // First estimate, in proportion to the overflow with 3% slack. For example,
                    // base 20, width 100 and measured width 125 give 100 * 0.97 / 125 = 0.776, or
                    // 15.5.
                    size = b * Mathf.Clamp(width * 0.97f / real.x, MinScale, 1f);
                    byWidth = true;
                    // Refine until the line actually fits.
                    for (int r = 0; r < 6 && size > b * MinScale + 0.01f; size = Mathf.Max(b * MinScale, size * 0.95f), r++)
                    {
                        t.fontSize = size;
                        // Up to six checks, each shrinking by 5% and floored at the minimum size.
                        // The loop stops early at the first size that fits or once the size
                        // reaches the floor.
                        if (t.GetPreferredValues(raw, float.PositiveInfinity, float.PositiveInfinity).x <= width)
                            break;
                    }
                }
                else size = b * HeuristicScale(raw, refChars);
            }
            else size = b * HeuristicScale(raw, refChars);
            // Restored so that the measurement does not leave a changed size on the text.
            t.fontSize = b;

            log?.Append(string.Format(" {0} '{1}' w {2:0.#} base {3:0.#} -> {4:0.#}{5};",
                what, Trim(raw), width, b, size, byWidth ? "" : " (by length)"));
            return size;
        }

        static void ApplyLine(TMP_Text t, float size, bool isTitle)
        {
            float b = BaseSize(t);
            // Keeps the size between the floor and the base whatever the caller passed.
            size = Mathf.Clamp(size, b * MinScale, b);
            var raw = t.text;
            t.enableAutoSizing = false;
            t.fontSize = size;

            float width = UsableWidth(t.rectTransform, t);
            // With no measurable width, or a width that follows the content, only the font size is
            // applied.
            if (!(width > b * 1.5f) || WidthIsContentDriven(t.rectTransform)) return;
            float real = t.GetPreferredValues(raw, float.PositiveInfinity, float.PositiveInfinity).x;
            // Allows half a unit of overshoot before a line counts as not fitting.
            bool fits = real <= width + 0.5f;
            bool heightBound = HeightIsBound(t, b);

            // A title that still overflows and sits in a rect whose height is not bound is allowed
            // to wrap onto more lines rather than being cut.
            if (isTitle && !fits && !heightBound)
            {
                t.enableWordWrapping = true;
                return;
            }

            t.enableWordWrapping = false;

            // In a rect of fixed height, TextMeshPro auto-sizing may shrink the text further, down
            // to the floor, and cuts any overflow with an ellipsis.
            if (heightBound)
            {
                t.fontSizeMax = size;
                t.fontSizeMin = Mathf.Min(size, b * MinScale);
                t.enableAutoSizing = true;
                t.overflowMode = TextOverflowModes.Ellipsis;
            }
        }

        // Shrinks a description until it fits in maxLines lines of its base line height, or in its
        // own rect when that rect's height is bound.
        static void FitDescription(TMP_Text t, int maxLines,
                                   System.Text.StringBuilder log)
        {
            float b = BaseSize(t);
            if (b <= 0f) return;
            var raw = t.text;
            var rt = t.rectTransform;
            float width = UsableWidth(rt, t);

            t.enableAutoSizing = false;
            t.enableWordWrapping = true;
            t.fontSize = b;

            float size;
            bool capped = false;
            string basis;
            // A wrapping width is only trusted above three times the base size; otherwise the
            // length heuristic applies.
            if (width > b * 3f)
            {
                var real = t.GetPreferredValues(raw, float.PositiveInfinity, float.PositiveInfinity);
                // The unwrapped preferred height serves as one line's height, with 1.2 times the
                // base as the fallback when nothing measurable comes back.
                float line = real.y > 0.01f ? real.y : b * 1.2f;
                float available = line * maxLines;
                if (HeightIsBound(t, b))
                {
                    capped = true;
                    // TextMeshPro margins are (left, top, right, bottom), so y and w are the
                    // vertical margins taken from the rect height.
                    available = rt.rect.height - t.margin.y - t.margin.w;
                }

                size = b;
                // Steps of 2.5% of the base. From the base down to the 0.55 floor that is at most
                // about 18 wrapped measurements; with base 20 each step is 0.5 and the floor is
                // 11.
                float step = b * 0.025f;
                while (size > b * MinScale + 0.001f)
                {
                    t.fontSize = size;
                    if (t.GetPreferredValues(raw, width, float.PositiveInfinity).y <= available + 0.5f) break;
                    size = Mathf.Max(b * MinScale, size - step);
                }
                basis = capped ? string.Format("rect {0:0.#}x{1:0.#}", width, available) :
                    string.Format("w {0:0.#}, {1} lines", width, maxLines);
            }
            else
            {
                // Width unknown: scale by the visible length.
                int visible = VisibleLength(raw);
                // For example, 140 visible characters give sqrt(70/140) ≈ 0.707, so base 20
                // becomes 14.1. At 280 characters the ratio is 0.5, which is clamped to 0.55.
                size = b * Mathf.Clamp(Mathf.Sqrt((float)DescriptionChars / Mathf.Max(1, visible)), MinScale, 1f);
                basis = "by length";
            }

            t.fontSize = size;
            // A bound rect gets auto-sizing and an ellipsis as a further guard, in the same way
            // ApplyLine treats height-bound lines.
            if (capped)
            {
                t.fontSizeMax = size;
                t.fontSizeMin = Mathf.Min(size, b * MinScale);
                t.enableAutoSizing = true;
                t.overflowMode = TextOverflowModes.Ellipsis;
            }

            log?.Append(string.Format(" description ({0} chars, {1}) base {2:0.#} -> {3:0.#}{4};",
                VisibleLength(raw), basis, b, size, capped ? " autosize" : ""));
        }

        // The size the text had the first time it was seen, cached per instance.
        static float BaseSize(TMP_Text t)
        {
            int id = t.GetInstanceID();
            float cached;
            if (BaseSizes.TryGetValue(id, out cached)) return cached;

            // When auto-sizing is on, fontSize holds TextMeshPro's computed size, so the positive
            // auto-size maximum is taken as the base instead.
            cached = t.enableAutoSizing && t.fontSizeMax > 0f ? t.fontSizeMax : t.fontSize;
            // Clearing caps the cache size; after a clear, each text's base is read again from its
            // current settings.
            if (BaseSizes.Count > 4096) BaseSizes.Clear();
            BaseSizes[id] = cached;
            return cached;
        }

        // The width available to the text: the parent grid's cell width, the padded width of a
        // width-controlling vertical group, or the text's own rect, less the text margins.
        static float UsableWidth(RectTransform rt, TMP_Text t)
        {
            float width = rt.rect.width;
            var parent = rt.parent as RectTransform;
            if (parent != null)
            {
                var grid = parent.GetComponent<GridLayoutGroup>();
                // An enabled grid forces its cell size on the child, so the cell width takes the
                // place of the rect width.
                if (grid != null && grid.enabled) width = grid.cellSize.x;
                else
                {
                    var vertical = parent.GetComponent<VerticalLayoutGroup>();
                    if (vertical != null && vertical.enabled && vertical.childControlWidth)
                        width = parent.rect.width - vertical.padding.horizontal;
                }
            }
            // Margins x and z are the left and right margins.
            return width - t.margin.x - t.margin.z;
        }

        static bool WidthIsContentDriven(RectTransform rt)
        {
            // Returns true when the text's own fitter sizes it horizontally, or when a parent
            // horizontal group controls child widths. In either case the rect width follows the
            // text rather than limiting it.
            var csf = rt.GetComponent<ContentSizeFitter>();
            if (csf != null && csf.enabled && csf.horizontalFit != ContentSizeFitter.FitMode.Unconstrained)
                return true;
            var p = rt.parent;
            if (p == null) return false;
            var h = p.GetComponent<HorizontalLayoutGroup>();
            return h != null && h.enabled && h.childControlWidth;
        }

        // True when the text's height does not follow its content and the text fits its rect at the base size.
        static bool HeightIsBound(TMP_Text t, float baseSize)
        {
            var rt = t.rectTransform;
            var fit = rt.GetComponent<ContentSizeFitter>();
            // A fitter or a parent vertical group that controls height resizes the rect to the
            // text, so the height is not bound.
            if (fit != null && fit.enabled && fit.verticalFit != ContentSizeFitter.FitMode.Unconstrained)
                return false;
            var parent = rt.parent as RectTransform;
            if (parent != null)
            {
                var vert = parent.GetComponent<VerticalLayoutGroup>();
                if (vert != null && vert.enabled && vert.childControlHeight) return false;
            }
            float available = rt.rect.height - t.margin.y - t.margin.w;
            float saved = t.fontSize;
            // Measures at the base size and then restores the current size, so the check leaves
            // the text unchanged.
            t.fontSize = baseSize;
            float height = t.GetPreferredValues(t.text, float.PositiveInfinity, float.PositiveInfinity).y;
            t.fontSize = saved;
            // 5% tolerance: a rect 38 high with text 40 high counts as bound, because 38 ≥ 40 *
            // 0.95.
            return height > 0.01f && available >= height * 0.95f;
        }

        // Used when the text has no measurable width.
        static float HeuristicScale(string text, int refChars)
        {
            int n = VisibleLength(text);
            // For example, 20 visible characters with a reference of 14 give 0.7; texts at or
            // under the reference keep scale 1.
            return n > refChars ? Mathf.Clamp(refChars / (float)n, MinScale, 1f) : 1f;
        }

        static int VisibleLength(string s)
        {
            if (string.IsNullOrEmpty(s)) return 0;
            int n = 0;
            bool inTag = false;
            // Characters from '<' through the next '>' are treated as rich-text tags and not
            // counted, so "<b>Hi</b>" counts 2. A '<' with no closing '>' hides the rest of the
            // string.
            foreach (char ch in s)
            {
                if (ch == '<') inTag = true;
                else if (ch == '>' && inTag) inTag = false;
                else if (!inTag) n++;
            }
            return n;
        }

        static string Trim(string s)
        {
            if (s == null) return "";
            // Shortens text to 24 characters plus "..." for the log line.
            return s.Length > 24 ? s.Substring(0, 24) + "..." : s;
        }
    }
}
