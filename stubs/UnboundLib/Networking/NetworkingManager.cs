// Stand-in for UnboundLib (the ROUNDS modding library): NetworkingManager (namespace UnboundLib) and
// the [UnboundRPC] attribute (namespace UnboundLib.Networking). A mod sends a call to a static method
// marked [UnboundRPC] by type and name. A local game has no room to send it to, so the stand-in runs
// the call on this machine, which is what a mod expects offline.
using System;
using System.Linq;
using System.Reflection;

namespace UnboundLib.Networking
{
    /// <summary>Marks a static method NetworkingManager may call by name.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class UnboundRPC : Attribute
    {
    }
}

namespace UnboundLib
{
    public static class NetworkingManager
    {
        /// <summary>Calls <paramref name="methodName"/> on the other clients; with no room (always,
        /// here) it runs on this machine instead.</summary>
        public static void RPC_Others(Type targetType, string methodName, params object[] data)
        {
            var target = targetType.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == methodName && m.GetCustomAttribute<Networking.UnboundRPC>() != null);
            if (target == null)
                throw new ArgumentException(targetType.FullName + " has no static [UnboundRPC] method called " + methodName);
            target.Invoke(null, data);
        }
    }
}
