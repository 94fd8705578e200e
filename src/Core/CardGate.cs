using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using UnityEngine;
using MultiverseCards.Cards;
using MultiverseCards.Util;

namespace MultiverseCards.Core
{
    /// <summary>
    /// Availability rules for our own cards, enforced at the draw level.
    ///
    /// A card is offered only if every check agrees:
    ///
    ///   1. SLOTS (Slots.Allowed) go first.
    ///
    ///   2. DEPENDENCIES (Requires / RequiresAll). A card whose parents are not
    ///      held yet stays out of the pool.
    ///
    ///   3. A DUPLICATE GUARD. One of our own cards that doesn't allow multiples
    ///      is rerolled while the player already holds it.
    ///
    ///   4. COPY CAPS (MaxCopies).
    ///
    ///   5. AN EXCLUSION LIST (Names.GunReplacers). A gun replacer is never
    ///      offered to someone who already holds one.
    /// </summary>
    internal static class CardGate
    {
        /// <summary>
        /// CardName → the cards that must already be held before we can appear.
        /// Any one of them is enough.
        /// </summary>
        internal static readonly Dictionary<string, string[]> Requires =
            new Dictionary<string, string[]>
            {
                { "Dark Matter",       new[] { "Portal Gun" } },
                { "Meeseeks Box",      new[] { "Get Schwifty", "Plumbus", "Pickle Rick" } },
                { "Stasis Field",      new[] { "Stopwatch" } },
                { "Paradox",           new[] { "Rewind" } },
                { "The Inner Eye",     new[] { "Azazel's Soul" } },
                { "Limit Break",       new[] { "Demon Form" } },
                { "Barricade",         new[] { "Wraith Form", "Feed" } },
                { "Orbital Laser",     new[] { "Orbital Strike" } },
                { "500kg Bomb",        new[] { "Eagle Airstrike" } },
                { "Shield Generator",  new[] { "Orbital Strike", "Eagle Airstrike", "Hellpod Reinforce" } },
                { "Existence Is Pain", new[] { "Meeseeks Box" } },
                { "Causal Loop",       new[] { "Paradox" } },
                { "Mom's Knife",       new[] { "Magic Mushroom", "Rock Bottom", "Azazel's Soul" } },
                { "Echo Form",         new[] { "Limit Break", "Barricade" } },
                { "Railcannon Strike", new[] { "Orbital Laser" } },
            };

        /// <summary>
        /// Like Requires, but every name has to be present — for cards that only
        /// come together from two different parents.
        /// </summary>
        internal static readonly Dictionary<string, string[]> RequiresAll =
            new Dictionary<string, string[]>
            {
                { "Stratagem Barrage", new[] { "Orbital Strike", "Eagle Airstrike" } },
                { "Chrono Gate",       new[] { "Portal Gun", "Stopwatch" } },
                { "Deva Form",         new[] { "Demon Form", "Wraith Form" } },
                { "Meeseeks Chorus",   new[] { "Meeseeks Box", "Get Schwifty" } },
            };

        /// <summary>
        /// Most copies one person may hold. Anything not listed here may appear
        /// any number of times.
        /// </summary>
        internal static readonly Dictionary<string, int> MaxCopies =
            new Dictionary<string, int>
            {
                { "Portal Gun",     4 },
                { "Pickle Rick",    3 },
                { "Get Schwifty",   3 },
                { "Plumbus",        4 },
                { "Dark Matter",    3 },
                { "Meeseeks Box",   4 },
                { "Existence Is Pain", 3 },
                { "Rewind",         3 },
                { "Echo Round",     3 },
                { "Stopwatch",      3 },
                { "Deja Vu",        3 },
                { "Stasis Field",   3 },
                { "Paradox",        3 },
                { "Magic Mushroom", 3 },
                { "The Inner Eye",  3 },
                { "Demon Form",     3 },
                { "Wraith Form",    3 },
                { "Feed",           3 },
                { "Limit Break",    3 },
                { "Barricade",      3 },
                { "Echo Form",      3 },
                { "Orbital Strike", 3 },
                { "Hellpod Reinforce", 2 },
                { "Eagle Airstrike", 3 },
                { "Orbital Laser",  3 },
                { "500kg Bomb",     3 },
                { "Shield Generator", 3 },
                { "Railcannon Strike", 3 },
            };

