using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using UnboundLib;
using UnboundLib.Networking;
using UnityEngine;
using MultiverseCards.Core;
using MultiverseCards.Util;

namespace MultiverseCards.Kits;

/// <summary>The Meeseeks Box effect: opens the box on block and, with Existence
/// Is Pain held, serves as the automatic box.</summary>
public class MeeseeksBoxEffect : BlockTechnique
{
    internal static readonly Color Blue = new Color(0.45f, 0.78f, 1f, 1f);
    private static bool loggedFirst;

    private float readyAt;
    private int summons;

    protected override void OnBlock()
    {
        // Megaverse Meeseeks: while holding that card, the chorus takes over
        // and the box stays shut.
        if (GetComponent<MeeseeksChorusEffect>() != null) return;
        OwnerOpenBox();
    }

    /// <summary>May the automatic box (Existence Is Pain) spring?</summary>
    internal bool Ready => UnityEngine.Time.time >= readyAt;

    /// <summary>OWNER ONLY: open the box -- Meeseeks Count (+ per-copy) helpers,
    /// mixed. <paramref name="bonus"/> rides on top.</summary>
    internal bool OwnerOpenBox(int bonus = 0)
    {
        // Returns false without spending the cooldown, so a block while dead, remote, cooling down
        // or holding a hellpod opens nothing; Existence Is Pain relies on this false to know no
        // box opened.
        if (!IsLocal || !Alive || Time.time < readyAt || HellpodDrop.IsHolding(player)) return false;
        // Base count is clamped to 1..6 before per-copy, Existence and bonus helpers are added;
        // e.g. 3 base + 2 per copy × 1 extra + 1 = 6.
        int n = Mathf.Clamp(Plugin.MeeseeksCount.Value, 1, 6)
                + Mathf.Max(0, Plugin.MeeseeksPerCopy.Value) * Stacking.Extra(player, "Meeseeks Box")
                + ExistenceIsPainEffect.ExtraHelpers(this)
                + Mathf.Max(0, bonus);
        // The total is clamped again to 1..12, so stacking copies never spawns more than twelve
        // helpers in one box.
        OwnerSummon(Mathf.Clamp(n, 1, 12), fromBox: true);
        return true;
    }

    /// <summary>OWNER ONLY: convene a box of n mixed helpers around me.
    /// <paramref name="fromBox"/> false = the automatic (Existence Is Pain)
    /// version: quieter and smaller.</summary>
    internal void OwnerSummon(int n, bool fromBox)
    {
        if (!IsLocal || player == null) return;
        var targets = NearestEnemies(n);
        // The summon counter, with owner ID and helper index, keys each helper so a later pop RPC
        // finds the same helper on every client.
        summons++;
        Vector2 at = transform.position;
        string list = string.Join(",", targets);
        // The owner runs the RPC body locally first, then sends the same arguments to others, so
        // every client builds helpers from one target list.
        RPCA_Meeseeks(player.playerID, summons, at.x, at.y, list, fromBox);
        if (Players.Networked)
            NetworkingManager.RPC_Others(typeof(MeeseeksBoxEffect), nameof(RPCA_Meeseeks),
                player.playerID, summons, at.x, at.y, list, fromBox);
    }

    /// <summary>Any living enemy within the seek range (Existence Is Pain's gate).</summary>
    internal bool AnyEnemyInRange()
    {
        if (PlayerManager.instance == null) return false;
        float range = Mathf.Max(1f, Plugin.MeeseeksSeekRange.Value);
        foreach (var p in PlayerManager.instance.players)
            if (IsEnemy(p) && p.gameObject.activeInHierarchy
                && Vector2.Distance(p.transform.position, transform.position) <= range) return true;
        return false;
    }

    /// <summary>The n nearest living enemies (each helper picks one round-robin --
    /// targets only, never the caller; "-1" for every helper if none is within range).</summary>
    private string[] NearestEnemies(int n)
    {
        var living = new List<Player>();
        float range = Mathf.Max(1f, Plugin.MeeseeksSeekRange.Value);
        if (PlayerManager.instance != null)
            foreach (var p in PlayerManager.instance.players)
                if (IsEnemy(p) && p.gameObject.activeInHierarchy
                    && Vector2.Distance(p.transform.position, transform.position) <= range)
                    living.Add(p);
        Vector2 me = transform.position;
        // Sorting by distance puts the nearest enemy first, so with fewer enemies than helpers the
        // closest gets the extra helpers.
        living.Sort((a, b) => Vector2.Distance(a.transform.position, me)
            .CompareTo(Vector2.Distance(b.transform.position, me)));
        var list = new string[n];
        for (int i = 0; i < n; i++)
            list[i] = living.Count > 0 ? living[i % living.Count].playerID.ToString() : "-1";
        return list;
    }

