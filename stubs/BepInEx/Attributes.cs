// Stand-in for BepInEx's plug-in attributes: the name a plug-in class is loaded under, the
// plug-ins it relies on and the game it is for.
using System;

namespace BepInEx
{
    /// <summary>Marks a plug-in class; the loader lists it by GUID and names its log and config after it.</summary>
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version)
        {
            Guid = guid;
            Name = name;
            Version = version;
        }

        internal string Guid { get; }
        internal string Name { get; }
        internal string Version { get; }
    }

    /// <summary>Names a plug-in this one relies on. The host loads plug-ins in an order that meets
    /// these, so the stand-in only takes them.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency,
            SoftDependency
        }

        public BepInDependency(string guid, DependencyFlags flags)
        {
        }
    }

    /// <summary>Names the game executable a plug-in is for; the host runs only the one game.</summary>
    public class BepInProcess : Attribute
    {
        public BepInProcess(string processName)
        {
        }
    }
}