        /// <summary>
        /// True when every name is held. A null list counts as met; an empty list is met too, since
        /// the loop never runs.
        /// </summary>
        internal static bool HasAll(Player p, string[] cardNames)
        {
            if (cardNames == null) return true;
            for (int i = 0; i < cardNames.Length; i++)
            {
                if (!Has(p, cardNames[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// True when at least one name is held. A null list counts as met, but an empty list
        /// returns false, so an empty Requires entry would keep a card out for good.
        /// </summary>
        internal static bool HasAny(Player p, string[] cardNames)
        {
            if (cardNames == null) return true;
            for (int i = 0; i < cardNames.Length; i++)
            {
                if (Has(p, cardNames[i])) return true;
            }
            return false;
        }

        /// <summary>
        /// Matches on cardName by exact, case-sensitive string equality. A missing player, player
        /// data or hand counts as holding nothing.
        /// </summary>
        internal static bool Has(Player p, string cardName)
        {
            if (p == null || p.data == null || p.data.currentCards == null)
            {
                return false;
            }
            for (int i = 0; i < p.data.currentCards.Count; i++)
            {
                CardInfo held = p.data.currentCards[i];
                if (held != null && held.cardName == cardName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null card or player is let through, so the draw never blocks for lack of context. The
        /// first failing rule decides; the later ones are not evaluated.
        /// </summary>
        internal static bool Allowed(CardInfo card, Player p)
        {
            if (card == null || p == null)
            {
                return true;
            }
            // Slots runs before everything else, so a card it rejects is refused whatever its
            // parents or copy count.
            if (!Slots.Allowed(card, p)) return false;

            string name = card.cardName;
            if (name != null)
            {
                string[] parents;
                // A parent counts while held at all, so a card stays available even after its only
                // parent's copies reach their own cap.
                if (Requires.TryGetValue(name, out parents) && !HasAny(p, parents))
                {
                    return false;
                }
                string[] parts;
                if (RequiresAll.TryGetValue(name, out parts) && !HasAll(p, parts))
                {
                    return false;
                }
                // One of our own cards that doesn't allow multiples is rerolled
                // while the player already holds it.
                if (!card.allowMultiple
                    && card.GetComponent<MultiverseCards.Cards.MVCard>() != null
                    && Has(p, name))
                {
                    return false;
                }
                int cap;
                // Count at or above the cap rejects, so a cap of 3 allows the third copy to be
                // drawn and blocks the fourth.
                if (MaxCopies.TryGetValue(name, out cap) && Stacking.Count(p, name) >= cap)
                {
                    return false;
                }
            }

            // Uses card.cardName again, so a card with a null name can still be caught by this
            // list. Holding any one replacer blocks every replacer, including a second copy of the
            // same one.
            if (Array.IndexOf(Names.GunReplacers, card.cardName) >= 0)
            {
                for (int i = 0; i < Names.GunReplacers.Length; i++)
                {
                    if (Has(p, Names.GunReplacers[i]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Re-rolls cards that aren't Allowed() for the drafting player.
    ///
    /// Each reroll calls GetRanomCard() itself, which may return null — so this
    /// copes with a null as well as an illegal card.
    /// </summary>
    [HarmonyPatch(typeof(CardChoice), "GetRanomCard")]
    internal static class CardGatePatch
    {
        // Guards against re-entrancy: the Invoke() below is also a call to
        // GetRanomCard, so without this, rejecting a card would trigger the
        // patch again from inside itself.
        private static bool rerolling;

        /// <summary>
        /// The unpatched entry point is invoked for rerolls; each call runs this postfix again,
        /// which the rerolling flag turns into a no-op.
        /// </summary>
        private static readonly MethodInfo Original =
            AccessTools.Method(typeof(CardChoice), "GetRanomCard");

        // pickerType Team = a whole team, where pickrID is a team number;
        // otherwise pickrID names a player.
        private static readonly FieldInfo PickerTypeField =
            AccessTools.Field(typeof(CardChoice), "pickerType");

        /// <summary>
        /// The player whose deck rolls this CardChoice's cards. For a team, its
        /// first member; otherwise the player pickrID names.
        /// </summary>
        private static Player Picker(CardChoice cc)
        {
            PlayerManager pm = PlayerManager.instance;
            if (cc == null || pm == null || pm.players == null) return null;
            int id = cc.pickrID;
            if (id < 0) return null;
            // A missing field or null value falls through to the per-player branch.
            object pt = PickerTypeField != null ? PickerTypeField.GetValue(cc) : null;
            if (pt != null && Convert.ToInt32(pt) == (int)PickerType.Team)
            {
                Player[] team = pm.GetPlayersInTeam(id);
                return (team == null || team.Length == 0) ? null : team[0];
            }
            // Index into the player list first; a slot that is out of range or empty falls back to
            // a lookup by ID.
            if (id < pm.players.Count && pm.players[id] != null)
                return pm.players[id];
            return Players.ById(id);
        }

        private static void Postfix(CardChoice __instance,
                                    ref GameObject __result)
        {
            // A null first roll is passed through unchanged; only a real card is checked.
            if (rerolling || Original == null || __instance == null
                || __result == null)
            {
                return;
            }
            // Set before any reroll and cleared in finally, so an exception cannot leave the flag
            // stuck on and disable gating for the rest of the session.
            rerolling = true;
            try
            {
                Player picker = Picker(__instance);
                if (picker == null)
                {
                    // Nobody to check availability against — don't block this one.
                    return;
                }
                // Capped at 60 tries so a pool where nothing is allowed cannot loop forever; after
                // the last try the final roll is kept even if it is not allowed.
                for (int i = 0; i < 60 && __result != null; i++)
                {
                    CardInfo ci = __result.GetComponent<CardInfo>();
                    if (CardGate.Allowed(ci, picker))
                    {
                        break;
                    }
                    GameObject replacement =
                        Original.Invoke(__instance, null) as GameObject;
                    if (replacement == null)
                    {
                        // Nothing left to roll — showing the last card is a nicer
                        // fallback than showing nothing at all.
                        break;
                    }
                    __result = replacement;
                }
            }
            catch (Exception e)
            {
                // Reflection wraps exceptions thrown inside the invoked method, so the inner
                // message is the useful one.
                Plugin.Log?.LogWarning("Card gate reroll failed: " + (e.InnerException ?? e).Message);
            }
            finally
            {
                rerolling = false;
            }
        }
    }
}
