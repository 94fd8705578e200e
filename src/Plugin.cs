/*
 * Binds every tuning value for the mod's cards to the plugin's config file as static entries that
 * other classes read, and resets those entries to their defaults once for configs stored below
 * version 8. It then hands the config to MapKit and applies every Harmony patch in the assembly.
 * Start runs after that: it builds the cards and MapKit, then registers game-mode hooks. The hooks
 * reset per-card state at the start of each point and battle, and call SafeRelease to clear
 * leftover spawned objects at point start, battle start and point end. Each static entry stays
 * null until Awake runs, so anything that reads one needs Awake to have run first.
 */
using System.Collections;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using Photon.Pun;
using MultiverseCards.Cards;
using MultiverseCards.Kits;
using MultiverseCards.Maps;
using UnboundLib;
using UnboundLib.Cards;
using UnboundLib.GameModes;
using UnityEngine;

namespace MultiverseCards
{
    /// <summary>
    /// BepInEx will not load the plugin when the hard dependency is missing. The soft dependency
    /// only makes this plugin load after that mod when it is installed, and does nothing when it is
    /// absent. BepInProcess limits loading to the named executable, so under any other process the
    /// plugin is skipped.
    /// </summary>
    [BepInDependency("com.willis.rounds.unbound", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("io.olavim.rounds.mapsextended", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInPlugin(ModId, ModName, Version)]
    [BepInProcess("Rounds.exe")]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// ModId serves as both the BepInEx plugin GUID and the Harmony id passed in Awake. BepInEx
        /// names this plugin's config file after the GUID, so changing ModId starts a new file with
        /// every value at its default and leaves the old file unread.
        /// </summary>
        public const string ModId = "com.dalvovik.rounds.multiversecards";
        public const string ModName = "Multiverse Cards";
        public const string Version = "0.8.0";

        // Theme sections.
        public const string SectionRM = "R&M";
        /// <summary>
        /// Each Section constant becomes the prefix of section names in the config file; for
        /// example SectionChrono + " - Rewind" gives the section "CHRONO - Rewind". Renaming a
        /// constant moves every entry of its theme to new sections, so values stored under the old
        /// names are no longer read and the entries start over at their defaults.
        /// </summary>
        public const string SectionChrono = "CHRONO";
        public const string SectionIsaac = "ISAAC";
        public const string SectionSpire = "SPIRE";
        public const string SectionHelldivers = "HELLDIVERS";

        // Test build: every card is forced to Common rarity.
        public const bool AllCommon = true;

        // Every card's rarity passes through here; this build makes them all Common.
        internal static CardInfo.Rarity Rarity(CardInfo.Rarity normal)
        {
            // The normal argument is not read. Rarity(CardInfo.Rarity.Rare) and
            // Rarity(CardInfo.Rarity.Uncommon) both return Common, so the result never depends on
            // what the caller passes.
            return CardInfo.Rarity.Common;
        }

        /// <summary>
        /// Both statics are set at the top of Awake so that other classes can reach the plugin
        /// object and its logger. They stay null until this object has woken, which is why the hook
        /// catch blocks use Log?. instead of Log.
        /// </summary>
        internal static Plugin Instance;
        internal static ManualLogSource Log;

        /// <summary>
        /// Each ConfigEntry field in this class is null until Awake binds it, and reading .Value
        /// before that throws a NullReferenceException. After binding, every read of .Value returns
        /// the entry's current value, so a caller that copies the number out keeps the old value if
        /// the entry is later changed.
        /// </summary>
        internal static ConfigEntry<float> SoundVolume;

        // Portal Gun
        internal static ConfigEntry<float> PortalRange;
        /// <summary>
        /// All four Portal Gun entries share the section "R&amp;M - Portal Gun". Their keys are the
        /// strings passed to Bind, not the field names: PortalDelay is stored as TeleportDelay and
        /// PortalRangePerCopy as RangePerExtraCopy. Search the file by key, not by field.
        /// </summary>
        internal static ConfigEntry<float> PortalWallGap;
        internal static ConfigEntry<float> PortalDelay;
        internal static ConfigEntry<float> PortalRangePerCopy;

        // Pickle Rick
        internal static ConfigEntry<float> PickleSize;
        /// <summary>
        /// The five Pickle Rick values are plain multipliers with defaults 0.6, 1.25, 1.15, 1.3 and
        /// 0.8. In the file they sit under keys ending in Multiplier, so PickleSpeed, for example,
        /// is MovementSpeedMultiplier.
        /// </summary>
        internal static ConfigEntry<float> PickleSpeed;
        internal static ConfigEntry<float> PickleJump;
        internal static ConfigEntry<float> PickleDamage;
        internal static ConfigEntry<float> PickleHealth;

        // Get Schwifty
        internal static ConfigEntry<float> SchwiftyRadius;
        /// <summary>
        /// The Get Schwifty section holds six keys, not the five declared here.
        /// SchwiftyGunKnockback is declared with the gun effects further down but is bound into
        /// this section as BulletKnockbackMultiplier.
        /// </summary>
        internal static ConfigEntry<float> SchwiftyKnockback;
        internal static ConfigEntry<float> SchwiftyEdgeKnockback;
        internal static ConfigEntry<float> SchwiftyDamage;
        internal static ConfigEntry<float> SchwiftyRadiusPerCopy;

        // Plumbus
        internal static ConfigEntry<float> PlumbusHealth;
        /// <summary>
        /// Plumbus, Pickle Rick and Magic Mushroom each have a key named HealthMultiplier. They
        /// stay separate because a BepInEx config definition is the pair of section and key, and
        /// each of these sections is different.
        /// </summary>
        internal static ConfigEntry<float> PlumbusRegen;

        // Rewind
        internal static ConfigEntry<float> RewindSeconds;
        /// <summary>
        /// RewindBufferSeconds is stored as HistorySeconds, and RewindReloads is bound into this
        /// same section, which gives six keys. Taking the two descriptions at their word, the
        /// defaults of 2.5 s of history at one sample per 0.05 s work out to 50 samples.
        /// </summary>
        internal static ConfigEntry<float> RewindHealFraction;
        internal static ConfigEntry<float> RewindBufferSeconds;
        internal static ConfigEntry<float> RewindSampleInterval;
        internal static ConfigEntry<float> RewindHealPerCopy;

        // Echo Round
        internal static ConfigEntry<float> EchoDelay;
        /// <summary>
        /// The Echo Round keys differ from the field names: EchoDamage is EchoDamageMultiplier,
        /// EchoDebounce is AttackDebounce and EchoDamagePerCopy is DamagePerExtraCopy.
        /// </summary>
        internal static ConfigEntry<float> EchoDamage;
        internal static ConfigEntry<float> EchoDebounce;
        internal static ConfigEntry<float> EchoDamagePerCopy;

        // Stopwatch
        internal static ConfigEntry<float> StopwatchRadius;
        /// <summary>
        /// StopwatchDuration is stored under the bare key Seconds. StopwatchHitSlow, declared with
        /// the gun effects, is bound into this section as BulletHitSlow.
        /// </summary>
        internal static ConfigEntry<float> StopwatchDuration;
        internal static ConfigEntry<float> StopwatchSecondsPerCopy;
        internal static ConfigEntry<float> StopwatchRadiusPerCopy;
        /// <summary>
        /// StopwatchReverse is the only bool among the Stopwatch entries. Awake binds it between
        /// Seconds and SecondsPerExtraCopy, so its position there does not follow the order of the
        /// field declarations.
        /// </summary>
        internal static ConfigEntry<bool> StopwatchReverse;

        // Deja Vu
        internal static ConfigEntry<float> DejaVuRecharge;
        /// <summary>
        /// The section "CHRONO - Deja Vu" also holds DejaVuShotMultiplier and DejaVuShotWindow,
        /// which are declared with the gun effects. That makes four Deja Vu keys in the file.
        /// </summary>
        internal static ConfigEntry<float> DejaVuRechargePerCopy;

        // Gun effects of Rewind, Stopwatch, Deja Vu, Get Schwifty, Feed, Railcannon Strike and Magic Mushroom
        internal static ConfigEntry<bool> RewindReloads;
        /// <summary>
        /// None of these gun-effect entries shares a section. Each one is bound into its own card's
        /// section: RewindReloads under Rewind, StopwatchHitSlow under Stopwatch, the two
        /// DejaVuShot entries under Deja Vu, SchwiftyGunKnockback under Get Schwifty, FeedLifeSteal
        /// under Feed, RailBulletSpeed under Railcannon Strike, and the four Mushroom entries under
        /// "ISAAC - Magic Mushroom".
        /// </summary>
        internal static ConfigEntry<float> StopwatchHitSlow;
        internal static ConfigEntry<float> DejaVuShotMultiplier;
        internal static ConfigEntry<float> DejaVuShotWindow;
        internal static ConfigEntry<float> SchwiftyGunKnockback;
        internal static ConfigEntry<float> FeedLifeSteal;
        internal static ConfigEntry<float> RailBulletSpeed;
        internal static ConfigEntry<float> MushroomHealth;
        internal static ConfigEntry<float> MushroomDamage;
        internal static ConfigEntry<float> MushroomSpeed;
        internal static ConfigEntry<float> MushroomSize;

        // Azazel's Soul
        internal static ConfigEntry<float> AzazelGravityMultiplier;
        /// <summary>
        /// Every Azazel entry lives in the section "ISAAC - Azazels Soul", written as it stands,
        /// without an apostrophe. AzazelGravityMultiplier is stored as GravityMultiplier and
        /// AzazelThrust as ThrustAcceleration.
        /// </summary>
        internal static ConfigEntry<float> AzazelRiseGravity;
        internal static ConfigEntry<float> AzazelThrust;
        internal static ConfigEntry<float> AzazelMaxRiseSpeed;
        internal static ConfigEntry<float> AzazelMaxFallSpeed;
        internal static ConfigEntry<float> AzazelChargeSeconds;
        internal static ConfigEntry<float> AzazelBeamRange;
        internal static ConfigEntry<float> AzazelBeamWidth;
        internal static ConfigEntry<float> AzazelBeamSeconds;
        internal static ConfigEntry<float> AzazelBeamDamage;
        internal static ConfigEntry<float> AzazelBeamKnockback;
        internal static ConfigEntry<float> AzazelRefireDelay;
        internal static ConfigEntry<float> AzazelDamagePerBullet;
        internal static ConfigEntry<float> AzazelWidthPerBullet;
        /// <summary>
        /// AzazelBeamTicks is an int entry with default 5. No acceptable-value range is attached
        /// when it is bound, so zero or a negative number in the file loads as it is.
        /// </summary>
        internal static ConfigEntry<int> AzazelBeamTicks;

        // Demon Form
        internal static ConfigEntry<float> DemonInterval;
        /// <summary>
        /// DemonInterval is stored as SecondsPerStack and DemonPerStack as DamagePerStack. Their
        /// defaults are 1 s and 0.2.
        /// </summary>
        internal static ConfigEntry<float> DemonPerStack;
        internal static ConfigEntry<float> DemonPerStackPerCopy;
        /// <summary>
        /// DemonMaxStacks is an int with default 5. Limit Break's CapMultiplier, also an int with
        /// default 2, is described as multiplying this cap, which gives 10 with both defaults.
        /// </summary>
        internal static ConfigEntry<int> DemonMaxStacks;

        // Wraith Form
        internal static ConfigEntry<float> WraithSeconds;
        /// <summary>
        /// WraithSeconds is stored as IntangibleSeconds and WraithMaxDamage as MaxDamagePerHit. The
        /// block-cooldown pair has defaults of 0.05 per battle and a 0.5 cap.
        /// </summary>
        internal static ConfigEntry<float> WraithMaxDamage;
        internal static ConfigEntry<float> WraithBlockCooldownPerBattle;
        internal static ConfigEntry<float> WraithMaxBlockCooldown;
        internal static ConfigEntry<float> WraithSecondsPerCopy;

        // Feed
        internal static ConfigEntry<float> FeedDamagePerStep;
        /// <summary>
        /// FeedMaxHealth is stored as MaxHealthPerStep, FeedHeal as HealPerStep and FeedMaxGain as
        /// MaxGainPerCopy. FeedLifeSteal is bound into this section too.
        /// </summary>
        internal static ConfigEntry<float> FeedMaxHealth;
        internal static ConfigEntry<float> FeedHeal;
        internal static ConfigEntry<float> FeedMaxGain;

        // Orbital Strike (HELLDIVERS)
        internal static ConfigEntry<float> OrbitalCooldownPerCopy;
        /// <summary>
        /// EagleBombsPerCopy is declared in this group but is bound into the Eagle Airstrike
        /// section as BombsPerExtraCopy. It is a float entry with default 2, even though the bomb
        /// count it adds to is an int.
        /// </summary>
        internal static ConfigEntry<float> EagleBombsPerCopy;
        internal static ConfigEntry<float> OrbitalCooldown;
        internal static ConfigEntry<float> OrbitalThrowSpeed;
        internal static ConfigEntry<float> OrbitalThrowGravity;
        internal static ConfigEntry<float> OrbitalDelay;
        internal static ConfigEntry<float> OrbitalLaserSeconds;
        internal static ConfigEntry<float> OrbitalShellSeconds;
        internal static ConfigEntry<float> OrbitalDamage;
        internal static ConfigEntry<float> OrbitalRadius;
        internal static ConfigEntry<float> OrbitalEdgeDamage;
        internal static ConfigEntry<float> OrbitalKnockback;
        internal static ConfigEntry<float> OrbitalCraterRadius;
        /// <summary>
        /// Like every entry here, OrbitalCarveCraters is read from the local config file on each
        /// machine. Nothing in this class sends the value to other players.
        /// </summary>
        internal static ConfigEntry<bool> OrbitalCarveCraters;

        // Hellpod Reinforce
        internal static ConfigEntry<int> HellpodRespawns;
        /// <summary>
        /// HellpodRespawns is an int stored as ExtraRespawns. HellpodFriendlyFire is a bool with
        /// default true, and HellpodLandingInvulnerability is stored as
        /// LandingInvulnerabilitySeconds.
        /// </summary>
        internal static ConfigEntry<float> HellpodDropSeconds;
        internal static ConfigEntry<float> HellpodImpactRadius;
        internal static ConfigEntry<float> HellpodImpactDamage;
        internal static ConfigEntry<float> HellpodImpactKnockback;
        internal static ConfigEntry<float> HellpodLandingInvulnerability;
        internal static ConfigEntry<bool> HellpodFriendlyFire;

        // Eagle Airstrike
        internal static ConfigEntry<float> EagleCooldown;
        /// <summary>
        /// The Eagle Airstrike keys add units or suffixes to the field names: EagleSpacing is
        /// BombSpacing, EagleFirstBomb is FirstBombDistance, EagleFuse is FuseSeconds and
        /// EagleJetSpeed is JetSpeed.
        /// </summary>
        internal static ConfigEntry<float> EagleSpacing;
        internal static ConfigEntry<float> EagleFirstBomb;
        internal static ConfigEntry<float> EagleFuse;
        internal static ConfigEntry<float> EagleJetSpeed;
        internal static ConfigEntry<float> EagleDamage;
        internal static ConfigEntry<float> EagleRadius;
        internal static ConfigEntry<float> EagleKnockback;
        internal static ConfigEntry<float> EagleCraterRadius;
        /// <summary>
        /// EagleBombs is an int with default 5, while EagleBombsPerCopy is a float. In C#, adding
        /// the two gives a float, which has to be converted back before it can be used as an int
        /// count.
        /// </summary>
        internal static ConfigEntry<int> EagleBombs;
        internal static ConfigEntry<bool> EagleCarveCraters;

        // Dark Matter (R&M)
        internal static ConfigEntry<float> DarkMatterExtraRange;
        /// <summary>
        /// DarkMatterRadius is stored as BlastRadius, DarkMatterDamage as BlastDamage,
        /// DarkMatterLaunch as LaunchSpeed and DarkMatterEdge as EdgeFraction.
        /// </summary>
        internal static ConfigEntry<float> DarkMatterRadius;
        internal static ConfigEntry<float> DarkMatterDamage;
        internal static ConfigEntry<float> DarkMatterLaunch;
        internal static ConfigEntry<float> DarkMatterEdge;

        // Meeseeks Box (R&M)
        internal static ConfigEntry<int> MeeseeksCount;
        /// <summary>
        /// MeeseeksCount (key Helpers, default 2) and MeeseeksPerCopy (key HelpersPerExtraCopy,
        /// default 1) are int entries. The other Meeseeks Box entries are floats, and
        /// MeeseeksDamage is stored as PopDamage.
        /// </summary>
        internal static ConfigEntry<int> MeeseeksPerCopy;
        internal static ConfigEntry<float> MeeseeksCooldown;
        internal static ConfigEntry<float> MeeseeksDamage;
        internal static ConfigEntry<float> MeeseeksLaunch;
        internal static ConfigEntry<float> MeeseeksSpeed;
        internal static ConfigEntry<float> MeeseeksLifetime;
        internal static ConfigEntry<float> MeeseeksSeekRange;

        // Stasis Field (CHRONO)
        internal static ConfigEntry<float> StasisFreeze;
        /// <summary>
        /// StasisFreeze is stored as EnemyFreezeSeconds, StasisExtraTime as ExtraTimeStop and
        /// StasisExtraRadius as ExtraRadius, all in "CHRONO - Stasis Field".
        /// </summary>
        internal static ConfigEntry<float> StasisExtraTime;
        internal static ConfigEntry<float> StasisExtraRadius;
        internal static ConfigEntry<float> StasisFreezePerCopy;

        // Paradox (CHRONO)
        internal static ConfigEntry<float> ParadoxFuse;
        /// <summary>
        /// ParadoxFuse is stored as FuseSeconds and ParadoxPull as PullSpeed. ParadoxEraseBullets
        /// is a bool with default true.
        /// </summary>
        internal static ConfigEntry<float> ParadoxRadius;
        internal static ConfigEntry<float> ParadoxDamage;
        internal static ConfigEntry<float> ParadoxPull;
        internal static ConfigEntry<float> ParadoxRadiusPerCopy;
        internal static ConfigEntry<bool> ParadoxEraseBullets;

        // The Inner Eye (ISAAC)
        internal static ConfigEntry<int> InnerEyeBeams;
        /// <summary>
        /// InnerEyeBeams (default 3) and InnerEyeBeamsPerCopy (default 1) are int entries.
        /// InnerEyeDamage is stored as DamagePerBeam with default 0.7.
        /// </summary>
        internal static ConfigEntry<int> InnerEyeBeamsPerCopy;
        internal static ConfigEntry<float> InnerEyeSpread;
        internal static ConfigEntry<float> InnerEyeDamage;

        // Limit Break (SPIRE)
        internal static ConfigEntry<float> LimitBreakCooldown;
        /// <summary>
        /// LimitBreakCooldown has default 5 s and LimitBreakCooldownPerCopy default 1 s.
        /// LimitBreakCapMultiplier is an int stored as CapMultiplier.
        /// </summary>
        internal static ConfigEntry<float> LimitBreakCooldownPerCopy;
        internal static ConfigEntry<int> LimitBreakCapMultiplier;

        // Barricade (SPIRE)
        internal static ConfigEntry<float> BarricadePerBlock;
        /// <summary>
        /// BarricadePerBlock is stored as ArmorPerBlock with default 20, and BarricadeMax as
        /// MaxArmor with default 80.
        /// </summary>
        internal static ConfigEntry<float> BarricadeMax;

        // Orbital Laser (HELLDIVERS)
        internal static ConfigEntry<float> LaserSeconds;
        /// <summary>
        /// The Orbital Laser keys differ from the field names: LaserDps is DamagePerSecond,
        /// LaserSpeed is SweepSpeed, LaserCarve is CarveTerrain, LaserStep is StepSeconds and
        /// LaserSeconds is Seconds.
        /// </summary>
        internal static ConfigEntry<float> LaserDps;
        internal static ConfigEntry<float> LaserDpsPerCopy;
        internal static ConfigEntry<float> LaserSpeed;
        internal static ConfigEntry<float> LaserWidth;
        internal static ConfigEntry<bool> LaserCarve;
        internal static ConfigEntry<float> LaserTrenchRadius;
        internal static ConfigEntry<float> LaserStep;

        // 500kg Bomb (HELLDIVERS)
        internal static ConfigEntry<float> BigBombDamage;
        /// <summary>
        /// The 500kg Bomb entries live in "HELLDIVERS - 500kg Bomb". BigBombEdge is stored as
        /// EdgeDamageFraction, BigBombLaunch as LaunchSpeed and BigBombCrater as CraterRadius.
        /// </summary>
        internal static ConfigEntry<float> BigBombDamagePerCopy;
        internal static ConfigEntry<float> BigBombRadius;
        internal static ConfigEntry<float> BigBombRadiusPerCopy;
        internal static ConfigEntry<float> BigBombEdge;
        internal static ConfigEntry<float> BigBombLaunch;
        internal static ConfigEntry<float> BigBombFuse;
        internal static ConfigEntry<bool> BigBombCarve;
        internal static ConfigEntry<float> BigBombCrater;

        // Shield Generator (HELLDIVERS)
        internal static ConfigEntry<int> ShieldHits;
        /// <summary>
        /// ShieldHits (default 3) and ShieldHitsPerCopy (default 2) are int entries. ShieldRecharge
        /// is a float stored as RechargeDelay.
        /// </summary>
        internal static ConfigEntry<int> ShieldHitsPerCopy;
        internal static ConfigEntry<float> ShieldRecharge;

        // Existence Is Pain (R&M)
        internal static ConfigEntry<int> ExistenceExtraHelpers;
        /// <summary>
        /// ExistenceExtraHelpers, ExistenceAutoHelpers and ExistenceBoxHelpersPerCopy are ints,
        /// stored as ExtraHelpersPerBox, FreeHelpers and BoxHelpersPerExtraCopy. The two interval
        /// entries are floats.
        /// </summary>
        internal static ConfigEntry<int> ExistenceAutoHelpers;
        internal static ConfigEntry<int> ExistenceBoxHelpersPerCopy;
        internal static ConfigEntry<float> ExistenceInterval;
        internal static ConfigEntry<float> ExistenceIntervalPerCopy;

        // Causal Loop (CHRONO)
        internal static ConfigEntry<float> LoopRestore;
        /// <summary>
        /// LoopRestore is stored as RestoreFraction, LoopMinHealth as MinHealthFraction and
        /// LoopInvulnerable as InvulnerableSeconds. Both fractions are shares of health, with
        /// defaults 0.8 and 0.25.
        /// </summary>
        internal static ConfigEntry<float> LoopMinHealth;
        internal static ConfigEntry<float> LoopInvulnerable;

        // Mom's Knife (ISAAC)
        internal static ConfigEntry<float> KnifeDamage;
        /// <summary>
        /// The Mom's Knife entries sit in the section "ISAAC - Moms Knife", written as it stands.
        /// Each key is the field name without the Knife prefix, except KnifeLaunch, which is stored
        /// as LaunchSpeed.
        /// </summary>
        internal static ConfigEntry<float> KnifeRange;
        internal static ConfigEntry<float> KnifeSpeed;
        internal static ConfigEntry<float> KnifeLength;
        internal static ConfigEntry<float> KnifeLaunch;
        internal static ConfigEntry<float> KnifeCooldown;

        // Echo Form (SPIRE)
        internal static ConfigEntry<float> EchoFormDelay;
        /// <summary>
        /// The key EchoDelay is used by both Echo Round and Echo Form. The entries stay distinct
        /// because their sections differ, "CHRONO - Echo Round" and "SPIRE - Echo Form".
        /// </summary>
        internal static ConfigEntry<float> EchoFormCooldown;
        internal static ConfigEntry<float> EchoFormCooldownPerCopy;

        // Railcannon Strike (HELLDIVERS)
        internal static ConfigEntry<float> RailDamage;
        /// <summary>
        /// RailDamagePerCopy is stored as DamagePerExtraCopy, RailLaunch as LaunchSpeed and
        /// RailCarve as CarveTerrain. The shaft depth and radius defaults are 4 and 0.9.
        /// </summary>
        internal static ConfigEntry<float> RailDamagePerCopy;
        internal static ConfigEntry<float> RailRadius;
        internal static ConfigEntry<float> RailLaunch;
        internal static ConfigEntry<float> RailLockSeconds;
        internal static ConfigEntry<float> RailFreezeSeconds;
        internal static ConfigEntry<bool> RailCarve;
        internal static ConfigEntry<float> RailShaftDepth;
        internal static ConfigEntry<float> RailShaftRadius;

        // Stratagem Barrage (HELLDIVERS)
        internal static ConfigEntry<float> BarrageCooldown;
        /// <summary>
        /// BarrageJetSpeed is stored as JetSpeedMultiplier with default 1.6, and BarrageFirstBomb
        /// as FirstBombDistance. BarrageExtraBombs is an int with default 2.
        /// </summary>
        internal static ConfigEntry<float> BarrageJetSpeed;
        internal static ConfigEntry<float> BarrageFirstBomb;
        internal static ConfigEntry<int> BarrageExtraBombs;

        // Chrono Gate (CHRONO)
        internal static ConfigEntry<float> GateExtraTime;
        /// <summary>
        /// GateExtraTime is stored as ExtraTimeStop and GateExitRadius as ExitRadiusMultiplier with
        /// default 1. Stasis Field also has an ExtraTimeStop key, but in a different section.
        /// </summary>
        internal static ConfigEntry<float> GateExitRadius;

        // Deva Form (SPIRE)
        internal static ConfigEntry<float> DevaDemonSpeed;
        /// <summary>
        /// DevaDemonSpeed is stored as DemonSpeedMultiplier, DevaGhostSeconds as
        /// BlockIntangibleSeconds and DevaGhostCooldown as BlockIntangibleCooldown.
        /// </summary>
        internal static ConfigEntry<float> DevaGhostSeconds;
        internal static ConfigEntry<float> DevaGhostCooldown;

        // Meeseeks Chorus (R&M)
        internal static ConfigEntry<float> ChorusExtraRadius;
        /// <summary>
        /// The Meeseeks Chorus keys carry Boom or PopBoom prefixes: ChorusExtraRadius is
        /// BoomExtraRadius and ChorusPopLaunch is PopBoomLaunchSpeed. ChorusExtraHelpers is the
        /// only int among them.
        /// </summary>
        internal static ConfigEntry<float> ChorusExtraDamage;
        internal static ConfigEntry<int> ChorusExtraHelpers;
        internal static ConfigEntry<float> ChorusPopRadius;
        internal static ConfigEntry<float> ChorusPopDamage;
        internal static ConfigEntry<float> ChorusPopLaunch;

        /// <summary>
        /// Everything in Awake runs once, when the plugin object is created. The order is: bind
        /// every entry, run the one-time reset over what was bound, log, start MapKit, and apply
        /// the patches last.
        /// </summary>
        private void Awake()
        {
            // Set before any binding so that code reached through the later calls, MapKit.Init and
            // the Harmony patches, can already find the plugin object and its logger.
            Instance = this;
            Log = Logger;

            // The Sound section has no theme prefix, so renaming the Section constants leaves this
            // entry where it is.
            SoundVolume = Config.Bind("Sound", "Volume", 1f,
                "Volume of this mod's sounds, on top of the game's SFX slider.");

            // When the file already holds a value for a section and key, Config.Bind returns an
            // entry with that stored value; the default given here is used only when the key is
            // absent. None of the calls in Awake attaches an acceptable-value range, so any value
            // that parses is accepted unchecked.
            PortalRange = Config.Bind(SectionRM + " - Portal Gun", "Range", 18f,
                "Farthest a portal can open along your aim (player is ~1.3 wide).");
            PortalWallGap = Config.Bind(SectionRM + " - Portal Gun", "WallGap", 0.3f,
                "Gap kept between you and the wall the portal hits (on top of your radius).");
            PortalDelay = Config.Bind(SectionRM + " - Portal Gun", "TeleportDelay", 0.08f,
                "Seconds between the portal opening and you stepping through.");
            PortalRangePerCopy = Config.Bind(SectionRM + " - Portal Gun", "RangePerExtraCopy", 4f,
                "Range added by each extra copy of the card (stacks up to 4 copies).");

            PickleSize = Config.Bind(SectionRM + " - Pickle Rick", "SizeMultiplier", 0.6f, "Body size multiplier.");
            PickleSpeed = Config.Bind(SectionRM + " - Pickle Rick", "MovementSpeedMultiplier", 1.25f,
                "Movement speed multiplier.");
            PickleJump = Config.Bind(SectionRM + " - Pickle Rick", "JumpMultiplier", 1.15f, "Jump height multiplier.");
            PickleDamage = Config.Bind(SectionRM + " - Pickle Rick", "DamageMultiplier", 1.3f, "Gun damage multiplier.");
            PickleHealth = Config.Bind(SectionRM + " - Pickle Rick", "HealthMultiplier", 0.8f, "Max health multiplier.");

            SchwiftyRadius = Config.Bind(SectionRM + " - Get Schwifty", "Radius", 8f, "Reach of the sonic boom.");
            SchwiftyKnockback = Config.Bind(SectionRM + " - Get Schwifty", "Knockback", 3500f,
                "Knockback impulse on an enemy right next to you.");
            SchwiftyEdgeKnockback = Config.Bind(SectionRM + " - Get Schwifty", "EdgeKnockbackFraction", 0.35f,
                "Share of the knockback left at the edge of the radius.");
            SchwiftyDamage = Config.Bind(SectionRM + " - Get Schwifty", "Damage", 15f,
                "Damage to each enemy in the boom, per copy owned (stacks up to 3 copies).");
            SchwiftyRadiusPerCopy = Config.Bind(SectionRM + " - Get Schwifty", "RadiusPerExtraCopy", 1f,
                "Radius added by each extra copy.");
            SchwiftyGunKnockback = Config.Bind(SectionRM + " - Get Schwifty", "BulletKnockbackMultiplier", 1.35f,
                "Gun effect: your bullets' knockback x this per copy (a normal stat: 1.35 = +35%, every copy applies it again).");

            PlumbusHealth = Config.Bind(SectionRM + " - Plumbus", "HealthMultiplier", 1.4f, "Max health multiplier.");
            PlumbusRegen = Config.Bind(SectionRM + " - Plumbus", "Regeneration", 5f, "Health regenerated per second.");

            // RewindSeconds and RewindBufferSeconds, stored as HistorySeconds, are bound
            // independently. A file with HistorySeconds 1 and RewindSeconds 2 loads as it is, and
            // nothing in this class compares the two.
            RewindSeconds = Config.Bind(SectionChrono + " - Rewind", "RewindSeconds", 2f,
                "How far back in time a block sends you.");
            RewindHealFraction = Config.Bind(SectionChrono + " - Rewind", "HealFraction", 0.7f,
                "Share of the health lost in that window that comes back.");
            RewindBufferSeconds = Config.Bind(SectionChrono + " - Rewind", "HistorySeconds", 2.5f,
                "Seconds of history kept (must be at least RewindSeconds).");
            RewindSampleInterval = Config.Bind(SectionChrono + " - Rewind", "SampleInterval", 0.05f,
                "Seconds between recorded positions.");
            RewindHealPerCopy = Config.Bind(SectionChrono + " - Rewind", "HealFractionPerExtraCopy", 0.15f,
                "Heal share added by each extra copy (stacks up to 3 copies, at most 100%).");
            RewindReloads = Config.Bind(SectionChrono + " - Rewind", "RewindReloads", true,
                "Gun effect: a rewind also turns back your magazine (instant full ammo).");

            EchoDelay = Config.Bind(SectionChrono + " - Echo Round", "EchoDelay", 0.35f,
                "Seconds after a shot before its echo fires.");
            EchoDamage = Config.Bind(SectionChrono + " - Echo Round", "EchoDamageMultiplier", 0.55f,
                "Echo damage compared with the original shot.");
            EchoDebounce = Config.Bind(SectionChrono + " - Echo Round", "AttackDebounce", 0.05f,
                "Bullets within this many seconds count as one attack (one echo).");
            EchoDamagePerCopy = Config.Bind(SectionChrono + " - Echo Round", "DamagePerExtraCopy", 0.25f,
                "Echo damage added by each extra copy (stacks up to 3 copies).");

            StopwatchRadius = Config.Bind(SectionChrono + " - Stopwatch", "Radius", 7f, "Radius of the time-stop bubble.");
            StopwatchDuration = Config.Bind(SectionChrono + " - Stopwatch", "Seconds", 2f,
                "How long time stays stopped.");
            StopwatchReverse = Config.Bind(SectionChrono + " - Stopwatch", "ReverseBullets", true,
                "When time restarts, frozen enemy bullets fly back the way they came instead of carrying on.");
            StopwatchSecondsPerCopy = Config.Bind(SectionChrono + " - Stopwatch", "SecondsPerExtraCopy", 0.5f,
                "Time stop added by each extra copy (stacks up to 3 copies).");
            StopwatchRadiusPerCopy = Config.Bind(SectionChrono + " - Stopwatch", "RadiusPerExtraCopy", 1f,
                "Bubble radius added by each extra copy.");

            // This is bound into the Stopwatch section even though the field is declared among the
            // gun effects. Its default of 0.2 sits alongside the card's own radius and duration
            // entries.
            StopwatchHitSlow = Config.Bind(SectionChrono + " - Stopwatch", "BulletHitSlow", 0.2f,
                "Gun effect: your bullet hits slow the enemy this much (vanilla slow stat: 0.2 = 20%, fading over about a second; every copy adds it, the game caps slow at 90%).");

            DejaVuRecharge = Config.Bind(SectionChrono + " - Deja Vu", "RechargeSeconds", 3f,
                "Seconds for Deja Vu to recharge after a bullet phases through you.");
            DejaVuRechargePerCopy = Config.Bind(SectionChrono + " - Deja Vu", "RechargePerExtraCopy", 0.75f,
                "Recharge time taken off by each extra copy (stacks up to 3 copies, never below 1s).");
            // With its default of 1.4, the empowered shot is active. Setting it to 1 is described
            // as turning the effect off; it is still bound and read like any other value.
            DejaVuShotMultiplier = Config.Bind(SectionChrono + " - Deja Vu", "NextShotDamageMultiplier", 1.4f, "Gun effect: after a bullet phases through you, your next shot (the whole volley) deals this much damage. 1 = off.");
            DejaVuShotWindow = Config.Bind(SectionChrono + " - Deja Vu", "NextShotWindow", 3f, "Seconds after the phase that the empowered shot waits for you to fire.");

            MushroomHealth = Config.Bind(SectionIsaac + " - Magic Mushroom", "HealthMultiplier", 1.5f,
                "Max health multiplier.");
            MushroomDamage = Config.Bind(SectionIsaac + " - Magic Mushroom", "DamageMultiplier", 1.6f,
                "Gun damage multiplier.");
            MushroomSpeed = Config.Bind(SectionIsaac + " - Magic Mushroom", "MovementSpeedMultiplier", 1.15f,
                "Movement speed multiplier.");
            MushroomSize = Config.Bind(SectionIsaac + " - Magic Mushroom", "SizeMultiplier", 1.25f,
                "Body size multiplier (bigger is easier to hit).");

            AzazelGravityMultiplier = Config.Bind(SectionIsaac + " - Azazels Soul", "GravityMultiplier", 0.25f,
                "Gravity while hovering, falling or thrusting (1 = vanilla pull).");
            AzazelRiseGravity = Config.Bind(SectionIsaac + " - Azazels Soul", "RiseGravity", 18f,
                "Extra downward pull while rising without thrust (keeps jumps near vanilla height) and while holding down (fast descent).");
            AzazelThrust = Config.Bind(SectionIsaac + " - Azazels Soul", "ThrustAcceleration", 60f,
                "Upward acceleration while holding jump in the air.");
            AzazelMaxRiseSpeed = Config.Bind(SectionIsaac + " - Azazels Soul", "MaxRiseSpeed", 12f,
                "Fastest climb that holding jump gives you.");
            AzazelMaxFallSpeed = Config.Bind(SectionIsaac + " - Azazels Soul", "MaxFallSpeed", 5f,
                "Fall speed cap while gliding (hold down to drop faster).");
            AzazelChargeSeconds = Config.Bind(SectionIsaac + " - Azazels Soul", "ChargeSeconds", 0.4f,
                "Hold time before a release fires Brimstone (scaled by your attack speed). Shorter taps fire nothing.");
            AzazelBeamRange = Config.Bind(SectionIsaac + " - Azazels Soul", "BeamRange", 14f,
                "Brimstone length (it stops at walls); scaled by your bullet speed.");
            AzazelBeamWidth = Config.Bind(SectionIsaac + " - Azazels Soul", "BeamWidth", 1f, "Brimstone thickness.");
            AzazelBeamSeconds = Config.Bind(SectionIsaac + " - Azazels Soul", "BeamSeconds", 0.4f,
                "How long the beam lasts.");
            // The int default 5 is written to the file as a whole number. The description's
            // "Damage ticks" and BeamDamage's "if every tick hits" tie these two entries together,
            // but this class does not divide one by the other.
            AzazelBeamTicks = Config.Bind(SectionIsaac + " - Azazels Soul", "BeamTicks", 5,
                "Damage ticks spread over the beam's life.");
            AzazelBeamDamage = Config.Bind(SectionIsaac + " - Azazels Soul", "BeamDamage", 90f,
                "Total damage if every tick hits, times your gun damage multiplier (vanilla bullet = 55).");
            AzazelBeamKnockback = Config.Bind(SectionIsaac + " - Azazels Soul", "BeamKnockback", 2000f,
                "Total knockback if every tick hits.");
            AzazelDamagePerBullet = Config.Bind(SectionIsaac + " - Azazels Soul", "DamagePerExtraBullet", 0.2f,
                "Brimstone damage added per extra bullet per shot your gun has (+0.2 = +20%), up to +100%.");
            AzazelWidthPerBullet = Config.Bind(SectionIsaac + " - Azazels Soul", "WidthPerExtraBullet", 0.08f,
                "Brimstone width added per extra bullet per shot (+0.08 = +8%), up to +40%.");
            AzazelRefireDelay = Config.Bind(SectionIsaac + " - Azazels Soul", "RefireDelay", 0.1f,
                "Seconds after a beam ends before the next charge can start.");

            DemonInterval = Config.Bind(SectionSpire + " - Demon Form", "SecondsPerStack", 1f,
                "Seconds alive in a point for each damage stack (5 stacks at 1s = full power 5s into a point).");
            DemonPerStack = Config.Bind(SectionSpire + " - Demon Form", "DamagePerStack", 0.2f,
                "Damage gained per stack (0.2 = +20%).");
            DemonMaxStacks = Config.Bind(SectionSpire + " - Demon Form", "MaxStacks", 5, "Most stacks you can build in one point.");
            DemonPerStackPerCopy = Config.Bind(SectionSpire + " - Demon Form", "DamagePerStackPerExtraCopy", 0.05f,
                "Damage per stack added by each extra copy (stacks up to 3 copies).");

            WraithSeconds = Config.Bind(SectionSpire + " - Wraith Form", "IntangibleSeconds", 2f,
                "Seconds of Intangible at the start of every point.");
            WraithSecondsPerCopy = Config.Bind(SectionSpire + " - Wraith Form", "SecondsPerExtraCopy", 0.5f,
                "Intangible time added by each extra copy (stacks up to 3 copies).");
            WraithMaxDamage = Config.Bind(SectionSpire + " - Wraith Form", "MaxDamagePerHit", 1f,
                "Most damage one hit can deal while Intangible.");
            WraithBlockCooldownPerBattle = Config.Bind(SectionSpire + " - Wraith Form", "BlockCooldownPerBattle", 0.05f,
                "Block cooldown added for each point already played with the card.");
            WraithMaxBlockCooldown = Config.Bind(SectionSpire + " - Wraith Form", "MaxBlockCooldown", 0.5f,
                "Cap on the block cooldown it adds.");

            FeedDamagePerStep = Config.Bind(SectionSpire + " - Feed", "DamagePerStep", 50f,
                "Damage you deal to enemies for each step of growth.");
            FeedMaxHealth = Config.Bind(SectionSpire + " - Feed", "MaxHealthPerStep", 5f,
                "Max health gained for the rest of the game at each step, per copy owned (stacks up to 3 copies).");
            FeedHeal = Config.Bind(SectionSpire + " - Feed", "HealPerStep", 5f, "Health restored at each step, per copy owned.");
            FeedMaxGain = Config.Bind(SectionSpire + " - Feed", "MaxGainPerCopy", 100f,
                "Most max health Feed can give in one game, per copy owned.");
            FeedLifeSteal = Config.Bind(SectionSpire + " - Feed", "LifeSteal", 0.15f,
                "Gun effect: life steal per copy (vanilla stat: 0.15 = you heal 15% of the damage you deal).");

            OrbitalCooldown = Config.Bind(SectionHelldivers + " - Orbital Strike", "Cooldown", 4.5f,
                "Seconds before the stratagem can be called again.");
            OrbitalCooldownPerCopy = Config.Bind(SectionHelldivers + " - Orbital Strike", "CooldownPerExtraCopy", 1f,
                "Cooldown taken off by each extra copy (stacks up to 3 copies, never below 2s).");
            OrbitalThrowSpeed = Config.Bind(SectionHelldivers + " - Orbital Strike", "ThrowSpeed", 20f,
                "Beacon throw speed.");
            OrbitalThrowGravity = Config.Bind(SectionHelldivers + " - Orbital Strike", "ThrowGravity", 30f,
                "Gravity on the thrown beacon.");
            OrbitalDelay = Config.Bind(SectionHelldivers + " - Orbital Strike", "StrikeDelay", 1f,
                "Seconds after the beacon lands before the targeting laser appears.");
            OrbitalLaserSeconds = Config.Bind(SectionHelldivers + " - Orbital Strike", "LaserSeconds", 0.4f,
                "Seconds the targeting laser shows before the shell comes down.");
            OrbitalShellSeconds = Config.Bind(SectionHelldivers + " - Orbital Strike", "ShellSeconds", 0.2f,
                "Seconds the shell takes to streak down from the top of the screen.");
            // EdgeDamageFraction (0.45) is described as a linear falloff. Read that way, a target
            // halfway across the 6-unit radius would take 110 × (1 − 0.5 × 0.55) ≈ 80 damage; the
            // calculation itself happens outside this class.
            OrbitalDamage = Config.Bind(SectionHelldivers + " - Orbital Strike", "Damage", 110f,
                "Damage at the centre of the blast (hurts everyone, you and teammates included).");
            OrbitalRadius = Config.Bind(SectionHelldivers + " - Orbital Strike", "Radius", 6f, "Blast radius.");
            OrbitalEdgeDamage = Config.Bind(SectionHelldivers + " - Orbital Strike", "EdgeDamageFraction", 0.45f,
                "Share of damage/knockback left at the edge of the blast (linear falloff).");
            OrbitalKnockback = Config.Bind(SectionHelldivers + " - Orbital Strike", "Knockback", 9000f,
                "Knockback impulse at the centre of the blast.");
            // The bool defaults of CarveCraters, CarveTerrain and similar keys are all true. Since
            // each machine reads its own file, a player who sets one to false diverges from the
            // others.
            OrbitalCarveCraters = Config.Bind(SectionHelldivers + " - Orbital Strike", "CarveCraters", true,
                "Blow a crater out of the map where the shell lands. Every player must use the same setting.");
            OrbitalCraterRadius = Config.Bind(SectionHelldivers + " - Orbital Strike", "CraterRadius", 4.2f,
                "Crater radius.");

            HellpodRespawns = Config.Bind(SectionHelldivers + " - Hellpod Reinforce", "ExtraRespawns", 1,
                "Respawns per battle the card gives.");
            HellpodDropSeconds = Config.Bind(SectionHelldivers + " - Hellpod Reinforce", "DropSeconds", 0.5f,
                "Fall time from the top of the screen.");
            HellpodImpactRadius = Config.Bind(SectionHelldivers + " - Hellpod Reinforce", "ImpactRadius", 3f,
                "Players this close to the landing point get hit.");
            HellpodImpactDamage = Config.Bind(SectionHelldivers + " - Hellpod Reinforce", "ImpactDamage", 70f,
                "Damage to each player hit by the landing pod.");
            HellpodImpactKnockback = Config.Bind(SectionHelldivers + " - Hellpod Reinforce", "ImpactKnockback", 5000f,
                "Knockback impulse on players hit by the landing pod.");
            HellpodFriendlyFire = Config.Bind(SectionHelldivers + " - Hellpod Reinforce", "FriendlyFire", true,
                "The landing pod also hits teammates.");
            HellpodLandingInvulnerability = Config.Bind(SectionHelldivers + " - Hellpod Reinforce",
                "LandingInvulnerabilitySeconds", 0.25f, "Invulnerability kept for a moment after landing.");

            EagleCooldown = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "Cooldown", 5f,
                "Seconds before the airstrike can be called again.");
            EagleBombsPerCopy = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "BombsPerExtraCopy", 2f,
                "Bombs added to each run by each extra copy (stacks up to 3 copies, 12 bombs at most).");
            // Within the Eagle Airstrike section, Bombs is bound after BombsPerExtraCopy. The
            // order of the Bind calls does not change how either one is looked up.
            EagleBombs = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "Bombs", 5, "Bombs dropped per run.");
            EagleSpacing = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "BombSpacing", 3f,
                "Distance between drop points along your aim line.");
            EagleFirstBomb = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "FirstBombDistance", 4f,
                "Distance ahead of you (along your aim) of the first drop point.");
            EagleFuse = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "FuseSeconds", 0.4f,
                "Seconds from each drop to its explosion.");
            EagleJetSpeed = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "JetSpeed", 45f,
                "Jet speed along your aim line (units per second).");
            EagleDamage = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "Damage", 45f,
                "Damage of each bomb (hurts everyone in range, you and teammates included).");
            EagleRadius = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "Radius", 2.5f,
                "Blast radius of each bomb.");
            EagleKnockback = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "Knockback", 4000f,
                "Knockback impulse at the centre of a blast (half at the edge).");
            EagleCarveCraters = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "CarveCraters", true,
                "Each bomb blows a small crater out of the map. Every player must use the same setting.");
            EagleCraterRadius = Config.Bind(SectionHelldivers + " - Eagle Airstrike", "CraterRadius", 1.8f,
                "Crater radius of each bomb.");

            DarkMatterExtraRange = Config.Bind(SectionRM + " - Dark Matter", "ExtraRange", 6f,
                "Portal range added on top of Portal Gun's (portals also ignore walls).");
            DarkMatterRadius = Config.Bind(SectionRM + " - Dark Matter", "BlastRadius", 4.5f,
                "Radius of the dark matter blast where you come out.");
            DarkMatterDamage = Config.Bind(SectionRM + " - Dark Matter", "BlastDamage", 35f,
                "Blast damage to each enemy at the centre, per copy owned (stacks up to 3 copies).");
            DarkMatterEdge = Config.Bind(SectionRM + " - Dark Matter", "EdgeFraction", 0.5f,
                "Share of damage and launch left at the edge of the blast.");
            DarkMatterLaunch = Config.Bind(SectionRM + " - Dark Matter", "LaunchSpeed", 28f,
                "Speed enemies at the centre are thrown away at.");

            MeeseeksCount = Config.Bind(SectionRM + " - Meeseeks Box", "Helpers", 2, "Helpers released per block.");
            MeeseeksPerCopy = Config.Bind(SectionRM + " - Meeseeks Box", "HelpersPerExtraCopy", 1,
                "Helpers added by each extra copy (stacks up to 4 copies).");
            MeeseeksCooldown = Config.Bind(SectionRM + " - Meeseeks Box", "Cooldown", 3f,
                "Seconds before the box can be used again.");
            MeeseeksDamage = Config.Bind(SectionRM + " - Meeseeks Box", "PopDamage", 30f,
                "Damage when a helper reaches its enemy and pops.");
            MeeseeksLaunch = Config.Bind(SectionRM + " - Meeseeks Box", "PopLaunchSpeed", 18f,
                "Speed the pop throws the enemy at.");
            MeeseeksSpeed = Config.Bind(SectionRM + " - Meeseeks Box", "Speed", 24f,
                "Top flying speed of a helper (it flies through walls).");
            MeeseeksLifetime = Config.Bind(SectionRM + " - Meeseeks Box", "Lifetime", 3f,
                "Seconds a helper lives before it gives up and pops harmlessly.");
            MeeseeksSeekRange = Config.Bind(SectionRM + " - Meeseeks Box", "SeekRange", 30f,
                "Enemies farther than this are ignored.");

            StasisFreeze = Config.Bind(SectionChrono + " - Stasis Field", "EnemyFreezeSeconds", 1.4f,
                "Enemies inside your time-stop bubble when it starts are frozen this long (blocking dodges it).");
            StasisExtraTime = Config.Bind(SectionChrono + " - Stasis Field", "ExtraTimeStop", 0.5f,
                "Seconds added to Stopwatch's time stop.");
            StasisExtraRadius = Config.Bind(SectionChrono + " - Stasis Field", "ExtraRadius", 1f,
                "Radius added to Stopwatch's bubble.");
            StasisFreezePerCopy = Config.Bind(SectionChrono + " - Stasis Field", "FreezePerExtraCopy", 0.2f,
                "Enemy freeze added by each extra copy (stacks up to 3 copies).");

            ParadoxFuse = Config.Bind(SectionChrono + " - Paradox", "FuseSeconds", 0.45f,
                "Seconds after a rewind before the spot you left implodes.");
            ParadoxRadius = Config.Bind(SectionChrono + " - Paradox", "Radius", 5f, "Implosion radius.");
            ParadoxDamage = Config.Bind(SectionChrono + " - Paradox", "Damage", 45f,
                "Implosion damage to each enemy in range, per copy owned (stacks up to 3 copies).");
            ParadoxRadiusPerCopy = Config.Bind(SectionChrono + " - Paradox", "RadiusPerExtraCopy", 1f,
                "Implosion radius added by each extra copy.");
            ParadoxPull = Config.Bind(SectionChrono + " - Paradox", "PullSpeed", 22f,
                "Speed enemies are yanked toward the centre at.");
            ParadoxEraseBullets = Config.Bind(SectionChrono + " - Paradox", "EraseBullets", true,
                "The implosion also erases enemy bullets inside it.");

            // The ranges in these descriptions (2 to 5 beams, 5 at most) are not enforced by Bind.
            // A value of 9 in the file comes back as 9 from InnerEyeBeams.Value.
            InnerEyeBeams = Config.Bind(SectionIsaac + " - The Inner Eye", "Beams", 3,
                "Brimstone beams per shot (2 to 5).");
            InnerEyeSpread = Config.Bind(SectionIsaac + " - The Inner Eye", "SpreadDegrees", 12f,
                "Angle between neighbouring beams.");
            InnerEyeDamage = Config.Bind(SectionIsaac + " - The Inner Eye", "DamagePerBeam", 0.7f,
                "Damage of each beam compared with a normal Brimstone (they overlap up close).");
            InnerEyeBeamsPerCopy = Config.Bind(SectionIsaac + " - The Inner Eye", "BeamsPerExtraCopy", 1,
                "Beams added by each extra copy (stacks up to 3 copies, 5 beams at most).");

            LimitBreakCooldown = Config.Bind(SectionSpire + " - Limit Break", "Cooldown", 5f,
                "Seconds before Limit Break can double your stacks again.");
            LimitBreakCooldownPerCopy = Config.Bind(SectionSpire + " - Limit Break", "CooldownPerExtraCopy", 1f,
                "Cooldown taken off by each extra copy (stacks up to 3 copies, never below 2s).");
            LimitBreakCapMultiplier = Config.Bind(SectionSpire + " - Limit Break", "CapMultiplier", 2,
                "Demon Form's stack cap is multiplied by this while you own Limit Break.");

            BarricadePerBlock = Config.Bind(SectionSpire + " - Barricade", "ArmorPerBlock", 20f,
                "Armor gained each time you block, per copy owned (stacks up to 3 copies).");
            BarricadeMax = Config.Bind(SectionSpire + " - Barricade", "MaxArmor", 80f,
                "Most armor you can hold, per copy owned. Armor soaks damage before health and resets each point.");

            LaserSeconds = Config.Bind(SectionHelldivers + " - Orbital Laser", "Seconds", 2.5f,
                "How long the laser burns after the Orbital Strike shell lands.");
            LaserDps = Config.Bind(SectionHelldivers + " - Orbital Laser", "DamagePerSecond", 80f,
                "Damage per second to enemies in the beam (blocking stops a tick).");
            LaserDpsPerCopy = Config.Bind(SectionHelldivers + " - Orbital Laser", "DpsPerExtraCopy", 25f,
                "Damage per second added by each extra copy (stacks up to 3 copies).");
            LaserSpeed = Config.Bind(SectionHelldivers + " - Orbital Laser", "SweepSpeed", 8f,
                "How fast the beam sweeps toward the nearest enemy.");
            LaserWidth = Config.Bind(SectionHelldivers + " - Orbital Laser", "Width", 1.6f, "Beam width.");
            LaserCarve = Config.Bind(SectionHelldivers + " - Orbital Laser", "CarveTerrain", true,
                "The beam melts a trench into the map. Every player must use the same setting.");
            LaserTrenchRadius = Config.Bind(SectionHelldivers + " - Orbital Laser", "TrenchRadius", 1.2f,
                "Half-width of the melted trench.");
            LaserStep = Config.Bind(SectionHelldivers + " - Orbital Laser", "StepSeconds", 0.2f,
                "Seconds between planned beam positions (and trench cuts).");

            BigBombDamage = Config.Bind(SectionHelldivers + " - 500kg Bomb", "Damage", 130f,
                "Damage at the centre (hurts everyone, you and teammates included).");
            BigBombRadius = Config.Bind(SectionHelldivers + " - 500kg Bomb", "Radius", 6f, "Blast radius.");
            BigBombEdge = Config.Bind(SectionHelldivers + " - 500kg Bomb", "EdgeDamageFraction", 0.4f,
                "Share of damage and launch left at the edge of the blast.");
            BigBombLaunch = Config.Bind(SectionHelldivers + " - 500kg Bomb", "LaunchSpeed", 40f,
                "Speed players at the centre are thrown at.");
            BigBombFuse = Config.Bind(SectionHelldivers + " - 500kg Bomb", "FuseSeconds", 0.8f,
                "Seconds from the drop to the explosion.");
            BigBombCarve = Config.Bind(SectionHelldivers + " - 500kg Bomb", "CarveCraters", true,
                "Blow a big crater out of the map. Every player must use the same setting.");
            BigBombCrater = Config.Bind(SectionHelldivers + " - 500kg Bomb", "CraterRadius", 4f, "Crater radius.");
            BigBombDamagePerCopy = Config.Bind(SectionHelldivers + " - 500kg Bomb", "DamagePerExtraCopy", 40f,
                "Centre damage added by each extra copy (stacks up to 3 copies).");
            BigBombRadiusPerCopy = Config.Bind(SectionHelldivers + " - 500kg Bomb", "RadiusPerExtraCopy", 1f,
                "Blast radius added by each extra copy.");

            ShieldHits = Config.Bind(SectionHelldivers + " - Shield Generator", "Hits", 3,
                "Enemy bullets the bubble stops before it breaks.");
            ShieldRecharge = Config.Bind(SectionHelldivers + " - Shield Generator", "RechargeDelay", 2.5f,
                "Seconds without an absorbed hit before the bubble is fully restored.");
            ShieldHitsPerCopy = Config.Bind(SectionHelldivers + " - Shield Generator", "HitsPerExtraCopy", 2,
                "Bullets added to the bubble by each extra copy (stacks up to 3 copies).");

            // The 0 to 4 range in this description is not checked here either; the int in the file
            // is returned as it stands.
            ExistenceExtraHelpers = Config.Bind(SectionRM + " - Existence Is Pain", "ExtraHelpersPerBox", 2,
                "Helpers added to every Meeseeks Box block (0 to 4).");
            ExistenceInterval = Config.Bind(SectionRM + " - Existence Is Pain", "FreeHelperInterval", 2.5f,
                "Seconds between helpers the box lets out on its own (it waits until an enemy is within seek range).");
            ExistenceIntervalPerCopy = Config.Bind(SectionRM + " - Existence Is Pain", "IntervalPerExtraCopy", 0.5f,
                "Free-helper interval taken off by each extra copy (stacks up to 3 copies, never below 1s).");
            ExistenceBoxHelpersPerCopy = Config.Bind(SectionRM + " - Existence Is Pain", "BoxHelpersPerExtraCopy", 1,
                "Box helpers added by each extra copy.");
            ExistenceAutoHelpers = Config.Bind(SectionRM + " - Existence Is Pain", "FreeHelpers", 1,
                "Helpers let out each time (1 to 4). They don't start the box cooldown.");

            LoopRestore = Config.Bind(SectionChrono + " - Causal Loop", "RestoreFraction", 0.8f,
                "Share of the health lost since the rewind point that comes back when the loop saves you.");
            LoopMinHealth = Config.Bind(SectionChrono + " - Causal Loop", "MinHealthFraction", 0.25f,
                "The loop always leaves you with at least this share of your max health.");
            LoopInvulnerable = Config.Bind(SectionChrono + " - Causal Loop", "InvulnerableSeconds", 0.8f,
                "Seconds you can't be hurt right after the loop triggers (covers the rewind reaching everyone).");

            KnifeDamage = Config.Bind(SectionIsaac + " - Moms Knife", "Damage", 55f,
                "Damage of each cut (out and back each count once per enemy), times your gun damage multiplier (clamped 0.5 to 3).");
            KnifeRange = Config.Bind(SectionIsaac + " - Moms Knife", "Range", 13f,
                "How far the knife flies before it turns back (it flies through walls).");
            KnifeSpeed = Config.Bind(SectionIsaac + " - Moms Knife", "Speed", 38f,
                "Knife speed (it returns 15% faster).");
            KnifeLength = Config.Bind(SectionIsaac + " - Moms Knife", "Length", 2.6f,
                "Knife length in world units (the player is ~1.3 wide). The hit width follows it.");
            KnifeLaunch = Config.Bind(SectionIsaac + " - Moms Knife", "LaunchSpeed", 14f,
                "Speed a cut throws the enemy at, along the knife.");
            KnifeCooldown = Config.Bind(SectionIsaac + " - Moms Knife", "Cooldown", 0.5f,
                "Minimum seconds between throws (on top of your block cooldown).");

            EchoFormDelay = Config.Bind(SectionSpire + " - Echo Form", "EchoDelay", 0.35f,
                "Seconds after a block before its echo fires every block effect again.");
            EchoFormCooldown = Config.Bind(SectionSpire + " - Echo Form", "Cooldown", 3f,
                "Seconds from one echo being scheduled until a block can schedule the next.");
            EchoFormCooldownPerCopy = Config.Bind(SectionSpire + " - Echo Form", "CooldownPerExtraCopy", 0.5f,
                "Cooldown taken off by each extra copy (stacks up to 3 copies, never below 1.5s).");

            RailDamage = Config.Bind(SectionHelldivers + " - Railcannon Strike", "Damage", 120f,
                "Damage of the railcannon round at the centre (enemies only).");
            RailDamagePerCopy = Config.Bind(SectionHelldivers + " - Railcannon Strike", "DamagePerExtraCopy", 40f,
                "Round damage added by each extra copy (stacks up to 3 copies).");
            RailRadius = Config.Bind(SectionHelldivers + " - Railcannon Strike", "Radius", 1.8f,
                "Hit radius of the round (it is a precision strike).");
            RailBulletSpeed = Config.Bind(SectionHelldivers + " - Railcannon Strike", "BulletSpeedMultiplier", 1.25f,
                "Gun effect: your bullet speed x this per copy (a normal stat: 1.25 = +25%, every copy applies it again).");
            RailLaunch = Config.Bind(SectionHelldivers + " - Railcannon Strike", "LaunchSpeed", 32f,
                "Speed the round throws enemies at.");
            RailLockSeconds = Config.Bind(SectionHelldivers + " - Railcannon Strike", "LockSeconds", 1.2f,
                "Seconds from the lock appearing on the target to the round landing.");
            RailFreezeSeconds = Config.Bind(SectionHelldivers + " - Railcannon Strike", "FreezeSeconds", 0.35f,
                "For this last part of the lock it stops following the target (the moment to dodge).");
            RailCarve = Config.Bind(SectionHelldivers + " - Railcannon Strike", "CarveTerrain", true,
                "The round punches a shaft down through the map. Every player must use the same setting.");
            RailShaftDepth = Config.Bind(SectionHelldivers + " - Railcannon Strike", "ShaftDepth", 4f,
                "How deep the shaft goes below the impact point.");
            RailShaftRadius = Config.Bind(SectionHelldivers + " - Railcannon Strike", "ShaftRadius", 0.9f,
                "Half-width of the shaft.");

            BarrageCooldown = Config.Bind(SectionHelldivers + " - Stratagem Barrage", "Cooldown", 4f,
                "Seconds between barrages (one call-in: the Orbital Strike, then an Eagle run from the crater). Replaces both cooldowns.");
            BarrageExtraBombs = Config.Bind(SectionHelldivers + " - Stratagem Barrage", "ExtraBombs", 2,
                "Bombs added to the barrage's Eagle run.");
            BarrageJetSpeed = Config.Bind(SectionHelldivers + " - Stratagem Barrage", "JetSpeedMultiplier", 1.6f,
                "The barrage's Eagle flies this much faster than a normal run (so it follows the shell closely).");
            BarrageFirstBomb = Config.Bind(SectionHelldivers + " - Stratagem Barrage", "FirstBombDistance", 1.5f,
                "Distance from the crater to the first bomb of the run.");

            GateExtraTime = Config.Bind(SectionChrono + " - Chrono Gate", "ExtraTimeStop", 0.5f,
                "Seconds added to both time stops.");
            GateExitRadius = Config.Bind(SectionChrono + " - Chrono Gate", "ExitRadiusMultiplier", 1f,
                "Size of the exit bubble compared with the entrance bubble.");

            DevaDemonSpeed = Config.Bind(SectionSpire + " - Deva Form", "DemonSpeedMultiplier", 2f,
                "Demon Form stacks come this much faster.");
            DevaGhostSeconds = Config.Bind(SectionSpire + " - Deva Form", "BlockIntangibleSeconds", 1f,
                "Intangible time a block gives.");
            DevaGhostCooldown = Config.Bind(SectionSpire + " - Deva Form", "BlockIntangibleCooldown", 4f,
                "Seconds between block-given Intangible windows.");

            ChorusExtraRadius = Config.Bind(SectionRM + " - Meeseeks Chorus", "BoomExtraRadius", 2f,
                "Radius added to the block sonic boom.");
            ChorusExtraDamage = Config.Bind(SectionRM + " - Meeseeks Chorus", "BoomExtraDamage", 10f,
                "Damage added to the block sonic boom.");
            ChorusExtraHelpers = Config.Bind(SectionRM + " - Meeseeks Chorus", "ExtraHelpers", 1,
                "Helpers added to every box.");
            ChorusPopRadius = Config.Bind(SectionRM + " - Meeseeks Chorus", "PopBoomRadius", 3.5f,
                "Radius of the mini boom each helper pops in (it also flings enemy bullets).");
            ChorusPopDamage = Config.Bind(SectionRM + " - Meeseeks Chorus", "PopBoomDamage", 20f,
                "Damage of a helper's mini boom to each enemy in it.");
            ChorusPopLaunch = Config.Bind(SectionRM + " - Meeseeks Chorus", "PopBoomLaunchSpeed", 16f,
                "Speed a mini boom throws enemies at.");

            // One-time reset of tuned defaults.
            ConfigEntry<int> metaVersion = Config.Bind("Meta", "ConfigVersion", 0, "Internal. Lets updates reset tuned defaults.");
            // A stored ConfigVersion below 8 triggers the reset. A new file binds this entry at
            // its default of 0, so it takes this path once too, which is harmless because every
            // entry already holds its default. For example, a file holding ConfigVersion 7 and
            // Range 25 under Portal Gun comes out of Awake with Range 18 and ConfigVersion 8.
            if (metaVersion.Value < 8)
            {
                // Config.Keys is copied into a new list so the loop does not enumerate the live
                // key collection while entries are being written. Only entries bound before this
                // point are reset; anything bound later on the same Config, including by
                // MapKit.Init, is left alone.
                foreach (ConfigDefinition def in new System.Collections.Generic.List<ConfigDefinition>(Config.Keys))
                {
                    // Entries in the Meta section are skipped, so the version entry is not touched
                    // inside the loop.
                    if (def.Section != "Meta")
                    {
                        // DefaultValue is the default passed to Bind in this Awake, so the reset
                        // writes back exactly the numbers in the calls above and discards any
                        // edits the user had made in the file.
                        Config[def].BoxedValue = Config[def].DefaultValue;
                    }
                }
                // The version is raised only after the loop and then saved, so on the next launch
                // the stored value is 8, the check fails, and later user edits survive.
                metaVersion.Value = 8;
                Config.Save();
            }

            // This line sits outside the version check, so the warning is logged on every load.
            Logger.LogWarning("TEST BUILD: every Multiverse card is Common.");

            // MapKit receives this plugin, its Config and Logger, and a name string. Its Start is
            // called later from this class's Start, after the cards are built.
            MapKit.Init(this, Config, Logger, "MultiverseCards");

            // Called with no arguments, PatchAll applies every Harmony-annotated patch class in
            // this assembly under the id ModId. It runs after every entry is bound, so patched
            // code that reads the entries at run time finds them set.
            new Harmony(ModId).PatchAll();
        }

        /// <summary>
        /// Unity calls Start after Awake on the same object, so by the time cards are built every
        /// entry is bound and every patch is applied.
        /// </summary>
        private void Start()
        {
            // The cards are built first, then MapKit.Start runs, and only then are the hooks
            // added.
            MVCardRegistry.BuildAll();
            MapKit.Start();
            // OnPointStart is registered for both PointStart and BattleStart, so at a battle start
            // the point-level clears run as well as OnBattleStart. In that case SafeRelease is
            // called twice, once with rearm false and once with rearm true.
            GameModeManager.AddHook("PointStart", OnPointStart);
            GameModeManager.AddHook("BattleStart", OnPointStart);
            GameModeManager.AddHook("BattleStart", OnBattleStart);
            GameModeManager.AddHook("PointEnd", OnPointEnd);
        }

        /// <summary>
        /// Clears or rearms per-point state on the card classes, then releases leftovers without
        /// rearming. It runs at every point start and again at each battle start.
        /// </summary>
        private static IEnumerator OnPointStart(IGameModeHandler gm)
        {
            // These five calls sit outside any try block. An exception from one of them ends the
            // method, skipping the calls after it and SafeRelease, and passes up to the hook
            // caller.
            RewindEffect.ClearAll();
            DejaVuEffect.RearmAll();
            EmpoweredShot.ClearAll();
            ShieldGeneratorEffect.RearmAll();
            CausalLoopEffect.RearmAll();
            SafeRelease();
            // The hook signature requires an IEnumerator. yield break ends the coroutine at its
            // first step, so all the work above happens synchronously and the game mode does not
            // wait on it.
            yield break;
        }

        /// <summary>
        /// Per-battle resets. A single try wraps them, so an exception logs a warning but skips
        /// whichever calls come after the one that threw.
        /// </summary>
        private static IEnumerator OnBattleStart(IGameModeHandler gm)
        {
            try
            {
                // Leftovers are released, with rearm passed on to the Orbital Strike and Eagle
                // Airstrike clears, before the five card classes reset their battle state.
                SafeRelease(rearm: true);
                DemonFormEffect.ResetAll();
                FeedEffect.ResetAll();
                BarricadeEffect.ResetAll();
                LimitBreakEffect.ResetAll();
                WraithFormEffect.OnBattleStartAll();
            }
            catch (System.Exception e)
            {
                // Log?. keeps the catch block from throwing in turn if the logger were still null.
                Log?.LogWarning("Battle start: " + e);
            }
            yield break;
        }

        /// <summary>
        /// Clears leftover objects when each point ends. The next PointStart calls SafeRelease
        /// again, so the release also happens at the start of the next point.
        /// </summary>
        private static IEnumerator OnPointEnd(IGameModeHandler gm)
        {
            SafeRelease();
            yield break;
        }

        // Clears leftover pods, strikes, helpers, rifts and knives between phases.
        private static void SafeRelease(bool rearm = false)
        {
            // One try covers all six clears, so an exception stops the ones after it, logs a
            // warning and returns. The rearm flag reaches only OrbitalStrikeEffect and
            // EagleAirstrikeEffect; the other four clears take no argument.
            try
            {
                // Hellpods are cleared first, then the orbital and eagle strikes, helpers, rifts
                // and knives, in the order written.
                HellpodDrop.ClearAll();
                OrbitalStrikeEffect.ClearAll(rearm);
                EagleAirstrikeEffect.ClearAll(rearm);
                MeeseeksHelper.ClearAll();
                ParadoxRift.ClearAll();
                MomsKnifeThrow.ClearAll();
            }
            catch (System.Exception e)
            {
                Log?.LogWarning("Release: " + e);
            }
        }
    }
}
