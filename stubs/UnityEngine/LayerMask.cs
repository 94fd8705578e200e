// Stand-in for UnityEngine (Unity engine): LayerMask and the layers by name that the plug-in and the
// stand-ins ask for: the built-in Default (0) and the game's Player (10) and Projectile (11).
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
            n[10] = "Player";
            n[11] = "Projectile";
            return n;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (Names[i] == layerName) return i;
            return -1;
        }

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
