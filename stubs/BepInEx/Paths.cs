// Stand-in for BepInEx 5 (the plug-in loader ROUNDS mods run under): Paths — the plug-in folder and the
// config folder. In the game they sit under <game>/BepInEx; here the host picks the root with the
// stand-in-only Paths.SetRoot.
using System;
using System.IO;

namespace BepInEx
{
    public static class Paths
    {
        static Paths()
        {
            // BepInEx's own layout beside the running program, until the host picks a root.
            string root = Path.Combine(AppContext.BaseDirectory, "BepInEx");
            PluginPath = Path.Combine(root, "plugins");
            ConfigPath = Path.Combine(root, "config");
        }

        /// <summary>Where plug-ins (and the files they ship, such as .map files) live.</summary>
        public static string PluginPath { get; private set; }

        /// <summary>Where each plug-in's ConfigFile (&lt;GUID&gt;.cfg) is kept.</summary>
        public static string ConfigPath { get; private set; }

        /// <summary>Stand-in only: uses <paramref name="folder"/> as the BepInEx folder, so the plug-ins
        /// are in folder/plugins and the configs in folder/config (both created if missing).</summary>
        public static void SetRoot(string folder)
        {
            string root = Path.GetFullPath(folder);
            PluginPath = Path.Combine(root, "plugins");
            ConfigPath = Path.Combine(root, "config");
            Directory.CreateDirectory(PluginPath);
            Directory.CreateDirectory(ConfigPath);
        }
    }
}
