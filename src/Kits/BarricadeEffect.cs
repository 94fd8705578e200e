using System.Collections.Generic;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnityEngine;

namespace MultiverseCards.Kits;

/// <summary>Combat armor: every block your body makes adds <c>BarricadePerBlock</c> (times copies) of
/// armor, up to <c>BarricadeMax</c>. Incoming damage is soaked by that armor first (magnitude scaling);
/// armor is only refilled by blocking and is cleared on game reset.</summary>
public class BarricadeEffect : BlockTechnique
{
  static readonly List<BarricadeEffect> All = new();
  internal static readonly Color Steel = new Color(0.72f, 0.82f, 0.95f, 1f);
  static bool loggedFirst;
  readonly List<SpriteRenderer> plates = new();
  SpriteRenderer shell;
  float hitFlash;
  internal float Armor;
  float Max => Mathf.Max(0f, Plugin.BarricadeMax.Value) * Stacking.Copies(player, "Barricade");
  float PerBlock => Mathf.Max(0f, Plugin.BarricadePerBlock.Value) * Stacking.Copies(player, "Barricade");

  protected override void Awake()
  {
    base.Awake();
    All.Add(this);
  }

  /// <summary>Game reset: armor does not outlive the game.</summary>
  internal static void ResetAll()
  {
    foreach (var b in All) if (b != null) b.Armor = 0f;
  }

  protected override void OnBlock()
  {
    // Runs on every machine without a local check, so each one tracks its own copy of the armor.
    if (!Alive || PerBlock <= 0f) return;
    float before = Armor;
    // Gains are capped at Max; when already full, no sound or effect follows.
    Armor = Mathf.Min(Max, Armor + PerBlock);
    if (Armor <= before) return;
    Sfx.Play("clank", 0.55f, 1f);
    if (BodyVisibility.Visible(player))
    {
      Fx.Ring(transform.position, 3f, Players.Radius(player) * 2.6f, Steel, 0.25f);
      Fx.Sparks(transform.position, Vector2.up, 360f, 6, 3f, 7f, new Color(0.85f, 0.92f, 1f, 1f), 0.3f, 0.1f);
    }
    if (!loggedFirst) { loggedFirst = true; Plugin.Log?.LogInfo($"Barricade: first armor gain (player {player.playerID}, armor {Armor:0})."); }
  }

  /// <summary>Called from the player-damage hook: soaks the incoming damage with the victim's armor
  /// (magnitude scaling) before the health handler ever sees it.</summary>
  internal static void Absorb(Player victim, ref Vector2 damage)
  {
    var b = victim != null ? victim.GetComponent<BarricadeEffect>() : null;
    if (b == null || b.Armor <= 0f) return;
    float mag = damage.magnitude;
    if (mag <= 0f) return;
    // Soaks up to the armor left, e.g. 30 armor against a 50 hit leaves 20 damage and zero armor.
    float soaked = Mathf.Min(mag, b.Armor);
    b.Armor -= soaked;
    // Scales the vector by the fraction left, so its direction is kept.
    damage *= (mag - soaked) / mag;
    b.hitFlash = 1f;
    if (BodyVisibility.Visible(victim))
    {
      Vector2 at = victim.transform.position;
      Fx.Sparks(at, Vector2.up, 360f, 5, 4f, 9f, new Color(0.9f, 0.95f, 1f, 1f), 0.25f, 0.1f);
      // A deeper, slower clank marks the armor breaking, unlike a soak that leaves armor.
      if (b.Armor <= 0f)
      {
        Sfx.Play("clank", 0.7f, 0.7f);
        Fx.Ring(at, Players.Radius(victim) * 2.6f, 3.2f, Steel, 0.3f);
      }
      else Sfx.Play("clank", 0.35f, 1.5f);
    }
  }

  void Update()
  {
    if (data == null) return;
    bool show = Armor > 0.01f && data.isPlaying && BodyVisibility.Visible(player);
    // One plate per block needed to fill: Max 60 and PerBlock 25 gives 3, kept between 1 and 10;
    // the small offset stops an exact 2.0 from becoming 3.
    int count = Mathf.Clamp(PerBlock > 0f ? Mathf.CeilToInt(Max / PerBlock - 0.001f) : 1, 1, 10);
    // Plates are rebuilt whenever the count changes, such as when copies are added.
    if (show && (plates.Count != count || shell == null))
    {
      foreach (var old in plates) if (old != null) Destroy(old.gameObject);
      plates.Clear();
      for (int i = 0; i < count; i++) plates.Add(Fx.MakeSprite("MV_BarricadePlate", Visuals.DotSprite, Steel, 27));
      if (shell == null) shell = Fx.MakeSprite("MV_BarricadeShell", Fx.RingSprite, Steel, 26);
    }
    foreach (var p in plates) if (p != null) p.enabled = show;
    if (shell != null) shell.enabled = show;
    if (!show) return;
    hitFlash = Mathf.MoveTowards(hitFlash, 0f, Time.deltaTime * 4f);
    float r = Players.Radius(player);
    Vector2 at = transform.position;
    float ratio = Max > 0f ? Mathf.Clamp01(Armor / Max) : 0f;
    // a faint steel shell around the body: present whenever any armor is on - soft fade, not a cliff
    float shellSize = r * 2.7f * (1f + 0.03f * Mathf.Sin(Time.time * 3f));
    shell.transform.position = new Vector3(at.x, at.y, 0f);
    shell.transform.localScale = new Vector3(shellSize, shellSize, 1f);
    shell.color = new Color(Steel.r, Steel.g, Steel.b, Mathf.Clamp01(0.25f + 0.5f * ratio + 0.4f * hitFlash));
    // notches below the feet: one full plate per block gained
    float y = at.y - r - 0.3f, perBlock = PerBlock > 0f ? PerBlock : 1f;
    for (int i = 0; i < plates.Count; i++)
    {
      var p = plates[i];
      if (p == null) continue;
      // Fill of plate i, e.g. armor 35 with 25 per block shows plate 0 full and plate 1 at 0.4.
      float t = Mathf.Clamp01((Armor - i * perBlock) / perBlock);
      p.transform.position = new Vector3(at.x + (i - (plates.Count - 1) * 0.5f) * 0.2f, y, 0f);
      float s = t > 0f ? 0.07f + 0.05f * t : 0.05f;
      p.transform.localScale = new Vector3(s, s, 1f);
      p.color = t > 0f ? new Color(Steel.r, Steel.g, Steel.b, 0.5f + 0.5f * t) : new Color(1f, 1f, 1f, 0.18f);
    }
  }

  void OnDisable() { foreach (var p in plates) if (p != null) p.enabled = false; if (shell != null) shell.enabled = false; }

  protected override void OnDestroy()
  {
    base.OnDestroy();
    All.Remove(this);
    foreach (var p in plates) if (p != null) Destroy(p.gameObject);
    if (shell != null) Destroy(shell.gameObject);
  }
}
