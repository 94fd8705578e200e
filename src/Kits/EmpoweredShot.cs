using System.Collections.Generic;
using HarmonyLib;
using MultiverseCards.Core;
using MultiverseCards.Util;
using Photon.Pun;
using UnboundLib;
using UnboundLib.Networking;
using UnityEngine;

namespace MultiverseCards.Kits;

/// <summary>
/// Timed "next shot" charge: a technique arms a short window on its owner, and the first gun volley the owner fires
/// within it deals extra damage and carries a tinted glow. Every bullet set up within a brief volley window of that
/// first shot shares the bonus; the charge ends after that volley or when it expires unused.
/// </summary>
internal static class EmpoweredShot
{
    private sealed class Charge
    {
        public float Until;
        public float VolleyUntil;
        public float Mult = 1f;
        public Color Tint;
        public string Why;
        public bool Firing;
    }

    private const float VolleyWindow = 0.06f;
    private static readonly Dictionary<int, Charge> Charges = new Dictionary<int, Charge>();

    /// <summary>Arm (or re-arm) the first shot of `p` at ×mult for `seconds`, tinting the bullet. No-op for
    /// mult ≤ 1, non-positive seconds, dead players and players not controlled on this machine.
    /// Re-arm replaces — the latest trigger wins.</summary>
    internal static void Arm(Player p, float mult, float seconds, Color tint, string why)
    {
        // Only the machine controlling the player arms a charge, since only the owner's bullet
        // setup consumes it; other clients never hold an entry for this player.
        if (p == null || p.data == null || p.data.dead || !Players.IsLocal(p.data)) return;
        if (mult <= 1f || seconds <= 0f) return;
        // A new Charge replaces any earlier one outright, so a re-arm mid-volley restarts the
        // window with Firing false. Multiplier caps at 5 and duration at 8 seconds, e.g. mult 7
        // for 10 s becomes ×5 for 8 s.
        Charges[p.playerID] = new Charge
        {
            Mult = Mathf.Min(mult, 5f), Until = Time.time + Mathf.Min(seconds, 8f),
            Tint = tint, Why = why,
        };
        GunPass.LogOnce("arm " + why, $"Gun pass: {why} armed an empowered shot for the first time (x{mult:0.##}).");
    }

    internal static void ClearAll() => Charges.Clear();

    /// <summary>Owner-side (the only place a charge is consumed): runs for every gun bullet setup; bullets of the
    /// first volley inside the charge window are amplified, anything later gets nothing. Damage only.</summary>
    internal static void OnBulletSetup(Player owner, GameObject obj)
    {
        // Every gun bullet setup passes through here, so a player with no charge must cost only
        // one dictionary lookup.
        if (!Charges.TryGetValue(owner.playerID, out var c)) return;
        var t = Time.time;
        // The first bullet after arming opens a 0.06 s volley window; later bullets inside it
        // share the bonus, and the first bullet after it deletes the charge and stays unboosted.
        if (c.Firing)
        {
            if (t > c.VolleyUntil) { Charges.Remove(owner.playerID); return; }   // volley over → charge spent
        }
        else
        {
            if (t > c.Until) { Charges.Remove(owner.playerID); return; }         // expired unused → no-op
            // The volley window starts from the first shot's time, not from arming, so a charge
            // armed near its expiry still covers the whole volley.
            c.Firing = true; c.VolleyUntil = t + VolleyWindow;
        }
        var hit = obj.GetComponent<ProjectileHit>();
        // Without a ProjectileHit nothing is amplified, but the volley window stays open for the
        // bullets that follow.
        if (hit == null) return;
        // Multiplies whatever damage the setup already assigned, so a ×2 charge on a 55-damage
        // bullet gives 110.
        hit.damage *= c.Mult;
        // Reuses an existing tag so a bullet object that is set up again does not get a second
        // glow component.
        var tag = obj.GetComponent<EmpoweredBullet>() ?? obj.AddComponent<EmpoweredBullet>();
        tag.Init(c.Tint);
        GunPass.LogOnce("shot " + c.Why, $"Gun pass: first empowered shot from {c.Why} (x{c.Mult:0.##}).");
    }

    /// <summary>All clients, at an empowered bullet's first enemy hit: a tinted flash, ring and star plus the
    /// "phase" sound. Local visuals only.</summary>
    [UnboundRPC]
    public static void RPCA_MvEmpowerFx(float x, float y, float r, float g, float b)
    {
        try
        {
            var at = new Vector2(x, y);
            var tint = new Color(r, g, b, 1f);
            Fx.Flash(at, 2.2f, new Color(r, g, b, 0.8f), 0.18f);                 // primary flash (owner's tint)
            Fx.Ring(at, 0.3f, 1.8f, tint, 0.25f);
            Fx.Star(at, 1.4f, Color.Lerp(tint, Color.white, 0.4f), 0.3f);
            // Runs on every client, including the sender, through a direct call; failures are only
            // logged so a visual error never breaks the hit.
            Sfx.Play("phase", 0.7f, Random.Range(1.15f, 1.3f));                  // randomised pitch so spam stays pleasant
        }
        catch (System.Exception e) { Plugin.Log?.LogWarning($"Empowered shot FX: {e.Message}"); }
    }
}

