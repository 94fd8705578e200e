// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): the cards — CardInfo (a card's
// name, text, stats and rarity; a card in play draws itself), CardInfoStat, CardThemeColor,
// ApplyCardStats (picking a card: its stats onto the player, the card into the player's hand, then the
// card's own OnAddCard), CardChoice (the offer of cards drawn at random from the pool) and
// CardInfoDisplayer (a card's face: title, description and a grid of stat rows).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CardInfo : MonoBehaviour
{
    public enum Rarity
    {
        Common,
        Uncommon,
        Rare
    }

    public string cardName = "";
    public string cardDestription = "";
    public CardInfoStat[] cardStats = new CardInfoStat[0];
    public Rarity rarity;
    public bool allowMultiple = true;
    public GameObject cardArt;
    /// <summary>On a card in play (an offered copy), the card of the pool it was drawn from.</summary>
    public CardInfo sourceCard;

    /// <summary>A card in play draws its face (the game's card face laid over it); a pool card that
    /// is never shown stays inactive.</summary>
    private void Start()
    {
        var face = GetComponentInChildren<CardInfoDisplayer>(true);
        if (face == null)
        {
            var template = Stubs.Game.CardBase;
            if (template == null) return;
            var instance = (GameObject)Instantiate(template, transform);
            instance.SetActive(true);
            face = instance.GetComponent<CardInfoDisplayer>();
        }
        if (cardArt != null)
        {
            var art = (GameObject)Instantiate(cardArt, face.artHolder);
            art.SetActive(true);
        }
        face.DrawCard(cardStats, cardName, cardDestription);
    }
}

/// <summary>One stat row of a card: the stat, its amount as written, and whether it is good for the
/// player. The plug-in always leaves simepleAmount at notAssigned, the "show amount as written" kind.</summary>
[Serializable]
public class CardInfoStat
{
    public enum SimpleAmount
    {
        notAssigned
    }

    public bool positive;
    public string amount;
    public SimpleAmount simepleAmount;
    public string stat;
}

[Serializable]
public class CardThemeColor
{
    public enum CardThemeColorType
    {
        DestructiveRed,
        FirepowerYellow,
        DefensiveBlue,
        TechWhite,
        EvilPurple,
        PoisonGreen,
        NatureBrown,
        ColdBlue,
        MagicPink
    }
}

public enum PickerType
{
    Team,
    Player
}

/// <summary>
/// Picking a card. The card carries a Gun and CharacterStatModifiers holding what it does;
/// ApplyStats multiplies (or adds) them onto the player's own.
/// </summary>
public class ApplyCardStats : MonoBehaviour
{
    private Gun myGunStats;
    private CharacterStatModifiers myPlayerStats;
    private Player playerToUpgrade;
    private bool done;

    private void Start()
    {
        myGunStats = GetComponent<Gun>();
        myPlayerStats = GetComponent<CharacterStatModifiers>();
    }

