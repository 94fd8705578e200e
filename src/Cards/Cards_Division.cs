using UnityEngine;
using MultiverseCards.Kits;

namespace MultiverseCards.Cards
{
    public class RailcannonCard : ComponentCard<RailcannonEffect>
    {
        protected override string Art => "railcannon";
        protected override string Section => "DIVISION";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Uncommon;
        protected override bool Stacks => true;
        protected override void Stats(Gun gun, CharacterStatModifiers stats, Block block)
        {
            // Gun damage is floored at 1 so the card can never lower damage. The stat line prints
            // the raw setting, so a value below 1 shows unfloored.
            gun.damage = Mathf.Max(1f, Plugin.RailcannonGunDamage.Value);
        }
        protected override string GetTitle() => "Railcannon";
        protected override string GetDescription() => "Half-speed penetrating shots with medium damage; Block becomes a high-speed rail round.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Gun slug", Plugin.RailcannonGunDamage.Value.ToString("0")),
            S.Good("Pierce", "+" + Plugin.RailcannonPierce.Value.ToString()),
            S.Good("Rail round", Plugin.RailcannonDamage.Value.ToString("0")),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.FirepowerYellow;
    }

    public class StratagemBarrageCard : ComponentCard<StratagemBarrageEffect>
    {
        protected override string Art => "stratagem_barrage";
        protected override string Section => "DIVISION";
        protected override CardInfo.Rarity NormalRarity => CardInfo.Rarity.Rare;
        protected override bool Stacks => true;
        protected override string GetTitle() => "Stratagem Barrage";
        protected override string GetDescription() => "Block: enter a code. A two-second drone lock marks the point, then strikes it.";
        protected override CardInfoStat[] GetStats() => new[]
        {
            S.Good("Direct damage", Plugin.StratagemDamage.Value.ToString("0")),
            S.Good("Core + fire", Plugin.StratagemCore.Value.ToString("0") + " + " + Plugin.StratagemDoT.Value.ToString("0")),
            S.Good("Area", Plugin.StratagemRadius.Value.ToString("0.#")),
        };
        protected override CardThemeColor.CardThemeColorType GetTheme() => CardThemeColor.CardThemeColorType.FirepowerYellow;
    }
}
