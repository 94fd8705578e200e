using System.Collections.Generic;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnboundLib;
using UnboundLib.Networking;
using UnityEngine;

namespace MultiverseCards.Kits;

/// <summary>Demon Form's active trigger: a block off cooldown asks Demon Form to double its stacks; when it
/// does, the new stacks are sent to every machine and the moment erupts in a burst.</summary>
public class LimitBreakEffect : BlockTechnique
{
  static readonly List<LimitBreakEffect> All = new();
  static bool loggedFirst;
  float readyAt;

  protected override void Awake()
  {
    base.Awake();
    All.Add(this);
  }

  /// <summary>Game reset: everyone's cooldown starts fresh.</summary>
  internal static void ResetAll()
  {
    foreach (var b in All) if (b != null) b.readyAt = 0f;
  }

  protected override void OnBlock()
  {
    // Only the owner's machine decides; others get the outcome over RPC and their cooldown starts
    // there.
    if (!IsLocal || !Alive || Time.time < readyAt) return;
    var demon = GetComponent<DemonFormEffect>();
    // Nothing is sent when Demon Form declines the double, so the cooldown only starts on a real
    // trigger.
    if (demon == null || !demon.OwnerDouble(out int stacks)) return;
    RPCA_LimitBreak(player.playerID, stacks);
    if (Players.Networked) NetworkingManager.RPC_Others(typeof(LimitBreakEffect), nameof(RPCA_LimitBreak), player.playerID, stacks);
  }

  /// <summary>Every machine: start the owner's cooldown, set the new Demon Form stacks, and flare the moment
  /// where they are visible.</summary>
  [UnboundRPC]
  public static void RPCA_LimitBreak(int playerID, int stacks)
  {
    var player = Players.ById(playerID);
    if (player == null) return;
    var lb = player.GetComponent<LimitBreakEffect>();
    // Each extra copy shortens the cooldown, but it never drops under 0.5 s.
    if (lb != null) lb.readyAt = Time.time + Mathf.Max(0.5f, Stacking.Reduce(Plugin.LimitBreakCooldown.Value, Plugin.LimitBreakCooldownPerCopy.Value, Stacking.Extra(player, "Limit Break"), 2f));
    // Applies the new stacks on every machine, including the sender, which calls this directly.
    DemonFormEffect.RPCA_DemonStacks(playerID, stacks);
    Sfx.Play("limitbreak");
    if (BodyVisibility.Visible(player))
    {
      Vector2 at = player.transform.position;
      Fx.Shake(Vector2.up * 1.6f);
      Fx.Flash(at, 5f, new Color(1f, 0.85f, 0.5f, 0.9f), 0.2f);
      Fx.Flash(at, 3.5f, new Color(1f, 0.15f, 0.1f, 0.8f), 0.45f);
      Fx.Ring(at, 0.5f, 6f, new Color(1f, 0.3f, 0.15f, 0.95f), 0.35f);
      Fx.Ring(at, 0.5f, 4f, new Color(1f, 0.85f, 0.4f, 0.9f), 0.25f);
      for (int i = 0; i < 6; i++)
      {
        Vector2 push = new Vector2(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(4f, 7f));
        Fx.Drift(ProcSprites.ArrowUp, at + new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-0.5f, 0.5f)), push,
          UnityEngine.Random.Range(0.35f, 0.55f), i % 2 == 0 ? new Color(1f, 0.25f, 0.15f, 1f) : new Color(1f, 0.8f, 0.3f, 1f), 0.7f, 0f, 20);
      }
      Fx.Sparks(at, Vector2.up, 120f, 14, 6f, 14f, new Color(1f, 0.5f, 0.2f, 1f), 0.5f, 0.14f);
    }
    if (!loggedFirst)
    {
      loggedFirst = true;
      Plugin.Log?.LogInfo($"Limit Break: first use (player {playerID}, Demon Form stacks now {stacks}).");
    }
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();
    All.Remove(this);
  }
}
