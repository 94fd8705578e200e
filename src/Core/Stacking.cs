using UnityEngine;

namespace MultiverseCards.Core
{
    /// <summary>
    /// Copies of a card a player holds. Effects scale their numbers with extra copies, and the card
    /// gate caps copies, from the same count: the player's current cards, by card name.
    /// </summary>
    internal static class Stacking
    {
        /// <summary>Copies of <paramref name="title"/> among the player's held cards; 0 for no player.</summary>
        internal static int Copies(Player p, string title)
        {
            if (p == null || p.data == null || p.data.currentCards == null) return 0;
            int n = 0;
            for (int i = 0; i < p.data.currentCards.Count; i++)
            {
                CardInfo held = p.data.currentCards[i];
                if (held != null && held.cardName == title) n++;
            }
            return n;
        }

        /// <summary>The card gate's copy count for caps; the same count as Copies.</summary>
        internal static int Count(Player p, string title)
        {
            return Copies(p, title);
        }

        /// <summary>
        /// Copies beyond the first, never below 0, so a card's base numbers hold for one copy. Takes
        /// the player or any component on its object, as effects and their helpers both ask.
        /// </summary>
        internal static int Extra(Component c, string title)
        {
            Player p = c != null ? c.GetComponent<Player>() : null;
            return Mathf.Max(0, Copies(p, title) - 1);
        }

        /// <summary>base − perCopy·extra, never below <paramref name="floor"/> (1 s unless told), for cooldowns that shorten per copy.</summary>
        internal static float Reduce(float baseValue, float perCopy, int extra, float floor = 1f)
        {
            return Mathf.Max(floor, baseValue - perCopy * extra);
        }
    }
}
