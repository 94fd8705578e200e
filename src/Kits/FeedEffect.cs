using System.Collections.Generic;
using HarmonyLib;
using MultiverseCards.Core;
using UnboundLib;
using UnboundLib.Networking;
using UnityEngine;
using MultiverseCards.Util;

namespace MultiverseCards.Kits;

/// <summary>Feed growth bookkeeping. The player-damage hook calls <see cref="OnDamage"/>, and only the
/// dealer's own install gains from it.</summary>
public class FeedEffect : Technique
{
  static readonly List<FeedEffect> All = new();
  static bool loggedFirst;
  float lastFx = -10f;
  internal float Gained;
  float dealt;
  int steps;

  protected override void Awake()
  {
    base.Awake();
    All.Add(this);
  }

  internal static void ResetAll() { }

  /// <summary>YOUR gain from the damage you just dealt. The dealer's install gains - never the victim's -
  /// so the check is duplicate-free no matter which machine dealt it.</summary>
  internal static void OnDamage(Player dealer, Player victim, float amount)
  {
    // Self-damage, teammates, non-positive amounts and missing players never feed growth.
    if (amount <= 0f || dealer == null || victim == null || dealer == victim || dealer.teamID == victim.teamID) return;
    // Only the dealer's machine counts, so each hit is counted once; other machines learn of it
    // through the RPC.
    if (!Players.IsLocal(dealer.data)) return;
    var f = dealer.GetComponent<FeedEffect>();
    if (f != null) f.OwnerAdd(amount);
  }

  void OwnerAdd(float amount)
  {
    if (player == null) return;
    dealt += amount; // this player's damage dealt so far
    // The step size is at least 5 to limit step spam; e.g. 5 per step and 23 total damage gives
    // step 4.
    int step = Mathf.FloorToInt(dealt / Mathf.Max(5f, Plugin.FeedDamagePerStep.Value));
    // Only a step past the last applied one sends anything; this local call already sets steps, so
    // it never sends twice.
    if (step <= steps) return;
    RPCA_Feed(player.playerID, step);
    if (Players.Networked) NetworkingManager.RPC_Others(typeof(FeedEffect), nameof(RPCA_Feed), player.playerID, step);
  }

  /// <summary>Apply the owner's newest growth steps: max-HP gain (capped) + heal + pulse where visible.</summary>
  [UnboundRPC]
  public static void RPCA_Feed(int playerID, int steps)
  {
    var player = Players.ById(playerID);
    var f = player != null ? player.GetComponent<FeedEffect>() : null;
    // Steps only move forward, so duplicate or late RPCs for an already applied step do nothing.
    if (f == null || f.data == null || steps <= f.steps) return;
    // Applies at most 50 steps from a single message, e.g. a jump from 10 to 80 grows as if by 50.
    int n = Mathf.Min(steps - f.steps, 50); // cap a freak catch-up; growth is continuous anyway
    f.steps = steps;
    int copies = Stacking.Copies(player, "Feed");
    float cap = Mathf.Max(0f, Plugin.FeedMaxGain.Value) * copies;
    // Max-HP gain per step is limited by the room left under the cap, e.g. cap 100 with 90 gained
    // allows only 10 more.
    float add = Mathf.Min(Mathf.Max(0f, cap - f.Gained), Mathf.Max(0f, Plugin.FeedMaxHealth.Value) * copies * n);
    float heal = Mathf.Max(0f, Plugin.FeedHeal.Value) * copies * n;
    if (add > 0f)
    {
      f.data.maxHealth += add; // deterministic on every machine -> max health in sync
      f.Gained += add;
      // Called after every max-HP change so that effect can resize to the new health.
      RockBottomPatch.Resize(f.data.stats);
    }
    if (!f.data.dead && f.data.healthHandler != null && heal > 0f) f.data.healthHandler.Heal(heal);
    f.GrowFx(add > 0f);
    if (!loggedFirst)
    {
      loggedFirst = true;
      Plugin.Log?.LogInfo($"Feed: first growth (player {playerID}, step {steps}, +{add:0.#} max HP, total +{f.Gained:0.#}).");
    }
  }

  void GrowFx(bool grew)
  {
    // Rate-limited to one effect every 0.25 s and only shown where the body is visible; growth
    // itself is already applied.
    if (Time.time - lastFx < 0.25f || !BodyVisibility.Visible(player)) return;
    lastFx = Time.time;
    Sfx.Play("feed", grew ? 0.5f : 0.3f, grew ? 1f : 1.2f);
    Vector2 at = transform.position;
    float r = Players.Radius(player);
    for (int i = 0; i < 5; i++) // life rushing in from around you
    {
      Vector2 p = at + UnityEngine.Random.insideUnitCircle.normalized * r * 3f;
      Fx.Drift(Visuals.GlowSprite, p, (at - p) * 3f, UnityEngine.Random.Range(0.25f, 0.4f),
        new Color(0.9f, 0.1f, 0.15f, 0.8f), 0.3f, 0f, 15);
    }
    if (grew)
    {
      Fx.Flash(at, 2.2f, new Color(1f, 0.25f, 0.25f, 0.6f), 0.18f);
      Fx.Ring(at, 2.4f, 0.4f, new Color(1f, 0.2f, 0.2f, 0.85f), 0.3f);
    }
  }

  void OnDestroy() => All.Remove(this);
}
