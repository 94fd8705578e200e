// Stand-in for BepInEx 5 (the plug-in loader ROUNDS mods run under): the attributes a plug-in class
// declares itself with — BepInPlugin (GUID, name, version), BepInDependency (hard or soft) and
// BepInProcess (the game executable it is meant for).
using System;

namespace BepInEx
{
    /// <summary>Marks a BaseUnityPlugin class as a plug-in; the loader keys it by GUID.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            // BepInEx keeps a version it cannot parse as null rather than refusing the plug-in.
            try { this.Version = new Version(Version); }
            catch { this.Version = null; }
        }

        public string GUID { get; protected set; }
        public string Name { get; protected set; }
        public Version Version { get; protected set; }
    }

    /// <summary>A plug-in this one needs (hard: not loaded without it) or can use (soft).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        [Flags]
        public enum DependencyFlags
        {
            HardDependency = 1,
            SoftDependency = 2
        }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency)
        {
            this.DependencyGUID = DependencyGUID;
            this.Flags = Flags;
        }

        public string DependencyGUID { get; protected set; }
        public DependencyFlags Flags { get; protected set; }
    }

    /// <summary>The game executable a plug-in is meant for.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInProcess : Attribute
    {
        public BepInProcess(string ProcessName)
        {
            this.ProcessName = ProcessName;
        }

        public string ProcessName { get; protected set; }
    }
}
