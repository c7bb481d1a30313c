// Stand-in for the Unity engine: marks a member to be kept with the scene (the stand-in keeps nothing by it).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SerializeField : Attribute { }
}
