using System.Collections.Generic;
using MultiverseCards.Core;
using MultiverseCards.Terrain;
using MultiverseCards.Util;
using UnboundLib;
using UnboundLib.Networking;
using UnityEngine;

namespace MultiverseCards.Kits;

/// <summary>
/// Orbital Strike. Block while ready to throw the Beacon along your aim; it flies a gravity arc until it hits terrain,
/// leaves the arena or its fuse runs out. Where it lands the orbital blast hits — flashes, rings, sparks, smoke, a
/// scorch mark, an optional crater, and heavy damage that tapers to the rim (it damages you too). An owner holding
/// Orbital Laser, Railcannon or Stratagem Barrage also starts those from the impact point.
/// </summary>
public class OrbitalStrikeEffect : BlockTechnique
{
    private static readonly List<OrbitalStrikeEffect> All = new();
    internal static readonly Color Red = new(1f, 0.16f, 0.1f, 1f);

    private const int PipCount = 10;
    private const float TickDt = 1f / 60f;
    private const float Fuse = 2.5f;
    private float readyAt;
    private readonly List<SpriteRenderer> pips = new();
    private SpriteRenderer pipCore;
    private bool wasReady = true;

    private void OnDisable()
    {
        foreach (var p in pips) if (p != null) p.enabled = false;
        if (pipCore != null) pipCore.enabled = false;
    }

    /// <summary>
    /// readyAt starts at 0, so a new Orbital Strike is ready at once.
    /// </summary>
    internal bool Ready => Time.time >= readyAt;
    /// <summary>
    /// Stratagem Barrage owners use the barrage base cooldown instead; extra copies shorten it, and
    /// the result is never below 0.5 s, which also keeps the pip fill division safe.
    /// </summary>
    internal float Cooldown => Mathf.Max(0.5f, Stacking.Reduce(
        player != null && player.gameObject.GetComponent<StratagemBarrageEffect>() != null ? Plugin.BarrageCooldown.Value : Plugin.OrbitalCooldown.Value,
        Plugin.OrbitalCooldownPerCopy.Value, Stacking.Extra(player, "Orbital Strike"), 2f));

    protected override void Awake() { base.Awake(); All.Add(this); }

    /// <summary>Clears beacons, laser beams and rail locks; with `rearm`, every Orbital Strike is ready again.</summary>
    internal static void ClearAll(bool rearm)
    {
        OrbitalBeacon.ClearAll();
        OrbitalLaserBeam.ClearAll();
        RailcannonLock.ClearAll();
        if (!rearm) return;
        foreach (var e in All) if (e != null) e.readyAt = 0f;
    }

    protected override void OnBlock()
    {
        // Only the local owner simulates and broadcasts the throw; every client then replays the
        // same precomputed arc instead of simulating its own.
        if (!IsLocal || !Alive || !Ready || HellpodDrop.IsHolding(player)) return;
        var dir = AimOwner();
        var a = (Vector2)transform.position;
        var vel = dir * Mathf.Max(1f, Plugin.OrbitalThrowSpeed.Value);
        // Negative gravity is clamped to zero, giving a straight-line throw.
        var g = Mathf.Max(0f, Plugin.OrbitalThrowGravity.Value);
        Simulate(a, vel, g, out var land, out var flight);
        // Applied locally first and then sent to others, so the owner starts its cooldown without
        // waiting for the network.
        RPCA_Throw(player.playerID, a.x, a.y, vel.x, vel.y, land.x, land.y, flight);
        if (Players.Networked) NetworkingManager.RPC_Others(typeof(OrbitalStrikeEffect),
            nameof(RPCA_Throw), player.playerID, a.x, a.y, vel.x, vel.y, land.x, land.y, flight);
    }

