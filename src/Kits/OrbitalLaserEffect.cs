using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnboundLib;
using UnityEngine;

namespace MultiverseCards.Kits
{
    // Carries the laser's command across the network.
    //
    // The plan is computed once, by the firing player, and then travels as a string. That
    // is what keeps every client drawing *the same beam*: the march reads the map, and two
    // maps can differ. For the same reason the step is sent rather than read from config:
    // two computers can carry different settings.
    public class OrbitalLaserEffect : MonoBehaviour
    {
        // ------------------------------------------------------------------ the plan

        internal struct Point
        {
            public Vector2 At;
            public bool Ground;   // this point lands on terrain, rather than ending below the map
        }

        // ------------------------------------------------------------------ spawning

        // From the landing point, the beam marches toward the nearest enemy, then swings
        // back and forth around them, turning at the map's edges. One point is recorded for
        // every step of the beam's lifetime.
        internal static void OwnerStart(Player owner, Vector2 impact)
        {
            if (owner == null) return;
            float seconds = Mathf.Max(0.3f, Plugin.LaserSeconds.Value);
            float step = Mathf.Clamp(Plugin.LaserStep.Value, 0.05f, 1f);
            // One point per step, capped at 120. For example, 3 s at a 0.25 step gives 12 steps.
            int n = Mathf.Clamp(Mathf.CeilToInt(seconds / step), 1, 120);
            // Speed is the distance moved per step, so the sweep's pace in units per second does
            // not depend on the step.
            float speed = Mathf.Max(0f, Plugin.LaserSpeed.Value) * step;

            var bounds = MapBounds.Get();
            // The beam keeps 0.8 units clear of each side wall.
            float leftEdge = bounds.xMin + 0.8f;
            float rightEdge = bounds.xMax - 0.8f;

            // Run toward the nearest living enemy; with none, run toward the farther side.
            Player target = null;
            float nearest = float.MaxValue;
            if (PlayerManager.instance != null)
            {
                foreach (var player in PlayerManager.instance.players)
                {
                    if (player == null || player == owner) continue;
                    if (player.data == null || player.data.dead) continue;
                    if (player.teamID == owner.teamID) continue;
                    if (!player.gameObject.activeInHierarchy) continue;

                    float d = Vector2.Distance(player.transform.position, impact);
                    if (d < nearest) { nearest = d; target = player; }
                }
            }

            float x = Mathf.Clamp(impact.x, leftEdge, rightEdge);

            // If nobody else is alive, sweep toward whichever wall is farther away, for the
            // beam's full run.
            float tx = target != null
                ? target.transform.position.x
                : x + (x < bounds.center.x ? 1f : -1f) * speed * n;
            tx = Mathf.Clamp(tx, leftEdge, rightEdge);
            int direction = tx >= x ? 1 : -1;

            bool reachedTarget = false;
            var sb = new StringBuilder();
            // The starting point is recorded first, so a plan holds n + 1 points.
            Append(sb, x, bounds);
            for (int part = 1; part <= n; part++)
            {
                if (!reachedTarget)
                {
                    // The last step lands exactly on the target instead of overshooting by up to
                    // one step.
                    if (Mathf.Abs(tx - x) <= speed)
                    {
                        x = tx;
                        reachedTarget = true;
                    }
                    else
                    {
                        x += direction * speed;
                    }
                }
                else
                {
                    x += direction * speed;
                    // Swing up to 2.5 units past the target before coming back.
                    if (x > tx + 2.5f) direction = -1;
                    else if (x < tx - 2.5f) direction = 1;
                }
                // The edges win over the swing: at a wall the beam turns back inward.
                if (x < leftEdge) { x = leftEdge; direction = 1; }
                if (x > rightEdge) { x = rightEdge; direction = -1; }
                Append(sb, x, bounds);
            }

            string plan = sb.ToString();
            // Runs locally as well as being sent, so the firing client builds its beam from the
            // same string everyone else receives.
            RPCA_OrbitalLaser(owner.playerID, step, plan);
            if (Players.Networked)
                NetworkingManager.RPC_Others(typeof(OrbitalLaserEffect), nameof(RPCA_OrbitalLaser),
                    owner.playerID, step, plan);
        }

        // One point: the column x, the first terrain below the top of the map (or just
        // below the map when there is none), and whether terrain was hit.
        private static void Append(StringBuilder sb, float x, Rect bounds)
        {
            float top = bounds.yMax + 1f;
            float y = bounds.yMin - 1f;
            Vector2 hit, normal;
            bool ground = Technique.CastTerrainHit(new Vector2(x, top), Vector2.down, top - y, out hit, out normal);
            if (ground) y = hit.y;
            // The "R" format writes a float so that it parses back to the same value, and the
            // invariant culture keeps the decimal separator a dot on every client.
            sb.Append(x.ToString("R", CultureInfo.InvariantCulture)).Append(',')
                .Append(y.ToString("R", CultureInfo.InvariantCulture))
                .Append(ground ? ",1;" : ",0;");
        }

        internal static List<Point> Parse(string plan)
        {
            var points = new List<Point>();
            if (string.IsNullOrEmpty(plan)) return points;

            foreach (var entry in plan.Split(';'))
            {
                if (entry.Length == 0) continue;
                var fields = entry.Split(',');
                // Malformed entries are skipped, not rejected, so a damaged entry costs one point
                // rather than the whole beam.
                if (fields.Length < 3) continue;
                float px, py;
                if (!float.TryParse(fields[0], NumberStyles.Float, CultureInfo.InvariantCulture, out px)) continue;
                if (!float.TryParse(fields[1], NumberStyles.Float, CultureInfo.InvariantCulture, out py)) continue;

                points.Add(new Point { At = new Vector2(px, py), Ground = fields[2].Trim() == "1" });

                // The loop stops once the list reaches 122 points, one more than the largest plan
                // OwnerStart builds, so the size of a received plan stays bounded.
                if (points.Count > 121) break;
            }
            return points;
        }

        // ------------------------------------------------------------------ RPC

        private static bool loggedFirst;

        // Every client builds its own beam from this — see OrbitalLaserBeam. The step and
        // plan have to reach everyone in one message, because a client that learned of the
        // beam without them could only guess at the same config value and the same march.
        [UnboundLib.Networking.UnboundRPC]
        public static void RPCA_OrbitalLaser(int ownerID, float step, string plan)
        {
            Player owner = Players.ById(ownerID);
            if (owner == null) return;

            var points = Parse(plan);
            // A beam needs at least two points to sweep between.
            if (points.Count < 2) return;

            // The step is clamped again on receipt to the same range OwnerStart uses.
            OrbitalLaserBeam.Spawn(owner, Mathf.Clamp(step, 0.05f, 1f), points, Players.IsLocal(owner.data));

            if (!loggedFirst)
            {
                loggedFirst = true;
                Plugin.Log?.LogInfo($"Orbital Laser: first sweep ({points.Count} points, owner here: {Players.IsLocal(owner.data)}).");
            }
        }
    }
}
