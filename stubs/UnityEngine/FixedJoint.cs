// Stand-in for the Unity engine: a joint that holds the connected body fixed to this object.
namespace UnityEngine
{
    public class FixedJoint : Joint
    {
    }
}
