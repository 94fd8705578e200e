using Photon.Pun;
using UnityEngine;

namespace MultiverseCards.Util
{
    /// <summary>
    /// Player look-ups the effects share. RPCs carry a playerID rather than an object, and each
    /// effect must know which machine runs a player, so these answers live in one place.
    /// </summary>
    internal static class Players
    {
        /// <summary>The player with that playerID, or null when none is in the match (left, or not spawned yet).</summary>
        internal static Player ById(int id)
        {
            PlayerManager pm = PlayerManager.instance;
            if (pm == null || pm.players == null) return null;
            for (int i = 0; i < pm.players.Count; i++)
            {
                Player p = pm.players[i];
                if (p != null && p.playerID == id) return p;
            }
            return null;
        }

        /// <summary>
        /// True on the machine whose PhotonView owns this player: owner-only work (aim, damage,
        /// launches) runs there once. Offline every view is mine, so every player is local.
        /// </summary>
        internal static bool IsLocal(CharacterData data)
        {
            return data != null && data.view != null && data.view.IsMine;
        }

        /// <summary>
        /// False exactly when UnboundLib would run an RPC on this machine only (offline, or not in a
        /// room): callers run the RPC body themselves first, so sending it then would run it twice.
        /// </summary>
        internal static bool Networked
        {
            get { return !PhotonNetwork.OfflineMode && PhotonNetwork.InRoom; }
        }

        /// <summary>The body's radius in world units: the player's circle collider, grown with the player's size.</summary>
        internal static float Radius(Player p)
        {
            if (p == null) return 0f;
            CircleCollider2D body = p.GetComponent<CircleCollider2D>();
            return body.radius * Mathf.Abs(p.transform.lossyScale.x);
        }
    }
}
