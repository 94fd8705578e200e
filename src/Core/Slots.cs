using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using UnityEngine;
using MultiverseCards.Cards;

namespace MultiverseCards.Core
{
    /// <summary>
    /// Rule 1 of the card gate. The only slots a draw has are the places of the offer being laid
    /// out: the cards CardChoice has already spawned for this pick. One of our own cards that
    /// already shows in another place is refused, so the offer never shows the same card of ours
    /// twice; every other card passes.
    /// </summary>
    internal static class Slots
    {
        /// <summary>CardChoice's cards spawned for the current pick, reached by reflection as CardGate reaches pickerType.</summary>
        private static readonly FieldInfo SpawnedField = AccessTools.Field(typeof(CardChoice), "spawnedCards");

        internal static bool Allowed(CardInfo card, Player p)
        {
            if (card == null || card.GetComponent<MVCard>() == null) return true;
            CardChoice cc = CardChoice.instance;
            if (cc == null) return true;
            List<GameObject> spawned = SpawnedField.GetValue(cc) as List<GameObject>;
            if (spawned == null) return true;
            for (int i = 0; i < spawned.Count; i++)
            {
                // Cards of an ended pick are destroyed and read as null; they are not in this offer.
                if (spawned[i] == null) continue;
                CardInfo shown = spawned[i].GetComponent<CardInfo>();
                if (shown != null && shown.cardName == card.cardName) return false;
            }
            return true;
        }
    }
}