/// <summary>Marker on an empowered bullet: keeps its tint, whether its hit flash has played, and a pulsing tinted
/// glow under the bullet.</summary>
public class EmpoweredBullet : MonoBehaviour
{
    internal Color Tint = Color.white;
    internal bool Flashed;
    private SpriteRenderer glow;

    internal void Init(Color tint)
    {
        Tint = tint;
        // a tinted glow child under the bullet, counter-scaled in Update so it keeps a constant world size
        if (glow == null) glow = Fx.MakeSprite("MV_EmpoweredGlow", Visuals.GlowSprite, new Color(tint.r, tint.g, tint.b, 0.85f), 16, transform);
        glow.transform.localPosition = Vector3.zero;
    }

    private void Update()
    {
        if (glow == null) return;
        // Dividing by the bullet's world x-scale keeps the glow the same world size; scales near
        // zero fall back to 1 to avoid a huge or infinite size.
        float ax = Mathf.Abs(transform.lossyScale.x);
        float inv = ax > 0.001f ? 1f / ax : 1f;
        // Pulses between 0.75 and 1.25 of base size at 28 rad/s, about 4.5 cycles per second.
        float pulse = (1f + 0.25f * Mathf.Sin(Time.time * 28f)) * inv;
        glow.transform.localScale = new Vector3(pulse, pulse, 1f);
    }
}

/// <summary>Every gun bullet setup on the owner's machine may consume the owner's empowered-shot charge; setups
/// with damageM EchoRoundEffect.Marker are skipped.</summary>
[HarmonyPatch(typeof(Gun), nameof(Gun.ApplyProjectileStats))]
internal static class EmpoweredShotSetupPatch
{
    private static void Postfix(Gun __instance, GameObject obj, float damageM)
    {
        // Setups called with exactly this damage multiplier never touch the charge, so they
        // neither consume it nor get boosted.
        if (obj == null || __instance == null || damageM == EchoRoundEffect.Marker) return;
        try
        {
            var owner = __instance.player;
            // Only the owning machine consumes charges, matching Arm, which only stores them
            // there.
            if (owner == null || owner.data == null || !Players.IsLocal(owner.data)) return;
            EmpoweredShot.OnBulletSetup(owner, obj);
        }
        catch (System.Exception e) { Plugin.Log?.LogWarning($"Empowered shot: {e.Message}"); }
    }
}

/// <summary>After ProjectileHit.RPCA_DoHit on the machine in control of the bullet: the first unblocked hit of an
/// empowered bullet on an enemy plays the flash locally and on every other client, once per bullet.</summary>
[HarmonyPatch(typeof(ProjectileHit), "RPCA_DoHit")]
internal static class EmpoweredShotHitPatch
{
    static void Postfix(ProjectileHit __instance, bool ___hasControl, Vector2 hitPoint, int viewID, bool wasBlocked)
    {
        // Only the machine controlling the bullet sends the flash, so it is broadcast once;
        // blocked hits and hits that name no view are ignored.
        if (!___hasControl || wasBlocked || viewID == -1 || __instance == null) return;
        try
        {
            var tag = __instance.GetComponent<EmpoweredBullet>();
            if (tag == null || tag.Flashed) return;
            var view = PhotonView.Find(viewID);
            var target = view != null ? view.GetComponent<Player>() : null;
            var owner = __instance.ownPlayer;
            // Self-hits and teammates get no flash; only the first hit on an enemy counts.
            if (target == null || owner == null || target == owner || target.teamID == owner.teamID) return;
            var c = tag.Tint;
            EmpoweredShot.RPCA_MvEmpowerFx(hitPoint.x, hitPoint.y, c.r, c.g, c.b);
            if (Players.Networked) NetworkingManager.RPC_Others(typeof(EmpoweredShot), nameof(EmpoweredShot.RPCA_MvEmpowerFx), hitPoint.x, hitPoint.y, c.r, c.g, c.b);
            // Set only after both calls succeed, so an exception leaves the bullet able to flash
            // on a later hit.
            tag.Flashed = true;
        }
        catch (System.Exception e) { Plugin.Log?.LogWarning($"Empowered shot hit: {e.Message}"); }
    }
}
