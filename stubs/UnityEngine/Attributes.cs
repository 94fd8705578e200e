// Stand-in for UnityEngine (Unity engine): the serialisation attribute Instantiate honours when it
// copies a script's fields.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
