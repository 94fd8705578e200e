// Stand-in for BepInEx 5 (the plug-in loader ROUNDS mods run under): PluginInfo — what the loader
// knows of a plug-in (its BepInPlugin metadata, its dependencies and the live instance); listed in
// Chainloader.PluginInfos by GUID.
using System.Collections.Generic;

namespace BepInEx
{
    public class PluginInfo
    {
        public BepInPlugin Metadata { get; internal set; }

        public IEnumerable<BepInDependency> Dependencies { get; internal set; }

        /// <summary>The loaded plug-in; null until the loader has added it.</summary>
        public BaseUnityPlugin Instance { get; internal set; }

        public override string ToString() => $"{Metadata?.Name} {Metadata?.Version}";
    }
}
