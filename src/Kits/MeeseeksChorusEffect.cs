/*
 * On each block, for a living local player not held by HellpodDrop, fires the player's Schwifty
 * boom with extra radius and damage and opens the Meeseeks Box with extra helpers, when those
 * components are present. OwnerPopBoom runs on the owner's machine when a helper pops. It calls
 * RPCA_ChorusPop locally and sends it to the other machines, then damages and launches nearby
 * enemies with distance falloff. RPCA_ChorusPop plays the sound, spawns a SchwiftyWave and flings
 * bullets. Two static flags make the first block and the first pop each log once.
 */
namespace MultiverseCards.Kits
{
    using MultiverseCards;
    using MultiverseCards.Core;
    using Debug = UnityEngine.Debug;
    // A block technique: on every block, the Meeseeks Chorus fires the Schwifty boom with EXTRA
    // radius and damage, and opens the Meeseeks Box with extra helpers, when the player has those
    // effects.
    public class MeeseeksChorusEffect : BlockTechnique
    {
        /// <summary>
        /// Static, so the first-block message is logged once across all instances.
        /// </summary>
        private static bool loggedFirst;
        /// <summary>
        /// Static, so the first-pop message is logged once across all instances.
        /// </summary>
        private static bool loggedPop;

        protected override void OnBlock()
        {
            if (!IsLocal || !Alive || HellpodDrop.IsHolding(player)) return;

            SchwiftyEffect schwifty = GetComponent<SchwiftyEffect>();
            if (schwifty != null) schwifty.OwnerBoom(Plugin.ChorusExtraRadius.Value, Plugin.ChorusExtraDamage.Value);

            MeeseeksBoxEffect box = GetComponent<MeeseeksBoxEffect>();
            // A negative extra-helper setting is clamped to 0. openedBox is false when there is no
            // box or when OwnerOpenBox returns false.
            bool openedBox = box != null && box.OwnerOpenBox(UnityEngine.Mathf.Max(0, Plugin.ChorusExtraHelpers.Value));

            if (!loggedFirst)
            {
                loggedFirst = true;
                Plugin.Log?.LogInfo($"Meeseeks Chorus: first block (boom: {schwifty != null}, box opened: {openedBox}).");
            }
        }

        // A Meeseeks helper the owner made popped: a booster boom off its body — enemies near it get
        // damaged and flung away. Run on the owner's machine; the visual is spread to the others.
        internal static void OwnerPopBoom(Player owner, UnityEngine.Vector2 at)
        {
            if (owner == null) return;
            float radius = UnityEngine.Mathf.Max(0.5f, Plugin.ChorusPopRadius.Value);
            // The visual runs here directly and is sent to the other machines, so each machine
            // plays it.
            RPCA_ChorusPop(owner.playerID, at.x, at.y, radius);
            if (Util.Players.Networked) UnboundLib.NetworkingManager.RPC_Others(typeof(MeeseeksChorusEffect), nameof(RPCA_ChorusPop), owner.playerID, at.x, at.y, radius);

            if (PlayerManager.instance == null) return;
            int hits = 0;
            foreach (Player p in PlayerManager.instance.players)
            {
                // The owner, teammates and dead players are skipped.
                if (p == null || p == owner || p.data == null || p.data.dead || p.teamID == owner.teamID) continue;
                if (!p.gameObject.activeInHierarchy) continue;
                UnityEngine.Vector2 to = (UnityEngine.Vector2)p.transform.position - at;
                float dist = to.magnitude;
                // Reach is widened by half the target's radius; with radius 3 and player radius 1,
                // targets up to 3.5 away are hit.
                if (dist > radius + Util.Players.Radius(p) * 0.5f) continue;
                hits++;
                // Falloff goes from 1 at the centre to 0.6 at the radius; dist 1.5 with radius 3
                // gives 0.8, and the extra margin stays at 0.6.
                float falloff = UnityEngine.Mathf.Lerp(1f, 0.6f, UnityEngine.Mathf.Clamp01(dist / radius));
                // Points away from the pop with an upward bias of 0.4. At 0.05 or closer it is
                // (0,1.4), which normalises to straight up.
                UnityEngine.Vector2 dir = ((dist > 0.05f ? to / dist : UnityEngine.Vector2.up) + UnityEngine.Vector2.up * 0.4f).normalized;
                // Knockback is 0 here; the push comes from Launch.Send below.
                Technique.HitAnyone(p, owner, dir, UnityEngine.Mathf.Max(0f, Plugin.ChorusPopDamage.Value) * falloff, 0f, 0.3f);
                Launch.Send(p, dir * UnityEngine.Mathf.Max(0f, Plugin.ChorusPopLaunch.Value) * falloff, 0.4f);
            }
            if (!loggedPop)
            {
                loggedPop = true;
                Plugin.Log?.LogInfo($"Meeseeks Chorus: first helper boom at {at} ({hits} enemies hit).");
            }
        }

        [UnboundLib.Networking.UnboundRPC]
        public static void RPCA_ChorusPop(int ownerID, float x, float y, float radius)
        {
            Player owner = Util.Players.ById(ownerID);
            UnityEngine.Vector2 at = new UnityEngine.Vector2(x, y);
            // The received radius is clamped to at least 0.5 again, whatever the sender passed.
            float r = UnityEngine.Mathf.Max(0.5f, radius);
            Util.Sfx.Play("schwifty", 0.45f, UnityEngine.Random.Range(1.25f, 1.45f));
            UnityEngine.GameObject wave = new UnityEngine.GameObject("MV_ChorusWave");
            wave.transform.position = new UnityEngine.Vector3(at.x, at.y, 0f);
            wave.AddComponent<SchwiftyWave>().Init(r);
            SchwiftyEffect.FlingBullets(owner, at, r);
        }
    }
}
