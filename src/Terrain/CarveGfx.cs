/*
 * Supplies a shared 4×4 white sprite, created on first access and hidden from the scene and from
 * unloading. It also finds UnityEngine.SpriteMask by reflection the first time MasksAvailable is
 * read and caches its PropertyInfo handles. The mask helpers return null, an empty array or
 * nothing when the type or a handle is missing, so callers keep working without masks. CloneMask
 * adds a new mask to another object, copies the source's cutoff and sorting settings onto it, and,
 * when asked, gives a mask without a custom range one bounded to the MapParticle layer.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace MultiverseCards.Terrain
{
    // Graphics helpers for carved tiles: a shared white square sprite, and reflective access to
    // UnityEngine.SpriteMask so the project does not need to reference its module directly.
    internal static class CarveGfx
    {
        static Sprite square;

        internal static Sprite Square
        {
            get
            {
                // A destroyed Unity object compares equal to null, so the sprite is rebuilt if it
                // has been destroyed.
                if (square == null)
                {
                    var px = new Color32[16];
                    for (int i = 0; i < px.Length; i++) px[i] = new Color32(255, 255, 255, 255);
                    var tex = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = "lel-carve-square" };
                    tex.wrapMode = TextureWrapMode.Clamp;
                    tex.filterMode = FilterMode.Bilinear;
                    tex.hideFlags = HideFlags.HideAndDontSave;
                    tex.SetPixels32(px);
                    // Uploads without mipmaps and makes the texture non-readable, which releases
                    // its CPU-side pixel copy.
                    tex.Apply(false, true);
                    // 4 pixels per unit makes the sprite one world unit square, centred on its
                    // pivot.
                    square = Sprite.Create(tex, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 4f, 0, SpriteMeshType.FullRect);
                    square.name = "lel-carve-square";
                    square.hideFlags = HideFlags.HideAndDontSave;
                }
                return square;
            }
        }

        // The SpriteMask type is looked up by name once, on first use.
        static Type maskType;
        /// <summary>
        /// Set before the lookup, so a failed lookup is not retried and its warning is logged once.
        /// </summary>
        static bool looked;
        static PropertyInfo pSprite, pCutoff, pCustom, pFrontLayer, pFrontOrder, pBackLayer, pBackOrder, pSortPoint;

        internal static bool MasksAvailable
        {
            get
            {
                if (!looked)
                {
                    looked = true;
                    try
                    {
                        // The assembly-qualified name is tried first; after that, every loaded
                        // assembly is searched for the type.
                        maskType = Type.GetType("UnityEngine.SpriteMask, UnityEngine.SpriteMaskModule", false);
                        if (maskType == null)
                        {
                            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                            {
                                var t = a.GetType("UnityEngine.SpriteMask", false);
                                if (t != null) { maskType = t; break; }
                            }
                        }
                        if (maskType != null)
                        {
                            pSprite = maskType.GetProperty("sprite");
                            pCutoff = maskType.GetProperty("alphaCutoff");
                            pCustom = maskType.GetProperty("isCustomRangeActive");
                            pFrontLayer = maskType.GetProperty("frontSortingLayerID");
                            pFrontOrder = maskType.GetProperty("frontSortingOrder");
                            pBackLayer = maskType.GetProperty("backSortingLayerID");
                            pBackOrder = maskType.GetProperty("backSortingOrder");
                            pSortPoint = maskType.GetProperty("spriteSortPoint");
                            if (pSprite == null) maskType = null;   // unusable -> plain mask
                        }
                    }
                    catch (Exception ex)
                    {
                        maskType = null;
                        Debug.LogWarning("[lel-carve] SpriteMask lookup failed: " + ex.Message);
                    }
                    if (maskType == null)
                        Debug.LogWarning("[lel-carve] UnityEngine.SpriteMask not found; carved tiles get no mask (ground fill may look flat).");
                }
                return maskType != null;
            }
        }

        // The SpriteMask on the object, or null when it has none or the module is missing.
        internal static Component GetMask(GameObject go)
        {
            if (!MasksAvailable) return null;
            return go.GetComponent(maskType);
        }

        internal static Component[] GetMasksInChildren(GameObject go)
        {
            if (!MasksAvailable) return new Component[0];
            // Passing true also returns masks on inactive children.
            return go.GetComponentsInChildren(maskType, true);
        }

        internal static Sprite MaskSprite(Component mask)
        {
            if (mask == null || pSprite == null) return null;
            return pSprite.GetValue(mask, null) as Sprite;
        }

        internal static Component CloneMask(Component src, GameObject dst, Sprite sprite, bool mapRange)
        {
            if (!MasksAvailable || src == null) return null;
            var dstMask = dst.AddComponent(maskType);
            // The sprite comes from the caller. Copy skips properties that are missing, read-only
            // or write-only, and ignores errors for each property, so one failed copy does not
            // stop the rest.
            Set(pSprite, dstMask, sprite);
            Copy(pCutoff, src, dstMask);
            Copy(pCustom, src, dstMask);
            Copy(pFrontLayer, src, dstMask);
            Copy(pFrontOrder, src, dstMask);
            Copy(pBackLayer, src, dstMask);
            Copy(pBackOrder, src, dstMask);
            Copy(pSortPoint, src, dstMask);

            // SpriteMask derives from Renderer, so the sorting layer and order are copied through
            // the Renderer API as well.
            var srcR = src as Renderer;
            var dstR = dstMask as Renderer;
            if (srcR != null && dstR != null)
            {
                dstR.sortingLayerID = srcR.sortingLayerID;
                dstR.sortingOrder = srcR.sortingOrder;
            }

            // With mapRange, a mask without a custom range gets one bounded to the MapParticle layer.
            var custom = pCustom != null ? pCustom.GetValue(dstMask, null) : null;
            if (mapRange && custom is bool && !(bool)custom)
            {
                var layer = SortingLayer.NameToID("MapParticle");
                Set(pCustom, dstMask, true);
                Set(pFrontLayer, dstMask, layer);
                // Front order 1 and back order 0 on the MapParticle layer set the custom range the
                // mask works within.
                Set(pFrontOrder, dstMask, 1);
                Set(pBackLayer, dstMask, layer);
                Set(pBackOrder, dstMask, 0);
            }
            return dstMask;
        }

        static void Copy(PropertyInfo p, object from, object to)
        {
            if (p == null || !p.CanRead || !p.CanWrite) return;
            try { p.SetValue(to, p.GetValue(from, null), null); } catch { }
        }

        static void Set(PropertyInfo p, object target, object value)
        {
            if (p != null && p.CanWrite) p.SetValue(target, value, null);
        }
    }
}
