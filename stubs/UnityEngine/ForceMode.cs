// Stand-in for the Unity engine: how Rigidbody.AddForce applies its vector.
namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1,
        VelocityChange = 2
    }
}
