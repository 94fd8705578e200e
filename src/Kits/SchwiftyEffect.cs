using UnityEngine;
using UnboundLib;
using UnboundLib.Networking;

namespace MultiverseCards.Kits
{
    // Get Schwifty: on block it blows out a damaging, knockback wave and swats nearby enemy
    // bullets aside. Chorus (MeeseeksChorusEffect) can amplify the wave.
    public class SchwiftyEffect : Core.BlockTechnique
    {
        internal static readonly Color Pink = new Color(1f, 0.4f, 0.8f, 1f);

        protected override void OnBlock()
        {
            if (!IsLocal || !Alive) return;
            // With Chorus, the wave is left to it -- don't double up with the plain blast.
            if (GetComponent<MeeseeksChorusEffect>() != null) return;
            OwnerBoom(0f, 0f);
        }

        internal float Radius => Mathf.Max(0.5f, Plugin.SchwiftyRadius.Value + Plugin.SchwiftyRadiusPerCopy.Value * Core.Stacking.Extra(player, "Get Schwifty"));
        /// <summary>
        /// Damage scales with the total copy count, while Radius adds only per extra copy.
        /// </summary>
        internal float Damage => Mathf.Max(0f, Plugin.SchwiftyDamage.Value) * Core.Stacking.Copies(player, "Get Schwifty");

        // The wave, damaging + knockback foes in a radius of the owner. `extraRadius`/`extraDamage` let
        // Chorus (Meeseeks) amplify it.
        internal void OwnerBoom(float extraRadius, float extraDamage)
        {
            if (!IsLocal || !Alive) return;
            Vector2 c = transform.position;
            float R = Radius + Mathf.Max(0f, extraRadius);
            float dmg = Damage + Mathf.Max(0f, extraDamage);
            {
                if (PlayerManager.instance != null)
                    foreach (Player p in PlayerManager.instance.players)
                    {
                        if (!IsEnemy(p)) continue;
                        Vector2 d = (Vector2)p.transform.position - c;
                        float dist = d.magnitude;
                        // Adding the target's radius lets a blast reach a body whose centre is
                        // just outside R.
                        if (dist > R + MultiverseCards.Util.Players.Radius(p)) continue;
                        // Damage is the same at any distance; knockback fades toward the edge.
                        float keep = Mathf.Lerp(1f, Mathf.Clamp01(Plugin.SchwiftyEdgeKnockback.Value), Mathf.Clamp01(dist / R));
                        // A small upward bias lifts targets; an exact overlap falls back to
                        // straight up.
                        Vector2 dir = (dist > 0.01f ? d / dist : Vector2.up) + Vector2.up * 0.25f;
                        // Damage and knockback run only on the owner; peers get just the visuals
                        // and the bullet fling through the RPC.
                        HitPlayer(p, dir, dmg, Plugin.SchwiftyKnockback.Value * keep, 0.4f);
                    }
            }
            RPCA_Schwifty(player.playerID, c.x, c.y, R);
            if (MultiverseCards.Util.Players.Networked)
                NetworkingManager.RPC_Others(typeof(SchwiftyEffect), nameof(RPCA_Schwifty), player.playerID, c.x, c.y, R);
        }

        [UnboundRPC]
        public static void RPCA_Schwifty(int playerID, float x, float y, float radius)
        {
            Player owner = MultiverseCards.Util.Players.ById(playerID);
            Vector2 c = new Vector2(x, y);
            float R = Mathf.Max(0.5f, radius);
            MultiverseCards.Util.Sfx.Play("schwifty", 1f, 1f);
            // Runs on every peer, so every screen jolts.
            GamefeelManager.GameFeel(Vector2.up * 0.8f);                 // the whole screen jolts
            var go = new GameObject("MV_SchwiftyWave");
            go.transform.position = new Vector3(c.x, c.y, 0f);
            var wave = go.AddComponent<SchwiftyWave>();
            wave.Init(R);
            // Every peer moves the bullets it holds, using the same centre and radius.
            FlingBullets(owner, c, R);
        }

        // Knock nearby live bullets away from `c` at their existing speed, at least 20.
        // With an owner, only that owner's enemies' bullets are swatted; a null owner swats all.
        internal static void FlingBullets(Player owner, Vector2 c, float R)
        {
            foreach (var b in MultiverseCards.Core.Bullets.All())
            {
                if (b.Move == null) continue;
                if (owner != null && !MultiverseCards.Core.Bullets.IsEnemyOf(b, owner)) continue;   // can't swat a friendly bullet
                Vector2 d = (Vector2)b.Go.transform.position - c;
                if (d.magnitude > R) continue;
                // A bullet at the exact centre has no direction to push along and is left alone.
                if (d.sqrMagnitude < 0.0001f) continue;
                float speed = Mathf.Max(((Vector2)b.Move.velocity).magnitude, 20f);
                Vector2 v = d.normalized * speed;
                // z is kept as it was; only the planar direction and speed change.
                b.Move.velocity = new Vector3(v.x, v.y, b.Move.velocity.z);
            }
        }
    }

    // The Schwifty wave: a flash, three expanding rings, and a shower of pink/gold star sparkles.
    public class SchwiftyWave : MonoBehaviour
    {
        private float radius, age;
        private int ringsFired;

        internal void Init(float r)
        {
            radius = r;
            Vector2 c = transform.position;
            // The pop: a flash at the blast point.
            MultiverseCards.Core.Fx.Flash(c, 3f, new Color(1f, 0.6f, 0.9f, 0.8f), 0.18f);
            // A shower of star sparkles.
            for (int i = 0; i < 10; i++)
            {
                float a = (i / 10f + Random.Range(-0.03f, 0.03f)) * Mathf.PI * 2f;
                Vector2 drift = new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * Random.Range(radius * 1.2f, radius * 1.9f);
                Color col = i % 2 == 0 ? SchwiftyEffect.Pink : new Color(1f, 0.85f, 0.4f, 1f);
                MultiverseCards.Core.Fx.Drift(MultiverseCards.Util.Visuals.StarSprite, c, drift, Random.Range(0.45f, 0.7f), col, 0.75f, Random.Range(-240f, 240f));
            }
        }

        private void Update()
        {
            age += Time.deltaTime;
            Vector2 c = transform.position;
            // Rings fire at 0, 0.09 and 0.18 s; a long frame can fire several in one Update, and
            // the object lives only until the third.
            while (ringsFired < 3 && age >= ringsFired * 0.09f)   // three quick ripples out
            {
                // Each later ring is smaller (1, 0.88, 0.76 of 2R) and fainter.
                float r = 1f - ringsFired * 0.12f;
                MultiverseCards.Core.Fx.Ring(c, 0.6f, radius * 2f * r, new Color(1f, 0.45f, 0.85f, 0.95f - ringsFired * 0.2f), 0.4f);
                ringsFired++;
            }
            if (ringsFired >= 3) Destroy(gameObject);
        }
    }
}
