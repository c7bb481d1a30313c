// Stand-in for the Unity engine: the space a transform operation works in.
namespace UnityEngine
{
    public enum Space { World, Self }
}
