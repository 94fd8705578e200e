/*
 * Card classes that each tie a card to an effect type through ComponentCard and supply only how
 * the card looks and is classed: art key, section tag, optional rarity and stacking overrides,
 * title, description, stat rows and theme color. The text is built on each call from Plugin config
 * entries, so it follows whatever config values are current at that moment. Where a value is
 * clamped before display, a card uses the same bounds everywhere it shows that value. The
 * Railcannon card is the only one that also changes gun stats; the others hold no gameplay code
 * here.
 */
namespace MultiverseCards.Cards;

using MultiverseCards.Kits;
using UnityEngine;

/// <summary>
/// Stacking card whose stat rows all come from Paradox config entries. Damage is rounded to a whole
/// number, and both radius rows keep at most one decimal, so a radius of 2.34 shows as "2.3" and
/// 4.0 shows as "4".
/// </summary>
public class ParadoxCard : ComponentCard<ParadoxEffect>
{
    protected override string Art => "paradox";
    protected override string Section => "CHRONO";
    protected override bool Stacks => true;

    protected override string GetTitle() => "Paradox";
    protected override string GetDescription() => "When you rewind, the moment you left implodes on your enemies.";
    protected override CardInfoStat[] GetStats() => [
        S.Good("Damage/copy", $"{Plugin.ParadoxDamage.Value:0}"),
        S.Good("Radius", $"{Plugin.ParadoxRadius.Value:0.#}"),
        S.Good("Radius/copy", $"+{Plugin.ParadoxRadiusPerCopy.Value:0.#}")];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.TechWhite;
}

public class InnerEyeCard : ComponentCard<InnerEyeEffect>
{
    protected override string Art => "inner_eye";
    protected override string Section => "ISAAC";
    protected override bool Stacks => true;

    protected override string GetTitle() => "The Inner Eye";
    /// <summary>
    /// InnerEyeBeams is clamped to 2..5 both here and in the first stat row, so a config value of 8
    /// reads as 5 beams and 1 reads as 2 in both places. The per-copy row prints its raw value
    /// without a clamp.
    /// </summary>
    protected override string GetDescription() => $"Your Brimstone splits into a fan of {Mathf.Clamp(Plugin.InnerEyeBeams.Value, 2, 5)} beams.";
    protected override CardInfoStat[] GetStats() => [
        S.Good("Beams", $"{Mathf.Clamp(Plugin.InnerEyeBeams.Value, 2, 5)}"),
        S.Good("Beams/copy", $"+{Plugin.InnerEyeBeamsPerCopy.Value}"),
        S.Good("Beam damage", $"{Plugin.InnerEyeDamage.Value * 100f:0}%")];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.EvilPurple;
}

public class LimitBreakCard : ComponentCard<LimitBreakEffect>
{
    protected override string Art => "limit_break";
    protected override string Section => "SPIRE";
    protected override bool Stacks => true;

    protected override string GetTitle() => "Limit Break";
    protected override string GetDescription() => "Block: double your Demon Form bonus. Its cap goes up too.";
    /// <summary>
    /// The "x2" row is fixed text, not read from config; only the two cooldown rows change with
    /// settings, and the per-copy one gets its leading minus from this line.
    /// </summary>
    protected override CardInfoStat[] GetStats() => [
        S.Good("Demon bonus", "x2"),
        S.Good("Cooldown", S.Sec(Plugin.LimitBreakCooldown.Value)),
        S.Good("Cooldown/copy", "-" + S.Sec(Plugin.LimitBreakCooldownPerCopy.Value))];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.DestructiveRed;
}

public class BarricadeCard : ComponentCard<BarricadeEffect>
{
    protected override string Art => "barricade";
    protected override string Section => "SPIRE";
    protected override bool Stacks => true;

    protected override string GetTitle() => "Barricade";
    protected override string GetDescription() => "Each block adds armor that soaks damage. Every copy adds more.";
    /// <summary>
    /// Both armor rows are rounded to whole numbers; the max armor row shows the config value as it
    /// is, with no per-copy term.
    /// </summary>
    protected override CardInfoStat[] GetStats() => [
        S.Good("Armor/block", $"+{Plugin.BarricadePerBlock.Value:0}"),
        S.Good("Max armor", $"{Plugin.BarricadeMax.Value:0}")];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.DefensiveBlue;
}

public class OrbitalLaserCard : ComponentCard<OrbitalLaserEffect>
{
    protected override string Art => "orbital_laser";
    protected override string Section => "HELLDIVERS";
    /// <summary>
    /// Overrides the base rarity; cards without this line keep whatever NormalRarity the base class
    /// gives.
    /// </summary>
    protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
    protected override bool Stacks => true;

