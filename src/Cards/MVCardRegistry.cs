/*
 * BuildAll registers each card class with UnboundLib through one CustomCard.BuildCard call per
 * type, in the order written. The group comments are labels only. For the cards defined here, the
 * section shown comes from each class's Section, through MVCard's GetModName.
 */
using UnboundLib.Cards;

namespace MultiverseCards.Cards
{
    /// <summary>
    /// Builds every card exposed by Multiverse Cards.
    /// </summary>
    internal static class MVCardRegistry
    {
        /// <summary>
        /// Each type appears once. A repeated line would issue a second BuildCard for that class,
        /// and a dropped line means the class is never built here.
        /// </summary>
        internal static void BuildAll()
        {
            // Rick and Morty
            CustomCard.BuildCard<PortalGunCard>();
            CustomCard.BuildCard<PickleRickCard>();
            CustomCard.BuildCard<GetSchwiftyCard>();
            CustomCard.BuildCard<PlumbusCard>();

            // Chrono Trigger
            CustomCard.BuildCard<RewindCard>();
            CustomCard.BuildCard<EchoRoundCard>();
            CustomCard.BuildCard<StopwatchCard>();
            CustomCard.BuildCard<DejaVuCard>();

            // Binding of Isaac
            CustomCard.BuildCard<MagicMushroomCard>();
            CustomCard.BuildCard<RockBottomCard>();
            CustomCard.BuildCard<AzazelsSoulCard>();

            // Slay the Spire
            CustomCard.BuildCard<DemonFormCard>();
            CustomCard.BuildCard<WraithFormCard>();
            CustomCard.BuildCard<FeedCard>();

            // Helldivers
            CustomCard.BuildCard<OrbitalStrikeCard>();
            CustomCard.BuildCard<HellpodCard>();
            CustomCard.BuildCard<EagleAirstrikeCard>();

            // Rick & Morty
            CustomCard.BuildCard<DarkMatterCard>();
            CustomCard.BuildCard<MeeseeksBoxCard>();

            // Chrono Trigger
            CustomCard.BuildCard<StasisFieldCard>();
            CustomCard.BuildCard<ParadoxCard>();

            // These six calls sit under no group comment; their placement only fixes build order.
            CustomCard.BuildCard<InnerEyeCard>();
            CustomCard.BuildCard<LimitBreakCard>();
            CustomCard.BuildCard<BarricadeCard>();
            CustomCard.BuildCard<OrbitalLaserCard>();
            CustomCard.BuildCard<Bomb500Card>();
            CustomCard.BuildCard<ShieldGeneratorCard>();

            // One card each for Rick and Morty, Chrono Trigger, Binding of Isaac and Slay the Spire
            CustomCard.BuildCard<ExistenceIsPainCard>();
            CustomCard.BuildCard<CausalLoopCard>();
            CustomCard.BuildCard<MomsKnifeCard>();
            CustomCard.BuildCard<EchoFormCard>();

            // Helldivers
            CustomCard.BuildCard<RailcannonCard>();
            CustomCard.BuildCard<StratagemBarrageCard>();

            // The comment above does not cover these two, and nothing in this method depends on
            // where they fall.
            CustomCard.BuildCard<ChronoGateCard>();
            CustomCard.BuildCard<DevaFormCard>();

            // Rick & Morty
            CustomCard.BuildCard<MeeseeksChorusCard>();
        }
    }
}