    /// <summary>
    /// Gives the card to the picker: a whole team (pickerType Team, pickerID a team id) or one
    /// player (pickerType Player, pickerID a player id). A card is picked once unless forcePick.
    /// </summary>
    public void Pick(int pickerID, bool forcePick, PickerType pickerType)
    {
        Start();
        if (done && !forcePick) return;
        done = true;
        Player[] pickers = pickerType == PickerType.Team
            ? PlayerManager.instance.GetPlayersInTeam(pickerID)
            : new[] { PlayerManager.instance.GetPlayerWithID(pickerID) };
        foreach (var p in pickers)
        {
            if (p == null) continue;
            playerToUpgrade = p;
            ApplyStats();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyStats()
    {
        done = true;
        var data = playerToUpgrade.data;
        var gun = data.weaponHandler.gun;
        var stats = data.stats;
        var health = data.healthHandler;

        if (myGunStats != null)
        {
            gun.damage *= myGunStats.damage;
            gun.attackSpeed *= myGunStats.attackSpeed;
            gun.projectileSpeed *= myGunStats.projectileSpeed;
            gun.knockback *= myGunStats.knockback;
            gun.numberOfProjectiles += myGunStats.numberOfProjectiles;
            gun.slow += myGunStats.slow;
        }
        if (myPlayerStats != null)
        {
            data.maxHealth *= myPlayerStats.health;
            data.health *= myPlayerStats.health;
            stats.sizeMultiplier *= myPlayerStats.sizeMultiplier;
            stats.movementSpeed *= myPlayerStats.movementSpeed;
            stats.jump *= myPlayerStats.jump;
            stats.lifeSteal += myPlayerStats.lifeSteal;
            stats.regen += myPlayerStats.regen;
            stats.respawns += myPlayerStats.respawns;
            health.regeneration += myPlayerStats.regen;
        }
        stats.ConfigureMassAndSize();

        var card = GetComponent<CardInfo>();
        data.currentCards.Add(card.sourceCard != null ? card.sourceCard : card);

        // What UnboundLib adds to every pick: the card's own OnAddCard.
        var custom = GetComponent<UnboundLib.Cards.CustomCard>();
        if (custom != null)
            custom.OnAddCard(playerToUpgrade, gun, gun.GetComponentInChildren<GunAmmo>(), data, health,
                playerToUpgrade.GetComponent<Gravity>(), data.block, stats);
    }
}

/// <summary>The card offer: cards drawn at random from the pool, one per place, for the picker to choose from.</summary>
public class CardChoice : MonoBehaviour
{
    public static CardChoice instance;

    /// <summary>The pool the offers are drawn from.</summary>
    public CardInfo[] cards = new CardInfo[0];
    /// <summary>Who picks: a team id (pickerType Team) or a player id (pickerType Player).</summary>
    public int pickrID = -1;
    /// <summary>Where the offered cards are laid out.</summary>
    public Transform[] children = new Transform[0];
    /// <summary>The cards of the current offer, in their places.</summary>
    public List<GameObject> spawnedCards = new List<GameObject>();

    private PickerType pickerType;
    private int picks;
    private bool picking;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>The game mode's pick: the picker (a team or a player, by id) gets an offer for each
    /// of its picks in turn; the coroutine ends with the last pick.</summary>
    public IEnumerator DoPick(int picks, int pickerID, PickerType pickerType)
    {
        this.pickerType = pickerType;
        this.picks = picks;
        pickrID = pickerID;
        picking = true;
        ReplaceCards();
        while (picking) yield return null;
    }

    /// <summary>The picker takes one of the offered cards; the offer is cleared, and a new one laid out while picks remain.</summary>
    public void Pick(GameObject pickedCard = null, bool clear = false)
    {
        if (pickedCard != null) pickedCard.GetComponent<ApplyCardStats>().Pick(pickrID, false, pickerType);
        picks--;
        if (picks > 0 && !clear)
        {
            ReplaceCards();
            return;
        }
        ClearCards();
        picking = false;
    }

    /// <summary>A new offer: a card drawn for each place, copied there and shown.</summary>
    private void ReplaceCards()
    {
        ClearCards();
        foreach (var place in children)
        {
            var drawn = GetRanomCard();
            if (drawn == null) continue;
            var card = (GameObject)Instantiate(drawn, place.position, place.rotation);
            card.GetComponent<CardInfo>().sourceCard = drawn.GetComponent<CardInfo>();
            card.SetActive(true);
            spawnedCards.Add(card);
        }
    }

    private void ClearCards()
    {
        foreach (var card in spawnedCards)
            if (card != null) Destroy(card);
        spawnedCards.Clear();
    }

    /// <summary>One card of the pool at random, weighted by rarity (common 10, uncommon 4, rare 1).</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public GameObject GetRanomCard()
    {
        float total = 0f;
        foreach (var card in cards)
            if (card != null) total += Weight(card.rarity);
        float roll = UnityEngine.Random.Range(0f, total);
        GameObject result = null;
        foreach (var card in cards)
        {
            if (card == null) continue;
            result = card.gameObject;
            roll -= Weight(card.rarity);
            if (roll <= 0f) break;
        }
        return result;
    }

    private static float Weight(CardInfo.Rarity rarity)
    {
        switch (rarity)
        {
            case CardInfo.Rarity.Common: return 10f;
            case CardInfo.Rarity.Uncommon: return 4f;
            default: return 1f;
        }
    }
}

/// <summary>A card's face: the title, the description and one row per stat (label and amount) in a grid.</summary>
public class CardInfoDisplayer : MonoBehaviour
{
    public Color negativeColor = new Color(1f, 0.35f, 0.35f, 1f);
    public Color positiveColor = new Color(0.45f, 1f, 0.45f, 1f);
    /// <summary>The stat row copied for each stat: a label text then an amount text.</summary>
    public GameObject statObject;
    public GameObject grid;
    /// <summary>A row the face keeps for a charge bar; the plug-in's cards never show it.</summary>
    public GameObject chargeObj;
    public TextMeshProUGUI effectText;
    public TextMeshProUGUI nameText;
    /// <summary>Where the card's art goes.</summary>
    public Transform artHolder;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DrawCard(CardInfoStat[] stats, string cardName, string description)
    {
        if (description != "")
        {
            effectText.text = description;
            effectText.gameObject.SetActive(true);
            effectText.transform.SetParent(grid.transform, true);
        }
        nameText.text = cardName.ToUpper();
        var layout = grid.GetComponent<GridLayoutGroup>();
        for (int i = 0; i < stats.Length; i++)
        {
            var row = (GameObject)Instantiate(statObject, grid.transform.position, grid.transform.rotation, grid.transform);
            row.SetActive(true);
            row.transform.localScale = Vector3.one;
            ((RectTransform)row.transform).sizeDelta = layout.cellSize;
            var label = row.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            var amount = row.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
            label.text = stats[i].stat;
            amount.text = stats[i].amount;
            amount.color = stats[i].positive ? positiveColor : negativeColor;
        }
    }
}