    protected override string GetTitle() => "Orbital Laser";
    protected override string GetDescription() => "After each Orbital Strike, a laser hunts enemies and melts the map.";
    /// <summary>
    /// Laser length goes through S.Sec, while the two DPS rows are rounded to whole numbers, so
    /// 12.4 shows as "12".
    /// </summary>
    protected override CardInfoStat[] GetStats() => [
        S.Good("Laser", S.Sec(Plugin.LaserSeconds.Value)),
        S.Good("Laser DPS", $"{Plugin.LaserDps.Value:0}"),
        S.Good("DPS/copy", $"+{Plugin.LaserDpsPerCopy.Value:0}")];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.DestructiveRed;
}

public class Bomb500Card : ComponentCard<Bomb500Effect>
{
    protected override string Art => "bomb_500kg";
    protected override string Section => "HELLDIVERS";
    protected override bool Stacks => true;

    protected override string GetTitle() => "500kg Bomb";
    protected override string GetDescription() => "Your Eagle also drops a 500kg bomb. Huge blast. Hurts everyone.";
    /// <summary>
    /// The radius keeps one optional decimal, while base and per-copy damage are rounded to whole
    /// numbers.
    /// </summary>
    protected override CardInfoStat[] GetStats() => [
        S.Good("Big bomb", $"{Plugin.BigBombDamage.Value:0}"),
        S.Good("Radius", $"{Plugin.BigBombRadius.Value:0.#}"),
        S.Good("Damage/copy", $"+{Plugin.BigBombDamagePerCopy.Value:0}")];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.FirepowerYellow;
}

public class ShieldGeneratorCard : ComponentCard<ShieldGeneratorEffect>
{
    protected override string Art => "shield_generator";
    protected override string Section => "HELLDIVERS";
    protected override bool Stacks => true;

    protected override string GetTitle() => "Shield Generator";
    protected override string GetDescription() => "A bubble shield stops enemy bullets, then recharges if left alone.";
    /// <summary>
    /// Shield hits are clamped to 1..20 for display, so 0 shows as 1 and 50 as 20; the per-copy
    /// value is printed unclamped with a leading plus.
    /// </summary>
    protected override CardInfoStat[] GetStats() => [
        S.Good("Shield hits", $"{Mathf.Clamp(Plugin.ShieldHits.Value, 1, 20)}"),
        S.Good("Hits/copy", $"+{Plugin.ShieldHitsPerCopy.Value}"),
        S.Good("Recharge", S.Sec(Plugin.ShieldRecharge.Value))];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.ColdBlue;
}

public class ExistenceIsPainCard : ComponentCard<ExistenceIsPainEffect>
{
    protected override string Art => "existence_is_pain";
    protected override string Section => "R&M";
    protected override bool Stacks => true;

    protected override string GetTitle() => "Existence Is Pain";
    protected override string GetDescription() => "More helpers per box, and one pops out on its own every few seconds.";
    /// <summary>
    /// Extra box helpers are clamped to 0..4, so a negative config value shows "+0" and 6 shows
    /// "+4".
    /// </summary>
    protected override CardInfoStat[] GetStats() => [
        S.Good("Box helpers", $"+{Mathf.Clamp(Plugin.ExistenceExtraHelpers.Value, 0, 4)}"),
        S.Good("Free helper", S.Sec(Plugin.ExistenceInterval.Value)),
        S.Good("Faster/copy", "-" + S.Sec(Plugin.ExistenceIntervalPerCopy.Value))];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.ColdBlue;
}

/// <summary>
/// Does not override Stacks, unlike the per-copy cards around it, so stacking follows the base
/// class; none of its rows is per copy.
/// </summary>
public class CausalLoopCard : ComponentCard<CausalLoopEffect>
{
    protected override string Art => "causal_loop";
    protected override string Section => "CHRONO";
    protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;

    protected override string GetTitle() => "Causal Loop";
    protected override string GetDescription() => "Once a point, a killing blow loops time: you rewind instead of dying.";
    protected override CardInfoStat[] GetStats() => [
        S.Good("Cheat death", "Once"),
        S.Good("Health back", $"{Mathf.Clamp01(Plugin.LoopRestore.Value) * 100f:0}%"),
        S.Good("Then", "Rewind")];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.TechWhite;
}

public class MomsKnifeCard : ComponentCard<MomsKnifeEffect>
{
    protected override string Art => "moms_knife";
    protected override string Section => "ISAAC";
    protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;

    protected override string GetTitle() => "Mom's Knife";
    protected override string GetDescription() => "Block: hurl a huge knife that flies through walls and comes back.";
    /// <summary>
    /// Only knife damage and range read config; "Cuts bullets" is fixed text.
    /// </summary>
    protected override CardInfoStat[] GetStats() => [
        S.Good("Knife cut", $"{Plugin.KnifeDamage.Value:0}"),
        S.Good("Range", $"{Plugin.KnifeRange.Value:0.#}"),
        S.Good("Cuts bullets", "Yes")];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.DestructiveRed;
}

public class EchoFormCard : ComponentCard<EchoFormEffect>
{
    protected override string Art => "echo_form";
    protected override string Section => "SPIRE";
    protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
    protected override bool Stacks => true;

