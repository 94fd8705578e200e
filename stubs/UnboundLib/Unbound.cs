// Stand-in for UnboundLib (the ROUNDS modding library): the Unbound plug-in itself, GUID
// "com.willis.rounds.unbound" — the hard dependency every UnboundLib mod declares. The host loads it
// before the mods; its coroutines carry the work UnboundLib defers by a few frames (building cards).
using BepInEx;

namespace UnboundLib
{
    [BepInPlugin(ModId, ModName, Version)]
    [BepInProcess("Rounds.exe")]
    public class Unbound : BaseUnityPlugin
    {
        private const string ModId = "com.willis.rounds.unbound";
        private const string ModName = "Rounds Unbound";
        private const string Version = "3.2.13";

        static Unbound()
        {
            Stubs.Engine.Resetting += () => Instance = null;
        }

        public static Unbound Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }
    }
}
