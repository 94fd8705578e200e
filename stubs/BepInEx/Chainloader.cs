// Stand-in for BepInEx's Chainloader: loads the plug-in classes the host names, in the host's order,
// and lists them by GUID so a plug-in can see whether an optional one is there.
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        private static readonly ManualLogSource Logger = new ManualLogSource("BepInEx");

        static Chainloader()
        {
            // A new game starts with no plug-ins loaded.
            Stubs.Engine.Resetting += () => PluginInfos.Clear();
        }

        /// <summary>The loaded plug-ins by GUID.</summary>
        public static Dictionary<string, BaseUnityPlugin> PluginInfos { get; } = new Dictionary<string, BaseUnityPlugin>();

        /// <summary>Stand-in only: puts the plug-in on a GameObject of its own (its Awake runs now, its
        /// Start on the next frame) and lists it.</summary>
        public static void LoadPlugin(Type pluginType)
        {
            var plugin = pluginType.GetCustomAttribute<BepInPlugin>();
            Logger.LogInfo($"{plugin.Name} {plugin.Version} starts.");
            PluginInfos[plugin.Guid] = (BaseUnityPlugin)new GameObject(plugin.Name).AddComponent(pluginType);
        }
    }
}
