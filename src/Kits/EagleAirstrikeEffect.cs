namespace MultiverseCards.Kits
{
    using MultiverseCards;
    using MultiverseCards.Core;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Debug = UnityEngine.Debug;
    using Vector2 = UnityEngine.Vector2;
    using Random = UnityEngine.Random;
    using Object = UnityEngine.Object;
    using Mathf = UnityEngine.Mathf;
    using Rect = UnityEngine.Rect;

    // Block when ready to call an Eagle airstrike. The eagle flies along the caller's aim from
    // outside the arena, and bombs drop spaced along its run. Each bomb falls in an arc that
    // drifts along the aim (never upward) and detonates where it hits terrain, else when its fuse
    // runs out, with a booster boom on the owner's machine. With a Bomb 500 a big bomb lands
    // mid-run. Pips above the head show the recharge and turn amber when the call is ready.
    public class EagleAirstrikeEffect : BlockTechnique
    {
        private static bool loggedFirst;
        internal const float BombDrift = 2f;         // drift speed along the aim while falling
        internal const float BombGravity = 25f;      // the bombs' fall gravity
        private float readyAt;

        /// <summary>
        /// Only the time is checked here; OnBlock checks separately that the player is alive.
        /// </summary>
        internal bool Ready => UnityEngine.Time.time >= readyAt;

        protected override void Awake()
        {
            base.Awake();
            All.Add(this);
        }

        // The new round starts fresh.
        internal static void ClearAll(bool rearm)
        {
            // Existing runs are always cleared. Recharges are reset only when rearm is true.
            EagleRun.ClearAll();
            if (!rearm) return;
            foreach (EagleAirstrikeEffect e in All) if (e != null) e.readyAt = 0f;
        }

        // Extra copies call in extra bombs. Shared with the Stratagem Barrage, which makes a pass
        // out of the same bombs.
        internal static int BombCount(Player p) => Mathf.Clamp(
            Plugin.EagleBombs.Value + Mathf.RoundToInt(Mathf.Max(0f, Plugin.EagleBombsPerCopy.Value) * Stacking.Extra(p, "Eagle Airstrike")), 1, 12);

        // With the Stratagem Barrage on board it is Stratagem Barrage that makes the call.
        private bool Merged => GetComponent<StratagemBarrageEffect>() != null;

        protected override void OnBlock()
        {
            if (!IsLocal || !Alive || !Ready || HellpodDrop.IsHolding(player)) return;
            // With a Stratagem Barrage present the block does nothing here; the barrage calls the
            // run itself.
            if (Merged) return;

            Vector2 aim = AimOwner();
            Vector2 origin = transform.position;
            float speed = Mathf.Max(5f, Plugin.EagleJetSpeed.Value);
            Rect a = MapBounds.Get();
            // The jet starts this far behind the caller, 4 units past the map edge opposite the
            // aim, so it flies in from off screen.
            float lead = ExitDistance(origin, -aim, a) + 4f;

            // The owner builds the plan once and sends it as text, so every machine uses the same
            // bomb points and times.
            string plan = Plan(origin, aim, lead, speed,
                GetComponent<Bomb500Effect>() != null, BombCount(player),
                Mathf.Max(0f, Plugin.EagleFirstBomb.Value));
            // Run locally and then on the others; RPCA_Eagle starts the recharge on every machine.
            RPCA_Eagle(player.playerID, origin.x, origin.y, aim.x, aim.y, lead, speed, plan, false);
            if (Util.Players.Networked) UnboundLib.NetworkingManager.RPC_Others(typeof(EagleAirstrikeEffect), nameof(RPCA_Eagle), player.playerID, origin.x, origin.y, aim.x, aim.y, lead, speed, plan, false);
        }

        // Stratagem Barrage's run for this player: the same run and bombs, started just above
        // `at`, flying faster and with extra bombs, aimed at the nearest enemy (else toward the
        // middle of the arena). It does not touch the eagle's recharge.
        internal static void OwnerBarrageRun(Player owner, Vector2 at)
        {
            if (owner == null || owner.GetComponent<EagleAirstrikeEffect>() == null) return;
            Rect a = MapBounds.Get();
            // Default heading when no enemy qualifies: a level run toward the middle of the arena.
            Vector2 aim = new Vector2(at.x < a.center.x ? 1f : -1f, 0f);
            float best = float.MaxValue;
            if (PlayerManager.instance != null)
                foreach (Player p in PlayerManager.instance.players)
                    if (p != null && p != owner && p.data != null && !p.data.dead && p.teamID != owner.teamID
                        && p.gameObject.activeInHierarchy)
                    {
                        Vector2 d = (Vector2)p.transform.position - at;
                        // Enemies within 0.5 units of the start point are ignored, so the heading
                        // never comes from an almost zero vector.
                        if (d.sqrMagnitude < best && d.sqrMagnitude > 0.25f) { best = d.sqrMagnitude; aim = d.normalized; }
                    }
            Vector2 origin = at + Vector2.up * 1.2f;
            float speed = Mathf.Max(5f, Plugin.EagleJetSpeed.Value) * Mathf.Max(1f, Plugin.BarrageJetSpeed.Value);
            float lead = ExitDistance(origin, -aim, a) + 4f;
            // Extra bombs on top of the eagle's own count.
            int n = Mathf.Clamp(BombCount(owner) + Mathf.Max(0, Plugin.BarrageExtraBombs.Value), 1, 12);
            string plan = Plan(origin, aim, lead, speed,
                owner.GetComponent<Bomb500Effect>() != null, n,
                Mathf.Max(0f, Plugin.BarrageFirstBomb.Value));
            StratagemBarrageEffect.LogFirst(n);
            RPCA_Eagle(owner.playerID, origin.x, origin.y, aim.x, aim.y, lead, speed, plan, true);
            if (Util.Players.Networked) UnboundLib.NetworkingManager.RPC_Others(typeof(EagleAirstrikeEffect), nameof(RPCA_Eagle), owner.playerID, origin.x, origin.y, aim.x, aim.y, lead, speed, plan, true);
        }

        // "dropX,dropY,hitX,hitY,tDrop,tFall" per bomb, with a trailing ",1" for the big bomb.
        // Drop points off the map are skipped. `first` is how far along the run the first bomb falls.
        private static string Plan(Vector2 origin, Vector2 ownerAim, float lead, float speed, bool bigBomb, int n, float first)
        {
            // Kept within 1–12 so Parse's limit of 13 entries can still hold the big bomb.
            n = Mathf.Clamp(n, 1, 12);
            float spacing = Mathf.Max(0.5f, Plugin.EagleSpacing.Value);
            float bombFuse = Mathf.Max(0.05f, Plugin.EagleFuse.Value);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            void Add(Vector2 drop, Vector2 hit, float tDrop, float tFall, bool big)
            {
                sb.Append(F(drop.x)).Append(',').Append(F(drop.y)).Append(',').Append(F(hit.x)).Append(',').Append(F(hit.y)).Append(',')
                  .Append(F(tDrop)).Append(',').Append(F(tFall)).Append(big ? ",1;" : ";");
            }
            for (int i = 0; i < n; i++)
            {
                float d = first + spacing * i;
                Vector2 drop = origin + ownerAim * d;
                // A drop point more than 0.3 inside the edge test is skipped. The bomb is left
                // out, and the indexes of later bombs stay the same.
                if (!MapBounds.Contains(drop, -0.3f)) continue;
                Vector2 hit = Fall(drop, ownerAim, bombFuse, out float tFall);
                // The bomb drops when the jet reaches it: (lead + d) / speed. With lead 10, d 2
                // and speed 12 that is 1.0 s.
                Add(drop, hit, (lead + d) / speed, tFall, false);
            }
            // The big bomb lands mid-run, or at the first drop point when mid-run is off the map.
            if (bigBomb)
            {
                // The big bomb has its own fuse.
                float fuse = Mathf.Max(0.05f, Plugin.BigBombFuse.Value);
                // The middle of the spacing positions. With n 4, first 1 and spacing 2 this gives
                // 1 + 2·1.5 = 4.
                float d = first + spacing * ((n - 1) * 0.5f);  // mid-run
                Vector2 drop = origin + ownerAim * d;
                if (!MapBounds.Contains(drop, -0.3f)) { d = first; drop = origin + ownerAim * d; }
                // If the fallback point is off the map as well, no big bomb is added.
                if (MapBounds.Contains(drop, -0.3f))
                {
                    float tArrive = (lead + d) / speed;
                    Vector2 hit = Fall(drop, ownerAim, fuse, out float tFall);
                    Add(drop, hit, tArrive, tFall, true);
                }
            }
            return sb.ToString();
        }

        // Trace one bomb's drop→fuse arc and return its detonation point: the first terrain the
        // arc crosses, else where the fuse runs out — and `tFall`, how far into the fuse it ran
        // before hitting (the full fuse when it didn't).
        private static Vector2 Fall(Vector2 drop, Vector2 ownerAim, float fuse, out float tFall)
        {
            Vector2 hit = drop;
            tFall = 0f;
            // Dropped inside terrain it detonates right there.
            if (Technique.OverlapsTerrain(drop, 0.08f)) return hit;
            Vector2 prev = drop;
            // The arc is sampled as 8 straight pieces, so terrain thinner than a piece's gap can
            // be missed.
            const int steps = 8;
            for (int s = 1; s <= steps; s++)
            {
                float t = fuse * s / steps;
                Vector2 pos = BombPos(drop, ownerAim, t);
                Vector2 seg = pos - prev;
                float len = seg.magnitude;
                if (len > 1e-5f && Technique.CastTerrainHit(prev, seg / len, len, out Vector2 p, out Vector2 n))
                {
                    // The hit point is pushed 0.1 out along the surface normal, so the blast is
                    // not placed inside terrain.
                    hit = p + (n.sqrMagnitude > 0.01f ? n.normalized : -seg / len) * 0.1f;
                    // The fraction of the piece travelled is added: a hit halfway along piece 3 of
                    // 8 with fuse 2 gives 2·2.5/8 = 0.625 s.
                    tFall = fuse * ((s - 1) + Mathf.Clamp01(Vector2.Distance(prev, p) / len)) / steps;
                    return hit;
                }
                prev = pos;
            }
            hit = prev;
            tFall = fuse;
            return hit;
        }

        /// <summary>
        /// The round-trip format with invariant culture, so every machine reads back the same float
        /// whatever its locale.
        /// </summary>
        private static string F(float v) => v.ToString("R", CultureInfo.InvariantCulture);

        // A bomb's position t seconds after its drop.
        internal static Vector2 BombPos(Vector2 drop, Vector2 ownerAim, float t)
        {
            // It drifts along the caller's aim, but never upward.
            Vector2 side = new Vector2(ownerAim.x, Mathf.Min(0f, ownerAim.y)) * BombDrift;
            // With drift 2 and gravity 25, a level aim (1,0) after 0.4 s gives (0.8, −2.0).
            return drop + side * t + Vector2.down * (0.5f * BombGravity * t * t);
        }

        // Distance from p to the map rectangle along dir, at most 80.
        internal static float ExitDistance(Vector2 p, Vector2 dir, Rect r)
        {
            // Starts at, and is held to, 80, covering a zero direction or a point already outside
            // the map (which gives 0).
            float t = 80f;
            if (dir.x > 0.0001f) t = Mathf.Min(t, (r.xMax - p.x) / dir.x);
            else if (dir.x < -0.0001f) t = Mathf.Min(t, (r.xMin - p.x) / dir.x);
            if (dir.y > 0.0001f) t = Mathf.Min(t, (r.yMax - p.y) / dir.y);
            else if (dir.y < -0.0001f) t = Mathf.Min(t, (r.yMin - p.y) / dir.y);
            return Mathf.Clamp(t, 0f, 80f);
        }

        // Plan string → bombs (origin/direction are supplied by the run itself, not the plan).
        internal struct Bomb
        {
            public Vector2 Drop, Hit;
            public float TDrop, TFall;
            public bool Big;
        }

        internal static List<Bomb> Parse(string plan)
        {
            List<Bomb> list = new List<Bomb>();
            if (string.IsNullOrEmpty(plan)) return list;
            foreach (string item in plan.Split(';'))
            {
                // The plan ends with ';', so the last item is empty.
                if (item.Length == 0) continue;
                string[] f = item.Split(',');
                if (f.Length < 6) continue;
                float[] v = new float[6];
                bool ok = true;
                // Invalid entries are dropped one by one; the rest of the plan is still used.
                for (int i = 0; i < 6 && ok; i++) ok = float.TryParse(f[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
                if (!ok) continue;
                list.Add(new Bomb
                {
                    Drop = new Vector2(v[0], v[1]), Hit = new Vector2(v[2], v[3]),
                    TDrop = v[4], TFall = v[5], Big = f.Length >= 7 && f[6].Trim() == "1"
                });
                // 12 normal bombs plus one big bomb is the most Plan produces. This limit also
                // bounds bad input.
                if (list.Count >= 13) break;
            }
            return list;
        }

        // ---- RPCs ----

        [UnboundLib.Networking.UnboundRPC]
        public static void RPCA_Eagle(int playerID, float ox, float oy, float ax, float ay, float lead, float speed, string plan, bool barrage)
        {
            Player p = Util.Players.ById(playerID);
            if (p == null) return;
            // An ordinary call re-arms the recharge here, on every machine — a barrage run doesn't.
            EagleAirstrikeEffect eff = p.GetComponent<EagleAirstrikeEffect>();
            // Ready is set false here, so the pips play the amber ring when the recharge ends.
            if (eff != null && !barrage) { eff.readyAt = UnityEngine.Time.time + Mathf.Max(0.5f, Plugin.EagleCooldown.Value); eff.wasReady = false; }
            List<Bomb> bombs = Parse(plan);
            // A barrage run plays a quieter call and shows no arrows.
            if (barrage) Util.Sfx.Play("stratagem", 0.5f, 1.35f);
            else
            {
                Util.Sfx.Play("stratagem", 0.8f, 1.1f);
                StratagemArrows.Show(p);
            }
            // The direction is normalized again because the aim comes over the network. The last
            // argument decides which machine does the damage.
            EagleRun.Spawn(p, new Vector2(ox, oy), new Vector2(ax, ay).normalized, lead, Mathf.Max(5f, speed), bombs, Util.Players.IsLocal(p.data));
            if (!loggedFirst) { loggedFirst = true; Plugin.Log?.LogInfo($"Eagle Airstrike: first run ({bombs.Count} bombs, owner here: {Util.Players.IsLocal(p.data)})."); }
        }

        // One booster boom per bomb, run on the owner's machine.
        internal static void OwnerBlast(Player owner, Vector2 at)
        {
            if (PlayerManager.instance == null) return;
            float r = Mathf.Max(0.3f, Plugin.EagleRadius.Value);
            foreach (Player p in PlayerManager.instance.players)
            {
                // Teammates and the owner are not excluded, so a bomb can hit the caller's own
                // side.
                if (p == null || p.data == null || p.data.dead || !p.gameObject.activeInHierarchy) continue;
                Vector2 to = (Vector2)p.transform.position - at;
                float dist = to.magnitude;
                if (dist > r + Util.Players.Radius(p) * 0.5f) continue;
                float falloff = Mathf.Lerp(1f, 0.5f, Mathf.Clamp01(dist / r));
                Vector2 dir = (dist > 0.05f ? to / dist : Vector2.up) + Vector2.up * 0.35f;
                // Damage is full at any distance in range; only knockback gets the falloff, down
                // to 50% at the edge.
                Technique.HitAnyone(p, owner, dir, Plugin.EagleDamage.Value, Plugin.EagleKnockback.Value * falloff, 0.4f);
            }
        }

        // ---- per-instance feedback (pips above the head) ----

        private readonly List<UnityEngine.SpriteRenderer> pips = new List<UnityEngine.SpriteRenderer>();
        internal static readonly UnityEngine.Color Amber = new UnityEngine.Color(1f, 0.72f, 0.2f, 1f);
        private bool wasReady = true;
        private static readonly List<EagleAirstrikeEffect> All = new List<EagleAirstrikeEffect>();

        private void Update()
        {
            if (data == null) return;
            bool show = data.isPlaying && BodyVisibility.Visible(player) && !Merged;
            int n = BombCount(player);   // one pip per bomb
            // The pips are rebuilt when the bomb count changes, such as after picking up a copy.
            if (show && pips.Count != n)
            {
                foreach (UnityEngine.SpriteRenderer s in pips) if (s != null) Object.Destroy(s.gameObject);
                pips.Clear();
                for (int i = 0; i < n; i++) pips.Add(Fx.MakeSprite("MV_EaglePip", Util.Visuals.DotSprite, UnityEngine.Color.white, 27));
            }
            if (pips.Count == 0) return;
            foreach (UnityEngine.SpriteRenderer pip in pips) if (pip != null) pip.enabled = show;
            if (!show) return;

            float cd = Mathf.Max(0.5f, Plugin.EagleCooldown.Value);
            bool ready = Ready;
            // The share of the recharge done: cooldown 10 with 4 s left gives 0.6.
            float charge = ready ? 1f : 1f - Mathf.Clamp01((readyAt - UnityEngine.Time.time) / cd);
            float u = Mathf.Max(0.8f, Mathf.Abs(transform.lossyScale.x));
            Vector2 head = (Vector2)transform.position + Vector2.up * (2f * u);
            if (ready && !wasReady)
            {
                wasReady = true;
                if (IsLocal) Util.Sfx.Play("stratagem", 0.25f, 1.9f);
                Fx.Ring(head, 0.2f, 1f, Amber, 0.25f);
            }
            // The small epsilon stops float error from leaving the last pip dark at a full charge.
            int lit = Mathf.FloorToInt(charge * n + 1e-3f);
            for (int i = 0; i < n; i++)
            {
                UnityEngine.SpriteRenderer pip = pips[i];
                if (pip == null) continue;
                // The pips are centred over the head, 0.17 apart.
                pip.transform.position = new UnityEngine.Vector3(head.x + (i - (n - 1) * 0.5f) * 0.17f, head.y, 0f);
                bool isLit = i < lit;
                float size = isLit ? (ready ? 0.1f * (1f + 0.15f * Mathf.Sin(UnityEngine.Time.time * 6f)) : 0.085f) : 0.06f;
                pip.transform.localScale = new UnityEngine.Vector3(size, size, 1f);
                pip.color = isLit ? (ready ? Amber : new UnityEngine.Color(1f, 0.8f, 0.45f, 0.85f)) : new UnityEngine.Color(1f, 1f, 1f, 0.22f);
            }
        }

        private void OnDisable()
        {
            foreach (UnityEngine.SpriteRenderer pip in pips) if (pip != null) pip.enabled = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            All.Remove(this);
            foreach (UnityEngine.SpriteRenderer pip in pips) if (pip != null) Object.Destroy(pip.gameObject);
        }
    }
}