    /// <summary>Every client: found the helpers locally. A box starts the cooldown.</summary>
    [UnboundRPC]
    public static void RPCA_Meeseeks(int ownerID, int summon, float x, float y, string targets, bool fromBox)
    {
        var owner = Players.ById(ownerID);
        if (owner == null) return;
        var box = owner.GetComponent<MeeseeksBoxEffect>();
        // The cooldown is set on every client, not only the owner, so Ready and the box gate read
        // the same on each; the automatic batch never starts it.
        if (box != null && fromBox)
            box.readyAt = Time.time + Mathf.Max(0.3f, Plugin.MeeseeksCooldown.Value);
        Vector2 at = new Vector2(x, y);
        // Targets travel as a comma-joined string; a null string still yields one entry, and an
        // unparsable entry becomes -1, meaning no target.
        var ids = (targets ?? "").Split(',');
        // Only the owner's copies test contact and lifetime and send the pop; observers' copies
        // are visual only.
        bool iOwn = Players.IsLocal(owner.data);
        if (fromBox)
        {
            Sfx.Play("meeseeks", 0.9f, UnityEngine.Random.Range(0.95f, 1.08f));
            Fx.Flash(at, 2.6f, new Color(0.7f, 0.9f, 1f, 0.85f), 0.18f);
            Fx.Ring(at, 0.3f, 3f, Blue, 0.28f);
            for (int i = 0; i < 6; i++)
                Fx.Star(at + UnityEngine.Random.insideUnitCircle * 0.8f,
                    UnityEngine.Random.Range(0.3f, 0.5f), new Color(0.8f, 0.95f, 1f, 1f), 0.35f);
        }
        else
        {
            Sfx.Play("existence", 0.75f, UnityEngine.Random.Range(0.95f, 1.1f));
            Fx.Flash(at + Vector2.up * 0.5f, 1.6f, new Color(0.7f, 0.9f, 1f, 0.8f), 0.15f);
            Fx.Ring(at, 0.2f, 1.8f, Blue, 0.22f);
        }
        for (int i = 0; i < ids.Length; i++)
        {
            int tid = int.TryParse(ids[i], out var t) ? t : -1;
            MeeseeksHelper.Spawn(owner, summon, i, ids.Length, at,
                tid >= 0 ? Players.ById(tid) : null, iOwn);
        }
        // Logged once per process for the first box or batch seen, on any client.
        if (!loggedFirst)
        {
            loggedFirst = true;
            Plugin.Log?.LogInfo($"Meeseeks Box: first use ({ids.Length} helpers, targets '{targets}', owner here: {iOwn}).");
        }
    }

    /// <summary>All clients: a helper pops -- it is removed and its burst of
    /// Sparks plays.</summary>
    [UnboundRPC]
    public static void RPCA_MeeseeksPop(int ownerID, int summon, int index, float x, float y, bool hit)
        => MeeseeksHelper.Pop(ownerID, summon, index, new Vector2(x, y), hit);
}

/// <summary>One visible Meeseeks helper: a flickering blue orb that glides at
/// its target; on contact it pops (burst of Sparks) and -- owner only -- hits
/// and shoves the target away. Lives at most the configured lifetime.</summary>
public class MeeseeksHelper : MonoBehaviour
{
    private static readonly List<MeeseeksHelper> All = new List<MeeseeksHelper>();

    /// <summary>Pop and remove every helper (round reset / scene change cleanup).</summary>
    internal static void ClearAll()
    {
        // Iterates a copy because Destroy runs OnDestroy, which removes from All.
        foreach (var m in All.ToArray())
            if (m != null) Destroy(m.gameObject);
        All.Clear();
    }

    private Player owner;
    private Player target;
    private int ownerId;
    private int summon;
    private int index;
    private bool isOwner;
    private bool done;
    private Vector2 pos;
    private Vector2 vel;
    private float age;
    private float life;
    private float phase;
    private SpriteRenderer glow;
    private SpriteRenderer core;
    private SpriteRenderer spark;
    private float trailTimer;

    internal static void Spawn(Player owner, int summon, int index, int count,
                               Vector2 at, Player target, bool isOwner)
    {
        var go = new GameObject("MV_Meeseeks");
        var m = go.AddComponent<MeeseeksHelper>();
        m.owner = owner;
        m.ownerId = owner.playerID;
        m.summon = summon;
        m.index = index;
        m.target = target;
        m.isOwner = isOwner;
        // Helpers start slightly above the summon point.
        m.pos = at + Vector2.up * 0.4f;
        // Staggered burst fan around straight up.
        float deg = 90f + (index - (count - 1) * 0.5f) * 40f;
        float rad = deg * Mathf.Deg2Rad;
        m.vel = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * 13f;
        // Lifetime has a floor of 0.5s so Draw's age/life division stays well defined.
        m.life = Mathf.Max(0.5f, Plugin.MeeseeksLifetime.Value);
        m.phase = index * 1.7f;
        m.glow = Fx.MakeSprite("MV_MeeseeksGlow", Visuals.GlowSprite, MeeseeksBoxEffect.Blue, 22);
        m.core = Fx.MakeSprite("MV_MeeseeksCore", Visuals.DotSprite, new Color(0.62f, 0.85f, 1f, 1f), 23);
        m.spark = Fx.MakeSprite("MV_MeeseeksSpark", Visuals.StarSprite, Color.white, 24);
        All.Add(m);
    }

