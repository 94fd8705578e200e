// Stand-in for UnityEngine (Unity engine): LayerMask and the project's layer table (Unity's built-in
// layers plus the game's: IgnorePlayer 9, Player 10, Projectile 11, BackgroundObject 12,
// PlayerObjectCollider 13).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] Names = BuildNames();

        private static string[] BuildNames()
        {
            var n = new string[32];
            for (int i = 0; i < 32; i++) n[i] = "";
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            n[9] = "IgnorePlayer";
            n[10] = "Player";
            n[11] = "Projectile";
            n[12] = "BackgroundObject";
            n[13] = "PlayerObjectCollider";
            return n;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (Names[i] == layerName) return i;
            return -1;
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? Names[layer] : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
