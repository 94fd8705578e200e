using System;
using HarmonyLib;
using UnityEngine;
using UnboundLib;
using UnboundLib.Networking;
using MultiverseCards.Util;

namespace MultiverseCards.Core
{
    /// <summary>
    /// Sends a player flying.
    ///
    /// Drives the stock movement component directly — the velocity field of
    /// PlayerVelocity is set, and <c>healthHandler.flyingFor</c> is extended to
    /// at least the duration given.
    /// </summary>
    public static class Launch
    {
        /// <summary>PlayerVelocity's velocity field, reached by reflection.</summary>
        static readonly System.Reflection.FieldInfo VelocityField =
            AccessTools.Field(typeof(PlayerVelocity), "velocity");

        /// <summary>velocity in screen pixels per second, flying in seconds.</summary>
        internal static void Send(Player target, Vector2 velocity, float flying = 0.5f)
        {
            // Only living targets are launched; the dead check repeats on every receiving client.
            if (target == null || target.data == null || target.data.dead) return;
            // Applied here and sent to the other clients; only the target's own
            // client acts on it.
            RPCA_Launch(target.playerID, velocity.x, velocity.y, flying);
            // The RPC goes to others only, because the local call above already handled this
            // client.
            if (Players.Networked)
                NetworkingManager.RPC_Others(typeof(Launch), nameof(RPCA_Launch),
                                             target.playerID, velocity.x, velocity.y, flying);
        }

        [UnboundRPC]
        public static void RPCA_Launch(int playerID, float vx, float vy, float flying)
        {
            Player target = Players.ById(playerID);
            // Only the client that owns the target applies the launch, so velocity is changed once
            // and by that client's own physics.
            if (target == null || target.data == null || target.data.dead
                || !Players.IsLocal(target.data))
            {
                return;
            }

            // A currently blocking target takes none of the movement.
            if (target.data.block != null && target.data.block.IsBlocking())
            {
                return;
            }

            try
            {
                if (VelocityField != null && target.data.playerVel != null)
                {
                    // The launch replaces the current velocity, keeping a small
                    // share of whatever already ran along the launch direction.
                    Vector2 v = (Vector2)VelocityField.GetValue(target.data.playerVel);
                    Vector2 lift = new Vector2(vx, vy);
                    // A near-zero launch leaves velocity and flying time unchanged, because the
                    // return happens before either is written.
                    if (lift.sqrMagnitude < 0.0001f) return;
                    // Only forward motion carries over, capped at 10. For example, running at 15
                    // along the launch adds 10; moving against it adds nothing.
                    float along = Mathf.Max(0f, Vector2.Dot(v, lift.normalized));
                    VelocityField.SetValue(target.data.playerVel,
                        lift + lift.normalized * Mathf.Min(along, 10f));
                }
                if (target.data.healthHandler != null)
                {
                    // The flying time is only ever extended, never shortened, by an overlapping
                    // launch.
                    target.data.healthHandler.flyingFor =
                        Mathf.Max(target.data.healthHandler.flyingFor, flying);
                }
            }
            catch (Exception e)
            {
                Plugin.Log?.LogWarning("Launch failed: " + e.Message);
            }
        }
    }
}
