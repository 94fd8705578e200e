// Stand-in for UnboundLib (the ROUNDS modding library): the UnboundLib.Extensions namespace. Its only
// use in the plug-in is a `using` in Kits/Techniques.cs that calls none of its extension methods, so
// the namespace is here (with no members) for that using to resolve.
namespace UnboundLib.Extensions
{
    public static class PlayerManagerExtensions
    {
    }
}
