// Stand-in for the Unity engine: a joint that holds the connected body as it turns around one axis.
namespace UnityEngine
{
    public class HingeJoint : Joint
    {
    }
}
