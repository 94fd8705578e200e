// Stand-in for BepInEx's Paths: the folder plug-ins (and the files they ship) sit in, and the one
// their config files sit in.
using System.IO;

namespace BepInEx
{
    public static class Paths
    {
        public static string PluginPath { get; private set; }

        public static string ConfigPath { get; private set; }

        /// <summary>Stand-in only: makes folder/plugins and folder/config the two folders, creating them.</summary>
        public static void SetRoot(string folder)
        {
            PluginPath = Directory.CreateDirectory(Path.Combine(folder, "plugins")).FullName;
            ConfigPath = Directory.CreateDirectory(Path.Combine(folder, "config")).FullName;
        }
    }
}
