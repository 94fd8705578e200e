/*
 * Gives the owner a timed intangible window at the start of each battle and caps every hit taken
 * during it. OnBattleStartAll opens the window and counts battles, GrantIntangible can extend it
 * mid-battle, and Clamp rescales incoming damage while Intangible holds. Update draws a veil, halo
 * and wisps that fade out with the window. Instances register in All and, by their block, in
 * ByBlock from Awake, and leave both in OnDestroy.
 */
using System.Collections.Generic;
using HarmonyLib;
using MultiverseCards.Core;
using MultiverseCards.Util;
using UnityEngine;

namespace MultiverseCards.Kits;

/// <summary>Wraith Form: the first few seconds of each battle are incorporeal -
/// each hit on you deals at most <c>WraithMaxDamage</c>.</summary>
public class WraithFormEffect : Technique
{
  static readonly List<WraithFormEffect> All = new();
  /// <summary>
  /// Lets code that holds a Block find that player's effect; the entry is keyed by the block
  /// captured in Awake.
  /// </summary>
  internal static readonly Dictionary<Block, WraithFormEffect> ByBlock = new();
  /// <summary>
  /// An absolute Time.time deadline, so the window ends by itself with no countdown to tick.
  /// </summary>
  float intangibleUntil;
  int battles;
  Block block;
  SpriteRenderer veil, halo;
  float wispTimer;
  internal bool Intangible => data != null && !data.dead && Time.time < intangibleUntil;
  /// <summary>Without Deva Form, a block cooldown penalty that grows with the battles endured (capped).</summary>
  internal float Penalty => GetComponent<DevaFormEffect>() == null
    ? Mathf.Min(Mathf.Max(0f, Plugin.WraithMaxBlockCooldown.Value), Mathf.Max(0f, Plugin.WraithBlockCooldownPerBattle.Value) * Mathf.Max(0, battles - 1))
    : 0f;

  internal static float StartSeconds(Player p) => Mathf.Max(0f, Plugin.WraithSeconds.Value + Plugin.WraithSecondsPerCopy.Value * Stacking.Extra(p, "Wraith Form"));

  /// <summary>Incorporeal now, mid-battle. The longer grant wins; some shimmer.</summary>
  internal void GrantIntangible(float seconds)
  {
    if (data == null || data.dead || seconds <= 0f) return;
    // Taking the later end means a short grant never cuts off a longer window that is already
    // running.
    intangibleUntil = Mathf.Max(intangibleUntil, Time.time + seconds);
    Sfx.Play("wraith", 0.45f, 1.25f);
    Shimmer();
  }

  protected override void Awake()
  {
    base.Awake();
    All.Add(this);
    block = data != null ? data.block : null;
    if (block != null) ByBlock[block] = this;
  }

  /// <summary>Called when a battle starts: Wraith Form owners go briefly intangible and count the battle.</summary>
  internal static void OnBattleStartAll()
  {
    foreach (var t in All)
    {
      if (t == null || t.data == null) continue;
      t.battles++;
      // Overwrites instead of taking the max, so a window left over from the previous battle never
      // carries into this one.
      t.intangibleUntil = Time.time + StartSeconds(t.player);
      if (t.intangibleUntil > Time.time) Sfx.Play("wraith", 0.7f, 1f);
    }
  }

  /// <summary>Clamp a single hit's damage to <c>WraithMaxDamage</c> while the victim is intangible.</summary>
  internal static void Clamp(Player victim, ref Vector2 damage)
  {
    var w = victim != null ? victim.GetComponent<WraithFormEffect>() : null;
    if (w == null || !w.Intangible) return;
    float max = Mathf.Max(0f, Plugin.WraithMaxDamage.Value), mag = damage.magnitude;
    // Hits already at or under the cap, and zero hits, pass through untouched and cause no
    // shimmer.
    if (mag <= max || mag <= 0f) return;
    // Keeps the direction and sets the length to max: (30, 40) has magnitude 50, so with a cap of
    // 10 it becomes (6, 8).
    damage = damage / mag * max;
    if (max <= 0f) damage = Vector2.zero;
    w.Shimmer();
  }

  void Shimmer()
  {
    if (!BodyVisibility.Visible(player)) return;
    Fx.Flash(transform.position, 2.2f, new Color(0.8f, 0.9f, 1f, 0.45f), 0.15f);
  }

  void Update()
  {
    if (data == null) return;
    bool show = Intangible && BodyVisibility.Visible(player);
    if (show && veil == null)
    {
      // Parents the sprites to the Art child when there is one, so they follow the body's art and
      // fall back to the root otherwise.
      var holder = transform.Find("Art") ?? transform;
      halo = Visuals.MakeWorldSprite("MV_WraithHalo", holder, Visuals.GlowSprite, Color.white, gameObject.layer, 0);
      veil = Visuals.MakeWorldSprite("MV_WraithVeil", holder, Visuals.DotSprite, Color.white, gameObject.layer, 0);
      halo.transform.localPosition = new Vector3(0f, 0f, -0.02f);
      veil.transform.localPosition = new Vector3(0f, 0f, -0.03f);
      BodyVisibility.SortWithBody(player, halo, false);
      BodyVisibility.SortWithBody(player, veil, false);
      veil.sortingOrder = halo.sortingOrder + 1; // keep the veil over its own halo
    }
    if (veil == null) return;
    if (veil.enabled != show) veil.enabled = show;
    if (halo.enabled != show) halo.enabled = show;
    if (!show) return;
    // Fades over the last 0.4 s of the window: with 0.2 s left the alpha is halved.
    float fade = Mathf.Clamp01((intangibleUntil - Time.time) / 0.4f);
    float pulse = 0.85f + 0.15f * Mathf.Sin(Time.time * 23f) * Mathf.Sin(Time.time * 7f);
    veil.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
    veil.color = new Color(0.86f, 0.93f, 1f, 0.42f * fade * pulse);
    float hs = 2.4f + 0.2f * Mathf.Sin(Time.time * 4f);
    halo.transform.localScale = new Vector3(hs, hs, 1f);
    halo.color = new Color(0.7f, 0.85f, 1f, 0.32f * fade);
    wispTimer -= Time.deltaTime;
    if (wispTimer <= 0f)
    {
      // Spawns a rising wisp about every 0.09 s while the window is shown.
      wispTimer = 0.09f;
      Vector2 at = (Vector2)transform.position + UnityEngine.Random.insideUnitCircle * Players.Radius(player);
      Fx.Drift(Visuals.GlowSprite, at, new Vector2(UnityEngine.Random.Range(-0.6f, 0.6f), UnityEngine.Random.Range(1f, 2.2f)), UnityEngine.Random.Range(0.25f, 0.45f),
        new Color(0.8f, 0.9f, 1f, 0.35f * fade), 0.6f, 0f, 14);
    }
  }

  void OnDisable() { if (veil != null) veil.enabled = false; if (halo != null) halo.enabled = false; }

  void OnDestroy()
  {
    All.Remove(this);
    // Removes the entry only while it still points here, so another instance registered later for
    // the same block keeps its mapping.
    if (block != null && ByBlock.TryGetValue(block, out var w) && w == this) ByBlock.Remove(block);
    if (veil != null) UnityEngine.Object.Destroy(veil.gameObject);
    if (halo != null) UnityEngine.Object.Destroy(halo.gameObject);
  }
}
