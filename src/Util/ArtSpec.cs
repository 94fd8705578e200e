using System.Collections.Generic;
using UnityEngine;

namespace MultiverseCards.Util
{
    internal static partial class ArtSpec
    {
        /// <summary>
        /// Maps each card's display name to its artwork layers. Keys must match the card names
        /// exactly, since a duplicate key in this initializer throws when the class is first
        /// touched. Array order is not drawing order: each layer's integer decides it, so "The
        /// Pursuit" lists 1502, 502, 504 but draws the outline (502) first and the main image
        /// (1502) last, assuming higher values draw on top. The Blur/Outline sets place the outline
        /// one below the base and the blur one above, as 994, 995, 996 for Hellefiere. Order values
        /// are compared across all cards, so a single-layer card at 1504 sits above one at 501. The
        /// optional trailing pair is a placement offset, for example 0f, 18f for "Sign of Death".
        /// Paths are relative and keep the card name's punctuation, such as commas, apostrophes and
        /// "!", so a renamed image file must be renamed here too.
        /// </summary>
        internal static readonly Dictionary<string, Layer[]> Cards =
            new Dictionary<string, Layer[]>
            {
                ["The Echo"] = new[]
                {
                    new Layer("Cards/The_Echo.png", 501),
                },

                ["The Hunter Compass"] = new[]
                {
                    new Layer("Cards/The_Hunter_Compass.png", 501),
                },

                ["The Answer"] = new[]
                {
                    new Layer("Cards/The_Answer.png", 1504),
                },

                ["Precognitive Wager"] = new[]
                {
                    new Layer("Cards/Precognitive_Wager.png", 2119),
                },

                ["M-RNA Genetic Resequencing"] = new[]
                {
                    new Layer("Cards/M-RNA_Genetic_Resequencing.png", 2122),
                },

                ["Broken Mirror Paradigm"] = new[]
                {
                    new Layer("Cards/Broken_Mirror_Paradigm.png", 1505),
                },

                ["Smudged Evidence"] = new[]
                {
                    new Layer("Cards/Smudged_Evidence.png", 1501),
                },

                ["The Pursuit"] = new[]
                {
                    new Layer("Cards/The_Pursuit.png", 1502),
                    new Layer("Cards/The_Pursuit_Outline_Border.png", 502),
                    new Layer("Cards/The_Pursuit_Bounty.png", 504),
                },

                ["The Missing Alibi"] = new[]
                {
                    new Layer("Cards/The_Missing_Alibi.png", 1503),
                },

                ["Hellefiere, Hellebore's Gift"] = new[]
                {
                    new Layer("Cards/Hellefiere_Hellebore's_Gift.png", 995),
                    new Layer("Cards/Hellefiere_Hellebore's_Gift_Blur.png", 996),
                    new Layer("Cards/Hellefiere_Hellebore's_Gift_Outline.png", 994),
                },

                ["Evelyn, The Reeper"] = new[]
                {
                    new Layer("Cards/Evelyn,_The_Reeper.png", 502),
                    new Layer("Cards/Evelyn,_The_Reeper_Ability.png", 518),
                },

                ["Get Out!"] = new[]
                {
                    new Layer("Cards/Get_Out!.png", 511),
                },

                ["Eggman's Corruption"] = new[]
                {
                    new Layer("Cards/Eggman's_Corruption.png", 1499),
                    new Layer("Cards/Eggman's_Corruption_Blur.png", 1500),
                    new Layer("Cards/Eggman's_Corruption_Outline.png", 1498),
                },

                ["The Containment Cell"] = new[]
                {
                    new Layer("Cards/The_Containment_Cell.png", 1510),
                },

                ["Echoes on the Tesseract"] = new[]
                {
                    new Layer("Cards/Echoes_on_the_Tesseract.png", 517, 0f, 6f),
                },

                ["Scrap Dimension"] = new[]
                {
                    new Layer("Cards/Scrap_Dimension.png", 525, 0f, 6f),
                },

                ["Sign of Death"] = new[]
                {
                    new Layer("Cards/Sign_of_Death.png", 1000, 0f, 18f),
                },

                ["The Manifold"] = new[]
                {
                    new Layer("Cards/The_Manifold.png", 511, 0f, 20f),
                },

                ["Wildhunt"] = new[]
                {
                    new Layer("Cards/Wildhunt.png", 0),
                    new Layer("Cards/HuntStack.png", 10),
                },
                
                ["Safehouse"] = new[]
                {
                    new Layer("Cards/Safehouse.png", 0),
                },
                
                ["Sanctum"] = new[]
                {
                    new Layer("Cards/Sanctum.png", 0),
                },
            };
    }
}
