// Stand-in for UnboundLib (the ROUNDS modding library): UnboundLib.Cards.CustomCard — the base of a
// mod's card. BuildCard<T>() makes the card as UnboundLib does, two frames later (UnboundLib waits for
// the game to be ready): a card object (kept as an inactive template, like the game's own card
// prefabs) with CardInfo, Gun, ApplyCardStats, CharacterStatModifiers, Block and the T component, whose
// Awake hands those parts to SetupCard; then CardInfo is filled from GetTitle/GetDescription/GetStats/
// GetRarity/GetCardArt and the card joins CardChoice.instance.cards, the cards the game draws from.
// The game's ApplyCardStats calls OnAddCard on the player who picks it. GetTheme and OnRemoveCard are
// there for a card to override; the stand-in draws no colours and takes no card away.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnboundLib.Cards
{
    public abstract class CustomCard : MonoBehaviour
    {
        private void Awake()
        {
            // Every copy of the card (the template and each clone the game spawns) sets up its parts.
            var block = gameObject.GetComponent<Block>() ?? gameObject.AddComponent<Block>();
            SetupCard(gameObject.GetComponent<CardInfo>(), gameObject.GetComponent<Gun>(),
                      gameObject.GetComponent<ApplyCardStats>(), gameObject.GetComponent<CharacterStatModifiers>(), block);
        }

        protected abstract string GetTitle();
        protected abstract string GetDescription();
        protected abstract CardInfoStat[] GetStats();
        protected abstract CardInfo.Rarity GetRarity();
        protected abstract GameObject GetCardArt();
        protected abstract CardThemeColor.CardThemeColorType GetTheme();

        /// <summary>Sets the card's template stats (its Gun, CharacterStatModifiers, Block, ...).</summary>
        public virtual void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
        }

        /// <summary>Runs when a player picks the card, after the game applied its stats.</summary>
        public abstract void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats);

        /// <summary>Runs when the card is taken from a player.</summary>
        public virtual void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
        }

        public virtual string GetModName() => "Modded";

        public static void BuildCard<T>() where T : CustomCard
        {
            Unbound.Instance.StartCoroutine(AfterFrames(2, Build<T>));
        }

        private static IEnumerator AfterFrames(int frames, Action action)
        {
            for (int i = 0; i < frames; i++) yield return null;
            action();
        }

        private static void Build<T>() where T : CustomCard
        {
            var newCard = new GameObject("Card");
            newCard.transform.position = Vector3.up * 100f;
            var newCardInfo = newCard.AddComponent<CardInfo>();
            newCard.AddComponent<Gun>();
            newCard.AddComponent<ApplyCardStats>();
            newCard.AddComponent<CharacterStatModifiers>();

            // Its Awake runs SetupCard on the parts above.
            var customCard = newCard.AddComponent<T>();

            newCardInfo.cardStats = customCard.GetStats() ?? new CardInfoStat[0];
            newCardInfo.cardName = customCard.GetTitle();
            newCard.name = customCard.GetModName() + ": " + newCardInfo.cardName;
            newCardInfo.cardDestription = customCard.GetDescription();
            newCardInfo.sourceCard = newCardInfo;
            newCardInfo.rarity = customCard.GetRarity();
            newCardInfo.cardArt = customCard.GetCardArt();

            // A template, like the game's card prefabs: never updated itself, copied when spawned.
            newCard.SetActive(false);

            var cards = new List<CardInfo>(CardChoice.instance.cards ?? new CardInfo[0]);
            cards.Add(newCardInfo);
            CardChoice.instance.cards = cards.ToArray();
        }
    }
}
