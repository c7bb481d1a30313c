// Stand-in for the Unity engine: the kind of shadows a light casts.
namespace UnityEngine
{
    public enum LightShadows
    {
        None,
        Hard,
        Soft
    }
}
