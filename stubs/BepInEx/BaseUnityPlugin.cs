// Stand-in for BepInEx 5 (the plug-in loader ROUNDS mods run under): BaseUnityPlugin — the
// MonoBehaviour every plug-in derives from. As in BepInEx, its constructor reads the class's
// BepInPlugin attribute and gives the plug-in a Logger named after it and a Config kept at
// Paths.ConfigPath/<GUID>.cfg.
using System;
using System.IO;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var metadata = GetType().GetCustomAttribute<BepInPlugin>();
            if (metadata == null)
                throw new InvalidOperationException("Can't create an instance of " + GetType().FullName +
                                                    " because it inherits from BaseUnityPlugin and the BepInPlugin attribute is missing.");

            Logger = new ManualLogSource(metadata.Name);
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, metadata.GUID + ".cfg"), false, metadata);
        }

        protected ManualLogSource Logger { get; }

        public ConfigFile Config { get; }
    }
}