    protected override string GetTitle() => "Echo Form";
    protected override string GetDescription() => "Your blocks echo: a moment later, every block effect fires again.";
    protected override CardInfoStat[] GetStats() => [
        S.Good("Block effects", "x2"),
        S.Bad("Echo cooldown", S.Sec(Plugin.EchoFormCooldown.Value)),
        S.Good("Cooldown/copy", "-" + S.Sec(Plugin.EchoFormCooldownPerCopy.Value))];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.EvilPurple;
}

public class RailcannonCard : ComponentCard<RailcannonEffect>
{
    protected override string Art => "railcannon_strike";
    protected override string Section => "HELLDIVERS";
    protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
    protected override bool Stacks => true;

    /// <summary>
    /// The only Stats override among these cards. It assigns projectileSpeed the clamped config
    /// value outright instead of scaling the current speed, so a setting of 5 gives 3 and 0.2 gives
    /// 0.5.
    /// </summary>
    protected override void Stats(Gun gun, CharacterStatModifiers stats, Block block)
    {
        gun.projectileSpeed = Mathf.Clamp(Plugin.RailBulletSpeed.Value, 0.5f, 3f);
    }
    protected override string GetTitle() => "Railcannon Strike";
    protected override string GetDescription() => "Each Orbital Strike also locks the nearest enemy for a rail shot.";
    protected override CardInfoStat[] GetStats() => [
        S.Good("Rail round", $"{Plugin.RailDamage.Value:0}"),
        S.Good("Damage/copy", $"+{Plugin.RailDamagePerCopy.Value:0}"),
        S.Good("Bullet speed", S.Pct(Mathf.Clamp(Plugin.RailBulletSpeed.Value, 0.5f, 3f)))];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.DestructiveRed;
}

public class StratagemBarrageCard : ComponentCard<StratagemBarrageEffect>
{
    protected override string Art => "stratagem_barrage";
    protected override string Section => "HELLDIVERS";
    protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;

    protected override string GetTitle() => "Stratagem Barrage";
    protected override string GetDescription() => "Combo: one call-in. The shell lands, then an Eagle carpets the enemy.";
    protected override CardInfoStat[] GetStats() => [
        S.Good("Stratagems", "Merged"),
        S.Good("Cooldown", S.Sec(Plugin.BarrageCooldown.Value)),
        S.Good("Extra bombs", $"+{Plugin.BarrageExtraBombs.Value}")];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.FirepowerYellow;
}

public class ChronoGateCard : ComponentCard<ChronoGateEffect>
{
    protected override string Art => "chrono_gate";
    protected override string Section => "CHRONO";
    protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;

    protected override string GetTitle() => "Chrono Gate";
    protected override string GetDescription() => "Combo: your portal jump stops time at both ends of the portal.";
    /// <summary>
    /// Two of the three rows are fixed text; only the added time-stop length reads config.
    /// </summary>
    protected override CardInfoStat[] GetStats() => [
        S.Good("Time stops", "x2"),
        S.Good("Time stop", "+" + S.Sec(Plugin.GateExtraTime.Value)),
        S.Good("Block", "Merged")];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.FirepowerYellow;
}

public class DevaFormCard : ComponentCard<DevaFormEffect>
{
    protected override string Art => "deva_form";
    protected override string Section => "SPIRE";
    protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;

    protected override string GetTitle() => "Deva Form";
    protected override string GetDescription() => "Combo: Demon Form fills faster, and blocking turns you Intangible.";
    /// <summary>
    /// Demon speed is shown as a multiplier with at most one decimal, so 1.5 reads "x1.5" and 2.0
    /// reads "x2".
    /// </summary>
    protected override CardInfoStat[] GetStats() => [
        S.Good("Demon speed", $"x{Plugin.DevaDemonSpeed.Value:0.#}"),
        S.Good("Block ghost", S.Sec(Plugin.DevaGhostSeconds.Value)),
        S.Good("Ghost cooldown", S.Sec(Plugin.DevaGhostCooldown.Value))];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.EvilPurple;
}

public class MeeseeksChorusCard : ComponentCard<MeeseeksChorusEffect>
{
    protected override string Art => "meeseeks_chorus";
    protected override string Section => "R&M";
    protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;

    protected override string GetTitle() => "Meeseeks Chorus";
    protected override string GetDescription() => "Combo: one block, a bigger boom, more helpers, and they pop in booms.";
    /// <summary>
    /// The boom radius keeps one optional decimal, pop damage is rounded to a whole number, and the
    /// helper count is printed as it is.
    /// </summary>
    protected override CardInfoStat[] GetStats() => [
        S.Good("Boom radius", $"+{Plugin.ChorusExtraRadius.Value:0.#}"),
        S.Good("Helpers", $"+{Plugin.ChorusExtraHelpers.Value}"),
        S.Good("Helper boom", $"{Plugin.ChorusPopDamage.Value:0}")];
    protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.MagicPink;
}