    private bool TargetValid => target != null && target.data != null
        && !target.data.dead && target.gameObject.activeInHierarchy;

    private void Update()
    {
        float dt = Time.deltaTime;
        age += dt;
        if (TargetValid)
        {
            // Glide at the target -- a ramping pull, then a capped top speed.
            Vector2 to = (Vector2)target.transform.position - pos;
            // The pull ramps from zero to 70 over the first 0.15s, so the launch fan shows before
            // homing takes over.
            float pull = 70f * Mathf.Clamp01(age / 0.15f);
            if (to.sqrMagnitude > 0.0001f) vel += to.normalized * pull * dt;
            // Damping of 1.6 per second; the max with 0 keeps a long frame from reversing
            // velocity.
            vel *= Mathf.Max(0f, 1f - 1.6f * dt);
        }
        else
        {
            // No target: drift upward.
            vel = Vector2.Lerp(vel, Vector2.up * 2f, 3f * dt);
        }
        // Top speed is at least 2 whatever the setting, and applies in both branches.
        float top = Mathf.Max(2f, Plugin.MeeseeksSpeed.Value);
        if (vel.magnitude > top) vel = vel.normalized * top;
        pos += vel * dt;

        Draw();

        if (isOwner && !done)
        {
            if (TargetValid && Vector2.Distance(pos, target.transform.position)
                    <= Players.Radius(target) + 0.45f)
            { OwnerPop(hit: true); return; }
            // A helper whose target dies or leaves pops unhit after 0.7s rather than drifting out
            // its whole life.
            if (age >= life || (!TargetValid && age > 0.7f))
            { OwnerPop(hit: false); return; }
        }
        else if (!isOwner && age >= life + 1.5f)
        {
            // Observers clean up any pop RPC that never arrived.
            Destroy(gameObject);
        }
    }

    private void Draw()
    {
        float t = Mathf.Clamp01(age / life);
        // Flicker: a fast breath plus faster jitter as it nears end of life.
        float breath = 1f
            + (0.1f + 0.25f * t) * Mathf.Sin((age + phase) * (14f + 30f * t));
        float s = 0.62f * breath;
        glow.transform.position = new Vector3(pos.x, pos.y, 0f);
        glow.transform.localScale = new Vector3(s * 2.2f, s * 2.2f, 1f);
        glow.color = new Color(0.4f, 0.72f, 1f, 0.55f);
        core.transform.position = glow.transform.position;
        core.transform.localScale = new Vector3(s, s, 1f);
        spark.transform.position = new Vector3(pos.x, pos.y + s * 0.15f, 0f);
        spark.transform.localScale = new Vector3(s * 0.45f, s * 0.45f, 1f);
        spark.transform.rotation = Quaternion.Euler(0f, 0f, (age + phase) * 200f);
        // The occasional trail puff.
        trailTimer -= Time.deltaTime;
        if (trailTimer <= 0f)
        {
            trailTimer = 0.04f;
            Fx.Spark(pos, -vel * 0.15f + UnityEngine.Random.insideUnitCircle, 0.12f,
                new Color(0.6f, 0.85f, 1f, 0.8f), 0.30f, 21);
        }
    }

    /// <summary>OWNER ONLY: announce my helper's pop (with the hit and push on a
    /// hit) and remove it; the visible pop fires on every client.</summary>
    private void OwnerPop(bool hit)
    {
        // Marked done first so later frames before destruction cannot pop twice.
        done = true;
        var tgt = target;
        Vector2 at = pos;
        // The pop removes this helper on the local client too, so position and target are copied
        // beforehand.
        MeeseeksBoxEffect.RPCA_MeeseeksPop(ownerId, summon, index, at.x, at.y, hit);
        if (Players.Networked)
            NetworkingManager.RPC_Others(typeof(MeeseeksBoxEffect), nameof(MeeseeksBoxEffect.RPCA_MeeseeksPop),
                ownerId, summon, index, at.x, at.y, hit);
        // Megaverse Meeseeks: the helper booms on hit OR on fizzle.
        if (owner != null && owner.GetComponent<MeeseeksChorusEffect>() != null)
        {
            MeeseeksChorusEffect.OwnerPopBoom(owner, at);
            return;
        }
        // Only the owner's client deals damage and knockback, so each hit lands once.
        if (!hit || tgt == null || owner == null) return;
        // Hit the target and shove it away from the helper, slightly upward.
        Vector2 delta = (Vector2)tgt.transform.position - at;
        // Shove direction is the unit vector from helper to target plus 0.4 up, renormalised; if
        // they overlap it falls back to straight up.
        Vector2 dir = ((delta.sqrMagnitude > 0.01f ? delta.normalized : Vector2.up) + Vector2.up * 0.4f).normalized;
        Technique.HitAnyone(tgt, owner, dir,
            Mathf.Max(0f, Plugin.MeeseeksDamage.Value), 0f, 0.30f);
        Launch.Send(tgt, dir * Mathf.Max(0f, Plugin.MeeseeksLaunch.Value), 0.35f);
    }

