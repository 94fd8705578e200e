using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace MultiverseCards.Core
{
    /// <summary>
    /// Moves a player's rig outright, for effects that teleport (Portal Gun, Rewind, Hellpod).
    /// Run on every client alike, since each client moves its own copy of the rig.
    /// </summary>
    internal static class Warp
    {
        /// <summary>PlayerVelocity's velocity field, reached by reflection as Launch reaches it.</summary>
        private static readonly FieldInfo VelocityField = AccessTools.Field(typeof(PlayerVelocity), "velocity");

        /// <summary>
        /// Puts the rig at <paramref name="to"/>, keeping its depth: the body moves with its
        /// transform, so setting it is the whole teleport.
        /// </summary>
        internal static void MoveTo(Player p, Vector2 to)
        {
            if (p == null) return;
            p.transform.position = new Vector3(to.x, to.y, p.transform.position.z);
        }

        /// <summary>Multiplies the rig's velocity; 0 stops it, so momentum from before a warp does not carry over.</summary>
        internal static void ScaleVelocity(Player p, float factor)
        {
            if (p == null || p.data == null || p.data.playerVel == null) return;
            Vector2 v = (Vector2)VelocityField.GetValue(p.data.playerVel);
            VelocityField.SetValue(p.data.playerVel, v * factor);
        }
    }
}