    /// <summary>Simulates the throw frame by frame (gravity step + midpoint collision sweep) until the first surface
    /// along the arc OR the 2.5-second fuse ends; returns landing position and flight time. Leaving the arena ends the
    /// flight at the (clamped) escape point.</summary>
    private static void Simulate(Vector2 origin, Vector2 vel, float g, out Vector2 land, out float flight)
    {
        var b = MapBounds.Get();
        var p = origin;
        var v = vel;
        float t = 0f;
        while (t < Fuse)
        {
            var nextV = v + Vector2.down * g * TickDt;
            // Averaging the velocity at the start and end of the frame moves along the exact
            // parabola for constant gravity.
            var next = p + (v + nextV) * 0.5f * TickDt;    // parabola midpoint over the frame
            var d = next - p;
            float step = d.magnitude;
            // A near-zero step skips the cast so the direction never divides by zero.
            if (step > 1e-5f && Technique.CastTerrainHit(p, d / step, step, out var hitPoint, out var n))
            {
                // the contact point, pushed slightly out along the surface normal (or back along the travel direction)
                land = hitPoint + (n.sqrMagnitude > 0.01f ? n.normalized : -d / step) * 0.12f;
                // flight ends at the hit's fraction along this frame
                flight = t + TickDt * Mathf.Clamp01(Vector2.Distance(p, hitPoint) / step);
                return;
            }
            p = next;
            v = nextV;
            t += TickDt;
            // The top edge is not checked, so a high throw may leave the top and fall back in.
            if (p.y < b.yMin - 0.5f || p.x < b.xMin - 0.5f || p.x > b.xMax + 0.5f)
            {
                land = MapBounds.Clamp(p, 0.4f);
                flight = t;                                        // escaped: charge what was simulated
                return;
            }
        }
        // fuse expiry: the full fuse
        land = MapBounds.Clamp(p, 0.4f);
        flight = Fuse;
    }

    [UnboundRPC]
    public static void RPCA_Throw(int playerID, float ox, float oy, float vx, float vy, float lx, float ly, float flight)
    {
        var thrower = Players.ById(playerID);
        if (thrower == null) return;
        var strike = thrower.GetComponent<OrbitalStrikeEffect>();
        // Every client sets the cooldown from its own clock and its own Cooldown, so the pips
        // agree only as far as the settings and stacks do.
        if (strike != null) { strike.readyAt = Time.time + strike.Cooldown; strike.wasReady = false; }
        Sfx.Play("stratagem", 0.8f, 1f, 0f);
        StratagemArrows.Show(thrower);
        // Negative flight times are clamped to zero; only the owner's machine is flagged as local.
        OrbitalBeacon.Spawn(thrower, new Vector2(ox, oy), new Vector2(vx, vy), new Vector2(lx, ly), Mathf.Max(0f, flight), Players.IsLocal(thrower.data));
    }

    /// <summary>Everyone: the impact sound (unless the beacon reports the impact), shake, flashes, rings, sparks,
    /// rising smoke, a scorch mark and, when enabled, the crater carve.</summary>
    [UnboundRPC]
    public static void RPCA_Impact(int playerID, float x, float y)
    {
        var at = new Vector2(x, y);
        // Impacted is checked first so the impact sound is not played twice when the beacon
        // already reports the impact.
        bool impacted = OrbitalBeacon.Impacted(playerID, at);
        float rOrb = Mathf.Max(0.5f, Plugin.OrbitalRadius.Value);
        if (!impacted) Sfx.Play("orbital", 1f, 1f, 0.88f);
        Fx.Shake(Vector2.up * 3f);
        Fx.Flash(at, rOrb * 3.2f, new Color(1f, 0.95f, 0.8f, 1f), 0.22f); // hot inner core flash
        Fx.Flash(at, rOrb * 2f, new Color(1f, 0.5f, 0.15f, 0.9f), 0.45f); // outer orange glow
        Fx.Ring(at, 0.5f, rOrb * 2.4f, new Color(1f, 0.85f, 0.5f, 1f), 0.3f); // expanding shockwave
        Fx.Ring(at, 0.5f, rOrb * 1.7f, new Color(1f, 0.4f, 0.1f, 0.9f), 0.45f); // secondary ring
        Fx.Ring(at, 0.3f, rOrb * 3.1f, new Color(1f, 1f, 1f, 0.5f), 0.22f); // wide thin edge ring
        Fx.Sparks(at, Vector2.up, 200f, 22, 10f, 26f, new Color(1f, 0.7f, 0.3f, 1f), 0.5f, 0.16f); // debris pop
        Fx.Sparks(at, Vector2.up, 160f, 12, 5f, 14f, new Color(0.35f, 0.28f, 0.22f, 1f), 0.9f, 0.22f); // smoke puff
        // 7 soft rising smoke glows from the impact point
        for (int i = 0; i < 7; i++)
        {
            var v = new Vector2(Random.Range(-3f, 3f), Random.Range(1.5f, 5f));
            Fx.Drift(Visuals.GlowSprite, at + Random.insideUnitCircle * rOrb * 0.5f, v, Random.Range(1.4f, 2.4f),
                new Color(0.25f, 0.22f, 0.2f, 0.55f), Random.Range(0.9f, 1.4f),
                0f, 13);
        }

        ScorchMark.Spawn(at, rOrb * 1.1f);
        // crater carved on every client at impact
        if (Plugin.OrbitalCarveCraters.Value)
        {
            // Every client carves the same circle from the same point so terrain stays in step; a
            // carve error is only logged and the rest of the impact still plays.
            try { TerrainCarve.CarveCircle(at, Mathf.Max(0f, Plugin.OrbitalCraterRadius.Value), CarveFilter.All, 1.3f); }
            catch (System.Exception e) { Plugin.Log?.LogWarning($"Orbital crater: {e.Message}"); }
        }
    }

