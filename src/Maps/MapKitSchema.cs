/*
 * Plain int codes for map kit piece kinds, layer slots and layer motions, kept as constants
 * instead of enums.
 */
namespace MultiverseCards.Maps;

internal static class MapKitKind
{
    internal const int Ground = 0;
    internal const int GroundCircle = 1;
    internal const int Box = 2;
    internal const int BoxDestructible = 3;
    internal const int Saw = 4;
    internal const int SawDynamic = 5;
    internal const int Ball = 6;
}

internal static class MapKitLayerKind
{
    internal const int Base = 0;
    internal const int Back = 1;
    internal const int Paint = 3;
    internal const int Skin = 4;
    internal const int Front = 5;
    /// <summary>
    /// Motion codes start again at 0, so None equals Base and Spin equals Back; the field that
    /// holds a number decides which group it belongs to.
    /// </summary>
    internal const int None = 0;
    internal const int Spin = 1;
    internal const int Bob = 2;
    internal const int Sway = 3;
    internal const int Flicker = 4;
    internal const int Drift = 5;
    internal const int Pulse = 6;
}
