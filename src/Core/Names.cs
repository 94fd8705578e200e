/*
 * Holds card names as string constants so code elsewhere can refer to a card by one shared
 * spelling instead of repeating the text; the Echo Form and Stopwatch effects pass these to
 * Stacking.Extra.
 */
namespace MultiverseCards.Core
{
    /// <summary>A few card names the mod's own code checks for.</summary>
    internal static class Names
    {
        /// <summary>
        /// Each value is a card name kept as plain text, so a name here must be spelled exactly
        /// like the card it stands for; a typo still compiles. Being const, each value is copied
        /// into every place that uses it when the code is built, so a change takes effect only
        /// after a rebuild.
        /// </summary>
        internal const string MagicMushroom = "Magic Mushroom";
        internal const string RockBottom = "Rock Bottom";
        internal const string Azazel = "Azazel's Soul";
        internal const string DemonForm = "Demon Form";
        internal const string WraithForm = "Wraith Form";
        internal const string Feed = "Feed";
        internal const string OrbitalStrike = "Orbital Strike";
        internal const string Hellpod = "Hellpod Reinforce";
        internal const string EagleAirstrike = "Eagle Airstrike";
        internal const string PortalGun = "Portal Gun";
        internal const string PickleRick = "Pickle Rick";
        internal const string GetSchwifty = "Get Schwifty";
        internal const string Plumbus = "Plumbus";
        internal const string Rewind = "Rewind";
        internal const string Stopwatch = "Stopwatch";
        internal const string DarkMatter = "Dark Matter";
        internal const string MeeseeksBox = "Meeseeks Box";
        internal const string StasisField = "Stasis Field";
        internal const string Paradox = "Paradox";
        internal const string InnerEye = "The Inner Eye";
        internal const string LimitBreak = "Limit Break";
        internal const string Barricade = "Barricade";
        internal const string OrbitalLaser = "Orbital Laser";
        internal const string Bomb500 = "500kg Bomb";
        internal const string ShieldGenerator = "Shield Generator";
        internal const string ExistenceIsPain = "Existence Is Pain";
        internal const string CausalLoop = "Causal Loop";
        internal const string MomsKnife = "Mom's Knife";
        internal const string EchoForm = "Echo Form";
        internal const string Railcannon = "Railcannon Strike";
        internal const string StratagemBarrage = "Stratagem Barrage";
        internal const string ChronoGate = "Chrono Gate";
        internal const string DevaForm = "Deva Form";
        internal const string MeeseeksChorus = "Meeseeks Chorus";
        internal const string EchoRound = "Echo Round";
        internal const string DejaVu = "Deja Vu";
        /// <summary>
        /// Azazel's Soul appears both here and as the Azazel constant above, as two separate
        /// strings, so renaming that card means changing both. The field is readonly, but that only
        /// stops the array from being replaced: its elements can still be overwritten by any code
        /// in this assembly.
        /// </summary>
        internal static readonly string[] GunReplacers = { "Razor", "Pulse Fist", "Black Bird", "Energy Discharge", "Azazel's Soul" };
    }
}
