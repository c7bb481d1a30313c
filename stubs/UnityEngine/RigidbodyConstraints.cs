// Stand-in for the Unity engine: the axes a Rigidbody is held on.
namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0
    }
}
