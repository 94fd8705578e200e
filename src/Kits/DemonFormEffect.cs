using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;
using UnboundLib;
using UnboundLib.Networking;
using MultiverseCards.Core;
using MultiverseCards.Util;

namespace MultiverseCards.Kits;

/// <summary>Demon Form: while alive, a stack is gained every interval up to the
/// cap. Each stack scales your outgoing attacks. The owner's client counts the
/// stacks and sends them to everyone. A red aura around your body grows with
/// the stacks and flares on each gain.</summary>
public class DemonFormEffect : Technique
{
    /// <summary>Every live demon form.</summary>
    private static readonly List<DemonFormEffect> All = new();

    /// <summary>Reset every effect's rise.</summary>
    internal static void ResetAll()
    {
        // Null entries are skipped; destroyed effects leave All in their OnDestroy.
        foreach (var d in All)
        {
            if (d == null) continue;
            d.Stacks = 0;
            d.aliveTime = 0f;
            d.bonus = 0;
            d.pop = 0f;
        }
    }

    internal int Stacks;           // current stack count (local predictions + remote RPCs)
    private float aliveTime;       // seconds alive (owner's client only)
    private int bonus;             // doubles: added on top of scheduled stacks
    private SpriteRenderer aura;   // red body glow

    internal static readonly Color Red = new Color(1f, 0.15f, 0.1f, 1f);
    private float pop;             // 0..1 gain flare (shared RPC: observers feel it too)

    private static int MaxStacks => Mathf.Max(0, Plugin.DemonMaxStacks.Value);

    /// <summary>Max stacks for p -- Limit Break multiplies the normal cap.</summary>
    internal static int CapFor(Player p)
    {
        int cap = MaxStacks;
        if (p != null && p.GetComponent<LimitBreakEffect>() != null)
            cap *= Mathf.Clamp(Plugin.LimitBreakCapMultiplier.Value, 1, 10);
        return cap;
    }

    /// <summary>Per-stack multiplier for p (extra copies of Demon Form add to it).</summary>
    internal static float PerStack(Player p)
        => Mathf.Max(0f, Plugin.DemonPerStack.Value + Plugin.DemonPerStackPerCopy.Value
            * Stacking.Extra(p, "Demon Form"));

    /// <summary>The damage multiplier for p (1.0 with no stacks, or no effect held).</summary>
    internal static float Multiplier(Player p)
    {
        var e = p != null ? p.GetComponent<DemonFormEffect>() : null;
        if (e == null) return 1f;
        // Stacks are clamped to the cap here too; e.g. per-stack 0.1 and 4 stacks give ×1.4.
        return 1f + PerStack(p) * Mathf.Clamp(e.Stacks, 0, CapFor(p));
    }

    private float Interval
    {
        get
        {
            float i = Mathf.Max(0.1f, Plugin.DemonInterval.Value);
            // Deva Form's demon-development ride (>1 pulls stacks in proportionally).
            if (GetComponent<DevaFormEffect>() != null)
                i /= Mathf.Max(1f, Plugin.DevaDemonSpeed.Value);
            return i;
        }
    }

    /// <summary>OWNER ONLY: doubles my own stack count -- n -> 2n, capped at the
    /// cap -- and banks the added headroom as permanent bonus on top of the
    /// scheduled rise. Returns false when there is nothing to double (no stacks,
    /// or already at the cap).</summary>
    internal bool OwnerDouble(out int now)
    {
        now = Stacks;
        int cap = CapFor(player);
        if (Stacks < 1 || Stacks >= cap) return false;
        now = Mathf.Min(cap, Stacks * 2);
        // Only the added amount banks: 3 stacks and cap 10 give 6 and bonus +3, kept on top of
        // time-based stacks.
        bonus += now - Stacks;
        return true;
    }

    protected override void Awake()
    {
        base.Awake();
        All.Add(this);
    }