    /// <summary>Owner only: sends the impact to every client, applies the blast damage to every player in range
    /// (tapering toward the rim), then starts the owner's Orbital Laser, Railcannon and Stratagem Barrage follow-ups.</summary>
    internal static void OwnerImpact(Player owner, int id, Vector2 at)
    {
        // Plays the impact locally and then sends it to others, matching the throw pattern.
        RPCA_Impact(id, at.x, at.y);
        if (Players.Networked) NetworkingManager.RPC_Others(typeof(OrbitalStrikeEffect), nameof(RPCA_Impact), id, at.x, at.y);
        if (PlayerManager.instance == null) return;
        // the damage is dealt owner-side only, so no player can take it twice.
        float r = Mathf.Max(0.5f, Plugin.OrbitalRadius.Value);
        float edge = Mathf.Clamp01(Plugin.OrbitalEdgeDamage.Value);
        foreach (var pd in PlayerManager.instance.players)
        {
            if (pd == null || pd.data == null || pd.data.dead || !pd.gameObject.activeInHierarchy) continue;
            var off = (Vector2)pd.transform.position - at;
            float d = off.magnitude;
            // Half the body radius is added so a player whose edge overlaps the rim is still hit.
            if (d > r + Players.Radius(pd) * 0.5f) continue;
            // Damage goes from full at the centre to the edge fraction at the rim; e.g. edge 0.3
            // at half radius gives 0.65 of full damage.
            float falloff = Mathf.Lerp(1f, edge, Mathf.Clamp01(d / r));
            // radial away from the blast (straight up at the epicentre) + a modest up-bias
            var outward = (d > 0.05f ? off / d : Vector2.up) + Vector2.up * 0.35f;
            // The owner is not excluded, so the blast also damages its thrower.
            Technique.HitAnyone(pd, owner, outward, Plugin.OrbitalDamage.Value * falloff, Plugin.OrbitalKnockback.Value * falloff, 0.5f);
        }

        // ORBITAL LASER — an owner with the technique starts its laser at the epicentre.
        if (owner != null && owner.gameObject.GetComponent<OrbitalLaserEffect>() != null)
        {
            try { OrbitalLaserEffect.OwnerStart(owner, at); }
            catch (System.Exception e) { Plugin.Log?.LogWarning($"Orbital Laser plan: {e.Message}"); }
        }
        // RAILCANNON — an owner with the technique starts its lock at the epicentre.
        if (owner != null && owner.gameObject.GetComponent<RailcannonEffect>() != null)
        {
            try { RailcannonEffect.OwnerStart(owner, at); }
            catch (System.Exception e) { Plugin.Log?.LogWarning($"Railcannon lock: {e.Message}"); }
        }
        // STRATAGEM BARRAGE — an owner with the technique runs the Eagle Airstrike barrage at the epicentre.
        if (owner != null && owner.gameObject.GetComponent<StratagemBarrageEffect>() != null)
        {
            try { EagleAirstrikeEffect.OwnerBarrageRun(owner, at); }
            catch (System.Exception e) { Plugin.Log?.LogWarning($"Stratagem Barrage run: {e.Message}"); }
        }
    }

