// Stand-in for UnboundLib (the ROUNDS modding library): NetworkingManager (namespace UnboundLib) and
// the [UnboundRPC] attribute (namespace UnboundLib.Networking). A mod sends a call to a static method
// marked [UnboundRPC] by type and name. As in UnboundLib, when PUN is offline or not in a room the call
// is run on this machine instead of being sent; that is every call here, since no room exists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Pun;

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
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> rpcMethodCache =
            new Dictionary<Tuple<Type, string>, MethodInfo>();

        /// <summary>Calls <paramref name="methodName"/> on the other clients. Offline or outside a room
        /// UnboundLib runs it here instead (callers that already ran it check first).</summary>
        public static void RPC_Others(Type targetType, string methodName, params object[] data)
        {
            if (PhotonNetwork.OfflineMode || !PhotonNetwork.InRoom)
            {
                GetRPCMethod(targetType, methodName).Invoke(null, data);
                return;
            }
            // Sending needs a room, and no room can be joined in this stand-in.
            throw new InvalidOperationException("No room to send " + targetType.FullName + "." + methodName + " to.");
        }

        private static MethodInfo GetRPCMethod(Type type, string methodName)
        {
            var key = Tuple.Create(type, methodName);
            if (rpcMethodCache.TryGetValue(key, out var cached)) return cached;

            var methodInfo = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetCustomAttribute<Networking.UnboundRPC>() != null);
            if (methodInfo == null)
                throw new Exception($"There is no method '{type.FullName}.{methodName}' found");
            if (!methodInfo.IsStatic)
                throw new Exception($"UnboundRPC methods must be static! Correct this for method '{type.FullName}.{methodInfo.Name}'");

            rpcMethodCache[key] = methodInfo;
            return methodInfo;
        }
    }
}
