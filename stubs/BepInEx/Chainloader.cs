// Stand-in for BepInEx 5 (the plug-in loader ROUNDS mods run under): BepInEx.Bootstrap.Chainloader —
// PluginInfos, the loaded plug-ins by GUID (what a soft dependency is checked with), and the object the
// plug-ins live on. BepInEx finds plug-ins in the plug-in folder; here the host names each plug-in
// class to the stand-in-only LoadPlugin, which loads it as BepInEx does.
using System;
using System.Collections.Generic;
using System.Linq;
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
            // Engine.Reset destroys the manager object along with everything else; the plug-ins on
            // it are then no longer loaded.
            Stubs.Engine.Resetting += () =>
            {
                PluginInfos.Clear();
                ManagerObject = null;
            };
        }

        /// <summary>Loaded plug-ins by their BepInPlugin GUID.</summary>
        public static Dictionary<string, PluginInfo> PluginInfos { get; } = new Dictionary<string, PluginInfo>();

        /// <summary>The one GameObject every plug-in is a component of ("BepInEx_Manager").</summary>
        public static GameObject ManagerObject { get; private set; }

        /// <summary>Stand-in only: loads <paramref name="pluginType"/> as BepInEx does. It is listed in
        /// PluginInfos by its GUID and added to the manager object (its Awake runs now, its Start on the
        /// next engine frame). A plug-in whose hard dependency is not loaded, or whose GUID is already
        /// loaded, is skipped with a log line. Returns the plug-in, or null when it was not loaded.</summary>
        public static BaseUnityPlugin LoadPlugin(Type pluginType)
        {
            var metadata = pluginType.GetCustomAttribute<BepInPlugin>();
            if (metadata == null || !typeof(BaseUnityPlugin).IsAssignableFrom(pluginType))
            {
                Logger.LogWarning($"Skipping over type [{pluginType.FullName}] as no metadata attribute is specified");
                return null;
            }

            var pluginInfo = new PluginInfo
            {
                Metadata = metadata,
                Dependencies = pluginType.GetCustomAttributes<BepInDependency>().ToList()
            };

            if (PluginInfos.ContainsKey(metadata.GUID))
            {
                Logger.LogWarning($"Skipping [{pluginInfo}] because a plugin with GUID {metadata.GUID} is already loaded");
                return null;
            }

            var missing = pluginInfo.Dependencies
                .Where(d => (d.Flags & BepInDependency.DependencyFlags.HardDependency) != 0 && !PluginInfos.ContainsKey(d.DependencyGUID))
                .Select(d => d.DependencyGUID)
                .ToList();
            if (missing.Count != 0)
            {
                Logger.LogError($"Could not load [{pluginInfo}] because it has missing dependencies: {string.Join(", ", missing)}");
                return null;
            }

            Logger.LogInfo($"Loading [{pluginInfo}]");
            PluginInfos[metadata.GUID] = pluginInfo;
            try
            {
                if (ManagerObject == null)
                {
                    ManagerObject = new GameObject("BepInEx_Manager");
                    UnityEngine.Object.DontDestroyOnLoad(ManagerObject);
                }
                pluginInfo.Instance = (BaseUnityPlugin)ManagerObject.AddComponent(pluginType);
                return pluginInfo.Instance;
            }
            catch (Exception ex)
            {
                if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                PluginInfos.Remove(metadata.GUID);
                Logger.LogError($"Error loading [{pluginInfo}] : {ex.Message}");
                Logger.LogDebug(ex);
                return null;
            }
        }
    }
}
