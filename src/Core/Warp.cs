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
        /// Puts the rig at <paramref name="to"/>, keeping its depth. The game's PlayerCollision
        /// sweeps the body from where it last was, which would stop a teleport at the first wall
        /// in between; as the game's own teleport does, it is told to skip that sweep.
        /// </summary>
        internal static void MoveTo(Player p, Vector2 to)
        {
            if (p == null) return;
            p.transform.position = new Vector3(to.x, to.y, p.transform.position.z);
            p.GetComponentInChildren<PlayerCollision>().IgnoreWallForFrames(2);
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