    // ---- READY PIPS ----
    // Ten pips in a ring above the head, filling clockwise from the top as the cooldown recovers, around a pulsing core.
    private void Update()
    {
        if (data == null) return;
        // hidden while the body is not visible or the player is not playing
        bool visible = data.isPlaying && BodyVisibility.Visible(player);
        if (visible && pips.Count == 0)
        {
            for (int i = 0; i < PipCount; i++) pips.Add(Fx.MakeSprite("MV_OrbitalPip", Visuals.DotSprite, Color.white, 27));
            pipCore = Fx.MakeSprite("MV_OrbitalPipCore", Visuals.GlowSprite, Red, 28);
        }
        if (pips.Count == 0) return;
        if (pipCore != null) pipCore.enabled = visible;
        foreach (var p in pips) if (p != null) p.enabled = visible;
        if (!visible) return;
        float cd = Cooldown;
        bool ready = Ready;
        // The fraction of the cooldown already spent; e.g. 3 s left of a 10 s cooldown gives 0.7,
        // lighting 7 pips.
        float fillFrac = ready ? 1f : 1f - Mathf.Clamp01((readyAt - Time.time) / cd);
        // wasReady, cleared on throw, limits the chime and ring to once per recovery.
        if (ready && !wasReady)
        {
            wasReady = true;
            if (IsLocal) Sfx.Play("stratagem", 0.25f, 1.6f, 0f);   // ready chime
            Fx.Ring(Center(), 0.2f, 1.1f, Red, 0.25f);
        }
        float s = Mathf.Abs(transform.lossyScale.x);
        var c = Center();
        float arc = 0.26f * Mathf.Max(0.8f, s * 0.8f);
        // The 0.001 guards against float error dropping the last pip when the fill is exactly
        // full.
        int filled = Mathf.FloorToInt(fillFrac * PipCount + 0.001f);
        for (int i = 0; i < pips.Count; i++)
        {
            var p = pips[i];
            if (p == null) continue;
            // The angle starts at 90° (top) and decreases, so pips fill clockwise.
            float ang = (90f - i * 360f / PipCount) * Mathf.Deg2Rad;
            p.transform.position = new Vector3(c.x + Mathf.Cos(ang) * arc, c.y + Mathf.Sin(ang) * arc, 0f);
            bool on = i < filled;
            float size = on ? 0.085f : 0.055f;
            p.transform.localScale = new Vector3(size, size, 1f);
            p.color = on ? (ready ? Red : new Color(1f, 0.45f, 0.35f, 0.85f)) : new Color(1f, 1f, 1f, 0.22f);
        }
        if (pipCore != null)
        {
            float core = ready ? 0.34f * (1f + 0.18f * Mathf.Sin(Time.time * 6f)) : 0.14f;
            pipCore.transform.position = new Vector3(c.x, c.y, 0f);
            pipCore.transform.localScale = new Vector3(core, core, 1f);
            pipCore.color = ready ? new Color(1f, 0.2f, 0.12f, 0.95f) : new Color(0.6f, 0.2f, 0.15f, 0.5f);
        }
    }

    private Vector2 Center()
    {
        float s = Mathf.Abs(transform.lossyScale.x);
        return (Vector2)transform.position + Vector2.up * (1.6f * Mathf.Max(0.8f, s));
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Removing from All keeps ClearAll from touching destroyed components; the pip sprites are
        // not parented to the player and are destroyed here by hand.
        All.Remove(this);
        foreach (var p in pips) if (p != null) Destroy(p.gameObject);
        if (pipCore != null) Destroy(pipCore.gameObject);
    }
}