    /// <summary>Every client: remove that helper (an observer's is still flying)
    /// and play the burst on it -- a bigger pop when it hit.</summary>
    internal static void Pop(int ownerId, int summon, int index, Vector2 at, bool hit)
    {
        // Matches on owner, summon and index; a pop with no match still plays its burst.
        foreach (var m in All.ToArray())
            if (m != null && m.ownerId == ownerId && m.summon == summon && m.index == index)
                Destroy(m.gameObject);
        Sfx.Play("pop", hit ? 0.8f : 0.45f, hit ? 1f : 1.3f);
        Fx.Flash(at, hit ? 2.6f : 1.4f, new Color(0.7f, 0.9f, 1f, 0.9f), 0.16f);
        Fx.Ring(at, 0.20f, hit ? 2.6f : 1.4f, MeeseeksBoxEffect.Blue, 0.25f);
        Fx.Sparks(at, Vector2.up, 360f, hit ? 10 : 5, 4f, 11f,
            new Color(0.6f, 0.85f, 1f, 1f), 0.35f, 0.12f);
    }

    private void OnDestroy()
    {
        All.Remove(this);
        // The sprites are separate objects, not children, so they must be destroyed with the
        // helper.
        foreach (var sr in new[] { glow, core, spark })
            if (sr != null) Destroy(sr.gameObject);
    }
}

/// <summary>Existence Is Pain: with the Meeseeks box held it runs itself --
/// while an enemy is within the seek range, a small automatic batch of helpers
/// is summoned every interval (at least 0.5s), and each opened box gets extra
/// helpers. Hellpod safe.</summary>
public class ExistenceIsPainEffect : Technique
{
    private static bool loggedFirst;
    private float timer;

    /// <summary>Extra helpers per opened box when this player holds Existence Is
    /// Pain (0 otherwise), plus more per extra copy.</summary>
    internal static int ExtraHelpers(Component c)
        => c != null && c.GetComponent<ExistenceIsPainEffect>() != null
            ? Mathf.Clamp(Plugin.ExistenceExtraHelpers.Value, 0, 4)
              + Mathf.Max(0, Plugin.ExistenceBoxHelpersPerCopy.Value)
                * Stacking.Extra(c, "Existence Is Pain")
            : 0;

    private void OnEnable() { timer = 0f; }

    /// <summary>OWNER ONLY, local only: the timer caps at the interval and keeps
    /// ticking while out of range; a batch fires once it is full and an enemy is
    /// in range.</summary>
    private void Update()
    {
        // Runs only on the owner's client while alive and not in a hellpod; the RPC inside the
        // summon replicates the batch.
        if (!IsLocal || !Alive || HellpodDrop.IsHolding(player)) return;
        float interval = Mathf.Max(0.5f, Stacking.Reduce(Plugin.ExistenceInterval.Value,
            Plugin.ExistenceIntervalPerCopy.Value, Stacking.Extra(player, "Existence Is Pain")));
        // The timer is capped at the interval, so time out of range never banks extra batches; the
        // first in-range frame after filling fires at once.
        timer = Mathf.Min(interval, timer + TimeHandler.deltaTime);
        if (timer < interval) return;
        var box = GetComponent<MeeseeksBoxEffect>();
        // A full timer waits here without resetting until an enemy is in range.
        if (box == null || !box.AnyEnemyInRange()) return;
        timer = 0f;
        // Passes fromBox false, so the batch neither plays the box sound nor starts the box
        // cooldown.
        box.OwnerSummon(Mathf.Clamp(Plugin.ExistenceAutoHelpers.Value, 1, 4), fromBox: false);
        if (!loggedFirst)
        {
            loggedFirst = true;
            Plugin.Log?.LogInfo($"Existence Is Pain: first automatic helper (every {interval:0.#}s, +{ExtraHelpers(this)} per box).");
        }
    }
}