    private void Update()
    {
        if (data == null) return;
        int cap = CapFor(player);
        // Owner's client only, and only while rising. aliveTime stops with the
        // stacks, so nothing banks while capped.
        if (IsLocal && Alive && Stacks < cap)
        {
            aliveTime += TimeHandler.deltaTime;
            // Time alone reaches the single-card max; going past it up to a Limit Break cap needs
            // bonus from doubling.
            int fromTime = Mathf.Min(MaxStacks, Mathf.FloorToInt(aliveTime / Interval));
            int now = Mathf.Min(cap, fromTime + bonus);
            if (now > Stacks)
            {
                // Sent only when the count rises, so the RPC goes out once per gain, not every
                // frame.
                RPCA_DemonStacks(player.playerID, now);
                if (Players.Networked)
                    NetworkingManager.RPC_Others(typeof(DemonFormEffect), nameof(RPCA_DemonStacks),
                        player.playerID, now);
            }
        }
        // Every client draws the aura off the replicated stacks.
        DrawAura();
    }

    /// <summary>Every client: raise a player's replicated stack count (a value
    /// at or below the current one is ignored).</summary>
    [UnboundRPC]
    public static void RPCA_DemonStacks(int playerID, int stacks)
    {
        var p = Players.ById(playerID);
        var e = p != null ? p.GetComponent<DemonFormEffect>() : null;
        if (e == null) return;
        int s = Mathf.Clamp(stacks, 0, CapFor(p));
        // Only increases apply, so duplicate or late RPCs are harmless; resets happen via
        // ResetAll, not this RPC.
        if (s <= e.Stacks) return;
        e.Stacks = s;
        e.pop = 1f;                       // the aura flares on the gain
        Sfx.Play("demon", 0.30f, 0.9f + 0.03f * s);   // charges up with stacks
        if (BodyVisibility.Visible(p))
        {
            // A ring and a few rising sparks on the gain.
            Vector2 at = p.transform.position;
            Fx.Ring(at, 0.6f, 2.4f, new Color(1f, 0.2f, 0.12f, 0.55f), 0.3f);
            for (int i = 0; i < 4; i++)
                Fx.Spark(at + UnityEngine.Random.insideUnitCircle * 0.5f,
                    Vector2.up * UnityEngine.Random.Range(2f, 4f), 0.1f,
                    new Color(1f, 0.35f, 0.2f, 0.9f), 0.4f, 17);
        }
    }

    /// <summary>Red body aura, shown with the body -- only while active (0 stacks
    /// gets no sprite). It grows and brightens as the stacks climb, and more so
    /// past the max.</summary>
    private void DrawAura()
    {
        // The aura is made lazily on the first visible stack and then only toggled.
        bool show = Stacks > 0 && BodyVisibility.Visible(player);
        if (show && aura == null)
        {
            // Under the "Art" child when there is one, else the player root.
            Transform visual = transform.Find("Art") ?? transform;
            aura = Visuals.MakeWorldSprite("MV_DemonAura", visual, Visuals.GlowSprite, Red,
                gameObject.layer);
            aura.transform.localPosition = new Vector3(0f, 0f, 0.03f);
            BodyVisibility.SortWithBody(player, aura, true);
        }
        if (aura == null) return;
        if (aura.enabled != show) aura.enabled = show;
        if (!show) return;
        pop = Mathf.MoveTowards(pop, 0f, Time.deltaTime * 2.5f);

        // Ratio to the single-card max: past it, danger grows; e.g. 15 stacks over max 10 give
        // frac 1 and danger 0.5. With max 0, raw is 0.
        float raw = MaxStacks > 0 ? (float)Stacks / MaxStacks : 0f;
        float danger = Mathf.Clamp01(raw - 1f);     // past the max stack
        float frac = Mathf.Min(1f, raw);            // the single card's span
        // Growth: a gentle presence at the first stack, swelling to a big halo
        // past the max. The flare pumps it up.
        float scale = (1.9f + 1.1f * frac + 0.8f * danger + 0.5f * pop)
            * (1f + (0.05f + 0.06f * danger) * Mathf.Sin(Time.time * (5f + 7f * danger)));
        aura.transform.localScale = new Vector3(scale, scale, 1f);
        // Colour: deep red lighting up with the stacks, then tipping toward
        // orange past the max.
        aura.color = new Color(1f, 0.12f + 0.30f * danger, 0.08f,
            Mathf.Clamp01(0.10f + 0.25f * frac + 0.15f * danger + 0.30f * pop));
    }

    private void OnDestroy()
    {
        All.Remove(this);
        if (aura != null) Destroy(aura.gameObject);
    }

}
